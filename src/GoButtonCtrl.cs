/*
 * Drives an animated go button built with DragonBones. Start picks a pair of action and wait
 * animation names from the current Lean Localization language and builds the wait armature on the
 * target object, without playing it. Pressing the button rebuilds the armature with the action
 * animation and plays it once. After 0.3 seconds it fires goEvent and switches back to the wait
 * animation.
 */
using Common;
using DragonBones;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GoButtonCtrl : MonoBehaviour {

	public UnityEvent goEvent;
    public GoBtnType goBtnType;

    UnityArmatureComponent armatureComp;
    [SerializeField] GameObject target;
    string SkeName;
    string actionName;
    string waitName;

    // Use this for initialization
    void Start()
    {
        // Any language other than English, Traditional or Japanese falls through to the last pair
        // of names.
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
        armatureComp = UnityFactory.factory.BuildArmatureComponent(waitName, "star", "", "", target, true);
    }

    public void btnGo() {
        // Each press builds a fresh armature from the "star" data onto target and replaces the
        // stored component.
        armatureComp = UnityFactory.factory.BuildArmatureComponent(actionName, "star", "", "", target, true);
        armatureComp.animation.Play(actionName, 1);
        // The event is delayed by 0.3 seconds, so the action animation starts before listeners
        // react.
        Invoke("go",0.3f);
    }

    void go() {
        goEvent.Invoke();
        armatureComp = UnityFactory.factory.BuildArmatureComponent(waitName, "star", "", "", target, true);
        armatureComp.animation.Play(waitName, 1);
    }

    public enum GoBtnType
    {
        Notmal = 0, Match = 1 
    }
}
