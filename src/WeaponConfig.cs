/*
 * Holds the weapon table as an asset, including each weapon's unlock source, and orders weapons by
 * their index or quality.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponConfig : ScriptableObject
{
    public enum WeaponSource
    {
        DEFAULT,
        SLIVER_TREASURE_BOX, //原始银牌宝箱
        GLOD_TREASURE_BOX,  //原始金牌宝箱
        VIDEO,  //看视频解锁
        LEVEL_PATTERN,//关卡宝箱
        RANK_PATTERN,//排位宝箱
        ACTIVITY,//活动
        SHOP     //积分商店
    }

    [SerializeField]
    public List<Weapon> weapons = new List<Weapon>();
    [Serializable]
    public class Weapon
    {
        public int id;
        public String name;
        public String icon;
        public String pic;
        public int quality;
        public int gold;
        public int position;
        public WeaponSource source;
        public int index;
        public int vTimes;
        public int vTrial;
    }

    /// <summary>
    /// The argument is a list position, not the weapon's id or index field.
    /// </summary>
    public Weapon getWeapon(int index)
    {
        return weapons[index];
    }
    public bool compare(int a, int b)
    {
        var aa = getWeapon(a);
        var bb = getWeapon(b);
        // True only when a's index is strictly greater; equal indexes give false.
        if (aa.index > bb.index)
        {
            return true;
        }
        return false;
    }

    public bool compareQuality(int a, int b)
    {
        var aa = getWeapon(a);
        var bb = getWeapon(b);
        // Higher quality ranks first, and ties fall back to index: quality 3 index 5 against
        // quality 3 index 2 gives true.
        if (aa.quality > bb.quality)
        {
            return true;
        }

        if (aa.quality < bb.quality)
        {
            return false;
        }

        if (aa.index > bb.index)
        {
            return true;
        }

        return false;
    }
}
