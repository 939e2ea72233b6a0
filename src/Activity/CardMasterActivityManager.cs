/*
 * Runs a seven-step weapon challenge activity whose state is kept in PlayerPrefs as JSON: one
 * "act_cm" record of unlocked, completed and rewarded task ids, plus one "act_cm_weapon_{taskId}"
 * record of win counts per task. Tasks unlock one per new login day, in id order. Each win with a
 * mapped weapon adds to that task's count, and five wins complete it. The last task (id equal to
 * totalTaskCount) completes once all the others have. Every read deserializes a fresh copy of the
 * save data, so each change must be written back with PlayerPrefs.SetString before the next read
 * sees it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Activity
{
    public class CardMasterActivityManager
    {
        private static CardMasterActivityManager cardMasterActivityManager = new CardMasterActivityManager();

        /// <summary>
        /// Number of tasks and also the id of the last task; the constructor sets 7 and Init
        /// replaces it with the configured bonus count.
        /// </summary>
        private int totalTaskCount;

        //武器id对应的任务id
        private Dictionary<int, int> weapon2TaskDic;

        /// <summary>
        /// The weapon-to-task map is fixed here, so task ids 1 to 7 each have exactly one weapon
        /// that advances them.
        /// </summary>
        private CardMasterActivityManager()
        {
            this.totalTaskCount = 7;
            this.weapon2TaskDic = new Dictionary<int, int>
            {
                {4, 1},//狂狂
                {7, 2},//双枪
                {21, 3},//灵箍棒
                {26, 4},//尚方宝剑
                {8, 5},//四九
                {28, 6},//大杀四方
                {5, 7},//连尾枪
            };
        }

        public static CardMasterActivityManager getInstance()
        {
            return cardMasterActivityManager;
        }

        /// <summary>
        /// Must run before the first login event so the task count matches the config and daily
        /// unlocking is hooked up.
        /// </summary>
        public void Init()
        {
            totalTaskCount = ConfigsManager.getInstance().cardMasterActivityConfig.bonusList.Count;
            Player.PlayerManager.getInstance().onLogined.AddListener(OnPlayerLogined);
        }

        /// <summary>
        /// 检查是否可以进行解锁
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool CanUnlock(int taskId)
        {
            var playerPrefData = GetSaveData();
            int taskCount = playerPrefData.unlockList.Count;

            // A task can be unlocked only if its id is one more than the last id appended (task 1
            // when none is), so tasks open strictly in order.
            return taskId == (taskCount == 0 ? 0 : playerPrefData.unlockList[taskCount - 1]) + 1;
        }

        /// <summary>
        /// 检查任务是否解锁
        /// </summary>
        /// <param name="taskId"></param>
        public bool IsUnlocked(int taskId)
        {
            return GetSaveData().unlockList.Contains(taskId);
        }

        /// <summary>
        /// 检查任务是否完成
        /// </summary>
        /// <param name="taskId"></param>
        public bool IsFinished(int taskId)
        {
            // Task progress is stored under its own key, so a task with no win recorded reads as
            // unfinished, and this applies to the last task as well.
            var str = PlayerPrefs.GetString($"act_cm_weapon_{taskId}", "");
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            //非最后一个任务
            if(taskId < totalTaskCount)
            {
                // Tasks below the last one are finished at five wins, e.g. winTimes 4 gives false
                // and 5 gives true.
                var winTask = JsonUtility.FromJson<TaskWeaponInfo>(str);
                return winTask.winTimes >= 5;
            }
            else//最后一个任务
            {
                // The last task ignores its win count: with totalTaskCount 7 it is finished when
                // tasks 1 to 6 are all in completedList, counting itself too if it has already
                // been added.
                var playerPrefData = GetSaveData();
                if (playerPrefData.completedList.Contains(totalTaskCount))
                {
                    return playerPrefData.completedList.Count == totalTaskCount;
                }
                else
                {
                    return playerPrefData.completedList.Count == (totalTaskCount - 1);
                }
            }
        }

        /// <summary>
        /// 检查任务是否领取奖励了
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool HasReceivedReward(int taskId)
        {
            return GetSaveData().rewardedList.Contains(taskId);
        }

        /// <summary>
        /// 活动中是否存在可领取的奖励
        /// </summary>
        /// <returns></returns>
        public bool HasReward()
        {
            // A count mismatch means some completed task has not been paid out yet.
            var playerPrefData = GetSaveData();
            //可以领取宝箱或者奖励的时候提示红点
            return playerPrefData.completedList.Count != playerPrefData.rewardedList.Count;
        }

        /// <summary>
        /// 获取任务进度
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public int GetTaskProgress(int taskId)
        {
            var str = PlayerPrefs.GetString($"act_cm_weapon_{taskId}", "");
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            else
            {
                var winTask = JsonUtility.FromJson<TaskWeaponInfo>(str);
                return winTask.winTimes;
            }
        }

        /// <summary>
        /// 获取任务的总进度
        /// </summary>
        /// <returns></returns>
        public int GetTaskTotalProgress()
        {
            var playerPrefData = GetSaveData();
            // The last task is left out of the progress count, e.g. completedList {1, 2, 7} gives
            // 2.
            if (playerPrefData.completedList.Contains(totalTaskCount))
            {
                return playerPrefData.completedList.Count-1;
            }
            else
            {
                return playerPrefData.completedList.Count;
            }
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        /// <param name="bonus"></param>
        /// <param name="afterGetReward"></param>
        public void ReceiveReward(CardMasterActivityConfig.CardMasterBonus bonus, System.Action<bool> afterGetReward)
        {
            // Nothing is paid for an unfinished task, nor again for one already rewarded.
            if (!IsFinished(bonus.id) || HasReceivedReward(bonus.id))
            {
                return;
            }

            // Skin and weapon rewards the player already owns are paid as gold at their price, and
            // only that case passes true to the callback. A bonus type not listed here pays
            // nothing but is still marked as rewarded below.
            switch (bonus.bonusType)
            {
                case CardMasterActivityConfig.CardBonusType.Gold:
                    Gold.GoldManager.getInstance().addGold(bonus.rewardValue);
                    if (afterGetReward != null)
                        afterGetReward(false);

                    break;
                case CardMasterActivityConfig.CardBonusType.SliverKey:
                    Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Silver, bonus.rewardValue);
                    if (afterGetReward != null)
                        afterGetReward(false);
                    break;
                case CardMasterActivityConfig.CardBonusType.GoldKey:
                    Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Gold, bonus.rewardValue);
                    if (afterGetReward != null)
                        afterGetReward(false);
                    break;
                case CardMasterActivityConfig.CardBonusType.Skin:
                    if (Skin.SkinManager.getInstance().checkSkinIsUnlock(bonus.rewardValue))
                    {
                        Gold.GoldManager.getInstance().addGold(Skin.SkinManager.getInstance().getSkinPrice(bonus.rewardValue));

                        if (afterGetReward != null)
                            afterGetReward(true);
                    }
                    else
                    {
                        Skin.SkinManager.getInstance().unlockNewSkin(bonus.rewardValue);

                        if (afterGetReward != null)
                            afterGetReward(false);
                    }
                    break;
                case CardMasterActivityConfig.CardBonusType.Weapon:
                    if (Weapon.WeaponManager.getInstance().isLocked(bonus.rewardValue))
                    {
                        Weapon.WeaponManager.getInstance().unlock(bonus.rewardValue);
                        if (afterGetReward != null)
                            afterGetReward(false);
                    }
                    else
                    {
                        Gold.GoldManager.getInstance().addGold(Weapon.WeaponManager.getInstance().getWeaponPrice(bonus.rewardValue));

                        if (afterGetReward != null)
                            afterGetReward(true);
                    }
                    break;
            }

            // The save data is read again after paying, so changes made by the reward managers to
            // other keys do not conflict with it.
            var saveData = GetSaveData();
            if (saveData.rewardedList.Contains(bonus.id))
            {
                return;
            }
            saveData.rewardedList.Add(bonus.id);

            PlayerPrefs.SetString("act_cm", JsonUtility.ToJson(saveData));
        }

        /// <summary>
        /// 解锁需要的任务
        /// </summary>
        /// <param name="taskId"></param>
        public void Unlock(int taskId)
        {
            // Adding the same id twice is ignored, so unlockList holds each task at most once.
            var saveData = GetSaveData();
            if (saveData.unlockList.Contains(taskId))
            {
                return;
            }

            saveData.unlockList.Add(taskId);
            PlayerPrefs.SetString("act_cm", JsonUtility.ToJson(saveData));
        }

        /// <summary>
        /// 当武器使用以及胜利之后触发
        /// </summary>
        /// <param name="weaponId"></param>
        public void AfterWeaponUsedAndWin(int weaponId)
        {
            // Wins with weapons that have no task are ignored.
            if (!weapon2TaskDic.ContainsKey(weaponId))
            {
                return;
            }

            int taskId = weapon2TaskDic[weaponId];
            //武器任务未解锁或者已经完成了
            if (!IsUnlocked(taskId) || IsFinished(taskId))
            {
                return;
            }

            // The first win for a task creates its record with zero wins before the increment, so
            // it is saved with winTimes 1.
            var str = PlayerPrefs.GetString($"act_cm_weapon_{taskId}", "");
            TaskWeaponInfo info = null;
            if (string.IsNullOrEmpty(str))
            {
                info = new TaskWeaponInfo();
                info.weaponId = weaponId;
                info.winTimes = 0;
            }
            else
            {
                info = JsonUtility.FromJson<TaskWeaponInfo>(str);
            }
            // The win count is saved before completion is checked, so IsFinished and
            // GetTaskProgress see the new value at once.
            info.winTimes++;
            PlayerPrefs.SetString($"act_cm_weapon_{taskId}", JsonUtility.ToJson(info));

            //记录完成的任务
            if (info.winTimes >= 5)
            {
                var saveData = GetSaveData();
                // If the task is already in completedList, the method returns here and the
                // last-task check below is skipped.
                if (saveData.completedList.Contains(taskId))
                {
                    return;
                }
                saveData.completedList.Add(taskId);
                PlayerPrefs.SetString("act_cm", JsonUtility.ToJson(saveData));
            }

            // The last task finishes with the others (IsFinished); it enters completedList then,
            // so HasReward and IsOpened count it.
            var data = GetSaveData();
            // IsFinished(totalTaskCount) needs a stored progress record for the last task, so the
            // last task enters completedList only after its own weapon has won at least once.
            if (!data.completedList.Contains(totalTaskCount) && IsFinished(totalTaskCount))
            {
                data.completedList.Add(totalTaskCount);
                PlayerPrefs.SetString("act_cm", JsonUtility.ToJson(data));
            }
        }

        /// <summary>
        /// Unlocks at most one task per call, and only on the first login of a new calendar day
        /// compared with the stored last login time.
        /// </summary>
        private void OnPlayerLogined(long loginTime)
        {
            if (!IsOpened())
            {
                return;
            }

            var lastLoginDate = Common.DateUtil.GetFromTimeStamp(Player.PlayerManager.getInstance().getLastLoginTime()).Date;
            var todayLoginDate = Common.DateUtil.GetFromTimeStamp(loginTime).Date;
            if (lastLoginDate.CompareTo(todayLoginDate) == 0)
            {
                return;
            }

            // The next task id is the unlock count plus one, e.g. unlockList {1, 2} unlocks 3, and
            // nothing is unlocked once that id passes totalTaskCount.
            var playerPrefData = GetSaveData();
            int unlockTaskCount = playerPrefData.unlockList.Count;
            int unlockTaskId = unlockTaskCount + 1;
            if (playerPrefData.unlockList.Contains(unlockTaskId) || unlockTaskId > totalTaskCount)
            {
                return;
            }
            Unlock(unlockTaskId);
        }

        /// <summary>
        /// When nothing has been saved yet, empty lists are returned rather than null.
        /// </summary>
        private CardMasterActivitySaveData GetSaveData()
        {
            var str = PlayerPrefs.GetString("act_cm", "");
            if (string.IsNullOrEmpty(str))
            {
                return new CardMasterActivitySaveData();
            }
            else
            {
                return JsonUtility.FromJson<CardMasterActivitySaveData>(str);
            }
        }

        /// <summary>
        /// 活动是否开放，用于显示入口
        /// </summary>
        /// <returns></returns>
        public bool IsOpened()
        {
            // The entry stays visible while any task is still locked.
            var playerPrefData = GetSaveData();
            if(playerPrefData.unlockList.Count < totalTaskCount)
            {
                return true;
            }
            // Once all tasks are unlocked, the activity closes only when the completed count
            // equals the task count and every completed task has been rewarded.
            int completedCount = playerPrefData.completedList.Count;
            return !((totalTaskCount == completedCount) && (completedCount == playerPrefData.rewardedList.Count));
        }

    }

    /// <summary>
    /// Lists of task ids stored as the "act_cm" JSON; ids are appended in the order the events
    /// occur.
    /// </summary>
    [System.Serializable]
    public class CardMasterActivitySaveData
    {
        public List<int> completedList = new List<int>();
        public List<int> rewardedList = new List<int>();
        public List<int> unlockList = new List<int>();
    }

    /// <summary>
    /// Win counter for one task, stored under that task's own PlayerPrefs key.
    /// </summary>
    [System.Serializable]
    public class TaskWeaponInfo
    {
        public int weaponId;
        public int winTimes;
    }
}
