/*
 * Kills the guide player on contact with a hazard: both head rigidbodies, found by name in Start,
 * are frozen and the guide's dead event is raised once. A death sets a countdown of 100 physics
 * steps; at 40, every TransisionScene object, inactive ones included, is deactivated.
 */
using UnityEngine;

public class Guide_Dead_2 : MonoBehaviour
{
    public Rigidbody2D rbjoueur1;
    public Rigidbody2D rbjoueur2;
    public int timeToReset = 1;
    public Guide_Event_1 eventCtrl;
    public bool isDead;
    void Start()
    {
        rbjoueur1 = GameObject.Find("Tete").GetComponent<Rigidbody2D>();
        rbjoueur2 = GameObject.Find("Tete (3)").GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (timeToReset > 1)
        {
            timeToReset--;
        }

        // This is reached 60 fixed steps after a death; the counter then keeps falling to 1 and
        // stays there.
        if (timeToReset == 40)
        {
            TransisionScene[] tran = Resources.FindObjectsOfTypeAll<TransisionScene>();
            foreach (var scene in tran)
                scene.gameObject.SetActive(false);
        }
    }

    void dead(bool isLeftDead)
    {
        if (isDead) return;

        isDead = true;
        rbjoueur1.constraints = RigidbodyConstraints2D.FreezeAll;
        rbjoueur2.constraints = RigidbodyConstraints2D.FreezeAll;
        timeToReset = 100;

        eventCtrl.dead.Invoke();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // && binds tighter than ||, so this kills on layer 11 unless the object is named Slice
        // Teleportation, or on any Boot not on layer 18.
        if (coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation" || coll.gameObject.GetComponent<Boot>() != null && (coll.gameObject.layer != 18))
        {
            dead(false);
        }
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation" || coll.gameObject.GetComponent<Boot>() != null && (coll.gameObject.layer != 18))
        {
            dead(false);
        }
    }
}
