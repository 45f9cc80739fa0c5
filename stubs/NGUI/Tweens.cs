// Stand-in for NGUI 3.x tweens (UITweener, TweenColor, TweenAlpha) acting on the UIWidget of their object.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public Action onFinished;                 // stands in for NGUI's List<EventDelegate> onFinished
    public GameObject eventReceiver;          // NGUI's legacy finish message: eventReceiver.SendMessage(callWhenFinished, this)
    public string callWhenFinished;

    bool mStarted;
    float mStartTime, mFactor, mAmountPerDelta = 1000f;

    public float amountPerDelta
    {
        get
        {
            if (duration == 0f) return 1000f;
            float a = 1f / duration;
            return mAmountPerDelta < 0f ? -a : a;
        }
    }

    void Start() { Update(); }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)Math.Floor(mFactor)); mAmountPerDelta = -Math.Abs(amountPerDelta); }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)Math.Floor(mFactor); mAmountPerDelta = Math.Abs(amountPerDelta); }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (onFinished != null) onFinished();
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        OnUpdate(val, isFinished);
    }

    public void PlayForward() { Play(true); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get { var w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
        set { var w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { var w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
        set { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}
