/*
 * Tests the settings layer opened from the top bar, saved settings being applied at boot, and the
 * fallback for a language the game does not list. Settings are checked in two places: on the live
 * audio sources and localization, and in the JSON that SaveData wrote to PlayerPrefs, which the
 * Saved helper parses. A language change only commits through btnSave and its restart prompt: No
 * brings back the previous language, and Yes restarts, which sets up items again and reloads Main.
 * An unchanged save closes without a prompt.
 */
using Lean.Localization;
using UI.Dialog;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>J17: the settings layer from the top bar; saved settings at boot; the language fallback.</summary>
    public class SettingsTests
    {
        [Fact]
        public void J17_SettingLayerMutesSwitchesLanguageWithRestartAndOpensPrivacy()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            PlayerPrefs.SetInt("privacy_show", 1);
            BootTests.Boot(3);
            Object.FindObjectOfType<TopToolbarCtrl>().btnSetting();
            EngineLoop.Run(30);
            var layer = Object.FindObjectOfType<SettingLayer>();
            // The defaults are music and sound on, Chinese and right-hand controls.
            Assert.True(layer.bgm.isOn && layer.audioToggle.isOn && layer.ch.isOn && !layer.left.isOn);

            layer.bgm.isOn = false;
            layer.audioToggle.isOn = false;
            layer.left.isOn = true;
            // Turning a toggle off mutes its AudioSource at once, before any save.
            Assert.True(Source("bgmSource").mute);
            Assert.True(Source("effectSource").mute);
            // Toggle changes are written to storage straight away, not only on btnSave.
            var saved = Saved();
            Assert.True(!saved.bgmOn && !saved.audioOn && saved.isLeftCtrl);

            // English, then cancel at the restart prompt: back to Chinese, in the toggles and the save.
            layer.en.isOn = true;
            Assert.Equal("English", LeanLocalization.CurrentLanguage);
            Assert.False(layer.ch.isOn);
            Assert.Equal("English", Saved().language);
            layer.btnSave();
            Object.FindObjectOfType<AlertDialog>().btnNo();
            EngineLoop.Run(30);
            Assert.Equal("Chinese", LeanLocalization.CurrentLanguage);
            Assert.True(layer.ch.isOn && !layer.en.isOn);
            Assert.Equal("Chinese", Saved().language);

            layer.OpenPrivacy();
            Assert.NotNull(Object.FindObjectOfType<PrivacyDialogCtrl>());

            // Japanese, then restart: items are set up again and Main reloads.
            var item = Item.ItemManager.getInstance().get(1);
            layer.jp.isOn = true;
            layer.btnSave();
            Object.FindObjectOfType<AlertDialog>().btnYes();
            EngineLoop.Run(30);
            Assert.Equal("Japanese", LeanLocalization.CurrentLanguage);
            Assert.Equal("Japanese", Saved().language);
            // A different ItemManager entry shows that items were loaded again after the restart.
            Assert.NotSame(item, Item.ItemManager.getInstance().get(1));
            Assert.Null(Object.FindObjectOfType<SettingLayer>());
            // The settings layer is gone after the reload and time runs normally again.
            Assert.Equal(1f, Time.timeScale);
            Isolated.NoErrors();
        }

        [Fact]
        public void J17_SavedSettingsComeBackAtBoot()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            var settings = SaveData.getInstance().settingSaveData;
            settings.bgmOn = false;
            settings.language = "Traditional";
            settings.isLeftCtrl = true;
            // Writes these settings to storage before boot, so the boot has to read them back.
            SaveData.getInstance().save();
            BootTests.Boot(3);
            Assert.True(Source("bgmSource").mute);
            // Only music was turned off, so sound effects stay on.
            Assert.False(Source("effectSource").mute);
            Assert.Equal("Traditional", LeanLocalization.CurrentLanguage);

            SettingLayer.Show();
            var layer = Object.FindObjectOfType<SettingLayer>();
            Assert.True(!layer.bgm.isOn && layer.audioToggle.isOn && layer.td.isOn && !layer.ch.isOn && layer.left.isOn);
            // Nothing changed: it closes without a prompt.
            layer.btnSave(); // nothing changed: it closes without a prompt
            EngineLoop.Run(2);
            Assert.Null(Object.FindObjectOfType<SettingLayer>());
            Assert.Null(Object.FindObjectOfType<AlertDialog>());
            Isolated.NoErrors();
        }

        [Fact]
        public void J17_UnlistedLanguageFallsBackToChinese()
        {
            if (Isolated.Run(this)) return;
            BootTests.BootIntoMain();
            // Set straight on the localization, not through the layer, so the layer sees a
            // language it has no toggle for.
            LeanLocalization.CurrentLanguage = "Korean";
            SettingLayer.Show();
            var layer = Object.FindObjectOfType<SettingLayer>();
            Assert.True(layer.ch.isOn);
            Assert.Equal("Chinese", LeanLocalization.CurrentLanguage);
            Assert.Equal("Chinese", Saved().language);

            // Sized views: each language its own size, an unlisted one the Chinese size.
            foreach (var (language, width) in new[] { ("Traditional", 2f), ("English", 3f), ("Japanese", 4f), ("Korean", 1f) })
            {
                LeanLocalization.CurrentLanguage = language;
                var size = new GameObject(language).AddComponent<LeanLocalizationSize>();
                size.chinese = new Vector2(1, 1);
                size.traditional = new Vector2(2, 2);
                size.english = new Vector2(3, 3);
                size.japanese = new Vector2(4, 4);
                // One frame lets the component apply its size before the rect is read.
                EngineLoop.Run(1);
                Assert.Equal(width, ((RectTransform)size.transform).rect.width);
            }
            Isolated.NoErrors();
        }

        /// <summary>
        /// The audio sources are children of the AudioManager, found by name.
        /// </summary>
        static AudioSource Source(string name)
        {
            return Audio.AudioManager.Instance.transform.Find(name).GetComponent<AudioSource>();
        }

        /// <summary>
        /// Reads the stored JSON instead of the in-memory SaveData, so the checks prove the setting
        /// was written.
        /// </summary>
        static Common.SettingSaveData Saved()
        {
            return JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("SaveData")).settingSaveData;
        }
    }
}
