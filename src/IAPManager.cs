using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 支付相关事件
/// </summary>
public class IAPEvent : UnityEvent<ShopConfig.ShopItem>
{
}

/// <summary>
/// 支付相关逻辑管理
/// </summary>
public class IAPManager
{
    private static readonly string TAG = "GameIAP";
    /// <summary>
    /// Created eagerly when the class is first used, so getInstance never returns null.
    /// </summary>
    private static IAPManager iapManager = new IAPManager();
    public static IAPManager getInstance()
    {
        return iapManager;
    }

    /// <summary>
    /// 购买完成事件
    /// </summary>
    public IAPEvent onItemPurchase = new IAPEvent();

    /// <summary>
    /// Private, so getInstance is the only way to reach the instance.
    /// </summary>
    private IAPManager()
    {
    }

    /// <summary>
    /// 支付类初始化
    /// </summary>
    public void init()
    {
        Billing.BillingService.Init(handlePurchaseResult);
    }

    /// <summary>
    /// Asks the billing service for the product; onItemPurchase is raised only once it reports it paid.
    /// </summary>
    public void buy(string productId)
    {
        Billing.BillingService.Purchase(productId);
    }

    public void Restored()
    {
        Billing.BillingService.Restore();
    }

    private void handlePurchaseResult(string productId, bool paid)
    {
        Common.WaterLogger.Log(TAG, string.Format("purchase {0}, paid:{1}", productId, paid));
        if (paid)
        {
            onItemPurchase.Invoke(ConfigsManager.getInstance().shopConfig.GetShopItemByName(productId));
        }
    }

}
