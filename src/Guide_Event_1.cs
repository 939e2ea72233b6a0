/*
 * Holds UnityEvents that other guide components raise, such as checkpoint, joystick touch and
 * death.
 */
using UnityEngine;
using UnityEngine.Events;

public class Guide_Event_1 : MonoBehaviour
{
    public UnityEvent checkPiont;
    public UnityEvent joystickTouch;
    public UnityEvent dead;
    public UnityEvent beAttack;
}
