using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InGameMenuTests : GameTest
	{
		static readonly string[] Panels = { "backgroundPanel", "helpMenuPanel", "gameplayOptionsMenu", "bonusMenu", "howToPlayMenu",
			"walkthroughsMenu", "moreGamesMenu", "rateMenu", "blackRateMenu", "watchMenu", "lockNextLevelMenu", "winGameMenu", "secretRoomMenu", "scarabsStatus" };

		Location room;
		InGameMenuController menu;

		void Build()
		{
			room = Make<Location>("Room");
			Set(room, "_isRoot", true);
			GameObject go = new GameObject("Menu");
			go.SetActive(false);
			menu = go.AddComponent<InGameMenuController>();
			foreach (string field in Panels)
			{
				UIPanel panel = Make<UIPanel>(field, go);
				panel.gameObject.SetActive(false);
				Set(menu, field, panel);
			}
			go.SetActive(true);
		}

		bool Shown(string field)
		{
			return Get<UIPanel>(menu, field).gameObject.activeSelf;
		}

		[Fact]
		public void GameplayButtonsOpenMenusOverTheRoomAndCloseReturnsToIt()
		{
			Build();
			UIGamePlayPanelController buttons = Make<UIGamePlayPanelController>("GameplayPanel");
			buttons.OnHintButtonClick();
			Assert.False(room.gameObject.activeSelf);
			Assert.True(Shown("backgroundPanel") && Shown("helpMenuPanel"));

			menu.MakeTransition("BonusMenu");
			Assert.False(Shown("helpMenuPanel"));
			Assert.True(Shown("bonusMenu"));
			menu.CloseMenu();
			Assert.False(Shown("bonusMenu") || Shown("backgroundPanel"));
			Assert.True(room.gameObject.activeSelf);

			menu.OpenMenu("HowToPlayMenu", false);
			Assert.True(Shown("howToPlayMenu"));
			Assert.False(Shown("backgroundPanel"));
			menu.CloseMenu();

			buttons.OnMoreGamesButtonClick();
			Assert.True(Shown("moreGamesMenu"));
			Assert.Equal("[Exit scene]", GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
			menu.CloseMenu();

			buttons.OnItemButtonClick();
			Assert.True(Shown("scarabsStatus") && Shown("backgroundPanel"));
			menu.CloseItemsMenu();
			Assert.False(Shown("scarabsStatus") || Shown("backgroundPanel"));
			Assert.True(room.gameObject.activeSelf);
		}

		[Fact]
		public void RateMeWindowCallsBackOnCloseAndWithoutAMenuButtonsLoadScenes()
		{
			Build();
			bool called = false;
			menu.OpenRateMeWindow(() => called = true);
			Assert.False(room.gameObject.activeSelf);
			Assert.True(Shown("backgroundPanel") && Shown("blackRateMenu"));
			menu.CloseRateMeMenu();
			Assert.True(called && room.gameObject.activeSelf);
			Assert.False(Shown("backgroundPanel") || Shown("blackRateMenu"));

			Application.LoadLevel("Level2");
			Frames(1);
			Assert.Null(GameManager.Instance.GameMenuController);
			Make<UIGamePlayPanelController>("GameplayPanel").OnSettingsButtonClick();
			Frames(1);
			Assert.Equal("GameplayOptionsMenu", EngineHost.LoadedScene);
		}
	}
}
