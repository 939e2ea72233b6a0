namespace Rank {
    /// <summary>
    /// 段位类玩家buff类型
    /// </summary>
    public enum RankBuffType
    {
        /// <summary>
        /// Kratos荣耀buff
        /// </summary>
        KratosGlory,

        /// <summary>
        /// Kratos守护buff
        /// </summary>
        KratosAegis
    }

    /// <summary>
    /// 段位buff计算方式类型（根据时间计算/根据次数永久）
    /// </summary>
    public enum RankBuffCountType
    {
        /// <summary>
        /// 根据时间计算的buff
        /// </summary>
        Time,
        /// <summary>
        /// 根据次数计算的buff
        /// </summary>
        Count
    }
}
