// Stand-in for the OpenIAB billing plug-in for Unity: answers unpaid. Billing is not supported
// and purchases fail unless a test's own SetBillingForTest call says otherwise.
using System;
using UnityEngine;

namespace OnePF {
	public class Options {
	}

	public class Purchase {
		public string Sku { get; set; }
	}

	public static class OpenIABEventManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		internal static void Reset() {
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
		}

		internal static void RaiseBillingSupported() {
			if (billingSupportedEvent != null) {
				billingSupportedEvent();
			}
		}

		internal static void RaiseBillingNotSupported(string error) {
			if (billingNotSupportedEvent != null) {
				billingNotSupportedEvent(error);
			}
		}

		internal static void RaisePurchaseSucceeded(Purchase purchase) {
			if (purchaseSucceededEvent != null) {
				purchaseSucceededEvent(purchase);
			}
		}

		internal static void RaisePurchaseFailed(int errorCode, string error) {
			if (purchaseFailedEvent != null) {
				purchaseFailedEvent(errorCode, error);
			}
		}
	}

	public static class OpenIAB {
		private static bool billingSupported;
		private static bool purchaseSucceeds;

		// The only switch: a test's own call.
		public static void SetBillingForTest(bool billingSupported, bool purchaseSucceeds) {
			OpenIAB.billingSupported = billingSupported;
			OpenIAB.purchaseSucceeds = purchaseSucceeds;
		}

		// As on a new device: billing unsupported, and no subscriber left from an earlier run.
		public static void Reset() {
			SetBillingForTest(false, false);
			OpenIABEventManager.Reset();
		}

		/// <summary>
		/// The answer is raised at once, inside init, where the OpenIAB plug-in answers later
		/// through its event manager, so handlers must be subscribed before init is called.
		/// </summary>
		public static void init(Options options) {
			if (billingSupported) {
				OpenIABEventManager.RaiseBillingSupported();
			}
			else {
				OpenIABEventManager.RaiseBillingNotSupported("Billing not supported");
			}
		}

		public static void purchaseProduct(string sku) {
			if (!billingSupported) {
				OpenIABEventManager.RaisePurchaseFailed(3, "Billing not supported");
			}
			else if (!purchaseSucceeds) {
				OpenIABEventManager.RaisePurchaseFailed(1, "Purchase cancelled");
			}
			else {
				Purchase purchase = new Purchase();
				purchase.Sku = sku;
				OpenIABEventManager.RaisePurchaseSucceeded(purchase);
			}
		}

		/// <summary>
		/// Only logs, where the OpenIAB plug-in consumes through the store and then raises a
		/// consume event.
		/// </summary>
		public static void consumeProduct(Purchase purchase) {
			Debug.Log("OpenIAB: consumed " + (purchase == null ? "nothing" : purchase.Sku));
		}
	}
}
