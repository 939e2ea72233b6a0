/*
 * Shows a short text notice that slides to anchored Y 0 over one second and then destroys itself.
 * The static showNotices overloads instantiate the prefab under a parent, by default the object
 * tagged ToastUI, and set its text. They can first translate a localization key and fill in format
 * arguments.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class NoticeMessage : MonoBehaviour
    {
        private Text content;

        // Use this for initialization
        private void Awake()
        {
            content = transform.Find("Content").GetComponent<Text>();
        }

        // Use this for initialization
        private void Start()
        {
            RectTransform rt = transform as RectTransform;
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(rt.DOAnchorPosY(0, 1).SetEase(Ease.OutQuint)).AppendCallback
            (() =>
            {
                Destroy(this.gameObject);
            });

            // Runs on unscaled time, so the notice still moves and is removed while Time.timeScale
            // is 0, as it is while the new-weapon dialog is open.
            mySequence.SetUpdate(true);
        }

        public void setMessage(string msg)
        {
            content.text = msg;
        }

        public static void showNotices(Transform parent, string content)
        {
            GameObject prefab = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("NoticeMessage"));
            prefab.transform.SetParent(parent, false);
            prefab.transform.localScale = new Vector3(1, 1, 1);
            prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, -1);
            prefab.GetComponent<NoticeMessage>().setMessage(content);
        }

        public static void showNotices(string localiztionKey)
        {
            string content = Lean.Localization.LeanLocalization.GetTranslationText(localiztionKey);
            showNotices(GameObject.FindGameObjectWithTag("ToastUI").transform, content);
        }

        /// <summary>
        /// A call with only a key binds to the overload above, because C# prefers the candidate
        /// that needs no default or params arguments. Here the translated text is a format string
        /// filled from paramList.
        /// </summary>
        public static void showNotices(string localiztionKey, string defaultValue = null, params object[] paramList)
        {
            string content = Lean.Localization.LeanLocalization.GetTranslationText(localiztionKey, defaultValue);
            showNotices(GameObject.FindGameObjectWithTag("ToastUI").transform, string.Format(content, paramList));
        }
    }
}
