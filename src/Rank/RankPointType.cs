namespace Rank {
    public enum RankPointType
    {
        /// <summary>
        /// Zero means no points were scored for the action.
        /// </summary>
        None = 0,
        /// <summary>
        /// 先击进攻
        /// </summary>
        First = 1,
        /// <summary>
        /// 2连击
        /// </summary>
        Double = 2,
        /// <summary>
        /// 3连击
        /// </summary>
        Triple = 3,
        /// <summary>
        /// 4连击
        /// </summary>
        Quadra = 4,
        /// <summary>
        /// 5连击
        /// </summary>
        Penta = 5,
        /// <summary>
        /// 防守
        /// </summary>
        Protect = 6
    }
}
