/*
 * Lists in-app purchase rows in an asset and finds a row by its store product name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopConfig : ScriptableObject
{
    [Serializable]
    public class ShopItem
    {
        public int id;
        [SerializeField]
        private string productId;
        /// <summary>
        /// Exposes the serialized private productId under the name used for lookups.
        /// </summary>
        public string productName
        {
            get
            {
                return productId;
            }

            set
            {
                productId = value;
            }
        }
        public string itemName;
        /// <summary>
        /// itemId is a list, so one row can grant several item ids.
        /// </summary>
        public List<int> itemId = new List<int>();
        public int itemCount;
        public int index;
        public string value;

        /**
         * 如果cnValue不为0，则中国地区售价为cnValue人民币
         */
        public int cnValue;
        public int cnIosId;
        public int globalIosId;
        /**
         * 礼包类型 3 每天可购买X次 6 一生可购买X次 9充Y赠X
         */
        public int type;
        public int itemType;
        public int goldIcon;
        /**
         * 礼包描述
         */
        public string itemDesc;

        // 武器礼包，展示武器带vip摄像头之类
        public bool isBindedPack;
    }
    [SerializeField]
    public List<ShopItem> shopItems = new List<ShopItem>();

    /// <summary>
    /// Scans the list in order: the first row whose productName equals name wins, and null comes
    /// back when none match, so callers must check for null.
    /// </summary>
    public ShopItem GetShopItemByName(string name)
    {
        foreach (var item in shopItems)
        {
            if (item.productName == name)
            {
                return item;
            }
        }
        return null;
    }

    // 绑了vip摄像头特效的武器
    private List<int> bindedPackWeapons = new List<int>();

    /**
     * 暂时。礼包中不要使用同一个武器。
     */
    public bool isBindedPackWeapon(int weaponNum)
    {
        return false;
    }
}
