/*
 * Shows a reward dialog with a base row and an extra row of items, letting the player take only
 * the base items or watch a rewarded ad for both. Enabling the dialog sets Time.timeScale to 0,
 * and each exit path restores it, either directly or through the gold dialog's callback. The
 * static show overloads instantiate the prefab, call init to build the rows and subscribe to the
 * ad reward event, then store the accept and close callbacks. get and handleRewardAccept both pass
 * the chosen items to onAccepted with a flag that separates an ad reward from a plain take, and
 * hide runs onClosed and destroys the dialog.
 */
using System;
using System.Collections.Generic;
using Ad;
using Item;
using Lean.Localization;
using UI.Common;
using UnityEngine;

namespace UI.Dialog
{
    public class SummaryRewardDialogCtrl : MonoBehaviour
    {
        public Action<List<ItemInfo>, bool> onAccepted;
        public Action onClosed;
        [SerializeField]
        private Transform rewardTf;
        [SerializeField]
        private Transform exRewardTf;
        [SerializeField]
        private Transform getAllBtn;
        [SerializeField]
        private RectTransform titleTextRtf;

        private List<ItemInfo> itemList;
        private List<ItemInfo> exItemList;

        /// <summary>
        /// True only while this dialog waits on its own rewarded ad, so reward events from other ad
        /// requests are ignored.
        /// </summary>
        private bool isGetting;

        private void Start()
        {
            // The title's horizontal offset depends on the current language: 70 for English, 110
            // otherwise.
            if(LeanLocalization.CurrentLanguage == "English")
            {
                titleTextRtf.anchoredPosition = new Vector2(70, titleTextRtf.anchoredPosition.y);
            }
            else
            {
                titleTextRtf.anchoredPosition = new Vector2(110, titleTextRtf.anchoredPosition.y);
            }
            AdManagerAlnovik.getInstance().EnterAdScenario("summary_reward_dialog");
        }

        private void OnEnable()
        {
            // Pauses game time whenever the dialog becomes active; the get-all button's rebound
            // animation runs on unscaled time, so it still plays.
            Time.timeScale = 0;
        }

        public void init(List<ItemInfo> itemDataList, List<ItemInfo> exItemDataList)
        {
            itemList = itemDataList;
            exItemList = exItemDataList;
            setItemList(rewardTf, itemDataList);
            setItemList(exRewardTf, exItemDataList);
            // The subscription is removed in OnDestroy, so an ad reward that arrives after the
            // dialog is gone no longer reaches it.
            AdManagerAlnovik.getInstance().onAdRewarded += handleRewardAccept;
        }

        private void setItemList(Transform parent, List<ItemInfo> itemList)
        {
            var prefab = global::Common.ResourcesManager.getPrefab("Item");
            foreach (var i in itemList)
            {
                var go = Instantiate(prefab);
                go.transform.SetParent(parent, false);
                go.GetComponent<ItemCtrl>().init(i, false, true);
                // Every item's tip uses the gold name and description, colored by the item's
                // quality.
                go.GetComponent<ItemCtrl>().openTips(LeanLocalization.GetTranslationText("Item/Gold"), Global.ColorConfig.qualityTextColors[i.itemData.quality], LeanLocalization.GetTranslationText("Item/Desc/Gold"));
            }
        }

        private void OnDestroy()
        {
            AdManagerAlnovik.getInstance().onAdRewarded -= handleRewardAccept;
        }

        /// <summary>
        /// The flag is cleared first, so a repeated reward event cannot grant twice; the accepted
        /// list holds the base items followed by the extra items.
        /// </summary>
        private void handleRewardAccept(object sender, AdRewardEventArgs e)
        {
            if (!isGetting)
            {
                return;
            }
            isGetting = false;
            if(onAccepted != null)
            {
                var list = new List<ItemInfo>();
                list.AddRange(itemList);
                list.AddRange(exItemList);
                onAccepted(list, true);
                stat(3);
                global::Common.StatUtil.onEvent("200009");
                // The gold shown is the sum of every item's count, e.g. a base of 50 and an extra
                // of 100 show 150.
                int gold = 0;
                foreach(var item in list)
                {
                    gold += item.count;
                }
                // Time resumes only when the gold dialog's callback runs; with no onAccepted
                // listener, no gold dialog opens and time resumes as the dialog closes.
                GetGoldDialogCtrl.show(gold, ()=> { Time.timeScale = 1; }, true);
            }
            else
            {
                Time.timeScale = 1;
            }
            hide();
        }

        /// <summary>
        /// Passes only the base items with the ad flag false, then closes and resumes time.
        /// </summary>
        public void get()
        {
            if(onAccepted != null)
            {
                onAccepted(itemList, false);
            }
            stat(1);
            hide();
            Time.timeScale = 1;
        }

        /// <summary>
        /// The flag is set before the ad is requested so a reward that arrives at once is not
        /// ignored; if the video is not ready, a loading notice is shown and the flag is cleared.
        /// </summary>
        public void getAll()
        {
            Effect.rebound(getAllBtn, ()=> {
                isGetting = true;
                if (!AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD))
                {
                    isGetting = false;
                    NoticeMessage.showNotices("UI/VideoLoading");
                }
                // Logged as type 2 whether or not the video could be shown; the next event records
                // whether a video was loaded and whether the network was reachable.
                stat(2);
                Dictionary<string, string> wakeParm = new Dictionary<string, string>();
                wakeParm.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
                wakeParm.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
                global::Common.StatUtil.onEvent("200109", wakeParm);
                });
        }

        private void hide()
        {
            if(onClosed != null)
            {
                onClosed();
            }
            Destroy(gameObject);
        }
        /// <summary>
        /// Type 1 marks a plain take, 2 a tap on get-all and 3 a granted ad reward.
        /// </summary>
        private void stat(int type){
            Dictionary<string, string> wakeParm = new Dictionary<string, string>();
            wakeParm.Add("type", "" + type);
            global::Common.StatUtil.onEvent("120003", wakeParm);
        }
        public static void show(Transform parent, List<ItemInfo> itemDataList, List<ItemInfo> exItemDataList, Action<List<ItemInfo>, bool> onAccepted = null, Action onClosed = null)
        {
            var go = Instantiate(global::Common.ResourcesManager.getPrefab("SummaryRewardDialog"));
            go.transform.SetParent(parent, false);
            var ctrl = go.GetComponent<SummaryRewardDialogCtrl>();
            ctrl.init(itemDataList, exItemDataList);
            // The callbacks are stored after init; they are read only later, when a button or an
            // ad reward fires.
            ctrl.onAccepted = onAccepted;
            ctrl.onClosed = onClosed;
        }

        public static void show(List<ItemInfo> itemDataList, List<ItemInfo> exItemDataList, Action<List<ItemInfo>, bool> onAccepted = null, Action onClosed = null)
        {
            // Parents the dialog under the scene object named ToastUI.
            show(GameObject.Find("ToastUI").transform, itemDataList, exItemDataList, onAccepted, onClosed);
        }

        public static void show(ItemInfo item, List<ItemInfo> exItemDataList, Action<List<ItemInfo>, bool> onAccepted = null)
        {
            var list = new List<ItemInfo>();
            list.Add(item);
            show(list, exItemDataList, onAccepted);
        }

        /// <summary>
        /// Wraps the single base and extra items in one-element lists.
        /// </summary>
        public static void show(ItemInfo item, ItemInfo exItemData, Action<List<ItemInfo>, bool> onAccepted = null)
        {
            var list = new List<ItemInfo>();
            list.Add(item);
            var exList = new List<ItemInfo>();
            exList.Add(exItemData);
            show(list, exList, onAccepted);
        }
    }
}
