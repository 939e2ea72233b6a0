/*
 * Makes a block shrink away after its first 2D collision, then deactivates it.
 */
using UnityEngine;

public class chutebloc : MonoBehaviour {

    public float time;
    // Use this for initialization
    void Start ()
    {
     
    }
    void FixedUpdate()
    {
        if (time > 0)
        {
            // The Y scale is stretched by 1/0.91. From 4, about 198 steps of 0.02 reach the 0.05
            // cutoff.
            this.transform.localScale = new Vector3(time, time/0.91f, time);
            time -=0.02f;
            if (time < 0.05f)
                this.gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only a still-idle block (time exactly 0) starts shrinking, so later hits do not restart
        // it.
        if (time == 0)
            time = 4;
    }
}
