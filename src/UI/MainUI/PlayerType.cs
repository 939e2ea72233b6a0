namespace UI.MainUI {
    /// <summary>
    /// 玩家类型
    /// </summary>
    public enum PlayerType
    {
        /// <summary>
        /// 玩家1
        /// </summary>
        Player1,
        /// <summary>
        /// 玩家2
        /// </summary>
        Player2,
        /// <summary>
        /// AI
        /// </summary>
        AI
    }
}
