/*
 * Shows one task row of the card master activity. Init fills the title and the reward from a
 * CardMasterBonus. UpdateState then shows a set of state panels based on the activity manager's
 * progress, lock and reward checks. Unlock starts a rewarded video. The ad manager's reward event,
 * subscribed in Awake and removed in OnDestroy, reaches handleUnlock, which unlocks the task only
 * while this row's isUnlocking flag is set and then raises OnUnlock. Receive claims the reward
 * through the manager and opens a reward dialog built from the bonus type. Every method reads the
 * bonus stored by Init.
 */
using System;
using Ad;
using Activity;
using Common;
using Item;
using UnityEngine;
using UnityEngine.UI;

public class CardTaskItemCtrl : MonoBehaviour
{
    /// <summary>
    /// Reads the bonus stored by Init, so it only has meaning after Init.
    /// </summary>
    public int TaskId
    {
        get
        {
            return bonus.id;
        }
    }

    /// <summary>
    /// Receives the bonus id after a video reward has unlocked this task.
    /// </summary>
    public Action<int> OnUnlock;

    [SerializeField] private Text taskTitleText;
    [SerializeField] private Text progressText;
    [SerializeField] private Text taskProgressText;
    [SerializeField] private Image rewardIcon;
    [SerializeField] private Text rewardCountText;
    [SerializeField] private GameObject lockState;
    [SerializeField] private GameObject receivedState;
    [SerializeField] private GameObject receiveState;
    [SerializeField] private GameObject unlockState;
    [SerializeField] private GameObject unfinishedState;

    private CardMasterActivityConfig.CardMasterBonus bonus;
    /// <summary>
    /// Cached from progressText in Awake so that UpdateState can move it without a cast on each
    /// call.
    /// </summary>
    private RectTransform processTextRtf;
    /// <summary>
    /// Set only from Unlock until the next ad reward event or a failed show. Every row shares the
    /// same reward event, and handleUnlock ignores rewards while this flag is false.
    /// </summary>
    private bool isUnlocking;

    void Awake()
    {
        processTextRtf = progressText.transform as RectTransform;

        // Subscribing in Awake means the row hears the rewards of every rewarded video. Only
        // isUnlocking keeps rewards from other callers from unlocking it.
        AdManagerAlnovik.getInstance().onAdRewarded += handleUnlock;
    }

    void OnDestroy()
    {
        AdManagerAlnovik.getInstance().onAdRewarded -= handleUnlock;
    }

    public void Init(CardMasterActivityConfig.CardMasterBonus bonus)
    {
        this.bonus = bonus;

        // The title key is built from the bonus id. For example, id 3 gives "Activity/Card/Task3".
        taskTitleText.text = Lean.Localization.LeanLocalization.GetTranslationText("Activity/Card/Task" + bonus.id);

        // Gold, SliverKey and GoldKey map to item ids 1, 2 and 3 and show rewardValue as the
        // count, so 200 gives "X200". For Skin and Weapon, rewardValue is the skin or weapon id,
        // and the count is fixed at "X1".
        switch (bonus.bonusType)
        {
            case CardMasterActivityConfig.CardBonusType.Gold:
                ItemData itemData1 = ItemManager.getInstance().get(1);
                rewardIcon.sprite = itemData1.icon;
                rewardCountText.text = "X" + bonus.rewardValue;
                break;
            case CardMasterActivityConfig.CardBonusType.SliverKey:
                ItemData itemData2 = ItemManager.getInstance().get(2);
                rewardIcon.sprite = itemData2.icon;
                rewardCountText.text = "X" + bonus.rewardValue;
                break;
            case CardMasterActivityConfig.CardBonusType.GoldKey:
                ItemData itemData = ItemManager.getInstance().get(3);
                rewardIcon.sprite = itemData.icon;
                rewardCountText.text = "X" + bonus.rewardValue;
                break;
            case CardMasterActivityConfig.CardBonusType.Skin:
                rewardCountText.text = "X1";
                rewardIcon.sprite = Skin.SkinManager.getInstance().getSkinIconSprite(bonus.rewardValue);
                break;
            case CardMasterActivityConfig.CardBonusType.Weapon:
                rewardIcon.sprite = Weapon.WeaponManager.getInstance().getWeaponSprite(bonus.rewardValue);
                rewardCountText.text = "X1";
                break;
        }

        UpdateState();
    }

    public void UpdateState()
    {
        // Only the task with id 7 also shows an overall counter. It moves its own progress text to
        // y 45 to make room for it.
        if (bonus.id == 7)
        {
            processTextRtf.anchoredPosition = new Vector2(processTextRtf.anchoredPosition.x, 45);
            taskProgressText.gameObject.SetActive(true);
            // The total is one less than the number of configured bonuses, so 8 bonuses give 7.
            // Progress at or above the total is capped: 9 shows 7/7 in yellow, while 4 shows 4/7
            // in green.
            int total = ConfigsManager.getInstance().cardMasterActivityConfig.bonusList.Count - 1;
            int TaskProgress = CardMasterActivityManager.getInstance().GetTaskTotalProgress();
            if (total <= TaskProgress)
                taskProgressText.text = string.Format("<color=#FFDE3D>{0}</color>/{1}", total, total);
            else
                taskProgressText.text = string.Format("<color=#85EA71>{0}</color>/{1}", TaskProgress, total);
        }

        // Each task's own progress is capped at 5. A value of 3 shows 3/5 in green, and 5 or more
        // shows 5/5 in yellow.
        int value = CardMasterActivityManager.getInstance().GetTaskProgress(this.bonus.id);
        if (value >= 5)
            progressText.text = "<color=#FFDE3D>5</color>/5";
        else
            progressText.text = string.Format("<color=#85EA71>{0}</color>/{1}", value, 5);

        // The panels must be set in this order because each line reads activeSelf of the panels
        // set before it. The lock panel shows only when the task is neither unlockable nor
        // unlocked. Received shows only when not locked. Unfinished and receive are the two
        // outcomes of IsFinished when the task is neither locked nor received.
        unlockState.SetActive(CardMasterActivityManager.getInstance().CanUnlock(this.bonus.id));
        lockState.SetActive(!unlockState.activeSelf && !CardMasterActivityManager.getInstance().IsUnlocked(this.bonus.id));
        receivedState.SetActive(!lockState.activeSelf && CardMasterActivityManager.getInstance().HasReceivedReward(this.bonus.id));
        unfinishedState.SetActive(!lockState.activeSelf && !receivedState.activeSelf && !CardMasterActivityManager.getInstance().IsFinished(this.bonus.id));
        receiveState.SetActive(!lockState.activeSelf && !receivedState.activeSelf && CardMasterActivityManager.getInstance().IsFinished(this.bonus.id));
    }

    public void Unlock()
    {
        // Cleared when the video fails to show, so a reward from a later video elsewhere does not
        // unlock this row.
        isUnlocking = true;

        // A false return means no video was shown. The flag is cleared, and a loading notice is
        // shown instead.
        if (AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD) == false)
        {
            isUnlocking = false;
            UI.NoticeMessage.showNotices("UI/VideoLoading");
        }
    }

    void handleUnlock(object sender, AdRewardEventArgs e)
    {
        if (!isUnlocking) return;

        // Cleared before unlocking, so a second reward event cannot run the unlock again.
        isUnlocking = false;

        // The manager records the unlock first. UpdateState then redraws the panels from it, so
        // OnUnlock listeners run with the new state already in place.
        CardMasterActivityManager.getInstance().Unlock(this.bonus.id);
        UpdateState();

        OnUnlock?.Invoke(this.bonus.id);
    }

    public void Receive()
    {
        // The callback is told whether the skin or weapon was already owned. The currency cases
        // ignore it.
        CardMasterActivityManager.getInstance().ReceiveReward(this.bonus, (hasOwned) =>
        {
            switch (bonus.bonusType)
            {
                case CardMasterActivityConfig.CardBonusType.Gold:
                    GetItemDialogCtrl.show(
                        new ItemInfo(ItemManager.getInstance().get(1), bonus.rewardValue),
                        false,
                        Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    break;
                case CardMasterActivityConfig.CardBonusType.SliverKey:
                    GetItemDialogCtrl.show(
                        new ItemInfo(ItemManager.getInstance().get(2), bonus.rewardValue),
                        false,
                        Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    break;
                case CardMasterActivityConfig.CardBonusType.GoldKey:
                    GetItemDialogCtrl.show(
                        new ItemInfo(ItemManager.getInstance().get(3), bonus.rewardValue),
                        false,
                        Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    break;
                case CardMasterActivityConfig.CardBonusType.Skin:
                    // The skin's ItemData is built here, with the icon loaded from Resources by
                    // id. For example, rewardValue 5 loads "HeadIcon/icon/icon_5".
                    var skinData = new ItemData()
                    {
                        name = Skin.SkinManager.getInstance().getSkinName(bonus.rewardValue),
                        icon = Resources.Load("HeadIcon/icon/icon_" + bonus.rewardValue, typeof(Sprite)) as Sprite,
                        quality = Skin.SkinManager.getInstance().getSkinQuality(bonus.rewardValue),
                        desc = Skin.SkinManager.getInstance().getSkinDesc(bonus.rewardValue)
                    };

                    // An already owned skin goes through showOwned with its price instead of the
                    // plain reward dialog.
                    if (hasOwned)
                    {
                        GetItemDialogCtrl.showOwned(
                            new ItemInfo(skinData, 1),
                            Skin.SkinManager.getInstance().getSkinPrice(bonus.rewardValue),
                            false,
                            Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    }
                    else
                    {
                        GetItemDialogCtrl.show(
                            new ItemInfo(skinData, 1),
                            false,
                            Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    }
                    break;
                case CardMasterActivityConfig.CardBonusType.Weapon:
                    // Same as the skin case, using weapon data and the "WeaponIcon/weapon_icon_"
                    // path.
                    var weaponData = new ItemData()
                    {
                        name = Weapon.WeaponManager.getInstance().getWeaponName(bonus.rewardValue),
                        icon = Resources.Load("WeaponIcon/weapon_icon_" + bonus.rewardValue, typeof(Sprite)) as Sprite,
                        quality = Weapon.WeaponManager.getInstance().getWeaponQuality(bonus.rewardValue),
                        desc = Weapon.WeaponManager.getInstance().getWeaponDesc(bonus.rewardValue)
                    };

                    if (hasOwned)
                    {
                        GetItemDialogCtrl.showOwned(
                            new ItemInfo(weaponData, 1),
                            Weapon.WeaponManager.getInstance().getWeaponPrice(bonus.rewardValue),
                            false,
                            Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    }
                    else
                    {
                        GetItemDialogCtrl.show(
                            new ItemInfo(weaponData, 1),
                            false,
                            Lean.Localization.LeanLocalization.GetTranslationText("UI/OK"));
                    }
                    break;
            }
        });

        // Runs once ReceiveReward returns, so the panels show whatever the manager has recorded by
        // then.
        UpdateState();
    }

}
