/*
 * Watches contacts on this object to decide which side has died in the tutorial stage. After a
 * fixed-step delay it hides every TransisionScene, then either reloads the current scene or asks
 * Guide4Ctrl to show the end notice. Once a death is recorded, later contacts are ignored.
 */
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide.Guide4
{
    /// <summary>
    /// 自杀判定
    /// </summary>
    public class Guide4EndCtrl : MonoBehaviour
    {

        public Guide4Ctrl guide4Ctrl;

        /// <summary>
        /// Set by the first death, so later contacts cannot restart the countdown or change the
        /// side.
        /// </summary>
        private bool STOP = false;

        private bool isLeftDead;

        /// <summary>
        /// Countdown in fixed steps; 1 means idle, because FixedUpdate only decrements values above
        /// 1.
        /// </summary>
        int timeToReset = 1;

        void FixedUpdate()
        {
            // Starting from the 50 set by dead: 10 steps bring it to 40, where transition screens
            // are hidden, and 48 steps bring it to 2, where the outcome runs. One more step leaves
            // it at 1.
            if (timeToReset > 1)
            {
                timeToReset--;
                if (timeToReset == 2)
                {
                    if (isLeftDead)
                    {
                        // Reloading creates a new Guide4Ctrl, whose Start applies the tutorial
                        // settings again.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else
                    {
                        guide4Ctrl.showEndNotice();
                    }
                }
            }

            if (timeToReset == 40)
            {
                //强行销毁所有界面
                TransisionScene[] transisionScenes = Resources.FindObjectsOfTypeAll<TransisionScene>();
                foreach (TransisionScene transisionScene in transisionScenes)
                {
                    transisionScene.gameObject.SetActive(false);
                }
            }

        }

        private void dead(bool isLeftDead)
        {
            STOP = true;
            // Starts the countdown that FixedUpdate turns into a reload or the end notice.
            timeToReset = 50;
            this.isLeftDead = isLeftDead;
            if (isLeftDead)
            {
                Common.StatUtil.onEvent("100014");
            }
            else
            {
                Common.StatUtil.onEvent("100015");
            }
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (!STOP)
            {
                // Both tests can pass for one object: a Boot on a layer other than 18 and 19
                // matches both, and since dead(true) runs last, isLeftDead ends true.
                if (coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation" ||
                coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 18)
                {
                    dead(false);
                }

                if (coll.gameObject.layer == 8 && coll.gameObject.transform.name != "Slice Teleportation" ||
                    coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 19)
                {
                    dead(true);
                }
            }


        }


        public void OnTriggerEnter2D(Collider2D coll)
        {
            if (STOP)
            {
                return;
            }
            // Same rules as OnCollisionEnter2D; STOP is only checked before both tests, so one
            // contact can still run both branches.
            if (coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation" ||
                coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 18)
            {
                dead(false);
            }
            if (coll.gameObject.layer == 8 && coll.gameObject.transform.name != "Slice Teleportation" ||
                coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 19)
            {
                dead(true);
            }
        }
    }
}
