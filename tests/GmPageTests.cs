/*
 * Tests the GM page in Main. Debug mode comes on only when the Main scene holds an object tagged
 * "Debug"; the GM button then unlocks all weapons, skins, chapters and maps, and the rank point
 * button writes the entered value into the profile. Both facts finish the tutorial (Guide 3) and
 * store weapons 1..10 in PlayerPrefs before BootTests.Boot(3), so only the tagged object differs
 * between them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>J22: the GM page (DebugCtrl in Main) on a developer's scene with a "Debug"-tagged object.</summary>
    public class GmPageTests
    {
        [Fact]
        public void J22_DebugObjectAndTenWeaponsTurnGmOnWhichUnlocksEverythingAndSetsRankPoints()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            PlayerPrefs.SetString("player.weapons", "1,2,3,4,5,6,7,8,9,10");
            // The handler adds the tagged object each time Main loads, so it is in place before
            // the debug check.
            EngineLoop.SceneLoaded += name => { if (name == "Main") new GameObject("Debug").tag = "Debug"; };
            BootTests.Boot(3);
            Assert.True(DebugManager.getInstance().isDebugMode());

            var gm = Object.FindObjectOfType<DebugCtrl>();
            gm.btnGM();
            Assert.All(Enumerable.Range(1, 33), i => Assert.False(Weapon.WeaponManager.getInstance().isLocked(i), "weapon " + i));
            Assert.All(Enumerable.Range(0, 35), i => Assert.True(Skin.SkinManager.getInstance().checkSkinIsUnlock(i), "skin " + i));
            Assert.All(Enumerable.Range(1, 29), i => Assert.True(Level.ChapterManager.getInstance().isUnlock(i), "chapter " + i));
            // The current chapter reads 30 once chapters 1..29 are unlocked.
            Assert.Equal(30, Level.ChapterManager.getInstance().getCurrentChapter().id);
            Assert.All(Enumerable.Range(1, 31), i => Assert.True(Map.MapManager.getInstance().isUnlock(i), "map " + i));

            gm.input.text = "1234";
            gm.btnSetRankPoint();
            Assert.Equal(1234, SaveData.getInstance().rankPoint);
            // Setting the points closes the page.
            Assert.False(gm.page.activeSelf);
            gm.input.text = "0";
            gm.btnSetRankPoint();
            // A second set with "0" leaves the stored profile JSON at 1234.
            Assert.Equal(1234, JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("SaveData")).rankPoint);
            Isolated.NoErrors();
        }

        [Fact]
        public void J22_WithoutTheDebugObjectGmModeStaysOff()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            PlayerPrefs.SetString("player.weapons", "1,2,3,4,5,6,7,8,9,10");
            BootTests.Boot(3);
            Assert.False(DebugManager.getInstance().isDebugMode());
            Object.FindObjectOfType<DebugCtrl>().btnGM();
            // Pressing the GM button does not turn debug mode on by itself.
            Assert.False(DebugManager.getInstance().isDebugMode());
            Isolated.NoErrors();
        }
    }
}
