/*
 * Runs the ranked-mode setup page. show refuses to open until ranked mode is unlocked, forces the
 * duel type to Rank, loads the saved rank duel data and fills player 1's preview and the
 * weapon-and-skin pack from it. Skin choices update both the preview and that duel data and then
 * save. go spends 5 SP, hands the data to GameManager and loads the duel. OnEnable refreshes the
 * reward button's tip marker.
 */
using Common;
using Duel;
using Pack;
using Rank;
using UI.Common;
using UI.MainUI;
using UnityEngine;
using Weapon;

namespace UI.MainUI
{
    public class RankPatternPageCtrl : BasePageCtrl
    {

        [SerializeField]
        private Transform rewardBtn;
        [SerializeField]
        private GameObject rewardDialog;

        public GameObject dragonSlayerUnlock;

        private PlayerShowCtrl player1ShowCtrl;
        

        private WeaponAndSkinPack weaponAndSkinPack;

        private RankPatternDuelData duelData = new RankPatternDuelData();

        private Duel.DuelType duelType = Duel.DuelType.Rank;

        void Awake()
        {
            this.player1ShowCtrl = this.transform.Find("Player1/PlayShowUI").gameObject.GetComponent<PlayerShowCtrl>();
            this.weaponAndSkinPack = this.transform.Find("SA/WeaponAndSkinPack").gameObject.GetComponent<WeaponAndSkinPack>();

        }

        void OnEnable()
        {
            // The tip marker on the reward button is shown only while RankManager reports that a
            // reward can be received.
            rewardBtn.Find("Tips").gameObject.SetActive(RankManager.getInstance().canReveiveReward());
        }

        public void show()
        {
            // While ranked mode is locked, a notice shows the division unlock requirement from the
            // system config along with the number of weapons owned, and the page stays hidden.
            if (!RankManager.getInstance().isOpened())
            {
                NoticeMessage.showNotices("Division/Unlock", "", ConfigsManager.getInstance().systemConfig.divisionUnlock,
                 WeaponManager.getInstance().countOwned());
                return;
            }
            this.gameObject.SetActive(true);

            // The dragon slayer unlock popup appears when its show flag is 0 or it can be unlocked
            // now, and never once it is already unlocked.
            if (SaveData.getInstance().DragonSlayerShow == 0 || RankManager.getInstance().canUnlockDragonSlayer())
            {
                if (!RankManager.getInstance().isDragonSlayerUnlock())
                {
                    DragonSlayerUnlock.Load().transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);
                }
            }

            this.duelType = GameManager.Instance.duelType;
            if (this.duelType != Duel.DuelType.Rank)
            {
                this.duelType = Duel.DuelType.Rank;
                GameManager.Instance.duelType = this.duelType;
            }
            this.duelData = SaveData.getInstance().settingSaveData.rankDuelData;

            // onShowed from BasePageCtrl is raised only after the UI has been filled.
            initUI();
            if (onShowed != null)
            {
                onShowed();

            }
        }

        private void initUI()
        {
            this.player1ShowCtrl.updateSkinColor(duelData.getPlayer1Suit().skinIndex);
            this.player1ShowCtrl.updateHeaderImage(duelData.getPlayer1Suit().avatarIndex);
            this.player1ShowCtrl.updateBattleSuit(duelData.getPlayer1Suit().dressIndex);
            // A colour change on the model writes the new skin index into player 1's suit. This
            // handler does not save.
            this.player1ShowCtrl.setSkinColorChanged( (colorIndex) => {
                duelData.player1Suit.skinIndex = colorIndex;
            });
            this.weaponAndSkinPack.init(this.duelData);

        }

        public void chooseWeaponEvent(bool isLeft, int index)
        {

        }

        /// <summary>
        /// 选择皮肤事件
        /// </summary>
        /// <param name="isLeft">判断角色，1P为true</param>
        /// <param name="index">皮肤ID</param>
        public void chooseSkinEvent(bool isLeft, int index)
        {
            Suit suit = Suit.createByTmpUnionID(index);
            if (isLeft)
            {
                // Only parts above zero are applied, so a suit with avatar 3 and dress 0 changes
                // the head and keeps the current outfit. Index 0 resets both parts to 0.
                if (suit.avatarIndex > 0)
                {
                    this.player1ShowCtrl.updateHeaderImage(suit.avatarIndex);
                   
                    duelData.player1Suit.avatarIndex = suit.avatarIndex;
                }
                if (suit.dressIndex > 0)
                {
                    this.player1ShowCtrl.updateBattleSuit(suit.dressIndex);
                    duelData.player1Suit.dressIndex = suit.dressIndex;
                }
                if (index == 0)
                {
                    this.player1ShowCtrl.updateHeaderImage(0);
                    duelData.player1Suit.avatarIndex = 0;
                    this.player1ShowCtrl.updateBattleSuit(0);
                    duelData.player1Suit.dressIndex = 0;
                }
                

            }
            SaveData.getInstance().save();

        }

        
        public void go()
        {
            // Without 5 SP the SP purchase layer opens and nothing is spent. Otherwise 5 SP are
            // deducted before the duel is set up.
            if (!SpManager.getInstance().checkSP(5))
            {
                SpBuyLayer.showSpBuyLayer();
                return;

            }
            SpManager.getInstance().minusSP(5);

            GameManager.Instance.duelType = Duel.DuelType.Rank;
            GameManager.Instance.duelData = duelData;
            GameManager.Instance.backPageType = GameManager.PageType.RANK_PATTERN_PAGE;
            GameManager.Instance.rankSet();
            GameManager.Instance.startDuel();

            RankManager.getInstance().gameStart();
            LoadingPage.loadDuel();
        }

        public void openReward()
        {

            UI.Common.Effect.rebound(rewardBtn, () =>
            {
                this.rewardDialog.SetActive(true);
            });
        }
    }
}
