/*
 * Tests the in-app shop. Buying from the shop page gets an unpaid answer and grants no gold and no
 * ad removal, while purchases reported as paid through BillingService grant their gold and ad
 * removal. Both outcomes are checked in the Umeng analytics events as well as in the game state.
 */
using System.Linq;
using Billing;
using UI.MainUI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>J21: the in-app shop, through IAPManager to the billing stand-in.</summary>
    public class ShopTests
    {
        [Fact]
        public void J21_BuyingInTheShopIsAnsweredUnpaidAndGrantsNothing()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            Object.FindObjectOfType<HomePageCtrl>().btnShop(); // the button Global.IAP_ENABLE hides
            EngineLoop.Run(2);
            var shop = Object.FindObjectOfType<ShopLayerIAP>();
            // The item container is private, so it is read by reflection to reach the product
            // rows.
            var items = ((Transform)typeof(ShopLayerIAP).GetField("itemTf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shop)).GetComponentsInChildren<ShopItemCtrl>();
            Assert.Equal(2, items.Length);
            // Every buy attempt is answered unpaid, so nothing is granted.
            foreach (var item in items) item.buy();
            shop.buyNoAds();
            shop.restored();
            EngineLoop.Run(2);
            Assert.Equal(0, Gold.GoldManager.getInstance().getGold());
            Assert.False(SaveData.getInstance().banAds);
            // One event of this id is logged per product bought, and none of the other id, which
            // the second test shows is logged for granted purchases.
            Assert.Equal(2, Umeng.Analytics.Snapshot().Count(r => r.Id == "170000"));
            Assert.DoesNotContain(Umeng.Analytics.Snapshot(), r => r.Id == "170001");
            Isolated.NoErrors();
        }

        [Fact]
        public void J21_APurchaseTheBillingServiceReportsPaidIsGranted()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            BillingService.ReportPurchase("Pay_Gold_2");
            BillingService.ReportPurchase("Pay_NoAds");
            // Starting from 0 gold, the gold product grants 30000.
            Assert.Equal(30000, Gold.GoldManager.getInstance().getGold());
            Assert.True(SaveData.getInstance().banAds);
            // One event is logged per granted purchase, in the order reported, each with its
            // product id.
            Assert.Equal(new[] { "Pay_Gold_2", "Pay_NoAds" }, Umeng.Analytics.Snapshot().Where(r => r.Id == "170001").Select(r => r.Fields["productID"]));
            Isolated.NoErrors();
        }
    }
}
