/*
 * Forwards shop purchases to the in-app purchase manager and applies each completed purchase. init
 * subscribes processBuyProduct to the purchase event, so it must run before any purchase
 * completes; buyItem and restored only start the store flow, and rewards are granted when the
 * event fires. After applying the reward, processBuyProduct logs several analytics events and then
 * raises onItemBuy.
 */
using Ad;
using Common;
using Gold;
using Skin;
using UnityEngine;
using UnityEngine.Events;
using Weapon;

namespace Shop
{
    public class ShopEvent : UnityEvent<ShopConfig.ShopItem>
    {
    }

    public class ShopManager
    {
        private static ShopManager shopManager = new ShopManager();
        public ShopEvent onItemBuy = new ShopEvent();

        private ShopManager()
        {
        }

        public static ShopManager getInstance()
        {
            return shopManager;
        }

        public void init()
        {
            // Each call adds another listener, so calling init twice would apply every purchase
            // twice.
            IAPManager.getInstance().onItemPurchase.AddListener(processBuyProduct);
        }

        public void buyItem(string productId)
        {
            IAPManager.getInstance().buy(productId);
        }

        /// <summary>
        /// Dispatches on itemType: 0 turns off ads, 2 unlocks the weapon in the first itemId entry,
        /// 3 unlocks the skin in the first entry, 4 unlocks every listed weapon, and any other
        /// value, including 1, adds itemCount gold.
        /// </summary>
        private void processBuyProduct(ShopConfig.ShopItem item)
        {
            if (item.itemType == 0) // 移除广告
            {
                if (!SaveData.getInstance().banAds)
                {
                    SaveData.getInstance().banAds = true;
                }
            }
            else if (item.itemType == 2) // 解锁武器
            {
                WeaponManager.getInstance().unlock(item.itemId[0]);
            }
            else if (item.itemType == 3) // 解锁头像
            {
                SkinManager.getInstance().unlockNewSkin(item.itemId[0]);
            }
            else if (item.itemType == 4) // 解锁武器大礼包
            {
                foreach (var wid in item.itemId)
                {
                    WeaponManager.getInstance().unlock(wid);
                }
            }
            else
            {
                GoldManager.getInstance().addGold(item.itemCount);
            }
            var wakeParm = new System.Collections.Generic.Dictionary<string, string>();
            wakeParm.Add("productID", item.productName);
            Common.StatUtil.onEvent("170001", wakeParm);

            wakeParm = new System.Collections.Generic.Dictionary<string, string>();
            // Each seq packs a counter and the item id as counter * 10 + id, e.g. 3 login days and
            // item id 2 give "32".
            wakeParm.Add("seq", (SaveData.getInstance().loginSaveData.loginDays * 10 + item.id).ToString());
            Common.StatUtil.onEvent("190001", wakeParm);

            wakeParm = new System.Collections.Generic.Dictionary<string, string>();
            wakeParm.Add("seq", (SaveData.getInstance().adSaveData.rvTimes * 10 + item.id).ToString());
            Common.StatUtil.onEvent("190002", wakeParm);

            wakeParm = new System.Collections.Generic.Dictionary<string, string>();
            wakeParm.Add("seq", (SaveData.getInstance().adSaveData.insTimes * 10 + item.id).ToString());
            Common.StatUtil.onEvent("190003", wakeParm);

            wakeParm = new System.Collections.Generic.Dictionary<string, string>();
            wakeParm.Add("seq", (SaveData.getInstance().levelSaveData.unlockChapterList.Count * 10 + item.id).ToString());
            Common.StatUtil.onEvent("190004", wakeParm);

            // Raised only after the reward and the analytics calls, so listeners see the updated
            // save data.
            onItemBuy.Invoke(item);
        }

        public void restored()
        {
            IAPManager.getInstance().Restored();
        }
    }
}
