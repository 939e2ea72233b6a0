using System.Collections.Generic;
using Guide;
using Guide.Guide3;
using Guide.Guide4;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The tutorial: "Guide1" holds both of its steps, Guide_1 (active) and Guide_2 (inactive),
        /// each with its own first tip, its other tips, its event hub, the joystick check and the
        /// scene's two sticks; the checkpoint switches from the first step to the second, and a hit
        /// on the dummy's head ("Tete (3)") brings Guide_2's last tip. "Guide3" and "Guide4" hold their
        /// controller, tips and head-hit detectors. The fighters are the duel's.
        /// </summary>
        static void RegisterGuide()
        {
            EngineLoop.RegisterScene("Guide1", () =>
            {
                Transform canvas = Canvas();
                var heads = Fighters<PlayerDirection>(out WeaponChoose choose);
                heads[1].name = "Tete (3)";
                Dummy(heads[1]);
                var katana = choose.leftWeapons[25].AddComponent<katana>();
                var step1 = Step<Guide_1>(canvas, "Guide_1", out Guide_Event_1 hub1);
                var step2 = Step<Guide_2>(canvas, "Guide_2", out Guide_Event_1 hub2);
                step2.gameObject.SetActive(false);
                var checkpoint = Root<Guide_12>("Guide_12");
                checkpoint.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
                checkpoint.eventCtrl = hub1;
                heads[1].gameObject.AddComponent<Guide_Dead_2>().eventCtrl = hub2;

                step1.katana = step2.katana = katana;
                step1.weaponChoose = step2.weaponChoose = choose;
                step1.heads = step2.heads = heads.ConvertAll(head => head.gameObject);
                var player1 = heads[0].transform.parent;
                step1.foots = new List<Rigidbody2D> { player1.Find("pied 1").GetComponent<Rigidbody2D>(),
                    player1.Find("pied 2").GetComponent<Rigidbody2D>() };
                Joysticks(out step1.JoystickLeft, out step1.JoystickRight);
                Joysticks(out step2.JoystickLeft, out step2.JoystickRight);
                step1.guide_11 = Child<Guide_11>(step1.transform, "guide_11");
                step2.guide_11 = Child<Guide_11>(step2.transform, "guide_11");
                step1.guide_12 = Hidden(step1, "guide_12");
                step1.guide_mask_12 = Hidden(step1, "guide_mask_12");
                step2.guide_12 = Hidden(step2, "guide_12");
                step2.guide_23 = Child<Guide_11>(step2.transform, "guide_23");
                step2.guide_23.gameObject.SetActive(false);

                // The hubs' events, as the scene wires them.
                hub1.joystickTouch.AddListener(() => step1.closeGuide_12(""));
                hub1.joystickTouch.AddListener(() => step1.onEventOnly("100003"));
                hub1.checkPiont.AddListener(() => step1.gameObject.SetActive(false));
                hub1.checkPiont.AddListener(() => step2.gameObject.SetActive(true));
                hub2.joystickTouch.AddListener(() => step2.closeGuide_12(""));
                hub2.joystickTouch.AddListener(() => step2.onEventOnly("100006"));
                hub2.dead.AddListener(step2.showGuide_23);
                Camera();
            });
            EngineLoop.RegisterScene("Guide3", () =>
            {
                Transform canvas = Canvas();
                var ctrl = Root<Guide3Ctrl>("Guide3Ctrl");
                var heads = Fighters<Guide3PlayerDirection>(out WeaponChoose choose);
                Dummy(heads[1]);
                heads[1].gameObject.AddComponent<Guide3EndCtrl>().guide3Ctrl = ctrl;
                ctrl.player1 = heads[0].transform.parent.gameObject;
                ctrl.gauntlet = choose.leftWeapons[9];
                ctrl.axe = choose.rightWeapons[19];
                ctrl.guide = Tips(canvas, "Notice", "EndNotice", "Arrow", "GuideDesc");
                Joysticks(out ctrl.leftJoyStick, out ctrl.rightJoyStick);
                ctrl.player1.transform.Find("bout").GetComponent<PlayerDirection>().source = Root<AudioSource>("SoundEffect");
                // The joystick's touch hides the hand hint.
                Step<Transform>(canvas, "GuideEvent", out Guide_Event_1 hub);
                hub.joystickTouch.AddListener(ctrl.hideGuideDesc);
                Camera();
            });
            EngineLoop.RegisterScene("Guide4", () =>
            {
                Transform canvas = Canvas();
                var ctrl = Root<Guide4Ctrl>("Guide4Ctrl");
                var heads = Fighters<PlayerDirection>(out WeaponChoose choose);
                ctrl.header1 = heads[0];
                ctrl.header2 = heads[1];
                foreach (var head in heads) head.gameObject.AddComponent<Guide4EndCtrl>().guide4Ctrl = ctrl;
                ctrl.hammer = choose.leftWeapons[2];
                ctrl.lance = choose.rightWeapons[20];
                ctrl.lance.SetActive(true);
                ctrl.guide = Tips(canvas, "Notice", "EndNotice");
                Joysticks(out ctrl.leftJoyStick, out ctrl.rightJoyStick);
                Camera();
            });
        }

        /// <summary>
        /// The joysticks under "Dual-Joystick Canvas" and the duel's two fighters, steered by
        /// TDirection, their weapons held by a WeaponChoose; returns the fighters' heads, pinned
        /// until the tutorial frees them.
        /// </summary>
        static List<Rigidbody2D> Fighters<TDirection>(out WeaponChoose choose) where TDirection : PlayerDirection
        {
            var joysticks = new GameObject("Dual-Joystick Canvas").transform;
            var left = Child<LeftJoystick>(joysticks, "Left Joystick");
            var right = Child<RightJoystick>(joysticks, "Right Joystick");
            choose = Root<WeaponChoose>("WeaponChoose");
            var player1 = Fighter<TDirection>("Player1", true, left, right, out choose.leftWeapons).transform;
            var player2 = Fighter<TDirection>("Player2", false, left, right, out choose.rightWeapons).transform;
            // The tutorial keeps only the right stick.
            player1.Find("bout").GetComponent<PlayerDirection>().isLeftCtrl = false;
            var heads = new List<Rigidbody2D> { player1.Find("Tete").GetComponent<Rigidbody2D>(), player2.Find("Tete d").GetComponent<Rigidbody2D>() };
            heads.ForEach(head => head.constraints = RigidbodyConstraints2D.FreezeAll);
            return heads;
        }

        /// <summary>The scene's joysticks, as the tutorial's steps and controllers hold them.</summary>
        static void Joysticks(out GameObject left, out GameObject right)
        {
            left = GameObject.Find("Dual-Joystick Canvas/Left Joystick");
            right = GameObject.Find("Dual-Joystick Canvas/Right Joystick");
        }

        /// <summary>The right fighter of Guide1 and Guide3 stands still: nobody steers it.</summary>
        static void Dummy(Rigidbody2D head)
        {
            head.transform.parent.Find("bout2").GetComponent<PlayerDirection>().enabled = false;
        }

        /// <summary>
        /// An object under the canvas carrying T (a tutorial step), with its event hub and the check
        /// that raises the hub's joystickTouch while the right stick is held.
        /// </summary>
        static T Step<T>(Transform canvas, string name, out Guide_Event_1 hub) where T : Component
        {
            var step = Child<T>(canvas, name);
            hub = step.gameObject.AddComponent<Guide_Event_1>();
            hub.checkPiont = new UnityEvent();
            hub.joystickTouch = new UnityEvent();
            hub.dead = new UnityEvent();
            var check = step.gameObject.AddComponent<CheckJoystick>();
            check.eventCtrl = hub;
            check.rightJoystick = GameObject.Find("Dual-Joystick Canvas/Right Joystick").GetComponent<RightJoystick>();
            return step;
        }

        /// <summary>A tip of the step, hidden until the step shows it.</summary>
        static GameObject Hidden(Component step, string name)
        {
            var tip = Child<Transform>(step.transform, name).gameObject;
            tip.SetActive(false);
            return tip;
        }

        /// <summary>"Guide" under the canvas with its tips, hidden until the controller shows them.</summary>
        static GameObject Tips(Transform canvas, params string[] tips)
        {
            var guide = Child<Transform>(canvas, "Guide");
            foreach (var tip in tips) Hidden(guide, tip);
            return guide.gameObject;
        }
    }
}
