/*
 * A singleton catalog of item records keyed by id, rebuilt by init from the item config. For each
 * entry, init loads the sprite from Resources and localizes the name and description. get and
 * getItemList index the dictionary directly, so init must run before them, and an unknown id
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;

namespace Item
{
    public class ItemManager
    {
        private static ItemManager itemManager = new ItemManager();

        private Dictionary<int, ItemData> itemDic = new Dictionary<int, ItemData>();

        private ItemManager()
        {
        }

        public static ItemManager getInstance()
        {
            return itemManager;
        }

        public void init()
        {
            // Clearing first lets init run again without duplicate-key errors. An id that repeats
            // inside the config still makes Add throw.
            itemDic.Clear();
            foreach (ItemConfig.ItemData itemData in ConfigsManager.getInstance().itemConfig.itemList)
            {
                ItemData data = new ItemData();
                data.id = itemData.id;
                data.icon =
                    Resources.Load("Item/item_" + itemData.id, typeof(Sprite)) as Sprite;
                data.name = LeanLocalization.GetTranslationText(itemData.name);
                data.quality = itemData.quality;
                data.saleGold = itemData.saleGold;
                data.desc = LeanLocalization.GetTranslationText(itemData.desc);
                itemDic.Add(data.id, data);
            }
        }

        public List<ItemData> getItemList(List<int> idList)
        {
            List<ItemData> list = new List<ItemData>();
            foreach (int id in idList)
            {
                list.Add(itemDic[id]);
            }

            return list;
        }

        public ItemData get(int id)
        {
            return itemDic[id];
        }
    }
}
