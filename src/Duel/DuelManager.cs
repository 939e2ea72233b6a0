/*
 * A singleton that tracks whether a duel is running and in which mode, counts finished rounds per
 * mode in the save data, and reports a new player's first ten rounds as analytics events.
 * startDuel records the mode. startRound, endRound and interruptDuel send events of type 1, 2 and
 * 3 under the id 110000 plus a round counter kept in PlayerPrefs. endDuel and interruptDuel set
 * the state back to NOT_STARTED and end the level chapter when the mode is Level.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Duel
{
    public class DuelManager
    {
        private readonly static DuelManager duelManager = new DuelManager();

        private DuelState duelState = DuelState.NOT_STARTED;
        // 记录当前duel开启的类型
        // 用该字段替代Level.ChapterManager.getInstance().recordChapter ，解除play duel model对level package的依赖
        private DuelType duelType = DuelType.One;
        /// <summary>
        /// Receives the new fun-round total each time a fun round is counted.
        /// </summary>
        public FunPatternRoundEndEvent onFunPatternRoundEnd = new FunPatternRoundEndEvent();
        /// <summary>
        /// 枚举duel的状态
        /// </summary>
        private enum DuelState
        {
            NOT_STARTED = 0, // 没开始
            DUELING = 1 // 正在对战
        }

        private DuelManager(){}

        public static DuelManager getInstance()
        {
            return duelManager;
        }
        
        public void startDuel(DuelType duelType)
        {
            this.duelType = duelType;
            this.duelState = DuelState.DUELING;
        }
        
        /// <summary>
        /// Ends the duel without counting a round; rounds are counted in endRound or interruptDuel.
        /// </summary>
        public void endDuel()
        {
            if (this.duelState == DuelState.DUELING)
            {
                duelState = DuelState.NOT_STARTED;
            }
            
            if (this.duelType == DuelType.Level)
            {
                Level.ChapterManager.getInstance().endChapter();
            }
        }

        /// <summary>
        /// 被中断，需要做一个记录
        /// </summary>
        public void interruptDuel()
        {
            // The interrupt event is sent only while a duel is running, so a second call finds
            // NOT_STARTED and skips it. The round totals below still increase on every call.
            if (this.duelState == DuelState.DUELING)
            {
                duelState = DuelState.NOT_STARTED;
                // The counter starts at 1 and lives in PlayerPrefs, apart from SaveData; e.g.
                // round 3 sends the event "110003".
                int round = PlayerPrefs.GetInt("player.newer.round.count", 1);
                if (round <= 10)
                {
                    long time1 = DateUtil.GetTimeStamp(false);
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("type", "3");
                    dict.Add("record_time", $"{DateUtil.GetTimeStamp(false)}");
                    dict.Add("time_spent", $"{time1 - StatUtil.roundStartTime}");
                    StatUtil.onEvent($"{110000 + round}", dict);
                    round += 1;
                    PlayerPrefs.SetInt("player.newer.round.count", round);
                }
            }
            
            // Here every mode other than Level and Rank is counted as fun and fires
            // onFunPatternRoundEnd.
            if (this.duelType == DuelType.Level)
            {
                Level.ChapterManager.getInstance().endChapter();
                SaveData.getInstance().duelSaveData.levelRounds++;
            }
            else if (this.duelType == DuelType.Rank)
            {
                SaveData.getInstance().duelSaveData.rankRounds++;
            }
            else
            {
                SaveData.getInstance().duelSaveData.funRounds++;
                onFunPatternRoundEnd.Invoke(SaveData.getInstance().duelSaveData.funRounds);
            }
            SaveData.getInstance().save();
        }

        public void startRound()
        {
            // After the tenth round no start event is sent.
            int round = PlayerPrefs.GetInt("player.newer.round.count", 1);
            if (round > 10)
            {
                return;
            }
            long time1 = DateUtil.GetTimeStamp(false);
            // The start time is kept in StatUtil, so the end or interrupt event can report
            // time_spent in milliseconds.
            StatUtil.roundStartTime = time1;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("type", "1");
            dict.Add("record_time", $"{time1}");
            dict.Add("time_spent", "0");
            StatUtil.onEvent($"{110000 + round}", dict);
        }
        
        public void endRound()
        {
            // Round totals are counted and saved for every round, before the ten-round cut-off
            // below.
            switch (this.duelType)
            {
                case DuelType.One:
                case DuelType.Two:
                    SaveData.getInstance().duelSaveData.funRounds++;
                    onFunPatternRoundEnd.Invoke(SaveData.getInstance().duelSaveData.funRounds);
                    break;
                case DuelType.Rank:
                    SaveData.getInstance().duelSaveData.rankRounds++;
                    break;
                case DuelType.Level:
                    SaveData.getInstance().duelSaveData.levelRounds++;
                    break;
                default:
                    break;
            }
            SaveData.getInstance().save();
            int round = PlayerPrefs.GetInt("player.newer.round.count", 1);
            if (round > 10)
            {
                return;
            }
            long time1 = DateUtil.GetTimeStamp(false);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("type", "2");
            dict.Add("record_time", $"{time1}");
            dict.Add("time_spent", $"{time1 - StatUtil.roundStartTime}");
            StatUtil.onEvent($"{110000 + round}", dict);
            // The counter advances only on a reported end or interrupt, so each event id covers
            // one round. Once it reaches 10, CommentManager.markComment enables the comment
            // prompt.
            round += 1;
            PlayerPrefs.SetInt("player.newer.round.count", round);
            if (round >= 10)
                CommentManager.markComment();
        }
    }
}
