/*
 * Holds the settings of the current duel in one persistent singleton and prepares each round from
 * the selected duel data. Awake keeps the first instance across scene loads and sets up the game's
 * managers once; later copies are destroyed. Start sends the player to a guide scene or Main and
 * checks the network every five minutes. startDuel resets counters; then each startRound fills
 * map, weapons, suits and AI level by duel type before DuelManager starts the round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Common;
using Duel;
using Ad;
using Level;
using Map;
using Weapon;
using Item;
using Config;
using Lean.Localization;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    /// <summary>
    /// Win counters for each side, reset by startDuel.
    /// </summary>
    public int GaucheVictory;
    public int DroiteVictory;
    public float Volume;
    /// <summary>
    /// weaponB is player 1's weapon and weaponR is player 2's, as written into the level archive.
    /// </summary>
    public int weaponB;
    public int weaponR;
    public int map;
    public bool isOnePlayer;
    public bool isRevival;
    public bool TwoPlayerSurvival;
    public bool LeftUser;
    public int AiLevel;
    public bool RandomSameWeapon;
    public bool isLeftWin;

    private int round;
    /// <summary>
    /// Maps a trial weapon id to the round its trial counts from; getTryWeapon expires it after
    /// three rounds.
    /// </summary>
    private Dictionary<int, int> tryWeapon = new Dictionary<int, int>();

    public DuelType duelType = DuelType.One;
    public IDuelData duelData = new FunPatternDuelData();

    public PageType backPageType = PageType.FUN_PATTERN_PAGE;
    public enum PageType
    {
        FUN_PATTERN_PAGE = 0,
        LEVEL_PATTERN_PAGE = 1,
        RANK_PATTERN_PAGE = 2
    }

    /// <summary>
    /// 玩家或Ai使用的服装
    /// </summary>
    public Suit player1Suit;//用户
    public Suit player2Suit;//ai

    public bool showComment;

    private void Awake()
    {
        // This runs on every instance, including a copy about to be destroyed, so the saved
        // language is applied before the singleton check.
        if (SaveData.getInstance().settingSaveData.language != "")
        {
            LeanLocalization.CurrentLanguage = SaveData.getInstance().settingSaveData.language;
        }

        SpManager.getInstance();

        if (Instance == null)
        {
            // Only the first instance sets up config and managers, so later scene loads do not
            // repeat this.
            WaterConfig.getInstance().init();

            Instance = this;
            DontDestroyOnLoad(gameObject.transform.gameObject);
            AdManagerAlnovik.getInstance().init();
            WeaponManager.getInstance().init();
            DuelWeaponManager.getInstance().init();
            ItemManager.getInstance().init();
            Mission.MissionManager.getInstance().init();
            Activity.NeZhaActivityManager.getInstance().init();
            Activity.CardMasterActivityManager.getInstance().Init();
            Shop.ShopManager.getInstance().init();
            IAPManager.getInstance().init();

            // GetInt returns 0 when the key is absent, so the first-open event is sent once, until
            // PlayerPrefs is cleared.
            if (PlayerPrefs.GetInt("first_open") == 0)
            {
                Common.StatUtil.onEvent("60001");
                PlayerPrefs.SetInt("first_open", 1);
            }

            WaterConfig.getInstance().onConfigChanged += handleConfigChanged;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void handleConfigChanged(object sender, ConfigChangedEventArgs e)
    {
        showComment = e.configData.showComment;
    }

    void Start()
    {
        var save = SaveData.getInstance();
        // Guide values 0, 1 and 2 open Guide1, Guide3 and Guide4; any other value opens Main. Only
        // the Guide1 path sets default suits.
        if (save.Guide == 0)
        {
            player1Suit = new Suit(0, 0, 4);
            player2Suit = new Suit(0, 0, 6);
            SceneManager.LoadScene("Guide1");

        }
        else if (save.Guide == 1)
        {
            SceneManager.LoadScene("Guide3");
        }
        else if (save.Guide == 2)
        {
            SceneManager.LoadScene("Guide4");
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
        // First check comes after 300 seconds, then every 300 seconds. It is invoked by name, so
        // renaming NetworkChecker stops it.
        InvokeRepeating("NetworkChecker", 300, 300);
    }

    private void CheckAd()
    {
    }

    private void NetworkChecker()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertDialog go = AlertDialog.Load();

            string title = LeanLocalization.GetTranslationText("UI/Tips");
            string contents = LeanLocalization.GetTranslationText("UI/NetworkTips");
            string ok = LeanLocalization.GetTranslationText("UI/Button/Reconnection");
            string cancel = LeanLocalization.GetTranslationText("UI/Button/Close");


            // The dialog gets a callback that reads reachability again and returns true once the
            // network is back.
            go.init(
                title,
                contents,
                ok,//OK
                cancel,//Cancel
                () => { return Application.internetReachability != NetworkReachability.NotReachable; });

        }
    }

    #region public func
    /// <summary>
    /// 对战前，玩家1摇一摇后重置体型配置
    /// </summary> 
    public void rankSet()
    {
        // The cast assumes duelData is RankPatternDuelData. Player 2 gets a default suit and a
        // skin chosen relative to player 1's. Weapons come from the rank weapon and a random pick
        // over all weapons.
        RankPatternDuelData pdata = duelData as RankPatternDuelData;

        player1Suit = new Suit(pdata.player1Suit);
        if(player1Suit.avatarIndex == 0)
        {
            player1Suit.randomSuitInUnlock();
        }
        Debug.Log("reset");
        player1Suit.dump();

        player2Suit = new Suit(0, 0, 4);
        player2Suit.randomSkin(player1Suit.skinIndex);
        player2Suit.randomSuitInUnlock();

        weaponB = DuelWeaponManager.getInstance().getRankWeapon();
        weaponR = WeaponManager.getInstance().getRandomInAllWeapon(false);
    }

    /// <summary>
    /// 开始一场对战。当所有初始化数据准备完成后调用
    /// </summary>
    public void startDuel()
    {
        // Resets every per-duel counter; it must run before the first startRound so round counts
        // from 1.
        GaucheVictory = 0;
        DroiteVictory = 0;
        round = 0;
        isRevival = false;
        tryWeapon.Clear();
        DuelManager.getInstance().startDuel(duelType);
    }

    /// <summary>
    /// 意外中断对战（用于处理非正常按键返回主页的情况，用于统计）
    /// </summary>
    public void interruptDuel()
    {
        if (duelType == DuelType.Level)
        {
            // Level stats use chapterId * 100 + round; chapter 3 round 5 gives 305.
            Common.StatUtil.failedLevel((duelData as LevelPatternDuelData).chapterId * 100 + getRound());
        }
        DuelManager.getInstance().interruptDuel();
    }

    /// <summary>
    /// 结束一场对战
    /// </summary>
    public void endDuel()
    {
        DuelManager.getInstance().endDuel();
    }

    /// <summary>
    /// 开始一回合对战
    /// </summary>
    public void startRound()
    {
        switch (duelType)
        {
            case DuelType.One:
            case DuelType.Two:
                prepairFunPattern();
                break;
            case DuelType.Rank:
                prepairRankPattern();
                break;
            case DuelType.Level:
                prepairLevelPattern();
                break;
        }
        DuelManager.getInstance().startRound();
    }

    /// <summary>
    /// 结束一回合对战
    /// </summary>
    public void endRound()
    {
        DuelManager.getInstance().endRound();
    }

    /// <summary>
    /// 获取本场对战的回合数（假如死亡会复活，都按一次全新的回合开始）
    /// </summary>
    public int getRound()
    {
        return round;
    }

    /// <summary>
    /// 设置试用武器
    /// </summary>
    /// <param name="tryWeaponId"></param>
    public void setTryWeapon(int tryWeaponId)
    {
        // The first call stores the current round as the trial start. Each repeat for the same id
        // adds 1 to that start, extending the trial by one round.
        if (!tryWeapon.ContainsKey(tryWeaponId))
        {
            tryWeapon.Add(tryWeaponId, round);
        }
        else
        {
            tryWeapon[tryWeaponId] = tryWeapon[tryWeaponId] + 1;
        }

    }

    /// <summary>
    /// 获取当前正在使用的试用武器（未过期时返回试用武器，否则返回0）
    /// </summary>
    /// <returns></returns>
    public int getTryWeapon()
    {
        if (tryWeapon.Count == 0)
        {
            return 0;
        }

        // Only the first key is checked. A trial set at round 2 is returned in rounds 2 to 4 and
        // expires at round 5, where 5 - 2 = 3, which clears every trial weapon.
        var tryWeaponId = new List<int>(tryWeapon.Keys)[0];
        if (round - tryWeapon[tryWeaponId] >= 3)
        {
            WaterLogger.Log("GameManager", string.Format("try weapon is expired, id:{0}", tryWeaponId));
            tryWeapon.Clear();
            return 0;
        }

        WaterLogger.Log("GameManager", string.Format("try weaponId:{0}", tryWeaponId));
        return tryWeaponId;

    }
    #endregion

    #region private func
    private void prepairFunPattern()
    {
        round++;

        FunPatternDuelData pdata = duelData as FunPatternDuelData;
        if (duelType == DuelType.One)
        {
            AiLevel = pdata.aiLevel;
            isOnePlayer = true;
        }
        else if (duelType == DuelType.Two)
        {
            isOnePlayer = false;
        }

        // A map of 0 in the duel data means a random unlocked map.
        map = pdata.map == 0 ? MapManager.getInstance().getRandomUnlockMap() : pdata.map;
        Common.StatUtil.currentMap = map;
        RandomSameWeapon = pdata.isMirrorMode;
        LeftUser = SaveData.getInstance().settingSaveData.isLeftCtrl;
        weaponB = pdata.player1Weapon;
        weaponR = pdata.player2Weapon;
        player1Suit = new Suit(pdata.player1Suit);
        player2Suit = new Suit(pdata.player2Suit);
        // An avatarIndex of 0 is replaced by randomSuitInUnlock, for either player.
        if (player1Suit.avatarIndex == 0)
        {
            player1Suit.randomSuitInUnlock();
        }
        if (player2Suit.avatarIndex == 0)
        {
            player2Suit.randomSuitInUnlock();
        }
    }

    private void prepairLevelPattern()
    {
        LevelPatternDuelData pdata = duelData as LevelPatternDuelData;
        // A revival replays the round with all earlier settings and the same round number; it only
        // logs the start again and clears the flag.
        if (isRevival)
        {
            Common.StatUtil.startLevel(pdata.chapterId * 100 + getRound());
            isRevival = false;
            return;
        }

        ChapterConfig.Chapter chapter = ConfigsManager.getInstance().chapterConfig.getChapter(pdata.chapterId);

        LeftUser = SaveData.getInstance().settingSaveData.isLeftCtrl;
        isOnePlayer = true;

        // A resume restores map, weapons, suits, AI level and round from the archive and skips the
        // increment. A missing archive, or one with chapterId 0, falls through to a fresh round.
        if (pdata.IsResumeArchive())
        {
            LevelSaveData.LevelArchive archiveData = Level.ChapterManager.getInstance().getLevelArchive();

            if (archiveData != null && archiveData.chapterId > 0)
            {
                map = archiveData.map;
                Common.StatUtil.currentMap = map;
                weaponB = archiveData.player1Weapon;
                weaponR = archiveData.player2Weapon;
                player1Suit = archiveData.player1Suit;
                player2Suit = archiveData.player2Suit;
                AiLevel = archiveData.aiLevel;
                round = archiveData.level;
                Common.StatUtil.startLevel(archiveData.chapterId * 100 + archiveData.level);
                return;
            }
        }

        round++;

        // Map and AI weapon are the first entries of shuffled chapter lists; player 1's weapon is
        // not set here.
        map = ListUtil.shuffle(chapter.map)[0];

        weaponR = ListUtil.shuffle(chapter.weaponAI)[0];
        player1Suit = new Suit(pdata.player1Suit);
        if (player1Suit.avatarIndex == 0)
        {
            player1Suit.randomSuitInUnlock();
        }
        // Player 2 starts from Suit(0, 0, 4), gets a chapter-based suit, then a skin chosen
        // relative to player 1's.
        player2Suit = new Suit(0, 0, 4);
        player2Suit.randomSuitByChapter(chapter);
        player2Suit.randomSkin(player1Suit.skinIndex);
        AiLevel = chapter.aiLevel;
        Common.StatUtil.startLevel(pdata.chapterId * 100 + getRound());
    }

    private void prepairRankPattern()
    {
        round++;
        RankPatternDuelData pdata = duelData as RankPatternDuelData;
        LeftUser = SaveData.getInstance().settingSaveData.isLeftCtrl;
        isOnePlayer = true;
        // Player 1's suit is copied only on the first rank round, so it stays for the rest of the
        // duel unless rankSet replaces it.
        if (round == 1)
        {
            player1Suit = new Suit(pdata.player1Suit);

            if(player1Suit.avatarIndex == 0)
            {
                player1Suit.randomSuitInUnlock();
            }
        }

        AiLevel = Rank.RankManager.getInstance().getRankAI();
        // Rank uses getRandomMap, while fun duels use getRandomUnlockMap only when no map is set.
        map = MapManager.getInstance().getRandomMap();
        Common.StatUtil.currentMap = map;
    }

    void OnApplicationPause(bool isPause)
    {
    }
    #endregion
}
