/*
 * Handles a tap on a single pack offer; the pack's purchase type is copied from the linked
 * PackUIController in Start. A purchased pack opens level selection at that pack's first level.
 * Otherwise the tap shows a loading alert and checks connectivity. It then either unlocks an
 * already owned pack or starts a store purchase whose callbacks set the alert state, mark the pack
 * UI purchased and unlock the pack.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class PackUIClickController : MonoBehaviour
	{
		public BonusMenuController bonusMenu;
		public PackUIController pUIController;
		public AlertUIController alert;
		
		PurchaseIDType purchaseType;
		UIPackState packState;
		
		void Start ()
		{
			// OnClick and the purchase callbacks use this copy, so changing
			// pUIController.purchaseType after Start has no effect here.
			purchaseType = pUIController.purchaseType;
		}
			
		void OnClick()
		{
			GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			if (pUIController.GetPackState() == UIPackState.pack_Purchased)
			{
				switch (purchaseType) {
				case PurchaseIDType.Pack1:
					// GetFullIndex(pack, 0) gives the index of the pack's first level for the
					// selection menu to start from. A purchase type other than the three packs
					// leaves the forced index unchanged.
					GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(1, 0);
					break;
				case PurchaseIDType.Pack2:
					GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(2, 0);
					break;
				case PurchaseIDType.Pack3:
					GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(3, 0);
					break;
				default:
					break;
				}
				Application.LoadLevel("SelectLevelMenu");
				return;
			}
			alert.purchaseType = purchaseType;
			alert.SetAlertState(UIMiniMenuState.state_Loading);
			GameManager.Instance.IsInternetAvailable(StartPurchased, InternetErrorPurchaseCallback);
		}
		
		void StartPurchased()
		{
			if (GameManager.Instance.IsItemPurchased(purchaseType))
			{
				alert.SetAlertState(UIMiniMenuState.state_Close);
				PackConfigManager.Instance.UnlockPack(purchaseType);
				if (bonusMenu != null)
				{
					bonusMenu.CheckSceneState();
				}
				return;
			}
			GameManager.Instance.PurchaseHelper.MakePurchase(purchaseType, SuccessPurchaseCallback, ErrorPurchaseCallback, CancelCallback);
		}
		
		void CancelCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Close);
		}
		
		void InternetErrorPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_InternetError);
		}
		
		void SuccessPurchaseCallback()
		{
			alert.SetAlertState(UIMiniMenuState.state_Purchased);
			pUIController.SetPackState(UIPackState.pack_Purchased);
			OpenPackAndCheckScene();
			Debug.Log("Seccess purchase in Pack");
		}
		
		void OpenPackAndCheckScene()
		{
			PackConfigManager packConfigManager = PackConfigManager.Instance;
			packConfigManager.UnlockPack(purchaseType);
			if (bonusMenu != null)
			{
				bonusMenu.CheckSceneState();
			}
		}
		
		void ErrorPurchaseCallback()
		{
			Debug.Log("Error purchase in Pack");
			alert.SetAlertState(UIMiniMenuState.state_Error);
		}
	}
}
