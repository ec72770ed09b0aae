// Stand-in for the Unibill billing plug-in, which can't be had here: only the members that
// PurchaseManager calls. It answers unpaid: a purchase fails as cancelled, or as already owned for
// an owned item. Only a test's own call may set Pays, and only then does a purchase complete.
using System;
using System.Collections.Generic;
using System.IO;

public enum UnibillState
{
	SUCCESS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string Id
	{ get; private set; }

	public PurchasableItem(string id)
	{
		Id = id;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;

	// Set only by a test's own call; no start, example or setting sets it.
	public static bool Pays = false;

	private static List<PurchasableItem> m_owned = new List<PurchasableItem>();

	public static bool Initialised
	{ get; private set; }

	public static PurchasableItem[] AllPurchasableItems
	{ get; private set; } = new PurchasableItem[0];

	public static string[] Errors
	{ get; private set; } = new string[0];

	// Reads the product ids, one a line, from the inventory beside the program.
	public static void Initialise()
	{
		string inventory = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.txt");
		if (!File.Exists(inventory))
		{
			Errors = new string[] { "Inventory not found: " + inventory };
			if (onBillerReady != null)
			{
				onBillerReady(UnibillState.CRITICAL_ERROR);
			}
			return;
		}
		List<PurchasableItem> items = new List<PurchasableItem>();
		foreach (string line in File.ReadAllLines(inventory))
		{
			string id = line.Trim();
			if (id.Length > 0)
			{
				items.Add(new PurchasableItem(id));
			}
		}
		AllPurchasableItems = items.ToArray();
		Initialised = true;
		if (onBillerReady != null)
		{
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(AllPurchasableItems, item => item.Id == id);
	}

	public static void initiatePurchase(string id)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		if (m_owned.Contains(item))
		{
			onPurchaseFailed(new Unibill.PurchaseFailedEvent(item, Unibill.PurchaseFailureReason.ItemAlreadyOwned));
		}
		else if (!Pays)
		{
			onPurchaseFailed(new Unibill.PurchaseFailedEvent(item, Unibill.PurchaseFailureReason.UserCancelled));
		}
		else
		{
			m_owned.Add(item);
			onPurchaseCompleteEvent(new Unibill.PurchaseEvent(item));
		}
	}

	public static void restoreTransactions()
	{
		foreach (PurchasableItem item in m_owned)
		{
			onPurchaseCompleteEvent(new Unibill.PurchaseEvent(item));
		}
		onTransactionsRestored(true);
	}
}

namespace Unibill
{
	public enum PurchaseFailureReason
	{
		UserCancelled,
		ItemAlreadyOwned
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem
		{ get; private set; }

		public PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem
		{ get; private set; }

		public PurchaseFailureReason Reason
		{ get; private set; }

		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason)
		{
			PurchasedItem = item;
			Reason = reason;
		}
	}
}
