namespace UI {
    /// <summary>
    /// 模式界面类型
    /// </summary>
    public enum PattenPageType
    {
        /// <summary>
        /// 乐斗
        /// </summary>
        Fun,
        /// <summary>
        /// 闯关
        /// </summary>
        Level,
        /// <summary>
        /// 段位
        /// </summary>
        Rank,
        /// <summary>
        /// 夺宝
        /// </summary>
        Treasure,
        /// <summary>
        /// 哪吒活动
        /// </summary>
        NeZhaActivity
    }
}
