/*
 * Stores chapter rows in an asset and looks them up by id through a dictionary filled on first
 * use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterConfig : ScriptableObject
{
    [SerializeField]
    public List<Chapter> chapters = new List<Chapter>();

    private Dictionary<int, Chapter> chapterDic = new Dictionary<int, Chapter>();



    [Serializable]
    public class Chapter
    {
        public int id;
        public int num;
        public List<int> map;
        public List<int> weaponAI;
        public List<int> headAI;
        public List<int> skinAI;
        public int aiLevel;
        public int rewardMap;
        public int rewardGold;
        public int rewardGoldEx;
        public int rewardSilverCard;
        public int rewardWeapon;
    }

    public Chapter getChapter(int id)
    {
        // The dictionary is built only while empty, so an empty chapters list is rescanned on each
        // call and list edits after the first build are not seen; a repeated id makes Add throw.
        if (chapterDic == null || chapterDic.Count == 0)
        {
            foreach (var item in chapters)
            {
                chapterDic.Add((int)item.id, item);
            }
        }

        return chapterDic[id];
    }
}
