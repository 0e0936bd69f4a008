// Stand-in for the NGUI user-interface plug-in: the tweens. A tween runs while it is enabled,
// advancing with Time.deltaTime after its delay, and runs onFinished when a single pass ends.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a 0-to-1 factor over duration in Update and hands it, eased and curved, to OnUpdate;
/// unlike NGUI's UITweener, it has no PlayReverse.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI also has EaseIn, EaseOut, BounceIn and BounceOut; this stub has only these two.
    /// </summary>
    public enum Method { Linear, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    bool mStarted;
    float mDelayLeft;

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    /// <summary>Back to the start value; the delay counts again on the next run.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor);
    }

    void Update()
    {
        // This always uses scaled time, whereas NGUI tweens ignore Time.timeScale by default.
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
        }

        mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
        if (style == Style.Loop)
        {
            mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            Sample(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor);
    }

    void Sample(float factor)
    {
        float v = factor;
        // NGUI eases with v - sin(2πv)/2π instead; both run from 0 to 1, but at 0.25 this gives
        // about 0.146 and NGUI about 0.091.
        if (method == Method.EaseInOut) v = 0.5f - 0.5f * (float)Math.Cos(Math.PI * v);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v);
    }

    /// <summary>Applies the tween at v (0 = from, 1 = to; the curve may overshoot).</summary>
    protected abstract void OnUpdate(float v);

    /// <summary>Gets or adds the tween on go and starts it from the beginning.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.mStarted = false;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A tween begun with no duration takes its end value at once.</summary>
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        Sample(1f);
        enabled = false;
    }
}

/// <summary>Fades the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    float value
    {
        get
        {
            if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            return mRect != null ? mRect.alpha : 1f;
        }
        set
        {
            if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            if (mRect != null) mRect.alpha = value;
        }
    }

    protected override void OnUpdate(float v) { value = from + (to - from) * v; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float v) { transform.localPosition = from + (to - from) * v; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float v) { transform.localScale = from + (to - from) * v; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}
