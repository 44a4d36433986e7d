/*
 * Drives the bonus menu's purchase flow end to end. Build wires three packs, the all-packs item
 * and the alert into a BonusMenuController the way a scene would, and clicks reach the purchase
 * through the click controllers. Complete fires the billing completion event directly. Each test
 * first clicks once with no completion, which ends in "Purchase failed", then clicks again and
 * completes to see the item unlocked. Outcomes are read back from the alert's labels through
 * Result and Text.
 */
using System;
using System.Reflection;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PurchaseTests : GameTest
	{
		BonusMenuController bonus;
		AlertUIController alert;
		GameObject blackout;
		/// <summary>
		/// Sized four so that pack i sits at packs[i] for i from 1 to 3; slot 0 stays null.
		/// </summary>
		PackUIController[] packs = new PackUIController[4];
		AllInPackageUIController allIn;
		UILabel adLabel;

		void Build()
		{
			// Set to reachable before anything starts, so the menu sees a network. The restore
			// test turns it off afterwards to reach the offline message.
			EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			blackout = Make<UIPanel>("Blackout").gameObject;
			blackout.AddComponent<BlackoutController>();
			alert = Make<UIPanel>("Alert").gameObject.AddComponent<AlertUIController>();
			Set(alert, "resultCaption", Make<UILabel>("Result", alert.gameObject));
			Set(alert, "text", Make<UILabel>("Text", alert.gameObject));
			Set(alert, "titleBackground", Make<UISprite>("Title", alert.gameObject));
			// The alert starts hidden, so later asserts on activeSelf show whether a purchase
			// opened it.
			alert.gameObject.SetActive(false);
			bonus = Make<BonusMenuController>("BonusMenu");
			Set(bonus, "alert", alert);
			adLabel = Make<UILabel>("RemoveAds");
			Set(bonus, "adButtonLabel", adLabel);
			// Pack i gets purchaseType (PurchaseIDType)i and is stored in the bonus field "pack" +
			// i + "Item", so i = 2 fills pack2Item.
			for (int i = 1; i <= 3; i++)
			{
				GameObject go = Make<UIButton>("Pack" + i).gameObject;
				PackUIController pack = packs[i] = go.AddComponent<PackUIController>();
				pack.purchaseType = (PurchaseIDType)i;
				foreach (string field in new[] { "frame", "frame_title", "sign", "packImage", "texture" })
					Set(pack, field, Make<UISprite>(field, go));
				pack.caption = Make<UILabel>("Caption", go);
				Set(pack, "downloadController", Make<DownloadStatusUIController>("Download", go));
				// Each pack's click controller holds the menu, the pack and the alert, which is
				// how a click on the pack reaches the purchase and its outcome reaches the alert.
				PackUIClickController click = go.AddComponent<PackUIClickController>();
				click.bonusMenu = bonus;
				click.pUIController = pack;
				click.alert = alert;
				Set(bonus, "pack" + i + "Item", pack);
			}
			// The all-packs item is wired the same way, with its own click controller and the
			// allInPackage field.
			allIn = Make<AllInPackageUIController>("AllIn");
			Set(allIn, "frame", Make<UISprite>("Frame", allIn.gameObject));
			Set(allIn, "sign", Make<UISprite>("Sign", allIn.gameObject));
			Set(allIn, "caption", Make<UILabel>("Caption", allIn.gameObject));
			AllInPackageUIClickController allInClick = allIn.gameObject.AddComponent<AllInPackageUIClickController>();
			allInClick.bonusMenu = bonus;
			allInClick.allIntUIController = allIn;
			allInClick.alert = alert;
			Set(bonus, "allInPackage", allIn);
		}

		// Only test code completes a purchase: it raises the billing SDK's completion itself.
		static void Complete(PurchaseIDType type)
		{
			// The product id comes from the game's own mapping, so the event carries the id the
			// game maps back to this type.
			string id = GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType(type);
			// The completion event is a private static field. It holds null until something
			// subscribes, and invoking it then would throw, so every test calls Complete only
			// after the game has run frames.
			FieldInfo field = typeof(Unibiller).GetField("onPurchaseCompleteEvent", BindingFlags.Static | BindingFlags.NonPublic);
			((Action<Unibill.PurchaseEvent>)field.GetValue(null))(new Unibill.PurchaseEvent(new PurchasableItem { Id = id }));
		}

		/// <summary>
		/// Result and Text read the alert's result caption and body label, where each purchase
		/// outcome is written.
		/// </summary>
		string Result() { return Get<UILabel>(alert, "resultCaption").text; }
		string Text() { return Get<UILabel>(alert, "text").text; }
		/// <summary>
		/// Asks the pack config rather than the UI, so the asserts check the stored state.
		/// </summary>
		static bool Open(int pack) { return PackConfigManager.Instance.GetPackByIndex(pack).IsPackOpen; }

		[Fact]
		public void BuyingAPackEndsUnpaidThenACompletedPurchaseOpensIt()
		{
			// Unlocked before Build, so pack 2 first shows as purchased with its sign sprite on.
			PackConfigManager.Instance.UnlockPack(2);
			Build();
			Frames(1);
			Assert.Equal("Bonus pack 1", packs[1].caption.text);
			Assert.Equal(UIPackState.pack_Purchased, packs[2].GetPackState());
			Assert.True(Get<UISprite>(packs[2], "sign").enabled);

			// A click with no completion shows "Loading..." at once. Six frames later the purchase
			// is reported failed and pack 1 stays shut, and dismissing the alert hides it and the
			// blackout together.
			packs[1].SendMessage("OnClick", null);
			Assert.Equal("Loading...", Text());
			Frames(6);
			Assert.Equal("Purchase failed", Result());
			Assert.True(alert.gameObject.activeSelf && blackout.activeSelf);
			Assert.False(Open(1));
			alert.SendMessage("OnClick", null);
			Assert.False(alert.gameObject.activeSelf || blackout.activeSelf);

			packs[1].SendMessage("OnClick", null);
			// Completing right after the click, before any frame, counts as success: the caption
			// turns to "Purchased" and the pack's first level opens.
			Complete(PurchaseIDType.Pack1);
			Frames(6);
			Assert.Equal("Purchase complete", Result());
			Assert.Equal("You just bought bonus pack 1!", Text());
			Assert.Equal("Purchased", packs[1].caption.text);
			Assert.Equal(LevelState.Level_Open, PackConfigManager.Instance.GetPackByIndex(1).GetLevelByIndex(0).CurrentLevelState);

			// Clicking a bought pack no longer buys it; it loads SelectLevelMenu with
			// forcedUIStartLevelIndex set to 6.
			packs[1].SendMessage("OnClick", null);
			Frames(1);
			Assert.Equal(6, GameManager.Instance.forcedUIStartLevelIndex);
			Assert.Equal("SelectLevelMenu", EngineHost.LoadedScene);
		}

		[Fact]
		public void RemoveAdsThenAllInTurnAdsOffAndOpenEveryPack()
		{
			Build();
			Frames(3);
			Assert.Equal("Remove ads", adLabel.text);
			// Remove ads follows the same two steps: four frames with no completion fail, and ads
			// stay on.
			bonus.OnRemoveAdsButtonClick();
			Frames(4);
			Assert.Equal("Purchase failed", Result());
			Assert.True(GameManager.Instance.bIsAdsEnabled);
			bonus.OnRemoveAdsButtonClick();
			// The results are checked with no frames in between, so the completion updates the ad
			// flag, the button label and the alert synchronously.
			Complete(PurchaseIDType.RemoveAds);
			Assert.False(GameManager.Instance.bIsAdsEnabled);
			Assert.Equal("Ads removed", adLabel.text);
			Assert.Equal("Ads are removed!", Text());
			Assert.Equal("All bonus packs", Get<UILabel>(allIn, "caption").text);

			// The all-packs item opens every pack at once, including pack 3, whose UI turns to
			// purchased.
			allIn.SendMessage("OnClick", null);
			Frames(4);
			Assert.Equal("Purchase failed", Result());
			allIn.SendMessage("OnClick", null);
			Complete(PurchaseIDType.AllPacks);
			Assert.Equal("You just bought all bonus packs!", Text());
			Assert.True(Open(1) && Open(2) && Open(3));
			Assert.Equal(UIPackState.pack_Purchased, packs[3].GetPackState());
			Assert.Equal("Purchased", Get<UILabel>(allIn, "caption").text);

			// Once everything is bought, clicking the all-packs item or remove ads opens no alert.
			alert.SendMessage("OnClick", null);
			allIn.SendMessage("OnClick", null);
			bonus.OnRemoveAdsButtonClick();
			Assert.False(alert.gameObject.activeSelf);
		}

		[Fact]
		public void RestoreNeedsTheInternetAndThenClosesHavingFoundNothing()
		{
			Build();
			// Turned off after Build, so the offline state is what the restore click sees.
			EngineHost.Reachability = NetworkReachability.NotReachable;
			Frames(3);
			bonus.OnRestoreButtonClick();
			Assert.Equal("Internet is not available", Result());
			alert.SendMessage("OnClick", null);

			EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Frames(1);
			// Online, restore shows the alert while it runs. With nothing to restore, it closes on
			// its own within 20 frames and no pack opens.
			bonus.OnRestoreButtonClick();
			Assert.True(alert.gameObject.activeSelf);
			Frames(20);
			Assert.False(alert.gameObject.activeSelf);
			Assert.False(Open(1));

			// Escape leaves the bonus menu for StartMenu.
			EngineHost.PressKey(KeyCode.Escape);
			Frames(1);
			Assert.Equal("StartMenu", EngineHost.LoadedScene);
		}

		[Fact]
		public void ACompletedItemPurchaseFillsTheItems()
		{
			// No UI is built here. The purchase alone raises the collected count from 0 to 5 and
			// marks the item collected.
			Assert.Equal(0, GameManager.Instance.CollectedItemsCount);
			Frames(3);
			Complete(PurchaseIDType.BuyItem);
			Assert.Equal(5, GameManager.Instance.CollectedItemsCount);
			Assert.True(GameManager.Instance.IsItemCollected);
		}
	}
}
