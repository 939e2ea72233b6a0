/*
 * Stores division rows in an asset and resolves them by id through a lazily built dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DivisionConfig : ScriptableObject
{
    [SerializeField]
    public List<Division> divisions = new List<Division>();

    private Dictionary<int, Division> divisionDic = new Dictionary<int, Division>();

    [Serializable]
    public class Division
    {
        public int id;
        public int idDivision;
        public int dropKey;
        public int min;
        public int max;
        public int aimScore;
        public int aiLevel;
        public string title;
        public int rewardGold;
    }

    /// <summary>
    /// Keys on id, not idDivision. An id absent from divisions throws KeyNotFoundException, and two
    /// rows sharing an id throw while the dictionary is filled.
    /// </summary>
    public Division getDivision(int id)
    {
        if (divisionDic == null || divisionDic.Count == 0)
        {
            foreach (var item in divisions)
            {
                divisionDic.Add((int)item.id, item);
            }
        }

        return divisionDic[id];
    }
}
