/*
 * Lists one row per division reward from the config, each with its division's icon and translated
 * title, and hides itself when a row's reward dialog is used. Start builds the rows once. OnEnable
 * refreshes every row's receive button and logs an event each time the dialog is shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.RankUI
{
    public class DivisionRewardDialogCtrl : MonoBehaviour
    {
        [SerializeField]
        private Transform contentTf;

        [SerializeField]
        private List<Sprite> divisionIconList;

        // Use this for initialization
        private void Start()
        {
            GameObject rewardPrefab = global::Common.ResourcesManager.getPrefab("DivisionRewardItem");
            foreach (DivisionRewardConfig.DivisionReward divisionReward in ConfigsManager.getInstance().divisionRewardConfig.divisionRewards)
            {
                GameObject reward = GameObject.Instantiate(rewardPrefab);
                reward.transform.SetParent(contentTf, false);
                DivisionConfig.Division division = ConfigsManager.getInstance().divisionConfig.getDivision(divisionReward.divisionId);
                // A reward whose division is not configured gets no row: its row is dropped below.
                if (division != null)
                {
                    string title = Lean.Localization.LeanLocalization.GetTranslationText(division.title);
                    // divisionIconList is indexed by idDivision - 1, so idDivision 1 takes the
                    // first sprite, and the list needs an entry for every configured division.
                    reward.GetComponent<DivisionRewardItemCtrl>().init(divisionReward ,divisionIconList[division.idDivision - 1], title);
                    reward.GetComponent<DivisionRewardItemCtrl>().onUsed = close;
                }
                else
                {
                    GameObject.Destroy(reward);
                }
            }
        }

        private void OnEnable()
        {
            // On the first show, Unity calls OnEnable before Start, so the generated rows do not
            // exist yet; each row sets its own button state in init instead.
            foreach (Transform reward in contentTf)
            {
                reward.GetComponent<DivisionRewardItemCtrl>().updateReceiveButton();
            }

            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("type", "1");
            global::Common.StatUtil.onEvent("120002", eventValues);
        }

        public void close()
        {
            // Deactivates the dialog instead of destroying it, so the rows built in Start stay and
            // are refreshed by OnEnable when it is shown again.
            gameObject.SetActive(false);
        }
    }
}
