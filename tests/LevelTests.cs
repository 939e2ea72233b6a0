using System;
using Duel;
using Gold;
using Level;
using UI;
using UI.LevelUI;
using UI.MainUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>J6: level mode, from the chapter page through the rounds to Settle.</summary>
    public class LevelTests
    {
        [Fact]
        public void J6_RevivePricesRiseRe1Re2Re3AndResetWhenTheChapterEnds()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            BootTests.Boot(3);
            var sys = ConfigsManager.getInstance().systemConfig;
            var chapter = ConfigsManager.getInstance().chapterConfig.getChapter(1);
            var gold = GoldManager.getInstance();
            gold.addGold(2000);
            int revived = 0, given = 0;
            foreach (int price in new[] { sys.re1, sys.re2, sys.re3, sys.re3 })
            {
                int before = gold.getGold();
                var dialog = Failed(chapter, () => revived++, () => given++);
                dialog.reviveByGold();
                EngineLoop.Run(30);
                Assert.Equal(before - price, gold.getGold());
                Assert.True(dialog == null);
                Assert.Equal(1f, Time.timeScale);
            }
            Assert.Equal(4, revived);

            // Short of gold: nothing is spent and the dialog stays; giving up closes it.
            gold.minusGold(gold.getGold() - sys.re3 + 1);
            var poor = Failed(chapter, () => revived++, () => given++);
            poor.reviveByGold();
            EngineLoop.Run(30);
            Assert.Equal(sys.re3 - 1, gold.getGold());
            Assert.True(poor != null);
            poor.close();
            EngineLoop.Run(2);
            Assert.Equal((4, 1), (revived, given));

            ChapterManager.getInstance().endChapter();
            Failed(chapter, null, null).reviveByGold();
            EngineLoop.Run(30);
            Assert.Equal(sys.re3 - 1 - sys.re1, gold.getGold());
            Isolated.NoErrors();
        }

        [Fact]
        public void J6_ChaptersUnlockInOrderWithTheirMapsAndTheLastStaysCurrent()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            BootTests.Boot(3);
            var chapters = ChapterManager.getInstance();
            Assert.Equal(1, chapters.getCurrentChapter().id);

            // A chapter past the current one is locked: no SP is spent.
            var picker = OpenLevelPage().transform.Find("Chapter/ChapterPicker").GetComponent<ChapterPickerCtrl>();
            int sp = SaveData.getInstance().SP;
            picker.nextChapter();
            Object.FindObjectOfType<LevelPatternPageCtrl>().go();
            Assert.Equal(sp, SaveData.getInstance().SP);

            // Clearing chapter 1 unlocks it and its map; chapter 2 becomes the current one.
            picker.preChapter();
            Assert.False(Map.MapManager.getInstance().isUnlock(6));
            Settle(true);
            Assert.True(chapters.isUnlock(1));
            Assert.True(Map.MapManager.getInstance().isUnlock(6));
            Assert.False(Map.MapManager.getInstance().isUnlock(7));
            Assert.Equal(2, chapters.getCurrentChapter().id);
            Continue();
            Assert.Equal(2, SaveData.getInstance().settingSaveData.levelDuelData.chapterId);

            // Past the last chapter the current chapter stays the last one.
            int last = chapters.getChapterCount() - 1;
            for (int id = 2; id < last; id++) chapters.unlock(id);
            picker = Object.FindObjectOfType<ChapterPickerCtrl>();
            picker.preChapter();
            picker.preChapter();
            Settle(true);
            Assert.True(chapters.isUnlock(last));
            Assert.Equal(last, chapters.getCurrentChapter().id);
            Continue();
            Assert.Equal(last, SaveData.getInstance().settingSaveData.levelDuelData.chapterId);
            Isolated.NoErrors();
        }

        [Fact]
        public void J6_ChapterRewardByVideoIsClaimedOnce()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            BootTests.Boot(3);
            var chapter = ConfigsManager.getInstance().chapterConfig.getChapter(1);
            var gold = GoldManager.getInstance();
            int before = gold.getGold(), closed = 0;
            Assert.True(Weapon.WeaponManager.getInstance().isLocked(chapter.rewardWeapon));
            ChapterRewardDialogCtrl.show(1, () => closed++);
            EngineLoop.Run(1);
            Object.FindObjectOfType<ChapterRewardDialogCtrl>().getAll();
            EngineLoop.Run(30);
            // acceptReward pays the gold, the extra gold and the weapon; the dialog adds the gold again.
            Assert.Equal(before + 2 * chapter.rewardGold + chapter.rewardGoldEx, gold.getGold());
            Assert.False(Weapon.WeaponManager.getInstance().isLocked(chapter.rewardWeapon));
            Assert.True(ChapterManager.getInstance().hasAcceptedReward(1));
            Assert.Equal(1, closed);
            Assert.Null(Object.FindObjectOfType<ChapterRewardDialogCtrl>());
            // A later video from another screen pays the chapter nothing more.
            Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD);
            EngineLoop.Run(30);
            Assert.Equal(before + 2 * chapter.rewardGold + chapter.rewardGoldEx, gold.getGold());
            Assert.Single(SaveData.getInstance().levelSaveData.rewardedChapterList);
            Isolated.NoErrors();
        }

        [Fact]
        public void J6_ResumeDialogOpensOnlyForAnArchivedRunAndRestartDropsIt()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            BootTests.Boot(3);
            OpenLevelPage();
            EngineLoop.RunFor(1);
            Assert.Null(Object.FindObjectOfType<ChapterResumeDialogCtrl>());

            ChapterManager.getInstance().saveLevelArchive(new LevelSaveData.LevelArchive { chapterId = 1, level = 2 });
            ChapterManager.getInstance().revive();
            OpenLevelPage();
            EngineLoop.RunFor(1);
            Object.FindObjectOfType<ChapterResumeDialogCtrl>().restart();
            EngineLoop.Run(30);
            Assert.Null(Object.FindObjectOfType<ChapterResumeDialogCtrl>());
            Assert.Null(ChapterManager.getInstance().getLevelArchive());
            Assert.Equal(1, ChapterManager.getInstance().getCurrentLevelRevivedCount());
            Isolated.NoErrors();
        }

        /// <summary>Opens the failed dialog as GameEndCtrl does, in the current scene.</summary>
        static LevelFailedDialogCtrl Failed(ChapterConfig.Chapter chapter, Action revive, Action giveUp)
        {
            LevelFailedDialogCtrl.show(chapter, 1, revive, giveUp);
            EngineLoop.Run(1);
            return Object.FindObjectOfType<LevelFailedDialogCtrl>();
        }

        /// <summary>Owns the weapons that open the level mode and opens its page from the router.</summary>
        static LevelPatternPageCtrl OpenLevelPage()
        {
            for (int id = 1; id <= ConfigsManager.getInstance().systemConfig.levelUnlock; id++)
                Weapon.WeaponManager.getInstance().unlock(id);
            MainRouteCtrl.GetMainRouteCtrl().showLevelPatternPage();
            EngineLoop.Run(30);
            return Object.FindObjectOfType<LevelPatternPageCtrl>();
        }

        /// <summary>Loads Settle after a level duel on the level page's chapter, won or lost.</summary>
        static void Settle(bool won)
        {
            GameManager.Instance.isLeftWin = won;
            SceneManager.LoadScene("Settle");
            EngineLoop.Run(60);
        }

        /// <summary>The success page's continue: back to Main's level page.</summary>
        static void Continue()
        {
            Object.FindObjectOfType<ChapterSuccessSettlePageCtrl>().continueFight();
            EngineLoop.Run(60);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.True(Object.FindObjectOfType<LevelPatternPageCtrl>().gameObject.activeSelf);
        }
    }
}
