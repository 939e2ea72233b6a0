/*
 * Holds the player's whole persistent state as one object that JsonUtility serializes into the
 * PlayerPrefs key SaveData. A single instance is built when the class is first used: its key is
 * loaded, with defaults written first if the key is missing, and old data is upgraded in
 * checkData. Most property setters store the field and call save, which rewrites the full JSON and
 * fires saveEvent. DateTime values are kept as strings in the form yyyyMMddHH:mm:ss. Values
 * changed without a saving setter reach storage only on the next save.
 */
using Activity;
using Common;
using Duel;
using Player;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class SaveData
{
    /// <summary>
    /// Listeners run after every write, so the UI can refresh whenever any saved value changes.
    /// </summary>
    public UnityEvent saveEvent = new UnityEvent();

    /// <summary>
    /// Created in the static initializer, so the first access to SaveData reads PlayerPrefs.
    /// </summary>
    private static readonly SaveData saveData = createSaveData();

    [SerializeField] private LoginSaveData _loginSaveData;

    //皮肤
    [SerializeField] private List<int> _unlockSkins;

    [SerializeField] private string _lastTimeSP;
    /// <summary>
    /// Not serialized; _lastTimeSP holds its persisted text, and createSaveData rebuilds this value
    /// after loading.
    /// </summary>
    private DateTime lastTimeSP;

    [SerializeField] private int _sp;


    //存储最新玩法版本
    [SerializeField] private int _verCode;

    [SerializeField] private int _guide;

    //排位武器
    [SerializeField]
    private List<int> _rankWeaponList;

    //段位积分
    [SerializeField]
    private int _rankPoint;


    //段位当天领取buff次数
    [SerializeField]
    private int _rbCount;

    //段位领取buff时间
    [SerializeField]
    private string _rbTime;

    //段位buff的数据
    [SerializeField]
    private List<string> _rbs;

    // 屠龙者 是否已经显示动效
    [SerializeField]
    private int _dragonSlayerShow = 0;
    // 每日排位奖励已领取
    [SerializeField] private List<int> _rankReceivedRewards = new List<int>();
    // 每日排位奖励
    [SerializeField] private List<int> _rankRewards = new List<int>();
    // 不杯奖励
    [SerializeField] private DuelSaveData _duelSaveData = new DuelSaveData();
    // 活动
    [SerializeField] private ActivitySaveData _activitySaveData = new ActivitySaveData();

    //解锁地图
    [SerializeField]
    private List<int> _unlockMapList;

    [SerializeField]
    private Level.LevelSaveData _levelSaveData;

    //金币
    [SerializeField]
    private int _gold;

    [SerializeField]
    private string _silverBoxTime;

    [SerializeField]
    private string _goldBoxTime;

    [SerializeField]
    private int _silverKey;

    [SerializeField]
    private int _goldKey;

    [SerializeField]
    private string _buyGoldTime;

    [SerializeField]
    private int _buyGoldTimes;

    [SerializeField]
    private Common.SettingSaveData _settingSaveData;

    // 看视频试用武器次数
    [SerializeField]
    private List<int> _weaponVideoTimes;

    // 广告
    [SerializeField]
    private AdSaveData _adSaveData = new AdSaveData();

    [SerializeField]
    private bool _banAds;

    public static SaveData getInstance()
    {
        return SaveData.saveData;
    }

    public LoginSaveData loginSaveData
    {
        set { _loginSaveData = value; save(); }
        get { return _loginSaveData; }
    }

    public List<int> UnlockSkins
    {
        set { _unlockSkins = value; save(); }
        get { return _unlockSkins; }
    }

    public DateTime LastTimeSP
    {
        // Unlike most setters, this one does not call save; the new text is written on the next
        // save triggered by any other change.
        set
        {
            lastTimeSP = value;
            _lastTimeSP = value.ToString("yyyyMMddHH:mm:ss");
        }
        get { return lastTimeSP; }
    }

    public int SP
    {
        set { _sp = value; save(); }
        get
        {
            return _sp;
        }
    }

    public int Guide
    {
        set { _guide = value; save(); }
        get { return _guide; }
    }

    public List<int> duelWeaponList
    {
        set { _rankWeaponList = value; save(); }
        // Returns a copy, so edits to the returned list are lost unless the list is assigned back
        // through the setter, which saves.
        get { return new List<int>(_rankWeaponList); }
    }

    /**
		     * 默认积分0
		     */
    public int rankPoint
    {
        set { _rankPoint = value; save(); }
        get { return _rankPoint; }
    }

    public int rankBuffCount
    {
        get { return _rbCount; }
    }

    public DateTime rankBuffTime
    {
        get
        {
            // An unset time reads as DateTime.MinValue, so any elapsed-time check against it
            // treats it as long past.
            if (_rbTime == null || _rbTime == "")
            {
                return DateTime.MinValue;
            }
            return DateUtil.ParseTime(_rbTime);
        }
    }

    public List<string> rankBuffs
    {
        set { _rbs = value; save(); }
        get { return _rbs; }
    }

    public int DragonSlayerShow
    {
        set { _dragonSlayerShow = value; save(); }
        get { return _dragonSlayerShow; }
    }

    public List<int> unlockMapList
    {
        set { _unlockMapList = value; save(); }
        get { return _unlockMapList; }
    }

    public Level.LevelSaveData levelSaveData
    {
        set { _levelSaveData = value; save(); }
        get { return _levelSaveData; }
    }

    public int gold
    {
        set { _gold = value; save(); }
        get { return _gold; }
    }

    public DateTime silverBoxTime
    {
        // Not saved here; the box and buy-gold time setters rely on a later save to persist.
        set { _silverBoxTime = value.ToString("yyyyMMddHH:mm:ss"); }
        get
        {
            if (_silverBoxTime == null || _silverBoxTime == "")
            {
                return DateTime.MinValue;
            }
            return DateUtil.ParseTime(_silverBoxTime);
        }
    }

    public DateTime goldBoxTime
    {
        set { _goldBoxTime = value.ToString("yyyyMMddHH:mm:ss"); }
        get
        {
            if (_goldBoxTime == null || _goldBoxTime == "")
            {
                return DateTime.MinValue;
            }
            return DateUtil.ParseTime(_goldBoxTime);
        }
    }

    public int silverKey
    {
        set { _silverKey = value; save(); }
        get { return _silverKey; }
    }

    public int goldKey
    {
        set { _goldKey = value; save(); }
        get { return _goldKey; }
    }

    public DateTime buyGoldTime
    {
        set { _buyGoldTime = value.ToString("yyyyMMddHH:mm:ss"); }
        get
        {
            if (_buyGoldTime == null || _buyGoldTime == "")
            {
                return DateTime.MinValue;
            }
            return DateUtil.ParseTime(_buyGoldTime);
        }
    }

    public int buyGoldTimes
    {
        set { _buyGoldTimes = value; save(); }
        get { return _buyGoldTimes; }
    }

    /// <summary>
    /// The list getters here return the live list, so in-place edits change memory but are written
    /// only when save runs.
    /// </summary>
    public List<int> rankReceivedRewards
    {
        set { _rankReceivedRewards = value; save(); }
        get { return _rankReceivedRewards; }
    }

    public List<int> rankRewards
    {
        set { _rankRewards = value; save(); }
        get { return _rankRewards; }
    }

    public Common.SettingSaveData settingSaveData
    {
        set { _settingSaveData = value; save(); }
        get { return _settingSaveData; }
    }

    public List<int> weaponVideoTimes
    {
        set { _weaponVideoTimes = value; save(); }
        get { return _weaponVideoTimes; }
    }

    public DuelSaveData duelSaveData
    {
        set { _duelSaveData = value; save(); }
        get { return _duelSaveData; }
    }

    public ActivitySaveData activitySaveData
    {
        set { _activitySaveData = value; save(); }
        get { return _activitySaveData; }
    }

    public bool banAds
    {
        set { _banAds = value; save(); }
        get { return _banAds; }
    }

    public AdSaveData adSaveData
    {
        set { _adSaveData = value; save(); }
        get { return this._adSaveData; }
    }

    public void save()
    {
        // Every call rewrites the full object; nothing is saved partially.
        var saveDataStr = JsonUtility.ToJson(this);
        Debug.Log("Saved: " + saveDataStr);
        PlayerPrefs.SetString("SaveData", saveDataStr);

        saveEvent.Invoke();
    }

    public static SaveData createSaveData()
    {
        // On a fresh install, a default object with 30 SP at version 2 is written first, so the
        // load below always has JSON to read.
        if (!PlayerPrefs.HasKey("SaveData"))
        {
            Debug.Log("NEW SAVEDATA");

            SaveData saveData = new SaveData();
            saveData._sp = 30;
            saveData._verCode = 2;
            saveData.save();
        }
        // New data also goes through this load and checkData, so defaults and upgrades follow one
        // path.
        SaveData sd = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("SaveData"));
        checkData(sd);
        // An empty stored time cannot reach this parse, because checkData fills _lastTimeSP first.
        sd.lastTimeSP = DateUtil.ParseTime(sd._lastTimeSP);
        return sd;
    }

    /**
		     * 兼容旧版本
		     */
    private static void checkData(SaveData saveData)
    {
        // Version 0 data gets 30 SP and an SP timer starting now, and is saved at version 1. It
        // then falls through the next check, so 0 becomes 1 and then 2 in one load.
        if (saveData._verCode == 0)
        {
            saveData._sp = 30;
            saveData._verCode = 1;
            saveData._lastTimeSP = System.DateTime.Now.ToString("yyyyMMddHH:mm:ss");
            saveData.save();
        }
        if (saveData._verCode == 1)
        {
            // This bump is kept only in memory until some later save writes it.
            saveData._verCode = 2;
        }

        if (saveData._lastTimeSP == "" || saveData._lastTimeSP == null)
        {
            saveData._lastTimeSP = System.DateTime.Now.ToString("yyyyMMddHH:mm:ss");
        }
        // An empty skin list gets skin 0 unlocked; assigning through UnlockSkins saves at once.
        if (saveData.UnlockSkins.Count == 0)
        {
            saveData.UnlockSkins = new List<int>() { 0 };
        }
    }

    /// <summary>
    /// The rank buff count and time have no property setters and change only through these two
    /// methods, each of which saves.
    /// </summary>
    public void setRankbuffCount(int count)
    {
        _rbCount = count;
        save();
    }

    public void setRankbuffTime(DateTime time)
    {
        _rbTime = time.ToString("yyyyMMddHH:mm:ss");
        save();
    }
}
