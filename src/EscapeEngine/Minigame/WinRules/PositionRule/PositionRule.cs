/*
 * Win rule met when every listed object sits at one of its target positions. StartCheck subscribes
 * CheckWin to each object's position changes and EndCheck removes it; after any change, all blocks
 * are checked and the result is reported through OnCheckWinCompleted.
 */
using System;
using UnityEngine;
using EscapeEngine.EventArgs;

namespace EscapeEngine.Minigame.WinRules.PositionRule
{
	[Serializable]
	public class PositionRule : WinRule
	{
		[SerializeField]
		public PositionBlock[] PositionBlocks;
		
		#region Methods

		public override void StartCheck()
		{
			foreach (var positionBlock in this.PositionBlocks)
			{
				positionBlock.gameplayObject.PositionChanged += this.CheckWin;
			}
		}

		public override void EndCheck()
		{
			foreach (var positionBlock in this.PositionBlocks)
			{
				positionBlock.gameplayObject.PositionChanged -= this.CheckWin;
			}
		}

		public override GameplayObject[] GetGameplayObjects()
		{
			GameplayObject[] gameplayObjects = new GameplayObject[this.PositionBlocks.Length];
			for(int i = 0 ; i < gameplayObjects.Length; i++)
			{
				gameplayObjects[i] = this.PositionBlocks[i].gameplayObject;
			}
			return gameplayObjects;
		}

		/// <summary>
		/// Reports a loss at the first block with no matching position and a win only if every
		/// block matches. A block with deltaDistance 0 needs exact equality; any other value
		/// accepts a target whose difference Magnitude is within it.
		/// </summary>
		void CheckWin(GameplayObject sender, PositionChangedArgs e)
		{
			Debug.Log("CheckWin: " + sender.ID.Name);
			foreach (var positionBlock in this.PositionBlocks)
			{
				bool isFound = false;
				foreach (var position in positionBlock.positions)
				{
					if (positionBlock.deltaDistance == 0
							? positionBlock.gameplayObject.Position == position
							: (positionBlock.gameplayObject.Position - position).Magnitude <= positionBlock.deltaDistance)
					{
						isFound = true;
						break;
					}
				}
				if (!isFound)
				{
					this.OnCheckWinCompleted(false);
					return;
				}
			}
			this.OnCheckWinCompleted(true);
		}

		#endregion
	}
}
