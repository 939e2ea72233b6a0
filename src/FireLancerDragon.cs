using UnityEngine;

public class FireLancerDragon : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        var obj = this.transform.localPosition;
        // Moves speed units per physics step in local space, so the distance depends on the fixed
        // timestep.
        obj.x += speed;
        this.transform.localPosition = obj;
    }
}
