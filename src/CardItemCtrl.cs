/*
 * Shows one mission card in the activity. init fills the name, the description and the first bonus
 * reward from a Mission.Mission, then calls updateButtonStatus. updateButtonStatus asks the
 * activity manager whether the reward was received or can be received and shows either the Go or
 * the Receive button. receive claims the reward through the manager, refreshes the card, opens the
 * reward dialog and then raises onAccepted so the owner can refresh. go opens the page where the
 * mission can be progressed. Every method reads the mission stored by init, so init must run
 * first.
 */
using UnityEngine;
using System;
using Mission;
using Player;
using Ad;
using Activity;
using Item;
using Common;

public class CardItemCtrl : MonoBehaviour {

    /// <summary>
    /// Raised after a reward has been claimed and its dialog opened. It may be null, and then no
    /// one is notified.
    /// </summary>
    public Action<Mission.Mission> onAccepted;

    [SerializeField] private UnityEngine.UI.Text txtMissionName;

	[SerializeField] private UnityEngine.UI.Text txtMissionDesc;

	[SerializeField] private UnityEngine.UI.Image imgItemIcon;

	[SerializeField] private UnityEngine.UI.Text txtItemCount;

	[SerializeField] private Transform tfReceiveBtn;

	[SerializeField] private UnityEngine.UI.Text txtReceive;
	
	[SerializeField] private Transform tfGoBtn;

    private Mission.Mission mission;

    void Start() 
    {
		
	}

    public void init(Mission.Mission mission) 
    {
        this.mission = mission;
        // Mission types not listed here leave the name and description texts as they are in the
        // prefab.
        switch (mission.missionType) {
            case Mission.MissionType.LOGIN:
                txtMissionName.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/DailyLogin");
                txtMissionDesc.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/DailyLoginText");
                break;
            case Mission.MissionType.UNLOCK_WEAPON:
                txtMissionName.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/UnlockWeapon");
                txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/UnlockWeaponText"),  Weapon.WeaponManager.getInstance().countOwned(), mission.conditionValue);
                break;
            case Mission.MissionType.PASS_CHAPTER:
                txtMissionName.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/ChapterClear");
                txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/ChapterClearText"),  mission.conditionValue);
                break;
            case Mission.MissionType.ACQUIRE_DIVISION:
                // The division is looked up by the mission's condition value. Its idDivision
                // indexes RANK_NAME_KEY to get the localization key of the rank name placed in the
                // description.
                DivisionConfig.Division division = ConfigsManager.getInstance().divisionConfig.getDivision(mission.conditionValue);
                txtMissionName.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/ArriveDivision");
                txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/ArriveDivisionText"),  Lean.Localization.LeanLocalization.GetTranslationText(Global.RankConfig.RANK_NAME_KEY[division.idDivision]));
                break;
            case Mission.MissionType.FINISH_FUN_PATTERN_DUEL:
                txtMissionName.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/StartGame");
                txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/StartGameText"), NeZhaActivityManager.getInstance().getFunPatternRound(mission.id), mission.conditionValue);
                break;
        }
        // Only the first bonus item is shown, and a count of 3 shows as "X3". With an empty list,
        // the icon and count keep their prefab values.
        if (mission.bonusItems.Count > 0) {
            imgItemIcon.sprite = mission.bonusItems[0].itemData.icon;
            txtItemCount.text = "X" + mission.bonusItems[0].count;
        }

        this.updateButtonStatus();
    }

    /// <summary>
    /// First re-formats the description for the two mission types whose shown counts change over
    /// time. Then it picks one of three button states: already received, receivable, or not yet
    /// done.
    /// </summary>
    public void updateButtonStatus () {
        if (mission.missionType == Mission.MissionType.UNLOCK_WEAPON)
        {
            txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/UnlockWeaponText"),  Weapon.WeaponManager.getInstance().countOwned(), mission.conditionValue);
        }
        else if (mission.missionType == Mission.MissionType.FINISH_FUN_PATTERN_DUEL)
        {
            txtMissionDesc.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/StartGameText"), NeZhaActivityManager.getInstance().getFunPatternRound(mission.id), mission.conditionValue);
        }
        // Received is tested before receivable, so a claimed mission shows the disabled Received
        // label rather than an active Receive button.
        if (NeZhaActivityManager.getInstance().hasReceivedReward(mission)) {
            tfGoBtn.gameObject.SetActive(false);
            tfReceiveBtn.gameObject.SetActive(true);
            tfReceiveBtn.transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
            txtReceive.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/Received");
            // Each channel is 63/255, about 0.247, giving a dark grey label on the disabled
            // button.
            txtReceive.color = new Color(63.0f / 255.0f, 63.0f / 255.0f, 63.0f / 255.0f);
        } else if (NeZhaActivityManager.getInstance().canReceiveReward(mission)) {
            tfGoBtn.gameObject.SetActive(false);
            tfReceiveBtn.gameObject.SetActive(true);
            tfReceiveBtn.transform.GetComponent<UnityEngine.UI.Button>().interactable = true;
            txtReceive.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/Receive");
            // The channels 192/255, 78/255 and 23/255 come to about 0.753, 0.306 and 0.090.
            txtReceive.color = new Color(192.0f / 255.0f, 78.0f / 255.0f, 23.0f / 255.0f);
        } else {
            // Login missions have no Go target. When they are neither received nor receivable,
            // both buttons keep the state they already had.
            if (mission.missionType != Mission.MissionType.LOGIN) 
            {
                tfGoBtn.gameObject.SetActive(true);
                tfReceiveBtn.gameObject.SetActive(false);
            }
        }
    }

    public void receive () {
        // The whole claim runs in the callback of the button's rebound effect. The reward is
        // claimed before updateButtonStatus, so the card redraws in its Received state. onAccepted
        // comes after the dialog, so listeners see the claimed state.
        UI.Common.Effect.rebound(tfReceiveBtn, () => {
            NeZhaActivityManager.getInstance().receiveReward(mission);
            this.updateButtonStatus();
            GetItemDialogCtrl.show(mission.bonusItems, false, Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));

            if (onAccepted != null) {
                onAccepted(mission);
            }

            // Only the mission with id 11 sends this stat event.
            if (mission.id == 11) {
                StatUtil.onEvent("180000");
            }
        });
    }

    public void go () {
        // UNLOCK_WEAPON and FINISH_FUN_PATTERN_DUEL both open the fun pattern page. LOGIN does
        // nothing.
        switch (mission.missionType) {
            case Mission.MissionType.LOGIN:
                break;
            case Mission.MissionType.PASS_CHAPTER:
                UI.MainRouteCtrl.GetMainRouteCtrl().showLevelPatternPage();
                break;
            case Mission.MissionType.UNLOCK_WEAPON:
                UI.MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
                break;
            case Mission.MissionType.ACQUIRE_DIVISION:
                UI.MainRouteCtrl.GetMainRouteCtrl().showRankPatternPage();
                break;
            case Mission.MissionType.FINISH_FUN_PATTERN_DUEL:
                UI.MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
                break;
        }
    }

}
