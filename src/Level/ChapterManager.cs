/*
 * Tracks level-mode chapter progress as a singleton over the saved LevelSaveData, and creates that
 * record if it is absent. Chapter lookups read the chapter config list. Progress lives in
 * SaveData: unlocked chapter ids, the best passed level, the revive count, the in-progress archive
 * and accepted rewards. Each mutating method saves immediately. Unlocking a chapter also unlocks
 * its map when the chapter has exactly one, then fires onChapterUnlocked. acceptReward pays gold,
 * silver keys and possibly a weapon, then records the chapter for hasAcceptedReward and
 * hasAcceptedWeaponReward.
 */
using System.Collections.Generic;
using System.Linq;
using Gold;
using UnityEngine.Events;
using Weapon;
using Map;
using Treasure;

namespace Level
{
    public class ChapterUnlockEvent : UnityEvent<int>
    {
    }

    public class ChapterManager
    {
        private static readonly string TAG = "ChapterManager";
        private static ChapterManager chapterManager = new ChapterManager();

        /// <summary>
        /// Receives the chapter id after the unlock is saved and any single map has been unlocked.
        /// </summary>
        public ChapterUnlockEvent onChapterUnlocked = new ChapterUnlockEvent();

        private List<int> unlockList = new List<int>();

        private ChapterManager()
        {
            // Runs while the static instance is created, so SaveData must be usable the first time
            // ChapterManager is touched.
            init();
        }

        public static ChapterManager getInstance()
        {
            return chapterManager;
        }

        private void init()
        {
            if (SaveData.getInstance().levelSaveData == null)
            {
                SaveData.getInstance().levelSaveData = new LevelSaveData();
            }
        }

        /// <summary>
        /// The current chapter is at index unlocked count + 1 in the config list, and stays at the
        /// last chapter once every chapter is unlocked.
        /// </summary>
        public ChapterConfig.Chapter getCurrentChapter()
        {
            // Example: with 2 chapters unlocked and 5 configured, the index is min(3, 4) = 3; with
            // 4 unlocked it is min(5, 4) = 4.
            var chapterIndex = System.Math.Min(SaveData.getInstance().levelSaveData.unlockChapterList.Count + 1, getChapterCount() - 1);
            return getChapter(chapterIndex);
        }

        public int getCurrentChapterMaxPassedLevel()
        {
            return SaveData.getInstance().levelSaveData.currentChapterMaxPassedLevel;
        }

        public int getChapterCount()
        {
            return ConfigsManager.getInstance().chapterConfig.chapters.Count;
        }

        public int countUnlockedChapter()
        {
            return SaveData.getInstance().levelSaveData.unlockChapterList.Count;
        }

        public ChapterConfig.Chapter getChapter(int index)
        {
            return ConfigsManager.getInstance().chapterConfig.chapters[index];
        }

        public int getChapterIndex(int chapterId)
        {
            var size = ConfigsManager.getInstance().chapterConfig.chapters.Count;
            for (int i = 0; i < size; i++)
            {
                if (ConfigsManager.getInstance().chapterConfig.chapters[i].id == chapterId)
                {
                    return i;
                }
            }

            // An unknown id returns 0, the same result as the first chapter's id.
            return 0;
        }

        public bool isUnlock(int chapterId)
        {
            return SaveData.getInstance().levelSaveData.unlockChapterList.Contains(chapterId);
        }

        public void revive()
        {
            // Example: a stored count of 1 becomes 2, then 3, and further calls change nothing and
            // skip the save.
            if (getCurrentLevelRevivedCount() >= 3)
            {
                return;
            }

            SaveData.getInstance().levelSaveData.currentLevelRevivedCount++;
            SaveData.getInstance().save();
        }

        public int getCurrentLevelRevivedCount()
        {
            // A stored 0 is reported as 1, the same value as the field default and the reset in
            // endChapter.
            if (SaveData.getInstance().levelSaveData.currentLevelRevivedCount == 0)
            {
                return 1;
            }
            return SaveData.getInstance().levelSaveData.currentLevelRevivedCount;
        }

        public void updateTopRecord(int round)
        {
            // Only a strictly higher round is stored; equal or lower rounds leave the save
            // untouched.
            if (round <= SaveData.getInstance().levelSaveData.currentChapterMaxPassedLevel)
            {
                return;
            }

            SaveData.getInstance().levelSaveData.currentChapterMaxPassedLevel = round;
            SaveData.getInstance().save();
        }

        public void unlock(int chapterId)
        {
            // An id already in the list returns early, so the save, the map unlock and the event
            // happen once per chapter.
            if (SaveData.getInstance().levelSaveData.unlockChapterList.Contains(chapterId))
            {
                return;
            }

            SaveData.getInstance().levelSaveData.unlockChapterList.Add(chapterId);
            SaveData.getInstance().save();

            //unlock new map
            var chapter = ConfigsManager.getInstance().chapterConfig.getChapter(chapterId);
            // Chapters listing zero maps or several maps unlock no map here.
            if (chapter.map.Count == 1)
            {
                MapManager.getInstance().unlock(chapter.map[0]);
            }

            onChapterUnlocked.Invoke(chapterId);
        }

        public ChapterConfig.Chapter getChapterByMap(int mapId)
        {
            foreach (ChapterConfig.Chapter chapter in ConfigsManager.getInstance().chapterConfig.chapters)
            {
                // Matches only single-map chapters, the same rule unlock uses; returns null when
                // no chapter matches.
                if (chapter.map.Count == 1 && chapter.map[0] == mapId)
                {
                    return chapter;
                }
            }

            return null;
        }

        public void saveLevelArchive(LevelSaveData.LevelArchive archive)
        {
            // Stores the given archive object as is; passing null clears it, like endChapter does.
            SaveData.getInstance().levelSaveData.levelArchive = archive;
            SaveData.getInstance().save();
        }

        public LevelSaveData.LevelArchive getLevelArchive()
        {
            return SaveData.getInstance().levelSaveData.levelArchive;
        }

        public void endChapter()
        {
            // Ends the in-progress run by clearing its archive and resetting revives to 1 in a
            // single save.
            SaveData.getInstance().levelSaveData.levelArchive = null;
            SaveData.getInstance().levelSaveData.currentLevelRevivedCount = 1;
            SaveData.getInstance().save();
        }

        public bool isOpened()
        {
            // Level mode opens once the number of owned weapons reaches systemConfig.levelUnlock.
            return WeaponManager.getInstance().countOwned() >= ConfigsManager.getInstance().systemConfig.levelUnlock;
        }

        public void acceptReward(ChapterConfig.Chapter chapter)
        {
            GoldManager.getInstance().addGold(chapter.rewardGold);
            // Extra gold is paid on top of rewardGold and is reported to stats separately.
            if (chapter.rewardGoldEx > 0)
            {
                GoldManager.getInstance().addGold(chapter.rewardGoldEx);
                Common.StatUtil.bonus(chapter.rewardGoldEx, Common.StatUtil.BonusSource.REWARD_VIDEO);
            }

            if (chapter.rewardSilverCard > 0)
            {
                TreasureManager.getInstance().addKeysByBoxType(BoxType.Silver, chapter.rewardSilverCard);
                Common.StatUtil.bonus("Key_1", chapter.rewardSilverCard,
                    TreasureManager.getInstance().getBuyKeyCost(BoxType.Silver),
                    Common.StatUtil.BonusSource.REWARD_VIDEO);
            }

            var hasRewardWeapon = false;
            // The weapon is granted only when one is configured and it is still locked; an already
            // owned weapon is skipped and not recorded.
            if (chapter.rewardWeapon > 0 && WeaponManager.getInstance().isLocked(chapter.rewardWeapon))
            {
                WeaponManager.getInstance().unlock(chapter.rewardWeapon);
                var price = ConfigsManager.getInstance().weaponConfig.getWeapon(chapter.rewardWeapon).gold;
                hasRewardWeapon = true;
                Common.StatUtil.bonus("WEAPON_" + chapter.rewardWeapon, 1, price, Common.StatUtil.BonusSource.REWARD_VIDEO);
            }

            //save chapter reward result
            LevelSaveData.ChapterReward chapterReward = new LevelSaveData.ChapterReward();
            // weaponId stays 0 unless a weapon was granted, so hasAcceptedWeaponReward matches a
            // real weapon id only when that weapon came from this chapter.
            chapterReward.chapterId = chapter.id;
            if (hasRewardWeapon)
            {
                chapterReward.weaponId = chapter.rewardWeapon;
            }

            // Adds one entry per call; hasAcceptedReward is true if any entry carries the chapter
            // id.
            SaveData.getInstance().levelSaveData.rewardedChapterList.Add(chapterReward);
            SaveData.getInstance().save();
        }

        public bool hasAcceptedReward(int chapterId)
        {
            foreach (var chapterReward in SaveData.getInstance().levelSaveData.rewardedChapterList)
            {
                if (chapterReward.chapterId == chapterId)
                {
                    return true;
                }
            }


            return false;
        }

        public bool hasAcceptedWeaponReward(int chapterId, int weaponId)
        {
            foreach (var chapterReward in SaveData.getInstance().levelSaveData.rewardedChapterList)
            {
                if (chapterReward.chapterId == chapterId && chapterReward.weaponId == weaponId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
