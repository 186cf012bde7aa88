// Stand-in for NGUI's UITweener and its tweens TweenScale, TweenAlpha, TweenPosition.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor;

    bool mForward = true;
    bool mDelayPending = true; // the delay is read on the next Update, so one set right after Play counts
    float mDelayLeft;

    public void Play(bool forward)
    {
        mForward = forward;
        mDelayPending = true;
        enabled = true;
    }

    public void PlayReverse() { Play(false); }

    float Sample(float f) { return animationCurve != null ? animationCurve.Evaluate(f) : f; }

    // Protected, not private, so a message lookup on the derived type still finds it.
    protected void Update()
    {
        if (mDelayPending) { mDelayLeft = delay; mDelayPending = false; }
        if (mDelayLeft > 0f) { mDelayLeft -= Time.deltaTime; return; }

        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp01(tweenFactor + (mForward ? step : -step));
        bool finished = mForward ? tweenFactor >= 1f : tweenFactor <= 0f;
        OnUpdate(Sample(tweenFactor), finished);
        if (!finished) return;
        enabled = false; // before the handlers, so one that plays again stays enabled
        current = this;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    // Unclamped, so a curve that overshoots 1 overshoots the scale too.
    protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = go.GetComponent<TweenScale>();
        if (t == null) t = go.AddComponent<TweenScale>();
        t.from = go.transform.localScale;
        t.to = scale;
        t.duration = duration;
        t.tweenFactor = 0f;
        t.Play(true);
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }
}
