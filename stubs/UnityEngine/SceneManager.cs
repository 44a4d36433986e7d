// Stand-in for the Unity engine: SceneManager; the load itself happens at the end of the frame (EngineHost).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
	}
}
