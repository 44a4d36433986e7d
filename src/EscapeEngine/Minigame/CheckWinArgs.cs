/*
 * Event data carrying whether a win check succeeded; set only at construction.
 */
using System;

namespace EscapeEngine.Minigame
{
	public class CheckWinArgs : System.EventArgs
	{
		public CheckWinArgs(bool isWin)
		{
			IsWin = isWin;
		}

		#region Properties

		public bool IsWin
		{
			get;
			private set;
		}
		#endregion
	}
}
