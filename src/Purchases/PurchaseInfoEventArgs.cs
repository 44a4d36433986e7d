/*
 * Event data for a purchase, holding the product identifier and an error text, with ToString
 * printing both on one line.
 */
using System;

namespace Purchases
{
    public class PurchaseInfoEventArgs : EventArgs
    {
        public string PurchaseIdentifier { get; set; }
        public string Error { get; set; }

        public override string ToString()
        {
            return string.Format("PurchaseIdentifier: {0}; Error: {1}.",
                PurchaseIdentifier,
                Error);
        }
    }
}
