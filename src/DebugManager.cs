/*
 * Keeps a debug flag and a routine that grants test content. openGM sets the flag only when the
 * active scene is named Main and an object tagged Debug exists; nothing here clears it. gm unlocks
 * skins 0–34 and weapons 0–33, sets chapters 1–29 and maps 1–31 in the save data, then saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 2021/10/27 debug管理类
/// </summary>
public class DebugManager
{
    private static DebugManager debugManager;
    public static DebugManager getInstance()
    {
        if (debugManager == null)
        {
            debugManager = new DebugManager();
        }
        return debugManager;
    }

    private bool _isDebugMode;

    /// <summary>
    /// 获取是否是调试模式
    /// </summary>
    /// <returns></returns>
    public bool isDebugMode()
    {
        return _isDebugMode;
    }

    /// <summary>
    /// 送道具
    /// </summary>
    public void gm()
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();//新建一个空数组 

        //解锁所有皮肤
        for (int i = 0; i <= 34; i++)
        {
            if (!Skin.SkinManager.getInstance().checkSkinIsUnlock(i))
            {
                Skin.SkinManager.getInstance().unlockNewSkin(i);
            }
        }

        //解锁所有武器
        for (int i = 0; i <= 33; i++)
        {
            // Weapon ids 0 to 33 inclusive (34 ids).
            if (Weapon.WeaponManager.getInstance().isLocked(i))
            {
                Weapon.WeaponManager.getInstance().unlock(i);
            }
        }

        list.Clear();

        //解锁所有章节
        for (int i = 1; i <= 29; i++)
        {
            list.Add(i);
        }
        // Takes a copy, so the Clear and refill for maps that follows leaves the chapter list
        // unchanged.
        SaveData.getInstance().levelSaveData.unlockChapterList = new System.Collections.Generic.List<int>(list);

        //解锁所有地图
        list.Clear();
        for (int i = 1; i <= 31; i++)
        {
            list.Add(i);
        }
        // Hands over the list itself, not a copy, so the save data keeps this instance.
        SaveData.getInstance().unlockMapList = list;

        SaveData.getInstance().save();
    }

    /// <summary>
    /// 打开GM开关
    /// </summary>
    public void openGM()
    {
        if (SceneManager.GetActiveScene().name == "Main")
        {
            GameObject obj = GameObject.FindGameObjectWithTag("Debug");
            // FindGameObjectWithTag gives null when no active object has the tag, and then the
            // flag keeps its current value.
            if (obj)
            {
                _isDebugMode = true;
            }
        }
    }
}
