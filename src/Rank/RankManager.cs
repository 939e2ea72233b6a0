/*
 * Runs ranked play through a lazily created singleton. It maps the saved rank point to a division
 * index, scores each battle of a ranked run and manages the KratosGlory and KratosAegis buffs.
 * gameStart resets the per-run counters. Each win or loss then adjusts the saved point, derives
 * the rank again, records RankPointInfo entries and loads the Rank scene after the fifth battle.
 * Reaching a new rank queues every division reward at or below it; receiveReward later pays a
 * queued reward and moves it to the received list. Glory adds 1 to the win multiplier, and Aegis
 * skips loss deductions while the buff is not over.
 */
using System;
using System.Collections.Generic;
using Common;
using Gold;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Weapon;

namespace Rank
{
    public class RankManager
    {
        private static RankManager rankManager;
        /// <summary>
        /// Both configs are cached by init and read throughout scoring.
        /// </summary>
        private SystemConfig systemConfig;

        private DivisionConfig divisionConfig;
        /// <summary>
        /// An index into divisionConfig.divisions derived from the saved point by checkRank; it
        /// stays 0 until some range matches.
        /// </summary>
        private int rank = 0;
        /// <summary>
        /// preRank and preRankPoint are snapshots taken at gameStart, for comparison with the
        /// values after battles.
        /// </summary>
        private int preRank = 0;
        private int preRankPoint = 0;
        /// <summary>
        /// Current win and loss streaks: a win zeroes battleLoss and a loss zeroes battleWin. In a
        /// five-battle run each streak reaches at most 5, so winDidvision is read at indices 1 to
        /// 5.
        /// </summary>
        private int battleWin = 0;
        private int battleLoss = 0;
        private bool isRankMode = false;
        /// <summary>
        /// Counts battles played since gameStart; checkBattleEnd ends the run at 5.
        /// </summary>
        private int battleIndex = 0;
        /// <summary>
        /// A one-shot flag that isNewBattleStart consumes.
        /// </summary>
        private bool isNewBattle = false;

        /// <summary>
        /// addScore sums the bonus points above base, and originScore sums the base points of this
        /// run's wins; getRankAddRate divides the two.
        /// </summary>
        private int addScore = 0;
        private int originScore = 0;

        public DivisionAcquiredEvent onDivisionAcquired = new DivisionAcquiredEvent();

        /// <summary>
        /// Total wins this run; unlike battleWin, a loss does not reset it.
        /// </summary>
        private int battleWinCount = 0;

        public static RankManager getInstance()
        {
            if (rankManager == null)
            {
                rankManager = new RankManager();
                // init runs right after construction, so the configs and SaveData must be loaded
                // before the first getInstance call.
                rankManager.init();
            }
            return rankManager;
        }

        public void init()
        {
            systemConfig = ConfigsManager.getInstance().systemConfig;
            divisionConfig = ConfigsManager.getInstance().divisionConfig;
            // The rank is derived from the saved point first, then the buffs are restored or
            // created.
            checkRank();
            checkBuff();
        }

        /// <summary>
        /// Index 0 is never matched, so rank stays at its previous value when the saved point falls
        /// in no division range from index 1 up.
        /// </summary>
        private void checkRank()
        {
            // Example: with ranges 100-200 and 200-300, a point of 200 selects the second, because
            // min is inclusive and max exclusive; the last division also holds its max, the cap.
            for (int i = 1; i < divisionConfig.divisions.Count; i++)
            {
                DivisionConfig.Division division = divisionConfig.divisions[i];
                int point = SaveData.getInstance().rankPoint;
                if (point >= division.min && (point < division.max || i == divisionConfig.divisions.Count - 1))
                {
                    rank = i;
                    break;
                }
            }
        }

        private void checkBuff()
        {
            SaveData data = SaveData.getInstance();
            // With no saved buffs, both buffs are created fresh, and nothing is written back until
            // a later saveRankBuff.
            if (data.rankBuffs == null || data.rankBuffs.Count == 0)
            {
                rankBuffs.Add(newBuffByType(RankBuffType.KratosGlory));
                rankBuffs.Add(newBuffByType(RankBuffType.KratosAegis));

                return;
            }

            foreach (string strRankBuff in data.rankBuffs)
            {
                var rankBuffData = parseRankBuffSaveData(strRankBuff);
                // Count-type entries restore their count; any other entry is rebuilt as a time
                // buff with the configured max time and its parsed countTime.
                if (rankBuffData.countType == RankBuffCountType.Count)
                {
                    rankBuffs.Add(new RankBuffCount(rankBuffData.buffType, rankBuffData.count));
                }
                else
                {
                    rankBuffs.Add(new RankBuffTime(rankBuffData.buffType,
                        ConfigsManager.getInstance().systemConfig.rankBuffMaxTime, rankBuffData.countTime));
                }
            }
        }

        private RankBuffSaveData parseRankBuffSaveData(string str)
        {
            var data = JsonUtility.FromJson<RankBuffSaveData>(str);
            // Only time-type entries carry a time string, which is parsed into countTime.
            if (data.countType.Equals(RankBuffCountType.Time))
            {
                data.countTime = DateUtil.ParseTime(data.time);
            }
            return data;
        }

        public void gameStart()
        {
            // A new list is made for each run, so a list returned earlier by GetRankPointInfos
            // keeps the previous run's entries.
            rankPointInfoList = new List<RankPointInfo>();
            isRankMode = true;
            battleIndex = 0;
            preRank = rank;
            preRankPoint = SaveData.getInstance().rankPoint;
            isNewBattle = true;
            battleWin = 0;
            battleLoss = 0;
            addScore = 0;
            originScore = 0;
            battleWinCount = 0;
        }

        public int getCurrRank()
        {
            return rank;
        }

        public int getCurrRankPoint()
        {
            return SaveData.getInstance().rankPoint;
        }

        public int getPreRank()
        {
            return preRank;
        }

        public int getPreRankPoint()
        {
            return preRankPoint;
        }
        

        public int getRankLevel()
        {
            return divisionConfig.divisions[rank].idDivision;
        }

        public int getRankAI()
        {
            return divisionConfig.divisions[rank].aiLevel;
        }

        public bool isaMatchMode()
        {
            return isRankMode;
        }

        public int getBattleIndex()
        {
            return battleIndex;
        }

        /// <summary>
        /// Returns true once after each gameStart and then clears the flag.
        /// </summary>
        public bool isNewBattleStart()
        {
            if (isNewBattle)
            {
                isNewBattle = false;
                return true;
            }

            return false;
        }

        public void win()
        {
            battleWinCount++;
            battleWin++;
            battleLoss = 0;
            
            // After every battle, End is called on every buff before the point change.
            foreach (var rankBuff in rankBuffs)
            {
                rankBuff.End();
            }
            // In count mode, buff state is written to SaveData.rankBuffs after every battle; in
            // time mode, only activeRankBuff writes it.
            if (Global.RankConfig.RANK_BUFF_COUNT_TYPE == RankBuffCountType.Count)
            {
                saveRankBuff();
            }

            // The win bonus is looked up by streak length: the first win in a row reads index 1
            // and a third consecutive win reads index 3.
            addRankPoint(systemConfig.winDidvision[battleWin]);
            battleIndex++;
            checkBattleEnd();
        }

        public void loss()
        {
            battleWin = 0;
            battleLoss++;
            
            foreach (var rankBuff in rankBuffs)
            {
                rankBuff.End();
            }
            if (Global.RankConfig.RANK_BUFF_COUNT_TYPE == RankBuffCountType.Count)
            {
                saveRankBuff();
            }

            // Losses read the same winDidvision table, indexed by the loss streak.
            minusRankPoint(systemConfig.winDidvision[battleLoss]);
            battleIndex++;
            checkBattleEnd();
        }

        private List<RankPointInfo> rankPointInfoList = new List<RankPointInfo>();

        public List<RankPointInfo> GetRankPointInfos()
        {
            return rankPointInfoList;
        }

        public bool isLastBattleWin()
        {
            // battleWin is nonzero exactly when the latest result was a win, because loss zeroes
            // it.
            return battleWin != 0;
        }

        public int ballteEndScore()
        {
            int score = 0;
            foreach (var rankPointInfo in rankPointInfoList)
            {
                // The sum includes negative loss entries and positive Protect entries, so a
                // protected loss adds 0 to the total.
                score += rankPointInfo.rankPoint;
            }

            return score;
        }

        public bool isBattleWin()
        {
            // True at three or more wins, a majority of the five battles.
            return battleWinCount > 2;
        }

        public int getRankAddRate()
        {
            if (originScore == 0)
            {
                // With no base points yet, this returns 0 instead of dividing by zero.
                return 0;
            }

            // Example: a base of 10 scored as 15 gives addScore 5 and originScore 10, and returns
            // ceil(50) = 50.
            return Mathf.CeilToInt((addScore / (float) originScore) * 100);
        }

        public void addRankPoint(int p)
        {
            int weaponOwnCount = WeaponManager.getInstance().countOwned();
            // Each owned weapon adds 2% to the multiplier. Example: with 10 weapons the rate is
            // 1.2, so p = 7 gives ceil(8.4) = 9; with Glory active the rate is 2.2 and p = 7 gives
            // ceil(15.4) = 16.
            float patagoniaAddRate = 1f + weaponOwnCount * 0.02f;
            if (!getRankBuffByType(RankBuffType.KratosGlory).Over()) //Glory Up!
            {
                patagoniaAddRate += 1;
            }

            int realPoint = Mathf.CeilToInt(p * patagoniaAddRate);

            addScore += realPoint - p;
            originScore += p;
            RankPointInfo rpInfo = new RankPointInfo();
            rpInfo.rankPoint = realPoint;
            // The entry's type is the current win streak cast to RankPointType.
            rpInfo.rpt = (RankPointType) battleWin;
            rankPointInfoList.Add(rpInfo);
            
            int lastScore = SaveData.getInstance().rankPoint;
            var oldScore = lastScore;
            var oldRank = rank;
            //check rank max
            lastScore += realPoint;
            // Points are capped at the last division's max, which checkRank counts in the last
            // division.
            if (lastScore > ConfigsManager.getInstance().divisionConfig
                    .divisions[ConfigsManager.getInstance().divisionConfig.divisions.Count - 1].max)
            {
                lastScore = ConfigsManager.getInstance().divisionConfig
                    .divisions[ConfigsManager.getInstance().divisionConfig.divisions.Count - 1].max;
            }

            SaveData.getInstance().rankPoint = lastScore;
            // The score stat event is sent only when the capped point actually changed, so a win
            // at the cap sends none.
            if (oldScore != lastScore)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("score", lastScore.ToString());
                StatUtil.onEvent("120000", param);
                
                Debug.Log(oldScore.ToString() + "===>" + lastScore.ToString());
            }
            
            checkRank();

            // A rank change queues rewards up to the new rank, saves, and fires onDivisionAcquired
            // with the new rank index.
            if (oldRank != rank)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("rank", rank.ToString());
                StatUtil.onEvent("120001", param);
                
                Debug.Log(oldRank.ToString() + "===>" + rank.ToString());
                saveDivisionReward(rank);
                onDivisionAcquired.Invoke(rank);
            }
        }

        public void minusRankPoint(int point)
        {
            // While Aegis is not over, a loss costs nothing and adds no RankPointInfo entry.
            if (!getRankBuffByType(RankBuffType.KratosAegis).Over()) //Aegis - protect ELO score
            {
                return;
            }

            RankPointInfo rpInfo = new RankPointInfo();
            rpInfo.rankPoint = -point;
            rpInfo.rpt = (RankPointType) battleLoss;
            rankPointInfoList.Add(rpInfo);

            int lastScore = SaveData.getInstance().rankPoint;
            int oldScore = lastScore;
            int oldRank = rank;
            lastScore -= point;

            //is protect
            if (divisionConfig.divisions[rank].dropKey == 1)
            {
                RankPointInfo proInfo = new RankPointInfo();
                proInfo.rankPoint = point;
                proInfo.rpt = RankPointType.Protect;
                rankPointInfoList.Add(proInfo);
                lastScore += point;
            }

            SaveData.getInstance().rankPoint = lastScore;
            if (oldScore != lastScore)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("score", lastScore.ToString());
                StatUtil.onEvent("120000", param);
            }

            checkRank();
            
            if (oldRank != rank)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("rank", rank.ToString());
                StatUtil.onEvent("120001", param);
                
                // A drop also runs saveDivisionReward, which only adds entries, so rewards already
                // queued at a higher rank stay claimable.
                saveDivisionReward(rank);
                onDivisionAcquired.Invoke(rank);
            }
        }

        private void checkBattleEnd()
        {
            // The fifth battle ends the run by loading the Rank scene; only gameStart resets
            // battleIndex.
            if (battleIndex >= 5)
            {
                SceneManager.LoadScene("Rank");
            }
        }

        public bool activeRankBuff(RankBuffType t)
        {
            RankBuff rankBuff = getRankBuffByType(t);
            // Only a buff that is over can start again; a successful start writes every buff's
            // state into SaveData.rankBuffs.
            if (!rankBuff.Over())
            {
                return false;
            }

            rankBuff.Start();
            saveRankBuff();
            return true;
        }

        public RankBuff getRankBuffByType(RankBuffType t)
        {
            foreach (RankBuff rankBuff in rankBuffs)
            {
                if (rankBuff.GetBuffType() == t)
                {
                    return rankBuff;
                }
            }

            // A missing type is created and kept, so later lookups return the same instance.
            var buff = newBuffByType(t);
            rankBuffs.Add(buff);
            return buff;
        }

        private List<RankBuff> rankBuffs = new List<RankBuff>();

        private RankBuff newBuffByType(RankBuffType t)
        {
            if (Global.RankConfig.RANK_BUFF_COUNT_TYPE == RankBuffCountType.Time)
            {
                return new RankBuffTime(t, ConfigsManager.getInstance().systemConfig.rankBuffMaxTime);
            }
            else if (Global.RankConfig.RANK_BUFF_COUNT_TYPE == RankBuffCountType.Count)
            {
                return new RankBuffCount(t, 0);
            }

            // Returned when RANK_BUFF_COUNT_TYPE is neither Time nor Count.
            return null;
        }

        private void saveRankBuff()
        {
            List<string> saveDatas = new List<string>();
            foreach (RankBuff rankBuff in rankBuffs)
            {
                // Each buff serializes itself to a string; checkBuff later parses these strings as
                // RankBuffSaveData JSON.
                saveDatas.Add(rankBuff.SaveData());
            }

            SaveData.getInstance().rankBuffs = saveDatas;
        }

        public int getAddScore()
        {
            return addScore;
        }

        public bool isDragonSlayerUnlock()
        {
            return !WeaponManager.getInstance().isLocked(31);
        }

        public bool canUnlockDragonSlayer()
        {
            return getRankLevel() >= 7;
        }

        public bool hasReceivedReward(int rewardId)
        {
            return SaveData.getInstance().rankReceivedRewards.Contains(rewardId);
        }

        public bool canReveiveReward(int rewardId)
        {
            return SaveData.getInstance().rankRewards.Count > 0 && SaveData.getInstance().rankRewards.Contains(rewardId);
        }

        public bool canReveiveReward()
        {
            return SaveData.getInstance().rankRewards.Count > 0;
        }

        public void receiveReward(int rewardId)
        {
            // An id that was already received returns early, so each reward pays out once.
            if (SaveData.getInstance().rankReceivedRewards.Contains(rewardId))
            {
                return;
            }

            DivisionRewardConfig.DivisionReward divisionReward =
                ConfigsManager.getInstance().divisionRewardConfig.getDivisionReward(rewardId);
            if (divisionReward.rewardGold > 0)
            {
                GoldManager.getInstance().addGold(divisionReward.rewardGold);
                StatUtil.bonus(divisionReward.rewardGold, StatUtil.BonusSource.FIGHT_VICTORY);
            }

            if (divisionReward.rewardGoldKeys > 0)
            {
                Treasure.TreasureManager.getInstance().addKeysByBoxType(Treasure.BoxType.Gold, divisionReward.rewardGoldKeys);
                StatUtil.bonus("Key_2", divisionReward.rewardGoldKeys,
                    Treasure.TreasureManager.getInstance().getBuyKeyCost(Treasure.BoxType.Gold),
                    StatUtil.BonusSource.FIGHT_VICTORY);
            }

            SaveData.getInstance().rankReceivedRewards.Add(rewardId);
            // Moving the id from pending to received keeps the two lists apart, which
            // saveDivisionReward also checks.
            SaveData.getInstance().rankRewards.Remove(rewardId);
            SaveData.getInstance().save();
        }

        private void saveDivisionReward(int rank)
        {
            foreach (DivisionRewardConfig.DivisionReward divisionReward in ConfigsManager.getInstance()
                .divisionRewardConfig.divisionRewards)
            {
                // Queues each reward whose divisionId is at or below the rank and that is neither
                // pending nor received. Example: reaching rank 3 queues every unhandled reward for
                // divisions 0 to 3.
                if (divisionReward.divisionId <= rank &&
                    !SaveData.getInstance().rankRewards.Contains(divisionReward.id) &&
                    !SaveData.getInstance().rankReceivedRewards.Contains(divisionReward.id))
                {
                    SaveData.getInstance().rankRewards.Add(divisionReward.id);
                }
            }

            SaveData.getInstance().save();
        }

        public int getBattleWinCount()
        {
            return battleWinCount;
        }

		public bool isOpened()
        {
			// Ranked mode opens once the number of owned weapons reaches
			// systemConfig.divisionUnlock.
			return WeaponManager.getInstance().countOwned() >= ConfigsManager.getInstance().systemConfig.divisionUnlock;
		}
	}
}
