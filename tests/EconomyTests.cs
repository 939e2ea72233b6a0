/*
 * Tests the Main scene's economy by driving its UI controllers and managers as a player would:
 * stamina refills and purchases, daily gold videos, unlocking weapons and skins by video, picking
 * maps, and treasure boxes. Every fact starts with Isolated.Run, so its body runs in a fresh load
 * on an empty profile. It seeds SaveData before or after BootTests.BootIntoMain, calls button
 * handlers in place of taps, and advances the engine between calls with EngineLoop.Run or RunFor
 * so dialogs and animations can settle. Videos are counted through
 * Host.SceneTable.Ads.RewardVideosShown. Every fact ends with Isolated.NoErrors, which catches
 * exceptions thrown inside game messages or coroutines.
 */
using System;
using System.Linq;
using System.Reflection;
using Treasure;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>J9-J14: stamina, gold, weapons, skins, maps and treasure boxes on a profile in Main.</summary>
    public class EconomyTests
    {
        /// <summary>Handlers on the ad manager's shared reward event.</summary>
        static int RewardListeners()
        {
            // Reads the private instance delegate by reflection, because handler counts are not
            // exposed. GetInvocationList gives one entry per subscribed handler, and a null
            // delegate (no subscribers) counts as 0 through ?. and ??.
            var e = typeof(Ad.AdManagerAlnovik).GetField("onAdRewarded", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((Delegate)e.GetValue(Ad.AdManagerAlnovik.getInstance()))?.GetInvocationList().Length ?? 0;
        }

        /// <summary>Opens the fun page and taps a board picker, which opens its side's board.</summary>
        static Pack.WeaponAndSkinPack FunBoard(int picker)
        {
            var router = MainRouteCtrl.GetMainRouteCtrl();
            // Run(5) gives the page a few frames to activate before the search; pages[0] is the
            // fun page, the same slot the home page tests open first.
            router.showFunPatternPage();
            EngineLoop.Run(5);
            var pack = router.pages[0].GetComponentInChildren<Pack.WeaponAndSkinPack>();
            // Ticking a picker fires its Toggle callback. In these tests picker 0 opens the left
            // weapon board, 1 the skin boards and 2 the right board. RunFor(1) lets the board's
            // show animation play out.
            pack.pickers[picker].isOn = true;
            EngineLoop.RunFor(1);
            return pack;
        }

        /// <summary>
        /// Unlocks weapons as a player does, each the locked tile of the lowest id on the fun page's
        /// weapon board, by its videos, until the profile owns the given count.
        /// </summary>
        public static void UnlockWeaponsByVideo(int owned)
        {
            var weapons = Weapon.WeaponManager.getInstance();
            // Returning early keeps the fun page closed when the profile already owns enough
            // weapons.
            if (weapons.countOwned() >= owned) return;
            var board = FunBoard(0).weaponPacks[0];
            // Each pass takes the locked tile with the lowest index, inactive tiles included
            // (GetComponentsInChildren(true)), and watches one video for it. A weapon that needs
            // several videos stays locked and is picked again on the next pass, so countOwned
            // rises by at most one per pass.
            while (weapons.countOwned() < owned)
                WatchUnlockVideo(board.GetComponentsInChildren<Pack.PackItem>(true).Where(x => weapons.isLocked(x.index)).MinBy(x => x.index));
        }

        /// <summary>
        /// Taps a locked weapon tile's unlock and watches the dialog's video; accepts the item popup
        /// that an unlock brings.
        /// </summary>
        public static void WatchUnlockVideo(Pack.PackItem tile)
        {
            // btnUnlock opens the NewWeaponDialogCtrl; the two frames let it spawn before the
            // lookup.
            tile.btnUnlock();
            EngineLoop.Run(2);
            Object.FindObjectOfType<NewWeaponDialogCtrl>().accept();
            EngineLoop.RunFor(1);
            // The ?. is needed because the item popup appears only on the video that completes the
            // unlock; earlier videos of a multi-video weapon bring none.
            Object.FindObjectOfType<GetItemDialogCtrl>()?.accept();
            EngineLoop.RunFor(1);
        }

        /// <summary>
        /// Searches inactive tiles too. First throws InvalidOperationException when no tile has the
        /// index.
        /// </summary>
        static Pack.PackItem Tile(Component view, int index)
        {
            return view.GetComponentsInChildren<Pack.PackItem>(true).First(x => x.index == index);
        }

        /// <summary>
        /// Re-read on every access, so it always reflects the live profile's fun duel settings.
        /// </summary>
        static Duel.FunPatternDuelData Fun => SaveData.getInstance().settingSaveData.funDuelData;

        [Fact]
        public void J9_StaminaRefillsShowsIsSpentAndBoughtByVideo()
        {
            // In the default load Run has already run this method inside a fresh load and returns
            // true; inside that load it returns false and the body runs.
            if (Isolated.Run(this)) return;
            SaveData.getInstance().SP = 10;
            // Eleven minutes at one point per five minutes gives 2 points, so 10 becomes 12 of the
            // cap of 30 at boot.
            SaveData.getInstance().LastTimeSP = DateTime.Now.AddMinutes(-11);
            SaveData.getInstance().save();
            BootTests.BootIntoMain();
            var bar = Object.FindObjectOfType<SpBar>();
            Assert.Equal("12/30", bar.txtSP.text);
            // The plus button shows while stamina is below the cap.
            Assert.True(bar.oPlus.activeSelf);

            // minusSP spends and returns true only when enough stamina is left: 12 takes it to 0,
            // and the next 1 fails with nothing spent.
            Assert.True(SpManager.getInstance().minusSP(12));
            Assert.False(SpManager.getInstance().minusSP(1));
            Assert.Equal("0/30", bar.txtSP.text);
            // A fun duel needs 1 SP: without it the start opens the buy layer instead.
            MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
            EngineLoop.Run(5);
            // Counted before the buy layer opens, so the check after it closes can compare handler
            // counts.
            int listeners = RewardListeners();
            MainRouteCtrl.GetMainRouteCtrl().pages[0].GetComponent<UI.MainUI.FunPatternPageCtrl>().go();
            EngineLoop.Run(2);
            var layer = Object.FindObjectOfType<SpBuyLayer>();
            // The buy layer pauses the game while it is open.
            Assert.Equal(0, Time.timeScale);
            layer.btnBuy();
            EngineLoop.RunFor(1);
            Assert.Equal(1, Host.SceneTable.Ads.RewardVideosShown);
            // One video buys 20 stamina: 0 becomes 20.
            Assert.Equal("20/30", bar.txtSP.text);
            Assert.Null(Object.FindObjectOfType<SpBuyLayer>());
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(listeners, RewardListeners()); // the layer's reward handler left with it
            Isolated.NoErrors();
        }

        [Fact]
        public void J9_RefillEveryFiveMinutesUpToTheCapFromTheSavedStamp()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().SP = 10;
            // 742 s holds two full 300 s periods with 142 s left over, so 10 becomes 12.
            SaveData.getInstance().LastTimeSP = DateTime.Now.AddSeconds(-742); // 12 min 22 s
            SaveData.getInstance().save();
            BootTests.BootIntoMain();
            var bar = Object.FindObjectOfType<SpBar>();
            Assert.Equal(12, SaveData.getInstance().SP);
            // What the next start reads: the new stamina and the refill clock restarted.
            var restart = SaveData.createSaveData();
            Assert.Equal(12, restart.SP);
            // The saved stamp is reset to about now rather than keeping the leftover 142 s.
            Assert.InRange((DateTime.Now - restart.LastTimeSP).TotalSeconds, 0, 5);

            // 290 s is short of one period, so no point is added and the countdown reads under ten
            // minutes.
            SaveData.getInstance().LastTimeSP = DateTime.Now.AddSeconds(-290);
            EngineLoop.RunFor(2);
            Assert.Equal(12, SaveData.getInstance().SP);
            Assert.StartsWith("00:0", bar.txtTime.text);

            // Three hours is 36 periods; 12 + 36 is clipped to the cap of 30, where the countdown
            // empties and the plus button hides.
            SaveData.getInstance().LastTimeSP = DateTime.Now.AddHours(-3);
            EngineLoop.RunFor(2);
            Assert.Equal(30, SaveData.getInstance().SP);
            Assert.Equal("", bar.txtTime.text);
            Assert.False(bar.oPlus.activeSelf);
            // A fun duel leaves Main: its destroyed bar hears the stamina clock no more.
            MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
            EngineLoop.Run(5);
            MainRouteCtrl.GetMainRouteCtrl().pages[0].GetComponent<UI.MainUI.FunPatternPageCtrl>().go();
            EngineLoop.RunFor(2);
            // Unity's overloaded == reports a destroyed object as null; the duel's 1 point takes
            // 30 to 29.
            Assert.True(bar == null && SaveData.getInstance().SP == 29);
            Assert.Equal("", bar.txtTime.text);
            Isolated.NoErrors();
        }

        [Fact]
        public void J10_GoldByVideoFiveTimesADayAtRisingTiersAndAgainNextDay()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var display = Object.FindObjectOfType<Gold.GoldDisplayCtrl>();
            // Each day's five videos offer rising amounts; the running sum reaches 1000.
            int[] tiers = { 100, 150, 200, 250, 300 };
            int gold = 0;
            foreach (int tier in tiers)
            {
                display.btnBuy();
                EngineLoop.RunFor(1);
                var buy = Object.FindObjectOfType<BuyGoldCtrl>();
                Assert.Equal(tier.ToString(), buy.goldNum.text);
                buy.btnBuy();
                EngineLoop.RunFor(1);
                gold += tier;
                Assert.Equal(gold.ToString(), display.gold.text);
                Assert.Null(Object.FindObjectOfType<BuyGoldCtrl>());
                Assert.NotNull(Object.FindObjectOfType<GetGoldDialogCtrl>());
            }
            // A sixth try on the same day shows no video, so the count stays at 5 and the gold
            // stays at 1000.
            display.btnBuy();
            EngineLoop.RunFor(1);
            var spent = Object.FindObjectOfType<BuyGoldCtrl>();
            spent.btnBuy();
            EngineLoop.RunFor(1);
            Assert.Equal(5, Host.SceneTable.Ads.RewardVideosShown);
            Assert.Equal(gold, Gold.GoldManager.getInstance().getGold());

            spent.btnClose();
            // Backdating the purchase stamp by a day restores five videos and restarts at the
            // first tier.
            SaveData.getInstance().buyGoldTime = DateTime.Now.AddDays(-1);
            display.btnBuy();
            EngineLoop.RunFor(1);
            var nextDay = Object.FindObjectOfType<BuyGoldCtrl>();
            Assert.Equal("5", nextDay.times.text);
            Assert.Equal("100", nextDay.goldNum.text);
            Isolated.NoErrors();
        }

        [Fact]
        public void J10_GoldVideosThatFailToShowPayNothingWhenALaterVideoElsewhereCompletes()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var ads = Host.SceneTable.Ads;
            ads.RewardFill = false; // the network has no video: both gold buttons fail to show one
            Object.FindObjectOfType<Gold.GoldDisplayCtrl>().btnBuy();
            EngineLoop.RunFor(1);
            Object.FindObjectOfType<BuyGoldCtrl>().btnBuy();
            EngineLoop.RunFor(1);
            Object.FindObjectOfType<UI.MainUI.HomePageCtrl>().btnShop();
            EngineLoop.Run(2);
            Object.FindObjectOfType<ShopLayerIAP>().goldVideoGetCtrl.btnBuy();
            EngineLoop.RunFor(1);
            // Neither button shows a video, so none is counted.
            Assert.Equal(0, ads.RewardVideosShown);

            // With videos back, the stamina layer's video pays stamina alone.
            ads.RewardFill = true;
            // Opens the stamina buy layer directly, with no fun duel start.
            SpBuyLayer.showSpBuyLayer();
            EngineLoop.Run(2);
            Object.FindObjectOfType<SpBuyLayer>().btnBuy();
            EngineLoop.RunFor(1);
            Assert.Equal(1, ads.RewardVideosShown);
            // Gold stays 0: the failed gold requests left no payout waiting for the next completed
            // video.
            Assert.Equal(0, Gold.GoldManager.getInstance().getGold());
            Isolated.NoErrors();
        }

        [Fact]
        public void J11_PickWeaponsAndUnlockOneByItsVideos()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain(); // a new profile owns 4 weapons, one short of the rank limit of 5
            var pack = FunBoard(0);
            // Picker 0 has opened the left board along with its close button.
            Assert.True(pack.closeBtn.activeSelf && pack.weaponPacks[0].gameObject.activeSelf);
            // A tile on the left board sets player 1's weapon and one on the right sets player
            // 2's.
            Tile(pack.weaponPacks[0], 1).GetComponent<Toggle>().isOn = true;
            Tile(pack.weaponPacks[1], 2).GetComponent<Toggle>().isOn = true;
            Assert.Equal(1, Fun.player1Weapon);
            Assert.Equal(2, Fun.player2Weapon);

            // Weapon 6 needs three videos. Its saved count falls 2, 1, 0, the weapon stays locked
            // until 0, and the tile shows watched/3.
            for (int left = 2; left >= 0; left--)
            {
                Tile(pack.weaponPacks[0], 6).btnUnlock();
                EngineLoop.Run(2);
                Object.FindObjectOfType<NewWeaponDialogCtrl>().accept();
                EngineLoop.RunFor(1);
                Assert.Equal(left, SaveData.getInstance().weaponVideoTimes[6]);
                Assert.Equal(left > 0, Weapon.WeaponManager.getInstance().isLocked(6));
                if (left > 0) Assert.Equal($"<color=#FED336>{3 - left}</color>/3", Tile(pack.weaponPacks[0], 6).txtVideoTimes.text);
            }
            // Only the last video brings the item popup. Accepting it equips weapon 6 for player 1
            // and restores timeScale.
            Object.FindObjectOfType<GetItemDialogCtrl>().accept();
            EngineLoop.RunFor(1);
            Assert.Equal(6, Fun.player1Weapon);
            Assert.Equal(1, Time.timeScale);
            // The unlock event reached DuelWeaponManager, which fills the rank list at 5 owned.
            Assert.Equal(5, SaveData.getInstance().duelWeaponList.Count);
            Assert.Contains(6, SaveData.getInstance().duelWeaponList);
            pack.btnClose();
            EngineLoop.RunFor(1);
            // Closing hides the close button and unticks the left picker.
            Assert.False(pack.closeBtn.activeSelf || pack.pickers[0].isOn);
            // With the right board open, the left picker opens the left board and closes the right.
            pack.pickers[2].isOn = true;
            EngineLoop.RunFor(1);
            pack.pickers[0].isOn = true;
            Assert.True(pack.boardAnimates[0].IsPlaying("WAS Board Show Left"));
            Assert.True(pack.boardAnimates[1].IsPlaying("WAS Board Close Right"));
            Isolated.NoErrors();
        }

        [Fact]
        public void J11_NewConfigWeaponsGetTheirFullVideoCountAndRandomPicksSkipWeapon31()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().weaponVideoTimes = new int[7].ToList(); // saved before weapons 7.. existed
            BootTests.BootIntoMain();
            var weapons = Weapon.WeaponManager.getInstance();
            // Boot pads the saved list to 34 entries, so the new weapons get their configured
            // counts: 3 for weapon 8 and 4 for weapon 11.
            Assert.Equal(34, SaveData.getInstance().weaponVideoTimes.Count);
            Assert.Equal(3, weapons.getWeaponVideoTimes(8));
            Assert.Equal(4, weapons.getWeaponVideoTimes(11));

            // With weapons 1..33 all owned, the random pool is limited only by getRandomWeapon's
            // own rule.
            for (int i = 1; i <= 33; i++) weapons.unlock(i);
            // A fixed seed makes the 300 picks repeatable.
            UnityEngine.Random.InitState(7);
            var picks = Enumerable.Range(0, 300).Select(_ => weapons.getRandomWeapon()).ToList();
            Assert.DoesNotContain(31, picks);
            Assert.True(picks.Distinct().Count() > 25);
            // With true passed, weapon 31 can come up.
            Assert.Contains(31, Enumerable.Range(0, 300).Select(_ => weapons.getRandomWeapon(true)));
            Isolated.NoErrors();
        }

        [Fact]
        public void J12_LockedHeadAndDressUnlockByVideoAndTheColourCycles()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var pack = FunBoard(1);
            foreach (int skin in new[] { 13, 32 }) // a head, then a dress (dress index 6)
            {
                Tile(pack.skinPacks[0], skin).btnUnlock();
                EngineLoop.Run(2);
                Object.FindObjectOfType<NewSkinDialogCtrl>().accept();
                EngineLoop.RunFor(1);
                // One video unlocks each skin, so both together count 2.
                Assert.True(Skin.SkinManager.getInstance().checkSkinIsUnlock(skin));
                Object.FindObjectOfType<GetItemDialogCtrl>().accept();
                EngineLoop.RunFor(1);
                Assert.Null(Object.FindObjectOfType<NewSkinDialogCtrl>());
            }
            // Unlocking equips the skin: head 13 as the avatar and skin 32 as dress 6.
            Assert.Equal(13, Fun.player1Suit.avatarIndex);
            Assert.Equal(6, Fun.player1Suit.dressIndex);
            Assert.Equal(2, Host.SceneTable.Ads.RewardVideosShown);

            var model = MainRouteCtrl.GetMainRouteCtrl().pages[0].transform.Find("Image SA/Player1/PlayShowUI/ModelShow").GetComponent<UI.MainUI.ModelShowCtrl>();
            // On a new profile the first change gives colour 5.
            model.changeColor();
            Assert.Equal(5, Fun.player1Suit.skinIndex);
            model.changeColor(); // 6 is player 2's colour
            Assert.Equal(7, Fun.player1Suit.skinIndex);
            Isolated.NoErrors();
        }

        [Fact]
        public void J12_SkinBoardListsOwnedSkinsInConfigOrderWhateverTheUnlockOrder()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            // Head 16 first, then 1..15 and 17, as treasure boxes may give them.
            foreach (int skin in new[] { 16 }.Concat(Enumerable.Range(1, 15)).Append(17)) Skin.SkinManager.getInstance().unlockNewSkin(skin);
            var tiles = FunBoard(1).skinPacks[0].GetComponentsInChildren<Pack.PackItem>(true).Select(x => x.index);
            // The first 18 tiles come out as 0..17 in ascending order, even though 16 was unlocked
            // first.
            Assert.Equal(Enumerable.Range(0, 18), tiles.Take(18));
            Isolated.NoErrors();
        }

        [Fact]
        public void J13_MapPickerWrapsShowsTheUnlockingChapterAndChaptersUnlockMaps()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var page = MainRouteCtrl.GetMainRouteCtrl();
            page.showFunPatternPage();
            EngineLoop.Run(5);
            var picker = page.pages[0].GetComponentInChildren<UI.MainUI.MapPickerCtrl>();
            // The mask and lock tips show while the selected map is locked.
            var mask = picker.transform.Find("BgImage/Mask").gameObject;
            var tips = picker.transform.Find("BgImage/LockTips").gameObject;
            // Stepping back wraps to map 31, which is locked; two steps forward reach map 1, which
            // is open.
            picker.preMap();
            Assert.Equal(31, Fun.map);
            Assert.True(mask.activeSelf && tips.activeSelf);
            picker.nextMap();
            picker.nextMap();
            Assert.Equal(1, Fun.map);
            Assert.False(mask.activeSelf || tips.activeSelf);
            // Five more steps reach map 6, which is locked, and ChapterManager says chapter 1
            // unlocks it.
            for (int i = 0; i < 5; i++) picker.nextMap();
            Assert.Equal(6, Fun.map);
            Assert.True(mask.activeSelf);
            Assert.Equal(1, Level.ChapterManager.getInstance().getChapterByMap(6).id);

            Level.ChapterManager.getInstance().unlock(1);
            // Stepping away and back redraws the picker after the chapter unlock.
            picker.preMap();
            picker.nextMap();
            Assert.False(mask.activeSelf);
            Assert.True(Map.MapManager.getInstance().isUnlock(6));
            Isolated.NoErrors();
        }

        [Fact]
        public void J14_FreeBoxByVideoKeyBoughtWithGoldAndOpened()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            MainRouteCtrl.GetMainRouteCtrl().showTreasurePage();
            EngineLoop.RunFor(1);
            // pages[3] is the treasure page, the fourth in the home page's open order.
            var page = MainRouteCtrl.GetMainRouteCtrl().pages[3].GetComponent<TreasureBoxPattenPage>();
            var items = page.GetComponentsInChildren<TreasurePackItem>();
            // 22 items sit in containers[0] and 17 in containers[1], the gold box's list.
            Assert.Equal((22, 17), (page.containers[0].GetComponentsInChildren<TreasurePackItem>().Length, page.containers[1].GetComponentsInChildren<TreasurePackItem>().Length));
            Assert.DoesNotContain(items, item => item.imgUnlock.activeSelf); // a new profile owns none of them

            // The gold box previews avatar 25 and dress 2, both its own skins: only the gold list scrolls.
            var target = typeof(UI.Common.GridLayoutScroll).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance);
            page.btnSelectBox("Gold");
            Assert.Null(target.GetValue(page.containers[0].GetComponent<UI.Common.GridLayoutScroll>()));
            Assert.NotNull(target.GetValue(page.containers[1].GetComponent<UI.Common.GridLayoutScroll>()));

            // The open button's tap opens the box after its animation, which the countdown's
            // once-a-second tick does not cut short.
            page.btnSelectBox("Silver");
            var open = page.openTreasureBoxBtnCtrl;
            // The "?" is overwritten by the countdown's next tick; stepping until it changes lines
            // the test up with that tick.
            open.remainTime.text = "?";
            while (open.remainTime.text == "?") EngineLoop.Step(); // a tick
            // At 0.8 s after the tick, the extra 0.25 s after the tap crosses the next tick at 1.0
            // s while the opening animation still runs.
            EngineLoop.RunFor(0.8f);
            open.btnOpen();
            EngineLoop.RunFor(0.25f); // past the next tick, before the box opens
            Assert.StartsWith("action", open.animators[0].GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
            // One second after the tap the box has opened. The free silver box took a video and is
            // spent.
            EngineLoop.RunFor(0.75f);
            Assert.Equal(1, Host.SceneTable.Ads.RewardVideosShown);
            Assert.NotNull(Object.FindObjectOfType<TreasureBoxShowCtrl>());
            Assert.False(TreasureManager.getInstance().checkFreeBox(BoxType.Silver));

            // With no free box left, the tap opens the key shop instead.
            page.openTreasureBoxBtnCtrl.btnOpen();
            EngineLoop.RunFor(1);
            // Sets gold to exactly 1000; buying the key costs 300, which leaves 700.
            Gold.GoldManager.getInstance().addGold(1000 - SaveData.getInstance().gold);
            Object.FindObjectOfType<BuyKeyCtrl>().btnBuy();
            EngineLoop.RunFor(1);
            Assert.Equal(700, SaveData.getInstance().gold);
            Assert.Equal("1", page.boxKeyCtrl.num.text);
            // A gold key given while the silver box shows leaves the silver count on display.
            TreasureManager.getInstance().addKeysByBoxType(BoxType.Gold, 3);
            Assert.Equal("1", page.boxKeyCtrl.num.text);
            // Spending the key redraws the count, whoever opens the box.
            TreasureManager.getInstance().openBoxAndGetPrice(BoxType.Silver);
            Assert.Equal(0, SaveData.getInstance().silverKey);
            Assert.Equal("0", page.boxKeyCtrl.num.text);
            // Opening with a key shows no video.
            Assert.Equal(1, Host.SceneTable.Ads.RewardVideosShown);
            Isolated.NoErrors();
        }

        [Fact]
        public void J14_FreeBoxTimersAreOneDaySilverAndSevenDaysGold()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            var boxes = TreasureManager.getInstance();
            Assert.True(boxes.checkFreeBox(BoxType.Silver) && boxes.checkFreeBox(BoxType.Gold));
            // 23.5 h into a one-day wait leaves 0 days and 0 whole hours.
            SaveData.getInstance().silverBoxTime = DateTime.Now.AddHours(-23.5);
            // 6 days 0.5 h into a seven-day wait leaves 23.5 h, read as 0 days and 23 hours.
            SaveData.getInstance().goldBoxTime = DateTime.Now.AddDays(-6).AddHours(-0.5);
            Assert.False(boxes.canOpenBox());
            Assert.Equal(0, boxes.getRemainTime(BoxType.Silver).day);
            Assert.Equal(0, boxes.getRemainTime(BoxType.Silver).hours);
            Assert.Equal(0, boxes.getRemainTime(BoxType.Gold).day);
            Assert.Equal(23, boxes.getRemainTime(BoxType.Gold).hours);
            // Once each wait has passed, both boxes are free again.
            SaveData.getInstance().silverBoxTime = DateTime.Now.AddHours(-25);
            SaveData.getInstance().goldBoxTime = DateTime.Now.AddDays(-8);
            Assert.True(boxes.checkFreeBox(BoxType.Silver) && boxes.checkFreeBox(BoxType.Gold));
            Isolated.NoErrors();
        }

        [Fact]
        public void J14_WeightedPickAndOwnedItemsTurnIntoTheirGold()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            // Pre-owning these weapons and skins 1..12 lets drawn items that are already owned
            // turn into gold.
            foreach (int w in new[] { 15, 16, 17, 21, 27, 28 }) Weapon.WeaponManager.getInstance().unlock(w);
            for (int s = 1; s <= 12; s++) Skin.SkinManager.getInstance().unlockNewSkin(s);
            const int opens = 300;
            TreasureManager.getInstance().addKeysByBoxType(BoxType.Silver, opens);
            UnityEngine.Random.InitState(3);
            for (int i = 0; i < opens; i++) TreasureManager.getInstance().openBoxAndGetPrice(BoxType.Silver);

            // Each open leaves its own show control, so 300 opens give 300 shows.
            var shows = Object.FindObjectsOfType<TreasureBoxShowCtrl>();
            Assert.Equal(opens, shows.Length);
            // An active unlockedFlag marks an owned item paid out as gold; other shows are gold
            // prizes whose amount follows a leading character in itemNum.
            var chips = shows.Where(s => s.unlockedFlag.activeSelf).Select(s => int.Parse(s.goldNum.text)).ToList();
            var golds = shows.Where(s => !s.unlockedFlag.activeSelf).Select(s => int.Parse(s.itemNum.text.Substring(1))).ToList();
            Assert.All(chips, g => Assert.Contains(g, new[] { 200, 300 })); // weapon and head prices
            // About 60% of 300 is 180, so the range allows for random spread.
            Assert.InRange(chips.Count, 150, 210); // weapons 30% + skins 30%
            Assert.True(golds.Count(g => g == 50) > golds.Count(g => g == 500)); // weights 40 : 10
            // The profile starts at 0 gold, so its total is exactly the sum of both kinds.
            Assert.Equal(chips.Sum() + golds.Sum(), SaveData.getInstance().gold);
            Isolated.NoErrors();
        }
    }
}
