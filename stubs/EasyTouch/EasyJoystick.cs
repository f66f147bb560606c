// Stand-in for Easy Touch's on-screen joystick (EasyJoystick, global namespace): while the host
// holds it at a non-zero axis, On_JoystickMove is raised every frame; letting go raises
// On_JoystickMoveEnd once. The joystick's name is its object's name.
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;

    Vector2 axis;
    bool held;

    /// <summary>The host's `joystick X Y`: holds the stick at that axis (each -1..1).</summary>
    public void Hold(Vector2 value)
    {
        axis = value;
        held = true;
    }

    /// <summary>The host's `joystick end`: lets the stick go back to the centre.</summary>
    public void Release()
    {
        if (!held) return;
        held = false;
        axis = Vector2.zero;
        On_JoystickMoveEnd?.Invoke(new MovingJoystick { joystickName = name, joystickAxis = axis });
    }

    void Update()
    {
        if (held && axis != Vector2.zero) On_JoystickMove?.Invoke(new MovingJoystick { joystickName = name, joystickAxis = axis });
    }
}
