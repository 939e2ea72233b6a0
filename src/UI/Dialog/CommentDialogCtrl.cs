/*
 * Shows a two-button rating prompt, created from a prefab under the object tagged ToastUI and
 * destroyed after one choice. Either button plays a rebound effect on itself, marks the comment
 * prompt finished with CommentManager, reports the choice and destroys the dialog. The unlike
 * choice also opens the feedback dialog first.
 */
using Common;
using System.Collections.Generic;
using UI.Common;
using UnityEngine;

namespace UI.Dialog
{
    public class CommentDialogCtrl : MonoBehaviour
    {
        [SerializeField]
        private Transform likeBtn;
        [SerializeField]
        private Transform unlikeBtn;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Sends one analytics event each time the dialog object becomes active.
        /// </summary>
        private void OnEnable()
        {
            StatUtil.onEvent("160002");
        }

        public void like()
        {

            Effect.rebound(likeBtn, () =>
            {
                CommentManager.finishedComment();
                stat(1);
                hide();
            });
        }


        public void unlike()
        {
            Effect.rebound(unlikeBtn, () =>
            {
                FeedbackDialogCtrl.show();
                CommentManager.finishedComment();
                stat(2);
                hide();
            });
        }

        private void hide()
        {

            Destroy(this.gameObject);
        }

        /// <summary>
        /// The choice code sent with the event is 1 for the like button and 2 for the unlike
        /// button.
        /// </summary>
        private void stat(int type)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("type", type.ToString());
            StatUtil.onEvent("160003", dictionary);
        }

        public static void show(Transform parent)
        {
            Instantiate(ResourcesManager.getPrefab("CommentDialog")).transform.SetParent(parent, false);
        }
        public static void show()
        {
            show(GameObject.FindGameObjectWithTag("ToastUI").transform);
        }

    }
}
