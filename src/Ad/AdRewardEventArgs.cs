/*
 * Carries the placement ID of a granted reward; the parameterless constructor leaves it null.
 */
using System;


namespace Ad {
    public class AdRewardEventArgs : EventArgs
    {
        public readonly string placementId;

        public AdRewardEventArgs()
        {
        }

        public AdRewardEventArgs(string placementId)
        {
            this.placementId = placementId;
        }
    }
}
