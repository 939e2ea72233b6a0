/*
 * Runs the first tutorial scene. Start shows only the joystick for the chosen side, shows the
 * guide_11 overlay, logs event 100000 and saves a start timestamp that Guide_2 later reads to
 * report total tutorial time. Each frame, Update projects the first head to screen space to place
 * the arrow and overlay and pins the katana cooldown. The guide_11 button becomes usable after one
 * second; pressing it frees both heads and opens guide_12 with its mask.
 */
using System.Collections.Generic;
using Common;
using Rank;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide
{
    public class Guide_1 : MonoBehaviour
    {
        public katana katana;
        public List<Rigidbody2D> foots;
        public GameObject JoystickLeft, JoystickRight;
        public PlayerDirection direction;
        public List<GameObject> heads;
        public Guide_11 guide_11;
        public GameObject arrow;
        public GameObject guide_12, guide_mask_12, guide_point_12;
        public WeaponChoose weaponChoose;
        public Button guide_11_btn;
        public bool isLetCtrl;
        private GameManager gameManager;
        /// <summary>
        /// Set after the first "100003" report so later calls in this instance are dropped.
        /// </summary>
        private bool event100003 = false;

        // Use this for initialization
        void Start()
        {
            Audio.AudioManager.Instance.PlayBGAudio("BattleSong");
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            weaponChoose.initWeapon(25, 22);
            if (isLetCtrl)
            {
                JoystickRight.SetActive(false);
            }
            else
            {
                JoystickLeft.SetActive(false);
            }

            guide_11.gameObject.SetActive(true);
            onEventOnly("100000");
            // Guide_2.closeGuide_23 reads this key to compute the time spent across the tutorial.
            PlayerPrefs.SetString("Guide_1_TimeStamp", DateUtil.GetTimeStamp().ToString());
            guide_11_btn.enabled = false;
            // Invoke finds the method by its string name, so renaming unlockGuide11 silently stops
            // the button from ever being enabled.
            Invoke("unlockGuide11", 1f);
        }

        // Update is called once per frame
        void Update()
        {
            // Reset every frame, so any change made elsewhere lasts at most one frame.
            katana.Cooldown = 100;
            var pos = Camera.main.WorldToScreenPoint(heads[0].transform.position);
            if (guide_11.isActiveAndEnabled)
            {
                guide_11.refresh(pos);
            }

            arrow.transform.position = pos;
        }

        void freezeFoot()
        {
            foots[0].constraints = RigidbodyConstraints2D.FreezeAll;
            foots[1].constraints = RigidbodyConstraints2D.FreezeAll;
        }

        void unlockGuide11()
        {
            guide_11_btn.enabled = true;
        }

        public void btnGuide_11()
        {
            heads[0].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            heads[1].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            guide_12.gameObject.SetActive(true);
            guide_mask_12.gameObject.SetActive(true);
        }

        public void closeGuide_12(string name)
        {
            // Hides only guide_12; guide_mask_12 stays active.
            guide_12.gameObject.SetActive(false);
        }

        public void onEventOnly(string eventId)
        {
            // Only "100003" is deduplicated; every other ID is forwarded on each call.
            if (eventId == "100003" && event100003) return;
            if (eventId == "100003" && !event100003)
            {
                event100003 = true;
            }

            StatUtil.onEvent(eventId);
        }
    }
}
