using System;
using System.Collections.Generic;

using UnityEngine;
using SettingsSystem;
using EscapeEngine;

// Data class contains several application settings data, which depends on game title

namespace SettingsSystem
{
    public class ApplicationSettings
    {
        private static Settings _settings;

        static ApplicationSettings()
        {
            // initialize settings directories

            string name = "ApplicationSettings";

            string path = Application.persistentDataPath + "/ApplicationSettings";

            Dictionary<Type, string> settingsType = new Dictionary<Type, string>();

            settingsType.Add(typeof(PurchaseSettigs), "PurchaseSettigs");
            settingsType.Add(typeof(AdsSettings), "AdsSettings");
            settingsType.Add(typeof(AppSettings), "AppSettings");
            settingsType.Add(typeof(YouTubeSettings), "YouTubeSettings");
            settingsType.Add(typeof(RateMeSettings), "RateMeSettings");
            settingsType.Add(typeof(CustomPromotionSettings), "CustomPromotionSettings");
            settingsType.Add(typeof(WalkthroughLinks), "WalkthroughLinks");
            settingsType.Add(typeof(FontConfig), "FontConfig");
            settingsType.Add(typeof(BuildDate), "BuildDate");

            _settings = new Settings(name, path, settingsType);
        }

        /// <summary>
        /// Get an instance of game settings with type
        /// </summary>
        public static object Get(Type type)
        {
            return _settings.Get(type);
        }

        /// <summary>
        /// Set an instance of game settings using serializing to XML file. 
		/// </summary>
        /// <param name="data">
        /// Game settings data
        /// </param>
        public static void Set(object data)
        {
            _settings.Set(data);
        }

        public static void Set(object data, bool isDefault)
        {
            _settings.Set(data, isDefault);
        }
    }
}
