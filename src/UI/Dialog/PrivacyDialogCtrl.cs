/*
 * Spawns the privacy dialog prefab under the ToastUI-tagged object or a given parent, and hide
 * removes it again.
 */
using UI.Common;
using UnityEngine;

namespace UI.Dialog
{
    public class PrivacyDialogCtrl : MonoBehaviour
    {

        public void hide()
        {
            
            Destroy(this.gameObject);
        }

        public static void show(Transform parent)
        {
            Instantiate(global::Common.ResourcesManager.getPrefab("PrivacyDialog")).transform.SetParent(parent, false);
        }
        public static void show()
        {
            show(GameObject.FindGameObjectWithTag("ToastUI").transform);
        }
    }
}
