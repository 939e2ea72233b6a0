/*
 * Runs a day-by-day mission activity whose missions come from config and are grouped by mission id
 * divided by 10. A new group unlocks on each new login day. Game events such as weapon unlocks,
 * chapter passes, rank divisions and fun-pattern rounds re-check the unlocked missions of the
 * matching type and complete them through MissionManager. The completion listener records each
 * completed mission once. Progress, rewards and bonus claims live in SaveData's neZhaData and are
 * written with SaveData.save().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace Activity
{
    public class NeZhaActivityManager
    {

        private static NeZhaActivityManager neZhaActivityManager = new NeZhaActivityManager();

        /// <summary>
        /// Keyed by group id, e.g. missions 11 and 12 both fall in group 1; it is filled once in
        /// init from config.
        /// </summary>
        private Dictionary<int, Mission.MissionGroup> missionGroups = new Dictionary<int, Mission.MissionGroup>();

        private NeZhaActivityManager()
        {

        }

        public static NeZhaActivityManager getInstance()
        {
            return neZhaActivityManager;
        }

        /// <summary>
        /// Calling this again would add every mission and every listener a second time.
        /// </summary>
        public void init()
        {
            foreach (var neZhaMission in ConfigsManager.getInstance().neZhaActivityConfig.neZhaMissions)
            {
                // Integer division drops the last digit, so mission 23 goes to group 2.
                int groupId = neZhaMission.id / 10;
                if (!missionGroups.ContainsKey(groupId))
                {
                    this.missionGroups.Add(groupId, new Mission.MissionGroup(groupId));
                }
                missionGroups[groupId].missions.Add(Mission.MissionManager.getInstance().get(neZhaMission.id));
            }

            Mission.MissionManager.getInstance().onMissionCompleted.AddListener(onMissionCompleted);
            Player.PlayerManager.getInstance().onLogined.AddListener(onPlayerLogined);
            Weapon.WeaponManager.getInstance().weaponUnlockEvent.AddListener(onWeaponUnLocked);
            Level.ChapterManager.getInstance().onChapterUnlocked.AddListener(onChapterPassed);
            Rank.RankManager.getInstance().onDivisionAcquired.AddListener(onDivisionAcquired);
            Duel.DuelManager.getInstance().onFunPatternRoundEnd.AddListener(onFunPatternRoundEnd);

        }

        public Mission.MissionGroup getMissionGroup(int day)
        {
            // Null when no group has this id.
            Mission.MissionGroup group;
            return missionGroups.TryGetValue(day, out group) ? group : null;
        }
        
        /// <summary>
        /// True when the group has at least one completed mission whose reward is still unclaimed.
        /// </summary>
        public bool canReceiveReward(int groupdId)
        {
            return getRewardMissionGroupList().Contains(groupdId);
        }

        /// <summary>
        /// Looks only at completion, so a mission that has already been rewarded still returns
        /// true.
        /// </summary>
        public bool canReceiveReward(Mission.Mission mission)
        {
            // 检查是不是完成了
            return Mission.MissionManager.getInstance().isCompleted(mission);

        }

        /// <summary>
        /// Matches by mission id in the saved rewarded list.
        /// </summary>
        public bool hasReceivedReward(Mission.Mission mission)
        {
            return SaveData.getInstance().activitySaveData.neZhaData.rewardedMissionList.Contains(mission.id);

        }
        
        /// <summary>
        /// This method checks neither completion nor earlier receipt, and it appends the mission id
        /// on every call, so it should be called only for a completed, unrewarded mission.
        /// </summary>
        public void receiveReward(Mission.Mission mission)
        {

            foreach (var bonusItem in mission.bonusItems)
            {
                // Only item ids 1, 2 and 3 pay anything; other bonus items are skipped, but the
                // mission is still marked as rewarded.
                switch (bonusItem.itemData.id)
                {
                    // 金币
                    case 1:
                        Gold.GoldManager.getInstance().addGold(bonusItem.count);
                        break;
                    // 银钥匙
                    case 2:
                        Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Silver, bonusItem.count);
                        break;
                    // 金钥匙
                    case 3:
                        Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Gold, bonusItem.count);
                        break;
                }
            }
            
            SaveData.getInstance().activitySaveData.neZhaData.rewardedMissionList.Add(mission.id);
            SaveData.getInstance().save();
        }


        /// <summary>
        /// Handles MissionManager's completion event and records each mission id at most once, so
        /// completedList.Count counts distinct completed missions.
        /// </summary>
        private void onMissionCompleted(Mission.Mission mission)
        {

            // 已经完成
            if (SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id))
            {
                return;
            }
                
            SaveData.getInstance().activitySaveData.neZhaData.completedList.Add(mission.id);
            SaveData.getInstance().save();

        }

        /// <summary>
        /// Any saved group id that is missing from missionGroups makes the indexer throw; the other
        /// event handlers below share this loop shape.
        /// </summary>
        private void onWeaponUnLocked(int weaponNum)
        {
            if (!isOpened())
            {
                return;
            }
            // Only unlocked groups are scanned, so missions in locked groups cannot complete
            // through events.
            foreach (var groupId in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupId].missions)
                {
                    // 玩法对，没见过，且可以完成
                    if (mission.missionType == Mission.MissionType.UNLOCK_WEAPON
                        && !SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id)
                        && Mission.MissionManager.getInstance().isCompleted(mission))
                    {
                        Mission.MissionManager.getInstance().completeMission(mission);
                    }
                }
            }


        }

        /// <summary>
        /// Same check as for weapon unlocks, limited to chapter missions.
        /// </summary>
        private void onChapterPassed(int chapterId)
        {
            if (!isOpened())
            {
                return;
            }
            foreach (var groupId in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupId].missions)
                {
                    // 玩法对，没见过，且可以完成
                    if (mission.missionType == Mission.MissionType.PASS_CHAPTER
                        && !SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id)
                        && Mission.MissionManager.getInstance().isCompleted(mission))
                    {
                        Mission.MissionManager.getInstance().completeMission(mission);
                    }
                }
            }
        }

        /// <summary>
        /// Same check as for weapon unlocks, limited to division missions.
        /// </summary>
        private void onDivisionAcquired(int rank)
        {
            if (!isOpened())
            {
                return;
            }
            foreach (var groupId in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupId].missions)
                {
                    // 玩法对，没见过，且可以完成
                    if (mission.missionType == Mission.MissionType.ACQUIRE_DIVISION
                        && !SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id)
                        && Mission.MissionManager.getInstance().isCompleted(mission))
                    {
                        Mission.MissionManager.getInstance().completeMission(mission);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one round to each uncompleted fun-pattern mission in unlocked groups, then
        /// completes those that now meet their target.
        /// </summary>
        private void onFunPatternRoundEnd(int round)
        {
            if (!isOpened())
            {
                return;
            }
            foreach (var groupId in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupId].missions)
                {
                    // 玩法对，没见过，且可以完成
                    if (mission.missionType == Mission.MissionType.FINISH_FUN_PATTERN_DUEL && !SaveData.getInstance().activitySaveData.neZhaData.completedList.Contains(mission.id))
                    {
                        //这里取出的是当前保存的数据，要在这个之前修改rounds的值才能验证
                        foreach (var stat in SaveData.getInstance().activitySaveData.neZhaData.funStat)
                        {
                            if (stat.missionId == mission.id)
                            {
                                stat.rounds += 1;
                            }
                        }

                        if (Mission.MissionManager.getInstance().isCompleted(mission))
                        {
                            Mission.MissionManager.getInstance().completeMission(mission);
                        }
                    }
                }
            }
            // Saved once after the loops so that every round increment is kept, even when no
            // mission completed.
            SaveData.getInstance().save();
        }

        /// <summary>
        /// Unlocks at most one group per call, and only on a new calendar day compared with the
        /// stored last login time.
        /// </summary>
        private void onPlayerLogined(long loginTime)
        {
            if (!isOpened())
            {
                return;
            }
            var lastLoginDate = Common.DateUtil.GetFromTimeStamp(Player.PlayerManager.getInstance().getLastLoginTime()).Date;
            var todayLoginDate = Common.DateUtil.GetFromTimeStamp(loginTime).Date;
            if (lastLoginDate.CompareTo(todayLoginDate) == 0)
            {
                return ;
            }
            // The next group is the unlock count plus one, e.g. with five groups configured and
            // {1, 2} unlocked it unlocks 3; nothing happens once that exceeds the configured group
            // count.
            var unlockGroupCount = SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Count;
            var unlockingGroupId = unlockGroupCount + 1;
            if (SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Contains(unlockingGroupId) ||
               unlockingGroupId > missionGroups.Count)
            {
                return ;
            }
            unlockMissionGroup(unlockingGroupId);
        }

        /// <summary>
        /// Uses the same divide-by-10 rule as init.
        /// </summary>
        public int getMissionGroupId(int missionId)
        {
            return missionId / 10;
        }

        /// <summary>
        /// Returns 0 when the mission has no round counter, as happens before its group unlocks.
        /// </summary>
        public int getFunPatternRound(int missionId)
        {
            foreach (var stat in SaveData.getInstance().activitySaveData.neZhaData.funStat)
            {
                if (stat.missionId == missionId)
                {
                    return stat.rounds;
                }
            }

            return 0;
        }

        /// <summary>
        /// Throws if groupId is not a configured group. Repeat calls are ignored, so round counters
        /// are not duplicated.
        /// </summary>
        public void unlockMissionGroup(int groupId)
        {
            if (SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Contains(groupId))
            {
                return;
            }

            SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Add(groupId);

            // Login missions complete as soon as their group unlocks, fun-pattern missions start
            // counting from zero, and any other mission that is already satisfied completes now.
            foreach (var mission in missionGroups[groupId].missions)
            {
                if (mission.missionType == Mission.MissionType.LOGIN)
                {
                    // 完成登录任务
                    Mission.MissionManager.getInstance().completeMission(mission);
                }
                else if (mission.missionType == Mission.MissionType.FINISH_FUN_PATTERN_DUEL)
                {
                    // 记录趣味竞技轮数
                    NeZhaActivitySaveData.FunPatternDuelStat stat = new NeZhaActivitySaveData.FunPatternDuelStat();
                    stat.missionId = mission.id;
                    stat.rounds = 0;
                    SaveData.getInstance().activitySaveData.neZhaData.funStat.Add(stat);
                }
                else if (Mission.MissionManager.getInstance().isCompleted(mission))
                {
                    Mission.MissionManager.getInstance().completeMission(mission);
                }

            }
            // One save covers the unlock, the new counters and the list changes.
            SaveData.getInstance().save();
        }

        public bool isUnlockMissionGroup(int groupId)
        {
            return SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Contains(groupId);
        }

        public bool hasAcceptedBonus(NeZhaActivityConfig.NeZhaBonus bonus)
        {
            return SaveData.getInstance().activitySaveData.neZhaData.acceptedBonusList.Contains(bonus.id);
        }

        /// <summary>
        /// Compares the number of distinct completed missions with the bonus threshold, e.g. 12
        /// completed meets a threshold of 10.
        /// </summary>
        public bool canAcceptBonus(NeZhaActivityConfig.NeZhaBonus bonus)
        {
            return SaveData.getInstance().activitySaveData.neZhaData.completedList.Count >= bonus.rewardConditionWithPuzzleCards;
        }

        /// <summary>
        /// Only the first positive reward field is paid, checked in the order coin, silver key,
        /// gold key, avatar, weapon. An owned avatar or weapon is paid as gold at its price, and
        /// only then does the callback get true. Eligibility and earlier acceptance are not checked
        /// here.
        /// </summary>
        public void acceptBonus(NeZhaActivityConfig.NeZhaBonus bonus, System.Action<bool> afterGetBonus)
        {
            if (bonus.rewardCoin > 0)
            {
                Gold.GoldManager.getInstance().addGold(bonus.rewardCoin);
                if (afterGetBonus != null)
                    afterGetBonus(false);
            }
            else if (bonus.rewardSliverKey > 0)
            {
                Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Silver, bonus.rewardSliverKey);
                if (afterGetBonus != null)
                    afterGetBonus(false);
            }
            else if (bonus.rewardGoldKey > 0)
            {
                Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Gold, bonus.rewardGoldKey);
                if (afterGetBonus != null)
                    afterGetBonus(false);
            }
            else if (bonus.rewardAvatar > 0)
            {
                if (Skin.SkinManager.getInstance().checkSkinIsUnlock(bonus.rewardAvatar))
                {
                    Gold.GoldManager.getInstance().addGold(Skin.SkinManager.getInstance().getSkinPrice(bonus.rewardAvatar));

                    if (afterGetBonus != null)
                        afterGetBonus(true);
                }
                else
                {
                    Skin.SkinManager.getInstance().unlockNewSkin(bonus.rewardAvatar);

                    if (afterGetBonus != null)
                        afterGetBonus(false);

                }

            }
            else if (bonus.rewardWeapon > 0)
            {
                if (Weapon.WeaponManager.getInstance().isLocked(bonus.rewardWeapon))
                {
                    Weapon.WeaponManager.getInstance().unlock(bonus.rewardWeapon);
                    if (afterGetBonus != null)
                        afterGetBonus(false);
                }
                else
                {
                    Gold.GoldManager.getInstance().addGold(Weapon.WeaponManager.getInstance().getWeaponPrice(bonus.rewardWeapon));

                    if (afterGetBonus != null)
                        afterGetBonus(true);
                }
            }


            // The bonus id is appended on every call, even if it is already in the list.
            SaveData.getInstance().activitySaveData.neZhaData.acceptedBonusList.Add(bonus.id);
            SaveData.getInstance().save();
        }

        /// <summary>
        /// Needs at least one unlocked group; with an empty list the index is -1 and the indexer
        /// throws.
        /// </summary>
        public int getCurrentMissionGroupId()
        {
            var dayCount = SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Count;

            return SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList[dayCount - 1];
        }

        /// <summary>
        /// A group is listed once if any of its missions is not yet completed; the result is in
        /// ascending order.
        /// </summary>
        public List<int> getNotCompletedMissionGroupList()
        {
            List<int> groups = new List<int>();
            foreach (var groupKey in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupKey].missions)
                {
                    // canReceiveReward here is the completion test only, without the rewarded
                    // check.
                    if (!canReceiveReward(mission))
                    {
                        groups.Add(groupKey);
                        break;
                    }
                }
            }
            groups.Sort((mid1, mid2) => mid1.CompareTo(mid2));
            return groups;
        }

        /// <summary>
        /// A group is listed once if any mission is completed but not yet rewarded; the result is
        /// in ascending order.
        /// </summary>
        public List<int> getRewardMissionGroupList()
        {
            List<int> groups = new List<int>();
            foreach (var groupKey in SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList)
            {
                foreach (var mission in missionGroups[groupKey].missions)
                {
                    if (canReceiveReward(mission) && !hasReceivedReward(mission))
                    {
                        groups.Add(groupKey);
                        break;
                    }
                }
            }
            groups.Sort((mid1, mid2) => mid1.CompareTo(mid2));
            return groups;
        }

        /// <summary>
        /// Configured groups that are not unlocked yet, in ascending order; an empty result means
        /// every group is open.
        /// </summary>
        public List<int> getLockedGroupList()
        {
            List<int> groupList = new List<int>();
            foreach (var groupKey in this.missionGroups.Keys)
            {
                if (!SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Contains(groupKey))
                {
                    groupList.Add(groupKey);
                }
            }
            groupList.Sort((mid1, mid2) => mid1.CompareTo(mid2));
            return groupList;
        }

        public bool canUnlock(int groupId)
        {
            var missionCount = SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList.Count;
            // Only the group right after the last unlocked one (group 1 when none is) qualifies.
            return groupId == (missionCount == 0 ? 0 : SaveData.getInstance().activitySaveData.neZhaData.unlockMissionGroupList[missionCount - 1]) + 1;
        }

        /// <summary>
        /// True only when every mission is both completed and rewarded; a group with no missions
        /// counts as over.
        /// </summary>
        public bool isMissionGroupOver(int groupId)
        {
            foreach (var mission in missionGroups[groupId].missions)
            {
                if (!Mission.MissionManager.getInstance().isCompleted(mission) || !hasReceivedReward(mission))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The checks compare list sizes, so each list holds distinct ids only through the Contains
        /// guards used when adding.
        /// </summary>
        public bool isOpened()
        {
            // 还有没解锁的任务
            if (getLockedGroupList().Count>0)
            {
                return true;
            }

            // 还有没完成的挑战
            var completedCount = SaveData.getInstance().activitySaveData.neZhaData.completedList.Count;
            // Open while some configured mission is uncompleted or some completed mission is
            // unrewarded.
            if (ConfigsManager.getInstance().neZhaActivityConfig.neZhaMissions.Count != completedCount
                || completedCount!=SaveData.getInstance().activitySaveData.neZhaData.rewardedMissionList.Count)
            {
                return true;
            }

            // 还有没拿到的奖励
            return ConfigsManager.getInstance().neZhaActivityConfig.neZhaBonus.Count != SaveData.getInstance().activitySaveData.neZhaData.acceptedBonusList.Count;
        }

        /// <summary>
        /// Counts distinct completed missions, the same figure canAcceptBonus compares with its
        /// threshold.
        /// </summary>
        public int countCompletedMission()
        {
            return SaveData.getInstance().activitySaveData.neZhaData.completedList.Count;
        }
    }
    /// <summary>
    /// Serialized inside ActivitySaveData; lists hold mission, group or bonus ids appended as
    /// events occur.
    /// </summary>
    [Serializable]
    public class NeZhaActivitySaveData
    {
        /// <summary>
        /// Round counter for one fun-pattern mission, created when its group unlocks and raised at
        /// the end of each fun-pattern round.
        /// </summary>
        [Serializable]
        public class FunPatternDuelStat
        {
            public int missionId;
            public int rounds = 0;
        }
        
        // 已经完成的任务
        public List<int> completedList = new List<int>();

        // 已经领取的任务奖励
        public List<int> rewardedMissionList = new List<int>();

        // 已经解锁的任务组
        public List<int> unlockMissionGroupList = new List<int>();

        // 已经接受的全家桶
        public List<int> acceptedBonusList = new List<int>();

        // 趣味竞技任务
        public List<FunPatternDuelStat> funStat = new List<FunPatternDuelStat>();
    }
}
