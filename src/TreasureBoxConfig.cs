/*
 * Keeps loot tables for silver and gold boxes: one TreasureRate per ItemType, each with a rate and
 * a BoxRate array. add fills a box's tables from JSON text, and getConfigByBoxType reads them
 * back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxConfig : ScriptableObject
{
    public enum ItemType
    {
        Weapon,
        Skin,
        Gold
    }

    [SerializeField]
    public List<TreasureRate> silver = new List<TreasureRate>();
    [SerializeField]
    public List<TreasureRate> gold = new List<TreasureRate>();

    [Serializable]
    public class BoxRate
    {
        public int c;
        public int r;
        public int i;
        public int x;
        public int y;
    }

    [Serializable]
    public class JsonBoxRate
    {
        public int rate;
        public BoxRate[] list;
    }

    [Serializable]
    public class TreasureRate
    {
        public int rate;
        public ItemType itemType;
        public BoxRate[] list;
    }

    public void add(Treasure.BoxType t, List<string> strs)
    {
        List<TreasureRate> list = new List<TreasureRate>();
        // Position i becomes the ItemType (0 Weapon, 1 Skin, 2 Gold), so strs needs at least three
        // entries in that order.
        for (int i = 0; i < 3; i++)
        {
            var jsonStr = JsonUtility.FromJson<JsonBoxRate>(strs[i]);
            if (jsonStr == null)
            {
                // A null keeps its slot, so later entries still line up with their ItemType.
                list.Add(null);
                continue;
            }

            TreasureRate tr = new TreasureRate();
            tr.itemType = (ItemType)i;
            tr.rate = jsonStr.rate;
            tr.list = jsonStr.list;
            list.Add(tr);
        }

        // Any other box type builds the list and then drops it.
        if (t == Treasure.BoxType.Silver)
        {
            silver = list;
        }
        else if (t == Treasure.BoxType.Gold)
        {
            gold = list;
        }
    }

    public List<TreasureRate> getConfigByBoxType(Treasure.BoxType t)
    {
        if (t == Treasure.BoxType.Silver)
        {
            return silver;
        }
        else if (t == Treasure.BoxType.Gold)
        {
            return gold;
        }
        // Box types other than Silver and Gold get null.
        return null;
    }
}
