/*
 * Handles a tap on the all-packs offer. If packs 1 to 3 are already open and ads are off, it only
 * refreshes the bonus menu. Otherwise it shows a loading alert and checks connectivity. It then
 * either restores the unlock from existing purchases or starts an AllPacks purchase whose success,
 * error and cancel callbacks set the alert state. Both unlock paths open packs 1, 2 and 3, turn
 * ads off, and ask the bonus menu to recheck its scene.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class AllInPackageUIClickController : MonoBehaviour
	{
		public BonusMenuController bonusMenu;
		public AllInPackageUIController allIntUIController;
		public AlertUIController alert;
		
		UIPackageInState packageState;
			
		void OnClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			
			if (IsAllPurchase())
			{
				if (bonusMenu != null)
				{
					bonusMenu.CheckSceneState();
				}
				return;
			}
			
			// The purchase type is assigned before SetAlertState, so the alert already holds
			// AllPacks when it switches to loading.
			alert.purchaseType = PurchaseIDType.AllPacks;
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			
			GameManager.Instance.IsInternetAvailable(StartPurchase, InternetErrorPurchaseCallback);
		}
		
		private bool IsAllPurchase()
		{
			if (PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen 
				&& PackConfigManager.Instance.GetPackByIndex(2).IsPackOpen 
				&& PackConfigManager.Instance.GetPackByIndex(3).IsPackOpen
				&& !GameManager.Instance.bIsAdsEnabled)
			{
				return true;
			}
			return false;
		}
		
		void StartPurchase()
		{
			// Because && binds tighter than ||, this reads as (Pack1, Pack2, Pack3 and RemoveAds
			// all purchased) or AllPacks purchased. In either case the store purchase is skipped
			// and the unlock is applied directly.
			if (GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack1)
				&& GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack2)
				&& GameManager.Instance.IsItemPurchased(PurchaseIDType.Pack3)
				&& GameManager.Instance.IsItemPurchased(PurchaseIDType.RemoveAds) 
				|| GameManager.Instance.IsItemPurchased(PurchaseIDType.AllPacks))
			{
				alert.SetAlertState(UIMiniMenuState.state_Close);
				
				PackConfigManager.Instance.UnlockPack(1);
				PackConfigManager.Instance.UnlockPack(2);
				PackConfigManager.Instance.UnlockPack(3);
				GameManager.Instance.bIsAdsEnabled = false;
				
				if (bonusMenu != null)
				{
					bonusMenu.CheckSceneState();
				}
				return;
			}
			GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.AllPacks, SuccessPurchase, ErrorPurchase, CancelCallback);
		}
		
		void CancelCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}
		
		void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
		
		void SuccessPurchase()
		{
			alert.purchaseType = PurchaseIDType.AllPacks;
			alert.SetAlertState(UIMiniMenuState.state_Purchased);
			allIntUIController.SetAllInPackageState(UIPackageInState.packageIn_Purchased);
			OpenPackAndCheckScene();
		}
		
		void OpenPackAndCheckScene()
		{
			PackConfigManager.Instance.UnlockPack(1);
			PackConfigManager.Instance.UnlockPack(2);
			PackConfigManager.Instance.UnlockPack(3);
			GameManager.Instance.bIsAdsEnabled = false;
			
			if (bonusMenu != null)
			{
				bonusMenu.CheckSceneState();
			}
		}
		
		void ErrorPurchase()
		{
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
	}
}
