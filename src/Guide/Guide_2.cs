/*
 * Runs the second tutorial scene. It follows the same pattern as Guide_1, and Update places the
 * arrow and two overlays, guide_11 and guide_23, at the first head's screen position. Each
 * overlay's button is enabled one second after it appears: guide_21 from Start and guide_23 from
 * showGuide_23. Closing guide_23 reports event 100008 with the time elapsed since the timestamp
 * Guide_1 saved, then loads "Guide3". onEventOnly sends 100006 and 100007 once each per instance.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Guide
{
    public class Guide_2 : MonoBehaviour
    {
        public katana katana;
        public GameObject JoystickLeft, JoystickRight;
        public List<GameObject> heads;
        public Guide_11 guide_11;
        public GameObject arrow;
        public GameObject guide_12;
        public Guide_11 guide_23;
        public WeaponChoose weaponChoose;
        public Button guide_21_btn, guide_23_btn;
        public bool isLetCtrl;
        private GameManager gameManager;
        private bool event100006 = false;
        private bool event100007 = false;

        // Use this for initialization
        void Start()
        {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            weaponChoose.initWeapon(25, 25);

            if (isLetCtrl)
            {
                JoystickRight.SetActive(false);
            }
            else
            {
                JoystickLeft.SetActive(false);
            }

            guide_11.gameObject.SetActive(true);
            guide_21_btn.enabled = false;
            Invoke("unlockGuide_21", 1f);
            // Stays disabled until showGuide_23 schedules unlockGuide_23.
            guide_23_btn.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            katana.Cooldown = 100;
            var pos = Camera.main.WorldToScreenPoint(heads[0].transform.position);
            // Each overlay is refreshed only while it is active, so the two can follow the head
            // together.
            if (guide_11.isActiveAndEnabled)
            {
                guide_11.refresh(pos);
            }

            if (guide_23.isActiveAndEnabled)
            {
                guide_23.refresh(pos);
            }

            arrow.transform.position = pos;
        }

        public void btnGuide_21()
        {
            heads[0].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            heads[1].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            guide_12.gameObject.SetActive(true);
        }

        public void unlockGuide_21()
        {
            guide_21_btn.enabled = true;
        }

        public void closeGuide_12(string name)
        {
            guide_12.gameObject.SetActive(false);
        }

        public void showGuide_23()
        {
            guide_23.gameObject.SetActive(true);
            // The name passed to Invoke must match unlockGuide_23 exactly, or the button stays
            // disabled.
            Invoke("unlockGuide_23", 1f);
        }

        public void closeGuide_23()
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            // Depends on Guide_1 having stored "Guide_1_TimeStamp" earlier.
            long startTimeStamp = Convert.ToInt64(PlayerPrefs.GetString("Guide_1_TimeStamp"));
            eventInfo.Add("timeSpent", (DateUtil.GetTimeStamp() - startTimeStamp).ToString());
            // The event is sent before LoadScene, because loading the next scene unloads this
            // component.
            StatUtil.onEvent("100008", eventInfo);
            SceneManager.LoadScene("Guide3");
        }

        public void unlockGuide_23()
        {
            guide_23_btn.enabled = true;
        }

        public void onEventOnly(string eventId)
        {
            if (eventId == "100006" && event100006) return;
            if (eventId == "100007" && event100007) return;

            // Marks the ID as reported, so the guard above returns early on any repeat.
            if (eventId == "100006" && !event100006)
            {
                event100006 = true;
            }

            if (eventId == "100007" && !event100007)
            {
                event100007 = true;
            }

            StatUtil.onEvent(eventId);
        }
    }
}
