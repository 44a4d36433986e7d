/*
 * Exercises the level-select menu end to end. The constructor registers the alert prefab and hooks
 * scene loading. Each time "SelectLevelMenu" loads, BuildMenu builds a fresh menu of three visible
 * panels plus a spare and stores it in the menu and levels fields. Tests reach that scene through
 * Open, the start menu or a pack click. They then drive arrows, panel taps and menu buttons and
 * read the panels back ordered by x position. BuildMenu reads animate at load time, so that flag
 * must be set before the scene opens.
 */
using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelSelectTests : GameTest
	{
		/// <summary>
		/// Replaced on every load of the menu scene, so after a second Open these point at the
		/// newly built objects.
		/// </summary>
		SelectLevelMenuController menu;
		SelectLevelPrefabsController levels;
		bool animate;

		public LevelSelectTests()
		{
			RegisterAlert();
			// Runs during each scene load; only the level-select scene gets the hand-built menu,
			// and other scenes load with nothing added.
			EngineHost.SceneLoading += scene =>
			{
				if (scene == "SelectLevelMenu")
					BuildMenu();
			};
			new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
		}

		// The "Prefabs/Alert" prefab: an AlertUIController with its labels, on a UIPanel.
		internal static void RegisterAlert()
		{
			// Private fields are filled by name through Set, so each string must match a field on
			// the controller exactly.
			AlertUIController alert = Make<AlertUIController>("Alert");
			alert.gameObject.AddComponent<UIPanel>();
			Set(alert, "resultCaption", Make<UILabel>("Result", alert.gameObject));
			Set(alert, "text", Make<UILabel>("Text", alert.gameObject));
			Set(alert, "titleBackground", Make<UISprite>("Title", alert.gameObject));
			EngineHost.RegisterAsset(GameConstants.AlertPrefabName, alert.gameObject);
		}

		/// <summary>
		/// Panels are told apart only by local x: Shown and Tap sort on it, so slot 0 is the
		/// leftmost panel.
		/// </summary>
		static GameObject Panel(string name, GameObject parent, float x)
		{
			LevelUIController ui = Make<LevelUIController>(name, parent);
			ui.gameObject.AddComponent<UIButton>();
			ui.gameObject.AddComponent<LevelUIClickController>();
			foreach (string sprite in new[] { "frame", "caption_frame", "levelImage", "sign" })
				Set(ui, sprite, Make<UISprite>(sprite, ui.gameObject));
			Set(ui, "caption", Make<UILabel>("caption", ui.gameObject));
			ui.transform.localPosition = new Vector3(x, 0, 0);
			return ui.gameObject;
		}

		void BuildMenu()
		{
			GameObject root = new GameObject("SelectLevelMenu");
			levels = Make<SelectLevelPrefabsController>("Levels", root);
			Set(levels, "prefabLevelList", new[] { Panel("P0", root, -250), Panel("P1", root, 0), Panel("P2", root, 250) });
			// The spare starts at x 500, right of the visible row, and takes part in animated
			// scrolling.
			Set(levels, "additionalLevelPrefab", Panel("Spare", root, 500));
			Set(levels, "useAnimation", animate);
			menu = Make<SelectLevelMenuController>("Menu", root);
			menu.levelUIController = levels;
			menu.leftButton = new GameObject("Left");
			menu.rightButton = new GameObject("Right");
		}

		void Open()
		{
			Application.LoadLevel("SelectLevelMenu");
			Frames(2);
		}

		// The panels left to right: (full level index, state, caption, image).
		(int, UIScrollItemState, string, string)[] Shown()
		{
			// Sorting by x makes the tuple order match the on-screen order, whatever the order of
			// the prefabLevelList array.
			return Get<GameObject[]>(levels, "prefabLevelList").OrderBy(p => p.transform.localPosition.x).Select(p => (
				p.GetComponent<LevelUIClickController>().CurrentLevelIndex,
				p.GetComponent<LevelUIController>().GetItemState(),
				Get<UILabel>(p.GetComponent<LevelUIController>(), "caption").text,
				Get<UISprite>(p.GetComponent<LevelUIController>(), "levelImage").spriteName)).ToArray();
		}

		int[] ShownIndices()
		{
			return Shown().Select(p => p.Item1).ToArray();
		}

		void Tap(int slot)
		{
			// Sends OnClick straight to the panel, then runs one frame so any scene load or alert
			// the click starts takes effect.
			Get<GameObject[]>(levels, "prefabLevelList").OrderBy(p => p.transform.localPosition.x).ElementAt(slot).transform.SendMessage("OnClick", null);
			Frames();
		}

		[Fact]
		public void PlayShowsPanelsFromTheLastCompletedLevel()
		{
			PackConfigManager packs = PackConfigManager.Instance;
			packs.ActualPackIndex = 0;
			// Completes levels 0, 1 and 2 of the first pack. The menu then opens at the last
			// completed one, so the row is 2, 3, 4, shown as complete, open and closed, with
			// captions counting from 1.
			for (packs.ActualLevelIndex = 0; packs.ActualLevelIndex < 3; packs.ActualLevelIndex++)
				packs.CompleteLevel();
			Make<StartMenuController>("StartMenu").OnPlayButtonClick();
			Frames(2);

			Assert.Equal(new[]
			{
				(2, UIScrollItemState.item_Complete, "Level 3", "Level3"),
				(3, UIScrollItemState.item_Open, "Level 4", "Level4"),
				(4, UIScrollItemState.item_Close, "Level 5", "Level5"),
			}, Shown());
			Assert.True(menu.leftButton.activeSelf);
			Assert.True(menu.rightButton.activeSelf);
		}

		[Fact]
		public void ArrowsScrollOneLevelAndHideAtTheEnds()
		{
			Open();
			// Fresh progress starts the row at level 0, where the left arrow is hidden.
			Assert.False(menu.leftButton.activeSelf);
			menu.OnRightButtonClick();
			Assert.Equal(new[] { 1, 2, 3 }, ShownIndices());
			Assert.True(menu.leftButton.activeSelf);
			// Twelve more clicks reach the last window, 12 to 14; its third panel is locked and
			// the right arrow hides there.
			for (int i = 0; i < 12; i++)
				menu.OnRightButtonClick();
			Assert.Equal(new[] { 12, 13, 14 }, ShownIndices());
			Assert.Equal(UIScrollItemState.item_Lock, Shown()[2].Item2);
			Assert.False(menu.rightButton.activeSelf);
			menu.OnLeftButtonClick();
			Assert.Equal(new[] { 11, 12, 13 }, ShownIndices());
			Assert.True(menu.rightButton.activeSelf);
		}

		[Fact]
		public void AnimatedScrollSlidesTheSpareIntoTheRow()
		{
			animate = true;
			Open();
			GameObject first = Get<GameObject[]>(levels, "prefabLevelList")[0];
			menu.OnRightButtonClick();
			// The start index moves to 1 at once. The second click, three frames into the slide,
			// leaves it at 1, so a click made while a slide runs is not applied.
			Assert.Equal(1, levels.StartPrefabIndex);
			Frames(3);
			menu.OnRightButtonClick();
			Assert.Equal(1, levels.StartPrefabIndex);
			Frames(15);

			// After the slide, the panel that was first has become the spare. The array is back in
			// -250, 0, 250 order, holding levels 1, 2, 3.
			Assert.Same(first, Get<GameObject>(levels, "additionalLevelPrefab"));
			Assert.Equal(new[] { -250f, 0f, 250f }, Get<GameObject[]>(levels, "prefabLevelList").Select(p => p.transform.localPosition.x));
			Assert.Equal(new[] { 1, 2, 3 }, Get<GameObject[]>(levels, "prefabLevelList").Select(p => p.GetComponent<LevelUIClickController>().CurrentLevelIndex));

			menu.OnLeftButtonClick();
			Frames(16);
			Assert.Equal(new[] { 0, 1, 2 }, Get<GameObject[]>(levels, "prefabLevelList").Select(p => p.GetComponent<LevelUIClickController>().CurrentLevelIndex));
			Assert.False(menu.leftButton.activeSelf);
		}

		[Fact]
		public void TapsOnPanelsFollowTheirState()
		{
			Open();
			// On fresh progress slot 1 holds level 1, which is not open, so the tap loads nothing.
			Tap(1);
			Assert.Equal("SelectLevelMenu", EngineHost.LoadedScene);

			// Level 0 is open: the tap shows the loading alert, loads Level1 and sets pack 0,
			// level 0. The alert is destroyed after the next frame.
			Tap(0);
			AlertUIController alert = (AlertUIController)Resources.FindObjectsOfTypeAll(typeof(AlertUIController)).Single();
			Assert.Equal(Localization.Get("loading"), Get<UILabel>(alert, "text").text);
			Assert.Equal("Level1", EngineHost.LoadedScene);
			Assert.Equal((0, 0), (PackConfigManager.Instance.ActualPackIndex, PackConfigManager.Instance.ActualLevelIndex));
			Frames();
			Assert.True(alert == null);

			// Forcing index 6 opens the row there. That level is the second pack's first level,
			// not unlocked in this test, so tapping it goes to the bonus menu and records this
			// menu as the way back.
			GameManager.Instance.forcedUIStartLevelIndex = 6;
			Open();
			Assert.Equal(6, levels.StartPrefabIndex);
			Tap(0);
			Assert.Equal("BonusMenu", EngineHost.LoadedScene);
			Assert.Equal("SelectLevelMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
		}

		[Fact]
		public void PurchasedPackOpensLevelSelectAtItsFirstLevel()
		{
			// With Pack1 unlocked, clicking its pack panel opens the row at index 6, which is
			// open. Tapping it loads Level7 as pack 1, level 0.
			PackConfigManager.Instance.UnlockPack(PurchaseIDType.Pack1);
			PackUIController pack = Make<PackUIController>("Pack1");
			pack.gameObject.AddComponent<UIButton>();
			pack.purchaseType = PurchaseIDType.Pack1;
			foreach (string sprite in new[] { "frame", "frame_title", "sign" })
				Set(pack, sprite, Make<UISprite>(sprite, pack.gameObject));
			pack.caption = Make<UILabel>("caption", pack.gameObject);
			Set(pack, "downloadController", Make<DownloadStatusUIController>("download", pack.gameObject));
			pack.gameObject.AddComponent<PackUIClickController>().pUIController = pack;
			Frames();
			pack.SendMessage("OnClick", null);
			Frames(2);

			Assert.Equal((6, UIScrollItemState.item_Open, "Level 7", "Level7"), Shown()[0]);
			Tap(0);
			Assert.Equal("Level7", EngineHost.LoadedScene);
			Assert.Equal((1, 0), (PackConfigManager.Instance.ActualPackIndex, PackConfigManager.Instance.ActualLevelIndex));
		}

		[Theory]
		[InlineData(false, "ItemCollectionStatus")]
		[InlineData(true, "SecretRoom")]
		public void SecretRoomOpensWhenAllItemsAreCollected(bool collected, string scene)
		{
			Open();
			if (collected)
				GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
			menu.OnSecretRoomButtonClick();
			Frames();

			Assert.Equal(scene, EngineHost.LoadedScene);
			Assert.Equal(collected, GameManager.Instance.IsSecretRoom);
			Assert.Equal(collected, Resources.FindObjectsOfTypeAll(typeof(AlertUIController)).Length == 1);
			if (!collected)
				Assert.Equal("SelectLevelMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
		}

		[Theory]
		[InlineData("OnBonusMenuClick", "BonusMenu", TransitionMenuType.transition_Bonus)]
		[InlineData("OnMoreGamesButtonClick", "MoreGamesMenu", TransitionMenuType.transition_MoreGamesAndroid)]
		[InlineData("OnBackButtonClick", "StartMenu", null)]
		[InlineData(null, "StartMenu", null)]
		public void MenuButtonsOpenTheirScenes(string button, string scene, TransitionMenuType? back)
		{
			Open();
			// A null button stands for the Escape key, which the test expects to act like the back
			// button.
			if (button == null)
				EngineHost.PressKey(KeyCode.Escape);
			else
				typeof(SelectLevelMenuController).GetMethod(button).Invoke(menu, null);
			Frames();

			Assert.Equal(scene, EngineHost.LoadedScene);
			if (back != null)
				Assert.Equal("SelectLevelMenu", GameManager.Instance.lastTransition[back.Value]);
		}
	}
}
