/*
 * Moves the babble object to a given world position, then shows this guide object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide_11 : MonoBehaviour
{
    public GameObject babble;
    public Text text;
    public void refresh(Vector3 pos)
    {
        babble.transform.position = pos;
        this.gameObject.SetActive(true);
    }
}
