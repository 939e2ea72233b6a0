/*
 * Sends analytics events to Umeng and logs each call under the WaterAnalysis tag. onEvent formats
 * the parameters for the log, then picks the Umeng overload depending on whether any parameters
 * exist. The level and item helpers pass their arguments straight through. Both bonus overloads
 * map the local BonusSource onto Umeng's source enum the same way. The public static fields hold
 * session values that none of these methods read or write.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common {
    public class StatUtil {
        private static readonly string TAG ="WaterAnalysis";
        /// <summary>
        /// Implicit numbering makes REWARD_VIDEO 1 and TREASURE_GET 2.
        /// </summary>
        public enum BonusSource {
            FIGHT_VICTORY = 0,
            REWARD_VIDEO,
            TREASURE_GET
        }

        public static long gameBeginTimeStamp = 0;

        public static int currentMap = 0;
        public static int currentWeapon = 0;
        public static int currentWeaponR = 0;
        public static long roundStartTime = 0;

        public static void onEvent(string eventId) {
            onEvent(eventId, null);
        }

        public static void onEvent(string eventId, Dictionary<string,string> param) {
            // A null map becomes empty, so null and empty parameters take the same path, which is
            // the single-argument Event call.
            if(param == null) {
                param  =new Dictionary<string, string>();
            }
            var paramStr = "";
            // For {a:1, b:2} it builds "a: 1,b: 2,". The Remove call then drops the trailing
            // comma. Pair order follows the dictionary's enumeration order.
            foreach(KeyValuePair<string, string> valuePair in param) {
                paramStr += string.Format("{0}: {1}", valuePair.Key, valuePair.Value) + ",";
            }
            if(paramStr != "")
                WaterLogger.Log(TAG, string.Format("onEvent - eventId:{0}, {1}", eventId, paramStr.Remove(paramStr.Length-1))); 
            else
                WaterLogger.Log(TAG, string.Format("onEvent - eventId:{0}", eventId));
            if(param.Count > 0) {   
                Umeng.Analytics.Event(eventId, param);
            } else {
                Umeng.Analytics.Event(eventId);
            }
            
        }
        
        /// <summary>
        /// The level is sent as its decimal string, so 12 becomes "12".
        /// </summary>
        public static void startLevel(int level) {
            Umeng.GA.StartLevel(level.ToString());
            WaterLogger.Log(TAG, string.Format("Level - startLevel - level:{0}", level));
        }

        public static void failedLevel(int level) {
            Umeng.GA.FailLevel(level.ToString());
            WaterLogger.Log(TAG, string.Format("Level - failedLevel - level:{0}", level));

        }
        
        public static void finishLevel(int level) {
            Umeng.GA.FinishLevel(level.ToString());
            WaterLogger.Log(TAG, string.Format("Level - finishLevel - level:{0}", level));

        }

        public static void use(string item, int amount, double price) {
            Umeng.GA.Use(item, amount, price);
            WaterLogger.Log(TAG, string.Format("Item - use - item:{0}, amount:{1},price:{2}", item, amount, price));

        }
        public static void buy(string item, int amount, double price) {
            Umeng.GA.Buy(item, amount, price);
            WaterLogger.Log(TAG, string.Format("Item - buy - item:{0}, amount:{1},price:{2}", item, amount, price));
        }

        /// <summary>
        /// FIGHT_VICTORY maps to Source2 and TREASURE_GET to Source4. REWARD_VIDEO and any other
        /// value map to Source3. The log shows the local enum name, not the Umeng one.
        /// </summary>
        public static void bonus(double coin, BonusSource source) {
            Umeng.GA.BonusSource usource = Umeng.GA.BonusSource.Source3;
            switch(source) {
                case BonusSource.FIGHT_VICTORY:
                    usource = Umeng.GA.BonusSource.Source2;
                    break;
                case BonusSource.TREASURE_GET:
                    usource = Umeng.GA.BonusSource.Source4;
                    break;
                default:
                    usource = Umeng.GA.BonusSource.Source3;
                    break;
            }
            Umeng.GA.Bonus(coin, usource);
            WaterLogger.Log(TAG, string.Format("bonus - coin:{0}, source:{1}", coin, source.ToString() ));

        }
        /// <summary>
        /// Uses the same source mapping as the coin overload, but reports an item, an amount and a
        /// price.
        /// </summary>
        public static void bonus(string item, int amount, double price, BonusSource source) {
            Umeng.GA.BonusSource usource = Umeng.GA.BonusSource.Source3;
            switch(source) {
                case BonusSource.FIGHT_VICTORY:
                    usource = Umeng.GA.BonusSource.Source2;
                    break;
                case BonusSource.TREASURE_GET:
                    usource = Umeng.GA.BonusSource.Source4;
                    break;
                default:
                    usource = Umeng.GA.BonusSource.Source3;
                    break;
            }
            Umeng.GA.Bonus(item, amount, price, usource);
            WaterLogger.Log(TAG, string.Format("bonus - item:{0}, amount:{1},price:{2}, source:{3}", item, amount, price, source ));

        }
    }
    
}
