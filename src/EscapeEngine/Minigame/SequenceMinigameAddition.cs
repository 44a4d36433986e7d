/*
 * Makes a minigame retry until solved: on every failed win check it stops the rule, resets all
 * resettable components of the rule's gameplay objects, and restarts the check. The resettables
 * are gathered once in Awake from the sibling Minigame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.Minigame
{
	public class SequenceMinigameAddition : MonoBehaviour
	{
		#region Fields

		private WinRule _winRule;

		private IResettable[] _iResettableObjects;

		#endregion

		#region Methods

		void Awake()
		{
			Minigame minigame = GetComponent<Minigame>();
			this._winRule = minigame.WinRule;

			GameplayObject[] gameplayObjects = minigame.GetGameplayObjects();
			List<IResettable> list = new List<IResettable>();
			foreach (var gameplayObject in gameplayObjects)
			{
				list.AddRange(gameplayObject.GetIResettableComponents());
			}

			this._iResettableObjects = list.ToArray();

			this._winRule.CheckWinCompleted += this.WinRuleCheckWinCompleted;
		}

		void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
		{
			if (!e.IsWin)
			{
				// The rule stops listening before the resets and resumes after them, so changes
				// the resets cause are not checked.
				this._winRule.EndCheck();
				foreach (IResettable resettable in this._iResettableObjects)
				{
					resettable.Reset();
				}

				this._winRule.StartCheck();
			}
		}

		void OnDestroy()
		{
			this._winRule.CheckWinCompleted -= this.WinRuleCheckWinCompleted;
		}

		#endregion
	}
}
