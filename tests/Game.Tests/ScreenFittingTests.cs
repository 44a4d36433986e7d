/*
 * Checks the components that fit the UI to the screen: the UIRoot height chosen for a screen
 * shape, the sorting order given to UI layers, a camera viewport placed between two marker
 * transforms, buttons hidden per platform, and a pack item's look and click. Screen size is set on
 * EngineHost first, and the asserts run straight after the component is added or activated.
 * Components whose fields must be set before they wake are built inactive with Asleep and then
 * activated.
 */
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ScreenFittingTests : GameTest
	{
		// An inactive object holding T, so its fields can be set before it wakes as a scene object would.
		static T Asleep<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		[Theory]
		[InlineData(768, 1024, 1024)]
		[InlineData(800, 1280, 1136)]
		[InlineData(640, 1136, 1136)]
		[InlineData(640, 960, 1024)]
		public void UIControllerPicksTheUIHeightForTheScreenShape(int width, int height, int manualHeight)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
			UIRoot root = Make<UIRoot>("UI Root");
			root.gameObject.AddComponent<UIController>();
			Assert.Equal(manualHeight, root.manualHeight);
		}

		[Theory]
		[InlineData(false, 960, 640, 640)]
		[InlineData(false, 1136, 640, 640)]
		[InlineData(false, 1024, 768, 720)]
		[InlineData(true, 1136, 640, 540)]
		public void UIProportionControllerKeepsTheBaseWidthOnScreen(bool byWidthOnly, int width, int height, int manualHeight)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
			UIRoot root = Asleep<UIRoot>("UI Root");
			// The resolution type must be in place before the root wakes, which is why the root is
			// built asleep.
			root.gameObject.AddComponent<UIProportionController>().currentUIResolution = byWidthOnly
				? UIProportionController.ResolutionType.resolutionByWidthOnly : UIProportionController.ResolutionType.resolutionByWidthHeight;
			root.gameObject.SetActive(true);
			Assert.Equal(manualHeight, root.manualHeight);
		}

		[Fact]
		public void UILayerControllerSetsThePanelsOrElseTheParticlesSortingOrder()
		{
			UILayerController panel = Make<UILayerController>("Popup");
			panel.gameObject.AddComponent<UIPanel>();
			// The panel's layer goes to its UIPanel, giving 3. The other object has no panel, so
			// its layer goes to the Renderer beside the particle system, giving 6.
			Set(panel, "currentLayer", UILayerController.LayerPosition.popUpLayer);
			UILayerController particles = Make<UILayerController>("Sparks");
			particles.gameObject.AddComponent<ParticleSystem>();
			Renderer renderer = particles.gameObject.AddComponent<Renderer>();
			Set(particles, "currentLayer", UILayerController.LayerPosition.inventoryLayer);
			Frames();
			Assert.Equal(3, panel.GetComponent<UIPanel>().sortingOrder);
			Assert.Equal(6, renderer.sortingOrder);
		}

		[Fact]
		public void UIViewportFitsItsCameraBetweenTheMarkers()
		{
			EngineHost.ScreenWidth = 1000;
			EngineHost.ScreenHeight = 500;
			Camera main = Make<Camera>("Main Camera");
			main.orthographicSize = 250;
			UIViewport viewport = Make<UIViewport>("Viewport Camera");
			// The expected rect follows from the markers. The main camera, with orthographic size
			// 250 on a 1000 by 500 screen, spans x from -500 to 500 and y from -250 to 250. So x
			// -400 maps to 0.1 and 100 to 0.6 (width 0.5), and y -150 maps to 0.2 and 150 to 0.8
			// (height 0.6). The size 1.2 is fullSize 2 times that 0.6 height.
			viewport.fullSize = 2;
			viewport.topLeft = new GameObject("Top left").transform;
			viewport.topLeft.position = new Vector3(-400, 150, 0);
			viewport.bottomRight = new GameObject("Bottom right").transform;
			viewport.bottomRight.position = new Vector3(100, -150, 0);
			Frames();

			Camera camera = viewport.GetComponent<Camera>();
			Assert.Equal(new[] { 0.1f, 0.2f, 0.5f, 0.6f }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4f);
			Assert.Equal(1.2f, camera.orthographicSize, 4);
		}

		[Theory]
		[InlineData(UIButtonPlatformChecker.UIButtonType.btn_Bonus, true)]
		[InlineData(UIButtonPlatformChecker.UIButtonType.btn_MoreGames, false)]
		[InlineData(UIButtonPlatformChecker.UIButtonType.btn_Facebook, false)]
		public void UIButtonPlatformCheckerHidesButtonsThisBuildHasNot(UIButtonPlatformChecker.UIButtonType type, bool shown)
		{
			UIButtonPlatformChecker button = Asleep<UIButtonPlatformChecker>("Button");
			button.currentButtonType = type;
			button.gameObject.SetActive(true);
			Assert.Equal(shown, button.gameObject.activeSelf);
		}

		[Fact]
		public void UIPackItemShowsItsStateAndOpensOnlyAnOpenPack()
		{
			UIPackItemController item = Asleep<UIPackItemController>("Pack");
			GameObject go = item.gameObject;
			// The sprites are set before waking, when the item draws its closed look: the closed
			// ribbon, the cross shown and the mask at alpha 0.1.
			item.ribbonSprite = Make<UISprite>("Ribbon", go);
			item.ribbonCloseCrossSprite = Make<UISprite>("Cross", go);
			item.circleMaskSprite = Make<UISprite>("Mask", go);
			go.SetActive(true);
			Assert.Equal("ribbon_close", item.ribbonSprite.spriteName);
			Assert.True(item.ribbonCloseCrossSprite.enabled);
			Assert.Equal(0.1f, item.circleMaskSprite.alpha);

			// SetItemState(open, complete): open alone switches the ribbon and mask to the open
			// look at alpha 0.4, and open and complete switches the mask to the complete sprite at
			// full alpha.
			item.SetItemState(true, false);
			Assert.Equal("ribbon_open", item.ribbonSprite.spriteName);
			Assert.False(item.ribbonCloseCrossSprite.enabled);
			Assert.Equal(("circle_mask_open", 0.4f), (item.circleMaskSprite.spriteName, item.circleMaskSprite.alpha));
			item.SetItemState(true, true);
			Assert.Equal(("circle_mask_complete", 1f), (item.circleMaskSprite.spriteName, item.circleMaskSprite.alpha));

			// The item for pack 1 loads no scene. The item for pack 0 loads SelectLevelMenu and
			// makes pack 0 the actual pack.
			item.PackIndex = 1;
			item.OnClick();
			Frames();
			Assert.Null(EngineHost.LoadedScene);
			item.PackIndex = 0;
			item.OnClick();
			Frames();
			Assert.Equal("SelectLevelMenu", EngineHost.LoadedScene);
			Assert.Equal(0, PackConfigManager.Instance.ActualPackIndex);
		}
	}
}
