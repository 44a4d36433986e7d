/*
 * Base for puzzle win conditions: subclasses start and stop watching their objects and call
 * OnCheckWinCompleted, which raises CheckWinCompleted with the result when anyone listens.
 */
using System;
using UnityEngine;

namespace EscapeEngine.Minigame
{
	[Serializable]
	public class WinRule : ScriptableObject
	{
		public event Action<WinRule, CheckWinArgs> CheckWinCompleted;

		#region Methods

		public virtual void StartCheck()
		{
		}

		public virtual void EndCheck()
		{
		}

		public virtual GameplayObject[] GetGameplayObjects()
		{
			return null;
		}

		protected void OnCheckWinCompleted(bool isWin)
		{
			if (CheckWinCompleted != null)
			{
				CheckWinCompleted.Invoke(this, new CheckWinArgs(isWin));
			}
		}
		#endregion
	}
}
