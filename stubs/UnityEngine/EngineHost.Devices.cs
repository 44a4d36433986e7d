// Stand-in for the Unity engine: the host entry's device side (paths, screen, platform, language, network, input, logs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static string PersistentDataPath { get; set; } = DefaultPersistentPath();
		/// <summary>
		/// Fixed at 960 by 640 until the host sets them; Unity's Screen reports the real window.
		/// </summary>
		public static int ScreenWidth { get; set; } = 960;
		public static int ScreenHeight { get; set; } = 640;
		public static RuntimePlatform Platform { get; set; } = MachinePlatform();
		public static SystemLanguage Language { get; set; } = MachineLanguage();
		public static NetworkReachability Reachability { get; set; } = MachineReachability();

		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static List<KeyValuePair<Rect, string>> GuiLabels { get; } = new List<KeyValuePair<Rect, string>>();
		public static List<string> AndroidCalls { get; } = new List<string>();

		public static void PressKey(KeyCode key) { Input.Down.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.Up.Add(key); }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		// screenPoint is in GUI coordinates (origin top-left), as GUI.Button rects are.
		public static void Click(Vector2 screenPoint) { Input.Clicked = screenPoint; }

		internal static void ResetDevices()
		{
			PersistentDataPath = DefaultPersistentPath();
			ScreenWidth = 960;
			ScreenHeight = 640;
			Platform = MachinePlatform();
			Language = MachineLanguage();
			Reachability = MachineReachability();
			QuitRequested = false;
			OpenedUrls.Clear();
			GuiLabels.Clear();
			AndroidCalls.Clear();
			Input.EndFrame();
			Input.mousePosition = Vector3.zero;
			GUI.color = Color.white;
			Time.Reset();
		}

		static string DefaultPersistentPath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EscapeGame");
		}

		static RuntimePlatform MachinePlatform()
		{
			return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
				: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		}

		/// <summary>
		/// English (United States) walks up to English and is parsed; the enum here has only
		/// English and Russian, so other languages give Unknown, unlike Unity.
		/// </summary>
		static SystemLanguage MachineLanguage()
		{
			CultureInfo c = CultureInfo.CurrentUICulture;
			while (!c.IsNeutralCulture && !c.Parent.Equals(CultureInfo.InvariantCulture) && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
			SystemLanguage language;
			return Enum.TryParse(c.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
		}

		static NetworkReachability MachineReachability()
		{
			return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}
	}
}
