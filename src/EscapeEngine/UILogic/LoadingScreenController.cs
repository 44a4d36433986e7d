using UnityEngine;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// Keeps the loading alert it is added to through the scene load that follows, then removes it.
	/// </summary>
	public class LoadingScreenController : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		void OnLevelWasLoaded()
		{
			Destroy(gameObject);
		}
	}
}
