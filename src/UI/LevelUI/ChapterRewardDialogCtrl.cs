/*
 * Shows the reward for a finished chapter and pauses game time while the dialog is open. init
 * lists the base gold plus any extra gold, silver cards and a still-locked weapon, enters an ad
 * scenario and subscribes to the ad manager's reward event. The get button grants only the base
 * gold. The get-all button starts a rewarded video, and when the reward event arrives while
 * isGetting is set, the chapter reward is accepted through ChapterManager, the base gold is added
 * and the dialog closes. hide runs the optional onClosed callback, destroys the dialog and
 * restores the time scale.
 */
using Ad;
using Common;
using Gold;
using Item;
using Level;
using System;
using System.Collections.Generic;
using UI.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Weapon;

namespace UI.LevelUI
{
    public class ChapterRewardDialogCtrl : MonoBehaviour
    {
        /// <summary>
        /// Optional callback that hide runs before the dialog is destroyed. show sets it after
        /// init.
        /// </summary>
        public Action onClosed;

        [SerializeField]
        private Transform rewardTf;
        [SerializeField]
        private Transform exRewardTf;
        [SerializeField]
        private Transform getAllBtn;
        [SerializeField]
        private RectTransform titleTextRtf;

        private ChapterConfig.Chapter chapter;
        //是否已点击广告按钮
        private bool isGetting = false;

        // Use this for initialization
        void Start()
        {
            //英文情况下字体大，需要移动
            if ("English" == Lean.Localization.LeanLocalization.CurrentLanguage)
            {
                titleTextRtf.anchoredPosition = new Vector2(70, titleTextRtf.anchoredPosition.y);
            } else
            {
                titleTextRtf.anchoredPosition = new Vector2(110, titleTextRtf.anchoredPosition.y);
            }
        }

        private void OnEnable()
        {
            // Stops game time while the dialog is enabled, and hide sets it back to 1.
            Time.timeScale = 0;
        }

        public void init(int chapterId)
        {
            chapter = ConfigsManager.getInstance().chapterConfig.getChapter(chapterId);

            GameObject rewardItem = ResourcesManager.getPrefab("Item");
            GameObject rewardItemSpin = GameObject.Instantiate(rewardItem);

            rewardItemSpin.transform.SetParent(rewardTf, false);
            // The main slot always shows the chapter's base gold, and each extra slot below is
            // added only for a value above zero.
            rewardItemSpin.GetComponent<ItemCtrl>().init(1, chapter.rewardGold, false);

            if (chapter.rewardGoldEx > 0)
            {
                GameObject exRewardItemSpin = GameObject.Instantiate(rewardItem);
                exRewardItemSpin.transform.SetParent(exRewardTf, false);
                exRewardItemSpin.GetComponent<ItemCtrl>().init(1, chapter.rewardGoldEx, false);
            }

            if (chapter.rewardSilverCard > 0)
            {
                GameObject exRewardItemSpin = GameObject.Instantiate(rewardItem);
                exRewardItemSpin.transform.SetParent(exRewardTf, false);
                exRewardItemSpin.GetComponent<ItemCtrl>().init(2, chapter.rewardSilverCard, false);
            }

            // The weapon is offered only while it is still locked, so a weapon the player already
            // owns is not listed again.
            if (chapter.rewardWeapon > 0 && WeaponManager.getInstance().isLocked(chapter.rewardWeapon))
            {
                GameObject exRewardItemWeapon = GameObject.Instantiate(rewardItem);
                exRewardItemWeapon.transform.SetParent(exRewardTf, false);
                Item.ItemData itemData = new Item.ItemData();
                itemData.name = WeaponManager.getInstance().getWeaponName(chapter.rewardWeapon);
                itemData.icon = Resources.Load(string.Format("WeaponIcon/weapon_icon_{0}", chapter.rewardWeapon), typeof(Sprite)) as Sprite;
                itemData.quality = WeaponManager.getInstance().getWeaponQuality(chapter.rewardWeapon);
                itemData.desc = WeaponManager.getInstance().getWeaponDesc(chapter.rewardWeapon);

                exRewardItemWeapon.GetComponent<ItemCtrl>().init(new ItemInfo(itemData, 1), false);
            }

            AdManagerAlnovik.getInstance().EnterAdScenario("chapter_reward_dialog");
            // The handler added here is removed in OnDestroy, so a destroyed dialog no longer
            // receives reward events.
            AdManagerAlnovik.getInstance().onAdRewarded += handleRewardAccept;
        }


        private void OnDestroy()
        {
            AdManagerAlnovik.getInstance().onAdRewarded -= handleRewardAccept;
        }


        private void handleRewardAccept (object sender, AdRewardEventArgs e)
        {
            // Reward events are ignored unless this dialog started the video. Clearing the flag
            // first means a repeated event cannot grant the reward twice.
            if (!this.isGetting)
            {
                return;
            }
            this.isGetting = false;
            ChapterManager.getInstance().acceptReward(chapter);

            Gold.GoldManager.getInstance().addGold(chapter.rewardGold);
            StatUtil.bonus(chapter.rewardGold, StatUtil.BonusSource.REWARD_VIDEO);
            stat(3);

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("chapterId", "" + chapter.id);
            StatUtil.onEvent("200006", dictionary);

        


            hide();
        }



        /// <summary>
        /// Claims the base gold without a video, reporting choice code 1 with the fight-victory
        /// bonus source.
        /// </summary>
        public void get()
        {

            stat(1);
            GoldManager.getInstance().addGold(chapter.rewardGold);
            StatUtil.bonus(chapter.rewardGold, StatUtil.BonusSource.FIGHT_VICTORY);
            hide();
        }

        public void getAll()
        {
            Effect.rebound(getAllBtn, () =>
            {
                isGetting = true;
                var r = AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD);
                // When no video is ready, a loading notice is shown and isGetting is cleared, so a
                // later reward event from another video is not accepted.
                if (!r)
                {
                    isGetting = false;
                    NoticeMessage.showNotices("UI/VideoLoading");
                }
                // Choice code 2 and the extra event are sent whether or not a video started. The
                // extra event records, as 1 or 0, whether a video was loaded and whether the
                // network is reachable.
                stat(2);

                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("chapterId", "" + chapter.id);
                dictionary.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
                dictionary.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
                StatUtil.onEvent("200106", dictionary);
            });
        }



        /// <summary>
        /// onClosed runs first. Unity's Destroy only takes effect at the end of the frame, so the
        /// time scale is still reset after it.
        /// </summary>
        private void hide()
        {
            if (onClosed != null)
            {
                this.onClosed();
            }
            Destroy(gameObject);
            Time.timeScale = 1;
        }

        /// <summary>
        /// The choice codes are 1 for get, 2 for pressing get-all and 3 for a rewarded video that
        /// paid out.
        /// </summary>
        private void stat(int type)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("type", "" + type);
            StatUtil.onEvent("140004", dictionary);
        }

        public static void show(Transform parent, int chapterId, Action onClosed = null)
        {
            GameObject rewardDialog = Instantiate(ResourcesManager.getPrefab("ChapterRewardDialog"));
            rewardDialog.transform.SetParent(parent, false);
            rewardDialog.GetComponent<ChapterRewardDialogCtrl>().init(chapterId);
            rewardDialog.GetComponent<ChapterRewardDialogCtrl>().onClosed = onClosed;
        }

        /// <summary>
        /// Places the dialog under the object tagged ToastUI.
        /// </summary>
        public static void show(int chapterId, Action onClosed = null)
        {
            show(GameObject.FindGameObjectWithTag("ToastUI").transform, chapterId, onClosed);
        }
    }
}
