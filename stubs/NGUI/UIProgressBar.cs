// Stand-in for NGUI's UIProgressBar, UISlider and UIInput: value holders that run event lists.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            current = this;
            EventDelegate.Execute(onChange);
        }
    }

    // Nothing is drawn here, so a refresh has nothing to do.
    public void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value; if (label != null) label.text = value; }
    }

    public void Submit()
    {
        current = this;
        EventDelegate.Execute(onSubmit);
    }
}
