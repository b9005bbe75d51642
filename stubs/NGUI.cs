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
public abstract class UITweener<TSelf, T> : MonoBehaviour where TSelf : UITweener<TSelf, T>
{
    public float duration = 1f;
    public float delay;
    public T from, to;
    float elapsed;
    bool running;
    readonly List<Action> onFinished = new List<Action>();

    public void AddOnFinished(Action callback) { onFinished.Add(callback); }

    protected abstract T current { get; set; }
    protected abstract T Lerp(T a, T b, float factor);

    /// <summary>
    /// Takes the object's tween of this kind, or adds one, and starts it again toward the value; a
    /// delay already set stays, the callbacks of an earlier run go.
    /// </summary>
    public static TSelf Begin(GameObject go, float duration, T value)
    {
        TSelf tween = go.GetComponent<TSelf>() ?? go.AddComponent<TSelf>();
        tween.duration = duration;
        tween.to = value;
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
            from = current;
        }
        elapsed += Time.unscaledDeltaTime;
        float factor = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        current = Lerp(from, to, factor);
        if (factor >= 1f)
        {
            running = false;
            enabled = false;
            new List<Action>(onFinished).ForEach(callback => callback());
        }
    }
}

public class TweenColor : UITweener<TweenColor, Color>
{
    protected override Color current { get { return GetComponent<UIWidget>().color; } set { GetComponent<UIWidget>().color = value; } }
    protected override Color Lerp(Color a, Color b, float factor) { return Color.Lerp(a, b, factor); }
}

public class TweenAlpha : UITweener<TweenAlpha, float>
{
    protected override float current { get { return GetComponent<UIWidget>().alpha; } set { GetComponent<UIWidget>().alpha = value; } }
    protected override float Lerp(float a, float b, float factor) { return Mathf.Lerp(a, b, factor); }
}

public class TweenScale : UITweener<TweenScale, Vector3>
{
    protected override Vector3 current { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override Vector3 Lerp(Vector3 a, Vector3 b, float factor) { return Vector3.Lerp(a, b, factor); }
}
