// Stand-in for NGUI's TweenScale (NGUI kit, not available here): while enabled it moves the object's
// localScale from `from` to `to` over `duration` seconds (real time by default, so it also plays while the
// game is paused with timeScale 0) and, when the duration has played, stops and runs onFinished once.
// As in NGUI, an enabled tween plays on its own; the host builds tweens that wait for PlayForward disabled.
using System.Collections.Generic;
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    float mLastTime = -1f;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    float Now()
    {
        return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }

    void OnEnable()
    {
        mLastTime = Now();
    }

    void Update()
    {
        float now = Now();
        float delta = mLastTime < 0f ? 0f : now - mLastTime;
        mLastTime = now;

        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        bool done = mDirection > 0 ? mFactor >= 1f - 1e-4f : mFactor <= 1e-4f;
        if (done) mFactor = mDirection > 0 ? 1f : 0f;
        Sample(mFactor);

        if (done) {
            // Disabled before the callbacks, so a callback may replay the tween.
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void Sample(float factor)
    {
        value = from + (to - from) * factor;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection > 0 ? 0f : 1f;
        Sample(mFactor);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mLastTime = Now();
        enabled = true;
    }

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }
}
