using System.IO;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelFlowTests : GameTest
	{
		readonly PackConfigManager packs;
		readonly LevelHelper helper;
		readonly GameObject loading = new GameObject("Loading");
		string handled;

		public LevelFlowTests()
		{
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			packs = PackConfigManager.Instance;
			helper = GameManager.Instance.LevelHelper;
			loading.SetActive(false);
			Object.DontDestroyOnLoad(loading);
		}

		// A level scene: a root location, a second one holding an inventory object, and the initializer.
		static InventoryObject BuildLevel(out Location root, out Location box)
		{
			root = Make<Location>("Room");
			Set(root, "_isRoot", true);
			box = Make<Location>("Box");
			InventoryObject key = Make<InventoryObject>("Key", box.gameObject);
			new GameObject("LevelInitializer").AddComponent<StartLevelInitializerObject>();
			return key;
		}

		void PlayLevel(int pack, int level)
		{
			packs.ActualPackIndex = pack;
			helper.StartLevel(level);
			Frames();
		}

		void Next()
		{
			helper.LoadNextLevel(() => handled = "win", () => handled = "lock", () => handled = "fail", loading);
		}

		[Fact]
		public void StartLevelBuildsTheLevelAtItsRootLocation()
		{
			Location root = null, box = null;
			InventoryObject key = null;
			EngineHost.SceneLoading += scene => key = BuildLevel(out root, out box);
			PlayLevel(0, 2);

			Assert.Equal("Level3", EngineHost.LoadedScene);
			Assert.Equal(GameTransitionState.OnLevel, GameManager.Instance.CurrentTransitionState);
			Assert.Same(root, LocationManager.Instance.currentLocation);
			Assert.False(box.gameObject.activeSelf);
			Assert.Equal(new[] { key }, Inventory.Instance.InventoryObjects);

			InventoryObject first = key;
			helper.StartLevel(3);
			Frames();
			Assert.Equal("Level4", EngineHost.LoadedScene);
			Assert.Same(root, LocationManager.Instance.currentLocation);
			Assert.NotSame(first, key);
			Assert.Equal(new[] { key }, Inventory.Instance.InventoryObjects);
		}

		[Fact]
		public void PausingSavesTheLevelIndexForTheNextStart()
		{
			PlayLevel(0, 2);
			EngineHost.SendApplicationPause(true);

			EngineHost.Reset();
			EngineHost.PersistentDataPath = Persistent;
			ResetStatics();
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();

			Assert.Equal(2, PackConfigManager.Instance.ActualLevelIndex);
		}

		[Fact]
		public void WinningALevelOpensAndLoadsTheNext()
		{
			PlayLevel(0, 0);
			helper.WinLevel();
			Next();
			Assert.True(loading.activeSelf);
			Frames();

			Assert.Equal("Level2", EngineHost.LoadedScene);
			Assert.Equal(1, packs.ActualLevelIndex);
			Assert.Null(handled);
			Assert.Equal(new[] { LevelState.Level_Complete, LevelState.Level_Open }, new[] { packs.GetPackByIndex(0).GetLevelByIndex(0).CurrentLevelState, packs.GetPackByIndex(0).GetLevelByIndex(1).CurrentLevelState });
			Assert.Contains("CurrentLevelState=\"Level_Complete\"", File.ReadAllText(Path.Combine(Persistent, "UserSettings/GamePacks.xml")));

			Next();
			Frames();
			Assert.Equal("fail", handled);
			Assert.Equal("Level2", EngineHost.LoadedScene);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LevelsFromFullIndexFiveWaitForTheInterstitial(bool ads)
		{
			GameManager.Instance.bIsAdsEnabled = ads;
			for (int level = 0; level < 5; level++)
			{
				PlayLevel(0, level);
				helper.WinLevel();
			}
			Next();
			Frames();
			Assert.Equal(ads ? "Level5" : "Level6", EngineHost.LoadedScene);
			Assert.Equal(ads, GameManager.Instance.AudioManager.MuteMusic);
			Frames(3);

			Assert.Equal("Level6", EngineHost.LoadedScene);
			Assert.False(GameManager.Instance.AudioManager.MuteMusic);
			Assert.Null(GameObject.Find("VideoAD"));
		}

		[Fact]
		public void TheLastLevelOfAPackGoesToTheNextOpenPackOrTheHandlers()
		{
			PlayLevel(0, 5);
			helper.WinLevel();
			loading.SetActive(true);
			Next();
			Assert.Equal("lock", handled);
			Assert.False(loading.activeSelf);

			packs.UnlockPack(1);
			Next();
			Frames(4);
			Assert.Equal("Level7", EngineHost.LoadedScene);
			Assert.Equal((1, 0), (packs.ActualPackIndex, packs.ActualLevelIndex));

			PlayLevel(3, 2);
			Next();
			Assert.Equal("win", handled);
		}
	}
}
