using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系统配置: unlock thresholds, rank scoring, video rewards and prices, loaded from Configs/SystemConfig.
/// </summary>
public class SystemConfig : ScriptableObject
{
    /// <summary>
    /// Weapons owned to open the level and the rank modes.
    /// </summary>
    public int levelUnlock;
    public int divisionUnlock;

    /// <summary>
    /// Weapons a ranked session may use.
    /// </summary>
    public int divisionWeaponLimit;

    /// <summary>
    /// A rank buff lasts rankBuffMaxTime minutes or rankBuffMaxCount battles.
    /// </summary>
    public int rankBuffMaxTime;
    public int rankBuffMaxCount;

    /// <summary>
    /// Rank points of a win or a loss, indexed by the streak 1..5 (index 0 unused).
    /// </summary>
    public List<int> winDidvision = new List<int>();

    /// <summary>
    /// Rank points of the top division.
    /// </summary>
    public int maxDivision;

    /// <summary>
    /// Weapons unlocked by watching videos.
    /// </summary>
    public List<int> videoWeapon = new List<int>();

    /// <summary>
    /// Gold videos a day and the gold of each, from the first video (gold1) to the last (gold5).
    /// </summary>
    public int goldVideoTimesPerDay;
    public int gold1ByVideo;
    public int gold2ByVideo;
    public int gold3ByVideo;
    public int gold4ByVideo;
    public int gold5ByVideo;

    /// <summary>
    /// Gold of the first, second and later revives in a chapter.
    /// </summary>
    public int re1;
    public int re2;
    public int re3;

    /// <summary>
    /// Gold price of a silver key (card1) and a gold key (card2).
    /// </summary>
    public int card1;
    public int card2;
}
