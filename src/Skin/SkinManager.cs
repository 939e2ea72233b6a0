/*
 * Tracks which avatar skins are unlocked, mirrors that set into save data, and supplies skin
 * names, descriptions, prices, quality and icons from localization, configuration and resources.
 * getInstance builds the singleton lazily and fills an in-memory dictionary from
 * SaveData.UnlockSkins; unlockNewSkin adds to that dictionary, writes a fresh list back to save
 * data and raises skinUnlockEvent. The list queries read SaveData.UnlockSkins directly, where skin
 * 0 stands for the random choice. A separate set records which skin colors are in use, with a cap
 * enforced by useSkinColor.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.Events;

namespace Skin
{
    public class SkinUnlockEvent : UnityEvent<int>
    {
    }

    public class SkinManager
    {
        private const string TAG = "SkinManager";
        private static SkinManager skinManager = null;
        /// <summary>
        /// Keys are unlocked skin ids; the value is always true, so only membership matters.
        /// </summary>
        private Dictionary<int, bool> unlockSkin;
        public SkinUnlockEvent skinUnlockEvent = new SkinUnlockEvent();
        private HashSet<int> usedSkinColorList = new HashSet<int>();

        public static SkinManager getInstance()
        {
            if (skinManager == null)
            {
                skinManager = new SkinManager();
                skinManager.init();
            }

            return skinManager;
        }

        public void init()
        {
            buildUnlockSkin();
        }

        private void buildUnlockSkin()
        {
            var saveData = SaveData.getInstance();
            unlockSkin = new Dictionary<int, bool>();
            foreach (var i in saveData.UnlockSkins)
            {
                // Dictionary.Add throws on a repeated key, so a saved list holding the same id
                // twice makes the build fail.
                unlockSkin.Add(i, true);
            }
        }

        public bool checkSkinIsUnlock(int index)
        {
            if (unlockSkin == null)
            {
                // Builds the dictionary from save data on first use if it has not been built yet.
                buildUnlockSkin();
            }

            return unlockSkin.ContainsKey(index);
        }

        public bool checkSkinIsUnlock(List<int> skinList)
        {
            foreach (var skin in skinList)
            {
                if (!checkSkinIsUnlock(skin))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Precondition: the skin is still locked, since Dictionary.Add throws for an id already
        /// present; TreasureManager checks checkSkinIsUnlock before calling this.
        /// </summary>
        public void unlockNewSkin(int index)
        {
            var saveData = SaveData.getInstance();
            unlockSkin.Add(index, true);
            var keys = unlockSkin.Keys;
            // deep copy
            var list = new List<int>();
            // Assigning a new list rather than the live key collection keeps save data independent
            // of later changes to the dictionary.
            foreach (var i in keys)
            {
                list.Add(i);
            }

            saveData.UnlockSkins = list;
            skinUnlockEvent.Invoke(index);
        }

        /// <summary>
        /// For example, saved ids [0, 4, 7] give a count of 2.
        /// </summary>
        public int getUnlockSkinCount()
        {
            // remove use_random's 0
            return SaveData.getInstance().UnlockSkins.Count - 1;
        }

        public bool isSkinColorUsed(int skinColorIndex)
        {
            return usedSkinColorList.Contains(skinColorIndex);
        }

        public void useSkinColor(int skinColorIndex)
        {
            // The check runs before adding, so up to three colors can be held; a fourth is
            // rejected with a warning, and adding a color already held leaves the count unchanged.
            if (usedSkinColorList.Count > 2)
            {
                WaterLogger.LogWarning(TAG, "skin color used over 2");
                return;
            }

            usedSkinColorList.Add(skinColorIndex);
        }

        public bool unuseSkinColor(int skinColorIndex)
        {
            return usedSkinColorList.Remove(skinColorIndex);
        }

        public String getSkinName(int skinIndex)
        {
            if (skinIndex == 0)
            {
                return Lean.Localization.LeanLocalization.GetTranslationText("UI/Random");
            }
            return Lean.Localization.LeanLocalization.GetTranslationText("AVATAR/Head" + skinIndex);
        }

        public String getSkinDesc(int skinIndex)
        {
            if (skinIndex == 0)
            {
                return String.Empty;
            }
            return Lean.Localization.LeanLocalization.GetTranslationText("AVATAR/Desc/Head" + skinIndex);
        }

        // 获取已解锁皮肤
        public List<int> getUnlockSkinList()
        {
            List<int> list = new List<int>(SaveData.getInstance().UnlockSkins);
            // Only a 0 in the first position is dropped; a 0 elsewhere would stay in the list.
            if (list[0] == 0)
            {
                list.RemoveAt(0);
            }
            // compare(a, b) being true yields 1, placing a after b; if neither direction holds,
            // the pair counts as equal.
            list.Sort((a, b) =>
            {
                return ConfigsManager.getInstance().avatarConfig.compare(a, b) ? 1 : ConfigsManager.getInstance().avatarConfig.compare(b, a) ? -1 : 0;
            });
            return list;
        }

        // 获取未解锁的皮肤
        public List<int> getLockSkinList()
        {
            List<int> list = new List<int>();
            foreach (var skin in ConfigsManager.getInstance().avatarConfig.avatars)
            {
                // A skin is locked when it is listed in the avatar config but absent from the
                // saved unlocks.
                if (!SaveData.getInstance().UnlockSkins.Contains(skin.id))
                    list.Add(skin.id);
            }
            list.Sort((a, b) =>
            {
                return ConfigsManager.getInstance().avatarConfig.compare(a, b) ? 1 : ConfigsManager.getInstance().avatarConfig.compare(b, a) ? -1 : 0;
            });
            return list;
        }

        // 按品质排序皮肤
        public void sortSkinListByQuality(List<int> list)
        {
            list.Sort(
                (a, b) =>
                {
                    // Inverted compared with the other sorts: the higher quality goes first.
                    return ConfigsManager.getInstance().avatarConfig.compareQuality(a, b) ? -1 : ConfigsManager.getInstance().avatarConfig.compareQuality(b, a) ? 1 : 0;
                }
            );
        }

        public int getSkinQuality(int skinId)
        {
            return ConfigsManager.getInstance().avatarConfig.getAvatar(skinId).quality;
        }

        public Sprite getSkinIconSprite(int skinId)
        {
            return Resources.Load<Sprite>("HeadIcon/icon/icon_" + skinId);
        }

        public int getSkinPrice(int skinId)
        {
            return ConfigsManager.getInstance().avatarConfig.getAvatar(skinId).gold;
        }

        public Color getSkinQualityColor(int skinId)
        {
            return QualityColorConfig.getQualityColor(getSkinQuality(skinId));
        }
    }
}
