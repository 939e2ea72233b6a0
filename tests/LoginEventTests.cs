using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Activity;
using Gold;
using Host;
using Player;
using Treasure;
using UI;
using UI.MainUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>J15 NeZha missions and J16 Card Master, the two login events on the home page.</summary>
    public class LoginEventTests
    {
        [Fact]
        public void J15_NeZhaEntryOpensDayTabsWhereMissionsUnlockCompleteAndPay()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain(); // login day 1: group 1 unlocks and its login mission completes
            var nezha = NeZhaActivityManager.getInstance();
            var entry = Object.FindObjectOfType<NeZhaExtranceCtrl>();
            Assert.True(entry.gameObject.activeSelf);
            Assert.True(Field<GameObject>(entry, "redPoint").activeSelf);

            var page = OpenPage();
            Assert.True(Field<Toggle>(Tab(page, 1), "toggle").isOn);
            Assert.Equal(new[] { 1 }, ShownDays(page));
            int gold = GoldManager.getInstance().getGold();
            var login = Card(Tab(page, 1), 11);
            login.receive();
            EngineLoop.Run(30);
            Assert.Equal(gold + 100, GoldManager.getInstance().getGold());
            Assert.NotNull(Object.FindObjectOfType<GetItemDialogCtrl>());
            Assert.False(Field<Transform>(login, "tfReceiveBtn").GetComponent<Button>().interactable);

            // Day 2 unlocks early by a rewarded video; a tap on a day tab shows that day's cards alone.
            Tab(page, 2).unlockMissionGroup();
            EngineLoop.Run(30);
            Assert.Equal(1, SceneTable.Ads.RewardVideosShown);
            Assert.True(nezha.isUnlockMissionGroup(2));
            Assert.False(nezha.isUnlockMissionGroup(3));
            Field<Toggle>(Tab(page, 2), "toggle").isOn = true;
            Assert.Equal(new[] { 2 }, ShownDays(page));
            Field<Toggle>(Tab(page, 1), "toggle").isOn = true;
            Assert.Equal(new[] { 1 }, ShownDays(page));
            Field<Toggle>(Tab(page, 2), "toggle").isOn = true;
            page.back();
            EngineLoop.Run(30);
            Assert.Equal(new[] { 1 }, ShownDays(OpenPage())); // reopened on today's day alone
            Assert.Equal(2 / 21f, Progress(page).normalizedValue); // missions 11 and 21 of 21

            // Mission 12's Go leads to the fun page; its duel's three rounds complete it, each reloading the next.
            Assert.False(nezha.canReceiveReward(Mission.MissionManager.getInstance().get(12)));
            Card(Tab(page, 1), 12).go();
            EngineLoop.Run(30);
            FunDuel(scenes, 3);
            Assert.True(nezha.canReceiveReward(Mission.MissionManager.getInstance().get(12)));

            // The page reopened in the new Main shows the duel's mission; it and the first milestone pay.
            page = OpenPage();
            Assert.Equal(3 / 21f, Progress(page).normalizedValue);
            gold = GoldManager.getInstance().getGold();
            Card(Tab(page, 1), 12).receive();
            EngineLoop.Run(30);
            Object.FindObjectOfType<GetItemDialogCtrl>().accept();
            EngineLoop.Run(30);
            page.GetComponentsInChildren<RewardPointCtrl>(true)[0].acceptReward();
            EngineLoop.Run(30);
            Object.FindObjectOfType<GetItemDialogCtrl>().accept();
            EngineLoop.Run(30);
            Assert.Equal(gold + 100 + 300, GoldManager.getInstance().getGold());

            // Mission 13's Go leads to the fun page, where two weapons unlock by their videos, the
            // sixth completing it.
            Card(Tab(page, 1), 13).go();
            EngineLoop.Run(30);
            Assert.True(MainRouteCtrl.GetMainRouteCtrl().pages[0].activeSelf);
            EconomyTests.UnlockWeaponsByVideo(6);
            Assert.Null(Object.FindObjectOfType<NewWeaponDialogCtrl>());
            Assert.Equal(1, Time.timeScale);
            Assert.True(nezha.canReceiveReward(Mission.MissionManager.getInstance().get(13)));
            Assert.Equal(4 / 21f, Progress(page).normalizedValue);

            // Mission 23's Go: two more fun rounds (five in all) complete it, each round still reloading the next.
            Card(Tab(page, 2), 23).go();
            EngineLoop.Run(30);
            FunDuel(scenes, 2);
            Assert.True(nezha.canReceiveReward(Mission.MissionManager.getInstance().get(23)));
            Isolated.NoErrors();
        }

        [Fact]
        public void J16_CardMasterEntryOpensTasksUnlockedDailyOrByVideoFinishedByWinsAndPaid()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain(); // login day 1: task 1 unlocks
            var cm = CardMasterActivityManager.getInstance();
            var home = Object.FindObjectOfType<HomePageCtrl>();
            var entry = Field<CardMasterExtranceCtrl>(home, "actExtrance");
            var page = Field<CardMasterActivityPageCtrl>(home, "cardMasterActivityPageCtrl");
            Assert.True(entry.gameObject.activeSelf);
            Assert.False(page.gameObject.activeSelf); // until its entry's tap
            Assert.False(Field<GameObject>(entry, "redPoint").activeSelf);
            entry.ShowCardMasterActivityPage();
            EngineLoop.Run(2);
            Assert.True(page.gameObject.activeSelf);
            Assert.False(entry.gameObject.activeSelf || Field<GameObject>(home, "weaponEff").activeSelf);
            page.Back();
            EngineLoop.Run(30);
            Assert.False(page.gameObject.activeSelf);
            Assert.True(entry.gameObject.activeSelf && Field<GameObject>(home, "weaponEff").activeSelf);

            // A fun duel's win with task 1's weapon (4); back in Main the page waits for the tap and shows the win.
            MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
            EngineLoop.Run(30);
            Object.FindObjectOfType<FunPatternPageCtrl>().chooseWeaponEvent(true, 4);
            FunDuel(scenes, 1);
            home = Object.FindObjectOfType<HomePageCtrl>();
            entry = Field<CardMasterExtranceCtrl>(home, "actExtrance");
            var redPoint = Field<GameObject>(entry, "redPoint");
            page = Field<CardMasterActivityPageCtrl>(home, "cardMasterActivityPageCtrl");
            Assert.False(page.gameObject.activeSelf);
            entry.ShowCardMasterActivityPage();
            EngineLoop.Run(2);
            var items = Field<List<CardTaskItemCtrl>>(page, "itemList");
            Assert.Equal(7, items.Count);
            Assert.Equal("<color=#85EA71>1</color>/5", Field<Text>(items[0], "progressText").text);
            Assert.True(Field<GameObject>(items[0], "unfinishedState").activeSelf);
            Assert.True(Field<GameObject>(items[2], "lockState").activeSelf);

            items[1].Unlock(); // task 2 early, by a rewarded video
            EngineLoop.Run(2);
            Assert.Equal(1, SceneTable.Ads.RewardVideosShown);
            Assert.True(cm.IsUnlocked(2));
            Assert.True(Field<GameObject>(items[2], "unlockState").activeSelf);
            for (int day = 3; day <= 8; day++) NextDay(); // one task a login day, none past the last
            Assert.Equal(Enumerable.Range(1, 7), Enumerable.Range(1, 8).Where(cm.IsUnlocked));

            // Five wins with a task's weapon (what GameEndCtrl.settle reports) finish it; claiming pays its reward.
            int[] weapons = { 4, 7, 21, 26, 8, 28 };
            int gold = GoldManager.getInstance().getGold(), silver = TreasureManager.getInstance().getKeysByBoxType(BoxType.Silver);
            int goldKeys = TreasureManager.getInstance().getKeysByBoxType(BoxType.Gold);
            for (int task = 1; task <= 6; task++)
            {
                for (int win = 0; win < 5; win++) cm.AfterWeaponUsedAndWin(weapons[task - 1]);
                page.Show();
                Assert.True(Field<GameObject>(items[task - 1], "receiveState").activeSelf);
                items[task - 1].Receive();
                Assert.True(Field<GameObject>(items[task - 1], "receivedState").activeSelf);
            }
            Assert.Equal(gold + 200 + 300 + 500, GoldManager.getInstance().getGold());
            Assert.Equal(silver + 1, TreasureManager.getInstance().getKeysByBoxType(BoxType.Silver));
            Assert.Equal(goldKeys + 1, TreasureManager.getInstance().getKeysByBoxType(BoxType.Gold));
            Assert.True(Skin.SkinManager.getInstance().checkSkinIsUnlock(27));
            // The grand prize: the others done and a win with its own weapon (5).
            Assert.False(cm.HasReward());
            cm.AfterWeaponUsedAndWin(5);
            page.Back();
            EngineLoop.Run(30);
            Assert.True(entry.gameObject.activeSelf);
            Assert.True(redPoint.activeSelf);

            Assert.True(Weapon.WeaponManager.getInstance().isLocked(33));
            entry.ShowCardMasterActivityPage();
            items[6].Receive();
            Assert.False(Weapon.WeaponManager.getInstance().isLocked(33));
            page.Back();
            EngineLoop.Run(30);
            Assert.False(entry.gameObject.activeSelf); // everything claimed: the event closes
            Assert.False(cm.HasReward());
            Isolated.NoErrors();
        }

        [Fact]
        public void J15_NeZhaRules_UnlockOrderCompletionByTypeClaimOnceVisibilityAndDaysPastTheLastGroup()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var nezha = NeZhaActivityManager.getInstance();
            var missions = Mission.MissionManager.getInstance();
            var completed = SaveData.getInstance().activitySaveData.neZhaData.completedList;
            // A second login the same day unlocks nothing; only the next group may be unlocked early.
            PlayerManager.getInstance().login();
            Assert.False(nezha.isUnlockMissionGroup(2));
            Assert.True(nezha.canUnlock(2) && !nezha.canUnlock(3));

            // Chapter, weapon and division missions complete on their managers' events, only in unlocked groups;
            // a mission already met completes when its group unlocks.
            Level.ChapterManager.getInstance().unlock(1);
            Assert.DoesNotContain(22, completed);
            NextDay();
            Assert.Contains(22, completed);
            Assert.DoesNotContain(13, completed);
            Weapon.WeaponManager.getInstance().unlock(3);
            Assert.DoesNotContain(13, completed);
            Weapon.WeaponManager.getInstance().unlock(6); // the sixth weapon
            Assert.Contains(13, completed);
            NextDay();
            NextDay();
            Assert.DoesNotContain(42, completed);
            Rank.RankManager.getInstance().addRankPoint(100);
            Assert.Contains(42, completed);

            // A milestone pays once.
            var bonus = ConfigsManager.getInstance().neZhaActivityConfig.neZhaBonus[0];
            int gold = GoldManager.getInstance().getGold();
            var entry = Object.FindObjectOfType<NeZhaExtranceCtrl>();
            entry.showNeZhaActivityPage();
            EngineLoop.Run(30);
            var point = Object.FindObjectOfType<NeZhaActivityPageCtrl>().GetComponentsInChildren<RewardPointCtrl>(true)[0];
            point.acceptReward();
            EngineLoop.Run(30);
            point.acceptReward();
            EngineLoop.Run(30);
            Assert.Equal(gold + bonus.rewardCoin, GoldManager.getInstance().getGold());
            Assert.True(entry.gameObject.activeSelf && Field<GameObject>(entry, "redPoint").activeSelf);

            // Past the last group, with rewards still open, the page opens on the first unfinished day.
            for (int day = 5; day <= 8; day++) NextDay();
            Assert.Equal(8, PlayerManager.getInstance().getLoginDays());
            Assert.Empty(nezha.getLockedGroupList());
            SceneManager.LoadScene("Main");
            EngineLoop.RunFor(2);
            entry = Object.FindObjectOfType<NeZhaExtranceCtrl>();
            Assert.True(entry.gameObject.activeSelf);
            entry.showNeZhaActivityPage();
            EngineLoop.Run(30);
            var page = Object.FindObjectOfType<NeZhaActivityPageCtrl>();
            Assert.True(Field<Toggle>(Tab(page, 1), "toggle").isOn);
            Isolated.NoErrors();

            // With every mission claimed and every milestone taken the entry hides; its red point follows claimable missions.
            var data = SaveData.getInstance().activitySaveData.neZhaData;
            data.completedList = ConfigsManager.getInstance().neZhaActivityConfig.neZhaMissions.Select(m => m.id).ToList();
            SceneManager.LoadScene("Main");
            EngineLoop.RunFor(2);
            Assert.True(Field<GameObject>(Object.FindObjectOfType<NeZhaExtranceCtrl>(), "redPoint").activeSelf);
            data.rewardedMissionList = new List<int>(data.completedList);
            data.acceptedBonusList = ConfigsManager.getInstance().neZhaActivityConfig.neZhaBonus.Select(b => b.id).ToList();
            SceneManager.LoadScene("Main");
            EngineLoop.RunFor(2);
            Assert.Null(Object.FindObjectOfType<NeZhaExtranceCtrl>());
            Isolated.NoErrors();
        }

        [Fact]
        public void J16_CardMasterRules_UnlockOrderWinsThatCountAndOwnedSkinPaidInGold()
        {
            if (Isolated.Run(this)) return;
            var cm = CardMasterActivityManager.getInstance();
            Assert.True(cm.CanUnlock(1) && NeZhaActivityManager.getInstance().canUnlock(1)); // a new profile, before its first login
            BootTests.BootIntoMain();
            // A second login the same day unlocks nothing; only the next task may be unlocked early.
            PlayerManager.getInstance().login();
            Assert.False(cm.IsUnlocked(2));
            Assert.True(cm.CanUnlock(2) && !cm.CanUnlock(3));

            // Wins count only for an unlocked task's weapon, and five finish it.
            cm.AfterWeaponUsedAndWin(7); // task 2, still locked
            cm.AfterWeaponUsedAndWin(1); // no task
            for (int win = 0; win < 4; win++) cm.AfterWeaponUsedAndWin(4);
            Assert.Equal(0, cm.GetTaskProgress(2));
            Assert.False(cm.IsFinished(1) || cm.HasReward());
            cm.AfterWeaponUsedAndWin(4);
            Assert.True(cm.IsFinished(1) && cm.HasReward());

            // A skin already owned is paid as its price in gold.
            Skin.SkinManager.getInstance().unlockNewSkin(27);
            for (int day = 2; day <= 5; day++) NextDay();
            for (int win = 0; win < 5; win++) cm.AfterWeaponUsedAndWin(8);
            var home = Object.FindObjectOfType<HomePageCtrl>();
            Field<CardMasterExtranceCtrl>(home, "actExtrance").ShowCardMasterActivityPage();
            EngineLoop.Run(2);
            int gold = GoldManager.getInstance().getGold();
            var task5 = Field<List<CardTaskItemCtrl>>(Field<CardMasterActivityPageCtrl>(home, "cardMasterActivityPageCtrl"), "itemList")[4];
            task5.Receive();
            task5.Receive(); // paid once
            Assert.Equal(gold + Skin.SkinManager.getInstance().getSkinPrice(27), GoldManager.getInstance().getGold());
            Isolated.NoErrors();
        }

        [Fact]
        public void J15_J16_ADayAndATaskWhoseVideosFailStayLockedWhenALaterVideoElsewhereCompletes()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            SceneTable.Ads.RewardFill = false; // the network has no video
            var page = OpenPage();
            Tab(page, 2).unlockMissionGroup();
            EngineLoop.Run(30);
            page.back();
            EngineLoop.Run(30);
            var home = Object.FindObjectOfType<HomePageCtrl>();
            Field<CardMasterExtranceCtrl>(home, "actExtrance").ShowCardMasterActivityPage();
            EngineLoop.Run(2);
            var cmPage = Field<CardMasterActivityPageCtrl>(home, "cardMasterActivityPageCtrl");
            Field<List<CardTaskItemCtrl>>(cmPage, "itemList")[1].Unlock();
            cmPage.Back();
            EngineLoop.Run(30);

            // With videos back, the stamina layer's video pays stamina alone.
            SceneTable.Ads.RewardFill = true;
            SpBuyLayer.showSpBuyLayer();
            EngineLoop.Run(2);
            Object.FindObjectOfType<SpBuyLayer>().btnBuy();
            EngineLoop.Run(30);
            Assert.Equal(1, SceneTable.Ads.RewardVideosShown);
            Assert.False(NeZhaActivityManager.getInstance().isUnlockMissionGroup(2));
            Assert.False(CardMasterActivityManager.getInstance().IsUnlocked(2));
            Isolated.NoErrors();
        }

        /// <summary>A new login day: the saved login stamp, the game's date source, moves back a day before logging in.</summary>
        static void NextDay()
        {
            SaveData.getInstance().loginSaveData.loginTime -= 24 * 3600 * 1000L;
            PlayerManager.getInstance().login();
        }

        static MissionTabItemCtrl Tab(NeZhaActivityPageCtrl page, int day)
        {
            return page.transform.Find("MissionTab/Day" + day).GetComponent<MissionTabItemCtrl>();
        }

        /// <summary>From the open fun page, a duel of the given rounds, each won by a head hit and reloading the next; then home.</summary>
        static void FunDuel(List<string> scenes, int rounds)
        {
            Object.FindObjectOfType<FunPatternPageCtrl>().go();
            EngineLoop.RunFor(1);
            int loads = scenes.Count;
            var gm = GameManager.Instance;
            for (int round = 1; round <= rounds; round++)
            {
                Assert.Equal(round, gm.getRound());
                Physics2DContacts.Collide(GameObject.Find("Player2/Tete d").GetComponent<Collider2D>(), GameObject.Find("Player1/Weapon " + gm.weaponB).GetComponent<Collider2D>());
                EngineLoop.RunFor(5);
                Assert.Equal((loads + round, "duel"), (scenes.Count, scenes.Last())); // the next round reloaded
            }
            Object.FindObjectOfType<TopToolbarCtrl>().btnHome();
            EngineLoop.RunFor(1);
            Assert.Equal("Main", scenes.Last());
        }

        static NeZhaActivityPageCtrl OpenPage()
        {
            Object.FindObjectOfType<NeZhaExtranceCtrl>().showNeZhaActivityPage();
            EngineLoop.Run(30);
            return Object.FindObjectOfType<NeZhaActivityPageCtrl>();
        }

        /// <summary>The days whose cards show.</summary>
        static int[] ShownDays(NeZhaActivityPageCtrl page)
        {
            return Enumerable.Range(1, 7).Where(day => Field<GameObject>(Tab(page, day), "cardContent").activeInHierarchy).ToArray();
        }

        static Slider Progress(NeZhaActivityPageCtrl page)
        {
            return Field<Slider>(Field<MissionProgressCtrl>(page, "missionProgressCtrl"), "progressBar");
        }

        static CardItemCtrl Card(MissionTabItemCtrl tab, int missionId)
        {
            return Field<List<CardItemCtrl>>(tab, "cardItems").Single(c => Field<Mission.Mission>(c, "mission").id == missionId);
        }

        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
