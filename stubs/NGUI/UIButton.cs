// Stand-in for NGUI's UIButton and UIToggle: click messages that run event lists.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick()
    {
        if (!enabled || !isEnabled) return;
        current = this;
        // Unlike NGUI, current is not reset to null after the handlers, so it keeps the last
        // clicked button.
        EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool startsActive;
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
        }
    }

    void Start() { mValue = startsActive; }

    void OnClick() { if (enabled) value = !value; }
}
