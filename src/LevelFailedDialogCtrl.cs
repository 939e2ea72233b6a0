/*
 * Shows a dialog after a failed level that offers revival for gold or for a rewarded video, or
 * lets the player give up. Enabling the dialog sets Time.timeScale to 0; hide destroys it and
 * restores the scale to 1. Awake caches the controls, prints the gold cost and subscribes
 * handleReviveAccept to the ad reward event, and OnDestroy removes that subscription. The static
 * show instantiates the prefab, calls init with the chapter and level, then stores onAcceptRevival
 * and onRejectRevival, which run on revival and on close.
 */
using Common;
using Gold;
using System;
using UI.Common;
using UnityEngine;
using UnityEngine.UI;
using Effect = UI.Common.Effect;

public class LevelFailedDialogCtrl : MonoBehaviour
{
    public Action onAcceptRevival;
    public Action onRejectRevival;

    Text goldText;
    GameObject surrenderText;
    bool isRevived;
    Transform reviveBtn;
    Transform freeBtn;
    Text processText;

    /// <summary>
    /// Becomes true after two seconds of unscaled time and then stops the counting in Update.
    /// </summary>
    bool canShow;
    float timeCount;
    ChapterConfig.Chapter chapter;
    int level;

    void Awake()
    {
        reviveBtn = transform.Find("Panel/ReviveButton");
        freeBtn = transform.Find("Panel/FreeButton");
        surrenderText = transform.Find("Panel/SurrenderText").gameObject;
        processText = transform.Find("Panel/ProcessText").GetComponent<Text>();
        goldText = transform.Find("Panel/ReviveButton/GoldText").GetComponent<Text>();
        // The cost is computed once, here, from the revive count at the time the dialog is
        // created.
        goldText.text = "X" + reviveCost();

        Ad.AdManagerAlnovik.getInstance().EnterAdScenario("level_failed_dialog");
        Ad.AdManagerAlnovik.getInstance().onAdRewarded += handleReviveAccept;
    }
    void Update()
    {
        if (!canShow)
        {
            // Uses unscaled time because timeScale is 0 while the dialog is open, which keeps
            // deltaTime at zero.
            timeCount += Time.unscaledDeltaTime;
            if (timeCount >= 2.0f)
                showSurrenderText();
        }
    }

    public void init(ChapterConfig.Chapter chapter, int level)
    {
        this.chapter = chapter;
        this.level = level;
        // The level number is wrapped in a rich-text color tag, then formatted into the localized
        // record text together with chapter.num.
        processText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/NowRecord"), string.Format("<color=#ffa200>{0}</color>", level), chapter.num);
    }

    void showSurrenderText()
    {
        canShow = true;
        surrenderText.SetActive(true);
    }

    void OnEnable()
    {
        Time.timeScale = 0.0f;
    }

    void OnDestroy()
    {
        Ad.AdManagerAlnovik.getInstance().onAdRewarded -= handleReviveAccept;
    }

    int reviveCost()
    {
        int reviveCount = Level.ChapterManager.getInstance().getCurrentLevelRevivedCount();
        // A count of 1 costs re1 and a count of 2 costs re2. Any other count, including 0 or 3 and
        // above, costs re3.
        if (reviveCount == 1)
            return ConfigsManager.getInstance().systemConfig.re1;
        else if (reviveCount == 2)
            return ConfigsManager.getInstance().systemConfig.re2;
        else
            return ConfigsManager.getInstance().systemConfig.re3;
    }

    public void reviveByGold()
    {
        Effect.rebound(reviveBtn.transform, delegate
        {
            // The count is read before revive, so the logging tier below matches the cost just
            // charged.
            int reviveCount = Level.ChapterManager.getInstance().getCurrentLevelRevivedCount();
            int gold = reviveCost();
            // When minusGold refuses, a notice is shown and the dialog stays open.
            if (!GoldManager.getInstance().minusGold(gold))
            {
                UI.NoticeMessage.showNotices(GameObject.FindGameObjectWithTag("ToastUI").transform, "金币不足");
                return;
            }
            Level.ChapterManager.getInstance().revive();
            if (reviveCount == 1)
            {
                stat(3);
                Common.StatUtil.buy("RE_200", 1, gold);
                Common.StatUtil.use("RE_200", 1, gold);

                // The seq value packs chapter and level as chapter.id * 100 + level; for example,
                // chapter 3, level 7 gives 307.
                stat("140007", chapter.id * 100 + level);
            }
            else if (reviveCount == 2)
            {
                stat(4);
                Common.StatUtil.buy("RE_400", 1, gold);
                Common.StatUtil.use("RE_400", 1, gold);

                stat("140008", chapter.id * 100 + level);
            }
            else
            {
                stat(5);
                Common.StatUtil.buy("RE_800", 1, gold);
                Common.StatUtil.use("RE_800", 1, gold);

                stat("140009", chapter.id * 100 + level);
            }
            if (onAcceptRevival != null)
                onAcceptRevival();

            hide();
        });
    }

    public void reviveByVideo()
    {
        Effect.rebound(freeBtn.transform, delegate
        {
            isRevived = true;

            // No revive happens if the video cannot be shown, and the flag is cleared, so a later
            // reward from another video does not revive.
            if (!Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD))
            {
                isRevived = false;
                UI.NoticeMessage.showNotices("UI/VideoLoading");
            }
            // These stats are logged whether or not the video was shown.
            stat(1);
            Common.StatUtil.buy("RE_Vedio", 1, 0);
            Common.StatUtil.use("RE_Vedio", 1, 0);

            var m = new System.Collections.Generic.Dictionary<string, string>();
            m.Add("seq", chapter.id.ToString());
            m.Add("isfilled", (Ad.AdManagerAlnovik.getInstance().IsRewardVideoLoaded()) ? "1" : "0");
            m.Add("network", (Application.internetReachability != NetworkReachability.NotReachable) ? "1" : "0");
            Common.StatUtil.onEvent("200104", m);
        });
    }

    public void close()
    {
        stat(2);
        stat("140010", chapter.id * 100 + level);

        if (onRejectRevival != null)
            onRejectRevival();

        hide();
    }

    void handleReviveAccept(object sender, Ad.AdRewardEventArgs e)
    {
        if (!isRevived)
            return;
        // Cleared first, so a repeated reward event cannot revive twice.
        isRevived = false;

        stat("140006", chapter.id * 100 + level);
        stat("200004", chapter.id);

        if (onAcceptRevival != null)
            onAcceptRevival();

        hide();
    }

    void hide()
    {
        // Destroy takes effect at the end of the frame, so the next line still runs and resumes
        // time.
        Destroy(gameObject);
        Time.timeScale = 1.0f;
    }

    void stat(int type)
    {
        var m = new System.Collections.Generic.Dictionary<string, string>();
        m.Add("type", type + "");
        Common.StatUtil.onEvent("140002", m);
    }

    /// <summary>
    /// Sends a seq value under the given event id, while the int overload sends a type code under
    /// event 140002.
    /// </summary>
    void stat(string eventId, int seq)
    {
        var m = new System.Collections.Generic.Dictionary<string, string>();
        m.Add("seq", seq + "");
        Common.StatUtil.onEvent(eventId, m);
    }

    public static void show(Transform parent, ChapterConfig.Chapter chapter, int level, Action onAcceptRevival = null, Action onRejectRevival = null)
    {
        var prefab = ResourcesManager.getPrefab("LevelFailedDialog");
        var go = Instantiate<GameObject>(prefab);
        go.transform.SetParent(parent, false);

        var ctrl = go.GetComponent<LevelFailedDialogCtrl>();
        ctrl.init(chapter, level);
        ctrl.onAcceptRevival = onAcceptRevival;
        ctrl.onRejectRevival = onRejectRevival;
    }

    /// <summary>
    /// Parents the dialog under the object tagged ToastUI.
    /// </summary>
    public static void show(ChapterConfig.Chapter chapter, int level, Action onAcceptRevival = null, Action onRejectRevival = null)
    {
        show(GameObject.FindGameObjectWithTag("ToastUI").transform, chapter, level, onAcceptRevival, onRejectRevival);
    }

}
