namespace DragonBones {
    /// <summary>
    /// Region codes for clipping tests; values are single bits so a point outside two edges ORs
    /// them, e.g. Left|Top gives 5.
    /// </summary>
    internal enum OutCode
    {
        /// <summary>
        /// Zero means inside every edge, so a code of zero tests as fully inside.
        /// </summary>
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    /// <private/>
    enum TweenState
    {
        /// <summary>
        /// No tween is pending on this frame.
        /// </summary>
        None = 0,
        /// <summary>
        /// Tween runs for a single update and then stops.
        /// </summary>
        Once = 1,
        /// <summary>
        /// Tween keeps running on every update.
        /// </summary>
        Always = 2
    }

    /// <summary>
    /// Easing curve types; members take implicit values from 0, so inserting one in the middle
    /// shifts every later number.
    /// </summary>
    public enum TweenType
    {
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.None
         */
        None,
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.Line
         */
        Line,
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.Curve
         */
        Curve,
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.QuadIn
         */
        QuadIn,
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.QuadOut
         */
        QuadOut,
        /**
         * @language zh_CN
         * @copy dragonBones.TweenType.QuadInOut
         */
        QuadInOut
    }
}
