// Stand-in for NGUI's tweeners (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation; written from the
// game's callers). While enabled, Update moves tweenFactor by delta time / duration in the play direction and applies
// the value; a Once tween that reaches its end disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    bool forward = true;
    float waited;

    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (waited < delay) { waited += dt; return; }
        float step = duration > 0f ? dt / duration : 1f;
        factor += forward ? step : -step;

        if (style == Style.Loop)
        {
            if (factor > 1f) factor -= 1f;
            else if (factor < 0f) factor += 1f;
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 2f - factor; forward = false; }
            else if (factor < 0f) { factor = -factor; forward = true; }
        }
        factor = Mathf.Clamp01(factor);
        OnUpdate(factor);

        if (style == Style.Once && (forward ? factor >= 1f : factor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Applies the value at factor f (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float f);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (0 forward, 1 reverse), applied at once.</summary>
    public void ResetToBeginning()
    {
        waited = 0f;
        factor = forward ? 0f : 1f;
        OnUpdate(factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

/// <summary>Tweens the alpha of the widget (or panel) on this object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from * (1f - f) + to * f;
    }
}
