/*
 * Bobs the object up and down in local space. Each frame an offset moves by speed and reverses at
 * 0 and at distance. It is added to the local Y recorded in Start.
 */
using UnityEngine;

public class ArrowAnimate : MonoBehaviour
{
    public float distance = 20;
    public float speed = 20;
    public float currY;
    private float baseY;

    // Start is called before the first frame update
    void Start()
    {
        baseY = gameObject.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        currY += speed * Time.deltaTime;
        // The offset is clamped before speed is flipped, so a large frame step can't overshoot;
        // e.g. distance 20, currY 19 and a step of 3 give 20, and speed becomes -20.
        if (currY > distance)
        {
            currY = distance;
            speed *= -1;
        }
        if (currY < 0)
        {
            currY = 0;
            speed *= -1;
        }

        Vector3 arrwRelevaDirectional = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(
            arrwRelevaDirectional.x,
            baseY + currY,
            arrwRelevaDirectional.z
            );
    }
}
