/*
 * Unlocks content when the purchase helper reports a completed purchase. The reported product ID
 * is mapped to a PurchaseIDType, and each type either unlocks level packs or fills the collected
 * item count.
 */
using EscapeEngine;

public class PurchaseProvider
{
    public void Subscribe()
    {
        // Removing before adding keeps repeated Subscribe calls from attaching the handler twice;
        // removing a handler that was never attached does nothing.
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent -= HandleOnPurchaseCompleteEvent;
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent += HandleOnPurchaseCompleteEvent;
    }

    public void Unscribe()
    {
        GameManager.Instance.PurchaseHelper.OnPurchaseCompleteEvent -= HandleOnPurchaseCompleteEvent;
    }

    private void HandleOnPurchaseCompleteEvent(string purchaseID)
    {
        PurchaseIDType purchaseType = GameManager.Instance.PurchaseHelper.GetPurchaseIDTypeFromID(purchaseID);
        switch (purchaseType)
        {
            case PurchaseIDType.Pack1:
                PackConfigManager.Instance.UnlockPack(1);
                break;
            case PurchaseIDType.Pack2:
                PackConfigManager.Instance.UnlockPack(2);
                break;
            case PurchaseIDType.Pack3:
                PackConfigManager.Instance.UnlockPack(3);
                break;
            // The bundle unlocks packs 1, 2 and 3 one after another.
            case PurchaseIDType.AllPacks:
                PackConfigManager.Instance.UnlockPack(1);
                PackConfigManager.Instance.UnlockPack(2);
                PackConfigManager.Instance.UnlockPack(3);
                break;
            // Nothing is unlocked here for ad removal.
            case PurchaseIDType.RemoveAds:
                break;
            case PurchaseIDType.BuyItem:
                // Sets the collected count straight to the maximum, so all remaining items count
                // as collected.
                GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
                break;
            default:
                break;
        }
    }
}
