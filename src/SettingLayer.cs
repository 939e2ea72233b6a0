/*
 * Settings panel shown under the object tagged "ToastUI". init binds the toggles to the saved
 * settings, and every toggle change writes SaveData at once. Language toggles change
 * LeanLocalization.CurrentLanguage immediately. tmpLanguage keeps the language that was active
 * when the panel opened. If it differs when btnSave runs, an AlertDialog offers a restart;
 * otherwise the old language is restored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Audio;
using Item;
using Lean.Localization;
using UI.Dialog;

public class SettingLayer : MonoBehaviour {

    public Toggle bgm;
    public Toggle audioToggle;
    public Toggle ch;
    public Toggle td;
    public Toggle en;
    public Toggle jp;
    public Toggle left;
    public Toggle ads;
    /// <summary>
    /// Set at the end of init; btnSave compares against it and restores it.
    /// </summary>
    string tmpLanguage;
	
	/// <summary>
	/// Listeners are added before the saved values are assigned. Each isOn assignment that changes
	/// a toggle fires its handler, which applies the mute state to AudioManager and saves again.
	/// </summary>
	public void init(){
        this.bgm.onValueChanged.AddListener(this.toggleBGM);
        this.audioToggle.onValueChanged.AddListener(this.toggleAudio);
        this.bgm.isOn = SaveData.getInstance().settingSaveData.bgmOn;
        this.audioToggle.isOn = SaveData.getInstance().settingSaveData.audioOn;
        this.ch.onValueChanged.AddListener(
        (bool isOn) => {
			if (isOn) {
				this.toggleLanguage ("Chinese");
			}
		});
        this.td.onValueChanged.AddListener(
            (bool isOn) => {
				if (isOn) {
					this.toggleLanguage ("Traditional");
				}
			});
        this.en.onValueChanged.AddListener(
            (bool isOn) => {
				if (isOn) {
					this.toggleLanguage ("English");
				}
			});
        this.jp.onValueChanged.AddListener(
            (bool isOn) => {
				if (isOn) {
					this.toggleLanguage ("Japanese");
				}
			});
        // Setting the matching toggle fires its listener, which calls toggleLanguage. An unknown
        // language turns on ch, which switches the language to Chinese if ch was off.
        this.refreshLanguage();
        this.left.onValueChanged.AddListener(this.toggleLeft);
        this.left.isOn = SaveData.getInstance().settingSaveData.isLeftCtrl;
        // Read after refreshLanguage, so this reflects any fallback to Chinese.
        tmpLanguage = LeanLocalization.CurrentLanguage;
    }

    /// <summary>
    /// The toggle means sound on, so the mute flag is its inverse.
    /// </summary>
    void toggleBGM(bool isOn){
        AudioManager.Instance.SetBgmMute(!isOn);
        SaveData.getInstance().settingSaveData.bgmOn = isOn;
        SaveData.getInstance().save();
    }

    void toggleADS(bool isOn) {
        SaveData.getInstance().settingSaveData.adsOn = isOn;
        SaveData.getInstance().save();
    }

    void toggleAudio(bool isOn){
        AudioManager.Instance.SetAudioMute(!isOn);
        SaveData.getInstance().settingSaveData.audioOn = isOn;
        SaveData.getInstance().save();
    }

    public void btnClose(){
        Destroy(this.gameObject);
    }

    public void btnSave(){
        // An unchanged language closes the panel at once. A changed one leaves the panel open
        // under the dialog.
        if(this.tmpLanguage != LeanLocalization.CurrentLanguage) {
            var alertDialog = AlertDialog.Load();

            string title = LeanLocalization.GetTranslationText("UI/Tips");
            string detail = LeanLocalization.GetTranslationText("UI/RestartText");
            string yesButtonText = LeanLocalization.GetTranslationText("UI/RestartGame");
            string noButtonText = LeanLocalization.GetTranslationText("UI/Cancel");
            alertDialog.init(title, detail, yesButtonText, noButtonText);

            // Event
            alertDialog.alertEvent.AddListener(
                (AlertDialog.AlertSelect s) => {  if (s.Equals(AlertDialog.AlertSelect.Yes)) {
                        // No and Cancel both reach the else branch, since only Yes restarts.
                        ItemManager.getInstance().init();
                        SceneManager.LoadScene("Main");
                    } else {
                        // Revert language
                        LeanLocalization.CurrentLanguage = this.tmpLanguage;
                        // Turning the old toggle back on fires its listener, which saves the
                        // restored language again.
                        this.refreshLanguage();
                    }
                }
            );

        } else {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Saves each switch at once, before btnSave is pressed.
    /// </summary>
    public void toggleLanguage (string str){
        LeanLocalization.CurrentLanguage = str;
        SaveData.getInstance().settingSaveData.language = str;
        SaveData.getInstance().save();
    }

    public void toggleLeft(bool isOn){
        SaveData.getInstance().settingSaveData.isLeftCtrl = isOn;
        SaveData.getInstance().save();
    }

    public void refreshLanguage(){
        if (LeanLocalization.CurrentLanguage == "Chinese") {
            this.ch.isOn = true;
        } else if (LeanLocalization.CurrentLanguage == "Traditional") {
            this.td.isOn = true;
        } else if (LeanLocalization.CurrentLanguage == "English") {
            this.en.isOn = true;
        } else if (LeanLocalization.CurrentLanguage == "Japanese") {
            this.jp.isOn = true;
        } else {
            this.ch.isOn = true;
        }
    }

    public static void Show() {
        var toast = GameObject.FindGameObjectWithTag("ToastUI");
        var settingLayer = Instantiate(Resources.Load("Prefabs/UI/Setting Layer")) as GameObject;
        settingLayer.transform.SetParent(toast.transform, false);
        settingLayer.GetComponent<SettingLayer>().init();
    }

    public void OpenPrivacy() {
        PrivacyDialogCtrl.show();
    }
}
