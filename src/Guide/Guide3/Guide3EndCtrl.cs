/*
 * Detects contacts that end the tutorial on its own object. The first qualifying contact calls
 * dead, which sets STOP so later contacts are ignored, and starts a countdown of 50 in
 * timeToReset. FixedUpdate lowers the countdown by one per physics step. On the way down it hides
 * every TransisionScene object, then asks guide3Ctrl to show the end notice. timeToReset starts at
 * 1, so nothing happens before a contact.
 */
using Common;
using UnityEngine;

namespace Guide.Guide3
{
    public class Guide3EndCtrl : MonoBehaviour
    {
        int timeToReset = 1;
        private bool STOP;

        public Guide3Ctrl guide3Ctrl;

        /// <summary>
        /// Trace: dead sets 50. After 10 steps the value reads 40 and the transition objects are
        /// hidden. After 48 steps it reads 2 and the end notice is shown once. On the next step it
        /// reaches 1, where counting stops.
        /// </summary>
        private void FixedUpdate()
        {
            if (timeToReset > 1)
            {
                timeToReset--;

                if (timeToReset == 2)
                {
                    guide3Ctrl.showEndNotice();
                }
            }
            if (timeToReset == 40)
            {
                // FindObjectsOfTypeAll also returns inactive objects, so hidden instances are
                // deactivated too.
                TransisionScene[] ts = Resources.FindObjectsOfTypeAll<TransisionScene>();
                foreach (TransisionScene t in ts)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The stat event is reported only for the right-side death. Both sides otherwise set the
        /// same state.
        /// </summary>
        void dead(bool isLeftDead)
        {
            STOP = true;
            timeToReset = 50;
            if (!isLeftDead)
            {
                StatUtil.onEvent("100011");
            }
        }
	
 
        /// <summary>
        /// 检测物体名字，反应兵死掉
        /// </summary>
        /// <param name="coll"></param>
        void OnCollisionEnter2D(Collision2D coll)
        {
            if (!STOP)
            {
                // One contact can meet both tests, for example a Boot object on a layer other than
                // 18 and 19. It then calls dead(false) and dead(true) in turn, and the second call
                // only resets the countdown to 50.
                if ((coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation")|| (coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 18))
                {
                    dead(false);
                }
                if ((coll.gameObject.layer == 8 && coll.gameObject.transform.name != "Slice Teleportation")|| (coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 19))
                {
                    dead(true);
                }

            }

        }

        /// <summary>
        /// Applies the same two tests to trigger contacts.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D coll)
        {
            if (!STOP)
            {
                if ((coll.gameObject.layer == 11 && coll.gameObject.transform.name != "Slice Teleportation")|| (coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 18))
                {
                    dead(false);
                }
                if ((coll.gameObject.layer == 8 && coll.gameObject.transform.name != "Slice Teleportation")|| (coll.gameObject.GetComponent<Boot>() != null && coll.gameObject.layer != 19))
                {
                    dead(true);
                }

            }
        }

    }
}
