/*
 * Applies damage to a health bar while a collider stays in this trigger area. A countdown, lowered
 * every physics step, gates the hits, so damage lands at most about once per timeSpan fixed steps.
 */
using UnityEngine;


public class AreaDamage : MonoBehaviour
{
    public bool isLeft = false;
    public int timeSpan;
    public float damage;
    private barre hp;
    private int timeSpanCount = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (isLeft)
        {
            hp = GameObject.Find("Barre vert Droite").GetComponent<barre>();
        }
        else
        {
            hp = GameObject.Find("Barre vert Gauche").GetComponent<barre>();
        }

    }

    private void FixedUpdate()
    {
        timeSpanCount--;
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (timeSpanCount > 0)
        {
            return;
        }
        // The wait restarts before the layer test, so any staying collider, matching or not,
        // starts a new wait.
        timeSpanCount = timeSpan;

        if (collider.gameObject.layer == 11 || collider.gameObject.layer == 8) //jambes
        {
            hp.Hp -= damage / 2;
        }
    }
}
