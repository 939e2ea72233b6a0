/*
 * A singleton registry of missions, built by init from the activity mission config, plus one
 * completion handler per mission type. isCompleted dispatches on the mission's type to the handler
 * registered for that type. completeMission only fires onMissionCompleted and reports a stat
 * event; it neither checks completion nor pays rewards. init must run once and after
 * ItemManager.init, because it looks up items 1 to 3, and a second call throws on duplicate keys.
 */
using System.Collections.Generic;
using Activity;
using Common;
using Item;
using UnityEngine.Events;

namespace Mission
{
    public class MissionCompletedEvent : UnityEvent<Mission>
    {
    }

    public class MissionManager
    {
        private static readonly MissionManager missionManager = new MissionManager();

        public MissionCompletedEvent onMissionCompleted = new MissionCompletedEvent();

        private Dictionary<int, Mission> missionDic = new Dictionary<int, Mission>();

        private Dictionary<MissionType, IMissionHandler> handleDic = new Dictionary<MissionType, IMissionHandler>();

        private MissionManager()
        {
        }

        public static MissionManager getInstance()
        {
            return missionManager;
        }

        public void init()
        {
            //create inner missions
            foreach (NeZhaActivityConfig.NeZhaMission neZhaMission in ConfigsManager.getInstance().neZhaActivityConfig
                .neZhaMissions)
            {
                Mission mission = new Mission();
                mission.id = neZhaMission.id;
                // Enum.ToObject accepts any integer, so a config type that matches no MissionType
                // member gives a value with no handler, and isCompleted then throws
                // KeyNotFoundException.
                mission.missionType = (MissionType) System.Enum.ToObject(typeof(MissionType), neZhaMission.type);
                mission.conditionValue = neZhaMission.value;

                // Each positive reward becomes an ItemInfo whose count is the amount: rewardGold
                // uses item 1, rewardSliverKey uses item 2 and rewardGoldKey uses item 3.
                if (neZhaMission.rewardGold > 0)
                {
                    mission.bonusItems.Add(
                        new ItemInfo(Item.ItemManager.getInstance().get(1), neZhaMission.rewardGold));
                }

                if (neZhaMission.rewardSliverKey > 0)
                {
                    mission.bonusItems.Add(new ItemInfo(Item.ItemManager.getInstance().get(2),
                        neZhaMission.rewardSliverKey));
                }

                if (neZhaMission.rewardGoldKey > 0)
                {
                    mission.bonusItems.Add(new ItemInfo(Item.ItemManager.getInstance().get(3),
                        neZhaMission.rewardGoldKey));
                }

                missionDic.Add(neZhaMission.id, mission);
            }

            //create mission handler
            handleDic.Add(MissionType.LOGIN, new LoginMissionHandler());
            handleDic.Add(MissionType.UNLOCK_WEAPON, new WeaponMissionHandler());
            handleDic.Add(MissionType.PASS_CHAPTER, new ChapterMissionHandler());
            handleDic.Add(MissionType.ACQUIRE_DIVISION, new RankMissionHandler());
            handleDic.Add(MissionType.FINISH_FUN_PATTERN_DUEL, new DuelMissionHandler());
        }

        public Mission get(int id)
        {
            return missionDic[id];
        }
        
        public bool isCompleted(Mission mission)
        {
            // A mission type without a registered handler throws KeyNotFoundException here.
            return handleDic[mission.missionType].isCompleted(mission);
        }

        public void completeMission(Mission mission)
        {
            onMissionCompleted.Invoke(mission);
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("missionId", mission.id.ToString());
            StatUtil.onEvent("180001", param);
        }
    }
}
