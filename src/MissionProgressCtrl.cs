/*
 * Creates one reward point for each configured activity bonus and keeps a progress bar and those
 * points in step with completed missions. Start builds the points, marks the control as ready,
 * refreshes it and subscribes to mission completion. updateStatus sets the bar to the number of
 * completed missions and has each point recheck its reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Activity;

public class MissionProgressCtrl : MonoBehaviour {

    private List<RewardPointCtrl> rewardPointCtrls = new List<RewardPointCtrl>();

    [SerializeField] private Slider progressBar;

    [SerializeField] private GameObject rewardPointPrefab;

    [SerializeField] private RectTransform pointContent;

    /// <summary>
    /// The page can call updateStatus right after activating this object, and Start only runs
    /// later. This guard turns such early calls into no-ops, and Start refreshes once the points
    /// exist.
    /// </summary>
    private bool isInited = false;

    void Start()
    {
        foreach (NeZhaActivityConfig.NeZhaBonus bonus in ConfigsManager.getInstance().neZhaActivityConfig.neZhaBonus)
        {
            GameObject go = Instantiate(rewardPointPrefab);
            go.transform.SetParent(pointContent, false);

            RewardPointCtrl ctrl = go.GetComponent<RewardPointCtrl>();
            ctrl.init(bonus);

            rewardPointCtrls.Add(ctrl);
        }

        isInited = true;

        updateStatus();

        Mission.MissionManager.getInstance().onMissionCompleted.AddListener(onMissionCompleted);
    }

    void OnDestroy()
    {
        Mission.MissionManager.getInstance().onMissionCompleted.RemoveListener(onMissionCompleted);
    }

    public void updateStatus()
    {
        if (!isInited)
            return;

        this.progressBar.value = NeZhaActivityManager.getInstance().countCompletedMission();

        foreach (RewardPointCtrl ctrl in rewardPointCtrls)
        {
            ctrl.checkRewardStatus();
        }
    }

    public void onMissionCompleted(Mission.Mission mission)
    {
        updateStatus();
    }

}
