/*
 * Defines rank buffs that expire either after a span of minutes or after a number of uses, plus
 * the plain records used to save them and to carry rank points. Both buff kinds follow the
 * abstract cycle: Start arms the buff, End marks one use, Over reports expiry, and SaveData writes
 * type, counting mode and progress to JSON through RankBuffSaveData.
 */
using System;
using Common;
using UnityEngine;
using UnityEngine.Events;

namespace Rank
{
    public class DivisionAcquiredEvent : UnityEvent<int>
    {
    }

    public class RankBuffSaveData
    {
        public RankBuffType buffType;
        public RankBuffCountType countType;
        public int count;
        public string time;
        /// <summary>
        /// Neither SaveData method sets this field; the time buff stores its start time as text in
        /// the time field instead.
        /// </summary>
        public DateTime countTime;
    }

    public abstract class RankBuff
    {
        protected RankBuffType buffType;
        protected RankBuffCountType countType;

        public RankBuffType GetBuffType()
        {
            return buffType;
        }

        public RankBuffCountType GetBuffCountType()
        {
            return countType;
        }

        public abstract void Start();

        public abstract void End();

        public abstract bool Over();

        public abstract string SaveData();
    }

    public class RankBuffTime : RankBuff
    {
        public DateTime startTime;
        public int maxMin;

        public RankBuffTime(RankBuffType rankBuffType, int maxMin)
        {
            countType = RankBuffCountType.Time;
            this.buffType = rankBuffType;
            this.maxMin = maxMin;
        }

        /// <summary>
        /// Restores a buff from saved state; the two-argument constructor leaves startTime at
        /// DateTime.MinValue, which Over treats as already expired until Start runs.
        /// </summary>
        public RankBuffTime(RankBuffType rankBuffType, int maxMin, DateTime startTime)
        {
            countType = RankBuffCountType.Time;
            this.buffType = rankBuffType;
            this.maxMin = maxMin;
            this.startTime = startTime;
        }

        public override void Start()
        {
            startTime = DateTime.Now;
        }

        public override void End()
        {
        }

        public override bool Over()
        {
            if (startTime == DateTime.MinValue)
            {
                return true;
            }

            // Elapsed seconds are rounded to a whole number and must exceed the limit strictly:
            // with maxMin 30 the limit is 1800, so 1800.4 s rounds to 1800 and is not over, while
            // 1800.6 s rounds to 1801 and is over.
            if (Convert.ToInt64((DateTime.Now - startTime).TotalSeconds) > maxMin * 60)
            {
                return true;
            }

            return false;
        }

        public override string SaveData()
        {
            // The start time is written as text in the yyyyMMddHH:mm:ss pattern; maxMin and count
            // are not part of the saved record.
            var rankBuffSaveData = new RankBuffSaveData
            {
                buffType = buffType,
                countType = countType,
                time = startTime.ToString("yyyyMMddHH:mm:ss"),
            };
            return JsonUtility.ToJson(rankBuffSaveData);
        }
    }

    public class RankBuffCount : RankBuff
    {
        public int count;

        public RankBuffCount(RankBuffType rankBuffType, int count)
        {
            countType = RankBuffCountType.Count;
            this.buffType = rankBuffType;
            this.count = count;
        }

        public override void Start()
        {
            // Start discards the count passed to the constructor and refills it from the
            // configured maximum; with a maximum of 3, three End calls bring count to 0 and Over
            // turns true.
            count = ConfigsManager.getInstance().systemConfig.rankBuffMaxCount;
        }

        public override void End()
        {
            count--;
        }

        public override bool Over()
        {
            if (count <= 0)
            {
                return true;
            }
            return false;
        }

        public override string SaveData()
        {
            var rankBuffSaveData = new RankBuffSaveData
            {
                buffType = buffType,
                countType = countType,
                count = count,
            };
            return JsonUtility.ToJson(rankBuffSaveData);
        }
    }

    public class RankPointInfo
    {
        public RankPointType rpt;
        public int rankPoint;
    }
}
