// Stand-in for the RadicalRoutine extended coroutine (Unity community script, not available here):
// RadicalRoutine.Run(e) wraps a coroutine so it can be handed to StartCoroutine and cancelled; it steps
// nested IEnumerators (including custom yield instructions such as WaitForRealtimeSeconds) itself, once
// per frame, and passes other yields (null, WaitForSeconds, ...) on to the engine.
using System.Collections;
using System.Collections.Generic;

public class RadicalRoutine : IEnumerator
{
    readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
    object mCurrent;
    bool mCancelled;

    public static RadicalRoutine Run(IEnumerator routine)
    {
        RadicalRoutine rr = new RadicalRoutine();
        if (routine != null) rr.mStack.Push(routine);
        return rr;
    }

    public void Cancel()
    {
        mCancelled = true;
    }

    public object Current
    {
        get { return mCurrent; }
    }

    public bool MoveNext()
    {
        mCurrent = null;
        while (!mCancelled && mStack.Count > 0) {
            IEnumerator top = mStack.Peek();
            if (!top.MoveNext()) {
                mStack.Pop();
                // A finished nested routine resumes its parent in the same frame, as Unity does.
                continue;
            }
            object yielded = top.Current;
            if (yielded is IEnumerator nested) {
                // Started at once, as a nested coroutine is; a custom yield instruction is such an
                // enumerator too (MoveNext is keepWaiting), so it is polled here once per frame.
                mStack.Push(nested);
                continue;
            }
            mCurrent = yielded;
            return true;
        }
        return false;
    }

    public void Reset()
    {
    }
}
