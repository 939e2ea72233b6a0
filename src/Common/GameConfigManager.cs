/*
 * Loads game-config.json from the app's bundled assets, keeps its android entry and copies the ad
 * app id, app key and ad unit ids into the static AdConfig fields. init runs the steps in order:
 * build the platform path, read the text, parse it with JsonUtility, then bind to AdConfig.
 * isReady is set only if every step succeeds; any failure logs an error and leaves it false. The
 * singleton instance and getConfig expose the parsed entry to other code.
 */
using System;
using System.IO;
using Ad;
using Common;
using UnityEngine;
using UnityEngine.Networking;

namespace Common
{
   
    public class GameConfigManager
    {
        /// <summary>
        /// A file name inside the streaming assets folder; configFilePath joins it to the
        /// platform's base path.
        /// </summary>
        public static string configFileName = "game-config.json";
        public static readonly GameConfigManager instance = new GameConfigManager();
        
        /// <summary>
        /// The entry taken from the parsed file; it stays null until a parse succeeds.
        /// </summary>
        public GameConfigMappings.GameConfigItem config;
        
        /// <summary>
        /// True only after init completed every step, so callers can check it before relying on
        /// config or AdConfig.
        /// </summary>
        public bool isReady;

        public static GameConfigManager getInstance()
        {
            return instance;
        }

        public static GameConfigMappings.GameConfigItem getConfig()
        {
            return getInstance().config;
        }
        
        public void init()
        {
            var configFilePath = this.configFilePath();
            // Errors are already logged inside readConfigFromPath, so a failure here just stops
            // without setting isReady.
            if (!readConfigFromPath(configFilePath))
            {
                return;
            }

            isReady = true;
            Debug.Log($"[GameConfigManager] read config file successfully! File path: {configFilePath}");
        }

        private bool readConfigFromPath(string filePath)
        {
            // On Android the path is a jar: URL into the APK, which File.Exists cannot resolve, so
            // the existence check is skipped there.
            if (Application.platform != RuntimePlatform.Android && !File.Exists(filePath))
            {
                Debug.LogError($"[GameConfigManager] Error! Could not find file path: {filePath}");
                return false;
            }

            string json;
            // Android reads the jar: URL through the legacy WWW class and spins until isDone, so
            // the method stays synchronous.
            if (Application.platform == RuntimePlatform.Android)
            {
                using WWW reader = new WWW(filePath);
                while (!reader.isDone)
                {
                }

                json = reader.text;
            }
            else
            {
                json = File.ReadAllText(filePath);
            }

            // Null or empty text counts as a failure before any parsing.
            if (null == json || "" == json)
            {
                Debug.LogError($"[GameConfigManager] Error! File is empty, path: {filePath}");
                return false;
            }

            try
            {
                // JsonUtility maps the top-level object onto GameConfigMappings, and fields absent
                // from the JSON keep their defaults.
                var configMapping = JsonUtility.FromJson<GameConfigMappings>(json);
                if (null == configMapping)
                {
                    Debug.LogError($"[GameConfigManager] Error! convert json to AdConfigMappings fail. json: {json}");
                    return false;
                }

                // The entry is stored before validation, so config holds the android entry even
                // when binding then fails.
                keepGameConfig(configMapping);
                // A null ad section makes isValid throw inside bindToAdConfig, and the catch below
                // turns that into a false return.
                return bindToAdConfig(this.config);
            }
            catch (Exception e)
            {
                Debug.LogError($"[GameConfigManager] Error! convert json object cause exception. message: {e.Message}");

                return false;
            }
        }

        private bool bindToAdConfig(GameConfigMappings.GameConfigItem configItem)
        {
            if (null == configItem)
            {
                Debug.LogError($"[GameConfigManager] Error, bindToAdConfig with null param.");
                return false;
            }

            var adConfig = configItem.ad;
            // Requires a non-empty appId plus at least one of the two ad unit ids.
            if (!adConfig.isValid())
            {
                Debug.LogError($"[GameConfigManager] Error, config mapping item is not vaild.");
                return false;
            }

            Ad.AdConfig.APP_ID = adConfig.appId;
            // The app key comes from a fixed table keyed by appId; an unknown id yields "".
            Ad.AdConfig.APP_KEY = getAppKeyById(adConfig.appId);
            AdConfig.AD_ID_REWARD = adConfig.rewardAdUnitId;
            AdConfig.AD_ID_FULL_SCREEN = adConfig.fullScreenAdUnitId;

            Debug.Log($"[GameConfigManager] set up AdConfig ad id, reward:" + AdConfig.AD_ID_REWARD + ", fullscreen:" + AdConfig.AD_ID_FULL_SCREEN);
            return true;
        }

        private string getAppKeyById(string appId)
        {
            // A null appId returns "" without a lookup, because Dictionary.TryGetValue throws on a
            // null key.
            if (null == appId)
            {
                Debug.Log($"[GameConfigManager] appId shound not be empty.");
                return "";
            }

            // Several ids share one key, and the table is rebuilt on every call.
            var configMap = new System.Collections.Generic.Dictionary<string, string>();
            configMap.Add("APP_ID_01", "APP_KEY_1");
            configMap.Add("APP_ID_02", "APP_KEY_1");
            configMap.Add("APP_ID_03", "APP_KEY_1");
            configMap.Add("APP_ID_04", "APP_KEY_1");
            configMap.Add("APP_ID_05", "APP_KEY_2");
            configMap.Add("APP_ID_06", "APP_KEY_2");
            configMap.Add("APP_ID_07", "APP_KEY_2");
            configMap.Add("APP_ID_08", "APP_KEY_2");
            configMap.Add("APP_ID_09", "APP_KEY_2");
            configMap.Add("APP_ID_10", "APP_KEY_2");
            configMap.Add("APP_ID_11", "APP_KEY_3");
            configMap.Add("APP_ID_12", "APP_KEY_2");
            configMap.Add("APP_ID_13", "APP_KEY_1");
            configMap.Add("APP_ID_14", "APP_KEY_2");
            configMap.Add("APP_ID_15", "APP_KEY_4");

            // TryGetValue leaves appKey null when the id is absent, which the check below catches.
            configMap.TryGetValue(appId, out var appKey);
            if (null == appKey)
            {
                Debug.Log($"[GameConfigManager] the app key not exist.");
                return "";
            }

            return appKey;
        }

        private void keepGameConfig(GameConfigMappings configMapping)
        {
            // Only the android entry is kept, whichever platform is running; the ios and editor
            // entries are parsed but not read here.
            this.config = configMapping.android;
        }

        private string configFilePath()
        {
            string filePath;
            var platform = Application.platform;
            if (platform == RuntimePlatform.IPhonePlayer)
            {
                filePath = Path.Combine(Application.streamingAssetsPath, configFileName);
            }
            else if (platform == RuntimePlatform.Android)
            {
                filePath = Path.Combine("jar:file://" + Application.dataPath + "!assets/", configFileName);
            }
            else
            {
                filePath = Path.Combine(Application.streamingAssetsPath, configFileName);
            }

            return filePath;
        }
    }
    
    /// <summary>
    /// The JSON shape of the config file: one GameConfigItem per platform, each holding ad and
    /// umeng settings. [Serializable] lets JsonUtility fill the nested classes.
    /// </summary>
    [Serializable]
    public class GameConfigMappings
    {
        public string version = "";

        public GameConfigItem android;
        public GameConfigItem ios;
        public GameConfigItem editor;
        
        [Serializable]
        public class GameConfigItem
        {
            public AdConfigItem ad;
            public UmengConfigItem umeng;
        }

        [Serializable]
        public class AdConfigItem
        {
            /// <summary>
            /// Empty-string defaults let isValid treat fields missing from the JSON as unset.
            /// </summary>
            public string appId = "";
            public string channel = "";
            public string rewardAdUnitId = "";
            public string fullScreenAdUnitId = "";

            public bool isValid()
            {
                return appId != "" && (rewardAdUnitId != "" || fullScreenAdUnitId != "");
            }
        }

        [Serializable]
        public class UmengConfigItem
        {
            public string appId = "";
            public string channel = "";
        }
    }
}
