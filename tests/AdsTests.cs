using System;
using System.Diagnostics;
using GameServerStub;
using Host;
using UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>J20: interstitials and rewarded videos through the game's ad manager and the SDK stand-in.</summary>
    public class AdsTests
    {
        [Fact]
        public void J20_InterstitialsObeyTheRemoteCooldownAndBanAdsAndARewardPaysItsDialogOnce()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            using var server = new SdkServer("{\"adCd\":2,\"showComment\":false}", "{\"notice\":\"\"}").Start();
            Environment.SetEnvironmentVariable("STICKMAN_SERVER", server.Url);
            try
            {
                BootTests.Boot(3);
                var clock = Stopwatch.StartNew();
                while (Config.WaterConfig.getInstance().config.adCd != 2 && clock.ElapsedMilliseconds < 10000) EngineLoop.Step();
                // Remote adCd 2: 2 s cooldowns, shown at the third chance (opening the page is the first).
                // The pattern switch calls the same rule as a round start (GameBegin), whose duel scene is not used here.
                MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
                EngineLoop.Run(30);
                var picker = Object.FindObjectOfType<FunPatternPickerCtrl>();
                picker.changePattern();
                Assert.Equal(0, SceneTable.Ads.InterstitialsShown);
                picker.changePattern();
                Assert.Equal(1, SceneTable.Ads.InterstitialsShown);
                picker.changePattern();
                picker.changePattern();
                Assert.Equal(1, SceneTable.Ads.InterstitialsShown); // within the cooldown
                EngineLoop.RunFor(2.5f);
                SaveData.getInstance().banAds = true;
                picker.changePattern();
                Assert.Equal(1, SceneTable.Ads.InterstitialsShown);
                SaveData.getInstance().banAds = false;
                picker.changePattern();
                Assert.Equal(2, SceneTable.Ads.InterstitialsShown);

                // Each video pays the stamina dialog that asked for it, once; a closed dialog is not paid again.
                int sp = SaveData.getInstance().SP;
                for (int video = 1; video <= 2; video++)
                {
                    SpBuyLayer.showSpBuyLayer();
                    EngineLoop.Run(2);
                    Object.FindObjectOfType<SpBuyLayer>().btnBuy();
                    EngineLoop.Run(30);
                    Assert.Equal(video, SceneTable.Ads.RewardVideosShown);
                    Assert.Equal(sp + 20 * video, SaveData.getInstance().SP);
                    Assert.Null(Object.FindObjectOfType<SpBuyLayer>());
                }
                Isolated.NoErrors();
            }
            finally
            {
                Environment.SetEnvironmentVariable("STICKMAN_SERVER", null);
            }
        }
    }
}
