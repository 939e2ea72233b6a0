/*
 * Acts as a one-use trigger. The first time an object on layer 9 or 11 enters while mutation is
 * set, it hides itself and scales every Rigidbody2D under that object's parent by 1.3.
 */
using UnityEngine;

public class ColideResetJump : MonoBehaviour
{
    public bool mutation;
    public GameObject Stickman;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == 9 || coll.gameObject.layer == 11)
        {
            if (mutation)
            {
                // The flag is cleared before scaling, so further entries do nothing until mutation
                // is set again.
                mutation = false;
                Stickman = coll.gameObject;
                Bigger();
            }
        }
    }

    public void Bigger()
    {
        gameObject.SetActive(false);
        float factor = 1.3f;
        // Needs Stickman to have a parent; the search covers all of that parent's children.
        Rigidbody2D[] body = Stickman.transform.parent.GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < body.Length; i++)
        {
            if (!Stickman.CompareTag("tete"))
            {
                // x and y grow by the factor and z is kept; for example, a scale of 1 becomes 1.3.
                body[i].gameObject.transform.localScale = new Vector3(body[i].gameObject.transform.localScale.x * factor, body[i].gameObject.transform.localScale.y * factor, body[i].gameObject.transform.localScale.z);

            }
            else
            {
                body[i].gameObject.transform.localScale = new Vector3(body[i].gameObject.transform.localScale.x * factor, body[i].gameObject.transform.localScale.y * factor, body[i].gameObject.transform.localScale.z);
            }
        }

    }

}
