/*
 * Offers the same calls as the SDK-backed manager without loading any ads. Every query reports
 * ready, and the banner and interstitial calls do nothing.
 */
using UnityEngine;
using Common;

namespace Ad {
    public class AdManagerEditor {

        private static AdManagerEditor adManagerEditor = new AdManagerEditor();
        public event adRewardedEventHandler onAdRewarded;
        public delegate void adRewardedEventHandler(object sender, AdRewardEventArgs e);


        public static AdManagerEditor getInstance() {
            return adManagerEditor;
        }

        public void init()
        {
        }

        public void EnterAdScenario(string scene) {}
        
        public void handleConfigChanged(object sender, Config.ConfigChangedEventArgs e){
            
        }

        public void showBanner() {

        }

        public bool IsRewardVideoLoaded()
        {
            return true;
        }

        public bool IsInterstitialLoaded()
        { 
            return true;
        }

        /// <summary>
        /// Raises the reward synchronously on the caller's thread. rvTimes is counted and saved
        /// only when at least one handler is subscribed. It returns true either way.
        /// </summary>
        public bool showRewardVideo(string adId)
        {
            if (onAdRewarded != null)
            {
                SaveData.getInstance().adSaveData.rvTimes++;
                SaveData.getInstance().save();
                onAdRewarded(this, new AdRewardEventArgs(adId));
            }
            return true;
        }

        public void showFullScreenVideo(string adId)
        {
        }

        public bool isLoaded(string adId)
        {
            return true;
        }

        public void loadAllAds()
        {
        }
    }
}
