using System.Linq;
using Guide;
using Guide.Guide3;
using Guide.Guide4;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>J2: the tutorial from a new profile's boot, Guide1 to Guide3 to Guide4 to Main.</summary>
    public class TutorialTests
    {
        static Collider2D Part(string path)
        {
            return GameObject.Find(path).GetComponent<Collider2D>();
        }

        static bool Sent(string id)
        {
            return Umeng.Analytics.Snapshot().Any(r => r.Id == id);
        }

        [Fact]
        public void J2_NewProfilePlaysTheTutorialThroughGuide3AndGuide4IntoMain()
        {
            if (Isolated.Run(this)) return;
            var scenes = BootTests.Boot(3);
            Assert.Equal("Guide1", scenes.Last());
            var save = SaveData.getInstance();
            Assert.Equal(0, save.Guide);

            // Guide_1: its own first tip only, the right stick only, fighters equipped (25 and 22),
            // katana cooldown pinned, heads pinned.
            var step1 = Object.FindObjectOfType<Guide_1>();
            var step2 = Resources.FindObjectsOfTypeAll<Guide_2>().Single();
            var choose = Object.FindObjectOfType<WeaponChoose>();
            Assert.True(step1.guide_11.gameObject.activeInHierarchy && Sent("100000"));
            Assert.False(step2.guide_11.gameObject.activeInHierarchy || step2.guide_23.gameObject.activeInHierarchy);
            Assert.Null(GameObject.Find("Dual-Joystick Canvas/Left Joystick"));
            Assert.NotNull(GameObject.Find("Dual-Joystick Canvas/Right Joystick"));
            Assert.True(choose.leftWeapons[25].activeSelf && choose.rightWeapons[22].activeSelf);
            Assert.Equal(100, step1.katana.Cooldown);
            var head = step1.heads[0].GetComponent<Rigidbody2D>();
            Assert.Equal(RigidbodyConstraints2D.FreezeAll, head.constraints);
            step1.btnGuide_11();
            Assert.Equal(RigidbodyConstraints2D.None, head.constraints);
            Assert.True(step1.guide_12.activeSelf);
            // Holding the right stick hides the hint (reported once) and moves the player's hand.
            var right = Object.FindObjectOfType<RightJoystick>();
            var hand = GameObject.Find("Player1/bout").transform;
            float x = hand.position.x;
            right.Touch(Vector3.right);
            EngineLoop.Run(10);
            right.Release();
            Assert.False(step1.guide_12.activeSelf);
            Assert.Single(Umeng.Analytics.Snapshot(), r => r.Id == "100003");
            Assert.True(hand.position.x > x);

            // The checkpoint hands on to Guide_2 in the same scene: its own first tip, not yet the last.
            Physics2DContacts.Trigger(Part("Guide_12"), Part("Player1/Tete"));
            EngineLoop.Run(2);
            Assert.False(step1.isActiveAndEnabled || step1.guide_11.gameObject.activeInHierarchy);
            Assert.True(step2.guide_11.gameObject.activeInHierarchy);
            Assert.False(step2.guide_23.gameObject.activeSelf);
            Assert.True(choose.leftWeapons[25].activeSelf && choose.rightWeapons[25].activeSelf);
            // A strike on the dummy's head: Guide_2's last tip, whose close loads Guide3.
            Physics2DContacts.Collide(choose.leftWeapons[25].GetComponent<Collider2D>(), Part("Tete (3)"));
            Assert.True(step2.guide_23.gameObject.activeSelf);
            step2.closeGuide_23();
            EngineLoop.Run(2);
            Assert.Equal("Guide3", scenes.Last());
            Assert.True(Sent("100008"));
            Assert.Equal(1, save.Guide);

            // Guide3: the move tip pins the head and stops time; closing it frees both.
            var guide3 = Object.FindObjectOfType<Guide3Ctrl>();
            EngineLoop.RunFor(1);
            head = GameObject.Find("Player1/Tete").GetComponent<Rigidbody2D>();
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(RigidbodyConstraints2D.FreezeAll, head.constraints);
            EngineLoop.RunFor(1);
            guide3.hideNotice();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(RigidbodyConstraints2D.None, head.constraints);
            var handTips = GameObject.Find("Dual-Joystick Canvas/Right Joystick/HandTips");
            Assert.NotNull(handTips);
            right = Object.FindObjectOfType<RightJoystick>();
            right.Touch(Vector3.up);
            EngineLoop.Run(2);
            right.Release();
            Assert.False(handTips.activeSelf);
            // A gauntlet strike on the dummy's head brings the end tip; closing it loads Guide4.
            Physics2DContacts.Collide(Part("Player1/Weapon 9"), Part("Player2/Tete d"));
            EngineLoop.RunFor(2);
            Assert.True(GameObject.Find("Canvas/Guide/EndNotice") != null);
            guide3.hideEndNotice();
            EngineLoop.Run(2);
            Assert.Equal("Guide4", scenes.Last());
            Assert.Equal(2, save.Guide);

            // Guide4: a one-player duel against the level 1 AI; the heads are freed with the tip.
            var gm = GameManager.Instance;
            var guide4 = Object.FindObjectOfType<Guide4Ctrl>();
            Assert.True(gm.isOnePlayer && gm.AiLevel == 1 && gm.duelType == Duel.DuelType.One);
            Assert.True(GameObject.Find("Player2/bout2").GetComponent<PlayerDirection>().AI);
            EngineLoop.RunFor(2);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(RigidbodyConstraints2D.None, GameObject.Find("Player2/Tete d").GetComponent<Rigidbody2D>().constraints);
            guide4.hideNotice();
            // The player's hammer strikes the AI's head: end notice, Guide 2 kept until it is closed.
            Physics2DContacts.Collide(Part("Player1/Weapon 2"), Part("Player2/Tete d"));
            EngineLoop.RunFor(2);
            Assert.NotNull(GameObject.Find("Canvas/Guide/EndNotice"));
            guide4.finishedGuide();
            EngineLoop.Run(2);
            Assert.Equal("Main", scenes.Last());
            Assert.Equal(3, save.Guide);
            Assert.True(!gm.isOnePlayer && gm.AiLevel == 0);
            Isolated.NoErrors();
        }

        [Fact]
        public void J2_Guide2BootsIntoGuide4WhereALeftDeathRetriesAndHomeEndsTheTutorial()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 2;
            var scenes = BootTests.Boot(3);
            Assert.Equal(new[] { "Init", "Menu", "Guide4" }, scenes);
            EngineLoop.RunFor(2);
            Object.FindObjectOfType<Guide4Ctrl>().hideNotice();
            // The AI's lance on the player's head: the stage loads again, the tutorial stays at 2.
            Physics2DContacts.Collide(Part("Player2/Weapon 20"), Part("Player1/Tete"));
            EngineLoop.RunFor(2);
            Assert.Equal(new[] { "Init", "Menu", "Guide4", "Guide4" }, scenes);
            Assert.Null(GameObject.Find("Canvas/Guide/EndNotice"));
            Assert.Equal(2, SaveData.getInstance().Guide);
            Assert.True(Umeng.Analytics.Snapshot().Any(r => r.Id == "100014"));
            Object.FindObjectOfType<Guide4Ctrl>().btnHome();
            EngineLoop.Run(2);
            Assert.Equal("Main", scenes.Last());
            Assert.Equal(3, SaveData.getInstance().Guide);
            // The retry's Start did not take the tutorial's duel for the player's own settings.
            Assert.True(!GameManager.Instance.isOnePlayer && GameManager.Instance.AiLevel == 0);
            Isolated.NoErrors();
        }
    }
}
