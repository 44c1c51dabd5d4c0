/*
 * Runs an action once after a delay through a coroutine on a single component, which is created
 * with its own GameObject on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class TaskUtil : MonoBehaviour
{
    private static TaskUtil instance;

    public static TaskUtil Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("_TaskUtil");
                instance = go.AddComponent<TaskUtil>();
            }
            return instance;
        }
    }

    public void Execute(Action action, float delay, bool isRealTime = false)
    {
		StartCoroutine(RadicalRoutine.Run(DoAction(action, delay, isRealTime)));
    }

    private IEnumerator DoAction(Action action, float delay, bool isRealTime)
    {
        if (isRealTime)
        {
            yield return new WaitForRealtimeSeconds(delay);
        }
        else
        {
            // WaitForSeconds is scaled by Time.timeScale, so a timeScale of 0 holds the action
            // back until time resumes.
            yield return new WaitForSeconds(delay);
        }

        if (action != null)
        {
            action();
        }
    }
}
