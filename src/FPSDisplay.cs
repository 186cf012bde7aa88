/*
 * Keeps a smoothed frame time and draws it each GUI pass as milliseconds and frames per second,
 * top-left, in dark blue text two percent of screen height tall.
 */
using UnityEngine;


public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    // Use this for initialization
    void Start()
    {
        // Keeps the parent object, and this one with it, alive across scene loads; without a
        // parent this line throws.
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame moves the estimate 10% toward the newest frame time; from 0, steady 16 ms
        // frames give 1.6 ms, then 3.04 ms, closing in on 16.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width;
        int h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;

        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);

        float ms = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);

        GUI.Label(rect, text, style);
    }
}
