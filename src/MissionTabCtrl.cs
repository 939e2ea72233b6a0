/*
 * Chooses which day tab of the activity to select each time the panel is enabled, then refreshes
 * every tab. The tab controls are gathered from the children once in Awake, and switchTab indexes
 * them by day number minus one.
 */
using System.Collections.Generic;
using UnityEngine;
using Player;
using Activity;

public class MissionTabCtrl : MonoBehaviour {

    private MissionTabItemCtrl[] tabItemCtrls;

    void Awake()
    {
        this.tabItemCtrls = transform.GetComponentsInChildren<MissionTabItemCtrl>();

        // Reversed from hierarchy order, so entry day minus one must be that day's tab for
        // switchTab to select the right one.
        System.Array.Reverse(this.tabItemCtrls);
    }

    void Start()
    {

    }

    void OnEnable()
    {
        this.switchTab();

        this.updateStatus();
    }

    public void switchTab()
    {
        // Today's group wins if it exists and is not over. Otherwise the order is the first locked
        // group, then the first group with uncompleted missions, then the first group with a
        // reward to collect, and finally the last tab. For example, if today is day 3 and that
        // group is over while day 5 is locked, tabItemCtrls[4] is selected.
        int loginDays = PlayerManager.getInstance().getLoginDays();
        if (NeZhaActivityManager.getInstance().getMissionGroup(loginDays) != null && !NeZhaActivityManager.getInstance().isMissionGroupOver(loginDays))
        {
            tabItemCtrls[loginDays - 1].select();
        }
        else
        {
            List<int> groupList = NeZhaActivityManager.getInstance().getLockedGroupList();
            if (groupList.Count > 0)
            {
                tabItemCtrls[groupList[0] - 1].select();
            }
            else
            {
                groupList = NeZhaActivityManager.getInstance().getNotCompletedMissionGroupList();
                if(groupList.Count > 0)
                {
                    tabItemCtrls[groupList[0] - 1].select();
                }
                else
                {
                    groupList = NeZhaActivityManager.getInstance().getRewardMissionGroupList();
                    if(groupList.Count > 0)
                    {
                        tabItemCtrls[groupList[0] - 1].select();
                    }
                    else
                    {
                        tabItemCtrls[tabItemCtrls.Length - 1].select();
                    }
                }
            }
        }
    }

    public void updateStatus()
    {
        foreach (MissionTabItemCtrl itemCtrl in tabItemCtrls)
        {
            itemCtrl.updateStatus();
        }
    }
}
