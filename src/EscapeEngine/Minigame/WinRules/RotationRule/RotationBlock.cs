/*
 * One object's win target: any listed angle, exact when delta is zero, else within delta of it.
 */
using System;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.RotationRule
{
	[Serializable]
	public class RotationBlock
	{
		[SerializeField]
		public GameplayObject gameplayObject;
		[SerializeField]
		public float delta;
		[SerializeField]
		public int[] angles;
	}
}
