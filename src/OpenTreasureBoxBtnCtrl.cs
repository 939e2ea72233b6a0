/*
 * Controls the open button on the treasure page. It shows one of three animated objects, depending
 * on whether the box is free, silver or another type. It plays localized wait and action
 * animations on that object and toggles a red dot from TreasureManager.canOpenBox. Awake
 * subscribes to the manager's key refresh event and starts a one-second timer that updates the
 * remaining time. The baned flag blocks presses while an open is in progress.
 */
using Common;
using DragonBones;
using Lean.Localization;
using System.Collections.Generic;
using Treasure;
using UI.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OpenTreasureBoxBtnCtrl : MonoBehaviour
{
	/// <summary>
	/// Needs at least three entries: index 0 for a free box, 1 for silver, 2 for any other box.
	/// </summary>
	public List<GameObject> animators;
	public UnityEvent openEvent;
	public GameObject redPoint;
    public Text remainTime;
	public GameObject clock;

	private string actionName;
	private string waitName;
	private string skeName;
	private GameObject animator;
	private BoxType boxType;
	private bool baned = false;

	void Awake() {
		if (LeanLocalization.CurrentLanguage == "English") {
			actionName = "actionyingwen";
			waitName = "waityingwen";
		} else if (LeanLocalization.CurrentLanguage == "Traditional") {
			actionName = "actionfanti";
			waitName = "waitfanti";
		} else if (LeanLocalization.CurrentLanguage == "Japanese") {
			actionName = "actionriwen";
			waitName = "waitriwen";
		} else {
			actionName = "actionjianti";
			waitName = "waitjianti";
		}
		// The listener is removed in OnDestroy, so the manager singleton stops calling this object
		// once it is gone.
		TreasureManager.getInstance ().keyRefreshEvent.AddListener (refresh);
        InvokeRepeating("updateSec", 0f, 1f);
	}

	void OnDestroy() {
		TreasureManager.getInstance ().keyRefreshEvent.RemoveListener (refresh);
	}

	public void showBtn(BoxType t)
	{
		show(t);
        refreshTime(t);
	}

	public void show(BoxType t){
		// The previous animator is hidden first, so only one of the three is active.
		if(animator){
			animator.SetActive(false);
		}
		// A free box wins over its type: a free silver box uses the free animation, not the silver
		// one.
		if (TreasureManager.getInstance().checkFreeBox(t)) {
            animator = animators[0];
            skeName = "freeDraw";
		} else if(t==BoxType.Silver) {
			animator = animators[1];
            skeName = "yinyaoshi";
		} else {
			animator = animators[2];
            skeName = "jinyaoshi";
		}
		animator.SetActive(true);
		boxType = t;
		wait ();
	}

	public void btnOpen() {
		if (baned) {
			return;
		}
		// baned stays set from the press through open until resume runs. That is 0.3 plus 0.5, or
		// 0.8 seconds, so taps in between are ignored.
		baned = true;
        UnityArmatureComponent armatureComp = UnityFactory.factory.BuildArmatureComponent(actionName, skeName, "", "", animator, true);
        armatureComp.animation.Play(actionName, 1);
        Invoke("open", 0.3f);
		// The dot is hidden at once; wait sets it again from canOpenBox after the open.
		redPoint.SetActive(false);
	}

	void open() {
		openEvent.Invoke();
		wait ();
		Invoke ("resume", 0.5f);
	}

	void resume () {
		baned = false;
	}

	void wait() {
        UnityArmatureComponent armatureComp = UnityFactory.factory.BuildArmatureComponent(waitName, skeName, "", "", animator, true);
        armatureComp.animation.Play(waitName, 1);
		if (TreasureManager.getInstance().canOpenBox(boxType)) {
			redPoint.SetActive (true);
		} else {
			redPoint.SetActive (false);
		}
	}

	/// <summary>
	/// The argument is ignored; the box type from the last show is redrawn.
	/// </summary>
	void refresh(BoxType t) {
		show (boxType);
	}

    private void refreshTime(BoxType t){
		Common.DateUtil.TimeRemain tr = TreasureManager.getInstance().getRemainTime(t);
		// With no time left, the clock is hidden and the text cleared; show still runs so the
		// button matches the new state, unless the open animation is playing.
		if(tr.isZero()){
			remainTime.text = "";
			clock.SetActive (false);
			if (!baned) show (t);
			return;
		}
		string tp = tr.tpStringByLocal();
		clock.SetActive (true);
		remainTime.text = tp;
		if (!baned) show (t);
    }

	/// <summary>
	/// Runs every second from Awake with the last shown box type; before the first show this is
	/// BoxType's default value.
	/// </summary>
	void updateSec() {
		refreshTime (boxType);
	}
}
