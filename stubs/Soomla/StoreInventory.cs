// Stand-in for the Soomla store (in-app billing through the app store, not here), in Soomla's own
// names: StoreInventory.BuyItem asks the store, which answers unpaid through
// StoreEvents.OnMarketPurchaseCancelled. Only a test's own call to BillingStandIn.PayNextPurchase makes
// the next purchase go through, answered by StoreEvents.OnMarketPurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {

	public class PurchasableVirtualItem {
		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }

		public string ItemId { get; private set; }
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
	}

	public static class StoreInventory {
		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = new PurchasableVirtualItem(itemId);
			bool paid = BillingStandIn.paidPurchases > 0;
			Debug.Log("Store: purchase of " + itemId + (paid ? " paid" : " not paid"));
			if (paid) {
				BillingStandIn.paidPurchases--;
				StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			} else
				StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}

	// host side, for tests alone
	public static class BillingStandIn {
		internal static int paidPurchases;

		static BillingStandIn() { Host.resetting += delegate { paidPurchases = 0; }; }

		public static void PayNextPurchase() { paidPurchases++; }
	}
}
