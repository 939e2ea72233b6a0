using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only a serialized list with no lookup; callers search itemList themselves.
/// </summary>
public class ItemConfig : ScriptableObject
{
    /**
     * 可以处理通过金币/银牌/金牌/磨刀石兑换的道具
     */
    [SerializeField]
    public List<ItemData> itemList = new List<ItemData>();

    /// <summary>
    /// An item's config row; names and descriptions are localization keys.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        public int id;
        public string name;
        public string desc;
        public int quality;
        public int saleGold;
    }
}
