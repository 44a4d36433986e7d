/*
 * A static front for one Settings instance whose user files live under
 * persistentDataPath/UserSettings and whose defaults live under Resources/UserSettings. The static
 * constructor fixes the four types it stores and their file names.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using EscapeEngine;

// Data class contains the player's own settings and progress, kept in the persistent data folder

namespace SettingsSystem
{
	public class UserSettings
	{
		private static Settings _settings;

		static UserSettings()
		{
			string name = "UserSettings";

			string path = Application.persistentDataPath + "/UserSettings";

			Dictionary<Type, string> settingsType = new Dictionary<Type, string>();

			settingsType.Add(typeof(UserPrefs), "UserPrefs");
			settingsType.Add(typeof(UserData), "UserData");
			settingsType.Add(typeof(ItemSettings), "ItemSettings");
			// The list from PackConfigManager is stored as GamePacks.xml.
			settingsType.Add(typeof(List<GamePack>), "GamePacks");

			_settings = new Settings(name, path, settingsType);
		}

		public static object Get(Type type)
		{
			return _settings.Get(type);
		}

		public static void Set(object data)
		{
			_settings.Set(data);
		}
	}
}
