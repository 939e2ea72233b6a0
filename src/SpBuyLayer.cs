/*
 * A popup that grants stamina for watching a rewarded video. The static showSpBuyLayer builds it
 * from a prefab under a UI parent and stores the accept and skip callbacks; enabling it pauses the
 * game with Time.timeScale 0, and hide sets the scale back and destroys it. btnBuy marks a
 * purchase in progress and requests a video; the ad manager's reward event then grants stamina,
 * records stats, runs onAccepted and closes. btnClose runs onSkipped and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Lean.Localization;
using Ad;
using Audio;
using Common;
using UI;

public class SpBuyLayer : MonoBehaviour
{
    private static readonly string TAG = "SpBuyLayer";
    public Action onAccepted;
    public Action onSkipped;

    public GameObject oLightEffect;
    [SerializeField]
    private Transform buyBtn;

    private GameManager gameManager;

    bool isBuySP = false;

    void Start()
    {
        AdManagerAlnovik.getInstance().EnterAdScenario("sp_buy");
        // The shared ad manager raises rewards meant for other screens too, so isBuySP has to
        // filter them; OnDestroy removes the handler.
        AdManagerAlnovik.getInstance().onAdRewarded += handleRewardSP;
    }

    private void OnDestroy()
    {
        AdManagerAlnovik.getInstance().onAdRewarded -= handleRewardSP;
    }

    private void Update()
    {
        oLightEffect.transform.Rotate(0, 0, 30 * Time.deltaTime);
    }

    private void OnEnable()
    {
        // Gameplay stays paused while the popup exists; hide is the only place here that resumes
        // it.
        Time.timeScale = 0;
        var param = new Dictionary<string, string>();
        param.Add("param", "1");
        StatUtil.onEvent("80002", param);
    }

    public static void showSpBuyLayer(Transform parent, Action onAccepted, Action onSkipped)
    {
        // Without a parent no popup is created and neither callback ever runs.
        if (parent == null)
        {
            WaterLogger.Log(TAG, "parent is null");
            return;
        }

        var gameObject = Instantiate(ResourcesManager.getPrefab("SpBuyLayer"));
        gameObject.transform.SetParent(parent, false);

        // Callbacks are assigned after Instantiate, so the new instance's Awake and OnEnable run
        // before they are set; Start and later calls see them.
        gameObject.GetComponent<SpBuyLayer>().onAccepted = onAccepted;
        gameObject.GetComponent<SpBuyLayer>().onSkipped = onSkipped;
    }

    public static void showSpBuyLayer(Action onAccepted = null, Action onSkipped = null)
    {
        // Uses the object tagged ToastUI as parent; both callbacks default to null.
        showSpBuyLayer(GameObject.FindGameObjectWithTag("ToastUI").transform, onAccepted, onSkipped);
    }

    public void btnClose()
    {
        if (onSkipped != null)
        {
            onSkipped();
        }
        hide();
    }

    public void btnBuy()
    {
        // The purchase steps run inside the bounce effect's callback.
        UI.Common.Effect.rebound(buyBtn, () =>
        {
            isBuySP = true;
            Dictionary<string, string> dataDownSize = new Dictionary<string, string>();
            dataDownSize.Add("pattern", GetStatPattern());
            dataDownSize.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
            dataDownSize.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
            StatUtil.onEvent("200102", dataDownSize);

            // When no video can be shown, a loading notice appears and isBuySP is cleared, so a
            // later reward from another video does not pay out here.
            if (!AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD))
            {
                isBuySP = false;
                NoticeMessage.showNotices("UI/VideoLoading");
                return;
            }
            var param = new Dictionary<string, string>();
            param.Add("param", "2");
            StatUtil.onEvent("80002", param);
        }
        );
    }


    private string GetStatPattern()
    {
        // One and Two both map to pattern 1, Level to 2, Rank to 3, and any other type to 0.
        Duel.DuelType type = GameManager.Instance.duelType;
        switch (type)
        {
            case Duel.DuelType.One:
            case Duel.DuelType.Two:
                return "1";
            case Duel.DuelType.Level:
                return "2";
            case Duel.DuelType.Rank:
                return "3";
            default:
                return "0";
        }
    }

    private void handleRewardSP(object sender, AdRewardEventArgs args)
    {
        if (!isBuySP)
        {
            return;
        }
        // Clearing the flag first means a repeated reward event grants stamina only once.
        isBuySP = false;

        SpManager.getInstance().rewardSP();
        var param = new Dictionary<string, string>();
        param.Add("param", "0");
        StatUtil.onEvent("80001", param);

        var dataDownSize = new Dictionary<string, string>();
        dataDownSize.Add("pattern", GetStatPattern());
        StatUtil.onEvent("200002", dataDownSize);

        if (onAccepted != null)
        {
            onAccepted();
        }
        this.hide();
    }

    private void hide()
    {
        // Resumes at normal speed 1, not at whatever scale was active before the popup.
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
