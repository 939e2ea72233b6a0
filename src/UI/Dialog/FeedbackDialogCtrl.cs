/*
 * Collects written feedback in a dialog spawned from a prefab under the ToastUI-tagged object.
 * Submitting closes the dialog only once the text is long enough.
 */
using Common;
using UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Dialog
{
    public class FeedbackDialogCtrl : MonoBehaviour
    {
        [SerializeField]
        private Transform submitBtn;

        [SerializeField]
        private InputField inputContent;

        // Use this for initialization
        void Start()
        {

        }

     

        public void submit()
        {

            Effect.rebound(submitBtn, () =>
            {
                // Fewer than five characters shows a localized notice and leaves the dialog open,
                // so four characters are rejected and five close it.
                if (inputContent.text.Length < 5)
                {
                    NoticeMessage.showNotices("Comment/FeedbackContentLimit");
                    return;
                }
                hide();
            });
        }

        public void hide()
        {

            Destroy(this.gameObject);
        }



        public static void show(Transform parent)
        {
            Instantiate(ResourcesManager.getPrefab("FeedbackDialog")).transform.SetParent(parent, false);
        }
        public static void show()
        {
            show(GameObject.FindGameObjectWithTag("ToastUI").transform);
        }

    }
}
