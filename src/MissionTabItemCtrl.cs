/*
 * Runs one day tab of the activity. It draws the tab title and creates a CardItemCtrl for each
 * mission in that day's group. While the group is locked, it shows a lock mask with an unlock
 * button. Unlocking goes through a rewarded video whose reward event reaches handleUnlock, gated
 * by the isUnlocking flag. updateStatus refreshes the mask, the red point and every card, and the
 * cards call back into it through onAccepted.
 */
using Ad;
using Mission;
using Activity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class MissionTabItemCtrl : MonoBehaviour
{
    /// <summary>
    /// Day number of this tab, starting at 1. It picks the mission group and sets the title's
    /// offset.
    /// </summary>
    public int index = 1;

    private List<CardItemCtrl> cardItems = new List<CardItemCtrl>();

    [SerializeField] private RectTransform tfTabTitle;

    [SerializeField] private Image imgTitle;

    [SerializeField] private Text txtTitle;

    [SerializeField] private GameObject cardContent;

    [SerializeField] private GameObject cardItemPrefab;

    [SerializeField] private Transform tfUnlockBtn;

    [SerializeField] private GameObject lockIcon;

    [SerializeField] private GameObject mask;

    [SerializeField] private Transform unlockDisableBtn;

    public EdgeType edgeType;

    /// <summary>
    /// Element 0 is used for edge tabs and element 1 for the others. pressedTitleImg follows the
    /// same rule while the toggle is on.
    /// </summary>
    public Sprite[] titleImg;

    public Sprite[] pressedTitleImg;

    [SerializeField] private GameObject redPoint;

    [SerializeField] private Toggle toggle;

    private bool isUnlocking = false;

    public enum EdgeType
    {
        NONE,
        LEFT,
        RIGHT
    }

    void Awake()
    {
        AdManagerAlnovik.getInstance().onAdRewarded += handleUnlock;
    }

    void Start()
    {
        txtTitle.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/DayNumber"), index);

        RectTransform titleRtf = imgTitle.transform as RectTransform;
        Transform textTf = txtTitle.transform;

        switch (this.edgeType)
        {
            case EdgeType.LEFT:
                toggleButton(true);
                break;
            case EdgeType.RIGHT:
                toggleButton(true);
                titleRtf.localScale = new Vector3(titleRtf.localScale.x * -1, titleRtf.localScale.y, titleRtf.localScale.z);
                // Each tab after the first shifts right by its width minus 2, so neighbouring tabs
                // overlap by 2 units. With a width of 102 and index 3, the offset is 200. The
                // RIGHT tab is also mirrored through a negative x scale.
                tfTabTitle.anchoredPosition = new Vector2(tfTabTitle.anchoredPosition.x + (tfTabTitle.rect.width - 2) * (index - 1), tfTabTitle.anchoredPosition.y);
                break;
            default:
                toggleButton(false);
                tfTabTitle.anchoredPosition = new Vector2(tfTabTitle.anchoredPosition.x + (tfTabTitle.rect.width - 2) * (index - 1), tfTabTitle.anchoredPosition.y);
                break;
        }

        this.initMissionData();

        this.updateStatus();
    }

    public void select()
    {
        this.toggle.isOn = true;
        cardContent.SetActive(toggle.isOn);
    }

    void OnDestroy()
    {
        AdManagerAlnovik.getInstance().onAdRewarded -= handleUnlock;
    }

    private void toggleButton(bool isEdge)
    {
        imgTitle.sprite = this.toggle.isOn ? pressedTitleImg[isEdge ? 0 : 1] : titleImg[isEdge ? 0 : 1];
        txtTitle.color = this.toggle.isOn ? new Color(163.0f / 255.0f, 74 / 255.0f, 42 / 255.0f) : new Color(18 / 255.0f, 90 / 255.0f, 114 / 255.0f);
    }

    /// <summary>
    /// Redraws the card list's visibility, the title sprite and the colours from the toggle's
    /// current state. LEFT and RIGHT tabs use the edge sprite.
    /// </summary>
    public void onSelected()
    {
        cardContent.SetActive(toggle.isOn);
        this.toggleButton(this.edgeType != EdgeType.NONE);

        this.updateStatus();
    }

    private void initMissionData()
    {
        MissionGroup group = NeZhaActivityManager.getInstance().getMissionGroup(index);
        // A day without a group creates no cards and leaves the tab empty.
        if (group == null)
        {
            return;
        }

        foreach (Mission.Mission mission in group.missions)
        {
            GameObject go = Instantiate(cardItemPrefab);
            go.transform.SetParent(cardContent.transform, false);
            CardItemCtrl ctrl = go.GetComponent<CardItemCtrl>();
            ctrl.init(mission);
            // Each card reports a claimed reward back, so this tab's red point and mask refresh.
            ctrl.onAccepted = this.onAcceptedReward;

            cardItems.Add(ctrl);
        }
    }

    public void unlockMissionGroup()
    {
        UI.Common.Effect.rebound(tfUnlockBtn, () =>
        {
            // Cleared if the video fails to show, so a later reward elsewhere does not unlock this day.
            isUnlocking = true;

            // The stat events below are sent whether or not the video showed. The second one
            // records, as "1" or "0", whether a video was loaded and whether the network was
            // reachable.
            if (AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD) == false)
            {
                isUnlocking = false;
                UI.NoticeMessage.showNotices("UI/VideoLoading");
            }

            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("day", index.ToString());
            StatUtil.onEvent("180002", map);

            Dictionary<string, string> map2 = new Dictionary<string, string>();
            map2.Add("index", index.ToString());
            map2.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
            map2.Add("network", Application.internetReachability != NetworkReachability.NotReachable ? "1" : "0");
            StatUtil.onEvent("200113", map2);
        });
    }

    public void showUnlockTips()
    {
        UI.Common.Effect.rebound(unlockDisableBtn, () =>
        {
            UI.NoticeMessage.showNotices("Activity/UnlockNowText2");
        });

    }

    void handleUnlock(object sender, AdRewardEventArgs e)
    {
        if (!isUnlocking) return;
        // Cleared before unlocking, so a repeated reward event cannot unlock the group twice.
        isUnlocking = false;

        NeZhaActivityManager.getInstance().unlockMissionGroup(index);
        this.updateStatus();

        StatUtil.onEvent("200013");
    }

    public void updateStatus()
    {
        bool unlock = NeZhaActivityManager.getInstance().isUnlockMissionGroup(index);
        // The mask shows only on the selected tab while its group is locked. The lock icon shows
        // on every locked tab.
        this.mask.SetActive(this.toggle.isOn && !unlock);
        lockIcon.gameObject.SetActive(!unlock);

        // activeInHierarchy means the tip and buttons are only rewritten while the mask is
        // actually visible. The disabled button appears whenever the unlock button is hidden.
        if (mask.activeInHierarchy)
        {
            mask.transform.Find("UnlockTips").GetComponent<Text>().text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Activity/LoginToUnlock"), index);

            tfUnlockBtn.gameObject.SetActive(NeZhaActivityManager.getInstance().canUnlock(index));
            unlockDisableBtn.gameObject.SetActive(!tfUnlockBtn.gameObject.activeInHierarchy);
        }

        this.redPoint.SetActive(NeZhaActivityManager.getInstance().canReceiveReward(index));

        foreach (CardItemCtrl ctrl in cardItems)
        {
            ctrl.updateButtonStatus();
        }
    }

    private void onAcceptedReward(Mission.Mission mission)
    {
        updateStatus();
    }
}
