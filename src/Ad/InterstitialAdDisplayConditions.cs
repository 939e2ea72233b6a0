using UnityEngine;

namespace Ad
{
    /// <summary>
    /// Decides whether an interstitial may show now: a cooldown since the last interstitial, a
    /// cooldown since the last rewarded video, and a number of display chances between two
    /// interstitials. Times are unscaled game seconds.
    /// </summary>
    public class InterstitialAdDisplayConditions
    {
        private readonly float interstitialCooldown;
        private readonly float rewardedVideoCooldown;
        private readonly int chancesBetween;

        private float lastInterstitialTime = float.NegativeInfinity;
        private float lastRewardedVideoTime = float.NegativeInfinity;
        private int chances;

        public InterstitialAdDisplayConditions() : this(60, 60, 1)
        {
        }

        public InterstitialAdDisplayConditions(int interstitialCooldown, int rewardedVideoCooldown, int chancesBetween)
        {
            this.interstitialCooldown = interstitialCooldown;
            this.rewardedVideoCooldown = rewardedVideoCooldown;
            this.chancesBetween = chancesBetween;
        }

        /// <summary>
        /// Each call is one display chance; true once enough chances and both cooldowns have passed.
        /// </summary>
        public bool AreConditionsMet()
        {
            chances++;
            float now = Time.unscaledTime;
            return chances >= chancesBetween
                   && now - lastInterstitialTime >= interstitialCooldown
                   && now - lastRewardedVideoTime >= rewardedVideoCooldown;
        }

        public void RewardedVideoDisplayed(bool completed)
        {
            if (completed)
            {
                lastRewardedVideoTime = Time.unscaledTime;
            }
        }

        public void InterstitialDisplayed()
        {
            lastInterstitialTime = Time.unscaledTime;
            chances = 0;
        }
    }
}
