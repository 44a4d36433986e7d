/*
 * Win rule met when every listed object's rotation matches one of its target angles. StartCheck
 * and EndCheck add and remove CheckWin on each object's rotation-changed event, and each change
 * rechecks all blocks, reporting a loss at the first block with no match and a win only when all
 * match.
 */
using System;
using UnityEngine;
using EscapeEngine.EventArgs;

namespace EscapeEngine.Minigame.WinRules.RotationRule
{
	[Serializable]
	public class RotationRule : WinRule
	{
		[SerializeField]
		public RotationBlock[] RotationBlocks;
		
		#region Methods

		public override void StartCheck()
		{
			foreach (var element in this.RotationBlocks)
			{
				element.gameplayObject.RotationChanged += this.CheckWin;
			}
		}

		public override void EndCheck()
		{
			foreach (var element in this.RotationBlocks)
			{
				element.gameplayObject.RotationChanged -= this.CheckWin;
			}
		}

		public override GameplayObject[] GetGameplayObjects()
		{
			GameplayObject[] gameplayObjects = new GameplayObject[this.RotationBlocks.Length];
			for(int i = 0 ; i < gameplayObjects.Length; i++)
			{
				gameplayObjects[i] = this.RotationBlocks[i].gameplayObject;
			}
			return gameplayObjects;
		}

		void CheckWin(GameplayObject sender, RotationChangedArgs e)
		{
			Debug.Log("CheckWin: " + sender.ID.Name);
			foreach (var element in this.RotationBlocks)
			{
				bool isFound = false;
				foreach (var angle in element.angles)
				{
					var gameplayObj = element.gameplayObject;
					// For animated objects, angles are compared only when the object notifies
					// every frame, or has stopped playing and notifies on the end frame, or
					// notifies on the begin frame; otherwise no angle can match and the block
					// fails.
					if (gameplayObj.HasAnimationComponent)
					{
						var isPlaying = gameplayObj.AnimationIsPlaying;
						if (gameplayObj.AnimationNotifyEveryFrame)
						{
							// Example: delta 5 with target 90 accepts rotations from 85 to 95,
							// while delta 0 needs Rotation to equal 90 exactly.
							if (element.delta == 0
									? gameplayObj.Rotation == angle
									: Mathf.Abs(gameplayObj.Rotation - angle) <= element.delta)
							{
								isFound = true;
								break;
							}
						}
						else if (!isPlaying && gameplayObj.AnimationNotifyOnEndFrame)
						{
							if (element.delta == 0
									? gameplayObj.Rotation == angle
									: Mathf.Abs(gameplayObj.Rotation - angle) <= element.delta)
							{
								isFound = true;
								break;
							}
						}
						else if (gameplayObj.AnimationNotifyOnBeginFrame) 
						{
							if (element.delta == 0
									? gameplayObj.Rotation == angle
									: Mathf.Abs(gameplayObj.Rotation - angle) <= element.delta)
							{
								isFound = true;
								break;
							}
						}
					}
					else
					{
						if (element.delta == 0
								? element.gameplayObject.Rotation == angle
								: Mathf.Abs(element.gameplayObject.Rotation - angle) <= element.delta)
						{
							isFound = true;
							break;
						}
					}	
				}
				if (!isFound)
				{
					this.OnCheckWinCompleted(false);
					return;
				}
				else
				{
					Debug.Log(element.gameplayObject.Rotation);
				}
			}
			this.OnCheckWinCompleted(true);
		}

	}
	#endregion
}
