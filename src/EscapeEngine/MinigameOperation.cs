/*
 * Serializable settings pairing a minigame event, LeaveMinigame by default, with a gameplay action
 * and an only-once flag, exposed through read-only properties.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
	[Serializable]
	public class MinigameOperation
	{
		[SerializeField]
		private bool onlyOnce;
		[SerializeField]
		private GameplayAction minigameAction;
		[SerializeField]
		private MinigameEvent minigameEvent = MinigameEvent.LeaveMinigame;

		public MinigameEvent MinigameEvent
		{
			get
			{
				return minigameEvent;
			}
		}

		public GameplayAction MinigameAction
		{
			get
			{
				return minigameAction;
			}
		}

		public bool IsOnlyOnce
		{
			get
			{
				return onlyOnce;
			}
		}
	}
}
