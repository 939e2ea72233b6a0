/*
 * Runs silver and gold treasure boxes: free opening on a cooldown, keys as the alternative, and a
 * weighted random reward on each opening. Each free cooldown runs from the time saved at the last
 * free opening, and key counts live in save data; keyRefreshEvent fires whenever keys are added or
 * spent. openBoxAndGetPrice is the entry point: openBox consumes the free opening or one key, a
 * two-stage roll picks a category and an entry, and showPrice grants the reward and opens its
 * display. init also flattens the box configuration into index-sorted item lists.
 */
using System;
using System.Collections.Generic;
using Common;
using Gold;
using UI.Common;
using UnityEngine;
using UnityEngine.Events;

namespace Treasure
{
    public class TreasureItem
    {
        public TreasureType treasureType;
        public int param;
        public int index;
        public int x;
        public int y;
    }

    public class TreasureManager
    {
        public class KeyRefreshEvent : UnityEvent<BoxType>
        {
        }

        private static TreasureManager treasureManager;
        public KeyRefreshEvent keyRefreshEvent = new KeyRefreshEvent();
        /// <summary>
        /// Flattened lists built in init; the reward roll reads the box config directly and does
        /// not use them.
        /// </summary>
        public List<TreasureItem> silverItemList;
        public List<TreasureItem> goldItemList;

        public static TreasureManager getInstance()
        {
            if (treasureManager == null)
            {
                treasureManager = new TreasureManager();
                treasureManager.init();
            }
            return treasureManager;
        }

        public void init()
        {
            silverItemList = sortTreasureList(ConfigsManager.getInstance().treasureBoxConfig.silver);
            goldItemList = sortTreasureList(ConfigsManager.getInstance().treasureBoxConfig.gold);
        }

        /// <summary>
        /// Emits one TreasureItem per entry of each non-null category, copying the category's item
        /// type and the entry's i, c, x and y fields.
        /// </summary>
        private List<TreasureItem> sortTreasureList(List<TreasureBoxConfig.TreasureRate> list)
        {
            List<TreasureItem> result = new List<TreasureItem>();
            foreach(var item in list)
            {
                if(item != null)
                {
                    var treasureType = (TreasureType)item.itemType;
                    foreach (var i in item.list)
                    {
                        var t = new TreasureItem();
                        t.index = i.i;
                        t.treasureType = treasureType;
                        t.param = i.c;
                        t.x = i.x;
                        t.y = i.y;
                        result.Add(t);
                    }
                }
            }
            // Sorted by index; entries with equal index come out in unspecified order.
            result.Sort((a, b)=> {
                return a.index.CompareTo(b.index);
                });
            return result;
        }

        public bool checkFreeBox(BoxType t)
        {
            return getRemainTime(t).isZero();
        }

        /// <summary>
        /// Restarts the cooldown by saving the current time as the last free opening; the event's
        /// type value is 1 here and 2 in useKey, which separates free openings from key openings.
        /// </summary>
        private bool openFreeBox(BoxType t)
        {
            if(t == BoxType.Silver)
            {
                SaveData.getInstance().silverBoxTime = DateTime.Now;
                Dictionary<string, string> wakeParm = new Dictionary<string, string>();
                wakeParm.Add("type", "" + (int)1);
                StatUtil.onEvent("150001", wakeParm);
            }
            else if(t == BoxType.Gold)
            {
                SaveData.getInstance().goldBoxTime = DateTime.Now;
                Dictionary<string, string> wakeParm = new Dictionary<string, string>();
                wakeParm.Add("type", "" + (int)1);
                StatUtil.onEvent("150002", wakeParm);
            }
            return true;
        }

        public DateUtil.TimeRemain getRemainTime(BoxType t)
        {
            if (t == BoxType.Silver)
            {
                // The remaining time counts down from the last free opening over a span of
                // TimeRemain(1, 0, 0, 0) for silver and TimeRemain(7, 0, 0, 0) for gold.
                return DateUtil.CountTimeRemain(SaveData.getInstance().silverBoxTime, DateTime.Now, new DateUtil.TimeRemain(1, 0, 0, 0));
            }
            else if(t == BoxType.Gold)
            {
                return DateUtil.CountTimeRemain(SaveData.getInstance().goldBoxTime, DateTime.Now, new DateUtil.TimeRemain(7, 0, 0, 0));
            }
            return null;
        }

        public int getKeysByBoxType(BoxType t)
        {
            if (t == BoxType.Silver)
            {
                return SaveData.getInstance().silverKey;
            }
            else if (t == BoxType.Gold)
            {
                return SaveData.getInstance().goldKey;
            }
            // -1 marks an unrecognized box type; callers that test > 0 treat it as no keys.
            return -1;
        }

        public bool addKeysByBoxType(BoxType t, int c)
        {
            // Negative amounts are rejected; zero passes and still raises keyRefreshEvent, as does
            // an unrecognized box type, which changes no count.
            if(c < 0)
            {
                return false;
            }
            if (t == BoxType.Silver)
            {
                SaveData.getInstance().silverKey += c;
            }
            else if (t == BoxType.Gold)
            {
                SaveData.getInstance().goldKey += c;
            }
            keyRefreshEvent.Invoke(t);
            return true;
        }

        /// <summary>
        /// The balance is checked first: with 100 gold and a price of 120, nothing changes and
        /// false is returned; otherwise the price is deducted and exactly one key is added.
        /// </summary>
        public bool useGoldBuyKeyByBoxType(BoxType t, int gold)
        {
            var hasGold = GoldManager.getInstance().getGold();
            if(hasGold < gold)
            {
                return false;
            }
            GoldManager.getInstance().minusGold(gold);
            return addKeysByBoxType(t, 1);
        }

        private bool useKey(BoxType t)
        {
            int keys = getKeysByBoxType(t);
            if(keys <= 0)
            {
                return false;
            }
            if (t == BoxType.Silver)
            {
                SaveData.getInstance().silverKey -= 1;
                Dictionary<string, string> wakeParm = new Dictionary<string, string>();
                wakeParm.Add("type", "" + (int)2);
                StatUtil.onEvent("150001", wakeParm);
            }
            else if (t == BoxType.Gold)
            {
                SaveData.getInstance().goldKey -= 1;
                Dictionary<string, string> wakeParm = new Dictionary<string, string>();
                wakeParm.Add("type", "" + (int)2);
                StatUtil.onEvent("150002", wakeParm);
            }
            // Records the key use at the current buy price, as Key_1 for silver and Key_2 for any
            // other type.
            StatUtil.use(t == BoxType.Silver ? "Key_1" : "Key_2", 1, getBuyKeyCost(t));
            keyRefreshEvent.Invoke(t);
            return true;
        }

        /// <summary>
        /// The free opening is taken first, so keys are only spent while the cooldown is running.
        /// </summary>
        private bool openBox(BoxType t)
        {
            if(checkFreeBox(t))
            {
                return openFreeBox(t);
            }
            return useKey(t);
        }

        public bool canOpenBox()
        {
            if(checkFreeBox(BoxType.Silver) || checkFreeBox(BoxType.Gold))
            {
                return true;
            }
            if(getKeysByBoxType(BoxType.Silver) > 0)
            {
                return true;
            }
            if(getKeysByBoxType(BoxType.Gold) > 0)
            {
                return true;
            }
            return false;
        }

        public bool canOpenBox(BoxType t)
        {
            if (checkFreeBox(t))
            {
                return true;
            }
            if (getKeysByBoxType(t) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A weapon or skin not yet owned is unlocked, while one already owned converts to its
        /// price in gold and is shown with isChip true; a Gold entry adds param as gold. The
        /// display opens in every case.
        /// </summary>
        private void showPrice(BoxType boxType, TreasureBoxConfig.ItemType t, int param)
        {
            var isChip = false;
            if (t == TreasureBoxConfig.ItemType.Weapon)
            {
                if (Weapon.WeaponManager.getInstance().isLocked(param))
                {
                    Weapon.WeaponManager.getInstance().unlock(param);
                    var gold = ConfigsManager.getInstance().weaponConfig.getWeapon(param).gold;
                    StatUtil.bonus("WEAPON_" + param, 1, gold, StatUtil.BonusSource.TREASURE_GET);
                }
                else
                {
                    GoldManager.getInstance().addGold(Weapon.WeaponManager.getInstance().getWeaponPrice(param));
                    StatUtil.bonus(Weapon.WeaponManager.getInstance().getWeaponPrice(param), StatUtil.BonusSource.TREASURE_GET);
                    isChip = true;
                }
            }
            else if (t == TreasureBoxConfig.ItemType.Skin)
            {
                if (!Skin.SkinManager.getInstance().checkSkinIsUnlock(param))
                {
                    Skin.SkinManager.getInstance().unlockNewSkin(param);
                    var gold = ConfigsManager.getInstance().avatarConfig.getAvatar(param).gold;
                    StatUtil.bonus("AVATAR_" + param, 1, gold, StatUtil.BonusSource.TREASURE_GET);
                }
                else
                {
                    GoldManager.getInstance().addGold(Skin.SkinManager.getInstance().getSkinPrice(param));
                    StatUtil.bonus(Skin.SkinManager.getInstance().getSkinPrice(param), StatUtil.BonusSource.TREASURE_GET);
                    isChip = true;
                }
            }
            else if (t == TreasureBoxConfig.ItemType.Gold)
            {
                GoldManager.getInstance().addGold(param);
                StatUtil.bonus(param, StatUtil.BonusSource.TREASURE_GET);
            }
            TreasureBoxShowCtrl.Show(boxType, (TreasureType)t, param, isChip);
        }

        public void openBoxAndGetPrice(BoxType t)
        {
            if(!openBox(t))
            {
                return;
            }
            // Nothing is rolled unless openBox succeeded, so a failed open consumes nothing and
            // grants nothing.
            var list = ConfigsManager.getInstance().treasureBoxConfig.getConfigByBoxType(t);
            // Stage one: a roll in 0..99 selects the category whose cumulative rate range covers
            // it, e.g. rates 60, 30, 10 and a roll of 75 give the second category, since 60 <= 75
            // < 90.
            int allRate = UnityEngine.Random.Range(0, 100);
            int r = 0;
            foreach (var item in list)
            {
                // add() keeps a null in place of a category that failed to parse.
                if (item == null) continue;
                if (allRate >= r && allRate < r + item.rate)
                {
                    int allRate2 = 0;
                    foreach (var item2 in item.list)
                    {
                        allRate2 += item2.r;
                    }
                    // Stage two: a roll below the sum of the entry weights picks an entry the same
                    // way, e.g. weights 5, 3, 2 (sum 10) and a roll of 6 pick the second, since 5
                    // <= 6 < 8; that entry's c becomes the reward parameter.
                    allRate = UnityEngine.Random.Range(0, allRate2);
                    r = 0;
                    foreach (var item2 in item.list)
                    {
                        if (allRate >= r && allRate < r + item2.r)
                        {
                            showPrice(t, item.itemType, item2.c);
                        }
                        r += item2.r;
                    }
                    // Returns after the matched category, so later categories are never tried.
                    return;
                }
                r += item.rate;
            }
        }

        /// <summary>
        /// Silver and gold key prices come from systemConfig.card1 and card2; other types cost 0.
        /// </summary>
        public int getBuyKeyCost(BoxType t)
        {
            if (t == BoxType.Silver)
            {
                return ConfigsManager.getInstance().systemConfig.card1;
            }
            else if (t == BoxType.Gold)
            {
                return ConfigsManager.getInstance().systemConfig.card2;
            }
            return 0;
        }
    }
}
