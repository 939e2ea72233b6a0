using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>J1: Init -> Menu -> Guide1 on a new profile, Main once the tutorial is done.</summary>
    public class BootTests
    {
        /// <summary>Registers the host's scene table, loads Init and runs the given game seconds; returns the scenes loaded.</summary>
        public static List<string> Boot(float seconds)
        {
            var scenes = new List<string>();
            SceneTable.Register();
            EngineLoop.SceneLoaded += scenes.Add;
            SceneManager.LoadScene("Init");
            EngineLoop.RunFor(seconds);
            return scenes;
        }

        /// <summary>Boots a profile that has done the tutorial, so it lands in Main; returns the scenes loaded.</summary>
        public static List<string> BootIntoMain()
        {
            SaveData.getInstance().Guide = 3;
            return Boot(3);
        }

        [Fact]
        public void J1_NewProfileBootsIntoTheTutorialAndSendsFirstOpenOnce()
        {
            if (Isolated.Run(this)) return;
            Assert.Equal(new[] { "Init", "Menu", "Guide1" }, Boot(3));
            Assert.NotNull(GameManager.Instance);
            Assert.NotNull(ConfigsManager.getInstance().weaponConfig);
            Assert.Single(Umeng.Analytics.Snapshot(), r => r.Id == "60001");
            Assert.Equal(1, PlayerPrefs.GetInt("first_open"));
            Isolated.NoErrors();
        }

        [Fact]
        public void J1_ASaveMadeBeforeTheRegionChangesStillLoads()
        {
            if (Isolated.Run(this)) return;
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Saved where times read "HH.mm.ss", then the next start under "HH:mm:ss".
                CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
                Assert.Equal("Guide1", Boot(3).Last());
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                var restart = SaveData.createSaveData();
                Assert.InRange((DateTime.Now - restart.LastTimeSP).TotalSeconds, 0, 10);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Isolated.NoErrors();
        }

        [Fact]
        public void J1_ProfileWithTheTutorialDoneBootsIntoMain()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            PlayerPrefs.SetInt("first_open", 1);
            Assert.Equal(new[] { "Init", "Menu", "Main" }, Boot(3));
            Assert.DoesNotContain(Umeng.Analytics.Snapshot(), r => r.Id == "60001");
            Isolated.NoErrors();
        }
    }
}
