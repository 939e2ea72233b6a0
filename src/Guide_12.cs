/*
 * On any 2D trigger entry, hides this object and raises the guide's checkPiont event.
 */
using UnityEngine;

public class Guide_12 : MonoBehaviour
{
    public Guide_Event_1 eventCtrl;
    public void OnTriggerEnter2D(Collider2D coll)
    {
        this.gameObject.SetActive(false);
        eventCtrl.checkPiont.Invoke();
    }
}
