/*
 * Grants gold for watching a rewarded video, with the amount set by the saved buyGoldTimes count.
 * btnBuy checks whether a purchase is allowed, sets isAccepting and asks AdManagerAlnovik to show
 * a video. The manager's onAdRewarded event is subscribed for this object's lifetime and reaches
 * handleGoldAccept. That handler pays out only while isAccepting is set, then refreshes the labels
 * and shows the reward dialog. Analytics events are sent at each step.
 */
using Ad;
using Common;
using Gold;
using static Global;
using Lean.Localization;
using UI.Common;
using UI;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class GoldVideoGetCtrl : MonoBehaviour
{
    [SerializeField]
    private Text times;
    [SerializeField]
    private Text goldNum;
    [SerializeField]
    private Button btnEnable;
    [SerializeField]
    private Button btnDisable;
    [SerializeField]
    private Transform tipsTf;

    /// <summary>
    /// Set only while a requested reward video is pending, so reward events that arrive at other
    /// times are ignored.
    /// </summary>
    private bool isAccepting = false;


    private void Awake()
    {
        AdManagerAlnovik.getInstance().EnterAdScenario("gold_video_getter");
        AdManagerAlnovik.getInstance().onAdRewarded += handleGoldAccept;
    }

    private void OnDestroy()
    {
        AdManagerAlnovik.getInstance().onAdRewarded -= handleGoldAccept;
    }


    public void refresh()
    {
        bool isEnable = GoldManager.getInstance().canBuyGold();
        btnEnable.gameObject.SetActive(isEnable);
        btnDisable.gameObject.SetActive(!isEnable);
        
        times.text = SaveData.getInstance().buyGoldTimes.ToString();
        goldNum.text = getGoldReceived().ToString();
    }

    private int getGoldReceived()
    {
        // Higher counts map to lower-numbered config fields: 5 gives gold1ByVideo and 1 gives
        // gold5ByVideo. Any other count, including 0, gives 0.
        switch (SaveData.getInstance().buyGoldTimes)
        {
            case 5: return ConfigsManager.getInstance().systemConfig.gold1ByVideo;
            case 4: return ConfigsManager.getInstance().systemConfig.gold2ByVideo;
            case 3: return ConfigsManager.getInstance().systemConfig.gold3ByVideo;
            case 2: return ConfigsManager.getInstance().systemConfig.gold4ByVideo;
            case 1: return ConfigsManager.getInstance().systemConfig.gold5ByVideo;
        }
        return 0;
    }


    private void handleGoldAccept(object sender, AdRewardEventArgs e)
    {
        if (!isAccepting) return;

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("type", "4");
        StatUtil.onEvent("150005", param);

        // Cleared before paying, so a second reward event for the same video grants nothing.
        isAccepting = false;

        // Computed once, before buyGold, so the granted amount, the logged amount and the dialog
        // all use the same value.
        int goldReceived = getGoldReceived();

        GoldManager.getInstance().buyGold(goldReceived);

        param = new Dictionary<string, string>();
        param.Add("gold", goldReceived.ToString());

        StatUtil.onEvent("200003", param);

        refresh();

        GetGoldDialogCtrl.show(goldReceived, null, false);
    }


    public void btnBuy()
    {
        // The disabled button only plays the animation; its callback does nothing.
        Effect.rebound(btnDisable.transform, () =>
        {
        });

        Effect.rebound(btnEnable.transform, () =>
        {
            // No purchase is allowed, so the code shows a notice, logs type 5 and returns without
            // setting isAccepting.
            if (!GoldManager.getInstance().canBuyGold())
            {
                NoticeMessage.showNotices("UI/Vediotimes");

                Dictionary<string, string> doc = new Dictionary<string, string>();
                doc.Add("type", "5");
                StatUtil.onEvent("150005", doc);
                return;
            }

            // Set before showRewardVideo so that a reward raised during that call is still
            // accepted; cleared when no video shows.
            isAccepting = true;

            if (!AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD))
            {
                isAccepting = false;
                NoticeMessage.showNotices("UI/VideoLoading");
            }

            // Logged whether or not the video was shown. The isfilled and network fields record ad
            // availability and connectivity at this moment.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("type", "3");
            StatUtil.onEvent("150005", param);

            Dictionary<string, string> param2 = new Dictionary<string, string>();
            param2.Add("gold", getGoldReceived().ToString());

            param2.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
            param2.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");

            StatUtil.onEvent("200103", param2);
        });
    }

    public void toggleTips()
    {
        string name = LeanLocalization.GetTranslationText("Item/Gold");
        // Gold's tooltip uses quality colour index 1 and is placed at tipsTf.
        Color color = ColorConfig.qualityTextColors[1];
        string desc = LeanLocalization.GetTranslationText("Item/Desc/Gold");
        ItemTipsCtrl.show(tipsTf.position, name, color, desc);
    }
}
