/*
 * Shows and hides the activity page. show activates it, asks the progress control to refresh and
 * raises the base class's onShowed. back hides it once the back button's rebound effect finishes.
 */
using UnityEngine;
using UI.Common;

public class NeZhaActivityPageCtrl : BasePageCtrl {

    [SerializeField] private MissionProgressCtrl missionProgressCtrl;

    [SerializeField] private MissionTabCtrl missionTabCtrl;

    [SerializeField] private Transform backBtn;

    void Start()
    {
    	
    }

	public void show () {
        gameObject.SetActive(true);
        missionProgressCtrl.updateStatus();

        if (onShowed != null) {
            onShowed();
        }

	}

    public void back () {
        Effect.rebound(backBtn, () => {
            gameObject.SetActive(false);
        });
    }

}
