/*
 * Turns a character into its dead state: it hides every child sprite, destroys weapon objects,
 * freezes bodies and disables colliders. It then shows the dead object, hides hp and plays the
 * death particles.
 */
using UnityEngine;

public class DeadCtrl : MonoBehaviour
{

    public GameObject dead;
    public ParticleSystem particleDead;

    public GameObject hp;

    public void deadAnimation()
    {
        foreach (SpriteRenderer sr in gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.enabled = false;
        }
        foreach (CollisionWeapon collW in gameObject.GetComponentsInChildren<CollisionWeapon>())
        {
            // Removes the whole GameObject holding the CollisionWeapon; Unity defers Destroy, so
            // the loops below still visit its components.
            Destroy(collW.gameObject);
        }
        foreach (Rigidbody2D rB in gameObject.GetComponentsInChildren<Rigidbody2D>())
        {
            rB.constraints = RigidbodyConstraints2D.FreezeAll;
        }

        foreach (Collider2D c2d in gameObject.GetComponentsInChildren<Collider2D>())
        {
            c2d.enabled = false;
        }
        dead.SetActive(true);
        hp.SetActive(false);

        particleDead.Play();
    }

}
