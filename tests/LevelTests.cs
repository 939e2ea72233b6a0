using System;
using System.Linq;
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
        public void J6_ChapterRunFromPickToSettleWithAResumedRound()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain();
            var gm = GameManager.Instance;
            var gold = GoldManager.getInstance();
            var chapter = ConfigsManager.getInstance().chapterConfig.getChapter(1);
            int sp = SaveData.getInstance().SP;
            OpenLevelPage().go();
            EngineLoop.RunFor(1);
            Assert.Equal("duel", scenes.Last());
            Assert.Equal(sp - 5, SaveData.getInstance().SP);
            Assert.Contains(gm.map, chapter.map);
            Assert.Contains(gm.weaponR, chapter.weaponAI);
            Assert.Equal(chapter.aiLevel, gm.AiLevel);

            // Round 1: pick a weapon of the loadout the unlocks filled, win, double the gold by
            // video (paid once), next round.
            int picked = Pick();
            Assert.Equal(picked, gm.weaponB);
            Assert.Contains(picked, SaveData.getInstance().duelWeaponList);
            Assert.Equal((1, 1, picked), Archive());
            int g = gold.getGold();
            Hit(true);
            var success = Object.FindObjectOfType<LevelSuccessResultPageCtrl>();
            Assert.Equal(g + chapter.rewardGold, gold.getGold());
            success.doubleGet();
            EngineLoop.Run(30);
            Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD);
            EngineLoop.Run(30);
            Assert.Equal(g + 2 * chapter.rewardGold, gold.getGold());
            Object.FindObjectOfType<GetGoldDialogCtrl>().continueFight();
            EngineLoop.RunFor(1);
            Assert.Equal(2, gm.getRound());

            // Round 2 is interrupted; the level page offers the archive, which resumes round 2
            // with its weapons and no pick.
            picked = Pick();
            var archive = ChapterManager.getInstance().getLevelArchive();
            Assert.Equal((1, 2, picked), Archive());
            SceneManager.LoadScene("Main");
            EngineLoop.RunFor(2);
            gm.weaponB = gm.weaponR = 0; // as after a restart: the weapons come from the archive
            Object.FindObjectOfType<ChapterResumeDialogCtrl>().continueFight();
            EngineLoop.RunFor(2);
            Assert.Equal("duel", scenes.Last());
            Assert.Null(Object.FindObjectOfType<ChapterWeaponPicker>());
            Assert.Equal((2, picked, archive.player2Weapon, archive.map), (gm.getRound(), gm.weaponB, gm.weaponR, gm.map));
            Assert.True(Object.FindObjectOfType<WeaponChoose>().leftWeapons[picked].activeSelf);

            // Lose round 2 and revive by gold: re1 is paid and round 2 is played again.
            gold.addGold(1000);
            g = gold.getGold();
            Hit(false);
            Object.FindObjectOfType<LevelFailedDialogCtrl>().reviveByGold();
            EngineLoop.RunFor(1);
            Assert.Equal(g - ConfigsManager.getInstance().systemConfig.re1, gold.getGold());
            Assert.Equal(2, gm.getRound());
            Pick();
            Hit(true);
            Object.FindObjectOfType<LevelSuccessResultPageCtrl>().continueLevel();
            EngineLoop.RunFor(1);

            // The last round: the chapter reward once, then Settle: chapter 2 is the current one and
            // chapter 1's reward map is unlocked.
            Assert.Equal(chapter.num, gm.getRound());
            Pick();
            Hit(true);
            Object.FindObjectOfType<ChapterRewardDialogCtrl>().getAll();
            EngineLoop.RunFor(1);
            Assert.Equal("Settle", scenes.Last());
            Assert.Single(SaveData.getInstance().levelSaveData.rewardedChapterList);
            Assert.NotNull(Object.FindObjectOfType<ChapterSuccessSettlePageCtrl>());
            Assert.Equal(2, ChapterManager.getInstance().getCurrentChapter().id);
            Assert.True(Map.MapManager.getInstance().isUnlock(chapter.rewardMap));
            Assert.Null(ChapterManager.getInstance().getLevelArchive());
            Assert.Equal(4, SaveData.getInstance().duelSaveData.levelRounds);
            Isolated.NoErrors();
        }

        [Fact]
        public void J6_GivingUpSettlesWithTheBestRoundRecord()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain();
            OpenLevelPage().go();
            EngineLoop.RunFor(1);
            Pick();
            Hit(true);
            // A double whose video fails to show pays nothing, even when a later video completes
            // after the page has gone.
            int gold = GoldManager.getInstance().getGold();
            Host.SceneTable.Ads.RewardFill = false;
            var success = Object.FindObjectOfType<LevelSuccessResultPageCtrl>();
            success.doubleGet();
            EngineLoop.Run(30);
            success.continueLevel();
            EngineLoop.RunFor(1);
            Host.SceneTable.Ads.RewardFill = true;
            Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD);
            EngineLoop.Run(30);
            Assert.Equal(gold, GoldManager.getInstance().getGold());
            Pick();
            Hit(false);
            Object.FindObjectOfType<LevelFailedDialogCtrl>().close();
            EngineLoop.RunFor(1);
            Assert.Equal("Settle", scenes.Last());
            Assert.NotNull(Object.FindObjectOfType<ChapterFailedSettlePageCtrl>());
            Assert.Equal(1, ChapterManager.getInstance().getCurrentChapterMaxPassedLevel());
            Assert.False(ChapterManager.getInstance().isUnlock(1));
            Assert.Null(ChapterManager.getInstance().getLevelArchive());
            Object.FindObjectOfType<ChapterFailedSettlePageCtrl>().back();
            EngineLoop.RunFor(1);
            Assert.Equal("Main", scenes.Last());
            Isolated.NoErrors();
        }

        [Fact]
        public void J6_RevivePricesRiseRe1Re2Re3AndResetWhenTheChapterEnds()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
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
            BootTests.BootIntoMain();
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
            BootTests.BootIntoMain();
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
            BootTests.BootIntoMain();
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

        /// <summary>Picks the first of the three weapons the level picker offers; returns it.</summary>
        static int Pick()
        {
            var picker = Object.FindObjectOfType<ChapterWeaponPicker>();
            EngineLoop.RunFor(2);
            picker.slots[0].btnSelected();
            EngineLoop.RunFor(1);
            return GameManager.Instance.weaponB;
        }

        /// <summary>The level archive as (chapter, round, player 1's weapon).</summary>
        static (int, int, int) Archive()
        {
            var a = ChapterManager.getInstance().getLevelArchive();
            return (a.chapterId, a.level, a.player1Weapon);
        }

        /// <summary>A head hit: player 1's weapon on the AI's head, or the AI's on player 1's; runs to tick 40.</summary>
        static void Hit(bool won)
        {
            var gm = GameManager.Instance;
            var head = GameObject.Find(won ? "Player2/Tete d" : "Player1/Tete").GetComponent<Collider2D>();
            var weapon = GameObject.Find(won ? "Player1/Weapon " + gm.weaponB : "Player2/Weapon " + gm.weaponR).GetComponent<Collider2D>();
            Physics2DContacts.Collide(head, weapon);
            EngineLoop.RunFor(4);
        }

        /// <summary>Opens the failed dialog as GameEndCtrl does, in the current scene.</summary>
        static LevelFailedDialogCtrl Failed(ChapterConfig.Chapter chapter, Action revive, Action giveUp)
        {
            LevelFailedDialogCtrl.show(chapter, 1, revive, giveUp);
            EngineLoop.Run(1);
            return Object.FindObjectOfType<LevelFailedDialogCtrl>();
        }

        /// <summary>Unlocks weapons by video until the level mode opens and opens its page from the router.</summary>
        static LevelPatternPageCtrl OpenLevelPage()
        {
            EconomyTests.UnlockWeaponsByVideo(ConfigsManager.getInstance().systemConfig.levelUnlock);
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
