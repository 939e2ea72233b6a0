/*
 * Wraps AlnovikAdSDK interstitial, reward-video and splash ads behind one static instance. init
 * must run before showing any interstitial, because it creates the display-condition object that
 * showFullScreenVideo reads. init also wires the SDK callbacks to the private handlers and
 * subscribes to config changes. The readiness flags change only in those callbacks, and loadAllAds
 * and the close handlers use them to request new loads. A granted reward goes out to onAdRewarded
 * subscribers on Unity's main thread. Reward and interstitial closes increment counters in
 * SaveData and save them.
 */
using System;
using UnityEngine;
using Common;


namespace Ad
{
    public class AdManagerAlnovik
    {
        /// <summary>
        /// Created eagerly by the static initializer. AdManager and getInstance share this one
        /// object.
        /// </summary>
        private static AdManagerAlnovik adManager = new AdManagerAlnovik();
        /// <summary>
        /// Raised only from handleAdRewarded, inside a callback queued on the main thread.
        /// </summary>
        public event adRewardedEventHandler onAdRewarded;
        public delegate void adRewardedEventHandler(object sender, AdRewardEventArgs e);

        private string instersAdId = "YOUR_INTERSTITIAL_AD_ID";
        private string rewardAdId = "YOUR_REWARD_VIDEO_AD_ID";
        private string splashAdId = "YOUR_SPLASH_AD_ID";

        /// <summary>
        /// Null until init runs, so showFullScreenVideo or a reward before init throws
        /// NullReferenceException.
        /// </summary>
        private InterstitialAdDisplayConditions interstitialAdDisplayCondition;

        private Action onSplashAdClosed;

        private bool isInterstitialReady = false;
        /// <summary>
        /// Set when a reward video loads and cleared when a load fails. loadAllAds skips the reward
        /// load while it is true.
        /// </summary>
        private bool isRewardVideoAvaibled = false;
        

        public static AdManagerAlnovik getInstance() {
            return adManager;
        }

        public void init()
        {
            // Plain assignment replaces any callback set earlier, so these handlers are the only
            // receivers.
            AlnovikAdSDK.InstersAd.OnAdClose = OnInterstitialVideoAdClose;
            AlnovikAdSDK.InstersAd.OnAdReady = OnInterstitialVideoAdReady;
            AlnovikAdSDK.InstersAd.OnAdFailed = OnInterstitialVideoAdFailed;
            AlnovikAdSDK.RewardAd.OnAdFailed = OnRewardVideoFailed;
            AlnovikAdSDK.RewardAd.OnAdSuccess = OnRewardVideoSuccess;
            AlnovikAdSDK.RewardAd.OnReward = OnReward;
            AlnovikAdSDK.RewardAd.OnVideoPlayClose = OnRewardVideoPlayClose;
            // A closed landing page runs OnRewardVideoPlayComplete, which requests the next reward
            // video.
            AlnovikAdSDK.RewardAd.OnLandingPageClose = OnRewardVideoPlayComplete;


            AlnovikAdSDK.InitInterstitialVideoAd(instersAdId);
            AlnovikAdSDK.InitRewardVideoAd(rewardAdId);
            interstitialAdDisplayCondition = new InterstitialAdDisplayConditions();

            // Each call to init adds one more subscription, so handleConfigChanged runs once per
            // init call.
            Config.WaterConfig.getInstance().onConfigChanged += handleConfigChanged;

        }

        public bool IsRewardVideoLoaded()
        {
            return AlnovikAdSDK.IsRewardVideoAdLoaded();
        }

        public void handleConfigChanged(object sender, Config.ConfigChangedEventArgs e){
            if(e.configData != null && e.configData.adCd >0){
                // If adCd is 30, the conditions are rebuilt as (30, 30, 3). A null config, or an
                // adCd of 0 or less, falls back to the default constructor. Either way, the
                // conditions built earlier are discarded.
                interstitialAdDisplayCondition = new InterstitialAdDisplayConditions(e.configData.adCd, e.configData.adCd, 3);
            } else {
                interstitialAdDisplayCondition = new InterstitialAdDisplayConditions();
            }
        }

        public void EnterAdScenario(string scene) {}
        /// <summary>
        /// The callbacks are assigned before InitSplashAd, so they are in place when the SDK
        /// reports. On both dismissal and failure, onClose runs if it is not null, and the splash
        /// ad is then destroyed.
        /// </summary>
        public void showSplashAd(Action onShow, Action onClose){
            AlnovikAdSDK.SplashAd.OnAdShow = onShow;
            AlnovikAdSDK.SplashAd.OnAdDismissed = ()=>{
                if(onClose != null){
                    onClose();
                }
                AlnovikAdSDK.DestroySplashAd();
            };
            AlnovikAdSDK.SplashAd.OnAdFailed = (int code, string msg)=>
            {
                if(onClose != null){
                    onClose();
                }
                AlnovikAdSDK.DestroySplashAd();
            };
            AlnovikAdSDK.InitSplashAd(splashAdId);
        }

        public void showBanner() {
        }

        /// <summary>
        /// In debug mode it grants the reward at once and returns true. Otherwise it returns false
        /// if no video is loaded. On success the reward arrives later through OnReward, which
        /// reports rewardAdId rather than adId.
        /// </summary>
        public bool showRewardVideo(string adId) {
            if(DebugManager.getInstance().isDebugMode()){
                handleAdRewarded(adId);
                return true;
            }
            if(!AlnovikAdSDK.IsRewardVideoAdLoaded()){
                return false;
            }
            AlnovikAdSDK.ShowRewardVideoAd();
            return true;
        }

        /// <summary>
        /// Checks run in this order: debug skip, then the display conditions, then readiness.
        /// isInterstitialReady is set by the SDK ready callback and cleared by its failed and close
        /// callbacks.
        /// </summary>
        public void showFullScreenVideo(string adId) { // ins
            if(DebugManager.getInstance().isDebugMode()){
                return;
            }
            if (!interstitialAdDisplayCondition.AreConditionsMet())
            {
                WaterLogger.Log("WaterAds", "Interstitial ad display conditions not met.");
                return;
            }
            
            if (!isInterstitialReady)
            {
                return; 
            }
            AlnovikAdSDK.ShowInterstitialVideoAd();
        }

        /// <summary>
        /// Subscribers run from the dispatcher queue. RewardedVideoDisplayed does not wait for
        /// them.
        /// </summary>
        private void handleAdRewarded(string placementId)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (onAdRewarded != null)
                {
                    onAdRewarded(this, new AdRewardEventArgs(placementId));
                }
            });
            interstitialAdDisplayCondition.RewardedVideoDisplayed(true);
        }

        public void loadAllAds() {
            // When offline, it returns without requesting anything.
            if(Application.internetReachability == NetworkReachability.NotReachable){
                return;
            }
            if(!isInterstitialReady){
                AlnovikAdSDK.LoadInterstitialVideoAd();    
            }
            if(!isRewardVideoAvaibled){
                 AlnovikAdSDK.LoadRewardVideoAd();
            }
        }

        public bool isLoaded(string adId) {
            return true;
        }

        /// <summary>
        /// Only this callback sets isInterstitialReady to true.
        /// </summary>
        private void OnInterstitialVideoAdReady() {
            isInterstitialReady = true;
        }

        private void OnInterstitialVideoAdFailed(int code, string msg) {
            isInterstitialReady = false;
        }

        /// <summary>
        /// The close handler clears readiness, records the display, saves the incremented insTimes,
        /// and then preloads the next interstitial.
        /// </summary>
        private void OnInterstitialVideoAdClose() {
            isInterstitialReady = false;
            interstitialAdDisplayCondition.InterstitialDisplayed();
            SaveData.getInstance().adSaveData.insTimes++;
            SaveData.getInstance().save();
            AlnovikAdSDK.LoadInterstitialVideoAd();
        }

        #region reward video 

        private void OnRewardVideoFailed(int code, string msg)
        {
            isRewardVideoAvaibled = false;
        }

        private void OnRewardVideoSuccess()
        {
            isRewardVideoAvaibled = true;
        }

        /// <summary>
        /// Requests the next reward video as soon as the landing page closes.
        /// </summary>
        private void OnRewardVideoPlayComplete(){
            AlnovikAdSDK.LoadRewardVideoAd();
        }

        private void OnRewardVideoPlayClose(long obj)
        {
            AlnovikAdSDK.LoadRewardVideoAd();
        }

        /// <summary>
        /// Updates the interstitial conditions twice: once through handleAdRewarded, and once
        /// through InterstitialDisplayed. It then saves the incremented rvTimes.
        /// </summary>
        private void OnReward(object[] objects)
        {
            handleAdRewarded(rewardAdId);
            interstitialAdDisplayCondition.InterstitialDisplayed();
            SaveData.getInstance().adSaveData.rvTimes++;
            SaveData.getInstance().save();
        }
        #endregion

    }
}
