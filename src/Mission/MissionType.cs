namespace Mission {
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum MissionType
    {
        /// <summary>
        /// 连续登陆
        /// </summary>
        LOGIN = 1,

        /// <summary>
        /// 解锁、购买武器
        /// </summary>
        UNLOCK_WEAPON = 2,

        /// <summary>
        /// 通过1关
        /// </summary>
        PASS_CHAPTER = 3,

        /// <summary>
        /// 段位达到几级
        /// </summary>
        ACQUIRE_DIVISION = 4,

        /// <summary>
        /// 乐斗进行一次
        /// </summary>
        FINISH_FUN_PATTERN_DUEL = 5
    }
}
