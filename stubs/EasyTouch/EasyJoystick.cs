// Stand-in for EasyTouch's EasyJoystick and MovingJoystick (EasyTouch kit, not available here): no touch
// screen, so the host holds the stick with HostMove(axis) until HostRelease(). Each frame, an EasyJoystick
// whose `enable` is on raises On_JoystickMove while the stick is held, and On_JoystickMoveEnd once when
// it is let go.
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
    public EasyJoystick joystick;
}

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;

    static readonly object mLock = new object();
    static bool mHeld;
    static Vector2 mAxis;

    public bool enable = true;

    bool mWasHeld;

    // Host input: the stick is pushed to `axis` (each component in -1..1) and held there.
    public static void HostMove(Vector2 axis)
    {
        lock (mLock) {
            mAxis = axis;
            mHeld = true;
        }
    }

    // Host input: the stick is let go.
    public static void HostRelease()
    {
        lock (mLock) {
            mHeld = false;
            mAxis = Vector2.zero;
        }
    }

    void Update()
    {
        bool held;
        Vector2 axis;
        lock (mLock) {
            held = mHeld;
            axis = mAxis;
        }

        if (held && enable) {
            mWasHeld = true;
            JoystickMoveHandler move = On_JoystickMove;
            if (move != null) move(new MovingJoystick { joystickName = name, joystickAxis = axis, joystick = this });
        } else if (mWasHeld) {
            mWasHeld = false;
            JoystickMoveEndHandler end = On_JoystickMoveEnd;
            if (enable && end != null) end(new MovingJoystick { joystickName = name, joystickAxis = Vector2.zero, joystick = this });
        }
    }
}
