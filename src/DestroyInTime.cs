/*
 * Deactivates its object after timeToDesactive physics steps; OnEnable restarts the count each
 * time it is reused.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
    public int time, timeToDesactive;

    void Start()
    {

    }

    void OnEnable()
    {
        time = 0;
    }

    void FixedUpdate()
    {
        time++;
        if (time >= timeToDesactive)
        {
            time = 0;
            this.gameObject.SetActive(false);
        }
    }
}
