/*
 * Drives duels end to end after booting a tutorial-done profile into Main: FunPage opens the fun
 * page, FunDuel starts a duel against the AI, and Part looks up fighter colliders by hierarchy
 * path. Each test must boot before opening the page, because FunPage finds the page through Main's
 * route controller. Rounds are decided by injecting contacts or triggers between a head and a
 * strike, and fighters are moved with joystick touches. The tests then check victory counts, how
 * often the duel scene loaded, the SP spent and the weapons each side holds.
 */
using System.Collections.Generic;
using System.Linq;
using Duel;
using UI;
using UI.MainUI;
using UnityEngine;
using UnityEngine.UI;
using Weapon;
using Xunit;

namespace Tests
{
    /// <summary>J4 and J5: fun duels from the fun page, and the duel's weapon and round-end rules.</summary>
    public class DuelTests
    {
        /// <summary>Opens Main's fun page.</summary>
        static FunPatternPageCtrl FunPage()
        {
            MainRouteCtrl.GetMainRouteCtrl().showFunPatternPage();
            // Thirty frames let the page be instantiated; FindObjectOfType returns null if it is
            // not up yet.
            EngineLoop.Run(30);
            return Object.FindObjectOfType<FunPatternPageCtrl>();
        }

        /// <summary>A fun duel against the AI, loaded.</summary>
        static void FunDuel()
        {
            BootTests.BootIntoMain();
            // BootIntoMain is needed first so the route controller exists; the one second after go
            // covers loading the duel scene.
            FunPage().go();
            EngineLoop.RunFor(1);
        }

        static Collider2D Part(string path)
        {
            // GameObject.Find returns null for a wrong path, so a renamed fighter part surfaces
            // here as a NullReferenceException.
            return GameObject.Find(path).GetComponent<Collider2D>();
        }

        [Fact]
        public void J4_FunDuelAgainstAiCostsSpEndsOnHeadHitAndReloadsForRoundTwo()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain();
            var page = FunPage();
            page.chooseWeaponEvent(true, 5);
            // SP is read after the weapon pick and before go, so each round's cost shows as one
            // point: sp - 1 after round 1 and sp - 2 after round 2.
            int sp = SaveData.getInstance().SP;
            page.go();
            EngineLoop.RunFor(1);
            Assert.Equal("duel", scenes.Last());
            Assert.Equal(sp - 1, SaveData.getInstance().SP);
            var gm = GameManager.Instance;
            var choose = Object.FindObjectOfType<WeaponChoose>();
            Assert.Equal(5, gm.weaponB);
            // The AI side was given no weapon, so it must receive a nonzero, unlocked one. Only
            // weapon 5 may be active on player 1's side.
            Assert.True(gm.weaponR != 0 && !WeaponManager.getInstance().isLocked(gm.weaponR));
            Assert.True(choose.leftWeapons[5].activeSelf && choose.rightWeapons[gm.weaponR].activeSelf);
            Assert.Single(choose.leftWeapons, w => w.activeSelf);

            var ai = GameObject.Find("bout2").transform;
            // bout2 is the AI's fighter; it must move more than one unit to the left within a
            // second.
            float x = ai.position.x;
            EngineLoop.RunFor(1);
            Assert.True(ai.position.x < x - 1, "the AI closes in on player 1");

            // The trial weapon is set during round 1 but only takes effect from round 2, where
            // weaponB is asserted to be 4.
            gm.setTryWeapon(4);
            // Player 1's weapon hits the AI's head; the AI's later hit in the same round counts for nothing.
            Physics2DContacts.Collide(Part("Player2/Tete d"), Part("Player1/Weapon 5"));
            Physics2DContacts.Collide(Part("Player1/Tete"), Part("Player2/Weapon " + gm.weaponR));
            Assert.Equal((1, 0), (gm.GaucheVictory, gm.DroiteVictory));
            // Five seconds let the round end and the duel scene reload, so "duel" appears twice in
            // the loaded scenes and the round counter reads 2.
            EngineLoop.RunFor(5);
            Assert.Equal(2, scenes.Count(s => s == "duel"));
            Assert.Equal(2, gm.getRound());
            Assert.Equal(1, SaveData.getInstance().duelSaveData.funRounds);
            Assert.Equal(sp - 2, SaveData.getInstance().SP);
            // A trial weapon (4) given in round 1 replaces the pick from round 2; its win counts
            // for Card Master's first task, whose weapon it is.
            Assert.Equal(0, Activity.CardMasterActivityManager.getInstance().GetTaskProgress(1));
            // Round 2 comes within the interstitial cooldown: only round 1 showed one.
            Assert.Equal(1, Host.SceneTable.Ads.InterstitialsShown);
            Assert.Equal(4, gm.weaponB);
            Physics2DContacts.Collide(Part("Player2/Tete d"), Part("Player1/Weapon 4"));
            EngineLoop.RunFor(3);
            // The round-2 win with trial weapon 4 moves Card Master task 1 from 0 to 1.
            Assert.Equal(1, Activity.CardMasterActivityManager.getInstance().GetTaskProgress(1));

            Object.FindObjectOfType<TopToolbarCtrl>().btnHome();
            EngineLoop.RunFor(1);
            Assert.Equal("Main", scenes.Last());

            // With no SP left, go stays in Main and opens the stamina purchase dialog instead of
            // loading a duel.
            SaveData.getInstance().SP = 0;
            FunPage().go();
            EngineLoop.RunFor(1);
            Assert.Equal("Main", scenes.Last());
            Assert.NotNull(Object.FindObjectOfType<SpBuyLayer>());
            Isolated.NoErrors();
        }

        [Fact]
        public void J4_CardWeaponOnEitherSideThrowsThroughTwoRounds()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain();
            // Weapon 33 unlocks by its video from the 1P board, which picks it; the 2P board picks it too.
            var pack = FunPage().GetComponentInChildren<Pack.WeaponAndSkinPack>();
            pack.pickers[0].isOn = true;
            EngineLoop.RunFor(1);
            // Tile finds the index-33 tile on one side's board, inactive tiles included; Single
            // throws if there is none or more than one.
            Pack.PackItem Tile(int side) => pack.weaponPacks[side].GetComponentsInChildren<Pack.PackItem>(true).Single(x => x.index == 33);
            EconomyTests.WatchUnlockVideo(Tile(0));
            // Selecting the 2P board's tile gives player 2 the same card weapon, so both sides
            // hold 33.
            Tile(1).GetComponent<Toggle>().isOn = true;
            Object.FindObjectOfType<FunPatternPageCtrl>().go();
            EngineLoop.RunFor(1);

            var gm = GameManager.Instance;
            Assert.Equal((33, 33), (gm.weaponB, gm.weaponR));
            for (int round = 1; round <= 2; round++)
            {
                var choose = Object.FindObjectOfType<WeaponChoose>();
                Object.FindObjectOfType<RightJoystick>().Touch(Vector3.right); // player 1's stick
                // After three seconds both sides' cards must show their throw state, and the loop
                // checks this again after the scene reloads.
                EngineLoop.RunFor(3);
                Assert.True(choose.leftWeapons[33].GetComponent<Card>().throwRedCard.activeSelf);
                Assert.True(choose.rightWeapons[33].GetComponent<Card>().throwRedCard.activeSelf);
                Physics2DContacts.Collide(Part("Player2/Tete d"), Part("Player1/Weapon 33"));
                EngineLoop.RunFor(5);
                // The first load plus one reload per round: 2 duel loads after round 1 and 3 after
                // round 2.
                Assert.Equal(round + 1, scenes.Count(s => s == "duel"));
            }
            Isolated.NoErrors();
        }

        [Fact]
        public void J5_TwoPlayerDuelBothJoysticksDriveTheirFighters()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.BootIntoMain();
            var page = FunPage();
            // The left-hand setting is set before the switch to 2P so that the mirror toggle can
            // be shown to leave it unchanged.
            SaveData.getInstance().settingSaveData.isLeftCtrl = true;
            var picker = page.transform.Find("Image SA/ButtonGroup/FunPatternPicker").GetComponent<FunPatternPickerCtrl>();
            picker.changePattern();
            picker.setDoublePlayerMirror();
            Assert.True(SaveData.getInstance().settingSaveData.isLeftCtrl, "the 2P mirror toggle keeps the left-hand setting");
            // Deactivating and reactivating the page makes Unity run its components' OnEnable
            // again before the 2P name field is read.
            page.gameObject.SetActive(false);
            page.gameObject.SetActive(true);
            Assert.Equal("UI/Player2", page.transform.Find("Image SA/Player2/PlayShowUI/Name").GetComponent<InputField>().text);

            page.go();
            EngineLoop.RunFor(1);
            var gm = GameManager.Instance;
            Assert.Equal("duel", scenes.Last());
            Assert.False(gm.isOnePlayer);
            Assert.Equal(gm.weaponB, gm.weaponR); // mirror mode
            var p1 = GameObject.Find("bout").transform;
            var p2 = GameObject.Find("bout2").transform;
            float x1 = p1.position.x, x2 = p2.position.x;
            // The joysticks push the fighters toward each other; each must cover more than one
            // unit in half a second.
            Object.FindObjectOfType<LeftJoystick>().Touch(Vector3.right);
            Object.FindObjectOfType<RightJoystick>().Touch(Vector3.left);
            EngineLoop.RunFor(0.5f);
            Assert.True(p1.position.x > x1 + 1 && p2.position.x < x2 - 1);

            // Player 2's weapon on player 1's head gives the right side the point, (0, 1), and
            // five seconds bring the reload.
            Physics2DContacts.Collide(Part("Player1/Tete"), Part("Player2/Weapon " + gm.weaponR));
            EngineLoop.RunFor(5);
            Assert.Equal((0, 1), (gm.GaucheVictory, gm.DroiteVictory));
            Assert.Equal(2, scenes.Count(s => s == "duel"));
            Isolated.NoErrors();
        }

        [Fact]
        public void J4_WeaponChoicePerModeRandomMirrorTrialLevelPickAndRank()
        {
            if (Isolated.Run(this)) return;
            FunDuel();
            var gm = GameManager.Instance;
            var ctrl = Object.FindObjectOfType<WeaponCtrl>();
            var choose = Object.FindObjectOfType<WeaponChoose>();
            int stops = 0, resumes = 0;
            // Choose sets the mode and both weapons, then counts the stop and resume callbacks
            // that chooseWeapon invokes.
            void Choose(DuelType type, int b, int r, bool mirror)
            {
                gm.duelType = type;
                (gm.weaponB, gm.weaponR, gm.RandomSameWeapon) = (b, r, mirror);
                ctrl.chooseWeapon(() => stops++, () => resumes++);
            }

            // In One mode a zero for player 1 is replaced by a random unlocked weapon, while the
            // given 3 for the AI is kept.
            Choose(DuelType.One, 0, 3, false);
            Assert.True(gm.weaponB != 0 && !WeaponManager.getInstance().isLocked(gm.weaponB));
            Assert.Equal(3, gm.weaponR);
            // Mirror in Two mode gives both sides the same nonzero weapon.
            Choose(DuelType.Two, 0, 0, true);
            Assert.True(gm.weaponB != 0 && gm.weaponR == gm.weaponB);
            gm.setTryWeapon(29);
            // The trial weapon 29 overrides the given 2, and StatUtil records the pair actually
            // used.
            Choose(DuelType.One, 2, 4, false);
            Assert.Equal((29, 4), (gm.weaponB, gm.weaponR));
            Assert.Equal((29, 4), (Common.StatUtil.currentWeapon, Common.StatUtil.currentWeaponR));
            Assert.True(choose.leftWeapons[29].activeSelf && choose.rightWeapons[4].activeSelf);
            Choose(DuelType.Rank, 9, 31, false);
            Assert.Equal((9, 31), (gm.weaponB, gm.weaponR));
            // The four calls so far each resumed once and never stopped, giving (0, 4).
            Assert.Equal((0, 4), (stops, resumes));

            // Level mode: the round waits while the player picks one of three duel weapons.
            SaveData.getInstance().duelWeaponList = new List<int> { 1, 2, 4 };
            // Level mode stops once and holds resumes at 4 until a slot is picked; the pick brings
            // resumes to 5 and restores timeScale to 1.
            Choose(DuelType.Level, 0, 31, false);
            var picker = Object.FindObjectOfType<ChapterWeaponPicker>();
            Assert.Equal((1, 4), (stops, resumes));
            EngineLoop.RunFor(2);
            picker.slots[1].btnSelected();
            EngineLoop.RunFor(1);
            Assert.Equal(5, resumes);
            Assert.Contains(gm.weaponB, new[] { 1, 2, 4 });
            Assert.True(choose.leftWeapons[gm.weaponB].activeSelf && choose.rightWeapons[31].activeSelf);
            // The AI's weapon 31 must be flagged as a bot's.
            Assert.True(choose.rightWeapons[31].GetComponent<DragonSlayer>().isBot, "the AI's sword is not the player's");
            Assert.False(picker.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Isolated.NoErrors();
        }

        [Fact]
        public void J4_RoundWinnerByContactLayerBootSliceAndEmptyBar()
        {
            if (Isolated.Run(this)) return;
            FunDuel();
            var gm = GameManager.Instance;
            var end = Object.FindObjectOfType<GameEndCtrl>();
            var head = Part("Player1/Tete");
            var bar = GameObject.Find("Barre vert Droite").GetComponent<barre>();
            (int, int) Hit(int layer, string name = "Strike", bool boot = false, bool newRound = true)
            {
                // timeToReset is set to 1 before each hit unless newRound is false. The head
                // collider is re-enabled, and a fresh strike object on the given layer, optionally
                // carrying a Boot, is triggered against player 1's head. The current scores are
                // returned.
                if (newRound) end.timeToReset = 1;
                head.enabled = true;
                var strike = new GameObject(name) { layer = layer };
                if (boot) strike.AddComponent<Boot>();
                Physics2DContacts.Trigger(head, strike.AddComponent<BoxCollider2D>());
                return (gm.GaucheVictory, gm.DroiteVictory);
            }

            // In this sequence the object named "Slice Teleportation" on layer 11 scores nothing,
            // a plain strike on layer 11 adds to the left count, and layer 8 adds to the right.
            Assert.Equal((0, 0), Hit(11, "Slice Teleportation"));
            Assert.Equal((1, 0), Hit(11));
            Assert.Equal((1, 0), Hit(8, newRound: false)); // once a round
            Assert.Equal((1, 1), Hit(8));
            Assert.Equal((1, 2), Hit(18, boot: true)); // player 2's own boot
            Assert.Equal((2, 2), Hit(19, boot: true)); // player 1's own boot
            Assert.Equal((2, 3), Hit(5, boot: true)); // matches both: the left fighter dies

            // An empty right green bar, with timeToReset reset, moves the left count from 2 to 3
            // within two frames.
            end.timeToReset = 1;
            bar.gameObject.SetActive(true);
            bar.Hp = 0;
            EngineLoop.Run(2);
            Assert.Equal((3, 3), (gm.GaucheVictory, gm.DroiteVictory));
            Isolated.NoErrors();
        }
    }
}
