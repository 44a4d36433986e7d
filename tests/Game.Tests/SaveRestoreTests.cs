/*
 * Checks that gameplay objects, inventory objects and minigames write their state to XML under
 * SavedData, and that Restore rebuilds that state on a second object. Each test builds a level
 * through the LevelTest helpers, changes an object and saves it. It then reads the file back
 * through Read, restores a copy, and compares what the copy does against the Log of steps run.
 */
using System.Collections.Generic;
using System.IO;
using EscapeEngine;
using EscapeEngine.Math;
using EscapeEngine.Minigame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveRestoreTests : LevelTest
	{
		/// <summary>
		/// Lets a test declare a win directly instead of playing the minigame.
		/// </summary>
		class Rule : WinRule
		{
			public void Win()
			{
				OnCheckWinCompleted(true);
			}
		}

		/// <summary>
		/// Builds the path Persistent/SavedData/folder/file.xml, so Read("Minigames", "MG7") would
		/// read SavedData/Minigames/MG7.xml.
		/// </summary>
		T Read<T>(string folder, string file) where T : IXmlSerialization, new()
		{
			T settings = new T();
			settings.ReadFile(Path.Combine(Persistent, "SavedData", folder, file + ".xml"));
			return settings;
		}

		/// <summary>
		/// The first click runs first, once; every later click runs again, so two clicks log first
		/// then again.
		/// </summary>
		GameplayOperation[] ClickOps(Step first, Step again)
		{
			return new[] { Op(GameplayEvent.FirstClick, first, once: true), Op(GameplayEvent.NotFirstClick, again) };
		}

		[Fact]
		public void AGameplayObjectSavesRestoresAndResets()
		{
			Step first = Act("first"), again = Act("again");
			Location room = Loc<Location>("Room", root: true);
			GameplayObject box = Thing("Box", room, ClickOps(first, again));
			GameplayObject copy = Thing("Copy", room, ClickOps(first, again));
			box.transform.localPosition = new Vector3(5, 6, 0);
			StartLevel();

			Click(box);
			box.Position = new Vector2i(10, 20);
			box.Rotation = 90;
			box.HideObject();
			box.DeactivateObject();
			box.Save();
			GameplayObjectSerialization saved = Read<GameplayObjectSerialization>("GameplayObjects", "GO" + box.ID.ID);

			// Reset returns the object to the scene's start: the 5, 6 local position, no rotation,
			// active and visible.
			box.Reset();
			Assert.Equal(new Vector2i(5, 6), box.Position);
			Assert.Equal(0, box.Rotation);
			Assert.True(box.IsActive && box.IsVisible);

			// The once-only operation has been used, so only one operation is restored. The copy's
			// next click runs again, giving the logged order first, again.
			copy.Restore(saved);
			Assert.Equal(new Vector2i(10, 20), copy.Position);
			Assert.Equal(90, copy.Rotation);
			Assert.False(copy.IsActive || copy.IsVisible);
			Assert.Single(copy.OperationsList);
			copy.ActivateObject();
			Click(copy);
			Assert.Equal(new[] { "first", "again" }, Log);

			// SaveSavedState writes the start state instead: the start position and both operation
			// ids, with isClicked, isActive and isVisible all true.
			box.SaveSavedState();
			saved = Read<GameplayObjectSerialization>("GameplayObjects", "GO" + box.ID.ID);
			Assert.Equal(new Vector2i(5, 6), saved.position);
			Assert.Equal(new[] { first.ID.ID, again.ID.ID }, saved.operationsIds);
			Assert.True(saved.isClicked && saved.isActive && saved.isVisible);
		}

		[Fact]
		public void InventoryObjectsAndAWonMinigameSaveAndRestore()
		{
			Step first = Act("first"), again = Act("again");
			InventoryObject key = Item("Key", ClickOps(first, again));
			InventoryObject copy = Item("Copy", ClickOps(first, again));
			Location room = Loc<Location>("Room", root: true);
			GameplayObject shelf = Thing("Shelf", room, Op(GameplayEvent.AnyClick, Add(key)));
			Minigame puzzle = Loc<Minigame>("Puzzle"), other = Loc<Minigame>("Other");
			Rule rule = new Rule();
			Set(puzzle, "_winRule", rule);
			Set(other, "_winRule", new Rule());
			InventoryObject prize = Item("Prize");
			MinigameOperation onWin = new MinigameOperation();
			Set(onWin, "minigameEvent", MinigameEvent.WinMinigame);
			Set(onWin, "minigameAction", Add(prize));
			Set(puzzle, "_minigameOperations", new List<MinigameOperation> { onWin });
			StartLevel();

			// The shelf click adds the key to the inventory, and only then is the key itself
			// clicked.
			Click(shelf);
			Click(key);
			key.Save();
			copy.Restore(Read<InventoryObjectSerialization>("InventoryObjects", "IO" + key.ID.ID));
			Assert.True(copy.IsActive && copy.IsVisible);
			Click(key);
			Click(copy);
			Assert.Equal(new[] { "first", "again" }, Log);

			// The prize comes from the WinMinigame operation once the pushed puzzle is won.
			LocationManager.Instance.PushLocation(puzzle, true, false);
			rule.Win();
			Assert.Contains(prize, Inventory.Instance.AddedInventoryObjects);
			puzzle.Save();
			MinigameSerialization saved = Read<MinigameSerialization>("Minigames", "MG" + puzzle.ID.ID);
			Assert.True(saved.state);
			Assert.Equal(puzzle.ID.ID, saved.ID);
			// Restoring a different minigame from this save marks it won, even though its own ID
			// differs from the saved one.
			other.Restore(saved);
			Assert.True(other.IsWin);
		}
	}
}
