/*
 * Same flow as the plain go button, but it uses the "tili" DragonBones data and switches the
 * target on before building. Start picks localized action and wait names and builds the wait
 * armature. btnGo plays the action once, and after 0.3 seconds go fires goEvent and replays the
 * wait animation.
 */
using Common;
using DragonBones;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GoButtonWithSpCtrl : MonoBehaviour {
	
	public UnityEvent goEvent;

    UnityArmatureComponent armatureComp;
    [SerializeField] GameObject target;
    string actionName;
    string waitName;

    // Use this for initialization
    void Start()
    {
        // Languages other than English, Traditional and Japanese use the last pair of names.
        if (LeanLocalization.CurrentLanguage == "English")
        {
            actionName = "actionyingwen";
            waitName = "waityingwen";
        }
        else if (LeanLocalization.CurrentLanguage == "Traditional")
        {
            actionName = "actionfanti";
            waitName = "waitfanti";
        }
        else if (LeanLocalization.CurrentLanguage == "Japanese")
        {
            actionName = "actionriwen";
            waitName = "waitriwen";
        }
        else
        {
            actionName = "actionjianti";
            waitName = "waitjianti";
        }
        // Activating target first makes the button visible even if the object starts inactive in
        // the scene.
        target.SetActive(true);
        armatureComp = UnityFactory.factory.BuildArmatureComponent(waitName, "tili", "", "", target, true);
    }

    public void btnGo() {
        armatureComp = UnityFactory.factory.BuildArmatureComponent(actionName, "tili", "", "", target, true);
        armatureComp.animation.Play(actionName, 1);
        // go runs 0.3 seconds later through Invoke, which looks the method up by name.
        Invoke("go",0.3f);
    }

    void go() {
        goEvent.Invoke();
        armatureComp = UnityFactory.factory.BuildArmatureComponent(waitName, "tili", "", "", target, true);
        armatureComp.animation.Play(waitName, 1);
    }
}
