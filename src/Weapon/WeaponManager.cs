/*
 * Process-wide singleton holding the owned weapon numbers, persisted in PlayerPrefs as a
 * comma-joined list. A WeaponRule, stored there as JSON, keeps two queues: scripted weapons handed
 * out one by one, and video weapons rotated as they are accepted or skipped. PlayerPrefs integers
 * count a video cooldown and assignment checks. Remaining video counts per weapon live in
 * SaveData.weaponVideoTimes, indexed by weapon number; unlockEx spends them for position-3 weapons
 * and unlocks a weapon once its count hits zero. init must run first, since it loads the owned
 * list and seeds the rule and the counts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Events;
using UnityEngine;
using Common;
using System.Linq;
using UI;
using Lean.Localization;
using static Global;

namespace Weapon
{
    /// <summary>
    /// Carries a weapon number; used both for unlocks and for video-count changes.
    /// </summary>
    public class WeaponUnlockEvent : UnityEvent<int> {
    }
    public class WeaponManager
    {
        public delegate void weaponUnlockEventHandler(System.Object sender, WeaponEventArgs e);
        public event weaponUnlockEventHandler onWeaponVideo;
		public WeaponUnlockEvent weaponUnlockEvent = new WeaponUnlockEvent ();
		public WeaponUnlockEvent weaponVideoEvent = new WeaponUnlockEvent ();
        private static readonly string TAG = "WeaponManager";
        /// <summary>
        /// Created eagerly at type initialization; getInstance always returns this one object.
        /// </summary>
        private static WeaponManager weaponMgr = new WeaponManager();

        /// <summary>
        /// unlock never adds weapon 0, and isLocked treats it as owned.
        /// </summary>
        private List<int> unlockedList = new List<int>();
        private WeaponManager()
        {
        }

        public static WeaponManager getInstance()
        {
            return weaponMgr;
        }

        public void init() {
            // A stored "3,5,8" becomes [3, 5, 8], and int.Parse throws on any entry that is not a
            // number. With nothing stored, the config's DEFAULT weapons other than id 0 become
            // owned and are saved.
            string unlockedStr = PlayerPrefs.GetString("player.weapons");
            if (!string.IsNullOrEmpty(unlockedStr)) {
                string[] ss = unlockedStr.Split(',');
                this.unlockedList = new List<int>(Array.ConvertAll(ss, int.Parse));
            } else {
                this.unlockedList = getDefaultWeapons();
                PlayerPrefs.SetString("player.weapons", string.Join(",", this.unlockedList));
            }

            // Seeded once: the scripted queue starts with the default weapons and the video queue
            // with systemConfig.videoWeapon.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("player.weapons.random.rule"))) {
                WeaponRule rule = new WeaponRule();
                rule.randomWeapon = getDefaultWeapons();
                rule.videoWeapon = getVideoWeapons();
                saveRandomRule(rule);
            }

			// Slot 0 holds 0, and slot i holds 0 for an owned weapon i, else its vTimes. With four
			// config weapons, only weapon 2 owned, and vTimes 5 and 2 for weapons 1 and 3, the
			// list is [0, 5, 0, 2].
			if (SaveData.getInstance().weaponVideoTimes == null || SaveData.getInstance().weaponVideoTimes.Count == 0) {
				List<int> weaponVideoTimes = new List<int> ();
				weaponVideoTimes.Add (0);
				for (int i = 1; i < ConfigsManager.getInstance ().weaponConfig.weapons.Count; i++) {
					WeaponConfig.Weapon w = ConfigsManager.getInstance ().weaponConfig.getWeapon (i);
					if (unlockedList.Contains (i)) {
						weaponVideoTimes.Add (0);
					} else {
						weaponVideoTimes.Add (w.vTimes);
					}
				}
				DumpUtil.DumpList (weaponVideoTimes);
				SaveData.getInstance ().weaponVideoTimes = weaponVideoTimes;
			}
			// When the config gains weapons, their vTimes are appended and saved: 4 stored and 6
			// configured adds slots 4 and 5.
			if (SaveData.getInstance ().weaponVideoTimes.Count < ConfigsManager.getInstance ().weaponConfig.weapons.Count) {
				int oldCount = SaveData.getInstance ().weaponVideoTimes.Count;
				for (int i = ConfigsManager.getInstance ().weaponConfig.weapons.Count, j = oldCount; j < i; j++) {
					SaveData.getInstance ().weaponVideoTimes.Add (ConfigsManager.getInstance ().weaponConfig.getWeapon (j).vTimes);
				}
				SaveData.getInstance ().save ();
			}
        }

        private List<int> getDefaultWeapons() {
            List<int> result = new List<int> ();
            foreach (WeaponConfig.Weapon w in ConfigsManager.getInstance().weaponConfig.weapons) {
                if (w.source == WeaponConfig.WeaponSource.DEFAULT && w.id != 0) {
                    result.Add(w.id);
                }
            }
            return result;
        }

        private List<int> getVideoWeapons()
        {
            return ConfigsManager.getInstance().systemConfig.videoWeapon;
        }

        public bool isLocked(int weaponNum)
        {
            if (weaponNum == 0) {
                return false;
            }
            return !unlockedList.Contains(weaponNum);
        }

        /// <summary>
        /// True when any listed weapon is locked; an empty list gives false.
        /// </summary>
        public bool isLocked(List<int> weaponNums)
        {
            foreach (int i in weaponNums) {
                if (isLocked(i)) {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Position-3 weapons spend times from their count, clamped at 0, raise weaponVideoEvent,
		/// and unlock only at zero. Count 3 with times 1 leaves 2 and stays locked; times 5 leaves
		/// 0 and unlocks. Other positions unlock at once.
		/// </summary>
		public void unlockEx(int weaponNum,int times = 1) {
			if (ConfigsManager.getInstance ().weaponConfig.getWeapon (weaponNum).position == 3) {
				minusWeaponVideoTimes (weaponNum, times);
				if (weaponVideoEvent != null) {
					weaponVideoEvent.Invoke (weaponNum);
				}
				if (checkCanUnlockWeapon (weaponNum)) {
					unlock (weaponNum);
				}
			} else {
				unlock (weaponNum);
			}
		}

        /// <summary>
        /// Weapon 0 is ignored. A repeated number is not added twice, but the list is saved again.
        /// The weapon is removed from the video queue if queued, and weaponUnlockEvent is raised
        /// only when a rule string is stored and parses.
        /// </summary>
        public void unlock(int weaponNum)
        {
            if (weaponNum == 0) {
                return;
            }
            if (!unlockedList.Contains(weaponNum)) {
                unlockedList.Add(weaponNum);
            }
            PlayerPrefs.SetString("player.weapons", string.Join(",", unlockedList));

            string ruleStr = PlayerPrefs.GetString("player.weapons.random.rule");
            if (string.IsNullOrEmpty(ruleStr)) {
                return;
            }
            WeaponRule rule = JsonUtility.FromJson<WeaponRule>(ruleStr);
            if (rule == null) {
                return;
            }
            if (rule.videoWeapon.Count > 0 && rule.videoWeapon.Contains(weaponNum)) {
                // Removes the first occurrence only.
                rule.videoWeapon.RemoveAt(rule.videoWeapon.IndexOf(weaponNum));
            }
            saveRandomRule(rule);
            weaponUnlockEvent.Invoke(weaponNum);
        }

        /// <summary>
        /// Each call parses a fresh copy, so edits stick only after saveRandomRule.
        /// </summary>
        private WeaponRule getRandomRule()
        {
            string ruleStr = PlayerPrefs.GetString("player.weapons.random.rule");
            if (string.IsNullOrEmpty(ruleStr)) {
                return null;
            }
            return JsonUtility.FromJson<WeaponRule>(ruleStr);
        }

        /// <summary>
        /// Pops the head of the scripted queue: [4, 7] returns 4 and stores [7]. Returns 0 when the
        /// queue is empty or no rule exists.
        /// </summary>
        public int getCustomRandomWeapon()
        {
            WeaponRule rule = getRandomRule();
            if (rule == null || rule.randomWeapon.Count == 0) {
                return 0;
            }
            int weapon = rule.randomWeapon[0];
            rule.randomWeapon.RemoveAt(0);
            saveRandomRule(rule);
            return weapon;
        }

        public int getRandomWeapon(bool exWeapon = false)
        {
            // Draws an owned weapon, redrawing weapon 31 unless exWeapon.
            int index = UnityEngine.Random.Range(0, unlockedList.Count);
            if (!exWeapon) {
                while (unlockedList[index] == 31) {
                    index = UnityEngine.Random.Range(0, unlockedList.Count);
                }
            }
            return unlockedList[index];
        }

        /// <summary>
        /// Overwrites the stored rule with its JsonUtility form and logs it.
        /// </summary>
        private void saveRandomRule(WeaponRule rule)
        {
            string ruleStr = JsonUtility.ToJson(rule);
            PlayerPrefs.SetString("player.weapons.random.rule", ruleStr);
            WaterLogger.Log(TAG, string.Format("save weapon random: {0}", ruleStr));
        }

        /// <summary>
        /// False while no rule is stored, so the queue counts as used up only once a rule exists
        /// and its scripted list is empty.
        /// </summary>
        public bool isCustomRandomOver()
        {
            WeaponRule rule = getRandomRule();
            if (rule == null) {
                return false;
            }
            return rule.randomWeapon.Count == 0;
        }

        /// <summary>
        /// Resets the cooldown and spends the weapon's vTrial count through unlockEx. If the weapon
        /// is still locked, it drops the video queue head and appends the weapon without touching
        /// the cooldown again. The stat event carries weaponId.
        /// </summary>
        public void acceptWeapon(int weaponNum, bool addWeaponCd = true)
        {
            PlayerPrefs.SetInt("player.weapons.video.cd", 0);

			unlockEx(weaponNum,ConfigsManager.getInstance ().weaponConfig.getWeapon(weaponNum).vTrial);

            if (isLocked(weaponNum)) {
                skipAcceptWeapon(weaponNum, false);
            }

            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("weaponId",weaponNum.ToString());
            StatUtil.onEvent("90003",properties);

        }

		/// <summary>
		/// Spends a single count, with no cooldown reset and no queue change.
		/// </summary>
		public void acceptWeaponInMain(int weaponNum){
			unlockEx (weaponNum,1);
			Dictionary<string, string> properties = new Dictionary<string, string>();
			properties.Add("weaponId",weaponNum.ToString());
			StatUtil.onEvent("90003",properties);
		}

        /// <summary>
        /// Drops the queue head and appends weaponNum if absent: [5, 9] skipping 5 gives [9, 5].
        /// clear resets the cooldown.
        /// </summary>
        public void skipAcceptWeapon(int weaponNum, bool clear = true)
        {
            WeaponRule rule = getRandomRule();
            if (rule == null) {
                return;
            }
            rule.videoWeapon.RemoveAt(0);
            if (!rule.videoWeapon.Contains(weaponNum)) {
                rule.videoWeapon.Add(weaponNum);
            }
            saveRandomRule(rule);
            if (clear) {
                PlayerPrefs.SetInt("player.weapons.video.cd", 0);
            }
        }

        /// <summary>
        /// True when no counter exists or the next step reaches WEAPON_VIDEO_CD; otherwise the
        /// counter is stepped. With a limit of 3: stored 0 gives false and becomes 1, stored 1
        /// gives false and becomes 2, stored 2 gives true and stays 2. Later calls keep returning
        /// true until acceptWeapon, or skipAcceptWeapon with clear, resets it.
        /// </summary>
        public bool checkVideoWeaponCd()
        {
            if (!PlayerPrefs.HasKey("player.weapons.video.cd")) {
                return true;
            }
            int cd = PlayerPrefs.GetInt("player.weapons.video.cd", 0);
            if (cd + 1 >= Global.WeaponConfig.WEAPON_VIDEO_CD) {
                return true;
            }
            cd++;
            PlayerPrefs.SetInt("player.weapons.video.cd", cd);
            return false;
        }

        /// <summary>
        /// Same pattern with a fixed limit: false on the first two calls and true from the third
        /// on; nothing in this class resets the counter.
        /// </summary>
        public bool checkFirstAcceptTimeWithAssignWeapon()
        {
            int time = PlayerPrefs.GetInt("player.weapons.assign.times", 0);
            if (time + 1 >= 3) {
                return true;
            }
            time++;
            PlayerPrefs.SetInt("player.weapons.assign.times", time);
            return false;
        }

        /// <summary>
        /// Peeks at the video queue head without removing it; 0 when the queue is empty.
        /// </summary>
        public int getNextVideoWeapon()
        {
            WeaponRule rule = getRandomRule();
            if (rule == null || rule.videoWeapon.Count == 0) {
                return 0;
            }
            return rule.videoWeapon[0];
        }

        /// <summary>
        /// Weapon 0 reads as the localized random label. Other weapons look up WEAPON_NAME by
        /// number and translate WEAPON/&lt;key&gt;, or give an empty string for an empty key.
        /// </summary>
        public string getWeaponName(int weaponNum)
        {
            if (weaponNum == 0) {
                return LeanLocalization.GetTranslationText("UI/Random");
            }
            string key = Global.WeaponConfig.WEAPON_NAME[weaponNum];
            if (string.IsNullOrEmpty(key)) {
                return string.Empty;
            }
            return LeanLocalization.GetTranslationText("WEAPON/" + key);
        }

        /// <summary>
        /// Same lookup under WEAPON/Desc/; weapon 0 has no description.
        /// </summary>
        public string getWeaponDesc(int weaponNum)
        {
            if (weaponNum == 0) {
                return string.Empty;
            }
            string key = Global.WeaponConfig.WEAPON_NAME[weaponNum];
            if (string.IsNullOrEmpty(key)) {
                return string.Empty;
            }
            return LeanLocalization.GetTranslationText("WEAPON/Desc/" + key);
        }

        /// <summary>
        /// Predicts, without writing, what checkVideoWeaponCd would allow. It returns 0 while
        /// scripted weapons remain or the video queue is empty, the video head when no counter
        /// exists, and otherwise the head only if the next step reaches WEAPON_VIDEO_CD.
        /// </summary>
        public int getAcceptWeaponBeforeNextRound()
        {
            WeaponRule rule = getRandomRule();
            if (rule == null) {
                return 0;
            }
            if (rule.randomWeapon.Count > 0 || rule.videoWeapon.Count == 0) {
                return 0;
            }
            if (rule.randomWeapon.Count == 0 && !PlayerPrefs.HasKey("player.weapons.video.cd")) {
                return rule.videoWeapon[0];
            }
            int cd = PlayerPrefs.GetInt("player.weapons.video.cd", 0);
            cd++;
            if (cd >= Global.WeaponConfig.WEAPON_VIDEO_CD) {
                return rule.videoWeapon[0];
            }
            return 0;
        }

        public int getRandomInAllWeapon(bool exWeapon = false)
        {
            // Integer Range excludes the upper bound, so index is a config position. Position 0 is
            // always redrawn, and 31 and 32 are too unless exWeapon; the weapon id at the final
            // position is returned.
            int index = UnityEngine.Random.Range(0, ConfigsManager.getInstance().weaponConfig.weapons.Count);
            List<int> exInt = new List<int>();
            exInt.Add(0);
            if (!exWeapon) {
                exInt.Add(31);
				exInt.Add (32);
            }
            while(exInt.Contains(index)) {
                index = UnityEngine.Random.Range(0, ConfigsManager.getInstance().weaponConfig.weapons.Count);
            }
            return ConfigsManager.getInstance().weaponConfig.getWeapon(index).id;
        }

        public int countOwned()
        {
            return unlockedList.Count;
        }

        public List<int> getUnlockedWeapoinList()
        {
            // Sorts a copy, putting a after b when compare(a, b) holds; the locked list below uses
            // the opposite sense.
            List<int> list = new List<int>(unlockedList);
            list.Sort(delegate(int a, int b) {
                return ConfigsManager.getInstance().weaponConfig.compare(a, b) ? 1 : ConfigsManager.getInstance().weaponConfig.compare(b, a) ? -1 : 0;
            });
            return list;
        }

        public List<int> getLockedWeaponList()
        {
            List<int> list = new List<int>();
            foreach (WeaponConfig.Weapon w in ConfigsManager.getInstance().weaponConfig.weapons) {
                if (!unlockedList.Contains(w.id)) {
                    list.Add(w.id);
                }
            }
            list.Sort(delegate(int a, int b) {
                return ConfigsManager.getInstance().weaponConfig.compare(a, b) ? -1 : ConfigsManager.getInstance().weaponConfig.compare(b, a) ? 1 : 0;
            });
            return list;
        }

        /// <summary>
        /// Sorts the caller's list in place, putting a before b when compareQuality(a, b) holds.
        /// </summary>
        public void sortWeaponListByQuality(List<int> list)
        {
            list.Sort(delegate(int a, int b) {
                return ConfigsManager.getInstance().weaponConfig.compareQuality(a, b) ? -1 : ConfigsManager.getInstance().weaponConfig.compareQuality(b, a) ? 1 : 0;
            });
        }
        public int getWeaponQuality(int weaponNum)
        {
            return ConfigsManager.getInstance().weaponConfig.getWeapon(weaponNum).quality;
        }

        /// <summary>
        /// Resources.Load returns null when no icon exists at WeaponIcon/weapon_icon_&lt;n&gt;.
        /// </summary>
        public Sprite getWeaponSprite(int weaponNum)
        {
            return Resources.Load<Sprite>("WeaponIcon/" + "weapon_icon_" + weaponNum);
        }

        public int getWeaponPrice(int weaponNum)
        {
            return ConfigsManager.getInstance().weaponConfig.getWeapon(weaponNum).gold;
        }

        /// <summary>
        /// A shop pack binding overrides the configured source.
        /// </summary>
        public WeaponConfig.WeaponSource getWeaponSource(int weaponNum)
        {
            var source = ConfigsManager.getInstance().weaponConfig.getWeapon(weaponNum).source;
            if (ConfigsManager.getInstance().shopConfig.isBindedPackWeapon(weaponNum)) {
                source = WeaponConfig.WeaponSource.SHOP;
            }
            return source;
        }

        public Color getWeaponQualityColor(int weaponNum)
        {
            return QualityColorConfig.getQualityColor(getWeaponQuality(weaponNum));
        }


		public int getWeaponVideoTimes(int weaponNum){
			return SaveData.getInstance ().weaponVideoTimes [weaponNum];
		}

		/// <summary>
		/// 次数上限
		/// </summary>
		/// <returns>The weapon video times max.</returns>
		/// <param name="weaponNum">Weapon number.</param>
		public int getWeaponVideoTimesMax(int weaponNum){
			return ConfigsManager.getInstance ().weaponConfig.getWeapon (weaponNum).vTimes;
		}

		/// <summary>
		/// Clamps at zero and saves at once: a count of 2 minus 3 stores 0.
		/// </summary>
		public void minusWeaponVideoTimes(int weaponNum,int times){
			int tempWeaponTimes = SaveData.getInstance ().weaponVideoTimes [weaponNum];
			if (tempWeaponTimes < times) {
				tempWeaponTimes = 0;
			} else {
				tempWeaponTimes -= times;
			}
			SaveData.getInstance ().weaponVideoTimes [weaponNum] = tempWeaponTimes;
			SaveData.getInstance ().save ();
		}

		/// <summary>
		/// Unlock is allowed only once the remaining count reaches exactly zero.
		/// </summary>
		public bool checkCanUnlockWeapon(int weaponNum){
			if (SaveData.getInstance ().weaponVideoTimes [weaponNum] == 0) {
				return true;
			}
			return false;
		}

	}

    /// <summary>
    /// Both queues are public fields, so JsonUtility writes and reads them.
    /// </summary>
    [Serializable]
    public class WeaponRule
    {
        public List<int> randomWeapon = new List<int>();
        public List<int> videoWeapon = new List<int>();
    }

}
