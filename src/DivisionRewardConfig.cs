/*
 * Holds per-division reward rows, with gold keys and gold, and fetches one by its row id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DivisionRewardConfig : ScriptableObject
{
    [Serializable]
    public class DivisionReward
    {
        public int id;
        public int divisionId;
        public int rewardGoldKeys;
        public int rewardGold;
    }

    [SerializeField]
    public List<DivisionReward> divisionRewards = new List<DivisionReward>();

    private Dictionary<int, DivisionReward> divisionRewardDic = new Dictionary<int, DivisionReward>();

    /// <summary>
    /// Looks up by the row id, not divisionId; the map is filled from divisionRewards whenever it
    /// is empty, and an unknown id throws.
    /// </summary>
    public DivisionReward getDivisionReward(int id)
    {
        if (divisionRewardDic == null || divisionRewardDic.Count == 0)
        {
            foreach (var item in divisionRewards)
            {
                divisionRewardDic.Add((int)item.id, item);
            }
        }

        return divisionRewardDic[id];
    }
}
