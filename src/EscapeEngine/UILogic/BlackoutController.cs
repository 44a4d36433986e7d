using UnityEngine;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// The scene's dimming panel behind alerts. It hides itself on Awake; SetEnableBlackout shows it
	/// just below its owner's panel, or hides it. Without one in the scene nothing happens.
	/// </summary>
	public class BlackoutController : MonoBehaviour
	{
		private static BlackoutController _instance;

		void Awake()
		{
			_instance = this;
			gameObject.SetActive(false);
		}

		public static void SetEnableBlackout(bool enable, GameObject owner = null)
		{
			if (_instance == null)
			{
				return;
			}

			if (enable && owner != null)
			{
				_instance.GetComponent<UIPanel>().depth = owner.GetComponent<UIPanel>().depth - 1;
			}
			_instance.gameObject.SetActive(enable);
		}
	}
}
