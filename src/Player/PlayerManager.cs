/*
 * Tracks logins in the saved LoginSaveData through a singleton. login moves the previous login
 * timestamp into lastLoginTime and stamps the current time. It counts a new login day when the
 * calendar date has moved forward, saves, and then fires onLogined with the new timestamp.
 * AdSaveData is a separate serializable pair of counters.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Player
{

    [Serializable]
    public class LoginSaveData
    {
        public long lastLoginTime = 0;
        public long loginTime = 0;
        public int loginDays = 0;
    }

    public class LoginEvent : UnityEvent<long>
    {
    }

    public class PlayerManager
    {

        private PlayerManager()
        {
        }

        private static PlayerManager playManager = new PlayerManager();

        public static PlayerManager getInstance()
        {
            return playManager;
        }
	    
        public LoginEvent onLogined = new LoginEvent();

        public void login()
        {
            // This must come before the new stamp, or the previous login time would be lost.
            SaveData.getInstance().loginSaveData.lastLoginTime = SaveData.getInstance().loginSaveData.loginTime;
            SaveData.getInstance().loginSaveData.loginTime = Common.DateUtil.GetTimeStamp(false);
            var lastTime = Common.DateUtil.GetFromTimeStamp(SaveData.getInstance().loginSaveData.lastLoginTime).Date;
            var currentTime = Common.DateUtil.GetFromTimeStamp(SaveData.getInstance().loginSaveData.loginTime).Date;
            // Only the dates are compared. Example: logins at 09:00 and 21:00 on the same day add
            // no day, while a login the next day adds one; a date earlier than the last one adds
            // nothing.
            if (currentTime.CompareTo(lastTime) > 0)
            {
                SaveData.getInstance().loginSaveData.loginDays++;
            }

            SaveData.getInstance().save();
            onLogined.Invoke(SaveData.getInstance().loginSaveData.loginTime);
        }

        public long getLastLoginTime()
        {
            return SaveData.getInstance().loginSaveData.lastLoginTime;
        }

        public int getLoginDays()
        {
            return SaveData.getInstance().loginSaveData.loginDays;
        }

    }

    [Serializable]
    public class AdSaveData
    {
        public int rvTimes = 0;
        public int insTimes = 0;
        
    }

}
