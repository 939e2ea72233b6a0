/*
 * Tests the home page after the tutorial is done. It checks the version label, the level and rank
 * lock icons, the privacy and notice dialogs and their PlayerPrefs flags, and the hidden shop
 * button. It then opens each of the four pages through MainRouteCtrl and returns home with that
 * page's own top bar. The weapon effect hides while a page is open and shows again on home.
 * Private fields are read through the Field helper.
 */
using System.Linq;
using UI;
using UI.Dialog;
using UI.MainUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>J3: the home page on a profile that has done the tutorial.</summary>
    public class HomePageTests
    {
        [Fact]
        public void J3_HomePageShowsVersionLocksPrivacyNoticeAndOpensEachPage()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            PlayerPrefs.SetString("notice.text", "Maintenance tonight");
            // A notice flagged as new makes the notice board show once on boot.
            PlayerPrefs.SetInt("notice.new", 1);
            BootTests.Boot(3);

            var home = Object.FindObjectOfType<HomePageCtrl>();
            Assert.Equal("v" + Global.VER_NAME, home.transform.Find("Version").GetComponent<Text>().text);
            Assert.Equal(!Level.ChapterManager.getInstance().isOpened(), home.transform.Find("ButtonGroup/LevelButton/Lock").gameObject.activeSelf);
            Assert.Equal(!Rank.RankManager.getInstance().isOpened(), home.transform.Find("ButtonGroup/RankButton/Lock").gameObject.activeSelf);
            // A new profile owns too few weapons for the rank mode, so its lock shows.
            Assert.True(home.transform.Find("ButtonGroup/RankButton/Lock").gameObject.activeSelf);
            // Owning divisionUnlock weapons opens the rank mode, and its lock icon follows.
            EconomyTests.UnlockWeaponsByVideo(ConfigsManager.getInstance().systemConfig.divisionUnlock);
            Assert.False(home.transform.Find("ButtonGroup/RankButton/Lock").gameObject.activeSelf);
            Assert.NotNull(Object.FindObjectOfType<PrivacyDialogCtrl>());
            Assert.NotNull(Object.FindObjectOfType<NoticeBoardCtrl>());
            // Showing the notice clears its new flag, and the privacy dialog records that it was
            // shown.
            Assert.Equal(0, PlayerPrefs.GetInt("notice.new"));
            Assert.Equal(1, PlayerPrefs.GetInt("privacy_show"));

            Assert.False(Field(home, "shopBtn").activeSelf); // Global.IAP_ENABLE is off

            var router = MainRouteCtrl.GetMainRouteCtrl();
            var weaponEff = Field(home, "weaponEff");
            // The order matches router.pages 0..3.
            System.Action[] opens = { router.showFunPatternPage, router.showLevelPatternPage, router.showRankPatternPage, router.showTreasurePage };
            for (int i = 0; i < opens.Length; i++)
            {
                opens[i]();
                // Thirty frames let the page transition finish before its state is checked.
                EngineLoop.Run(30);
                Assert.True(router.pages[i].activeSelf, "page " + i);
                Assert.False(weaponEff.activeSelf);
                router.pages[i].GetComponentInChildren<TopToolbarCtrl>().btnHome(); // the page's own top bar
                EngineLoop.Run(30);
                Assert.False(router.pages[i].activeSelf);
                Assert.True(weaponEff.activeSelf);
            }
            Isolated.NoErrors();
        }

        /// <summary>
        /// Reads a private GameObject field by name; a missing name leaves GetField null and the
        /// call throws.
        /// </summary>
        static GameObject Field(HomePageCtrl home, string name)
        {
            return (GameObject)typeof(HomePageCtrl).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(home);
        }
    }
}
