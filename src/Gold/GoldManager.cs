/*
 * Keeps the player's gold balance in SaveData behind a singleton that is created on first use.
 * addGold and minusGold change the balance and then fire goldRefreshEvent with the new total, so
 * listeners can redraw. A daily count of video-reward purchases is also kept in SaveData.
 * checkBuyGoldTime refills that count from the system config on a new day, and canBuyGold runs it
 * before testing the count. buyGold spends one use per purchase, except in debug mode, where it
 * adds a fixed 5000 and keeps the count.
 */
using Gold;
using UnityEngine;

namespace Gold
{
    public class GoldRefreshEvent : UnityEngine.Events.UnityEvent<int>
    {
        
    }

    public class GoldManager
    {
        public GoldRefreshEvent goldRefreshEvent = new GoldRefreshEvent();
        /// <summary>
        /// The instance is created and init runs on the first call, so the daily allowance is
        /// refreshed before any caller reads it.
        /// </summary>
        public static GoldManager getInstance()
        {
            if (goldManager == null)
            {
                goldManager = new GoldManager();
                goldManager.init();
            }

            return goldManager;
        }

        private static GoldManager goldManager;

        public void init()
        {
            checkBuyGoldTime();
        }

        public void addGold(int g)
        {
            SaveData.getInstance().gold += g;
            goldRefreshEvent.Invoke(SaveData.getInstance().gold);
        }

        /// <summary>
        /// The subtraction is all or nothing. With 30 gold, minusGold(50) returns false, leaves the
        /// balance at 30 and fires no event.
        /// </summary>
        public bool minusGold(int g)
        {
            if (SaveData.getInstance().gold < g)
            {
                return false;
            }

            SaveData.getInstance().gold -= g;
            goldRefreshEvent.Invoke(SaveData.getInstance().gold);
            return true;
        }

        public int getGold()
        {
            return SaveData.getInstance().gold;
        }

        public Sprite getGoldIcon(int gold = 0)
        {
            return Resources.Load<Sprite>($"Item/item_1");
        }

        /// <summary>
        /// A stored time of DateTime.MinValue means no time was ever saved. Only calendar dates are
        /// compared, so a purchase at 23:00 followed by a check at 00:10 the next day still refills
        /// the count.
        /// </summary>
        public void checkBuyGoldTime()
        {
            if (SaveData.getInstance().buyGoldTime == System.DateTime.MinValue)
            {
                SaveData.getInstance().buyGoldTime = System.DateTime.Now;
                SaveData.getInstance().buyGoldTimes = ConfigsManager.getInstance().systemConfig.goldVideoTimesPerDay;
            }
            else
            {
                if (SaveData.getInstance().buyGoldTime.Date < System.DateTime.Now.Date)
                {
                    SaveData.getInstance().buyGoldTime = System.DateTime.Now;
                    SaveData.getInstance().buyGoldTimes = ConfigsManager.getInstance().systemConfig.goldVideoTimesPerDay;
                }
            }
        }

        public bool canBuyGold()
        {
            checkBuyGoldTime();
            if (SaveData.getInstance().buyGoldTimes > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The gold argument is used only outside debug mode. Only that path reports the bonus to
        /// StatUtil.
        /// </summary>
        public void buyGold(int gold)
        {
            if (!canBuyGold())
            {
                return;
            }

            if (DebugManager.getInstance().isDebugMode())
            {
                GoldManager.getInstance().addGold(5000);
            }
            else
            {
                GoldManager.getInstance().addGold(gold);
                Common.StatUtil.bonus(gold, Common.StatUtil.BonusSource.REWARD_VIDEO);
            }

            if (!DebugManager.getInstance().isDebugMode())
            {
                SaveData.getInstance().buyGoldTimes -= 1;
            }
        }
    }
}
