/*
 * Runs a tutorial stage. On start it hides the left joystick, recolors the right one and shows the
 * hammer. It then saves the game manager's AI level, duel type and one-player flag and replaces
 * them with level 1, DuelType.One and one player. A fixed-step countdown later unfreezes both
 * header bodies and pauses the game behind a notice that hideNotice will only close after one real
 * second. The end notice freezes the bodies again. Leaving through finishedGuide or btnHome
 * reports the elapsed time, sets the saved Guide value to 3, restores the saved settings and loads
 * Main.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide.Guide4
{
    /// <summary>
    /// 第4个教程
    /// </summary>
    public class Guide4Ctrl : MonoBehaviour
    {
        public GameObject leftJoyStick;

        public GameObject rightJoyStick;

        public Rigidbody2D header1;

        public Rigidbody2D header2;

        public GameObject lance;

        public GameObject hammer;

        public GameObject guide;

        /// <summary>
        /// Fixed steps before the headers are released; starting from 50, the release fires on the
        /// 49th step, when the count reaches 1.
        /// </summary>
        int count = 50;

        private GameManager gameManager;
        private GameObject notice;
        private GameObject endNotice;

        // Static, so the stage that a left death reloads keeps the settings cached before the
        // tutorial changed them.
        private static int cacheAiLevel;
        private static Duel.DuelType cacheDuelType;
        private static bool cacheOnePlayer;
        private static bool isCached;

        void Start()
        {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            notice = guide.transform.Find("Notice").gameObject;

            endNotice = guide.transform.Find("EndNotice").gameObject;

            setJoyStick();

            hammer.SetActive(true);

            // Must run before the three assignments below, or the tutorial values would be cached
            // as the ones to restore.
            cacheConfig();
            gameManager.AiLevel = 1;
            gameManager.duelType = Duel.DuelType.One;
            gameManager.isOnePlayer = true;

            // Written again on every Start, including reloads of this stage, so timeSpent is
            // measured from the latest load.
            PlayerPrefs.SetString("Guide_3_TimeStamp", DateUtil.GetTimeStamp(false).ToString());
        }

        private void cacheConfig()
        {
            if (isCached)
            {
                return;
            }
            isCached = true;
            cacheAiLevel = gameManager.AiLevel;
            cacheDuelType = gameManager.duelType;
            cacheOnePlayer = gameManager.isOnePlayer;
        }

        private void resetConfig()
        {
            // Clearing the flag lets the next run of the tutorial cache fresh settings.
            isCached = false;
            gameManager.AiLevel = cacheAiLevel;
            gameManager.duelType = cacheDuelType;
            gameManager.isOnePlayer = cacheOnePlayer;
        }


        //修改右边摇杆
        private void setJoyStick()
        {
            leftJoyStick.SetActive(false);
            rightJoyStick.transform.Find("Right Joystick Handle").GetComponent<Image>().color = new Color(0, 0, 1);
            rightJoyStick.transform.Find("TROLOLimage").GetComponent<Image>().color = new Color(0, 1, 1, 0.3f);
        }

        void FixedUpdate()
        {
            if (count > 0)
            {
                count--;
            }
            // Checked after the decrement, so it is true on exactly one step: the next step takes
            // count to 0, where it stays.
            if (count == 1)
            {
                header1.constraints = RigidbodyConstraints2D.None;
                header2.constraints = RigidbodyConstraints2D.None;
                showNotice();
                
            }
        }

        private void showNotice()
        {
            notice.transform.Find("Image").position = Camera.main.WorldToScreenPoint(header1.transform.Find("Dialog").position);
            notice.SetActive(true);
            // Restarting the timer and blocking input before pausing gives the player a full real
            // second before hideNotice will act.
            timeCount = 0f;
            canTouch = false;
            // Pausing makes the game wait on the notice; hideNotice sets the scale back to 1.
            Time.timeScale = 0;
        }


        private bool canTouch = false;

        private float timeCount = 0f;

        public void hideNotice()
        {
            if (!canTouch)
            {
                return;
            }

            StatUtil.onEvent("100013");
            notice.SetActive(false);
            Time.timeScale = 1;

        }

        public void showEndNotice()
        {
            endNotice.SetActive(true);
            endNotice.transform.Find("Image").GetComponent<Animation>().Play("guide_finished");
            // Freezes both headers so they stay still behind the end notice.
            header1.constraints = RigidbodyConstraints2D.FreezeAll;
            header2.constraints = RigidbodyConstraints2D.FreezeAll;


            // Stored as 2 here; both exits later raise it to 3.
            SaveData.getInstance().Guide = 2;
        }

        public void finishedGuide()
        {
            Dictionary<string, string> eventToCount = new Dictionary<string, string>();
            long timestamp = System.Convert.ToInt64(PlayerPrefs.GetString("Guide_3_TimeStamp"));
            // The difference of the two timestamps, in GetTimeStamp's own units, is sent as a
            // string.
            eventToCount.Add("timeSpent", (DateUtil.GetTimeStamp(false) - timestamp) + "");
            StatUtil.onEvent("100017", eventToCount);

            SaveData.getInstance().Guide = 3;
            // Restores the values saved by cacheConfig, so Main runs with the settings held before
            // the tutorial.
            resetConfig();
            SceneManager.LoadScene("Main");
        }


        public void btnHome()
        {

            Dictionary<string, string> eventToCount = new Dictionary<string, string>();
            long timestamp = System.Convert.ToInt64(PlayerPrefs.GetString("Guide_3_TimeStamp"));
            eventToCount.Add("timeSpent", (DateUtil.GetTimeStamp(false) - timestamp) + "");
            StatUtil.onEvent("100016", eventToCount);

            //没有结束动画
            SaveData.getInstance().Guide = 3;
            resetConfig();
            SceneManager.LoadScene("Main");
        }

        void Update()
        {
            // canTouch also starts false, so this timer runs from load as well; showNotice resets
            // it.
            if (!canTouch)
            {
                // Uses unscaled time because showNotice sets timeScale to 0, which would keep the
                // scaled delta at zero.
                timeCount += Time.unscaledDeltaTime;
                if (timeCount >= 1)
                {
                    canTouch = true;
                }
            }
        }

    }
}
