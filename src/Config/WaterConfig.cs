/*
 * Holds the remotely fetched ConfigData and tells subscribers when it changes. init creates a
 * persistent UnityRestClient, starts its fetch and subscribes to its change signal. It forwards
 * that signal as onConfigChanged, carrying the config that the client has already replaced by
 * then.
 */
using System;
using Network;
using UnityEngine;

namespace Config
{
    public class WaterConfig
    {
        public delegate void ConfigChangedEventHandler(object sender, ConfigChangedEventArgs e);

        private static WaterConfig waterConfig = new WaterConfig();

        public event ConfigChangedEventHandler onConfigChanged;

        /// <summary>
        /// UnityRestClient replaces this object as a whole after a fetch, and sets it to null when
        /// the response fails to parse.
        /// </summary>
        public ConfigData config = new ConfigData();

        private UnityRestClient restClient;

        private WaterConfig()
        {
        }

        public static WaterConfig getInstance()
        {
            return waterConfig;
        }


        public void init()
        {
            restClient = UnityRestClient.createGameObject();
            restClient.initConfig();
            restClient.onRemoteDataChanged += handleRemoteDataChanged;
        }

        private void handleRemoteDataChanged(object sender, EventArgs e)
        {
            // The client raises its signal only after a successful parse, so subscribers receive
            // the new data rather than the default.
            if (onConfigChanged != null) onConfigChanged(this, new ConfigChangedEventArgs(config));
        }
    }

    public class ConfigChangedEventArgs : EventArgs
    {
        public readonly ConfigData configData;

        public ConfigChangedEventArgs()
        {
        }

        public ConfigChangedEventArgs(ConfigData configData)
        {
            this.configData = configData;
        }
    }
}
