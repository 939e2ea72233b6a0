/*
 * Shows a dialog with name and ID-card fields, under a given parent or under the object tagged
 * "ToastUI". Submit checks the fields in the callback it passes to Effect.rebound. Cancel destroys
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.Common;
using UI;

public class AntiAddictionDialogCtrl : MonoBehaviour {
    [SerializeField]InputField nameTf;
    [SerializeField]InputField idCardTf;

    [SerializeField]Transform submitBtn;
    [SerializeField]Transform cancelBtn;

    public void Submit () {
        Effect.rebound (submitBtn, () => {
            // The checks run in order and return on the first failure, so at most one notice is
            // shown per tap.
            if (nameTf.text.Length <= 0) {
                NoticeMessage.showNotices("UI/NameLimit");
                return;
            }

            if (idCardTf.text.Length <= 0) {
                NoticeMessage.showNotices("UI/IdCardLimit");
                return;
            }

        });
    }

    public void Cancel () {
        Effect.rebound (cancelBtn, () => {
            Hide ();
        });
    }
    void Hide () {
        Destroy (this.gameObject);
    }

    public static void show (Transform parent) {
        // Passing false keeps the prefab's local layout under the new parent.
        Instantiate(Common.ResourcesManager.getPrefab("AntiAddictionDialog")).transform.SetParent (parent, false);
    }
    public static void show () {
        var gameMain = GameObject.FindGameObjectWithTag ("ToastUI").transform;

        show (gameMain);
    }
}
