/*
 * Drives the single-player chapter mode page. show() will not open until ChapterManager reports
 * the mode opened; then it loads the saved level duel data, fills the player preview, chapter
 * picker and pack, and lists the selected chapter's rewards. Each chapter change rebuilds the
 * reward board and is saved. go() checks the chapter lock, spends SP, records the return page and
 * starts the duel. A saved chapter archive is offered for resume shortly after the page opens, and
 * while one exists OnDisable leaves GameManager and onClosed untouched.
 */
using System;
using Audio;
using Common;
using Lean.Localization;
using Level;
using Map;
using Weapon;
using UI.Common;
using UI.LevelUI;
using Duel;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MainUI
{
    public class LevelPatternPageCtrl : BasePageCtrl
    {
        private LevelPatternDuelData duelData = new LevelPatternDuelData();
        /// <summary>
        /// show() always forces this to Level.
        /// </summary>
        private DuelType duelType = DuelType.Level;

        private ChapterPickerCtrl chapterPickerCtrl;
        private PlayerShowCtrl player1ShowCtrl;
        private Transform noticeBoardTf;
        private Text rewardText;
        private Pack.WeaponAndSkinPack weaponAndSkinPack;

        private void Awake()
        {
            this.chapterPickerCtrl = base.transform.Find("Chapter/ChapterPicker").GetComponent<ChapterPickerCtrl>();
            this.chapterPickerCtrl.onChanged = this.onChapterChanged;
            this.player1ShowCtrl = base.transform.Find("Player1/PlayShowUI").gameObject.GetComponent<PlayerShowCtrl>();
            // The reward item views are created under this transform and cleared again on every
            // chapter change.
            this.noticeBoardTf = base.transform.Find("NoticeBoard");
            this.rewardText = base.transform.Find("RewardText").GetComponent<Text>();
            this.weaponAndSkinPack = base.transform.Find("SA/WeaponAndSkinPack").gameObject
                .GetComponent<Pack.WeaponAndSkinPack>();
        }

        // Use this for initialization
        void Start()
        {
            // Only player 1 appears on this page, so only player1Suit receives colour changes.
            this.player1ShowCtrl.setSkinColorChanged ((int colorIndex) => {
                duelData.player1Suit.skinIndex = colorIndex;
                SaveData.getInstance().save();                
            });
        }

        private void OnDisable()
        {
            LevelSaveData.LevelArchive archive = ChapterManager.getInstance().getLevelArchive();
            // While an archive with a chapter id above 0 exists, closing the page skips the
            // GameManager hand-over and the onClosed callback.
            if (archive != null && archive.chapterId > 0)
            {
                return;
            }

            GameManager.Instance.duelType = this.duelType;
            GameManager.Instance.duelData = this.duelData;
            
            if (this.onClosed != null)
            {
                this.onClosed();
            }
        }

        public void show()
        {
            if (!ChapterManager.getInstance().isOpened())
            {
                // The notice receives the unlock threshold from the system config and the number
                // of weapons the player owns.
                NoticeMessage.showNotices("Chapter/Unlock",
                    "", ConfigsManager.getInstance().systemConfig.levelUnlock,
                    WeaponManager.getInstance().countOwned());
                return;
            }
            gameObject.SetActive(true);

            this.duelType = GameManager.Instance.duelType;
            if (this.duelType != DuelType.Level)
            {
                this.duelType = DuelType.Level;
                GameManager.Instance.duelType = this.duelType;
            }
            // Must run before initUI, which reads the chapter id and the suit from this data.
            this.duelData = SaveData.getInstance().settingSaveData.levelDuelData;

            // The chapter is looked up by the saved id, and initUI writes that chapter's id back
            // into duelData.
            this.initUI(ConfigsManager.getInstance().chapterConfig.getChapter(duelData.chapterId));
            
            // Invoke calls the method by its name after 0.8 seconds, so renaming showArchiveDialog
            // silently stops the resume prompt.
            base.Invoke("showArchiveDialog", 0.8f);

            if (this.onShowed != null)
            {
                this.onShowed();
            }
        }

        private void showArchiveDialog()
        {
            // The archive is read again when the delayed call fires, not taken from the moment
            // show() ran.
            LevelSaveData.LevelArchive archive = ChapterManager.getInstance().getLevelArchive();
            if (archive != null && archive.chapterId > 0)
            {
                ChapterResumeDialogCtrl.show(archive);
            }
        }

        private void initUI(ChapterConfig.Chapter currentChapter)
        {
            this.player1ShowCtrl.updateSkinColor(this.duelData.player1Suit.skinIndex);
            this.player1ShowCtrl.updateHeaderImage(this.duelData.player1Suit.avatarIndex);
            this.player1ShowCtrl.updateBattleSuit(this.duelData.player1Suit.dressIndex);
            this.duelData.chapterId = currentChapter.id;
            this.chapterPickerCtrl.selectChapter(this.duelData.chapterId);

            
            weaponAndSkinPack.init (this.duelData);

            this.updateNoticeBoard(currentChapter);
        }
        
        private void onChapterChanged(ChapterConfig.Chapter chapter)
        {
            this.updateNoticeBoard(chapter);

            this.duelData.chapterId = chapter.id;
            SaveData.getInstance().save();
        }

        private void updateNoticeBoard(ChapterConfig.Chapter chapter)
        {
            // A chapter counts as complete only when it is unlocked and its reward has been
            // accepted; both labels then show the received text.
            bool complete = ChapterManager.getInstance().isUnlock(chapter.id) && ChapterManager.getInstance().hasAcceptedReward(chapter.id);
            this.rewardText.text = LeanLocalization.GetTranslationText(complete ? "Chapter/Received" : "Chapter/ClearReward");
            // The child "Text" label gets the same string as its parent.
            this.rewardText.transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText(complete ? "Chapter/Received" : "Chapter/ClearReward");
            // Clearing first keeps items from the previous chapter from piling up when the chapter
            // changes.
            this.removeAllChildren(this.noticeBoardTf);

            GameObject itemPrefab = ResourcesManager.getPrefab("Item");
            // Each reward type gets an item only when its amount is positive. Example: 100 gold, 0
            // silver cards and weapon 0 show a single gold item.
            if (chapter.rewardGoldEx > 0)
            {
                GameObject rewardGold = Instantiate(itemPrefab);
                rewardGold.transform.SetParent(this.noticeBoardTf, false);
                rewardGold.GetComponent<ItemCtrl>().init(new Item.ItemInfo(Item.ItemManager.getInstance().get(Item.EItemEnumId.GOLD_COIN), chapter.rewardGoldEx), false, true);
            }
            if (chapter.rewardSilverCard > 0)
            {
                GameObject rewardSilver = Instantiate(itemPrefab);
                rewardSilver.transform.SetParent(this.noticeBoardTf, false);
                rewardSilver.GetComponent<ItemCtrl>().init(new Item.ItemInfo(Item.ItemManager.getInstance().get(Item.EItemEnumId.SILVER_CARD), chapter.rewardSilverCard), false, true);
            }
            if (chapter.rewardWeapon > 0)
            {
                // The weapon reward is listed only while that weapon is still locked, or after it
                // has been received from this chapter.
                if (WeaponManager.getInstance().isLocked(chapter.rewardWeapon) || ChapterManager.getInstance().hasAcceptedWeaponReward(chapter.id, chapter.rewardWeapon))
                {
                    GameObject rewardWeapon = Instantiate(itemPrefab);
                    rewardWeapon.transform.SetParent(this.noticeBoardTf, false);
                    Item.ItemData itemData = new Item.ItemData();
                    itemData.name = WeaponManager.getInstance().getWeaponName(chapter.rewardWeapon);
                    // The icon is loaded by weapon number, for example "WeaponIcon/weapon_icon_3".
                    itemData.icon = Resources.Load("WeaponIcon/weapon_icon_" + chapter.rewardWeapon, typeof(Sprite)) as Sprite;
                    itemData.quality = WeaponManager.getInstance().getWeaponQuality(chapter.rewardWeapon);
                    itemData.desc = WeaponManager.getInstance().getWeaponDesc(chapter.rewardWeapon);
                    rewardWeapon.GetComponent<ItemCtrl>().init(new Item.ItemInfo(itemData, 1), false, true);
                }
            }
        }

        private void removeAllChildren(Transform tf)
        {
            // Each child is detached before Destroy. Destroy only takes effect at the end of the
            // frame, so without the detach childCount would never fall and the loop would never
            // end.
            while (tf.childCount > 0)
            {
                Transform child = tf.GetChild(0);
                child.SetParent(null, false);
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        public void go()
        {
            // Play is blocked only when the chapter is not unlocked and is also not the current
            // chapter, so the current chapter can always be started.
            if (!ChapterManager.getInstance().isUnlock(this.duelData.chapterId) && 
                ChapterManager.getInstance().getCurrentChapter().id != this.duelData.chapterId)
            {
                AudioManager.Instance.PlayAudioEffect("Error");
                NoticeMessage.showNotices("Chapter/ChapterLock");
            }
            else
            {
                // At least 5 SP must pass the check; those 5 SP are then deducted before the duel
                // starts.
                if (!SpManager.getInstance().checkSP(5)) {
                    SpBuyLayer.showSpBuyLayer (null, null);
                    return;
                }
                SpManager.getInstance().minusSP(5);

                GameManager.Instance.duelType = this.duelType;
                GameManager.Instance.duelData = this.duelData;
                // Tells HomePageCtrl to reopen this page when the duel ends.
                GameManager.Instance.backPageType = GameManager.PageType.LEVEL_PATTERN_PAGE;
                GameManager.Instance.startDuel();
                LoadingPage.loadDuel();
            }
        }

        public void chooseSkinEvent(bool isLeft, int index) 
        {
            // Only positive avatar or dress parts replace the current ones, and index 0 resets
            // both to none.
            Suit suit = Suit.createByTmpUnionID(index);

            // Only the left player exists here; when isLeft is false nothing changes except the
            // save.
            if (isLeft) {
                if (suit.avatarIndex > 0)
                {
                    this.player1ShowCtrl.updateHeaderImage(suit.avatarIndex);
                    this.duelData.player1Suit.avatarIndex = suit.avatarIndex;
                }

                if (suit.dressIndex > 0)
                {
                    this.player1ShowCtrl.updateBattleSuit(suit.dressIndex);
                    this.duelData.player1Suit.dressIndex = suit.dressIndex;
                }

                if (index == 0)
                {
                    this.player1ShowCtrl.updateHeaderImage(0);
                    this.duelData.player1Suit.avatarIndex = 0;

                    this.player1ShowCtrl.updateBattleSuit(0);
                    this.duelData.player1Suit.dressIndex = 0;
                }
            }

            SaveData.getInstance().save();
        }
    }
}
