/*
 * Each physics step moves the rigidbody along the left joystick's normalized direction at the
 * property's speed, per second via fixedDeltaTime; zero input leaves it still.
 */
using UnityEngine;

public class MovePointer : MonoBehaviour
{
    public Vector2 direction;
    public LeftJoystick joystick;
    public Rigidbody2D rb;
    public PlayerProperty property;
    // Start is called before the first frame update
    void Start()
    {

    }


    void FixedUpdate()
    {
        direction = joystick.GetInputDirection().normalized * 1;
        rb.MovePosition(rb.position + direction * property.speed * Time.fixedDeltaTime);
    }
}
