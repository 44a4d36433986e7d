/*
 * Bundles a purchase type with the actions to run when the purchase succeeds, fails or,
 * optionally, is cancelled. Everything is set in the constructor and exposed through read-only
 * properties, so the outcome of a purchase can be reported to whoever started it.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class Purchase
    {
        private PurchaseIDType _purchaseID;
        private System.Action _successPurchaseCallback;
        private System.Action _canceledPurchaseCallback;
        private System.Action _failedPurchaseCallback;

        /// <summary>
        /// Leaves the cancel action unset, so CanceledPurchaseCallback returns null for purchases
        /// built here.
        /// </summary>
        public Purchase(PurchaseIDType purchaseID, System.Action successCallback, System.Action failedCallback)
        {
            _successPurchaseCallback = successCallback;
            _failedPurchaseCallback = failedCallback;
            _purchaseID = purchaseID;
        }

        /// <summary>
        /// Same as the three-argument form, but also stores an action for a cancelled purchase.
        /// </summary>
        public Purchase(PurchaseIDType purchaseID, System.Action successCallback, System.Action failedCallback, System.Action canceledCallback)
        {
            _successPurchaseCallback = successCallback;
            _failedPurchaseCallback = failedCallback;
            _canceledPurchaseCallback = canceledCallback;
            _purchaseID = purchaseID;
        }

        public PurchaseIDType PurchaseID
        {
            get
            {
                return _purchaseID;
            }
        }

        /// <summary>
        /// Any of the three actions can be null if the caller passed null.
        /// </summary>
        public System.Action SuccessPurchaseCallback
        {
            get
            {
                return _successPurchaseCallback;
            }
        }

        public System.Action CanceledPurchaseCallback
        {
            get
            {
                return _canceledPurchaseCallback;
            }
        }

        public System.Action FailedPurchaseCallback
        {
            get
            {
                return _failedPurchaseCallback;
            }
        }
    }
}
