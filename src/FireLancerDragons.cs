/*
 * A timed effect placed and oriented from a given transform: it hides its dragons and area
 * effector for 0.2 s, then shows them, and destroys itself after 4 s. init copies the pose, sets
 * the flip and the damage side, and activates the object.
 */
using UnityEngine;

public class FireLancerDragons : MonoBehaviour
{
    public GameObject dragons;
    public GameObject galaxy;
    public GameObject damageArea;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("dead", 4f);
        dragons.SetActive(false);
        galaxy.GetComponent<AreaEffector2D>().enabled = false;
        Invoke("showDragons", 0.2f);
    }

    public void init(Transform transform,bool isLeftCtrl)
    {
        this.transform.position = transform.position;
        this.transform.rotation = transform.rotation;
        var rotation = this.transform.rotation.eulerAngles;
        // A z rotation of 180 lies in this range, so the dragons flip vertically; 0 or 45 leaves
        // them unflipped.
        if(rotation.z > 90 && rotation.z < 270)
        {
            dragons.transform.localScale = new Vector3(1, -1, 1);
        }
        this.gameObject.SetActive(true);
        damageArea.GetComponent<AreaDamage>().isLeft = isLeftCtrl;
    }

    void showDragons()
    {
        galaxy.GetComponent<AreaEffector2D>().enabled = true;
        dragons.SetActive(true);
    }

    void dead()
    {
        Destroy(this.gameObject);
    }
}
