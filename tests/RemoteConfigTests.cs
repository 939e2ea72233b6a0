/*
 * Boots against an HTTP server started in the test and checks that the remote config and the
 * notice are both stored: the comment flag, the ad cooldown value and the notice text with its
 * new-notice mark.
 */
using System;
using System.Diagnostics;
using GameServerStub;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>J19: the remote config and the notice, fetched from the server stand-in.</summary>
    public class RemoteConfigTests
    {
        [Fact]
        public void J19_RemoteConfigSetsTheCommentFlagAndANewNoticeIsStored()
        {
            if (Isolated.Run(this)) return;
            using var server = new SdkServer("{\"adCd\":30,\"showComment\":true}", "{\"notice\":\"Maintenance tonight\"}").Start();
            Environment.SetEnvironmentVariable("STICKMAN_SERVER", server.Url);
            try
            {
                BootTests.Boot(3);
                var clock = Stopwatch.StartNew();
                // Waits for both answers, since they can arrive in either order, and gives up
                // after 10 seconds.
                while ((!GameManager.Instance.showComment || PlayerPrefs.GetInt("notice.new") == 0) && clock.ElapsedMilliseconds < 10000)
                    EngineLoop.Step();
                Assert.True(GameManager.Instance.showComment);
                Assert.Equal(30, Config.WaterConfig.getInstance().config.adCd);
                // The notice text is kept in PlayerPrefs as well as flagged as new.
                Assert.Equal("Maintenance tonight", PlayerPrefs.GetString("notice.text"));
                Assert.Equal(1, PlayerPrefs.GetInt("notice.new"));
                Isolated.NoErrors();
            }
            finally
            {
                Environment.SetEnvironmentVariable("STICKMAN_SERVER", null);
            }
        }
    }
}
