// Stand-in for WaitForRealtimeSeconds (companion of the RadicalRoutine community script, not available here):
// a yield instruction that waits the given seconds of real time, so it also ends while timeScale is 0.
using UnityEngine;

public class WaitForRealtimeSeconds : CustomYieldInstruction
{
    readonly float mEndTime;

    public WaitForRealtimeSeconds(float seconds)
    {
        mEndTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        // a hair of slack so float rounding never costs an extra frame
        get { return Time.realtimeSinceStartup < mEndTime - 1e-4f; }
    }
}
