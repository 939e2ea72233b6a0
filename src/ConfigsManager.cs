/*
 * Loads the game's configuration assets from Resources/Configs once and shares them through one
 * instance. The first getInstance call builds the object, and that runs every field initializer,
 * so every asset is loaded before init is called. Later calls return the same object with the same
 * loaded assets. Callers read the public fields directly; IAPManager, for example, looks up shop
 * items through shopConfig.
 */
using UnityEngine;

/// <summary>
/// 配置管理器
/// </summary>
public class ConfigsManager
{
    /// <summary>
    /// Stays null until the first getInstance call. Only getInstance assigns it, and only while it
    /// is null, so the assets are loaded at most once per run.
    /// </summary>
    private static ConfigsManager configsManager;
    public static ConfigsManager getInstance()
    {
        if (configsManager == null)
        {
            configsManager = new ConfigsManager();
            // By this point the constructor has already filled every config field through
            // Resources.Load. Unity returns null for any path with no matching asset, and init
            // itself adds nothing.
            configsManager.init();
        }
        return configsManager;
    }

    public void init()
    {
    }

    /// <summary>
    /// 系统配置
    /// </summary>
    public SystemConfig systemConfig = Resources.Load<SystemConfig>("Configs/SystemConfig");

    /// <summary>
    /// 段位配置
    /// </summary>
    public DivisionConfig divisionConfig = Resources.Load<DivisionConfig>("Configs/DivisionConfig");

    /// <summary>
    /// 段位奖励配置
    /// </summary>
    public DivisionRewardConfig divisionRewardConfig = Resources.Load<DivisionRewardConfig>("Configs/DivisionRewardConfig");

    /// <summary>
    /// 武器配置
    /// </summary>
    public WeaponConfig weaponConfig = Resources.Load<WeaponConfig>("Configs/WeaponConfig");

    /// <summary>
    /// 地图配置
    /// </summary>
    public MapConfig mapConfig = Resources.Load<MapConfig>("Configs/MapConfig");

    /// <summary>
    /// 皮肤配置
    /// </summary>
    public AvatarConfig avatarConfig = Resources.Load<AvatarConfig>("Configs/AvatarConfig");

    /// <summary>
    /// 章节配置
    /// </summary>
    public ChapterConfig chapterConfig = Resources.Load<ChapterConfig>("Configs/ChapterConfig");

    /// <summary>
    /// 宝箱配置
    /// </summary>
    public TreasureBoxConfig treasureBoxConfig = Resources.Load<TreasureBoxConfig>("Configs/TreasureBoxConfig");

    /// <summary>
    /// 哪吒活动配置
    /// </summary>
    public NeZhaActivityConfig neZhaActivityConfig = Resources.Load<NeZhaActivityConfig>("Configs/NeZhaActivityConfig");

    /// <summary>
    /// 道具配置
    /// </summary>
    public ItemConfig itemConfig = Resources.Load<ItemConfig>("Configs/ItemConfig");

    /// <summary>
    /// 商店配置
    /// </summary>
    public ShopConfig shopConfig = Resources.Load<ShopConfig>("Configs/ShopConfig");

    /// <summary>
    /// 卡牌大师配置
    /// </summary>
    public CardMasterActivityConfig cardMasterActivityConfig = Resources.Load<CardMasterActivityConfig>("Configs/CardMasterActivityConfig");
}
