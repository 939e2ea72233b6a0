/*
 * The serializable save record for chapter progress: the best passed level in the current chapter,
 * the unlocked chapter ids, the revive count, an optional in-progress LevelArchive and the list of
 * chapters whose reward was taken. LevelArchive holds a run's chapter, level, both players'
 * weapons and suits, AI level and map. ChapterReward keeps weaponId 0 when no weapon was given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Level
{
    [System.Serializable]
    public class LevelSaveData
    {
        [SerializeField] public int currentChapterMaxPassedLevel = 0;
        [SerializeField] public LevelArchive levelArchive = null;
        [SerializeField] public List<int> unlockChapterList = new List<int>();
        /// <summary>
        /// Starts at 1, the same value that endChapter resets it to.
        /// </summary>
        [SerializeField] public int currentLevelRevivedCount = 1;

        [System.Serializable]
        public class LevelArchive
        {
            [SerializeField] public int chapterId;
            [SerializeField] public int level;
            [SerializeField] public int player1Weapon;
            [SerializeField] public Suit player1Suit = new Suit(0, 0, 4);
            [SerializeField] public int player2Weapon;
            [SerializeField] public Suit player2Suit = new Suit(0, 0, 7);
            [SerializeField] public int aiLevel;
            [SerializeField] public int map;
        }

        [SerializeField]
        public List<ChapterReward> rewardedChapterList = new List<ChapterReward>();

        [System.Serializable]
        public class ChapterReward
        {
            [SerializeField] public int chapterId;
            [SerializeField] public int weaponId;
        }
    }
}
