// Stand-in for the Java side of the ad SDK (com.waterdrop.stickman.AdSdk) that the game reaches
// through AndroidJavaClass. Ads load at once (while the network has them) and play at once;
// callbacks go to the game's AndroidJavaProxy listeners by method name, as Java would call them.
using UnityEngine;

namespace AdSdkStub
{
    public class AdSdk
    {
        public const string JavaClass = "com.waterdrop.stickman.AdSdk";

        private AndroidJavaProxy interstitialListener;
        private AndroidJavaProxy rewardListener;
        private bool interstitialLoaded;
        private bool rewardLoaded;
        private bool rewardFill = true;

        /// <summary>Interstitials and rewarded videos played so far.</summary>
        public int InterstitialsShown { get; private set; }
        public int RewardVideosShown { get; private set; }

        /// <summary>Makes AndroidJavaClass(JavaClass) reach a new SDK and returns it.</summary>
        public static AdSdk Install()
        {
            var sdk = new AdSdk();
            AndroidJavaRegistry.Register(JavaClass, sdk);
            return sdk;
        }

        public void initInterstitialVideoAd(string adId, AndroidJavaProxy listener)
        {
            interstitialListener = listener;
            loadInterstitialVideoAd();
        }

        public void loadInterstitialVideoAd()
        {
            interstitialLoaded = true;
            interstitialListener?.Invoke("onAdReady", new object[0]);
        }

        public void showInterstitialVideoAd()
        {
            if (!interstitialLoaded) return;
            interstitialLoaded = false;
            InterstitialsShown++;
            interstitialListener.Invoke("onAdShow", new object[0]);
            interstitialListener.Invoke("onVideoPlayComplete", new object[0]);
            interstitialListener.Invoke("onAdClose", new object[0]);
        }

        public void initRewardVideoAd(string adId, AndroidJavaProxy listener)
        {
            rewardListener = listener;
            loadRewardVideoAd();
        }

        /// <summary>
        /// Whether the ad network has rewarded videos to give. Without them the loaded video
        /// expires and each load fails; when they come back, the SDK loads one, as its own retry would.
        /// </summary>
        public bool RewardFill
        {
            get { return rewardFill; }
            set { rewardFill = value; rewardLoaded = false; if (value) loadRewardVideoAd(); }
        }

        public void loadRewardVideoAd()
        {
            rewardLoaded = rewardFill;
            if (!rewardFill)
            {
                rewardListener?.Invoke("onAdFailed", new object[] { 3, "no fill" });
                return;
            }
            rewardListener?.Invoke("onAdSuccess", new object[0]);
        }

        public bool isRewardVideoAdLoaded()
        {
            return rewardLoaded;
        }

        /// <summary>
        /// Plays the loaded video to its end: start, reward, close; unloaded until the next load.
        /// </summary>
        public void showRewardVideoAd()
        {
            if (!rewardLoaded) return;
            rewardLoaded = false;
            RewardVideosShown++;
            rewardListener.Invoke("onVideoPlayStart", new object[0]);
            rewardListener.Invoke("onVideoPlayComplete", new object[0]);
            rewardListener.Invoke("onReward", new object[] { new object[0] });
            rewardListener.Invoke("onVideoPlayClose", new object[] { 0L });
        }
    }
}
