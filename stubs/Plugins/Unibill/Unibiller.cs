// Stand-in for the Unibill in-app billing SDK: there is no store here. Initialise succeeds, every
// purchase fails unpaid and a restore finds nothing, each answered on a later frame. Nothing here
// ever answers paid.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using EscapeEngine;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	CRITICAL_ERROR
}

[Serializable]
public class PurchasableItem
{
	[XmlAttribute("id")]
	public string Id;
	[XmlAttribute("localid")]
	public PurchaseIDType LocalID;
	[XmlAttribute("ispurchased")]
	public bool IsPurchased;
	public List<PurchasableItem> items = new List<PurchasableItem>();
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}

		public PurchasableItem PurchasedItem { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchaseFailedEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}

		public PurchasableItem PurchasedItem { get; private set; }
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;

	public static bool Initialised { get; private set; }

	/// <summary>
	/// Always empty here; the real biller lists every item in its inventory.
	/// </summary>
	public static PurchasableItem[] AllPurchasableItems
	{
		get { return new PurchasableItem[0]; }
	}

	public static void Initialise()
	{
		Initialised = true;
		SdkCallbacks.Later(() => { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); });
	}

	public static void initiatePurchase(string id)
	{
		Debug.Log("Unibill stand-in: no store here, purchase of " + id + " fails unpaid");
		PurchasableItem item = new PurchasableItem { Id = id };
		SdkCallbacks.Later(() => { if (onPurchaseFailed != null) onPurchaseFailed(new Unibill.PurchaseFailedEvent(item)); });
	}

	public static void restoreTransactions()
	{
		SdkCallbacks.Later(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
	}

	/// <summary>
	/// Always 0 here, whatever was bought; the real biller counts the purchases it recorded.
	/// </summary>
	public static int GetPurchaseCount(string id)
	{
		return 0;
	}
}
