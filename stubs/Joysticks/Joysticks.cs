// Stand-in for the dual touch joystick asset (LeftJoystick, RightJoystick); a host or test moves them like a finger.
using UnityEngine;
using UnityEngine.Events;

/// <summary>Shared touch state of both joysticks.</summary>
public abstract class TouchJoystickBase : MonoBehaviour
{
    [System.Serializable] public class MoveEvent : UnityEvent<Vector3> { }

    public UnityEvent skillAttack = new UnityEvent();
    public MoveEvent joystickMove = new MoveEvent();

    Vector3 inputDirection = Vector3.zero;

    public bool IsTouching { get; private set; }

    public Vector3 GetInputDirection() => inputDirection;

    /// <summary>A finger holds the stick tilted to direction: sets it, marks touching and raises joystickMove.</summary>
    public void Touch(Vector3 direction)
    {
        inputDirection = direction;
        IsTouching = true;
        joystickMove.Invoke(direction);
    }

    /// <summary>The finger lifts: direction back to zero, not touching.</summary>
    public void Release()
    {
        inputDirection = Vector3.zero;
        IsTouching = false;
    }

    /// <summary>A tap on the stick: raises skillAttack.</summary>
    public void Tap()
    {
        skillAttack.Invoke();
    }
}

public class LeftJoystick : TouchJoystickBase { }

public class RightJoystick : TouchJoystickBase { }
