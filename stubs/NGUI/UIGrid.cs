// Stand-in for NGUI's UIGrid, UIScrollView and SpringPanel: layout and panel movement.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // One row of the active children: child i at (i * cellWidth, 0, 0).
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(i * cellWidth, 0f, 0f);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// NGUI moves the view to the start of its content bounds; this stub only zeroes the local
    /// position.
    /// </summary>
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 p = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
        Vector3 d = p - target;
        if (Mathf.Abs(d.x) < 0.01f && Mathf.Abs(d.y) < 0.01f && Mathf.Abs(d.z) < 0.01f)
        {
            transform.localPosition = target;
            enabled = false;
        }
        else transform.localPosition = p;
    }
}
