namespace Treasure {
    /// <summary>
    /// 夺宝结果获得物品类型
    /// </summary>
    public enum TreasureType
    {
        /// <summary>
        /// 武器
        /// </summary>
        Weapon,

        /// <summary>
        /// 皮肤
        /// </summary>
        Skin,

        /// <summary>
        /// 金币
        /// </summary>
        Gold
    }
}
