/*
 * Queues in-app purchases and drives them through Unibiller. Each MakePurchase adds a Purchase
 * record with its callbacks to _purchases. It starts the purchase at once if billing is ready, and
 * otherwise starts Unibiller initialisation and leaves the record queued. HandleonBillerReady
 * marks billing as available and starts every queued record. Completion and failure events are
 * matched to queued records by turning each record's PurchaseIDType into a store ID through
 * PurchaseSettigs; the matched record's callback runs and the record leaves the queue. Init must
 * be called so that these handlers are subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine
{
    public class PurchaseHelper
    {

        #region Fields
        /// <summary>
        /// Set true only in HandleonBillerReady on a non-critical state; until then no purchase is
        /// initiated and completion or failure events are ignored.
        /// </summary>
        private bool _billingServiceAvailable;
        private PurchaseProvider _purchaseProvider;
        /// <summary>
        /// Pending purchases; a record stays here until a completion or failure event matches it.
        /// </summary>
        private List<Purchase> _purchases;

        #endregion

        #region Public Mebers

        /// <summary>
        /// Turns DebugLog output on or off; the direct Debug.Log calls ignore it.
        /// </summary>
        public bool Logged = true;

        #endregion

        #region Public methods

        public PurchaseHelper()
        {
            _purchases = new List<Purchase>();
            _purchaseProvider = new PurchaseProvider();
            _billingServiceAvailable = false;

            // A missing inventory resource is only logged; construction still completes.
            if (!Resources.Load("unibillInventory.json"))
            {
                DebugLog("You must define your purchasable inventory within the inventory editor!");
                return;
            }
        }

        /// <summary>
        /// Removing each handler before adding it means repeated Init calls leave one subscription
        /// per event.
        /// </summary>
        public void Init()
        {
            Unibiller.onBillerReady -= HandleonBillerReady;
            Unibiller.onTransactionsRestored -= HandleonTransactionsRestored;
            Unibiller.onPurchaseFailed -= HandleonPurchaseFailed;
            Unibiller.onPurchaseCompleteEvent -= HandleonPurchaseCompleteEvent;

            Unibiller.onBillerReady += HandleonBillerReady;
            Unibiller.onTransactionsRestored += HandleonTransactionsRestored;
            Unibiller.onPurchaseFailed += HandleonPurchaseFailed;
            Unibiller.onPurchaseCompleteEvent += HandleonPurchaseCompleteEvent;

            if (!Unibiller.Initialised)
            {
                Unibiller.Initialise();
            }            
        }

        /// <summary>
        /// Ignored when a purchase of the same type is already queued. If the first attempt returns
        /// false, a second attempt is made at once; if that also returns false, the record stays
        /// queued until HandleonBillerReady starts it.
        /// </summary>
        public void MakePurchase( PurchaseIDType purchaseID, System.Action successAction, System.Action failAction)
        {
            if (IsNonComsumablePurchaseAlreadyInQueue(purchaseID))
            {
                return;
            }

            Purchase purchase = new Purchase(purchaseID, successAction, failAction);
            _purchases.Add(purchase);
            if (!TryInitiatePurchase(purchase))
            {
                TryInitiatePurchase(purchase);
            }
        }

        /// <summary>
        /// Same as the three-callback overload, but the record also stores a cancel callback.
        /// </summary>
        public void MakePurchase(PurchaseIDType purchaseID, System.Action successAction, System.Action failAction, System.Action cancelAction)
        {
            if (IsNonComsumablePurchaseAlreadyInQueue(purchaseID))
            {
                return;
            }

            Purchase purchase = new Purchase(purchaseID, successAction, failAction, cancelAction);
            _purchases.Add(purchase);
            if (!TryInitiatePurchase(purchase))
            {
                TryInitiatePurchase(purchase);                
            }
        }

        /// <summary>
        /// Does nothing until billing is available; the result arrives through OnRestoreEvent.
        /// </summary>
        public void RestorePurchases()
        {
            if (_billingServiceAvailable)
            {
                Unibiller.restoreTransactions();                
            }

        }

        public PurchasableItem[] GetAllPurchaseItems()
        {
            return Unibiller.AllPurchasableItems;
        }

        public bool IsPurchaseAvailable
        {
            get { return _billingServiceAvailable; }
        }
        #endregion

        #region Events

        public event System.Action<bool> OnRestoreEvent;

        public delegate void OnPurchaseComplete(string purchaseID);
        public event OnPurchaseComplete OnPurchaseCompleteEvent;

        #endregion

        #region Handlers

        /// <summary>
        /// Matches any queued purchase of the same type, whatever its kind, so MakePurchase drops a
        /// second request for a type that is still pending.
        /// </summary>
        private bool IsNonComsumablePurchaseAlreadyInQueue(PurchaseIDType purchaseID)
        {
            foreach (Purchase purch in _purchases)
            {
                if (purchaseID == purch.PurchaseID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// BuyItem IDs are built from the base ItemID plus the current missing-item count; for
        /// example, base "item" with a count of 3 gives "item3". Unknown types give an empty
        /// string.
        /// </summary>
        public string GetIDFromPurchaseIDType(PurchaseIDType type)
        {
            PurchaseSettigs purchaseSettings = (PurchaseSettigs)SettingsSystem.ApplicationSettings.Get(typeof(PurchaseSettigs));

            switch (type)
            {
                case PurchaseIDType.Pack1:
                    return purchaseSettings.BonusPack1ID;
                case PurchaseIDType.Pack2:
                    return purchaseSettings.BonusPack2ID;
                case PurchaseIDType.Pack3:
                    return purchaseSettings.BonusPack3ID;
                case PurchaseIDType.AllPacks:
                    return purchaseSettings.AllInPackageID;
                case PurchaseIDType.RemoveAds:
                    return purchaseSettings.RemoveAdsID;
                case PurchaseIDType.BuyItem:
                    return purchaseSettings.ItemID + GameManager.Instance.MissingItemsCount;
                default:
                    return string.Empty;
            }
        }

        public string GetItemIDByIndexFromPurchaseID(int itemIndex)
        {
            PurchaseSettigs purchaseSettings = (PurchaseSettigs)SettingsSystem.ApplicationSettings.Get(typeof(PurchaseSettigs));
            return purchaseSettings.ItemID + itemIndex;
        }

        /// <summary>
        /// Compares the ID case-insensitively against each configured ID in turn. Any ID that
        /// contains the base ItemID (a case-sensitive check) counts as BuyItem, and anything else
        /// is Unkown.
        /// </summary>
        public PurchaseIDType GetPurchaseIDTypeFromID(string purchaseID)
        {
            PurchaseSettigs purchaseSettings = (PurchaseSettigs)SettingsSystem.ApplicationSettings.Get(typeof(PurchaseSettigs));

            if (string.Compare(purchaseID, purchaseSettings.BonusPack1ID, true) == 0)
            {
                return PurchaseIDType.Pack1;
            }

            if (string.Compare(purchaseID, purchaseSettings.BonusPack2ID, true) == 0)
            {
                return PurchaseIDType.Pack2;
            }

            if (string.Compare(purchaseID, purchaseSettings.BonusPack3ID, true) == 0)
            {
                return PurchaseIDType.Pack3;
            }

            if (string.Compare(purchaseID, purchaseSettings.AllInPackageID, true) == 0)
            {
                return PurchaseIDType.AllPacks;
            }

            if (string.Compare(purchaseID, purchaseSettings.RemoveAdsID, true) == 0)
            {
                return PurchaseIDType.RemoveAds;
            }

            if (purchaseID.Contains(purchaseSettings.ItemID))
            {
                return PurchaseIDType.BuyItem;
            }


            return PurchaseIDType.Unkown;
        }

        private void HandleonPurchaseCompleteEvent(Unibill.PurchaseEvent obj)
        {
            if (_billingServiceAvailable)
            {
                // The queued record is found by recomputing its store ID; for BuyItem this uses
                // the missing-item count at the moment the event arrives.
                Purchase purchase = _purchases.Find(x => GetIDFromPurchaseIDType(x.PurchaseID) == obj.PurchasedItem.Id);

                if (purchase != null)
                {
                    DebugLog("Purchase complete successfully. ID " + obj.PurchasedItem.Id);
                    purchase.SuccessPurchaseCallback();
                    _purchases.Remove(purchase);
                }


                // Raised for every completed item while billing is available, whether or not a
                // queued record matched.
                if (OnPurchaseCompleteEvent != null)
                {
                    OnPurchaseCompleteEvent(obj.PurchasedItem.Id);
                }
            }
        }

        private void HandleonPurchaseFailed(Unibill.PurchaseFailedEvent obj)
        {
            if (_billingServiceAvailable)
            {
                // Uses the same matching as for completion; the record's fail callback runs and
                // the record is removed, so that type can be requested again.
                Purchase purchase = _purchases.Find(x => GetIDFromPurchaseIDType(x.PurchaseID) == obj.PurchasedItem.Id);

                if (purchase != null)
                {
                    DebugLog("Purchase failed. ID " + purchase.PurchaseID);
                    purchase.FailedPurchaseCallback();
                    _purchases.Remove(purchase);
                }                
            }
        }

        private void HandleonPurchaseCancelled(PurchasableItem obj)
        {
            if (_billingServiceAvailable)
            {
                Purchase purchase = _purchases.Find(x => GetIDFromPurchaseIDType(x.PurchaseID) == obj.Id);

                if (purchase != null)
                {
                    DebugLog("Purchase canceled. ID " + purchase.PurchaseID);
                    if (purchase.CanceledPurchaseCallback != null)
                    {
                        purchase.CanceledPurchaseCallback();
                    }
                    _purchases.Remove(purchase);
                }                
            }
        }

        private void HandleonTransactionsRestored(bool obj)
        {
            DebugLog("Transaction restore callback " + obj);

            if (OnRestoreEvent != null)
            {
                OnRestoreEvent(obj);
            }
        }

        /// <summary>
        /// On any state other than CRITICAL_ERROR, billing becomes available, the purchase provider
        /// subscribes and every queued record is initiated in order. A critical error leaves
        /// billing unavailable and the queue untouched.
        /// </summary>
        private void HandleonBillerReady(UnibillState obj)
        {
            if (obj != UnibillState.CRITICAL_ERROR)
            {
                DebugLog("Unibilling initialized successfully.");
                _billingServiceAvailable = true;
                _purchaseProvider.Subscribe();

                for (int i = 0; i < _purchases.Count; i++)
                {
                    TryInitiatePurchase(_purchases[i]);
                }
            }
            else
            {
                DebugLog("Unibilling initialized failed.");
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns true once the purchase has been handed to Unibiller. Otherwise it starts
        /// Unibiller initialisation if that has not happened yet and returns false, leaving the
        /// record queued.
        /// </summary>
        protected bool TryInitiatePurchase(Purchase purchase)
        {
            Debug.Log("TryInitiatePurchase  " +  purchase.PurchaseID.ToString());
            if (_billingServiceAvailable)
            {
                Debug.Log("_billingServiceAvailable  " + _billingServiceAvailable);
                Unibiller.initiatePurchase(GetIDFromPurchaseIDType(purchase.PurchaseID));
                return true;
            }
            else
            {
                Debug.Log("_billingServiceAvailable  " + _billingServiceAvailable);
                if (!Unibiller.Initialised)
                {
                    Unibiller.Initialise();
                }
            }

            return false;
        }

        #endregion

        #region Formating methods
        /// <summary>
        /// Prefixes each message with the class name and writes it only while Logged is true.
        /// </summary>
        private void DebugLog(string message)
        {
            if (Logged)
            {
                Debug.Log("[PurchaseHelper] " + message);
            }
        }
        #endregion
    }
}
