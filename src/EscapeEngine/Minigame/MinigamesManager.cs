/*
 * Gives lazy access to one MinigamesManager: the first Instance read creates it through
 * InitSingleton, logs an error if that returns null, and otherwise calls Init once; later reads
 * return the cached object.
 */
using UnityEngine;
using EscapeEngine.Minigame;



namespace EscapeEngine.Minigame
{
	/// <summary>
	/// Класс, который отвечает за управлением мини-играми, в частности, открытие и закрытие
	/// </summary>
	public class MinigamesManager : MonoSingleton
	{
		/// <summary>
		/// Stays null until a successful Instance read, so a failed creation is tried again on the
		/// next read.
		/// </summary>
		private static MinigamesManager m_Instance = null;
		public static MinigamesManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = (MinigamesManager)InitSingleton(typeof(MinigamesManager));
					if (m_Instance == null)
					{
						Debug.LogError("Problem during the creation of " + typeof(MinigamesManager).ToString());
					}
					else
					{
						m_Instance.Init();
					}
				}
				return m_Instance;
			}
		}//instance of class

		public void Start()
        {
        }

		public void OpenMinigame(Minigame minigame)
        {
			LocationManager.Instance.PushLocation(minigame, true, false);
		}

		public void CloseMinigame(Minigame minigame)
        {
			if (LocationManager.Instance.currentLocation == minigame)
				LocationManager.Instance.PopLocation();
		} 
	}
}
