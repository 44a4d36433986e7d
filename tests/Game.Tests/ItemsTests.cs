using System.IO;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ItemsTests : GameTest
	{
		static void RegisterAlert()
		{
			GameObject prefab = new GameObject("Alert");
			AlertUIController alert = prefab.AddComponent<AlertUIController>();
			Set(alert, "resultCaption", Make<UILabel>("Result", prefab));
			Set(alert, "text", Make<UILabel>("Text", prefab));
			Set(alert, "titleBackground", Make<UISprite>("Title", prefab));
			EngineHost.RegisterAsset(GameConstants.AlertPrefabName, prefab);
		}

		[Fact]
		public void CollectedItemsShowInTheCaptionAndAllOfThemOpenTheSecretRoom()
		{
			UILabel count = Make<UILabel>("Count");
			count.gameObject.AddComponent<UIItemsCountCaptionController>();
			Frames(1);
			Assert.Equal("0", count.text);
			GameManager manager = GameManager.Instance;
			int allCollected = 0;
			manager.onItemsCollected += () => allCollected++;

			manager.CollectedItemsCount = 3;
			manager.IsSecretRoom = true;
			Assert.Equal("3", count.text);
			Assert.Equal(2, manager.MissingItemsCount);
			Assert.False(manager.IsItemCollected || manager.IsSecretRoom);

			manager.CollectedItemsCount = 9;
			manager.IsSecretRoom = true;
			Assert.Equal("5", count.text);
			Assert.Equal(1, allCollected);
			Assert.True(manager.IsItemCollected && manager.IsSecretRoom);
			Assert.Contains("CollectedItems=\"5\"", File.ReadAllText(Path.Combine(Persistent, "UserSettings", "UserData.xml")));
		}

		[Theory]
		[InlineData(0, -1, "Inventory")]
		[InlineData(0, 1, "Level 2")]
		[InlineData(5, 1, "Secret room")]
		public void InventoryCaptionNamesTheLevelOrTheSecretRoom(int items, int level, string caption)
		{
			GameManager.Instance.CollectedItemsCount = items;
			GameManager.Instance.IsSecretRoom = true;
			PackConfigManager.Instance.ActualPackIndex = 0;
			PackConfigManager.Instance.ActualLevelIndex = level;
			UILabel label = Make<UILabel>("Caption");
			label.gameObject.AddComponent<UIInventoryCaptionController>();
			Frames(1);
			Assert.Equal(caption, label.text);
		}

		[Fact]
		public void SecretRoomButtonShowsTheItemStatusUntilAllItemsAreCollected()
		{
			RegisterAlert();
			Make<SecretRoomUIClickController>("SecretRoom").SendMessage("OnClick", null);
			Frames(1);
			Assert.Equal("ItemCollectionStatus", EngineHost.LoadedScene);
			Assert.Equal("BonusMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);

			GameManager.Instance.CollectedItemsCount = 5;
			Make<SecretRoomUIClickController>("SecretRoom").SendMessage("OnClick", null);
			GameObject loading = GameObject.Find("Alert(Clone)");
			Assert.Equal("Loading...", Get<UILabel>(loading.GetComponent<AlertUIController>(), "text").text);
			Assert.True(GameManager.Instance.IsSecretRoom);
			Frames(1);
			Assert.Equal("SecretRoom", EngineHost.LoadedScene);
			Assert.True(loading);
			Frames(1);
			Assert.False(loading);
		}

		[Theory]
		[InlineData(0, false, "You escaped! Find every item to open the secret room.", "ItemCollectionStatus")]
		[InlineData(5, false, "You escaped and found every item!", "SecretRoom")]
		[InlineData(5, true, "You escaped! Well done!", "MoreGamesMenu")]
		public void WinGameMenuTextAndProceedFollowTheItems(int items, bool secretRoom, string text, string scene)
		{
			RegisterAlert();
			GameManager.Instance.CollectedItemsCount = items;
			GameManager.Instance.IsSecretRoom = secretRoom;
			GameObject go = new GameObject("WinGameMenu");
			go.SetActive(false);
			WinGameMenuController win = go.AddComponent<WinGameMenuController>();
			win.mentorText = Make<UILabel>("Text", go);
			go.SetActive(true);
			Assert.Equal(text, win.mentorText.text);

			win.OnProceedButtonClick();
			Frames(1);
			Assert.Equal(scene, EngineHost.LoadedScene);
			Assert.Equal(items == 5, GameManager.Instance.IsSecretRoom);
		}
	}
}
