/*
 * Drives the ranked mode end to end through a booted game: OpenRankPage seeds the saved profile,
 * boots, unlocks enough weapons to open the mode and shows the rank page, and most tests start
 * from it. The tests then either call RankManager directly (gameStart, win, loss, addRankPoint) or
 * play duels by forcing head collisions, and read back points, divisions, the per-battle point
 * list and rewards. The order inside each test matters: buffs are bought before the battle they
 * should change, and rewards are only queued after the win that promotes. Rank points are scaled
 * by a weapon-count multiplier: 1.08 for the 4 weapons of a new profile and 1.14 for the 7 owned
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using Pack;
using Rank;
using UI;
using UI.RankUI;
using UnityEngine;
using UnityEngine.UI;
using Weapon;
using Xunit;

namespace Tests
{
    /// <summary>J7 and J8: ranked sessions, their scoring rules, buffs, division rewards and Dragon Slayer.</summary>
    public class RankTests
    {
        /// <summary>Boots into Main, unlocks weapons by video until the rank mode opens (7 owned) and opens the rank page.</summary>
        static RankManager OpenRankPage(int rankPoint = 0)
        {
            // Guide 3 skips the tutorial, so the boot lands in Main rather than a Guide scene.
            SaveData.getInstance().Guide = 3;
            // Set before BootTests.Boot so the RankManager built during boot starts from these
            // points.
            SaveData.getInstance().rankPoint = rankPoint;
            BootTests.Boot(3);
            // Unlocks up to the configured division-unlock count, which is the 7 owned weapons
            // behind the 1.14 multiplier used below.
            EconomyTests.UnlockWeaponsByVideo(ConfigsManager.getInstance().systemConfig.divisionUnlock);
            MainRouteCtrl.GetMainRouteCtrl().showRankPatternPage();
            // Gives the rank page time to build so FindObjectOfType can find it.
            EngineLoop.Run(30);
            return RankManager.getInstance();
        }

        [Fact]
        public void J8_GloryByVideoDoublesWinPointsAndAegisKeepsPointsOnALoss()
        {
            if (Isolated.Run(this)) return;
            var rank = OpenRankPage();
            var page = Object.FindObjectOfType<RankPage>();
            // Baseline for the final check that exactly two reward videos ran, one for each buff.
            int videos = Host.SceneTable.Ads.RewardVideosShown;
            Assert.True(page.honer[1].activeSelf); // Glory off
            page.btnActiveHoner();
            EngineLoop.Run(2);
            // Watching the video is what grants the buff; the dialog is expected to be gone once
            // the video finishes.
            Object.FindObjectOfType<RankBuffRewardVideo>().btnVideo();
            EngineLoop.RunFor(1.5f);
            Assert.Null(Object.FindObjectOfType<RankBuffRewardVideo>());
            Assert.True(page.honer[0].activeSelf && !page.honer[1].activeSelf); // Glory on
            Assert.False(rank.getRankBuffByType(RankBuffType.KratosGlory).Over());

            // 7 weapons owned: x1.14, Glory: +1. A first win is 20 points: ceil(20 * 2.14) = 43.
            rank.gameStart();
            // The win is scored with Glory active, giving 20 points times (1.14 + 1), about 42.8,
            // rounded up to 43.
            rank.win();
            Assert.Equal(43, rank.getCurrRankPoint());
            Assert.False(rank.getRankBuffByType(RankBuffType.KratosGlory).Over()); // a timed buff lasts its 30 minutes

            // The Aegis (shelter) buff is bought the same way and must be active before the loss
            // below.
            page.btnActiveShelter();
            EngineLoop.Run(2);
            Object.FindObjectOfType<RankBuffRewardVideo>().btnVideo();
            EngineLoop.RunFor(1.5f);
            // With Aegis the loss subtracts nothing and adds no entry, so the point list keeps
            // only the win.
            rank.loss();
            Assert.Equal(43, rank.getCurrRankPoint());
            Assert.Single(rank.GetRankPointInfos());
            Assert.Equal(videos + 2, Host.SceneTable.Ads.RewardVideosShown);
            Isolated.NoErrors();
        }

        [Fact]
        public void J8_DivisionRewardIsQueuedOnPromotionAndClaimedOnce()
        {
            if (Isolated.Run(this)) return;
            // 490 points sits just below division 6, so a single win promotes.
            var rank = OpenRankPage(490);
            Assert.False(rank.canReveiveReward(1));
            rank.gameStart();
            // ceil(20 * 1.14) = 23, giving 513 points.
            rank.win(); // 490 + 23: division 6 queues reward 1 (1 gold key, 400 gold)
            Assert.Equal(6, rank.getCurrRank());
            Assert.True(rank.canReveiveReward(1));

            var ctrl = Object.FindObjectOfType<UI.MainUI.RankPatternPageCtrl>();
            ctrl.openReward();
            EngineLoop.RunFor(1);
            var dialog = Object.FindObjectOfType<DivisionRewardDialogCtrl>();
            Assert.True(dialog.gameObject.activeInHierarchy);
            // Each row has its own receive button; items[0] is expected to be the division 6
            // reward.
            var items = Object.FindObjectsOfType<DivisionRewardItemCtrl>();
            Assert.Equal(6, items.Length); // one row a reward, division icons 1..7
            int gold = Gold.GoldManager.getInstance().getGold();
            int keys = Treasure.TreasureManager.getInstance().getKeysByBoxType(Treasure.BoxType.Gold);
            items[0].receive();
            EngineLoop.RunFor(1);
            Assert.Equal(gold + 400, Gold.GoldManager.getInstance().getGold());
            Assert.Equal(keys + 1, Treasure.TreasureManager.getInstance().getKeysByBoxType(Treasure.BoxType.Gold));
            // A second receive from the row and a direct receiveReward(1) must both leave the gold
            // unchanged, so the reward pays out only once.
            items[0].receive();
            EngineLoop.RunFor(1);
            rank.receiveReward(1);
            Assert.Equal(gold + 400, Gold.GoldManager.getInstance().getGold());
            Assert.True(rank.hasReceivedReward(1));
            Assert.False(rank.canReveiveReward());
            Isolated.NoErrors();
        }

        [Fact]
        public void J7_FiveRankedBattlesScoreInTheRankSceneWhichPaysAndContinues()
        {
            if (Isolated.Run(this)) return;
            var scenes = new List<string>();
            // Records every loaded scene name, so the test can count duel loads and check which
            // scene is current.
            EngineLoop.SceneLoaded += scenes.Add;
            var rank = OpenRankPage(480); // division 5, the last of Bronze
            var loadout = DuelWeaponManager.getInstance().getDuelWeapons(); // filled at the fifth weapon
            Assert.Equal(5, loadout.Count);
            int sp = SaveData.getInstance().SP;
            // Starting a ranked run charges 5 SP and loads the duel scene with a rank loadout
            // opponent.
            Object.FindObjectOfType<RankPage>().btnGo();
            EngineLoop.RunFor(1.5f);
            var gm = GameManager.Instance;
            Assert.Equal("duel", scenes.Last());
            Assert.Equal(sp - 5, SaveData.getInstance().SP);
            // backPageType makes the end of the run return to the rank pattern page.
            Assert.Equal(GameManager.PageType.RANK_PATTERN_PAGE, gm.backPageType);
            Assert.Contains(gm.weaponB, loadout);

            foreach (bool win in new[] { true, true, false, true, false })
            {
                // A win is the player's weapon touching Player2's head, and a loss is Player2's
                // weapon touching Player1's head; each result is followed by 5 seconds for the
                // next battle or the result scene.
                if (win) Physics2DContacts.Collide(Part("Player2/Tete d"), Part("Player1/Weapon " + gm.weaponB));
                else Physics2DContacts.Collide(Part("Player1/Tete"), Part("Player2/Weapon " + gm.weaponR));
                EngineLoop.RunFor(5);
            }
            Assert.Equal("Rank", scenes.Last());
            Assert.Equal(5, scenes.Count(s => s == "duel"));
            // x1.14 for 7 weapons: +23, +ceil(25 * 1.14) = 29, -20, +23, -20; 503 is division 6 (Silver).
            Assert.Equal(new[] { 23, 29, -20, 23, -20 }, rank.GetRankPointInfos().Select(i => i.rankPoint));
            // 480 + 23 + 29 - 20 + 23 - 20 = 515.
            Assert.Equal(515, rank.getCurrRankPoint());
            Assert.Equal(6, rank.getCurrRank());
            Assert.True(rank.canReveiveReward(1));
            var result = Object.FindObjectOfType<ResultPage>();
            Assert.Equal("SuccessResultPage(Clone)", result.name);
            // The result shows the run total: 23 + 29 - 20 + 23 - 20 = 35.
            Assert.Equal("+35", result.transform.Find("RankInfo/Rank Bar/ScorePanel/DivisionScore/Score").GetComponent<Text>().text);
            result.showScoreDetail(); // lines: first win *2, double win, first defeat *2
            EngineLoop.Run(2);
            // Counts only the description rows, inactive ones included, so each scoring line of
            // the detail dialog is counted once.
            Assert.Equal(3, Object.FindObjectOfType<ScoreDetailDialogCtrl>().GetComponentsInChildren<Transform>(true).Count(t => t.name == "Desc"));

            // 3 wins at Silver's 30 gold, doubled by the video, paid once.
            int gold = Gold.GoldManager.getInstance().getGold();
            Object.FindObjectOfType<UI.Dialog.SummaryRewardDialogCtrl>().getAll();
            EngineLoop.RunFor(1);
            // The reward video is what doubles the summary payout: 3 wins times 30 gold times 2 is
            // 180.
            Ad.AdManagerAlnovik.getInstance().showRewardVideo(Ad.AdConfig.AD_ID_REWARD);
            EngineLoop.RunFor(1);
            Assert.Equal(gold + 180, Gold.GoldManager.getInstance().getGold());
            Object.FindObjectOfType<GetGoldDialogCtrl>().continueFight();
            // Waits long enough for the promotion animation layer to appear after the gold dialog
            // closes.
            EngineLoop.RunFor(11);
            Assert.NotNull(Object.FindObjectOfType<RankUpperLayer>()); // Bronze to Silver

            // Continuing charges another 5 SP and resets the session: round 1, battle index 0 and
            // an empty point list.
            result.continueDuel();
            EngineLoop.RunFor(1);
            Assert.Equal("duel", scenes.Last());
            Assert.Equal(sp - 10, SaveData.getInstance().SP);
            Assert.Equal(1, gm.getRound());
            Assert.Equal(0, rank.getBattleIndex());
            Assert.Empty(rank.GetRankPointInfos());
            Isolated.NoErrors();
        }

        [Fact]
        public void J7_RankSceneTopBarHomeReturnsToMain()
        {
            if (Isolated.Run(this)) return;
            // Five straight losses leave the player at 0 points; this test only checks that Home
            // leads back to Main.
            OpenRankPage();
            Object.FindObjectOfType<RankPage>().btnGo();
            EngineLoop.RunFor(1.5f);
            for (int battle = 0; battle < 5; battle++)
            {
                Physics2DContacts.Collide(Part("Player1/Tete"), Part("Player2/Weapon " + GameManager.Instance.weaponR));
                EngineLoop.RunFor(5);
            }
            Assert.Equal("Rank", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Object.FindObjectOfType<TopToolbarCtrl>().btnHome();
            EngineLoop.RunFor(1);
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Isolated.NoErrors();
        }

        /// <summary>
        /// Finds a body part by hierarchy path; the object must exist, or the GetComponent call
        /// throws.
        /// </summary>
        static Collider2D Part(string path)
        {
            return GameObject.Find(path).GetComponent<Collider2D>();
        }

        [Fact]
        public void J7_PointsFollowWinStreaksLossStreaksProtectionAndDivisions()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            // Boots without OpenRankPage, so only the new profile's 4 weapons count and the
            // multiplier is 1.08.
            SaveData.getInstance().rankPoint = 110; // division 2 of Bronze, no protection
            BootTests.Boot(3);
            var rank = RankManager.getInstance();
            Assert.Equal(2, rank.getCurrRank());
            rank.gameStart();
            rank.loss(); // -20
            Assert.Equal(90, rank.getCurrRankPoint());
            Assert.Equal(1, rank.getCurrRank());
            rank.loss(); // -25 kept back: division 1 protects its points
            Assert.Equal(90, rank.getCurrRankPoint());
            rank.win(); // a loss ends the streak: 20 again, x1.08 for the 4 weapons a new profile owns
            Assert.Equal(112, rank.getCurrRankPoint());
            Assert.Equal(2, rank.getCurrRank());
            // A second straight win starts from a base of 25 instead of 20.
            rank.win(); // streak of 2: ceil(25 * 1.08f), 28 in float
            Assert.Equal(140, rank.getCurrRankPoint());
            // Five entries for four results: the protected loss records -25 and then a Protect
            // entry of +25 that cancels it.
            Assert.Equal(new[] { -20, -25, 25, 22, 28 }, rank.GetRankPointInfos().Select(i => i.rankPoint));
            Assert.Equal(RankPointType.Protect, rank.GetRankPointInfos()[2].rpt);
            // The session's total is the sum of its entries: -20 - 25 + 25 + 22 + 28 = 30.
            Assert.Equal(30, rank.ballteEndScore());
            Assert.Equal(12, rank.getRankAddRate()); // ceil(5 / 45 * 100)
            Assert.False(rank.isBattleWin());
            Assert.False(rank.canReveiveReward());
            Isolated.NoErrors();
        }

        [Fact]
        public void J7_PointsStopAtTheLastDivisionsMaxAndANewStartKeepsTheLastDivision()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            // 3480 is 20 below the cap, so a 1.08-scaled win of about 22 is cut to 3500.
            SaveData.getInstance().rankPoint = 3480;
            BootTests.Boot(3);
            var rank = RankManager.getInstance();
            rank.gameStart();
            rank.win();
            Assert.Equal(3500, rank.getCurrRankPoint());
            Assert.Equal(35, rank.getCurrRank());
            // The next start: a new RankManager reads the capped points from the saved profile.
            typeof(RankManager).GetField("rankManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // Confirms the capped value was written to storage and not just kept in memory.
            Assert.Equal(3500, SaveData.createSaveData().rankPoint);
            Assert.Equal(35, RankManager.getInstance().getCurrRank());
            Assert.True(RankManager.getInstance().canUnlockDragonSlayer());
            Isolated.NoErrors();
        }

        [Fact]
        public void J7_RankedWeaponBoardCountsTheTickedWeaponsUpToTheLimit()
        {
            if (Isolated.Run(this)) return;
            OpenRankPage();
            var loadout = DuelWeaponManager.getInstance().getDuelWeapons();
            // Picks an owned weapon that is not in the ranked loadout, so ticking it would make a
            // sixth weapon.
            int spare = WeaponManager.getInstance().getUnlockedWeapoinList().First(id => !loadout.Contains(id));
            // Each duel type has its own pack board; only the one for ranked duels is used here.
            var pack = Object.FindObjectsOfType<WeaponAndSkinPack>().Single(p => p.duelType == Duel.DuelType.Rank);
            pack.pickers[0].isOn = true;
            EngineLoop.Run(10);
            var view = pack.weaponPacks[0];
            // Looks up the toggle for a weapon id each time it is called, so it reads the view's
            // current state.
            Toggle Tick(int id) => view.GetComponentsInChildren<PackItem>(true).Single(i => i.index == id).GetComponent<Toggle>();
            Assert.All(loadout, id => Assert.True(Tick(id).isOn));
            // Turning on a tick while 5 are already on is undone straight away, so the toggle
            // reads back off.
            Tick(spare).isOn = true; // a sixth weapon is refused
            Assert.False(Tick(spare).isOn);
            Tick(loadout[0]).isOn = false;
            Tick(spare).isOn = true;
            Assert.True(Tick(spare).isOn);
            view.saveRankSelectedWeapon();
            // The comparison ignores order: the saved loadout is the first weapon dropped and the
            // spare added.
            Assert.Equal(loadout.Skip(1).Append(spare).OrderBy(i => i), DuelWeaponManager.getInstance().getDuelWeapons().OrderBy(i => i));
            EngineLoop.RunFor(1);
            Assert.False(pack.closeBtn.activeSelf || pack.pickers[0].isOn); // the save closed the board
            Isolated.NoErrors();
        }

        [Fact]
        public void J8_DragonSlayerPromptGrantsWeapon31OnlyAtRankLevel7()
        {
            if (Isolated.Run(this)) return;
            var rank = OpenRankPage();
            var prompt = Object.FindObjectOfType<DragonSlayerUnlock>();
            // Below rank level 7 the claim button is not interactable, but it can still be called
            // from code.
            Assert.False(prompt.button.interactable);
            prompt.btnGet();
            EngineLoop.Run(2);
            Assert.True(WeaponManager.getInstance().isLocked(31));
            // Calling it anyway leaves weapon 31 locked and records that the prompt was shown.
            Assert.Equal(1, SaveData.getInstance().DragonSlayerShow);

            // Shown once below level 7.
            MainRouteCtrl.GetMainRouteCtrl().showRankPatternPage();
            EngineLoop.Run(2);
            Assert.Null(Object.FindObjectOfType<DragonSlayerUnlock>());

            rank.addRankPoint(2700); // ceil(2700 * 1.14) = 3078: Challenger, level 7
            Assert.Equal(7, rank.getRankLevel());
            MainRouteCtrl.GetMainRouteCtrl().showRankPatternPage();
            EngineLoop.Run(2);
            prompt = Object.FindObjectOfType<DragonSlayerUnlock>();
            Assert.True(prompt.button.interactable);
            prompt.btnGet();
            EngineLoop.Run(2);
            Assert.False(WeaponManager.getInstance().isLocked(31));
            // After weapon 31 is claimed, the prompt does not come back.
            MainRouteCtrl.GetMainRouteCtrl().showRankPatternPage();
            EngineLoop.Run(2);
            Assert.Null(Object.FindObjectOfType<DragonSlayerUnlock>());
            Isolated.NoErrors();
        }
    }
}
