/*
 * Pairs an item record with a count, as mission bonus rewards use it.
 */
namespace Item
{
    public class ItemInfo
    {
        public ItemData itemData;
        public int count;

        public ItemInfo()
        {
        }

        public ItemInfo(ItemData itemData, int count)
        {
            this.itemData = itemData;
            this.count = count;
        }
    }
}
