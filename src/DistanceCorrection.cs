using UnityEngine;

public class DistanceCorrection : MonoBehaviour
{
    public Vector2 InitPosition;
    public Quaternion InitRotation;


    // Start is called before the first frame update
    void Start()
    {
        InitPosition = new Vector2(transform.position.x, transform.position.y);
        InitRotation = transform.rotation;
    }

    private void OnEnable()
    {
        // Captures the pose set before each activation, so disabling returns the object there.
        // InitPosition is a Vector2, so restored z is always 0.
        InitPosition = new Vector2(transform.position.x, transform.position.y);
        InitRotation = transform.rotation;
    }

    private void OnDisable()
    {
        transform.SetPositionAndRotation(InitPosition, InitRotation);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
