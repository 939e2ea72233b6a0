/*
 * Builds the "duel" scene in code and wires its references by hand, the way a saved scene would.
 * RegisterDuel's builder makes the canvas with the top bar and the level weapon picker, then the
 * joystick canvas with the versus panel. It then makes both fighters through Fighter and hands
 * their heads, health bars, DeadCtrls and weapon lists to GameEndCtrl, GameBegin, WeaponChoose and
 * SkinCtrl. Fighter is also used by the tutorial scenes' builder. The builder finds heads by the
 * names Fighter gives them ("Tete", "Tete d"), so renaming a part on one side breaks the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// "duel", where every mode fights: GameBegin (with WeaponCtrl, WeaponChoose, SkinCtrl),
        /// GameEndCtrl, the fighters Player1 and Player2, the health bars, the joysticks and
        /// "Battle VS" under "Dual-Joystick Canvas", and the top bar and level weapon picker
        /// under "Canvas".
        /// </summary>
        static void RegisterDuel()
        {
            EngineLoop.RegisterScene("duel", () =>
            {
                // GameBegin starts first: it settles the round that the fighters read.
                var begin = Root<GameBegin>("GameBegin");
                Transform canvas = Canvas();
                Child<TopToolbarCtrl>(canvas, "TopToolbar");
                Picker(canvas);
                var joysticks = new GameObject("Dual-Joystick Canvas").transform;
                var left = Child<LeftJoystick>(joysticks, "Left Joystick");
                var right = Child<RightJoystick>(joysticks, "Right Joystick");
                var vs = Child<BattleVS>(joysticks, "Battle VS");
                // Index 0 of lor is the left side and index 1 the right; Vs(…, "Left") makes
                // LeftMan, LeftBarUp, LeftBarDown, LeftScore and LeftHeadIcon.
                vs.lor = new List<BattleInfoVS> { Vs(vs.transform, "Left"), Vs(vs.transform, "Right") };

                var endCtrl = Root<GameEndCtrl>("GameEndCtrl");
                // Player1 (isLeft true) stands at x = -5, is steered by the player and strikes on
                // layer 11; Player2 stands at x = 5, has AI on and strikes on layer 8. Both read
                // the same two joysticks.
                var player1 = Fighter<PlayerDirection>("Player1", true, left, right, out List<GameObject> leftWeapons);
                var player2 = Fighter<PlayerDirection>("Player2", false, left, right, out List<GameObject> rightWeapons);
                // the duel's head-hit detectors
                player1.transform.Find("Tete").gameObject.AddComponent<HeadHitCtrl>();
                // Player2's head is named "Tete d"; with a wrong name Find returns null and
                // .gameObject throws.
                player2.transform.Find("Tete d").gameObject.AddComponent<HeadHitCtrl>();
                Set(endCtrl, "header1", player1.transform.Find("Tete").gameObject);
                Set(endCtrl, "header2", player2.transform.Find("Tete d").gameObject);
                // The list order is player1 then player2, the same order as header1 and header2.
                Set(endCtrl, "deadCtrlList", new List<DeadCtrl> { player1.GetComponent<DeadCtrl>(), player2.GetComponent<DeadCtrl>() });
                // Each DeadCtrl gets its own root bar; only the right bar sets droite, so the left
                // bar keeps that field's default.
                player1.GetComponent<DeadCtrl>().hp = Root<barre>("Barre vert Gauche").gameObject;
                var barDroite = Root<barre>("Barre vert Droite");
                barDroite.droite = true;
                player2.GetComponent<DeadCtrl>().hp = barDroite.gameObject;

                // GameBegin holds the heads' Rigidbody2D, while GameEndCtrl above holds their
                // GameObjects.
                begin.header1 = player1.transform.Find("Tete").GetComponent<Rigidbody2D>();
                begin.header2 = player2.transform.Find("Tete d").GetComponent<Rigidbody2D>();
                begin.leftJoyStick = left.gameObject;
                begin.rightJoyStick = right.gameObject;
                begin.Player1 = player1;
                begin.Player2 = player2;
                // Three blank children, barrier0 to barrier2, under GameBegin.
                begin.barriers = Blanks(begin.transform, "barrier", 3).ToArray();
                begin.battleVS = vs;
                begin.count = 50;
                // WeaponCtrl, WeaponChoose and SkinCtrl share GameBegin's object; WeaponChoose
                // gets the two 34-entry lists from Fighter, indexed by weapon id.
                begin.gameObject.AddComponent<WeaponCtrl>();
                var weaponChoose = begin.gameObject.AddComponent<WeaponChoose>();
                weaponChoose.leftWeapons = leftWeapons;
                weaponChoose.rightWeapons = rightWeapons;
                var skin = begin.gameObject.AddComponent<SkinCtrl>();
                // Set writes SkinCtrl's fields by reflection, so it reaches non-public fields too.
                Set(skin, "Player1", player1);
                Set(skin, "Player2", player2);
                Camera();
            });
        }

        /// <summary>
        /// A fighter: its head "Tete", body "Corps", hand "bout" moved by its TDirection, feet
        /// "pied 1/2" and hands "main 1/2"; Player2's names end in "d" and its hand is "bout2". Its weapons, indexed by id, strike on layer 11 (Player1) or 8
        /// (Player2); weapon 11 is a Boot on layer 19 or 18.
        /// </summary>
        public static GameObject Fighter<TDirection>(string name, bool isLeft, LeftJoystick left, RightJoystick right, out List<GameObject> weapons) where TDirection : PlayerDirection
        {
            var fighter = new GameObject(name);
            fighter.transform.position = new Vector3(isLeft ? -5 : 5, 0, 0);
            fighter.AddComponent<DeadCtrl>();
            var parts = new List<SpriteRenderer>();
            // Fourteen renderers, part0 to part13, form the suit that SuitDisplayCtrl shows.
            for (int i = 0; i < 14; i++) parts.Add(Child<SpriteRenderer>(fighter.transform, "part" + i));
            fighter.AddComponent<SuitDisplayCtrl>().parts = parts;
            // The suffix has no space before it: Player2's limbs are "pied 1d", "main 2d", and so
            // on.
            string d = isLeft ? "" : "d";
            var head = Child<Rigidbody2D>(fighter.transform, isLeft ? "Tete" : "Tete d");
            head.gameObject.AddComponent<CircleCollider2D>();
            var body = Child<Rigidbody2D>(fighter.transform, isLeft ? "Corps" : "Corps d");
            foreach (var limb in new[] { "pied 1", "pied 2", "main 1", "main 2" }) Child<Rigidbody2D>(fighter.transform, limb + d);
            // The hand breaks the suffix rule: Player2's is "bout2", the name Dummy looks up.
            var hand = Child<Rigidbody2D>(fighter.transform, isLeft ? "bout" : "bout2");
            // The direction component sits on the hand, not the root, so callers reach it through
            // Find("bout").
            var direction = hand.gameObject.AddComponent<TDirection>();
            direction.isLeftCtrl = isLeft;
            direction.AI = !isLeft;
            direction.leftJoystick = left;
            direction.rightJoystick = right;
            direction.rb = hand;
            direction.RelativeCorpsPoint = body;
            direction.speed = 10f;

            weapons = new List<GameObject>();
            // Ids 0 to 33 make 34 weapons, each at the list index equal to its id, all inactive
            // until chosen.
            for (int id = 0; id <= 33; id++)
            {
                var weapon = Child<Rigidbody2D>(fighter.transform, "Weapon " + id).gameObject;
                weapon.AddComponent<BoxCollider2D>();
                weapon.AddComponent<SpriteRenderer>(); // the weapon's sprite (Card swaps it)
                weapon.layer = isLeft ? 11 : 8;
                weapon.SetActive(false);
                weapons.Add(weapon);
            }
            // Weapon 11's layer replaces the one set in the loop: 19 for Player1, 18 for Player2.
            weapons[11].AddComponent<Boot>();
            weapons[11].layer = isLeft ? 19 : 18;
            // Weapons 31 to 33 carry their own scripts, which are given both joysticks and the
            // side.
            var slayer = weapons[31].AddComponent<DragonSlayer>();
            slayer.isLeftCtrl = isLeft;
            slayer.leftJoystick = left;
            slayer.rightJoystick = right;
            var lancer = weapons[32].AddComponent<FireLancer>();
            lancer.isLeftCtrl = isLeft;
            lancer.leftJoystick = left;
            lancer.rightJoystick = right;
            var card = weapons[33].AddComponent<Card>();
            // PlayerOneOrTwo runs opposite to isLeftCtrl: it is true for Player2.
            card.PlayerOneOrTwo = !isLeft;
            card.leftJoystick = left;
            card.rightJoystick = right;
            card.cardSprites = new Sprite[2];
            return fighter;
        }

        /// <summary>One side of the versus panel.</summary>
        static BattleInfoVS Vs(Transform panel, string side)
        {
            return new BattleInfoVS
            {
                man = Child<Image>(panel, side + "Man"),
                barUp = Child<Image>(panel, side + "BarUp"),
                barDown = Child<Image>(panel, side + "BarDown"),
                score = Child<Text>(panel, side + "Score"),
                headIcon = Child<Image>(panel, side + "HeadIcon"),
            };
        }

        /// <summary>Level mode's weapon picker: three slot pickers, hidden until the player picks.</summary>
        static void Picker(Transform canvas)
        {
            var picker = Child<ChapterWeaponPicker>(canvas, "ChapterWeaponPicker");
            picker.slots = new List<SlotPicker>();
            for (int i = 0; i < 3; i++)
            {
                var slot = Child<SlotPicker>(picker.transform, "Slot" + i);
                // Each of the three slots gets two items, Item0 and Item1.
                slot.slots = new List<SlotItem> { Child<SlotItem>(slot.transform, "Item0"), Child<SlotItem>(slot.transform, "Item1") };
                // one frame a weapon quality (0 to 4)
                foreach (var item in slot.slots) item.qualities = new List<Sprite>(new Sprite[5]);
                picker.slots.Add(slot);
            }
            // The picker is fully built before it is hidden, so its slots exist while it is
            // inactive.
            picker.gameObject.SetActive(false);
        }
    }
}
