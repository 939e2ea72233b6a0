/*
 * Keeps the saved list of weapons a player takes into ranked duels. A single instance is created
 * when the type loads; init subscribes it to weapon unlocks, so that when the owned count reaches
 * the division limit exactly, the list becomes the first that many unlocked weapons. Callers can
 * replace the list within the limit, draw a random weapon from it, or get a copy of it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Weapon
{
    public class WeaponEventArgs : System.EventArgs
    {
        public readonly int weaponNum;
        public WeaponEventArgs()
        {

        }
        public WeaponEventArgs(int weaponNum)
        {
            this.weaponNum = weaponNum;
        }
    }

	public class DuelWeaponManager
	{
        private DuelWeaponManager()
		{

		}

		public static DuelWeaponManager getInstance()
		{
			return duelWeaponMgr;
		}

		public void init()
		{
            WeaponManager.getInstance().weaponUnlockEvent.AddListener(weaponUnlock);
        }

        public bool isUsed(int weaponNum)
        {
            return SaveData.getInstance().duelWeaponList.Contains(weaponNum);
        }

        public int countUsed()
        {
            return SaveData.getInstance().duelWeaponList.Count;
        }

        public int getRankWeapon()
        {
            var saveData = SaveData.getInstance();
            // Random.Range with ints excludes the maximum, so each entry is equally likely; an
            // empty list makes index 0 out of range.
            var index = Random.Range(0, saveData.duelWeaponList.Count);
            return saveData.duelWeaponList[index];
        }

        public bool setRankUsedWeapons(List<int> ids)
        {
            if (ids.Count > ConfigsManager.getInstance().systemConfig.divisionWeaponLimit)
            {
                return false;
            }
            // Stores the caller's list itself, so later changes to that list alter the saved one.
            SaveData.getInstance().duelWeaponList = ids;
            return true;
        }

        private void weaponUnlock(int weaponNum)
        {
            // With a limit of 3, the third unlock fills the list; a fourth unlock sees a count of
            // 4 and changes nothing.
            if(WeaponManager.getInstance().countOwned() == ConfigsManager.getInstance().systemConfig.divisionWeaponLimit)
            {
                var list = new List<int>();
                var allWeaponList = WeaponManager.getInstance().getUnlockedWeapoinList();
                for (int i = 0; i < ConfigsManager.getInstance().systemConfig.divisionWeaponLimit; i++)
                {
                    list.Add(allWeaponList[i]);
                }
                SaveData.getInstance().duelWeaponList = list;
            }
        }

        public List<int> getDuelWeapons()
        {
            return new List<int>(SaveData.getInstance().duelWeaponList);
        }


        private static DuelWeaponManager duelWeaponMgr = new DuelWeaponManager();
    }
}
