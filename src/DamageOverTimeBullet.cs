/*
 * Adds a per-bullet damage throttle for bullets that keep touching targets.
 */
using UnityEngine;

public class DamageOverTimeBullet : Bullet
{
    public float hurtFrequency = 0.3f;
    private float timeWaitForHert;

    /// <summary>
    /// The timer advances on each call, not each frame, and a call returns true only when the timer
    /// is at 0. With hurtFrequency 0.3 and steps of 0.125 the calls give true (0.125), false
    /// (0.25), false (0.375 &gt; 0.3, reset to 0), and then true again.
    /// </summary>
    protected bool ShouldDoHurt()
    {
        bool shouldDoHurt = false;
        if (timeWaitForHert <= 0f)
        {
            shouldDoHurt = true;
        }
        timeWaitForHert += Time.deltaTime;
        if (timeWaitForHert > hurtFrequency)
        {
            timeWaitForHert = 0f;
        }
        return shouldDoHurt;
    }
}
