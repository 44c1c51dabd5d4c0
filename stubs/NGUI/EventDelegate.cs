// Stand-in for NGUI's EventDelegate (NGUI kit, not available here): a callback set up as a target
// behaviour plus the name of one of its parameterless methods (private ones too), the way NGUI's
// inspector wires tween/button events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return false;

        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType) {
            MethodInfo m = t.GetMethod(methodName, flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null && m.ReturnType == typeof(void)) {
                ((Action)Delegate.CreateDelegate(typeof(Action), target, m))();
                return true;
            }
        }
        Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A callback may change the list (add, remove, replay the tween), so walk a copy.
        foreach (EventDelegate del in list.ToArray()) {
            if (del == null) continue;
            del.Execute();
        }
    }
}
