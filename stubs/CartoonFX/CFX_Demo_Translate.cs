// Stand-in for Cartoon FX's CFX_Demo_Translate: moves its object along an axis while enabled.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 axis = Vector3.forward;

    private void Update()
    {
        transform.position = transform.position + axis * (speed * Time.deltaTime);
    }
}
