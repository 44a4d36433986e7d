// Stand-in for the Unity engine: Application, Screen, Time and their enums; values set by EngineHost.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { English, Russian, Unknown }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		/// <summary>
		/// Nothing opens: the URL is logged and kept in EngineHost.OpenedUrls, where Unity opens
		/// it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		/// <summary>
		/// Only sets a flag for the host; Unity closes the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }

		internal static void Advance(float delta)
		{
			deltaTime = delta;
			time += delta;
		}

		internal static void Reset() { deltaTime = time = 0; }
	}
}
