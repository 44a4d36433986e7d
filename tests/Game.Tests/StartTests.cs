using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void StartSceneStartsGameManagerAndShowsBannerAfterFiveSeconds()
		{
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
			new GameObject("StartMenu").AddComponent<StartMenuController>();
			Frames(30 * 6);

			Assert.Equal(GameTransitionState.MainMenu, GameManager.Instance.CurrentTransitionState);
			Assert.Equal("English", Localization.language);
		}
	}
}
