/*
 * A serializable item record with id, sprite, display name, quality, sale gold and description;
 * generate fills only icon, name and quality, leaving the rest at defaults.
 */
using UnityEngine;

namespace Item
{
    [System.Serializable]
    public class ItemData
    {
        public int id;
        public Sprite icon;
        public string name;
        public int quality;
        public int saleGold;
        public string desc;

        public static ItemData generate(Sprite icon, string name, int quality)
        {
            var itemData = new ItemData();
            itemData.icon = icon;
            itemData.name = name;
            itemData.quality = quality;
            return itemData;
        }
    }
}
