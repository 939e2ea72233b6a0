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
    }

    public void Restored()
    {

    }

}
