// Stand-in for the NGUI toolkit's tweens: UITweener, TweenScale, TweenPosition and TweenRotation (on
// their base TweenVector), TweenAlpha, TweenValue and TweenValueInt. They run over the engine's frames
// and call back by name.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut }
    public Method method;
    public float duration = 1;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public Action<UITweener> OnEndTweenAction;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        Sample(method == Method.EaseIn ? f * f : method == Method.EaseOut ? 1 - (1 - f) * (1 - f) : f);
        if (f < 1) return;
        // Disabled before the callbacks, so a callback may begin this tween again.
        enabled = false;
        if (OnEndTweenAction != null) OnEndTweenAction(this);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    protected abstract void Sample(float factor);

    /// <summary>The object's tween of this kind, added where missing, started again from now.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.elapsed = 0;
        tween.duration = duration;
        tween.enabled = true;
        return tween;
    }
}

/// <summary>Moves a Vector3 of the transform from from to to.</summary>
public abstract class TweenVector : UITweener
{
    public Vector3 from, to;
    protected abstract Vector3 value { get; set; }
    protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }

    protected static T Begin<T>(GameObject go, float duration, Vector3 to) where T : TweenVector
    {
        T tween = Begin<T>(go, duration);
        tween.from = tween.value;
        tween.to = to;
        return tween;
    }
}

public class TweenScale : TweenVector
{
    protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { return Begin<TweenScale>(go, duration, scale); }
}

public class TweenPosition : TweenVector
{
    protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 position) { return Begin<TweenPosition>(go, duration, position); }
}

/// <summary>Turns between two sets of Euler angles.</summary>
public class TweenRotation : TweenVector
{
    protected override Vector3 value { get { return transform.localEulerAngles; } set { transform.localEulerAngles = value; } }
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rotation) { return Begin<TweenRotation>(go, duration, rotation.eulerAngles); }
}

/// <summary>Fades the widgets of the object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Sample(float f)
    {
        foreach (UIWidget w in gameObject.GetComponents<UIWidget>()) w.alpha = Mathf.Lerp(from, to, f);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget == null ? 1 : widget.alpha;
        tween.to = alpha;
        return tween;
    }
}

/// <summary>
/// A float from from to to; each value goes to target's customFunction, or into a label through
/// its format, or into a slider.
/// </summary>
public class TweenValue : UITweener
{
    public float from, to, value;
    public Transform target;
    public string customFunction;
    UILabel label;
    string format;
    UISlider slider;

    protected override void Sample(float f)
    {
        value = from + (to - from) * f;
        if (label != null) label.text = string.Format(format, value);
        if (slider != null) slider.sliderValue = value;
        if (target != null && !string.IsNullOrEmpty(customFunction)) target.gameObject.SendMessage(customFunction, value, SendMessageOptions.DontRequireReceiver);
    }

    public static TweenValue Begin(GameObject go, float duration, float to)
    {
        TweenValue tween = Begin<TweenValue>(go, duration);
        tween.from = tween.value;
        tween.to = to;
        tween.label = null;
        tween.slider = null;
        return tween;
    }

    public static TweenValue BeginUILabel(GameObject go, Transform target, float duration, float from, float to, string format)
    {
        TweenValue tween = Begin(go, duration, to);
        tween.from = from;
        tween.label = target.GetComponent<UILabel>();
        tween.format = format;
        return tween;
    }

    public static TweenValue BeginUISlider(GameObject go, Transform target, float duration, float from, float to)
    {
        TweenValue tween = Begin(go, duration, to);
        tween.from = from;
        tween.slider = target.GetComponent<UISlider>();
        return tween;
    }
}

/// <summary>Whole numbers from from to to, each sent to eventReceiver's functionName.</summary>
public class TweenValueInt : UITweener
{
    public int from, to;
    public Transform target;
    public string functionName;

    protected override void Sample(float f)
    {
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, Mathf.RoundToInt(from + (to - from) * f), SendMessageOptions.DontRequireReceiver);
    }

    public static TweenValueInt Begin(GameObject go, float duration, int from, int to)
    {
        TweenValueInt tween = Begin<TweenValueInt>(go, duration);
        tween.from = from;
        tween.to = to;
        return tween;
    }
}
