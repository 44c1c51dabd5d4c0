// Stand-in for UnityEngine's coroutine types (Unity engine, not available here): Coroutine,
// YieldInstruction, WaitForSeconds (scaled time) and
// CustomYieldInstruction (waits while keepWaiting is true; other stand-ins build real-time waits on it).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly IEnumerator first;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        // what the coroutine waits for
        int resumeFrame;
        double resumeTime = double.NegativeInfinity;
        CustomYieldInstruction custom;
        Coroutine waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            first = routine;
            stack.Push(routine);
            Engine.coroutines.Add(this);
        }

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner.coroutines.Remove(this);
            Engine.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (done) return false;
            if (Time.frameCount < resumeFrame) return false;
            if (Time.timeD + 1e-6 < resumeTime) return false;
            if (waitOn != null && !waitOn.done) return false;
            if (custom != null && custom.keepWaiting) return false;
            return true;
        }

        internal void Advance()
        {
            custom = null;
            waitOn = null;
            resumeTime = double.NegativeInfinity;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds)
                {
                    resumeTime = Time.timeD + ((WaitForSeconds)y).seconds;
                }
                else if (y is Coroutine)
                {
                    waitOn = (Coroutine)y;
                    if (waitOn.done) { waitOn = null; continue; }
                }
                else if (y is CustomYieldInstruction)
                {
                    custom = (CustomYieldInstruction)y;
                    if (!custom.keepWaiting) { custom = null; continue; }
                }
                else if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                // Any other yielded value, null included, just waits for the next frame in this
                // stub, whereas Unity resumes after WaitForEndOfFrame and WaitForFixedUpdate at
                // their own points in the frame.
                return;
            }
        }
    }
}
