/*
 * Checks the walkthroughs menu. Menu builds a row of three panels at x -250, 0 and 250 plus a
 * spare at 500, with a controller that has left and right arrow objects. Paging runs through the
 * arrow handlers with 16 frames per step so any animation ends. A panel click is routed to a scene
 * load by the state the panel shows. Captions reads the slot labels from left to right.
 */
using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WalkthroughTests : GameTest
	{
		/// <summary>
		/// Each panel gets a button, the UI controller with its sprites and caption, and the click
		/// controller that handles OnClick.
		/// </summary>
		GameObject Panel(GameObject row, float x)
		{
			GameObject go = new GameObject("Panel");
			go.transform.parent = row.transform;
			go.transform.localPosition = new Vector3(x, 0);
			go.AddComponent<UIButton>();
			WalkthroughsUIController ui = go.AddComponent<WalkthroughsUIController>();
			foreach (string f in new[] { "frame", "caption_frame", "levelImage", "sign" })
				Set(ui, f, Make<UISprite>(f, go));
			Set(ui, "caption", Make<UILabel>("caption", go));
			go.AddComponent<WalkthroughsUIClickController>();
			return go;
		}

		WalkthroughsMenuController Menu(bool animate)
		{
			GameObject root = new GameObject("WalkthroughsMenu");
			WalkthroughsPrefabsController row = root.AddComponent<WalkthroughsPrefabsController>();
			// The panel at 500 is the additional level prefab. With isSecretRoom set, the row ends
			// on a Secret room slot.
			Set(row, "prefabLevelList", new[] { Panel(root, -250), Panel(root, 0), Panel(root, 250) });
			Set(row, "additionalLevelPrefab", Panel(root, 500));
			Set(row, "useAnimation", animate);
			row.isSecretRoom = true;
			WalkthroughsMenuController menu = root.AddComponent<WalkthroughsMenuController>();
			menu.walkUIController = row;
			menu.leftButton = new GameObject("Left");
			menu.rightButton = new GameObject("Right");
			// One frame lets the menu start and fill the slots before the test reads them.
			Frames(1);
			return menu;
		}

		static string[] Captions(WalkthroughsMenuController menu)
		{
			return Get<GameObject[]>(menu.walkUIController, "prefabLevelList")
				.Select(p => Get<UILabel>(p.GetComponent<WalkthroughsUIController>(), "caption").text).ToArray();
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SecretRoomSlotPlaysAdThenOpensVideoAndReturnsToMenu(bool animate)
		{
			EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// The collected count is set to 5 before the menu starts, and the left arrow begins
			// hidden on the first page.
			GameManager.Instance.CollectedItemsCount = 5;
			WalkthroughsMenuController menu = Menu(animate);
			Assert.False(menu.leftButton.activeSelf);
			// Fourteen steps right reach the end. One step back shows levels 13 to 15, and one
			// step forward shows the last two levels and the secret room, with the right arrow
			// hidden.
			for (int i = 0; i < 14; i++)
			{
				menu.OnRightButtonClick();
				Frames(16);
			}
			menu.OnLeftButtonClick();
			Frames(16);
			Assert.Equal(new[] { "Level 13", "Level 14", "Level 15" }, Captions(menu));
			menu.OnRightButtonClick();
			Frames(16);
			Assert.Equal(new[] { "Level 14", "Level 15", "Secret room" }, Captions(menu));
			GameObject[] panels = Get<GameObject[]>(menu.walkUIController, "prefabLevelList");
			// Once the animation ends, the panels are back at their slots holding the new
			// captions.
			Assert.Equal(new[] { -250f, 0f, 250f }, panels.Select(p => p.transform.localPosition.x));
			Assert.True(menu.leftButton.activeSelf);
			Assert.False(menu.rightButton.activeSelf);

			// When WatchVideoMenu loads, this handler builds its scene objects, kept inactive
			// while the video controller is wired.
			EngineHost.SceneLoading += name =>
			{
				if (name != "WatchVideoMenu")
					return;
				GameObject go = new GameObject("WatchVideo");
				go.SetActive(false);
				Set(go.AddComponent<WatchVideoController>(), "videoController", go.AddComponent<VideoAdController>());
				go.SetActive(true);
			};
			// Music mutes at once, and three frames later the video URL opens with secret_room
			// after the prefix.
			panels[2].GetComponent<WalkthroughsUIClickController>().SendMessage("OnClick", null);
			Frames(1);
			Assert.Equal("WatchVideoMenu", EngineHost.LoadedScene);
			Assert.True(GameManager.Instance.AudioManager.MuteMusic);
			Assert.Empty(EngineHost.OpenedUrls);
			Frames(3);
			Assert.Equal(new[] { GameConstants.kYouTubePrefix + "secret_room" }, EngineHost.OpenedUrls);

			// A pause and resume takes the game back to WalkthroughsMenu and unmutes the music.
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			Frames(1);
			Assert.Equal("WalkthroughsMenu", EngineHost.LoadedScene);
			Assert.False(GameManager.Instance.AudioManager.MuteMusic);
		}

		[Theory]
		[InlineData(UIScrollItemState.item_Lock, true, "BonusMenu")]
		[InlineData(UIScrollItemState.item_Hidden, true, "ItemCollectionStatus")]
		[InlineData(UIScrollItemState.item_Close, true, null)]
		[InlineData(UIScrollItemState.item_Open, false, null)]
		[InlineData(UIScrollItemState.item_Complete, true, "WatchVideoMenu")]
		public void PanelTapGoesWhereItsStateSays(UIScrollItemState state, bool online, string scene)
		{
			EngineHost.Reachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			WalkthroughsMenuController menu = Menu(false);
			GameObject panel = Get<GameObject[]>(menu.walkUIController, "prefabLevelList")[1];
			panel.GetComponent<WalkthroughsUIController>().SetItemState(state);
			panel.GetComponent<WalkthroughsUIClickController>().SendMessage("OnClick", null);
			Frames(1);
			Assert.Equal(scene, EngineHost.LoadedScene);
		}

		[Fact]
		public void AndroidBackReturnsToTheMenuThatOpenedWalkthroughs()
		{
			Menu(false);
			// Escape goes back to whichever scene lastTransition holds for walkthroughs.
			GameManager.Instance.lastTransition[TransitionMenuType.transition_Walkthroughs] = "BonusMenu";
			EngineHost.PressKey(KeyCode.Escape);
			Frames(1);
			Assert.Equal("BonusMenu", EngineHost.LoadedScene);
		}
	}
}
