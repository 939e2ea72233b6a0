namespace Mission {
    /// <summary>
    /// 任务完成判定
    /// </summary>
    public interface IMissionHandler
    {
        /// <summary>
        /// Returns true once the given mission's goal has been reached.
        /// </summary>
        bool isCompleted(Mission mission);
    }
}
