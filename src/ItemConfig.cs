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
    public List<Item.ItemData> itemList = new List<Item.ItemData>();
}
