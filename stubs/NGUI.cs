// Plain stand-in for NGUI, the UI library, written from this project's calls: widgets, labels,
// panels and the colour, alpha and scale tweens. A click on a button is the host's part: it sends
// "OnClick" to the button's object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour { }

public class UIStretch : MonoBehaviour { }

/// <summary>
/// While enabled, moves its value from where it was toward `to` over duration, after delay, on frame
/// time (so that it also runs while the game is paused); then disables itself and calls back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    float elapsed;
    bool running;
    readonly List<Action> onFinished = new List<Action>();

    public void AddOnFinished(Action callback) { onFinished.Add(callback); }

    protected abstract void Capture();
    protected abstract void Sample(float factor);

    /// <summary>
    /// Takes the object's tween of this kind, or adds one, and starts it again; a delay already set
    /// stays, the callbacks of an earlier run go.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.running = false;
        tween.onFinished.Clear();
        tween.enabled = true;
        return tween;
    }

    void OnEnable() { running = false; }

    void Update()
    {
        if (!running)
        {
            running = true;
            elapsed = 0f;
            Capture();
        }
        elapsed += Time.unscaledDeltaTime;
        float factor = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
        {
            running = false;
            enabled = false;
            new List<Action>(onFinished).ForEach(callback => callback());
        }
    }
}

public class TweenColor : UITweener
{
    public Color from, to = Color.white;

    protected override void Capture() { from = GetComponent<UIWidget>().color; }
    protected override void Sample(float factor) { GetComponent<UIWidget>().color = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.to = color;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;

    protected override void Capture() { from = GetComponent<UIWidget>().alpha; }
    protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.to = alpha;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to = Vector3.one;

    protected override void Capture() { from = transform.localScale; }
    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.to = scale;
        return tween;
    }
}
