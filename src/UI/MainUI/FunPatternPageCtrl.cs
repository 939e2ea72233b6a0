/*
 * Drives the casual duel setup page. show() loads the saved fun-mode duel data and the duel type
 * from GameManager, and initUI() pushes that data into both player previews, the map picker, the
 * pattern picker and the weapon-and-skin pack. Callbacks wired in Awake and Start, plus the public
 * chooseWeaponEvent and chooseSkinEvent, edit duelData and then call SaveData.save(). initMirror
 * and updateMirror keep mirror mode tied to the weapons, so it can stay on only while both
 * players' weapon is 0. go() checks the map lock and SP before handing duelType and duelData to
 * GameManager, and OnDisable hands them over again whenever the page closes.
 */
using Audio;
using Common;
using Lean.Localization;
using Level;
using Map;
using UI.Common;
using UI.LevelUI;
using Duel;
using UnityEngine;
using UnityEngine.UI;
using Weapon;

namespace UI.MainUI
{
    public class FunPatternPageCtrl : BasePageCtrl
    {
        /// <summary>
        /// Replaced in show() by the saved fun-mode data, so this initial instance only matters
        /// until the page is first shown.
        /// </summary>
        private FunPatternDuelData duelData = new FunPatternDuelData();
        /// <summary>
        /// Only One (player 2 is the AI) and Two (player 2 is a second human) are used here; show()
        /// turns any other value into One.
        /// </summary>
        private DuelType duelType = DuelType.One;

        private MapPickerCtrl mapPickerCtrl;
        private PlayerShowCtrl player1ShowCtrl;
        private PlayerShowCtrl player2ShowCtrl;
        private FunPatternPickerCtrl funPatternPickerCtrl;
        private Pack.WeaponAndSkinPack weaponAndSkinPack;

        private void Awake()
        {
            // Paths follow the prefab hierarchy; if a node is renamed, Find returns null and the
            // GetComponent call throws.
            this.mapPickerCtrl = base.transform.Find("Image SA/Map/MapPicker").GetComponent<MapPickerCtrl>();
            this.mapPickerCtrl.onChanged = this.onMapChanged;
            this.player1ShowCtrl = base.transform.Find("Image SA/Player1/PlayShowUI").gameObject.GetComponent<PlayerShowCtrl>();
            this.player2ShowCtrl = base.transform.Find("Image SA/Player2/PlayShowUI").gameObject.GetComponent<PlayerShowCtrl>();
            this.funPatternPickerCtrl =
                base.transform.Find("Image SA/ButtonGroup/FunPatternPicker").gameObject
                    .GetComponent<FunPatternPickerCtrl>();
            // Pattern changes switch between single and double play, while setting changes only
            // touch mirror mode and control side.
            this.funPatternPickerCtrl.onPatternChanged = this.onPatternChanged;
            this.funPatternPickerCtrl.onSettingChanged = this.onSettingChanged;
            this.weaponAndSkinPack = base.transform.Find("Image SA/WeaponAndSkinPack").gameObject
                .GetComponent<Pack.WeaponAndSkinPack>();
        }

        // Use this for initialization
        void Start()
        {
            // Each player's colour handler writes into that player's own suit and saves at once,
            // so colour picks survive without pressing go.
            this.player1ShowCtrl.setSkinColorChanged ((int colorIndex) => {
                duelData.player1Suit.skinIndex = colorIndex;
                SaveData.getInstance().save();                
            });
            
            this.player2ShowCtrl.setSkinColorChanged ((int colorIndex) => {
                duelData.player2Suit.skinIndex = colorIndex;
                SaveData.getInstance().save();                
            });

            // The AI level reaches duelData only through this callback, and initUI shows it only
            // in single-player mode.
            this.player2ShowCtrl.onAiLevelChanged = (int aiLevel) => {
                this.duelData.aiLevel = aiLevel;
                SaveData.getInstance().save();
            };
        }

        public void show() {


            // A full-screen ad is requested each time the page opens unless ads are banned in the
            // save data.
            if (!SaveData.getInstance().banAds)
            {
                Ad.AdManagerAlnovik.getInstance().showFullScreenVideo(Ad.AdConfig.AD_ID_FULL_SCREEN);
            }

            this.duelType = GameManager.Instance.duelType;
            // Example: returning from the level page leaves DuelType.Level in GameManager, so it
            // becomes One here and is written back.
            if (this.duelType != DuelType.One && this.duelType != DuelType.Two)
            {
                this.duelType = DuelType.One;
                GameManager.Instance.duelType = this.duelType;
            }
            // Must run before initUI, which reads every preview value from duelData.
            this.duelData = SaveData.getInstance().settingSaveData.funDuelData;

            gameObject.SetActive(true);
            this.initUI();

            if (this.onShowed != null)
            {
                this.onShowed();
            }
        }
        
        /// <summary>
        /// Fires whenever the page is deactivated and copies the current selection into
        /// GameManager, so the choice is kept even if go() is never pressed; onClosed lets
        /// HomePageCtrl restore its entrance and effect.
        /// </summary>
        private void OnDisable()
        {
            GameManager.Instance.duelType = this.duelType;
            GameManager.Instance.duelData = this.duelData;


            if (this.onClosed != null)
            {
                this.onClosed();
            }
        }

        private void initUI()
        {
            bool isSinglePlayer = this.duelType == DuelType.One;
            // In single-player mode the second slot becomes the AI opponent.
            this.player2ShowCtrl.setPlayerType(isSinglePlayer ? PlayerType.AI : PlayerType.Player2);

            player1ShowCtrl.updateSkinColor (this.duelData.player1Suit.skinIndex);
            player1ShowCtrl.updateWeapon (this.duelData.player1Weapon);
            player1ShowCtrl.updateHeaderImage (this.duelData.player1Suit.avatarIndex);
            player1ShowCtrl.updateBattleSuit (this.duelData.player1Suit.dressIndex);
            player2ShowCtrl.updateSkinColor (this.duelData.player2Suit.skinIndex);
            player2ShowCtrl.updateWeapon (this.duelData.player2Weapon);
            player2ShowCtrl.updateHeaderImage (this.duelData.player2Suit.avatarIndex);
            player2ShowCtrl.updateBattleSuit (this.duelData.player2Suit.dressIndex);
            
            if (isSinglePlayer) {
                player2ShowCtrl.updateAiLevel (this.duelData.aiLevel);
            }
            
            mapPickerCtrl.updateMapImage(this.duelData.map);
            
            // The control side comes from the global setting, not from duelData; onSettingChanged
            // keeps both of them updated.
            funPatternPickerCtrl.init (isSinglePlayer, this.duelData.isMirrorMode, SaveData.getInstance().settingSaveData.isLeftCtrl);
            
            weaponAndSkinPack.init (this.duelData);

            // Runs last, after the weapons are loaded, so a saved mirror flag is overridden when
            // either weapon is non-zero.
            initMirror ();
        }
        
        private void onMapChanged(int mapId)
        {
            this.duelData.map = mapId;
            SaveData.getInstance().save();
        }

        private void onPatternChanged(bool isSinglePlayer, bool isMirrorMode, bool isLeftCtrl)
        {
            // GameManager is not told here; the new type reaches it through go() or OnDisable.
            this.duelType = isSinglePlayer ? DuelType.One : DuelType.Two;
            
            this.player2ShowCtrl.setPlayerType(isSinglePlayer ? PlayerType.AI : PlayerType.Player2);

            this.duelData.isMirrorMode = isMirrorMode;
            this.duelData.isLeftCtrl = isLeftCtrl;

            // Re-applied because the picker shows a different mirror toggle for single and double
            // play.
            initMirror ();
            
            SaveData.getInstance().save();
        }

        private void onSettingChanged(bool isMirrorMode, bool isLeftCtrl)
        {
            this.duelData.isMirrorMode = isMirrorMode;
            this.duelData.isLeftCtrl = isLeftCtrl;
            // Stored globally as well, so the next initUI starts the picker on the same side.
            SaveData.getInstance().settingSaveData.isLeftCtrl = isLeftCtrl;

            // Turning mirror on clears both weapons to 0, the only state in which initMirror and
            // updateMirror leave mirror mode on.
            if (isMirrorMode) {
                player1ShowCtrl.updateWeapon (0);
                player2ShowCtrl.updateWeapon (0);
                this.duelData.player1Weapon = 0;
                this.duelData.player2Weapon = 0;
            }

            SaveData.getInstance().save();
        }

        public void go()
        {
            // For a locked map the player hears an error and sees a notice that names the chapter
            // that unlocks it, or 0 when no chapter owns the map.
            if (!MapManager.getInstance().isUnlock(this.duelData.map))
            {
                AudioManager.Instance.PlayAudioEffect("Error");
                ChapterConfig.Chapter chapter = ChapterManager.getInstance().getChapterByMap(this.duelData.map);
                NoticeMessage.showNotices("UI/MapLock", "请完成对应关卡解锁地图", chapter == null ? 0 : chapter.id);
            }
            else
            {
                // SP is only checked here; this method deducts nothing. On failure the purchase
                // layer opens and no duel starts.
                if (!SpManager.getInstance().checkSP(1)) {
                    SpBuyLayer.showSpBuyLayer (null, null);
                    return;
                }

                // GameManager must hold the type and data before startDuel runs.
                GameManager.Instance.duelType = this.duelType;
                GameManager.Instance.duelData = this.duelData;
                GameManager.Instance.startDuel();
                LoadingPage.loadDuel();
            }
        }

        public void chooseWeaponEvent(bool isLeft, int index)
        {
            // isLeft picks player 1; otherwise the weapon goes to player 2.
            if (isLeft) {
                player1ShowCtrl.updateWeapon (index);
                this.duelData.player1Weapon = index;
            } else {
                player2ShowCtrl.updateWeapon (index);
                this.duelData.player2Weapon = index;
            }
            // Picking any non-zero weapon forces mirror mode off.
            updateMirror ();

            SaveData.getInstance().save();
        }

        /// <summary>
        /// Pushes the mirror state into the picker. Example: player1Weapon 3 and player2Weapon 0
        /// unticks the toggle and saves false; with both weapons at 0 the saved flag is shown
        /// unchanged.
        /// </summary>
        private void initMirror() 
        {
            bool isSinglePlayer = this.duelType == DuelType.One;
            
            if (this.duelData.player1Weapon != 0 || this.duelData.player2Weapon != 0) {
                if (isSinglePlayer) {
                    funPatternPickerCtrl.updateSingleMirror (false);
                } else {
                    funPatternPickerCtrl.updateDoubleMirror (false);
                }
                this.duelData.isMirrorMode = false;
            } else {
                if (isSinglePlayer) {
                    funPatternPickerCtrl.updateSingleMirror (this.duelData.isMirrorMode);
                } else {
                    funPatternPickerCtrl.updateDoubleMirror (this.duelData.isMirrorMode);
                }
            }
        }

        /// <summary>
        /// Same weapon rule as initMirror, but when both weapons are 0 the flag is read back from
        /// the picker's current toggle instead of being pushed to it.
        /// </summary>
        private void updateMirror()
        {
            bool isSinglePlayer = this.duelType == DuelType.One;
            
            if (this.duelData.player1Weapon != 0 || this.duelData.player2Weapon != 0) {
                if (isSinglePlayer) {
                    funPatternPickerCtrl.updateSingleMirror (false);
                } else {
                    funPatternPickerCtrl.updateDoubleMirror (false);
                }
                this.duelData.isMirrorMode = false;
            } else {
                this.duelData.isMirrorMode = isSinglePlayer ? funPatternPickerCtrl.getSinglePlayerMirror () : funPatternPickerCtrl.getDoublePlayerMirror();
            }
        }

        public void chooseSkinEvent(bool isLeft, int index) 
        {
            // index is turned into a Suit, and only its positive parts replace the current avatar
            // or dress.
            Suit suit = Suit.createByTmpUnionID(index);

            if (isLeft) {
                // Example: a suit with avatarIndex 4 and dressIndex 0 changes only the head icon
                // and keeps the current dress.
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

                // Index 0 resets both avatar and dress to none.
                if (index == 0)
                {
                    this.player1ShowCtrl.updateHeaderImage(0);
                    this.duelData.player1Suit.avatarIndex = 0;

                    this.player1ShowCtrl.updateBattleSuit(0);
                    this.duelData.player1Suit.dressIndex = 0;
                }
            } else {
                if (suit.avatarIndex > 0)
                { 
                    this.player2ShowCtrl.updateHeaderImage(suit.avatarIndex);
                    this.duelData.player2Suit.avatarIndex = suit.avatarIndex;
                }

                if (suit.dressIndex > 0)
                {
                    this.player2ShowCtrl.updateBattleSuit(suit.dressIndex);
                    this.duelData.player2Suit.dressIndex = suit.dressIndex;
                }

                if (index == 0)
                {
                    this.player2ShowCtrl.updateHeaderImage(0);
                    this.duelData.player2Suit.avatarIndex = 0;

                    this.player2ShowCtrl.updateBattleSuit(0);
                    this.duelData.player2Suit.dressIndex = 0;
                }
            }

            // Saved once after either branch has applied its changes.
            SaveData.getInstance().save();
        }
    }
}
