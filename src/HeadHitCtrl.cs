using UnityEngine;

/// <summary>
/// On each fighter's head in the duel: the first deadly contact of the round ends it, by the
/// tutorial's rule (Guide4EndCtrl): a layer 11 strike or a Boot off layer 18 kills the right
/// fighter, a layer 8 strike or a Boot off layer 19 the left one; the teleport slice never kills.
/// </summary>
public class HeadHitCtrl : MonoBehaviour
{
    [SerializeField]
    private GameEndCtrl gameEndCtrl;

    void OnCollisionEnter2D(Collision2D coll)
    {
        hit(coll.gameObject);
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        hit(coll.gameObject);
    }

    private void hit(GameObject other)
    {
        // timeToReset is 1 until the round ends, so later contacts are ignored.
        if (gameEndCtrl.timeToReset != 1)
        {
            return;
        }
        bool rightDead = other.layer == 11 && other.transform.name != "Slice Teleportation" || other.GetComponent<Boot>() != null && other.layer != 18;
        bool leftDead = other.layer == 8 && other.transform.name != "Slice Teleportation" || other.GetComponent<Boot>() != null && other.layer != 19;
        // As in the tutorial, a contact matching both counts as the left fighter's death.
        if (leftDead)
        {
            gameEndCtrl.endRound(false);
        }
        else if (rightDead)
        {
            gameEndCtrl.endRound(true);
        }
    }
}
