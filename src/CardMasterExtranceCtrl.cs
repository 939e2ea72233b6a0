/*
 * Drives the entrance button for the card master activity. It plays a language-specific Spine
 * animation once. It shows itself only while the activity is open, and lights a red dot while a
 * reward is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Activity;
using Lean.Localization;

public class CardMasterExtranceCtrl : MonoBehaviour
{
    [SerializeField] private CardMasterActivityPageCtrl cardMasterActivityPageCtrl;
    [SerializeField] private GameObject redPoint;
    [SerializeField] private SkeletonGraphic skeletonGraphic;
    private string animiationName = "zhonwen_jianti";
    // Use this for initialization
    void Start()
    {
        // The fallback name is used for any language other than English, Traditional and Japanese.
        // Japanese shares the Traditional animation.
        animiationName = "zhonwen_jianti";
        if (LeanLocalization.CurrentLanguage == "English")
        {
            animiationName = "yingwen";
        }
        else if (LeanLocalization.CurrentLanguage == "Traditional")
        {
            animiationName = "zhonwen_fanti";
        }
        else if (LeanLocalization.CurrentLanguage == "Japanese")
        {
            animiationName = "zhonwen_fanti";
        }
        else
        {
            animiationName = "zhonwen_jianti";
        }
        // Plays on track 0 without looping, so the animation stops on its last frame.
        skeletonGraphic.AnimationState.SetAnimation(0, animiationName, false);
    }

    public void ShowCardMasterActivityPage(){
        cardMasterActivityPageCtrl.Show();
    }

    public void UpdateStatus(){
        // Show and UpdateStatus can leave the entrance hidden when the activity is closed.
        this.gameObject.SetActive(CardMasterActivityManager.getInstance().IsOpened());
        redPoint.SetActive(CardMasterActivityManager.getInstance().HasReward());
    }

    public void Hide(){
        this.gameObject.SetActive(false);
    }
    public void Show(){
        UpdateStatus();
    }

}
