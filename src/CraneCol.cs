using UnityEngine;

/// <summary>
/// Trigger on the claw's Bone001 that counts the dolls inside it.
/// </summary>
public class CraneCol : MonoBehaviour
{
    private int _count = 0;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(INI.s_DollLayer))
        {
            _count++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(INI.s_DollLayer) && _count > 0)
        {
            _count--;
        }
    }

    public bool isEnter()
    {
        return _count > 0;
    }
}
