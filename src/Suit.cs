/*
 * Describes a character outfit as three indices: head avatar, dress and skin color. tmpMap links
 * shared unlock IDs 29–36 to dress indices 1–7. The constructor and the random pickers turn such
 * an ID into a dress index, and getDressTmpUnionID maps it back. Other IDs are treated as avatar
 * indices.
 */
using System.Collections.Generic;
using Common;
using static Global;
using Skin;
using UnityEngine;

[System.Serializable]
public class Suit
{
    /// <summary>
    /// 头部id
    /// </summary>
    [SerializeField]
    private int _avatarIndex;
    public int avatarIndex
    {
        get
        {
            return _avatarIndex;
        }
        set
        {
            _avatarIndex = value;
        }
    }

    /// <summary>
    /// 衣服的id
    /// </summary>
    [SerializeField]
    private int _dressIndex;
    public int dressIndex
    {
        get
        {
            return _dressIndex;
        }
        set
        {
            _dressIndex = value;
        }
    }

    /// <summary>
    /// 肤色索引
    /// </summary>
    [SerializeField]
    private int _skinIndex;
    public int skinIndex
    {
        get
        {
            return _skinIndex;
        }
        set
        {
            _skinIndex = value;
        }
    }


    /// <summary>
    /// Keys are unlock IDs and values are dress indices. IDs that are not keys are used unchanged.
    /// </summary>
    private Dictionary<int, int> tmpMap = new Dictionary<int, int>();

    private void tmpMapCreate()
    {
        tmpMap = new Dictionary<int, int>();
        tmpMap.Add(29, 5);
        tmpMap.Add(30, 2);
        tmpMap.Add(31, 3);
        tmpMap.Add(32, 6);
        tmpMap.Add(33, 1);
        tmpMap.Add(34, 4);
        tmpMap.Add(36, 7);

    }


    /// <summary>
    /// For example, new Suit(0, 30) stores dressIndex 2, while new Suit(0, 2) also stores 2 because
    /// 2 is not a key.
    /// </summary>
    public Suit(int avatarIndex = 0, int dressIndex = 0, int skinIndex = 4)
    {

        tmpMapCreate();

        this.avatarIndex = avatarIndex;
        this.dressIndex = tmpMap.ContainsKey(dressIndex) ? tmpMap[dressIndex] : dressIndex;
        this.skinIndex = skinIndex;
    }

    public Suit(Suit suit)
    {

        // The copied dressIndex is already mapped, so it is not passed through tmpMap again.
        tmpMapCreate();
        this.avatarIndex = suit.avatarIndex;
        this.dressIndex = suit.dressIndex;
        this.skinIndex = suit.skinIndex;
    }

    /// <summary>
    /// 获取颜色
    /// </summary>
    /// <returns></returns>
    public Color getSkinColor()
    {
        // skinIndex must be below the length of ColorConfig.skinColors, or the lookup throws.
        return ColorConfig.skinColors[skinIndex];
    }

    public void randomSkin(List<int> exclude = null)
    {
        int maxSkin = ColorConfig.skinColors.Length;
        skinIndex = RandomUtil.RandomIntList(exclude, maxSkin);
    }

    public void randomSkin(int exclude)
    {
        int maxSkin = ColorConfig.skinColors.Length;
        List<int> exc = new List<int>();
        exc.Add(exclude);
        // Index 0 is passed as an exclusion together with the given index.
        exc.Add(0);
        skinIndex = RandomUtil.RandomIntList(exc, maxSkin);
    }


    public void randomAvatar(List<int> exclude = null)
    {
        int maxAvatar = ConfigsManager.getInstance().avatarConfig.getAvatarCount();

        avatarIndex = RandomUtil.RandomIntList(exclude, maxAvatar);
    }


    /// <summary>
    /// 随机衣服与头像
    /// </summary>
    public void randomSuitInUnlock()
    {
        List<int> unlockSkin = SkinManager.getInstance().getUnlockSkinList();

        List<int> avatarList = new List<int>();
        List<int> dressList = new List<int>();

        // Unlock IDs that are tmpMap keys, or 0, go to the dress pool, and all others go to the
        // avatar pool. 0 is then added to both pools, so neither is empty.
        foreach (var item in unlockSkin)
        {
            if (!tmpMap.ContainsKey(item) && item != 0)
            {
                avatarList.Add(item);
            }
            else
            {
                dressList.Add(item);
            }
        }
        avatarList.Add(0);
        dressList.Add(0);

        avatarIndex = RandomUtil.RandomIntList(null, avatarList);
        int dressId = RandomUtil.RandomIntList(null, dressList);
        dressIndex = tmpMap.ContainsKey(dressId) ? tmpMap[dressId] : dressId;

    }


    /// <summary>
    /// 根据章节随机衣服与头像
    /// </summary>
    public void randomSuitByChapter(ChapterConfig.Chapter chapter)
    {
        int maxAvatar = ConfigsManager.getInstance().avatarConfig.getAvatarCount();


        // The chapter's lists are copied before drawing.
        List<int> avatarList = new List<int>(chapter.headAI);
        List<int> dressList = new List<int>(chapter.skinAI);



        avatarIndex = RandomUtil.RandomIntList(null, avatarList);
        int dressId = RandomUtil.RandomIntList(null, dressList);
        dressIndex = tmpMap.ContainsKey(dressId) ? tmpMap[dressId] : dressId;
    }

    /// <summary>
    /// Reverse lookup: dressIndex 2 returns 30. An index with no matching value, such as 0 or 8, is
    /// returned as-is.
    /// </summary>
    public int getDressTmpUnionID()
    {
        int id = dressIndex;
        if (tmpMap == null) { tmpMapCreate(); }
        foreach (var item in tmpMap) {

            if (item.Value == id) {
                return item.Key;
            }
        }
        return id;
    }

    public static Suit createByTmpUnionID(int id)
    {
        Suit suit = new Suit();
        // A key sets only the dress. Any other ID sets only the avatar, and the other fields keep
        // their defaults (skin 4).
        if (suit.tmpMap.ContainsKey(id))
        {
            suit.dressIndex = suit.tmpMap[id];
        }
        else {
            suit.avatarIndex = id;
        }
        return suit;
    }

    public void dump()
    {
        Debug.LogFormat("Head: [{0}]:{1}", avatarIndex, SkinManager.getInstance().getSkinName(avatarIndex));
        // The dress name is looked up by its unlock ID, not by dressIndex.
        Debug.LogFormat("Dress: [{0}]:{1}", dressIndex, SkinManager.getInstance().getSkinName(getDressTmpUnionID()));
        Debug.LogFormat("Skin: [{0}]", skinIndex);
    }
}
