/*
 * Runs one tutorial step. Start records a start timestamp and sets up the right joystick. After
 * 0.8 seconds it shows a notice over the player's head and pauses the game by setting
 * Time.timeScale to 0. The public tap handlers, hideNotice and hideEndNotice, work only when
 * canTouch is true. Update sets canTouch again one unscaled second after each notice opens, which
 * still works while time is paused. hideNotice resumes play and shows the hints. Guide3EndCtrl
 * calls showEndNotice later, and hideEndNotice reports the time spent, stores the next guide stage
 * and loads Guide4.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide.Guide3
{
    public class Guide3Ctrl : MonoBehaviour
    {
        public GameObject player1;
        public GameObject leftJoyStick;
        public GameObject rightJoyStick;
        public GameObject gauntlet;
        public GameObject axe;
        private GameObject header1;
        public GameObject guide;
        private GameObject notice;
        private GameObject endNotice;
        private GameObject arrow;
        private GameObject guideDesc;
        
        private GameManager gameManager;
        private bool canTouch;
        private float timeCount = 0;

        public Vector3 screenPos;
        public Vector3 worldPos;
        
        void Start()
        {
            // Needs a scene object named GameManager. GameObject.Find returns null when no object
            // has that name, and the GetComponent call would then fail.
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            // Guide stays 1 during this step. hideEndNotice sets it to 2 when the step ends.
            SaveData.getInstance().Guide = 1;
            
            notice = guide.transform.Find("Notice").gameObject;
            endNotice = guide.transform.Find("EndNotice").gameObject;
            arrow = guide.transform.Find("Arrow").gameObject;
            guideDesc = guide.transform.Find("GuideDesc").gameObject;

            header1 = player1.transform.Find("Tete").gameObject;

            setJoyStick();
            gauntlet.SetActive(true);
            axe.SetActive(true);
            
            // Invoke uses scaled time, so the delay runs before the game is paused.
            Invoke("showNotice", 0.8f);
            
            // The stamp is kept as a string in PlayerPrefs. hideEndNotice parses it back to
            // compute the elapsed time, in whatever unit DateUtil.GetTimeStamp returns.
            PlayerPrefs.SetString("Guide_2_TimeStamp", DateUtil.GetTimeStamp(false).ToString());
        }

        private void setJoyStick()
        {
            leftJoyStick.SetActive(false);
            rightJoyStick.transform.Find("Right Joystick Handle").GetComponent<Image>().color = new Color(0,0,1);
            rightJoyStick.transform.Find("TROLOLimage").GetComponent<Image>().color = new Color(0,1,1,0.3f);
        }

        private void setTouch()
        {
            canTouch = true;
        }

        void showNotice()
        {
            // Converts the world position of the head's Dialog child to a screen point, so the
            // notice image sits over the head.
            notice.transform.Find("Image").position = Camera.main.WorldToScreenPoint(header1.transform.Find("Dialog").position);
            notice.SetActive(true);
            header1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            
            timeCount = 0;
            canTouch = false;
        
            // A time scale of 0 stops scaled time and physics. The head is frozen as well, and it
            // stays frozen until hideNotice clears the constraints.
            Time.timeScale = 0;
        }

        public void hideNotice()
        {
            // Ignores taps until Update has counted one second since the notice appeared.
            if (!canTouch) return;
            notice.SetActive(false);
            header1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

            guideDesc.SetActive(true);
            this.arrow.transform.position = Camera.main.WorldToScreenPoint(header1.transform.position+new Vector3(0,2,0));
            this.arrow.SetActive(true);
            
            // Must come back to 1, or physics and scaled timers stay stopped for the rest of the
            // step.
            Time.timeScale = 1;
            
            showHandTips();
            
            timeCount = 0;
            canTouch = false;
            StatUtil.onEvent("100009");
        }

        void showHandTips()
        {
            GameObject hand = rightJoyStick.transform.Find("HandTips").gameObject;
            hand.SetActive(true);
            hand.GetComponent<Animation>().Play("hand_tips_new");
        }

        public void hideGuideDesc()
        {
            rightJoyStick.transform.Find("HandTips").gameObject.SetActive(false);
            CancelInvoke("showHandTips");
        }

        public void showEndNotice()
        {
            endNotice.transform.Find("Image").position = Camera.main.WorldToScreenPoint(header1.transform.Find("Dialog").position);
            endNotice.SetActive(true);
            timeCount = 0;
            canTouch = false;
        }

        public void hideEndNotice()
        {
            if (!canTouch) return;
            Dictionary<string,string> dict = new Dictionary<string, string>();
            // Convert.ToInt64 throws if the stored string is empty or not numeric, so this depends
            // on Start having saved the stamp.
            long startStamp = System.Convert.ToInt64(PlayerPrefs.GetString("Guide_2_TimeStamp"));
            dict.Add("timeSpent",(DateUtil.GetTimeStamp(false)-startStamp).ToString());
            StatUtil.onEvent("100012",dict);
            
            SaveData.getInstance().Guide = 2;
            
            SceneManager.LoadScene("Guide4");
        }

        private void Update()
        {
            // Moves the arrow every frame so it stays 2 world units above the head while the
            // player moves.
            if (arrow.activeInHierarchy)
            {
                arrow.transform.position = Camera.main.WorldToScreenPoint(header1.transform.position + new Vector3(0, 2, 0));
            }
            
            if (!canTouch)
            {
                // Uses unscaled time because timeScale is 0 while the first notice is shown. At 60
                // frames per second this takes about 60 frames.
                timeCount += Time.unscaledDeltaTime;
                if (timeCount >= 1)
                {
                    canTouch = true;
                }
            }
        }
    }
}
