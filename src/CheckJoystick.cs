/*
 * Every frame the right joystick is touched, raises the guide's joystickTouch event, so it fires
 * repeatedly, not just once.
 */
using UnityEngine;
using UnityEngine.Events;

public class CheckJoystick : MonoBehaviour
{
    public Guide_Event_1 eventCtrl;
    public RightJoystick rightJoystick;
    void Update()
    {
        if (rightJoystick.IsTouching)
        {
            eventCtrl.joystickTouch.Invoke();
        }
    }
}
