/*
 * Shows a skin that the player can unlock by watching a rewarded video. init loads the quality
 * art, name and icon for the suit and subscribes to the ad manager's reward event. accept starts a
 * video and sets isAccepting, and handleSkinAccept, fired by the reward, unlocks the skin only
 * while that flag is set, then shows a got-item dialog and reports the suit through OnAccepted.
 * showGetTips chooses which acquisition hint to show from the avatar config, and goToTreasurePage
 * routes to the matching box page.
 */
using System;
using System.Collections.Generic;
using Ad;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    //皮肤信息显示事件
    public class SkinEventArgs : EventArgs
    {
        /// <summary>
        /// Stays 0 when the parameterless constructor is used.
        /// </summary>
        public readonly int skinNum;

        public SkinEventArgs()
        {
        }

        public SkinEventArgs(int skinNum)
        {
            this.skinNum = skinNum;
        }
    }

    //解锁新皮肤页面
    public class NewSkinDialogCtrl : MonoBehaviour
    {
        /// <summary>
        /// The tag passed to the logger in handleSkinAccept.
        /// </summary>
        private static readonly string TAG = "NewSkinDialogCtrl";

        //接受皮肤回调
        public Action<Suit> OnAccepted;

        //跳过皮肤回调
        public Action OnSkipped;
        //背景
        public Image imgBg;
        //标题背景
        public Image imgTitle;
        //名字背景
        public Image imgName;
        //皮肤名字
        public Text txtName;
        //标题
        public Text txtTitle;
        //按钮文字
        public Text txtBtn;
        //背景2
        public Sprite spBg2;
        //标题背景2
        public Sprite spTitleBg2;
        //名字背景2
        public Sprite spNameBg2;
        //视频领取按钮
        public GameObject videoBtn;
        //宝箱道具提示
        public GameObject treasureGetTips;

        //等级道具提示
        public GameObject levelGetTips;
        //变化区域
        public List<Image> qualityChanges;
        //获取对象
        [SerializeField] Transform getBtn;
        //是否处于解锁状态
        private bool isAccepting;

        //icon
        public Image icon;

        //解锁的皮肤
        private Suit acceptSuit;

        //模型显示界面
        private MainUI.ModelShowCtrl modelShowCtrl;

        /// <summary>
        /// Set in init; showGetTips also uses it to pick the outline colour.
        /// </summary>
        private int quality;

        void Awake()
        {
            // Looked up once in Awake from a fixed child path.
            modelShowCtrl = transform.Find("Panel/ModelShow").GetComponent<MainUI.ModelShowCtrl>();
        }

        //初始化界面
        public void init(int weaponNum, Suit suit, int quality)
        {
            this.quality = quality;

            // The quality picks the sprite pair; for example, quality 2 loads
            // "WeaponDialog/main_w_2_1" and "WeaponDialog/main_w_2_3".
            qualityChanges[0].sprite =
                Resources.Load<Sprite>("WeaponDialog/" + string.Format("main_w_{0}_{1}", quality, 1));

            qualityChanges[1].sprite =
                Resources.Load<Sprite>("WeaponDialog/" + string.Format("main_w_{0}_{1}", quality, 3));

            //设置解锁的皮肤
            acceptSuit = suit;

            //name
            if (acceptSuit.avatarIndex > 0)
            {
                // An avatar index above 0 takes priority here. The dress is used only when
                // avatarIndex is 0, and when both indices are 0 the name and icon are left
                // unchanged.
                transform.Find("Panel/Bg/SkinName").GetComponent<Text>().text = Skin.SkinManager.getInstance().getSkinName(acceptSuit.avatarIndex);
                icon.sprite = Skin.SkinManager.getInstance().getSkinIconSprite(suit.avatarIndex);
            }
            else
            {
                if (acceptSuit.dressIndex > 0)
                {
                    transform.Find("Panel/Bg/SkinName").GetComponent<Text>().text = Skin.SkinManager.getInstance().getSkinName(acceptSuit.getDressTmpUnionID());
                    icon.sprite = Skin.SkinManager.getInstance().getSkinIconSprite(acceptSuit.getDressTmpUnionID());
                }
            }

            AdManagerAlnovik.getInstance().EnterAdScenario("new_skin_dialog");
            // The handler is removed again in OnDestroy.
            AdManagerAlnovik.getInstance().onAdRewarded += handleSkinAccept;
        }

        void OnDestroy()
        {
            AdManagerAlnovik.getInstance().onAdRewarded -= handleSkinAccept;
        }

        //跳过
        public void skip()
        {
            // OnSkipped is optional; the dialog is destroyed either way.
            if (OnSkipped != null)
            {
                OnSkipped();
            }
            hide();
        }

        //隐藏
        void hide()
        {
            Destroy(gameObject);
        }

        //接受
        public void accept()
        {
            // The unlock check and the video request run in the callback passed to the rebound
            // effect on getBtn. Here a dress comes first: a dressIndex above 0 uses the dress
            // union id, otherwise avatarIndex is used, and handleSkinAccept and showGetTips follow
            // the same order.
            Common.Effect.rebound(getBtn, () =>
            {
                //如果已经解锁就直接返回
                if (Skin.SkinManager.getInstance().checkSkinIsUnlock(acceptSuit.dressIndex > 0 ? acceptSuit.getDressTmpUnionID() : acceptSuit.avatarIndex))
                {
                    return;
                }
                
                // The flag is set before the video so the reward callback knows it belongs to this
                // dialog, and cleared when no video shows.
                isAccepting = true;
                if (AdManagerAlnovik.getInstance().showRewardVideo(AdConfig.AD_ID_REWARD) == false)
                {
                    isAccepting = false;
                    NoticeMessage.showNotices("UI/VideoLoading");
                }
            });
        }

        //处理皮肤接受事件
        void handleSkinAccept(object sender, AdRewardEventArgs e)
        {
            // Reward events that arrive without this dialog's pending request are ignored. The
            // flag is cleared before unlocking, so a second reward event does nothing.
            if (false == isAccepting)
            {
                return;
            }
            isAccepting = false;

            int skinNum = acceptSuit.dressIndex > 0 ? acceptSuit.getDressTmpUnionID() : acceptSuit.avatarIndex;

            Skin.SkinManager.getInstance().unlockNewSkin(skinNum);
            global::Common.WaterLogger.Log(TAG, string.Format("handleSkinAccept() - {0}", skinNum));


            // The icon path is built from the chosen skin id; for example, skin 12 loads
            // "HeadIcon/head_12".
            Sprite sp = Resources.Load("HeadIcon/head_" + skinNum, typeof(Sprite)) as Sprite;

            // Both outcomes of the got-item dialog destroy this one; only the confirm callback
            // reports the suit through OnAccepted.
            GetItemDialogCtrl.show(this.transform.parent, sp, Skin.SkinManager.getInstance().getSkinName(skinNum), Skin.SkinManager.getInstance().getSkinQuality(skinNum), Skin.SkinManager.getInstance().getSkinDesc(skinNum), true, (List<Item.ItemInfo> itemList) =>
            {
                if (OnAccepted != null)
                {
                    OnAccepted(acceptSuit);
                }
                hide();
            }, () =>
            {
                hide();
            });
        }

        public void changeStyle(SkinDialogStyle t)
        {
            // Only style Two changes anything; any other value leaves the prefab's sprites and
            // texts as they are.
            if (t == SkinDialogStyle.Two)
            {
                imgBg.sprite = spBg2;
                imgTitle.sprite = spTitleBg2;
                imgName.sprite = spNameBg2;
                txtTitle.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/SkinUnlock");
                txtTitle.transform.Find("Title").GetComponent<Text>().text= Lean.Localization.LeanLocalization.GetTranslationText("UI/SkinUnlock");
                txtBtn.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/Unlock");
            }
        }

        public void showGetTips()
        {
            int uniID = acceptSuit.avatarIndex;
            if (acceptSuit.dressIndex > 0)
            {
                uniID = acceptSuit.getDressTmpUnionID();
            }
            AvatarConfig.Avatar avatar = ConfigsManager.getInstance().avatarConfig.getAvatar(uniID);
            string qualityStr = QualityColorConfig.getOutlineQualityColor(quality);
            
            // Positions 1 and 2 show the treasure hint, 4 the level hint, and any other value the
            // video button. The other two objects follow activeInHierarchy, which is true only
            // when the dialog's parents are active as well, so on an inactive dialog they are
            // switched on too.
            switch (avatar.position)
            {
                //银宝箱获取
                case 1:
                    treasureGetTips.SetActive(true);
                    videoBtn.SetActive(!treasureGetTips.activeInHierarchy);
                    levelGetTips.SetActive(!treasureGetTips.activeInHierarchy);
                    treasureGetTips.transform.Find("TreasureText").GetComponent<Text>().text =  "<color=" + qualityStr + ">" + Lean.Localization.LeanLocalization.GetTranslationText("UI/SliverBoxGet")+ "</color>";
                    break;

                //金宝箱获取
                case 2:
                    treasureGetTips.SetActive(true);
                    videoBtn.SetActive(!treasureGetTips.activeInHierarchy);
                    levelGetTips.SetActive(!treasureGetTips.activeInHierarchy);
                    treasureGetTips.transform.Find("TreasureText").GetComponent<Text>().text =  "<color=" + qualityStr + ">"+ Lean.Localization.LeanLocalization.GetTranslationText("UI/GoldBoxGet") + "</color>";
                    break;

                //玩家等级获取
                case 4:
                    levelGetTips.SetActive(true);
                    videoBtn.SetActive(!levelGetTips.activeInHierarchy);
                    treasureGetTips.SetActive(!levelGetTips.activeInHierarchy);
                    break;

                //其他获取方式
                default:
                    videoBtn.SetActive(true);
                    treasureGetTips.SetActive(!videoBtn.activeInHierarchy);
                    levelGetTips.SetActive(!videoBtn.activeInHierarchy);
                    break;
            }
        }

        public void goToTreasurePage()
        {
            Suit suit = new Suit(0, 0, 4);
            int uniID = acceptSuit.avatarIndex;
            // Copies the avatar, or only the dress when dressIndex is above 0, in which case
            // avatarIndex is reset to 0.
            suit.avatarIndex = uniID;
            if (acceptSuit.dressIndex > 0)
            {
                uniID = acceptSuit.getDressTmpUnionID();
                suit.avatarIndex = 0;
                suit.dressIndex = acceptSuit.dressIndex;
            }

            int boxPosition = ConfigsManager.getInstance().avatarConfig.getAvatar(uniID).position;
            // The config position is lowered by one before the cast to BoxType; for example,
            // position 2 becomes BoxType value 1.
            boxPosition--;
            MainRouteCtrl.GetMainRouteCtrl().showTreasurePageBySuit((Treasure.BoxType) boxPosition, suit);
            hide();
        }
    }
}
