/*
 * Drives the bonus menu. It shows each of the three packs as purchased or locked, and it shows the
 * all-in package as purchased only when all three packs are open and ads are off. It also switches
 * the remove-ads label. Start subscribes to the purchase helper's restore event and the game
 * manager's ad-change event, then refreshes once; OnDestroy removes both handlers. The purchase
 * and restore buttons put the shared alert into its loading state and check the connection through
 * the game manager. Their callbacks then move that same alert to closed, purchased, error or
 * internet-error.
 */
using System;
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class BonusMenuController : MonoBehaviour
    {
        /// <summary>
        /// A single alert is shared by the remove-ads purchase and the restore flow, so its state
        /// shows progress and outcome for whichever one ran last.
        /// </summary>
        [SerializeField]
        private AlertUIController alert;
        [SerializeField]
        private PackUIController pack1Item;
        [SerializeField]
        private PackUIController pack2Item;
        [SerializeField]
        private PackUIController pack3Item;
        [SerializeField]
        private AllInPackageUIController allInPackage;
		
        [SerializeField]
        private UILabel adButtonLabel;
		
        /// <summary>
        /// The manager is cached in Start so OnDestroy unsubscribes from the same instance it
        /// subscribed to.
        /// </summary>
        private GameManager _gameManager;

        public BonusMenuController ()
        {
        }
        #region MonoBehaviour

        void Start ()
        {
            _gameManager = GameManager.Instance;
            // StartRestore receives a flag saying whether the restore succeeded, and it is the
            // only place restore results are handled.
            _gameManager.PurchaseHelper.OnRestoreEvent += StartRestore;
            _gameManager.OnAdChanged += CheckSceneState;

            // The first refresh is done here; later ones come from ad-change events, purchases and
            // restores.
            CheckSceneState ();
        }

        void OnDestroy ()
        {
            // The handlers are removed only when Start has run and cached the manager; before that
            // there is nothing to unsubscribe.
            if (_gameManager != null && !object.ReferenceEquals (_gameManager, null)) {
                _gameManager.PurchaseHelper.OnRestoreEvent -= StartRestore;
                _gameManager.OnAdChanged -= CheckSceneState;
            }
        }

        void Update ()
        {
            // On Android the hardware back key behaves exactly like the on-screen back button.
            if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown (KeyCode.Escape)) {				
                OnBackButtonClick ();
            }
        }
        #endregion

        /// <summary>
        /// Every visual is recomputed from the current pack and ad state, so calling this
        /// repeatedly is harmless. Pack indices 1, 2 and 3 map to pack1Item, pack2Item and
        /// pack3Item.
        /// </summary>
        public void CheckSceneState ()
        {
            if (PackConfigManager.Instance.GetPackByIndex (1).IsPackOpen) {
                pack1Item.SetPackState (UIPackState.pack_Purchased);
            } else {
                pack1Item.SetPackState (UIPackState.pack_Lock);
            }

            if (PackConfigManager.Instance.GetPackByIndex (2).IsPackOpen) {
                pack2Item.SetPackState (UIPackState.pack_Purchased);
            } else {
                pack2Item.SetPackState (UIPackState.pack_Lock);
            }

            if (PackConfigManager.Instance.GetPackByIndex (3).IsPackOpen) {
                pack3Item.SetPackState (UIPackState.pack_Purchased);
            } else {
                pack3Item.SetPackState (UIPackState.pack_Lock);
            }			

            // For example, if packs 1, 2 and 3 are open but ads are still enabled, the package
            // shows as locked; it shows as purchased only when ads are also disabled.
            if (PackConfigManager.Instance.GetPackByIndex (1).IsPackOpen && PackConfigManager.Instance.GetPackByIndex (2).IsPackOpen && PackConfigManager.Instance.GetPackByIndex (3).IsPackOpen && !(GameManager.Instance.bIsAdsEnabled)) {
                allInPackage.SetAllInPackageState (UIPackageInState.packageIn_Purchased);
            } else {
                allInPackage.SetAllInPackageState (UIPackageInState.packageIn_Lock);
            }

            // The label is optional; when it is unassigned, only the pack visuals change.
            if (GameManager.Instance.bIsAdsEnabled) {
                if (adButtonLabel != null)
                    adButtonLabel.text = Localization.Get ("remove_ads");
            } else {
                if (adButtonLabel != null)
                    adButtonLabel.text = Localization.Get ("remove_ads_purchased");
            }
        }

        #region	UIButtons callbacks
	
        /// <summary>
        /// Goes back to the scene recorded for the bonus menu in lastTransition. It uses the
        /// in-game menu controller when one exists and otherwise loads that scene by name.
        /// </summary>
        public void OnBackButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");
            if (GameManager.Instance.GameMenuController != null) {
                GameManager.Instance.GameMenuController.MakeTransition (GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus]);
            } else {
                Application.LoadLevel (GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus]);
            }
        }

        public void OnMoreGamesButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");		
            // This menu is recorded as the return target before leaving, so the next menu can come
            // back here.
            GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "BonusMenu";
            if (GameManager.Instance.GameMenuController != null) {				
                GameManager.Instance.GameMenuController.MakeTransition ("MoreGamesMenu");            
            } else {
                Application.LoadLevel ("MoreGamesMenu");
            }
        }

        public void OnWalkthroughsButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");				
            GameManager.Instance.lastTransition [TransitionMenuType.transition_Walkthroughs] = "BonusMenu";					
            if (GameManager.Instance.GameMenuController != null) {				
                GameManager.Instance.GameMenuController.MakeTransition ("WalkthroughsMenu");            
            } else {
                Application.LoadLevel ("WalkthroughsMenu");
            }			
        }
		
        public void OnRemoveAdsButtonClick ()
        {						
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");			
            // With ads already off there is nothing to buy, so the button only refreshes the menu
            // to show the purchased label.
            if (!GameManager.Instance.bIsAdsEnabled) {
                CheckSceneState ();
                return;
            }
			
            alert.purchaseType = PurchaseIDType.RemoveAds;			
            alert.SetAlertState (UIMiniMenuState.state_Loading);
            // The purchase starts only if the connectivity check succeeds; if it fails, the alert
            // switches to the internet error.
            GameManager.Instance.IsInternetAvailable (StartRemoveAdPurchase, InternetErrorPurchaseCallback);
        }

        public void OnRestoreButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");
            alert.SetAlertState (UIMiniMenuState.state_Loading);
			
            // RestorePurchases runs only when there is a connection. Its result arrives later
            // through OnRestoreEvent in StartRestore, not through this call.
            GameManager.Instance.IsInternetAvailable (GameManager.Instance.PurchaseHelper.RestorePurchases, InternetErrorPurchaseCallback);
        }

        private void InternetErrorPurchaseCallback ()
        {
            alert.SetAlertState (UIMiniMenuState.state_InternetError);
        }
		
        public void OnRateNowButtonClick ()
        {		
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");	
            if (GameManager.Instance.GameMenuController != null) {
                GameManager.Instance.lastTransition [TransitionMenuType.transition_Rate] = "BonusMenu";
                GameManager.Instance.GameMenuController.MakeTransition ("RateMenu");
            } else {
                GameManager.Instance.lastTransition [TransitionMenuType.transition_Rate] = "BonusMenu";
                Application.LoadLevel ("RateMenu");
            }
        }
        #endregion

        private void StartRemoveAdPurchase ()
        {						
            // If the store already reports the item as purchased, ads are turned off and the alert
            // is closed without starting a new purchase.
            if (GameManager.Instance.IsItemPurchased (PurchaseIDType.RemoveAds)) {
                alert.SetAlertState (UIMiniMenuState.state_Close);
                GameManager.Instance.bIsAdsEnabled = false;
                CheckSceneState ();
                return;
            }
            // The success, error and cancel callbacks each set one alert state; only success also
            // changes game state.
            GameManager.Instance.PurchaseHelper.MakePurchase (PurchaseIDType.RemoveAds, SuccessRemoveAdPurchase, ErrorRemoveAdPurchase, CancelCallback);
        }
		
        private void CancelCallback ()
        {
            alert.SetAlertState (UIMiniMenuState.state_Close);
        }

        private void SuccessRemoveAdPurchase ()
        {
            alert.SetAlertState (UIMiniMenuState.state_Purchased);
            GameManager.Instance.bIsAdsEnabled = false;
            CheckSceneState ();
        }

        private void ErrorRemoveAdPurchase ()
        {
            alert.SetAlertState (UIMiniMenuState.state_Error);
        }

        #region restore purchases

        /// <summary>
        /// The restore result arrives here. On failure the alert is set to error and then closed
        /// through CancelCallback, and the menu is refreshed with unchanged data.
        /// </summary>
        private void StartRestore (bool restored)
        {
            Debug.Log ("restored ? " + restored);
			
            if (!restored) {
                alert.SetAlertState (UIMiniMenuState.state_Error);
                CancelCallback ();
                Debug.Log ("restored failed ");
                CheckSceneState ();
                return;
            }
			
            // Each store item is compared against the ID of every purchase type and counts only
            // when its purchase count is above zero. Several checks can match the same item, and
            // every match is applied.
            foreach (PurchasableItem item in GameManager.Instance.PurchaseHelper.GetAllPurchaseItems()) {								
                if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType (PurchaseIDType.Pack1) == item.Id && Unibiller.GetPurchaseCount (item.Id) > 0) {
                    PackConfigManager.Instance.UnlockPack (1);
                }
				
                if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType (PurchaseIDType.Pack2) == item.Id && Unibiller.GetPurchaseCount (item.Id) > 0) {
                    PackConfigManager.Instance.UnlockPack (2);
                }

                if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType (PurchaseIDType.Pack3) == item.Id && Unibiller.GetPurchaseCount (item.Id) > 0) {
                    PackConfigManager.Instance.UnlockPack (3);
                }
				
                if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType (PurchaseIDType.RemoveAds) == item.Id && Unibiller.GetPurchaseCount (item.Id) > 0) {
                    GameManager.Instance.bIsAdsEnabled = false;
                }

                // The all-packs item unlocks packs 1 to 3 and also turns ads off.
                if (GameManager.Instance.PurchaseHelper.GetIDFromPurchaseIDType (PurchaseIDType.AllPacks) == item.Id && Unibiller.GetPurchaseCount (item.Id) > 0) {
                    GameManager.Instance.bIsAdsEnabled = false;
                    PackConfigManager.Instance.UnlockPack (1);
                    PackConfigManager.Instance.UnlockPack (2);
                    PackConfigManager.Instance.UnlockPack (3);
                }
				
                // If the item's ID equals any per-index item ID from 1 to MaxItemsCount, the
                // collected count is set to the maximum; the break stops at the first match for
                // this item.
                for (int ii = 1; ii <= GameManager.Instance.MaxItemsCount; ii++) {
                    if (GameManager.Instance.PurchaseHelper.GetItemIDByIndexFromPurchaseID (ii).Equals (item.Id) && Unibiller.GetPurchaseCount (item.Id) > 0) {
                        GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
                        break;
                    }
                }
            }
			
            // The UI refresh is scheduled by method name with a 0.4 second delay, so renaming
            // StopRestore would silently stop it.
            Invoke ("StopRestore", 0.4f);
        }

        private void StopRestore ()
        {
            Debug.Log ("After restore Change UI ");

            alert.SetAlertState (UIMiniMenuState.state_Close);
            CheckSceneState ();
        }
        #endregion
    }
}
