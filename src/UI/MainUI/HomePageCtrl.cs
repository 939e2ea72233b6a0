/*
 * Runs the main menu. Awake points every mode page's onShowed and onClosed at the same pair of
 * handlers, so the activity entrance and weapon effect hide while a page is open and come back
 * when it closes. Start sets the version label and the lock icons on the level and rank buttons,
 * reopens the level page after a level duel, logs in, starts menu music and shows dialogs that
 * depend on PlayerPrefs keys. The lock icons are refreshed again on every weapon unlock event, and
 * that listener is removed in OnDestroy.
 */
using Audio;
using Common;
using Lean.Localization;
using Level;
using Map;
using Player;
using UI.Dialog;
using UI.Common;
using UnityEngine;
using UnityEngine.UI;
using Weapon;
using Rank;
using Skin;
using UnityEngine.Events;

namespace UI.MainUI
{
    public class HomePageCtrl : MonoBehaviour
    {
        [SerializeField]
        private FunPatternPageCtrl funPatternPageCtrl;
        
        [SerializeField]
        private LevelPatternPageCtrl levelPatternPageCtrl;
        
        [SerializeField]
        private RankPatternPageCtrl rankPatternPageCtrl;

        [SerializeField]
        private TreasureBoxPattenPage treasureBoxPattenPage;

        [SerializeField]
        private CardMasterActivityPageCtrl cardMasterActivityPageCtrl;

        [SerializeField]
        private Image solgan;

        [SerializeField]
        private GameObject noticeBtn, noticeBtn1;

        [SerializeField]
        private CardMasterExtranceCtrl actExtrance;

        [SerializeField]
        private GameObject weaponEff;

        [SerializeField]
        private GameObject shopBtn;

        private void Awake()
        {
            // All five pages share onPageShow and onPageClosed, which only hide and show the same
            // two objects.
            this.funPatternPageCtrl.onShowed = this.onPageShow;
            this.funPatternPageCtrl.onClosed = this.onPageClosed;

            this.levelPatternPageCtrl.onShowed = this.onPageShow;
            this.levelPatternPageCtrl.onClosed = this.onPageClosed;

            this.rankPatternPageCtrl.onShowed = this.onPageShow;
            this.rankPatternPageCtrl.onClosed = this.onPageClosed;

            this.treasureBoxPattenPage.onShowed = this.onPageShow;
            this.treasureBoxPattenPage.onClosed = this.onPageClosed;

            this.cardMasterActivityPageCtrl.onShowed = this.onPageShow;
            this.cardMasterActivityPageCtrl.onClosed = this.onPageClosed;
        }
        
        void Start()
        {
            updateVersion();
            // A lock icon is shown while its mode is not yet opened; weaponUnlocked repeats both
            // checks.
            transform.Find("ButtonGroup/LevelButton/Lock").gameObject.SetActive(!ChapterManager.getInstance().isOpened());
            transform.Find("ButtonGroup/RankButton/Lock").gameObject.SetActive(!RankManager.getInstance().isOpened());

            // Paired with RemoveListener in OnDestroy, so the manager stops calling into this
            // object once it is destroyed.
            WeaponManager.getInstance().weaponUnlockEvent.AddListener (weaponUnlocked);
            actExtrance.UpdateStatus();

            // LevelPatternPageCtrl.go() sets this page type, so coming back from a level duel
            // lands on the level page again.
            if (GameManager.Instance.backPageType == GameManager.PageType.LEVEL_PATTERN_PAGE) {
                this.levelPatternPageCtrl.show ();
            }

            PlayerManager.getInstance().login();

            AudioManager.Instance.PlayBGAudio("MainBackgroundSong");
            // The slogan is resized to its sprite first, then only its y position is changed: -125
            // for English and -120 for any other language.
            solgan.SetNativeSize (); 
            RectTransform rect = solgan.transform as RectTransform;
            if (LeanLocalization.CurrentLanguage == "English")
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -125);
            else 
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -120);

			if (GameManager.Instance.showComment) showComment();
			// Without IAP, the shop button and noticeBtn1 are hidden and noticeBtn is the notice
			// entry; with IAP, noticeBtn1 is the notice entry.
			if (Global.IAP_ENABLE) {
                shopBtn.SetActive(true);
            } else {
                shopBtn.SetActive(false);
                noticeBtn1.SetActive (false);
			}
            
            //如果是新公告
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("notice.text")) && PlayerPrefs.GetInt("notice.new") == 1)
            {
                // The flag is cleared before the board opens, so each new notice opens the board
                // automatically only once.
                PlayerPrefs.SetInt("notice.new", 0);
                NoticeBoardCtrl.Show();
            }
            else if (string.IsNullOrEmpty(PlayerPrefs.GetString("notice.text")) && PlayerPrefs.GetInt("notice.new") == 0)  //如果曾经查看过了公告且之后没有再发布新的，则不显示公告按钮了
            {

                // Hides whichever notice button is the entry for the current IAP state.
                if (!Global.IAP_ENABLE) {
                    noticeBtn.SetActive(false);
                } else {
                    noticeBtn1.SetActive(false);
                }
            }

            //第一次启动弹隐私政策
            if (!PlayerPrefs.HasKey("privacy_show"))
            {
                // Only the key's presence is checked, so the dialog appears on the first launch
                // alone.
                PrivacyDialogCtrl.show();
                PlayerPrefs.SetInt("privacy_show", 1);
            }

        }

        private void OnDestroy() {
            WeaponManager.getInstance().weaponUnlockEvent.RemoveListener (weaponUnlocked);
        }
        
        private void updateVersion()
        {
            transform.Find("Version").GetComponent<Text>().text = "v" + Global.VER_NAME;
        }

        /// <summary>
        /// weaponNum is not used; both lock icons are simply checked again.
        /// </summary>
        private void weaponUnlocked(int weaponNum) {
            transform.Find("ButtonGroup/LevelButton/Lock").gameObject.SetActive(!ChapterManager.getInstance().isOpened());
            transform.Find("ButtonGroup/RankButton/Lock").gameObject.SetActive(!RankManager.getInstance().isOpened());
        }

        private void showComment() {
            // The comment dialog opens only when commenting is allowed and the player has not
            // commented yet.
            if (!CommentManager.canComment() || CommentManager.hasCommented()) return;
            CommentDialogCtrl.show();
        }

        public void btnNotice()
        {
			// Plays the rebound effect on the notice button that is visible in this IAP state,
			// then opens the board from its callback.
			if (Global.IAP_ENABLE) {
				Effect.rebound (noticeBtn1.transform, () => {
					NoticeBoardCtrl.Show ();
				});
			} else {
                Effect.rebound (noticeBtn.transform, () => {
                    NoticeBoardCtrl.Show ();
                });
			}
            
        }

        private void onPageShow()
        {
            this.actExtrance.Hide();
            this.weaponEff.SetActive(false);
        }

        private void onPageClosed()
        {
            this.actExtrance.Show();
            this.weaponEff.SetActive(true);
        }

        public void btnShop()
        {
            ShopLayerIAP.Show();
        }
    }
}
