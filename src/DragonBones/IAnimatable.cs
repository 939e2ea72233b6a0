namespace DragonBones {
    /// <summary>
    /// - The animatable object interface.
    /// </summary>
    public interface IAnimatable
    {
        /// <summary>
        /// - Advance time.
        /// </summary>
        /// <param name="passedTime">- Passed time. (In seconds)</param>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// - The clock for the animatable object.
        /// </summary>
        WorldClock clock{
            // The clock that drives this object; implementations advance it through AdvanceTime
            // with seconds passed.
            get ;
            set ;
        } 
    }
}
