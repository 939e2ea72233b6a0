/*
 * Popup that offers a rank buff in exchange for a rewarded video. init shows the glory or aegis
 * icon and localized texts and stores the buff type. btnVideo marks the popup as waiting and asks
 * the ad manager for a video, logging stat events. When the manager raises onAdRewarded while
 * waiting, the buff is activated through RankManager, a notice is shown and the popup destroys
 * itself. btnNo closes it without a buff.
 */
using Ad;
using Common;
using Lean.Localization;
using Rank;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;


public class RankBuffRewardVideo : MonoBehaviour {
    public GameObject gloryIcon;
    public GameObject aegisIcon;

    public Text title;
    public Text detail;
    public Text discript;
    public Text yes;
    public Text no;
    /// <summary>
    /// True only while a video requested from this popup is pending; rewards that arrive at other
    /// times are ignored.
    /// </summary>
    bool isAccepting = false;
    RankBuffType rankBuffType;

	// Use this for initialization
	void Start () {
        AdManagerAlnovik.getInstance().EnterAdScenario("rank_buff_reward");
        // The handler is detached in OnDestroy, so the singleton's event does not call into a
        // destroyed popup.
        AdManagerAlnovik.getInstance().onAdRewarded += handleWeaponAccept;
	}

    void OnDestroy() {
        AdManagerAlnovik.getInstance().onAdRewarded -= handleWeaponAccept;
    }

    void handleWeaponAccept(object sender, AdRewardEventArgs e) {
        if (!isAccepting) {
            return;
        }
        // Cleared before acting, so a repeated reward event cannot activate the buff twice.
        isAccepting = false;
        RankManager.getInstance().activeRankBuff(rankBuffType);
        // Only the two known buff types show a notice and log events; the buff is activated for
        // any type.
        if(rankBuffType == RankBuffType.KratosGlory){
            NoticeMessage.showNotices("Division/Title5");
            StatUtil.onEvent("130003");
            StatUtil.onEvent("200007");
        } else if(rankBuffType == RankBuffType.KratosAegis){
            NoticeMessage.showNotices("Division/Title6");
            StatUtil.onEvent("130006");
            StatUtil.onEvent("200008");
        }
        // After activation the popup closes itself.
        Destroy(gameObject);   
    }

    public void init(RankBuffType t) {
        // Any type other than KratosGlory is shown with the aegis icon and text.
        if (t == RankBuffType.KratosGlory) {
            gloryIcon.SetActive(true);         
            title.text = LeanLocalization.GetTranslationText("Division/buffer1");
            // The localized text is a format string that receives a yellow x200% rich-text label.
            detail.text = string.Format(LeanLocalization.GetTranslationText("Division/Title3"), "<color=#FFFB6B>x200%</color>");

        } else {
            aegisIcon.SetActive(true);
            title.text = LeanLocalization.GetTranslationText("Division/buffer2");
            detail.text = LeanLocalization.GetTranslationText("Division/Title4");
        }
        rankBuffType = t;

        // These three texts are the same for every buff type.
        discript.text = LeanLocalization.GetTranslationText("Division/Title1");
        yes.text = LeanLocalization.GetTranslationText("Division/Title9");
        no.text = LeanLocalization.GetTranslationText("Division/Title10");
    }

    public void btnNo() {
        Destroy(this.gameObject);
    }

    public void btnVideo(){
        // isAccepting is cleared when the video fails to show, so a later reward from another
        // video does not activate the buff.
        isAccepting = true;
        if (!AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD))
            isAccepting = false;
        Dictionary<string, string> args = new Dictionary<string, string>();
        // Read after the show attempt: isfilled is "1" when a reward video is loaded, and network
        // is "0" only when the device is not reachable.
        args.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
        args.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");

        if (rankBuffType == RankBuffType.KratosGlory) {
            StatUtil.onEvent("130002");
            StatUtil.onEvent("200107", args);
        } else if(rankBuffType == RankBuffType.KratosAegis) {
            StatUtil.onEvent("130005");
            StatUtil.onEvent("200108", args);
        }
    }
}
