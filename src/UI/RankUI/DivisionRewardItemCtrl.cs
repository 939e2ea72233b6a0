/*
 * Shows one division reward row: an icon, a title, the reward items and a receive button whose
 * state comes from the rank manager. init stores the reward, adds the item views and sets the
 * button. receive marks the reward as received, refreshes the button, opens a dialog listing the
 * items and logs the division. Using that dialog opens the gold treasure page and fires onUsed,
 * which the list dialog sets to close itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.RankUI
{
    public class DivisionRewardItemCtrl : MonoBehaviour
    {
        public Action onUsed;

        [SerializeField]
        private Image divisionIcon;

        [SerializeField]
        private Text divisionName;

        [SerializeField]
        private Transform items;

        [SerializeField]
        private Transform receiveBtn;

        [SerializeField]
        private GameObject receivedImg;

        private DivisionRewardConfig.DivisionReward reward;

        // Use this for initialization
        private void Start()
        {
        }

        public void init(DivisionRewardConfig.DivisionReward reward, Sprite divisionIconSprite, string divisionName)
        {
            this.reward = reward;
            this.divisionIcon.sprite = divisionIconSprite;
            this.divisionName.text = divisionName;

            GameObject itemPrefab = global::Common.ResourcesManager.getPrefab("Item");

            // Only positive amounts get a view, with keys added before gold; showGetDialog lists
            // them in the same order.
            if (reward.rewardGoldKeys > 0)
            {
                GameObject goldKeysGo = GameObject.Instantiate(itemPrefab);
                goldKeysGo.transform.SetParent(items, false);

                goldKeysGo.GetComponent<ItemCtrl>().init(3, reward.rewardGoldKeys, false, true);
            }

            if (reward.rewardGold > 0)
            {
                GameObject goldGo = GameObject.Instantiate(itemPrefab);
                goldGo.transform.SetParent(items, false);

                goldGo.GetComponent<ItemCtrl>().init(1, reward.rewardGold, false, true);
            }
            updateReceiveButton();
        }

        /// <summary>
        /// There are three states. Already received hides the button and shows receivedImg.
        /// Receivable enables the button. Otherwise the button stays visible but disabled. The last
        /// two states also use different label colors.
        /// </summary>
        public void updateReceiveButton()
        {
            if (Rank.RankManager.getInstance().hasReceivedReward(reward.id))
            {
                receiveBtn.gameObject.SetActive(false);
                receivedImg.SetActive(true);
            }
            else
            {
                receivedImg.SetActive(false);
                if (!Rank.RankManager.getInstance().canReveiveReward(reward.id))
                {
                    receiveBtn.GetComponent<Button>().interactable = false;
                    receiveBtn.transform.Find("Text").GetComponent<Text>().color = new Color(0.4196078f, 0.4196078f, 0.4196078f, 1);
                }
                else
                {
                    receiveBtn.GetComponent<Button>().interactable = true;
                    receiveBtn.transform.Find("Text").GetComponent<Text>().color = new Color(0.7529412f, 0.3058824f, 0.09019608f, 1);
                }
            }
        }

        public void receive()
        {
            // No eligibility check is made here; whether the button can be pressed is set by
            // updateReceiveButton.
            UI.Common.Effect.rebound(receiveBtn, () =>
            {
                Rank.RankManager.getInstance().receiveReward(reward.id);
                // Refreshed before the dialog opens, so the row already shows the received state
                // behind it.
                updateReceiveButton();
                showGetDialog();
                stat();
            });
        }

        private void showGetDialog()
        {
            List<Item.ItemInfo> itemList = new List<Item.ItemInfo>();
            if (reward.rewardGoldKeys > 0)
            {
                itemList.Add(new Item.ItemInfo(Item.ItemManager.getInstance().get(3), reward.rewardGoldKeys));
            }
            if (reward.rewardGold > 0)
            {
                itemList.Add(new Item.ItemInfo(Item.ItemManager.getInstance().get(1), reward.rewardGold));
            }
            // A reward with no positive amount opens no dialog, so onUsed is not called and the
            // list dialog stays open.
            if (itemList.Count == 0)
            {
                return;
            }

            GetItemDialogCtrl.show(itemList, false, "", itemData =>
            {
                MainRouteCtrl.GetMainRouteCtrl().showTreasurePage(Treasure.BoxType.Gold);

                if (onUsed != null)
                {
                    onUsed();
                }                
            });
        }

        private void stat()
        {
            // Logs the same event id as the list dialog's OnEnable, with type set to idDivision
            // instead of 1; a missing division logs nothing.
            DivisionConfig.Division division = ConfigsManager.getInstance().divisionConfig.getDivision(reward.divisionId);
            if (division == null)
            {
                return;
            }

            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("type", division.idDivision + "");
            global::Common.StatUtil.onEvent("120002", eventValues);
        }
    }
}
