/*
 * Handles the top toolbar's home, treasure and settings buttons. Home and treasure first show a
 * full-screen ad unless ads are banned. Home then logs the player in and, in the menu scenes,
 * hides the object two levels above the toolbar; elsewhere it returns to the Main scene, except
 * inside a Level or Rank duel, where a dialog decides whether to leave and which stat event
 * records the choice.
 */
using Audio;
using Common;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopToolbarCtrl : MonoBehaviour
{
    public GameObject sp;
    public Transform homeBtn;
    GameObject soundOn, soundOff;
    public GameObject setting;
    [SerializeField]
    private GameObject exitBtn;
    [SerializeField]
    private GameObject jumpBtn;

    public bool isHome = false;

    private void Awake()
    {
        var setting = this.setting.transform;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void toggleSound()
    {
    }

    public void btnHome()
    {
        UI.Common.Effect.rebound(homeBtn, () =>
        {
            if (!SaveData.getInstance().banAds)
            {
                Ad.AdManagerAlnovik.getInstance().showFullScreenVideo(Ad.AdConfig.AD_ID_FULL_SCREEN);
            }

            Player.PlayerManager.getInstance().login();
            // In Menu or Main no scene load happens; the object two levels above the toolbar is
            // deactivated instead.
            if (SceneManager.GetActiveScene().name == "Menu" || SceneManager.GetActiveScene().name == "Main")
            {
                transform.parent.parent.gameObject.SetActive(false);
                return;
            }
            else
            {
                // Sets the page Main opens on for every path from here that loads Main, including
                // the dialog's quit choice.
                GameManager.Instance.backPageType = GameManager.PageType.FUN_PATTERN_PAGE;
                if (GameManager.Instance.duelType == Duel.DuelType.Level)
                {
                    (GameManager.Instance.duelData as Duel.LevelPatternDuelData).chapterId = Level.ChapterManager.getInstance().getCurrentChapter().id;

                    if (SceneManager.GetActiveScene().name == "duel")
                    {
                        showDuelInterruptTips();
                        return;
                    }
                }
                else if (GameManager.Instance.duelType == Duel.DuelType.Rank)
                {
                    if (SceneManager.GetActiveScene().name == "duel")
                    {
                        showDuelInterruptTips();
                        return;
                    }
                }

                SceneManager.LoadScene("Main");
            }
        }
        );
    }

    public void btnTreasure()
    {
        if (!SaveData.getInstance().banAds)
        {
            Ad.AdManagerAlnovik.getInstance().showFullScreenVideo(Ad.AdConfig.AD_ID_FULL_SCREEN);
        }

        MainRouteCtrl.GetMainRouteCtrl().showTreasurePage();
    }

    private void showDuelInterruptTips()
    {
        // Level duels use the NotSave text key; other duels use NotSave1.
        string contentKey = "UI/NotSave1";
        if (GameManager.Instance.duelType == Duel.DuelType.Level)
        {
            contentKey = "UI/NotSave";
        }
        string title = Lean.Localization.LeanLocalization.GetTranslationText("UI/QuitOrNot");
        string content = Lean.Localization.LeanLocalization.GetTranslationText(contentKey);
        var alert = AlertDialog.Load();
        // The dialog gets cancel and quit labels and no direct callback; the choice arrives
        // through alertEvent.
        alert.init(title, content, Lean.Localization.LeanLocalization.GetTranslationText("UI/Cancel"), Lean.Localization.LeanLocalization.GetTranslationText("UI/Quit"), null);
        alert.alertEvent.AddListener(alertCallback);
    }

    private void alertCallback(AlertDialog.AlertSelect b)
    {
        // Yes only records stat type 2 and stays in the duel; No loads Main and records type 1.
        if (b == AlertDialog.AlertSelect.Yes)
        {
            stat(2);
        }
        else if (b == AlertDialog.AlertSelect.No)
        {
            SceneManager.LoadScene("Main");
            stat(1);
        }
    }

    private void stat(int type)
    {
        var param = new Dictionary<string, string>();
        param.Add("type", type.ToString());
        string key = "140011";
        // Rank duels report under a separate event key; all other duels share the default key.
        if (GameManager.Instance.duelType == Duel.DuelType.Rank)
        {
            key = "120004";
        }
        StatUtil.onEvent(key, param);
    }

    public void btnSetting()
    {
        UI.Common.Effect.rebound(setting.transform, () =>
        {
            SettingLayer.Show();
        });
    }

    public void exitGame()
    {
    }

    private void alertExitGameCallback(AlertDialog.AlertSelect b)
    {
    }

    public void jump()
    {
    }
}
