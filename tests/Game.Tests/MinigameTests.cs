/*
 * Tests minigames through MinigamesManager. Build makes a root room and a popup minigame holding
 * two pieces, and injects a win rule and operations. Each operation's Probe appends its tag to the
 * shared log, so the order of events can be checked. Tests then move or rotate pieces and read
 * IsWin, IsActive and the current location. Fields are set while the minigame's object is
 * inactive, so they are in place before it activates.
 */
using System;
using System.Collections.Generic;
using EscapeEngine;
using EscapeEngine.Math;
using EscapeEngine.Minigame;
using EscapeEngine.Minigame.WinRules.PositionRule;
using EscapeEngine.Minigame.WinRules.RotationRule;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MinigameTests : GameTest
	{
		/// <summary>
		/// Shared by every Probe in a test; entries appear in the order the operations fired.
		/// </summary>
		readonly List<string> log = new List<string>();
		GameLocation room;
		GameplayObject[] pieces;

		class Probe : GameplayAction
		{
			public List<string> Log;
			public string Tag;

			public override bool Invoke()
			{
				Log.Add(Tag);
				return true;
			}
		}

		MinigameOperation Op(MinigameEvent ev, string tag, bool once = false)
		{
			MinigameOperation op = new MinigameOperation();
			Set(op, "minigameEvent", ev);
			Set(op, "onlyOnce", once);
			Set(op, "minigameAction", new Probe { Log = log, Tag = tag });
			return op;
		}

		/// <summary>
		/// One block asking the piece to sit at (x, 0), within delta when delta is above zero.
		/// </summary>
		static PositionRule Place(GameplayObject piece, int x, float delta = 0)
		{
			return new PositionRule { PositionBlocks = new[] { new PositionBlock { gameplayObject = piece, deltaDistance = delta, positions = new[] { new Vector2i(x, 0) } } } };
		}

		// A level scene: the room (root location) and a popup minigame holding two pieces at (0, 0).
		Minigame Build(Func<GameplayObject[], WinRule> rule, params MinigameOperation[] ops)
		{
			room = Make<GameLocation>("Room");
			Set(room, "_isRoot", true);
			GameObject go = new GameObject("Puzzle");
			go.SetActive(false);
			Minigame minigame = go.AddComponent<Minigame>();
			pieces = new[] { Make<GameplayObject>("A", go), Make<GameplayObject>("B", go) };
			Set(minigame, "_isPopup", true);
			Set(minigame, "_winRule", rule(pieces));
			Set(minigame, "_minigameOperations", new List<MinigameOperation>(ops));
			go.SetActive(true);
			// After activation the room is current and the minigame stays closed until opened.
			Assert.Same(room, LocationManager.Instance.currentLocation);
			Assert.False(minigame.IsActive);
			return minigame;
		}

		[Fact]
		public void OpenedPuzzleRunsItsOperationsAndClosesWhenEveryPieceIsInPlace()
		{
			Minigame minigame = Build(p => new PositionRule { PositionBlocks = new[] { Place(p[0], 30).PositionBlocks[0], Place(p[1], 60).PositionBlocks[0] } },
				Op(MinigameEvent.RunMiniGameFirstTime, "first"), Op(MinigameEvent.RunMiniGame, "run"),
				Op(MinigameEvent.WinMinigame, "win"), Op(MinigameEvent.LeaveMinigame, "leave"));
			// With this off, the win below closes the puzzle and the room becomes current again.
			minigame.showContentAfterWin = false;

			MinigamesManager.Instance.OpenMinigame(minigame);
			Assert.True(minigame.IsActive);
			Assert.Same(minigame, LocationManager.Instance.currentLocation);
			// A first open runs the first-time operation, then the every-run one.
			Assert.Equal(new[] { "first", "run" }, log);

			pieces[0].Position = new Vector2i(30, 0);
			Assert.False(minigame.IsWin);
			pieces[1].Position = new Vector2i(60, 0);
			Assert.True(minigame.IsWin);
			Assert.Equal(new[] { "first", "run", "win" }, log);
			Assert.False(minigame.IsActive);
			Assert.Same(room, LocationManager.Instance.currentLocation);

			// A won puzzle does not open again and runs no operation.
			MinigamesManager.Instance.OpenMinigame(minigame);
			Assert.Equal(3, log.Count);
			Assert.False(minigame.IsActive);
		}

		[Fact]
		public void LeavingRunsLeaveAndReopeningRunsAgainWithPiecesPutBack()
		{
			Minigame minigame = Build(p => Place(p[0], 30),
				Op(MinigameEvent.RunMiniGameFirstTime, "first"), Op(MinigameEvent.RunMiniGameNotFirstTime, "again"),
				Op(MinigameEvent.RunMiniGame, "run"), Op(MinigameEvent.RunMiniGame, "once", true), Op(MinigameEvent.LeaveMinigame, "leave"));

			MinigamesManager.Instance.OpenMinigame(minigame);
			pieces[0].Position = new Vector2i(10, 0);
			MinigamesManager.Instance.CloseMinigame(minigame);
			Assert.False(minigame.IsActive);
			Assert.Same(room, LocationManager.Instance.currentLocation);

			// Second open, after leaving unwon: the once-only run operation is skipped and the
			// not-first-time operation runs before the run one. The moved piece is back at (0, 0).
			MinigamesManager.Instance.OpenMinigame(minigame);
			Assert.Equal(new[] { "first", "run", "once", "leave", "again", "run" }, log);
			Assert.Equal(new Vector2i(0, 0), pieces[0].Position);
			pieces[0].Position = new Vector2i(30, 0);
			Assert.True(minigame.IsWin);
		}

		/// <summary>
		/// The target is 30 in both modes. With delta 0 only 30 wins. With delta 5, position 34 and
		/// rotation 26 win, while 36 and 24, six away, do not.
		/// </summary>
		[Theory]
		[InlineData(false, 0f, 30, true)]
		[InlineData(false, 0f, 31, false)]
		[InlineData(false, 5f, 34, true)]
		[InlineData(false, 5f, 36, false)]
		[InlineData(true, 0f, 30, true)]
		[InlineData(true, 0f, 31, false)]
		[InlineData(true, 5f, 26, true)]
		[InlineData(true, 5f, 24, false)]
		public void PieceWinsAtItsTargetExactlyOrWithinDelta(bool byRotation, float delta, int value, bool win)
		{
			Minigame minigame = Build(p => byRotation
				? new RotationRule { RotationBlocks = new[] { new RotationBlock { gameplayObject = p[0], delta = delta, angles = new[] { 30 } } } }
				: Place(p[0], 30, delta));
			MinigamesManager.Instance.OpenMinigame(minigame);

			if (byRotation)
				pieces[0].Rotation = value;
			else
				pieces[0].Position = new Vector2i(value, 0);
			Assert.Equal(win, minigame.IsWin);
		}

		[Fact]
		public void SequenceAdditionPutsPiecesBackAfterAWrongMoveAndKeepsChecking()
		{
			Minigame minigame = Build(p => Place(p[0], 30));
			// With this addition a wrong move puts the piece back at (0, 0) and checking goes on,
			// so a later move to 30 still wins.
			minigame.gameObject.AddComponent<SequenceMinigameAddition>();
			MinigamesManager.Instance.OpenMinigame(minigame);

			pieces[0].Position = new Vector2i(10, 0);
			Assert.Equal(new Vector2i(0, 0), pieces[0].Position);
			Assert.False(minigame.IsWin);
			pieces[0].Position = new Vector2i(30, 0);
			Assert.True(minigame.IsWin);
		}
	}
}
