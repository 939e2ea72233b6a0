/*
 * Holds the ad settings as public, mutable statics: app credentials, the reward and full-screen ad
 * IDs, and a table that maps each in-game placement name to a scenario ID. Other code can reassign
 * any of these values at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ad {
    public class AdConfig {
        public static string APP_ID = "";
        public static string APP_KEY = "";
        public static string AD_ID_REWARD = "YOUR_REWARD_AD_ID";
        public static string AD_ID_FULL_SCREEN = "YOUR_FULL_SCREEN_AD_ID";

        /// <summary>
        /// Keys are placement names used by game screens. Indexing with a name that is not listed
        /// throws KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        public static Dictionary<string,string> AdSceneId = new Dictionary<string, string>{
            
            {"summary_reward_dialog", "YOUR_SUMMARY_REWARD_SCENARIO_ID"},
            {"card_master_act_page", "YOUR_CARD_MASTER_SCENARIO_ID"},
            {"new_skin_dialog", "YOUR_NEW_SKIN_SCENARIO_ID"}, // 解锁皮肤的
            {"new_weapon_dialog", "YOUR_NEW_WEAPON_SCENARIO_ID"},
            {"gold_video_getter", "YOUR_GOLD_VIDEO_SCENARIO_ID"}, // 获得金币页面
             {"chapter_reward_dialog", "YOUR_CHAPTER_REWARD_SCENARIO_ID"}, //章节通关奖励双倍
            {"level_failed_dialog", "YOUR_LEVEL_FAILED_SCENARIO_ID"}, // 失败时获得双倍奖励
            {"level_success_result_page", "YOUR_LEVEL_SUCCESS_SCENARIO_ID"},
            {"buy_gold", "YOUR_BUY_GOLD_SCENARIO_ID"},
            {"treasure_box_page", "YOUR_TREASURE_BOX_SCENARIO_ID"}, // 宝藏多福利
            {"rank_buff_reward", "YOUR_TREASURE_BOX_SCENARIO_ID"},
            {"sp_buy", "YOUR_SP_BUY_SCENARIO_ID"},

        };
    }
}
