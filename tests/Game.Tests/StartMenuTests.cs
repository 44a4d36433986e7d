/*
 * Checks the start menu's buttons and back key. The constructor runs for every test, creating the
 * initializer and the menu and advancing a frame so both have started.
 */
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartMenuTests : GameTest
	{
		readonly StartMenuController menu;

		public StartMenuTests()
		{
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			menu = Make<StartMenuController>("StartMenu");
			Frames();
		}

		[Fact]
		public void PlayOpensLevelSelectAtTheHighestOpenPack()
		{
			// With pack 2 unlocked, Play loads level select at pack 2.
			PackConfigManager.Instance.UnlockPack(PurchaseIDType.Pack2);
			menu.OnPlayButtonClick();
			Frames();

			Assert.Equal("SelectLevelMenu", EngineHost.LoadedScene);
			Assert.Equal(2, PackConfigManager.Instance.ActualPackIndex);
		}

		[Theory]
		[InlineData("OnBonusButtonClick", "BonusMenu", TransitionMenuType.transition_Bonus)]
		[InlineData("OnMoreGamesButtonClick", "MoreGamesMenu", TransitionMenuType.transition_MoreGamesAndroid)]
		[InlineData("OnOptionsButtonClick", "OptionsMenu", null)]
		public void MenuButtonsOpenTheirScenesAndRememberTheWayBack(string button, string scene, TransitionMenuType? back)
		{
			// The way back is preset to SelectLevelMenu so the assert shows the click overwrote it
			// with StartMenu; the options row records nothing.
			if (back != null)
				GameManager.Instance.lastTransition[back.Value] = "SelectLevelMenu";
			// The handler is looked up by name, so each data row must name a public method of the
			// menu.
			typeof(StartMenuController).GetMethod(button).Invoke(menu, null);
			Frames();

			Assert.Equal(scene, EngineHost.LoadedScene);
			if (back != null)
				Assert.Equal("StartMenu", GameManager.Instance.lastTransition[back.Value]);
		}

		[Theory]
		[InlineData(RuntimePlatform.Android, true)]
		[InlineData(RuntimePlatform.IPhonePlayer, false)]
		public void BackKeyQuitsOnAndroid(RuntimePlatform platform, bool quits)
		{
			EngineHost.Platform = platform;
			// Escape requests a quit on Android and is ignored on iPhone.
			EngineHost.PressKey(KeyCode.Escape);
			Frames();

			Assert.Equal(quits, EngineHost.QuitRequested);
		}
	}
}
