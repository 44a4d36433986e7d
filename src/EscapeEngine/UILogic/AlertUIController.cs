/*
 * Popup alert driven by a UIMiniMenuState. SetAlertState fills the title sprite, caption and body
 * text for the chosen state, shows the object and turns on the blackout behind it, or hides both
 * for state_Close. A click closes purchase, error and internet-error alerts, and for a
 * pack-download error it loads the BonusMenu scene.
 */
using UnityEngine;
using EscapeEngine;

namespace EscapeEngine.UILogic
{
	public class AlertUIController : MonoBehaviour
	{
		/// <summary>
		/// Chooses the body text for state_Purchased, so it must be set before that state is
		/// requested.
		/// </summary>
		public PurchaseIDType purchaseType;

		UIMiniMenuState menuState = UIMiniMenuState.state_Close;

		[SerializeField] private UILabel resultCaption;
		[SerializeField] private UILabel text;
		[SerializeField] private UISprite titleBackground;

		private const string strSignPurchased = "icon_correct";
		private const string strSignError = "icon_error";



		public void SetAlertState(UIMiniMenuState newState)
		{
			menuState = newState;

			// States without a case here, such as state_DownloadPackError, only update menuState
			// and leave the display unchanged.
			switch (menuState)
			{
				case UIMiniMenuState.state_Purchased:
					titleBackground.spriteName = "alert_done";
					titleBackground.enabled = true;
					resultCaption.enabled = true;
					resultCaption.text = Localization.Get("purchase_success");
					SetPurchaseText();
					gameObject.SetActive(true);
					BlackoutController.SetEnableBlackout(true, gameObject);
					break;
				case UIMiniMenuState.state_Error:
					titleBackground.spriteName = "alert_error";
					titleBackground.enabled = true;
					resultCaption.enabled = true;
					resultCaption.text = Localization.Get("purchase_wrong");
					text.text = string.Empty;
					gameObject.SetActive(true);
					BlackoutController.SetEnableBlackout(true, gameObject);
					break;
				// This is the only state that sets text.enabled; the other states leave it as it
				// was.
				case UIMiniMenuState.state_Loading:
					titleBackground.enabled = false;
					resultCaption.enabled = false;
					text.enabled = true;
					text.text = Localization.Get("loading");
					gameObject.SetActive(true);
					BlackoutController.SetEnableBlackout(true, gameObject);
					break;
				case UIMiniMenuState.state_InternetError:
					titleBackground.spriteName = "alert_error";
					titleBackground.enabled = true;
					resultCaption.enabled = true;
					resultCaption.text = Localization.Get("internet_is_not_available");
					text.text = string.Empty;
					gameObject.SetActive(true);
					BlackoutController.SetEnableBlackout(true, gameObject);
					break;
				// Hides the blackout before deactivating this object.
				case UIMiniMenuState.state_Close:
					BlackoutController.SetEnableBlackout(false);
					gameObject.SetActive(false);
					break;
			}
		}

		private void SetPurchaseText()
		{
			switch (purchaseType)
			{
				case PurchaseIDType.Pack1:
					text.text = Localization.Get("alert_you_just_bought_bonus_pack1");
					break;
				case PurchaseIDType.Pack2:
					text.text = Localization.Get("alert_you_just_bought_bonus_pack2");
					break;
				case PurchaseIDType.Pack3:
					text.text = Localization.Get("alert_you_just_bought_bonus_pack3");
					break;
				case PurchaseIDType.RemoveAds:
					text.text = Localization.Get("alert_remove_ads_purchased");
					break;
				case PurchaseIDType.AllPacks:
					text.text = Localization.Get("alert_all_bonuses_purchased");
					break;
				case PurchaseIDType.BuyItem:
					text.text = Localization.Get("alert_all_items_purchased");
					break;
				default:
					text.text = string.Empty;
					break;
			}
		}

		/// <summary>
		/// A click in the loading state, or in any other unlisted state, does nothing.
		/// </summary>
		private void OnClick()
		{
			if (menuState == UIMiniMenuState.state_Purchased || menuState == UIMiniMenuState.state_Error || menuState == UIMiniMenuState.state_InternetError)
			{
				SetAlertState(UIMiniMenuState.state_Close);
			}
			else if (menuState == UIMiniMenuState.state_DownloadPackError)
			{
				Application.LoadLevel("BonusMenu");
			}
		}
	}
}
