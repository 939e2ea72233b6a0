/*
 * Runs a popup that grants gold for watching a rewarded video. The static Show instantiates the
 * prefab under Canvas/ToastUI and calls show, which draws the buttons and subscribes
 * handleGoldAccept to the ad manager's reward event; OnDestroy removes that subscription. btnBuy
 * raises isAccepting and requests a video. The reward handler acts only while that flag is up: it
 * credits gold, refreshes, closes and opens the gold-received dialog. Each serialized UI reference
 * has a transform.Find fallback whose path depends on Global.IAP_ENABLE.
 */
using Effect = UI.Common.Effect;
using Lean.Localization;
using Gold;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyGoldCtrl : MonoBehaviour
{
    /// <summary>
    /// Shows the remaining purchase count. Only enableButton writes it, so it keeps its last value
    /// while purchases are unavailable.
    /// </summary>
    public Text times;
    public Text goldNum;

    // 可点击状态的BuyButton
    [SerializeField]
    Transform buyBtn;
    // 不可点击状态的BuyButton
    [SerializeField]
    Transform disabledBuyBtn;

    // 当次可获得的金币
    int gold;
    /// <summary>
    /// Raised by btnBuy just before a video is requested and lowered when none is shown or when the
    /// reward arrives. The same reward event also reaches the level dialogs' handlers, so this flag
    /// limits handleGoldAccept to rewards requested from this popup.
    /// </summary>
    bool isAccepting;

    /// <summary>
    /// 弹出界面时的处理入口
    /// </summary>
    public void show()
    {
        UnityEngine.Debug.Log("Enter show");
        refresh();
        
        // Each call adds another handler subscription and only OnDestroy removes one, so show must
        // run once per instance; the static Show calls it once.
        Ad.AdManagerAlnovik.getInstance().EnterAdScenario("buy_gold");
        Ad.AdManagerAlnovik.getInstance().onAdRewarded += handleGoldAccept;
    }

    /// <summary>
    /// 刷新界面显示
    /// </summary>
    public void refresh()
    {
        UnityEngine.Debug.Log("Enter Refresh");

        // GetComponentInChildren with includeInactive true still finds the label while the
        // disabled button is hidden. The amount is written before either branch runs, so both
        // buttons show the same value.
        disabledBuyBtn.GetComponentInChildren<Text>(true).text = getGoldReceived().ToString();
        // Exactly one branch runs. Each one logs a label and the exception, then rethrows so the
        // caller still sees the failure.
        if (!GoldManager.getInstance().canBuyGold())
        {
            UnityEngine.Debug.Log("Disable");
            try
            {
                disableButton();
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("disableButton: ");
                UnityEngine.Debug.Log(e.ToString());
                throw;
            }
        }
        else
        {
            UnityEngine.Debug.Log("Enable");
            try
            {
                enableButton();
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("enableButton: ");
                UnityEngine.Debug.Log(e.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// 当次金币购买无可用次数，禁用界面部分组件
    /// </summary>
    void disableButton()
    {
        refreshBtnState(false);
    }

    /// <summary>
    /// 当次金币购买有可用次数，可用界面部分组件
    /// </summary>
    void enableButton()
    {
        try
        {
            // When the serialized reference is null, timesCrash finds the label by path instead; a
            // failure there is logged and rethrown like the others.
            if (times != null)
                times.text = SaveData.getInstance().buyGoldTimes.ToString();
            else
                timesCrash();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("times: ");
            UnityEngine.Debug.Log(e.ToString());
            throw;
        }
        refreshBtnState(true);
    }

    /// <summary>
    /// 刷新按钮状态，显隐的问题
    /// </summary>
    void refreshBtnState(bool isEnable)
    {
        // Keeps the two buttons in opposite states: buyBtn is active when isEnable is true and
        // disabledBuyBtn is active otherwise. Each is found by path when its reference is null,
        // and each step logs a numbered label before rethrowing.
        try
        {
            if (goldNum != null)
                goldNum.text = getGoldReceived().ToString();
            else
                goldNumCrash();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("goldNum: 1");
            UnityEngine.Debug.Log(e.ToString());
            throw;
        }


        try
        {
            if (buyBtn != null)
                buyBtn.gameObject.SetActive(isEnable);
            else
                buyBtnCrash().SetActive(isEnable);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("buyBtn: 2");
            UnityEngine.Debug.Log(e.ToString());
            throw;
        }

        try
        {
            if (disabledBuyBtn != null)
                disabledBuyBtn.gameObject.SetActive(!isEnable);
            else
                disabledBtnCrash().SetActive(!isEnable);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("disabledBuyBtn: 3");
            UnityEngine.Debug.Log(e.ToString());
            throw;
        }

    }

    /// <summary>
    /// The fallback paths depend on Global.IAP_ENABLE. With it set, the controls sit directly under
    /// this object; otherwise they sit under Image Board.
    /// </summary>
    void goldNumCrash()
    {
        UnityEngine.Debug.Log("goldNumCrash");
        if (Global.IAP_ENABLE)
            transform.Find("Text").GetComponent<Text>().text = getGoldReceived().ToString();
        else
            transform.Find("Image Board/Button/Text").GetComponent<Text>().text = getGoldReceived().ToString();
    }

    /// <summary>
    /// Returns the GameObject instead of toggling it, so callers can either set it active or take
    /// its transform for the rebound effect.
    /// </summary>
    GameObject buyBtnCrash()
    {
        UnityEngine.Debug.Log("buyBtnCrash");
        if (Global.IAP_ENABLE)
            return transform.Find("Button").gameObject;
        else
            return transform.Find("Image Board/Button").gameObject;
    }

    GameObject disabledBtnCrash()
    {
        UnityEngine.Debug.Log("disabledBtnCrash");
        if (Global.IAP_ENABLE)
            return transform.Find("DisableButton").gameObject;
        else
            return transform.Find("Image Board/DisableButton").gameObject;
    }

    void timesCrash()
    {
        UnityEngine.Debug.Log("timesCrash");
        if (Global.IAP_ENABLE)
            transform.Find("Button/Image Times/Text").GetComponent<Text>().text = SaveData.getInstance().buyGoldTimes.ToString();
        else
            transform.Find("Image Board/Button/Image Times/Text").GetComponent<Text>().text = SaveData.getInstance().buyGoldTimes.ToString();
    }

    /// <summary>
    /// 获取当次可得金币数量
    /// </summary>
    int getGoldReceived()
    {
        // The amount is tiered by the remaining count: 5 gives gold1ByVideo, 4 gives gold2ByVideo,
        // and so on down to 1, which gives gold5ByVideo. A count of 0, a negative count or one
        // above 5 falls to the default and also gives gold5ByVideo. For example, buyGoldTimes 3
        // yields gold3ByVideo.
        switch (SaveData.getInstance().buyGoldTimes)
        {
            case 5:
                return ConfigsManager.getInstance().systemConfig.gold1ByVideo;
            case 4:
                return ConfigsManager.getInstance().systemConfig.gold2ByVideo;
            case 3:
                return ConfigsManager.getInstance().systemConfig.gold3ByVideo;
            case 2:
                return ConfigsManager.getInstance().systemConfig.gold4ByVideo;
            case 1:
                return ConfigsManager.getInstance().systemConfig.gold5ByVideo;
            default:
                return ConfigsManager.getInstance().systemConfig.gold5ByVideo;
        }
    }

    /// <summary>
    /// 界面销毁时处理
    /// </summary>
    void OnDestroy()
    {
        // Detaches from the ad manager's event, so a reward that arrives after this popup is
        // destroyed no longer reaches it.
        Ad.AdManagerAlnovik.getInstance().onAdRewarded -= handleGoldAccept;
    }

    public void btnBuy()
    {
        // The button that gets the press animation follows availability. If the chosen reference
        // is null, the path lookup below supplies it after checking availability again.
        Transform btn = !GoldManager.getInstance().canBuyGold() ? disabledBuyBtn : buyBtn;

        if (btn == null)
        {
            UnityEngine.Debug.Log("btnBuy ???");
            if(GoldManager.getInstance().canBuyGold())
                btn = buyBtnCrash().transform;
            else
                btn = disabledBtnCrash().transform;

        }

        Effect.rebound(btn, delegate
        {
            // With no purchases left, a notice is shown, only a type 5 event is logged and no
            // video is requested.
            if (!GoldManager.getInstance().canBuyGold())
            {
                UI.NoticeMessage.showNotices("UI/Vediotimes");
              
                var m1 = new System.Collections.Generic.Dictionary<string, string>();
                m1.Add("type", "5");
                Common.StatUtil.onEvent("150005", m1);
                return;
            }
            // Raised before showRewardVideo so that a reward delivered during that call is still
            // accepted.
            isAccepting = true;

            if (!Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD))
            {
                isAccepting = false;
                UI.NoticeMessage.showNotices("UI/VideoLoading");
            }
            // These events are logged whether or not the video was shown. The 200103 event carries
            // the amount on offer, whether a video is loaded and whether the network is reachable.
            var m = new System.Collections.Generic.Dictionary<string, string>();
            m.Add("type", "3");
            Common.StatUtil.onEvent("150005", m);

            var m2 = new System.Collections.Generic.Dictionary<string, string>();
            m2.Add("gold", getGoldReceived().ToString());
            m2.Add("isfilled", (Ad.AdManagerAlnovik.getInstance().IsRewardVideoLoaded()) ? "1" : "0");
            m2.Add("network", (Application.internetReachability != NetworkReachability.NotReachable) ? "1" : "0");
            Common.StatUtil.onEvent("200103", m2);
        });
    }

    /// <summary>
    /// 视频广告回调
    /// </summary>
    void handleGoldAccept(object sender, Ad.AdRewardEventArgs e)
    {
        // Rewards requested elsewhere are ignored.
        if (!isAccepting)
            return;

        var m1 = new System.Collections.Generic.Dictionary<string, string>();
        m1.Add("type", "4");
        Common.StatUtil.onEvent("150005", m1);

        // Lowered before granting, so a second reward event cannot credit gold twice.
        isAccepting = false;
        // Read once, before buyGold, so the same amount is credited, logged and passed to the gold
        // dialog.
        int gold = getGoldReceived();
        GoldManager.getInstance().buyGold(gold);
        Common.WaterLogger.Log("BuyGoldCtrl", string.Format("handleGoldAccept() - {0}", gold));

        var m = new System.Collections.Generic.Dictionary<string, string>();
        m.Add("gold", gold.ToString());
        Common.StatUtil.onEvent("200003", m);

        // 界面刷新
        refresh();
        // 界面关闭
        btnClose();
        // Refresh and close run before the received-gold dialog opens. With Global.IAP_ENABLE set,
        // btnClose does not destroy the popup, so the refreshed buttons stay on screen.
        UI.GetGoldDialogCtrl.show(gold);
    }

    /// <summary>
    /// 入口函数
    /// </summary>
    public static BuyGoldCtrl Show()
    {
        // Setting the parent with worldPositionStays false keeps the prefab's own layout under the
        // canvas. The type 1 event marks the popup opening.
        GameObject go = Instantiate(Resources.Load("Prefabs/UI/BuyGold")) as GameObject;
        go.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);
        BuyGoldCtrl ctrl = go.GetComponent<BuyGoldCtrl>();
        ctrl.show();
        var m1 = new System.Collections.Generic.Dictionary<string, string>();
        m1.Add("type", "1");
        Common.StatUtil.onEvent("150005", m1);

        return ctrl;
    }

    /// <summary>
    /// 关闭界面入口函数
    /// </summary>
    public void btnClose()
    {
        // The popup is destroyed only when Global.IAP_ENABLE is off; the type 2 event is logged in
        // both cases.
        if (!Global.IAP_ENABLE)
            Destroy(gameObject);
        var m1 = new System.Collections.Generic.Dictionary<string, string>();
        m1.Add("type", "2");
        Common.StatUtil.onEvent("150005", m1);
    }

}
