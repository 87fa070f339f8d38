// Stand-in for the Unibill in-app purchase plug-in: a store that answers unpaid. It reads the
// inventory from Resources "unibillInventory.json" and reports ready a frame later. Nothing is
// owned, so a purchase fails (payment declined) and a restore restores nothing; only a test's own
// call (Unibiller.MarkOwnedForTest) may mark an item owned. Every answer comes on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Unibill;

/// <summary>
/// Imitates the store with static state (the inventory, per-item purchase counts and Initialised),
/// and defers the answers to Initialise, initiatePurchase and restoreTransactions through Later,
/// which creates a hidden UnibillerRunner on first use and runs the action one frame on. A purchase
/// is checked in this order: the store is ready, the item is the same object the inventory holds,
/// and the item is owned. Results go out through the static events as PurchaseEvent or
/// PurchaseFailedEvent.
/// </summary>
public enum BillingPlatform
{
	AmazonAppstore,
	GooglePlay,
	SamsungApps,
	UnityEditor,
}

public enum PurchaseType
{
	Consumable = 0,
	NonConsumable = 1,
	Subscription = 2,
}

public enum UnibillState
{
	SUCCESS = 0,
	SUCCESS_WITH_ERRORS = 1,
	CRITICAL_ERROR = 2,
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public PurchaseType PurchaseType { get; private set; }
	public string localizedTitle { get; private set; }
	public string localizedDescription { get; private set; }
	public string isoCurrencySymbol { get; private set; }
	public decimal priceInLocalCurrency { get; private set; }
	public bool AvailableToPurchase { get; private set; }
	public string receipt { get; internal set; }

	internal PurchasableItem(string id, PurchaseType type, string title, string description)
	{
		Id = id;
		name = id;
		PurchaseType = type;
		localizedTitle = title ?? id;
		localizedDescription = description ?? string.Empty;
		isoCurrencySymbol = string.Empty;
		AvailableToPurchase = true;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;

	static PurchasableItem[] s_Items = new PurchasableItem[0];
	static Dictionary<string, int> s_Owned = new Dictionary<string, int>();
	static UnibillerRunner s_Runner;

	public static BillingPlatform BillingPlatform { get { return BillingPlatform.GooglePlay; } }
	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get { return s_Items; } }

	public static void Initialise()
	{
		List<PurchasableItem> items = ReadInventory();
		Later(delegate
		{
			if (items == null || items.Count == 0)
			{
				Debug.Log("[store] no inventory: billing unavailable");
				if (onBillerReady != null)
					onBillerReady(UnibillState.CRITICAL_ERROR);
				return;
			}
			s_Items = items.ToArray();
			Initialised = true;
			Debug.Log("[store] ready, " + s_Items.Length + " item(s)");
			if (onBillerReady != null)
				onBillerReady(UnibillState.SUCCESS);
		});
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return Array.Find(s_Items, item => item.Id == id);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return item != null && s_Owned.TryGetValue(item.Id, out count) ? count : 0;
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
	{
		Later(delegate
		{
			if (!Initialised)
				Fail(item, PurchaseFailureReason.BILLER_NOT_READY, "store not ready");
			else if (item == null || GetPurchasableItemById(item.Id) != item)
				Fail(item, PurchaseFailureReason.ITEM_UNAVAILABLE, "unknown item");
			else if (GetPurchaseCount(item) == 0)
				Fail(item, PurchaseFailureReason.PAYMENT_DECLINED, "not paid");
			else
			{
				Debug.Log("[store] purchase " + item.Id + ": owned");
				if (onPurchaseCompleteEvent != null)
					onPurchaseCompleteEvent(new PurchaseEvent(item));
			}
		});
	}

	public static void restoreTransactions()
	{
		Later(delegate
		{
			int restored = 0;
			foreach (PurchasableItem item in s_Items)
			{
				if (item.PurchaseType == PurchaseType.Consumable || GetPurchaseCount(item) == 0)
					continue;
				restored++;
				if (onPurchaseCompleteEvent != null)
					onPurchaseCompleteEvent(new PurchaseEvent(item));
			}
			Debug.Log("[store] restore: " + restored + " item(s) restored");
			if (onTransactionsRestored != null)
				onTransactionsRestored(true);
		});
	}

	/// <summary>
	/// Test-only: the store now counts the item as bought once.
	/// </summary>
	internal static void MarkOwnedForTest(string id)
	{
		s_Owned[id] = 1;
	}

	/// <summary>
	/// Test-only: back to a fresh launch (nothing owned, not initialised, no listeners).
	/// </summary>
	internal static void ResetForTest()
	{
		s_Owned.Clear();
		s_Items = new PurchasableItem[0];
		Initialised = false;
		onBillerReady = null;
		onPurchaseCompleteEvent = null;
		onPurchaseFailed = null;
		onPurchaseRefunded = null;
		onTransactionsRestored = null;
	}

	static void Fail(PurchasableItem item, PurchaseFailureReason reason, string why)
	{
		Debug.Log("[store] purchase " + (item != null ? item.Id : "(none)") + ": " + why);
		if (onPurchaseFailed != null)
			onPurchaseFailed(new PurchaseFailedEvent(item, reason));
	}

	/// <summary>
	/// Inventory: { "items": [ { "id": "...", "type": "NonConsumable", "title": "...", "description": "..." } ] }
	/// </summary>
	static List<PurchasableItem> ReadInventory()
	{
		TextAsset inventory = Resources.Load<TextAsset>("unibillInventory.json");
		Dictionary<string, object> root = inventory != null ? Unibill.Impl.MiniJSON.jsonDecode(inventory.text) as Dictionary<string, object> : null;
		List<object> entries = root != null && root.ContainsKey("items") ? root["items"] as List<object> : null;
		if (entries == null)
			return null;

		List<PurchasableItem> items = new List<PurchasableItem>();
		foreach (object entry in entries)
		{
			Dictionary<string, object> fields = entry as Dictionary<string, object>;
			if (fields == null || !(fields.GetValueOrDefault("id") is string))
				continue;
			PurchaseType type;
			Enum.TryParse(fields.GetValueOrDefault("type") as string, out type);
			items.Add(new PurchasableItem((string)fields["id"], type, fields.GetValueOrDefault("title") as string, fields.GetValueOrDefault("description") as string));
		}
		return items;
	}

	static void Later(Action action)
	{
		if (s_Runner == null)
		{
			GameObject go = new GameObject("Unibiller");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Runner = go.AddComponent<UnibillerRunner>();
		}
		s_Runner.StartCoroutine(s_Runner.NextFrame(action));
	}
}

/// <summary>
/// Hidden object that gives the static store its frames.
/// </summary>
internal class UnibillerRunner : MonoBehaviour
{
	internal IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}

namespace Unibill
{
	public enum PurchaseFailureReason
	{
		BILLER_NOT_READY = 0,
		BILLING_UNAVAILABLE = 1,
		ITEM_ALREADY_OWNED = 2,
		ITEM_UNAVAILABLE = 3,
		SIGNATURE_INVALID = 4,
		USER_CANCELLED = 5,
		PAYMENT_DECLINED = 6,
		UNKNOWN = 7,
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		internal PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }

		internal PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason)
		{
			PurchasedItem = item;
			Reason = reason;
		}
	}
}

namespace Unibill.Impl
{
	/// <summary>
	/// Unibill's own copy of MiniJSON: hands on to the MiniJSON stand-in.
	/// </summary>
	public static class MiniJSON
	{
		public static object jsonDecode(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
