// Stand-in for NGUI's tweens (global namespace): an enabled tween moves its value from `from` to
// `to` over `duration` seconds of scaled time, one step each Update, then runs onFinished and turns
// itself off (Loop starts again). Begin adds or restarts the tween on an object; a zero duration
// sets the end value at once.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;

    protected abstract void Apply(float t);

    void Update()
    {
        factor += duration > 0 ? Time.deltaTime / duration : 1f;
        if (style == Style.Loop) factor -= Mathf.Floor(factor);
        Apply(Mathf.Clamp01(factor));
        if (factor < 1f) return;
        foreach (var d in onFinished) d.Execute();
        // A tween whose end hid its object stays on, and plays again from the start when it shows.
        if (gameObject.activeInHierarchy) enabled = false;
        else factor = 0f;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.style = Style.Once;
        tween.enabled = duration > 0;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Apply(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Apply(float t) => transform.localScale = Vector3.Lerp(from, to, t);

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        if (duration <= 0) tween.Apply(1f);
        return tween;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Apply(float t) => transform.localEulerAngles = new Vector3(
        Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), Mathf.Lerp(from.z, to.z, t));
}

/// <summary>Fades the widgets of its object and of the object's children.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    float value
    {
        get
        {
            var widgets = GetComponentsInChildren<UIWidget>(true);
            return widgets.Length > 0 ? widgets[0].alpha : 1f;
        }
        set
        {
            foreach (var w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value;
        }
    }

    protected override void Apply(float t) => value = Mathf.Lerp(from, to, t);

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        if (duration <= 0) tween.Apply(1f);
        return tween;
    }
}
