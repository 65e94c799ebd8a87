// Stand-in for the in-app billing plug-in (namespace Prime31). No store runs here: it answers
// unpaid. A purchase fails and the inventory owns nothing, unless a test's own call puts a product
// in paid. Results arrive a second later from the manager object that init creates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

	public static class GoogleIAB
	{
		// Only a test sets this: the products its player has paid for.
		public static List<string> paid = new List<string> ();
		static GoogleIABManager manager;

		/// <summary>
		/// The public key is ignored and no store is contacted: billing is reported as supported
		/// one second later on every call, where the plug-in connects to Google Play and can raise
		/// billingNotSupportedEvent instead.
		/// </summary>
		public static void init (string publicKey)
		{
			manager = new GameObject ("GoogleIABManager").AddComponent<GoogleIABManager> ();
			manager.Later (GoogleIABManager.BillingSupported);
		}

		public static void queryInventory (string[] skus)
		{
			List<GoogleSkuInfo> infos = new List<string> (skus).ConvertAll (s => new GoogleSkuInfo { productId = s });
			manager.Later (() => GoogleIABManager.InventoryQueried (paid.ConvertAll (p => new GooglePurchase { productId = p }), infos));
		}

		/// <summary>
		/// The developer payload is ignored; success depends only on the test's paid list, with no
		/// store purchase flow.
		/// </summary>
		public static void purchaseProduct (string sku, string developerPayload)
		{
			if (paid.Contains (sku)) {
				manager.Later (() => GoogleIABManager.Purchased (new GooglePurchase { productId = sku }));
			} else {
				manager.Later (() => GoogleIABManager.PurchaseFailed ("Purchase of " + sku + " not paid"));
			}
		}

		public static void consumeProduct (string sku)
		{
			if (paid.Remove (sku)) {
				manager.Later (() => GoogleIABManager.Consumed (new GooglePurchase { productId = sku }));
			} else {
				manager.Later (() => GoogleIABManager.ConsumeFailed (sku + " is not owned"));
			}
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		List<Action> waiting = new List<Action> ();

		internal void Later (Action result)
		{
			waiting.Add (result);
			if (waiting.Count == 1) {
				Invoke ("Answer", 1f);
			}
		}

		void Answer ()
		{
			List<Action> answers = waiting;
			waiting = new List<Action> ();
			foreach (Action answer in answers) {
				answer ();
			}
		}

		internal static void BillingSupported ()
		{
			if (billingSupportedEvent != null) billingSupportedEvent ();
		}

		internal static void InventoryQueried (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent (purchases, skus);
		}

		internal static void Purchased (GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent (purchase);
		}

		internal static void PurchaseFailed (string error)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent (error);
		}

		internal static void Consumed (GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent (purchase);
		}

		internal static void ConsumeFailed (string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent (error);
		}
	}
}
