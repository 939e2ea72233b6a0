namespace DragonBones {
    /// <summary>
    /// - Offset mode.
    /// </summary>
    /// <language>en_US</language>
    /// <private/>
    public enum OffsetMode
    {
        /// <summary>
        /// - No offset.
        /// </summary>
        /// <language>en_US</language>
        None = 0,
        /// <summary>
        /// - Additive offset.
        /// </summary>
        /// <language>en_US</language>
        Additive = 1,
        /// <summary>
        /// - Override offset.
        /// </summary>
        /// <language>en_US</language>
        Override = 2,
    }
}
