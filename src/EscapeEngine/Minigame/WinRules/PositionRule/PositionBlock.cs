/*
 * One object's win target: any listed position, exact when deltaDistance is zero, else within that
 * distance.
 */
using System;
using EscapeEngine.Math;
using UnityEngine;

namespace EscapeEngine.Minigame.WinRules.PositionRule
{
	[Serializable]
	public class PositionBlock
	{
		[SerializeField]
		public GameplayObject gameplayObject;
		[SerializeField]
		public float deltaDistance;
		[SerializeField]
		public Vector2i[] positions;
	}
}
