/*
 * Shows the result page after a cleared level. It grants the chapter's gold reward at once and
 * offers a rewarded video that grants the same amount again. The static show instantiates the
 * prefab, calls init and then stores onClosed. The game stays paused while the page is enabled:
 * continueLevel resumes it directly, while the video path resumes it only when the gold dialog it
 * opens is closed.
 */
using Gold;
using System;
using UnityEngine;
using UnityEngine.UI;
using Effect = UI.Common.Effect;

public class LevelSuccessResultPageCtrl : MonoBehaviour
{
    private static readonly string TAG = "LevelSuccessResultPageCtrl";
    public Action onClosed;

    Text progressText;
    Text goldText;
    Transform doubleBtn;
    [SerializeField]
    Animator animator;

    ChapterConfig.Chapter chapter;
    bool isGetting;

    void Awake()
    {
        doubleBtn = transform.Find("DoubleButton");
        progressText = transform.Find("ProgressText").GetComponent<Text>();
        goldText = transform.Find("GoldBoard/Text").GetComponent<Text>();
    }

    void OnEnable()
    {
        Time.timeScale = 0.0f;
    }

    public void init(int chapterId, int level)
    {
        // init credits rewardGold immediately, so each call pays the player. It also subscribes
        // the reward handler, which OnDestroy removes.
        chapter = ConfigsManager.getInstance().chapterConfig.getChapter(chapterId);
        progressText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Chapter/NowRecord"), level, chapter.num);
        goldText.text = "X" + chapter.rewardGold;
        GoldManager.getInstance().addGold(chapter.rewardGold);
        Common.StatUtil.bonus(chapter.rewardGold, Common.StatUtil.BonusSource.FIGHT_VICTORY);

        Ad.AdManagerAlnovik.getInstance().EnterAdScenario("level_success_result_page");
        Ad.AdManagerAlnovik.getInstance().onAdRewarded += handleDoubleRewardAccept;

        // Unscaled update mode lets the animation play while timeScale is 0.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        animator.Play("eff_shenglijiesuan", 0, 0.0f);
    }

    public void doubleGet()
    {
        Effect.rebound(doubleBtn, delegate
        {
            // Set before the video request so a synchronously fired reward is still matched to
            // this page; cleared when no video shows.
            isGetting = true;
            stat(2);
            if (!Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD))
            {
                isGetting = false;
                UI.NoticeMessage.showNotices("UI/VideoLoading");
            }

            var m = new System.Collections.Generic.Dictionary<string, string>();
            m.Add("chapterId", chapter.id.ToString());
            m.Add("isfilled", (Ad.AdManagerAlnovik.getInstance().IsRewardVideoLoaded()) ? "1" : "0");
            m.Add("network", (Application.internetReachability != NetworkReachability.NotReachable) ? "1" : "0");
            Common.StatUtil.onEvent("200105", m);
        });

    }

    public void continueLevel()
    {
        // onClosed runs before the page is destroyed and time resumes.
        if (onClosed != null)
            onClosed();

        stat(1);
        hide();

        Time.timeScale = 1.0f;
    }

    void handleDoubleRewardAccept(object sender, Ad.AdRewardEventArgs e)
    {
        if (!isGetting)
            return;
        // Cleared first, so a repeated reward event cannot grant twice.
        isGetting = false;

        // Adds rewardGold a second time; together with the grant in init, the total doubles. For
        // example, a reward of 50 gives 100 in all.
        GoldManager.getInstance().addGold(chapter.rewardGold);
        Common.StatUtil.bonus(chapter.rewardGold, Common.StatUtil.BonusSource.REWARD_VIDEO);
        stat(3);

        var m = new System.Collections.Generic.Dictionary<string, string>();
        m.Add("chapterId", chapter.id.ToString());
        Common.StatUtil.onEvent("200005", m);

        // The page is destroyed right after this dialog opens. onClosed and the time-scale reset
        // are deferred to the dialog's close callback.
        UI.GetGoldDialogCtrl.show(chapter.rewardGold, delegate
        {
            if (onClosed != null)
                onClosed();

            Time.timeScale = 1.0f;
        }, true);

        hide();
    }

    void hide()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        Ad.AdManagerAlnovik.getInstance().onAdRewarded -= handleDoubleRewardAccept;
    }

    void stat(int type)
    {
        var m = new System.Collections.Generic.Dictionary<string, string>();
        m.Add("type", type + "");
        Common.StatUtil.onEvent("140003", m);
    }

    public static void show(Transform parent, int chapterId, int level, Action onClosed = null)
    {
        var prefab = Common.ResourcesManager.getPrefab("LevelSuccessResultPage");
        var go = Instantiate<GameObject>(prefab);
        go.transform.SetParent(parent, false);

        var ctrl = go.GetComponent<LevelSuccessResultPageCtrl>();
        ctrl.init(chapterId, level);
        ctrl.onClosed = onClosed;
    }

    public static void show(int chapterId, int level, Action onClosed = null)
    {
        show(GameObject.FindGameObjectWithTag("ToastUI").transform, chapterId, level, onClosed);
    }

}
