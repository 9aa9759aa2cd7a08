// Stand-in for NGUI's tweens: UITweener runs on the player loop, moving its value from `from` to `to` over
// `duration` seconds of Time.deltaTime, eased by `method`; when done it switches itself off and sends
// callWhenFinished to eventReceiver with itself as the argument. TweenPosition / TweenScale / TweenRotation act on
// the local transform, TweenColor on the object's widget colour, TweenWidth / TweenHeight on a widget's size.
// Begin(...) adds or reuses the tween on the object, starts it from the current value and (re)enables it; with a
// duration of 0 the end value is applied at once and the tween finishes on the next frame.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn }

    public Method method = Method.Linear;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor;

    // Starts over from the beginning: enabled, at 0, or at the end at once when the duration is 0.
    protected void Restart(float seconds)
    {
        duration = seconds;
        mFactor = 0f;
        enabled = true;
        if (seconds <= 0f) Sample(1f);
    }

    protected void Update()
    {
        mFactor = duration > 0f ? Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
        Sample(mFactor >= 1f ? 1f : Ease(mFactor));
        if (mFactor < 1f) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - (float)Math.Cos(f * Math.PI * 0.5);
            case Method.EaseOut: return (float)Math.Sin(f * Math.PI * 0.5);
            case Method.EaseInOut: return (float)(0.5 - 0.5 * Math.Cos(f * Math.PI));
            case Method.BounceIn: return 1f - BounceOut(1f - f);
            default: return f;
        }
    }

    // Falls onto 1 and bounces three times on the way.
    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    // Applies the value at eased progress f (0 = from, 1 = to).
    protected abstract void Sample(float f);

    protected static T Prepare<T>(GameObject go) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tp = Prepare<TweenPosition>(go);
        tp.from = go.transform.localPosition;
        tp.to = pos;
        tp.Restart(duration);
        return tp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localScale = from + (to - from) * f;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale ts = Prepare<TweenScale>(go);
        ts.from = go.transform.localScale;
        ts.to = scale;
        ts.Restart(duration);
        return ts;
    }
}

public class TweenRotation : UITweener
{
    // Euler angles, moved between linearly.
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * f);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tr = Prepare<TweenRotation>(go);
        tr.from = go.transform.localRotation.eulerAngles;
        tr.to = rot.eulerAngles;
        tr.Restart(duration);
        return tr;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    // The widget on this object, else the first one under it.
    UIWidget Widget()
    {
        UIWidget w = GetComponent<UIWidget>();
        return w != null ? w : GetComponentInChildren<UIWidget>();
    }

    protected override void Sample(float f)
    {
        UIWidget w = Widget();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tc = Prepare<TweenColor>(go);
        UIWidget w = tc.Widget();
        tc.from = w != null ? w.color : Color.white;
        tc.to = color;
        tc.Restart(duration);
        return tc;
    }
}

public class TweenWidth : UITweener
{
    public int from;
    public int to;

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.width = (int)Math.Round(from + (to - from) * f);
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth tw = Prepare<TweenWidth>(widget.gameObject);
        tw.from = widget.width;
        tw.to = width;
        tw.Restart(duration);
        return tw;
    }
}

public class TweenHeight : UITweener
{
    public int from;
    public int to;

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.height = (int)Math.Round(from + (to - from) * f);
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight th = Prepare<TweenHeight>(widget.gameObject);
        th.from = widget.height;
        th.to = height;
        th.Restart(duration);
        return th;
    }
}
