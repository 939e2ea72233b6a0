/*
 * Shows a dialog that offers a new weapon: the player can take it by watching a rewarded video,
 * skip it, or, for treasure-box weapons, look it up on the treasure page. showDialog instantiates
 * the prefab, calls init and stores the accept, skip and close callbacks; changeStyle and
 * showGetTips then fill in the texts and choose which buttons show. While the dialog is open it
 * pauses the game by setting Time.timeScale to 0, and every exit in this class goes through hide,
 * which sets it back to 1. The weapon is granted in handleWeaponAccept, which listens for ad
 * rewards from init until the object is destroyed.
 */
using Ad;
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Weapon;

namespace UI
{
    public class NewWeaponDialogCtrl : MonoBehaviour
    {
        private static readonly string TAG = "NewWeaponDialogCtrl";

        public Action<int> OnAccepted;
        public Action OnSkipped;

        /// <summary>
        /// 在两个屏幕内点击X关闭
        /// </summary>
        public Action onClosed;

        public Image imgBg;
        public Image imgTitle;
        public Image imgName;
        public Text txtName;
        public Text txtTitle;
        public Text txtBtn;
        public Text txtDetail;
        public Text txtRemain;

        public Sprite spBg2;
        public Sprite spTitleBg2;
        public Sprite spNameBg2;

        public GameObject videoBtn;

        /// <summary>
        /// 宝箱得到的武器tips
        /// </summary>
        public GameObject treasureGetTips;

        public GameObject getTips;

        public ItemCtrl itemCtrl;

        public List<Image> qualityChanges;

        /// <summary>
        /// Set when this dialog starts a reward video, and cleared when the reward is handled or
        /// the video fails to show. handleWeaponAccept ignores rewards while it is false.
        /// </summary>
        private bool isAccepting = false;
        private int acceptWeaponNum;

        private UI.MainUI.ModelShowCtrl modelShowCtrl;

        /// <summary>
        /// Stored by changeStyle and read when logging and granting; it keeps the enum's default
        /// value if changeStyle is never called.
        /// </summary>
        private WeaponDialogStyle weaponDialogStyle;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            // For an active prefab, Unity calls OnEnable during Instantiate, so the game is paused
            // before init runs; hide sets the scale back.
            Time.timeScale = 0f;

            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("type", "1");
            StatUtil.onEvent("90002", eventValues);
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// When false, skipping does not call skipAcceptWeapon, the weapon is granted without the
        /// cooldown flag, and a weapon still locked after granting does not fire OnAccepted.
        /// </summary>
        private bool needWeaponCd = true;

        public void init(int weaponNum, Suit suit, bool needWeaponCd = true)
        {
            acceptWeaponNum = weaponNum;
            transform.Find("Panel/Bg/WeaponName").GetComponent<Text>().text = WeaponManager.getInstance().getWeaponName(weaponNum);
            this.needWeaponCd = needWeaponCd;
            AdManagerAlnovik.getInstance().EnterAdScenario("new_weapon_dialog");
            // The rewarded event fires for every ad shown while this dialog exists, so the handler
            // depends on isAccepting; OnDestroy removes the subscription.
            AdManagerAlnovik.getInstance().onAdRewarded += handleWeaponAccept;
        }

        private void OnDestroy()
        {
            // Unsubscribing here stops the ad manager from calling into this dialog after it is
            // destroyed.
            AdManagerAlnovik.getInstance().onAdRewarded -= handleWeaponAccept;
        }

        public void skip()
        {
            if (needWeaponCd)
            {
                WeaponManager.getInstance().skipAcceptWeapon(acceptWeaponNum, true);
            }

            if (OnSkipped != null)
            {
                OnSkipped();
            }

            hide();
        }

        private void hide()
        {
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so this reset still runs.
            Time.timeScale = 1f;
        }

        /// <summary>
        /// 接受武器按钮的onClick回调
        /// </summary>
        public void accept()
        {
            UI.Common.Effect.rebound(videoBtn.transform, () =>
            {
                isAccepting = true;

                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("type", "2");
                StatUtil.onEvent("90002", eventValues);

                Dictionary<string, string> eventValues2 = new Dictionary<string, string>();
                eventValues2.Add("weaponId", acceptWeaponNum.ToString());
                // These fields record whether a reward video is loaded and whether any network is
                // reachable at the moment of the press; the event id depends on the dialog style.
                eventValues2.Add("isfilled", AdManagerAlnovik.getInstance().IsRewardVideoLoaded() ? "1" : "0");
                eventValues2.Add("network", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
                if (weaponDialogStyle == WeaponDialogStyle.Two)
                {
                    StatUtil.onEvent("200101", eventValues2);
                }
                else
                {
                    StatUtil.onEvent("200112", eventValues2);
                }

                // A false result means no ad was shown; isAccepting is cleared, so a later reward
                // from another video does not grant the weapon.
                bool result = AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD);
                if (!result)
                {
                    isAccepting = false;
                    // The dialog stays open, so the player can try again.
                    NoticeMessage.showNotices("UI/VideoLoading");
                }
            });
        }

        private void handleWeaponAccept(object sender, AdRewardEventArgs e)
        {
            if (!isAccepting)
            {
                return;
            }

            isAccepting = false;
            Sprite weaponIcon;
            // Style Two grants the weapon through acceptWeaponInMain; any other style uses
            // acceptWeapon with the cooldown flag. Each branch logs its own event id.
            if (weaponDialogStyle == WeaponDialogStyle.Two)
            {
                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("weaponId", acceptWeaponNum.ToString());
                StatUtil.onEvent("200001", eventValues);

                WeaponManager.getInstance().acceptWeaponInMain(acceptWeaponNum);
            }
            else
            {
                Dictionary<string, string> eventValues = new Dictionary<string, string>();
                eventValues.Add("weaponId", acceptWeaponNum.ToString());
                StatUtil.onEvent("200012", eventValues);

                WeaponManager.getInstance().acceptWeapon(acceptWeaponNum, needWeaponCd);
            }
            // If the weapon is still locked after granting, no item dialog is shown: OnAccepted
            // runs only when needWeaponCd is true, and then the dialog closes.
            if (WeaponManager.getInstance().isLocked(acceptWeaponNum))
            {
                if (OnAccepted != null && needWeaponCd)
                {
                    OnAccepted(acceptWeaponNum);
                }
                hide();
                return;
            }

            WaterLogger.Log(TAG, string.Format("handleWeaponAccept() - {0}", acceptWeaponNum));
            // Loads the icon by weapon number, so weapon 12 reads WeaponIcon/weapon_icon_12; a
            // missing sprite gives null.
            weaponIcon = Resources.Load("WeaponIcon/weapon_icon_" + acceptWeaponNum, typeof(Sprite)) as Sprite;

            // The item dialog goes under this dialog's parent, not under this dialog. This dialog
            // stays open, with the game paused, until one of the item dialog's two callbacks runs:
            // confirm fires OnAccepted, close fires onClosed, and both then call hide.
            GetItemDialogCtrl.show(transform.parent, weaponIcon, WeaponManager.getInstance().getWeaponName(acceptWeaponNum),
                WeaponManager.getInstance().getWeaponQuality(acceptWeaponNum),
                WeaponManager.getInstance().getWeaponDesc(acceptWeaponNum),
                true, (itemList) =>
            {
                if (OnAccepted != null)
                {
                    OnAccepted(acceptWeaponNum);
                }

                hide();
            }, () =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }

                hide();
            });
        }

        public void changeStyle(WeaponDialogStyle t)
        {
            int weaponNum = acceptWeaponNum;

            if (t == WeaponDialogStyle.Two)
            {
                txtTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/WeaponUnlock");
                txtTitle.transform.Find("Title").GetComponent<Text>().text = Lean.Localization.LeanLocalization.GetTranslationText("UI/WeaponUnlock");
                txtBtn.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/Unlock");
            }
            else
            {
                txtTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/TryTitle");
                txtTitle.transform.Find("Title").GetComponent<Text>().text = Lean.Localization.LeanLocalization.GetTranslationText("UI/TryTitle");
                // The button text depends on how the weapon's video count compares with vTrial.
                // With vTrial 3, a count of 5 gives 5 - 3 = 2, which is above 0, so the TryVideo
                // text is used; a count of 3 gives 0 and the GetVideo text. Both texts are
                // formatted with vTrial.
                int vTrial = ConfigsManager.getInstance().weaponConfig.getWeapon(acceptWeaponNum).vTrial;
                int videoTimes = WeaponManager.getInstance().getWeaponVideoTimes(weaponNum);
                if (((int)videoTimes - (int)vTrial) > 0)
                {
                    txtBtn.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("UI/TryVideo"), vTrial);
                }
                else
                {
                    txtBtn.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("UI/GetVideo"), vTrial);
                }
            }

            txtDetail.text = WeaponManager.getInstance().getWeaponDesc(weaponNum);

            Item.ItemInfo itemInfo = new Item.ItemInfo();
            itemInfo.itemData = Item.ItemData.generate(WeaponManager.getInstance().getWeaponSprite(weaponNum), "", WeaponManager.getInstance().getWeaponQuality(weaponNum));
            itemInfo.count = 0;
            // The item view is built from the weapon sprite and quality, with count 0.
            itemCtrl.init(itemInfo, false, false);

            int quality = WeaponManager.getInstance().getWeaponQuality(weaponNum);
            // Assumes qualityChanges holds at least four images. Each image gets a sprite named by
            // quality and slot, so quality 2 loads WeaponDialog/main_w_2_1 through main_w_2_4.
            for (int i = 0; i < 4; i++)
            {
                string fileName = string.Format("main_w_{0}_{1}", quality, (i + 1));
                qualityChanges[i].sprite = Resources.Load<Sprite>("WeaponDialog/" + fileName);
            }

            string qualityColor = QualityColorConfig.getOutlineQualityColor(quality);
            int remainTime = WeaponManager.getInstance().getWeaponVideoTimes(acceptWeaponNum);
            int totalTime = WeaponManager.getInstance().getWeaponVideoTimesMax(acceptWeaponNum);
            // The text is wrapped in a rich-text color tag for the quality and formats two
            // numbers: the total minus getWeaponVideoTimes, and the total. With a total of 5 and 2
            // from getWeaponVideoTimes, it shows 3 and 5.
            txtRemain.text = "<color=" + qualityColor + ">" + string.Format(Lean.Localization.LeanLocalization.GetTranslationText("UI/VideoRemain"), (totalTime - remainTime), totalTime) + "</color>";
            weaponDialogStyle = t;
        }

        public void showGetTips()
        {
            string colorStr = QualityColorConfig.getOutlineQualityColor(WeaponManager.getInstance().getWeaponQuality(acceptWeaponNum));
            // For the level, activity and shop sources this overwrites txtRemain, so calling it
            // after changeStyle replaces the count line with a line naming the source.
            switch (WeaponManager.getInstance().getWeaponSource(acceptWeaponNum))
            {
                case WeaponConfig.WeaponSource.SLIVER_TREASURE_BOX:
                    treasureGetTips.SetActive(true);
                    // activeInHierarchy is true only when every parent is active too, so while the
                    // dialog is shown the video button and getTips are hidden here. The default
                    // case mirrors this, with the video button shown instead.
                    videoBtn.SetActive(!treasureGetTips.activeInHierarchy);
                    getTips.SetActive(!treasureGetTips.activeInHierarchy);

                    treasureGetTips.transform.Find("TreasureText").GetComponent<Text>().text = Lean.Localization.LeanLocalization.GetTranslationText("UI/SliverBoxGet");
                    break;

                case WeaponConfig.WeaponSource.GLOD_TREASURE_BOX:
                    treasureGetTips.SetActive(true);
                    videoBtn.SetActive(!treasureGetTips.activeInHierarchy);
                    getTips.SetActive(!treasureGetTips.activeInHierarchy);

                    treasureGetTips.transform.Find("TreasureText").GetComponent<Text>().text = Lean.Localization.LeanLocalization.GetTranslationText("UI/GoldBoxGet");

                    break;
                case WeaponConfig.WeaponSource.LEVEL_PATTERN:
                    getTips.SetActive(false);
                    txtRemain.text = "<color=" + colorStr + ">" + Lean.Localization.LeanLocalization.GetTranslationText("UI/ChapterGet") + "</color>";

                    videoBtn.SetActive(false);
                    treasureGetTips.SetActive(false);
                    break;
                case WeaponConfig.WeaponSource.ACTIVITY:
                    getTips.SetActive(false);
                    txtRemain.text = "<color=" + colorStr + ">" + Lean.Localization.LeanLocalization.GetTranslationText("Activity/Card/CardMasterTrial") + "</color>";

                    videoBtn.SetActive(false);
                    treasureGetTips.SetActive(false);
                    break;
                case WeaponConfig.WeaponSource.SHOP:
                    getTips.SetActive(false);
                    txtRemain.text = "<color=" + colorStr + ">" + Lean.Localization.LeanLocalization.GetTranslationText("UI/ShopGet") + "</color>";

                    videoBtn.SetActive(false);
                    treasureGetTips.SetActive(false);
                    break;

                default:
                    videoBtn.SetActive(true);
                    treasureGetTips.SetActive(!videoBtn.activeInHierarchy);
                    getTips.SetActive(!videoBtn.activeInHierarchy);
                    break;
            }
        }

        public void goToTreasurePage()
        {
            WeaponConfig.WeaponSource weaponSource = ConfigsManager.getInstance().weaponConfig.getWeapon(acceptWeaponNum).source;

            // Any source other than GLOD_TREASURE_BOX opens the Silver box page.
            Treasure.BoxType boxType = Treasure.BoxType.Silver;
            
            if (weaponSource == WeaponConfig.WeaponSource.GLOD_TREASURE_BOX)
            {
                boxType = Treasure.BoxType.Gold;
            }

            MainRouteCtrl.GetMainRouteCtrl().showTreasurePageByWeapon(boxType,acceptWeaponNum);

            hide();
        }

        public static NewWeaponDialogCtrl showDialog(Transform parent, int weaponNum, Suit suit, bool needWeaponCd, Action<int> onAccepted, Action onSkipped, Action onClosed)
        {
            GameObject newWeaponDialog = GameObject.Instantiate(ResourcesManager.getPrefab("NewWeaponDialog"));
            newWeaponDialog.transform.SetParent(parent, false);

            NewWeaponDialogCtrl dialogCtrl = newWeaponDialog.GetComponent<NewWeaponDialogCtrl>();
            // init runs before the callbacks are stored. They are only called from skip and from
            // the reward path, which needs accept to have set isAccepting first.
            dialogCtrl.init(weaponNum, suit, needWeaponCd);
            dialogCtrl.OnAccepted = onAccepted;
            dialogCtrl.OnSkipped = onSkipped;
            dialogCtrl.onClosed = onClosed;
            return dialogCtrl;
        }

        public static NewWeaponDialogCtrl showDialog(int weaponNum, Suit suit, bool needWeaponCd,
            Action<int> onAccepted = null, Action onSkipped = null, Action onClosed = null)
        {
            // Uses the active object tagged ToastUI as the parent; without one, the lookup is null
            // and .transform throws.
            return showDialog(GameObject.FindGameObjectWithTag("ToastUI").transform, weaponNum, suit, needWeaponCd, onAccepted, onSkipped
                , onClosed);
        }
    }
}
