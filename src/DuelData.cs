/*
 * Carries one duel's settings (map, AI level, modes, and chosen weapon, avatar and color indexes)
 * in a component kept across scene loads.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class DuelData : MonoBehaviour
{
    private static DuelData instance;
    public static DuelData Instance { get { return instance; } }
    private void Awake()
    {
        // A later copy destroys its whole GameObject, so the first instance stays the only one.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public int map;
    public int aiLevel;
    public bool isMirrorMode = false;
    /* 左手模式 */
    public bool isLeftCtrl = false;

    public List<int> weaponIndex;
    public List<int> avatarIndex;
    public List<int> colorIndex;

}
