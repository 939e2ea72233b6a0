/*
 * Drives the animated entrance to the activity. It picks an idle or a click animation by the
 * current Lean Localization language and refreshes its own visibility and red point when an idle
 * animation completes. It opens the activity page shortly after a click.
 */
using UnityEngine;

using DragonBones;
using Activity;

public class NeZhaExtranceCtrl : MonoBehaviour {
    [SerializeField] private NeZhaActivityPageCtrl neZhaActivityPageCtrl;

    [SerializeField] private UnityArmatureComponent armatureComp;

    [SerializeField] private GameObject redPoint;

    /// <summary>
    /// Holds the name of the animation last played. onCompleted reads it to tell idle completions
    /// from click completions.
    /// </summary>
    private string animiationName = "idle_jianti";

    void Start() {
        this.animiationName = "idle_jianti";
        if (Lean.Localization.LeanLocalization.CurrentLanguage == "English")
        {
            this.animiationName = "idle_yinwen";
        }
        else if (Lean.Localization.LeanLocalization.CurrentLanguage == "Traditional")
        {
            this.animiationName = "idle_fanti";
        }
        else if (Lean.Localization.LeanLocalization.CurrentLanguage == "Japanese")
        {
            this.animiationName = "idle_riwen";
        }
        else
        {
            this.animiationName = "idle_jianti";
        }

        // The idle animation plays once, and its completion reaches updateStatus through
        // onCompleted.
        armatureComp.animation.Play(this.animiationName, 1);
        armatureComp.AddEventListener(EventObject.COMPLETE, onCompleted);
    }

    private void onCompleted(string type, EventObject eventObject) {
        // Only completions while the field holds an idle name refresh the status. After a click,
        // the name stays a click name, so later completions skip updateStatus.
        if (this.animiationName != "dianji_jianti" && this.animiationName != "dianji_yinwen" && this.animiationName != "dianji_fanti" 
            && this.animiationName != "dianji_riwen") 
            updateStatus();
    }

    public void updateStatus() 
    {
        // The entrance hides itself while the activity is not open. Its red point shows when any
        // mission group has a reward to collect.
        gameObject.SetActive(Activity.NeZhaActivityManager.getInstance().isOpened());

        redPoint.SetActive(NeZhaActivityManager.getInstance().getRewardMissionGroupList().Count > 0);
    }

    public void show () {  
        this.updateStatus();
    }

    public void hide () {
        gameObject.SetActive(false);
    }

    public void showNeZhaActivityPage () {
        this.animiationName = "dianji_jianti";
        if (Lean.Localization.LeanLocalization.CurrentLanguage == "English")
        {
            this.animiationName = "dianji_yinwen";
        }
        else if (Lean.Localization.LeanLocalization.CurrentLanguage == "Traditional")
        {
            this.animiationName = "dianji_fanti";
        }
        else if (Lean.Localization.LeanLocalization.CurrentLanguage == "Japanese")
        {
            this.animiationName = "dianji_riwen";
        }
        else
        {
            this.animiationName = "dianji_jianti";
        }

        armatureComp.animation.Play(this.animiationName, 1);

        // The page opens 0.1 s after the click animation starts. Invoke finds openPage by its name
        // as a string, so renaming that method breaks this call.
        Invoke("openPage", 0.1f);
    }

    private void openPage()
    {
        this.neZhaActivityPageCtrl.show();
    }
}
