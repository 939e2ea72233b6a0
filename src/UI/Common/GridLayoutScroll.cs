using UnityEngine;

namespace UI.Common
{
    ///grid_layout
    ///   viewport
    ///     content -> stretch 0 0
    ///       1 -> pivot（0.5，1）anchor（0.5，1）
    ///       2
    ///       3
    ///       4
    public class GridLayoutScroll : MonoBehaviour
    {
        public GameObject viewPort;
        public GameObject content;

        private GameObject target;

        /// <summary>
        /// The scroll is delayed 0.05s, most likely so layout has positioned the target first; a
        /// second call before it fires replaces the pending target.
        /// </summary>
        public void scrollToByLeftUp(GameObject target)
        {
            this.target = target;
            CancelInvoke("scroll");
            Invoke("scroll", 0.05f);
        }

        /// <summary>
        /// Moves content so the target's local y lines up with the viewport's bottom edge, e.g.
        /// target y -300, content y 0, viewport height 400 gives content y 300-200=100.
        /// </summary>
        private void scroll()
        {
            var contentPos = content.transform.localPosition;

            //half of the viewport height
            float viewportY = viewPort.GetComponent<RectTransform>().sizeDelta.y / 2;
            //content precisely position，viewport center is （0,0）（localpos）
            float contentY = target.transform.localPosition.y + contentPos.y;

            //content bottom offset viewport center
            contentPos.y -= contentY;
            //content moved  viewport bottom
            contentPos.y -= viewportY;

            content.transform.localPosition = contentPos;
            target = null;
        }
    }
}
