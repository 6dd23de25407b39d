// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager): a billing service
// that answers UNPAID unless a test marks a product paid or owned, a plain stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		// The store answers on a later frame, as the plugin's native side does.
		internal static void later(Action raise)
		{
			EngineHost.Later(0.2f, raise);
		}

		internal static void raiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
		internal static void raiseQueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
		internal static void raisePurchaseCompleteAwaitingVerification(string json, string signature) { if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(json, signature); }
		internal static void raisePurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		internal static void raisePurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
		internal static void raiseConsumeSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
		internal static void raiseConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class GoogleIAB
	{
		// Play billing response codes.
		private const int RESPONSE_ERROR = 6;
		private const int RESPONSE_ITEM_ALREADY_OWNED = 7;

		private static bool s_connected;
		private static bool s_logging;
		private static readonly HashSet<string> s_paid = new HashSet<string>();
		private static readonly Dictionary<string, GooglePurchase> s_owned = new Dictionary<string, GooglePurchase>();
		private static Dictionary<string, GoogleSkuInfo> s_catalogue;

		// Test-only: the player pays for the next purchase of this product.
		public static void markPaid(string sku)
		{
			s_paid.Add(sku);
		}

		// Test-only: the player owns this product from an earlier purchase.
		public static void markOwned(string sku)
		{
			s_owned[sku] = makePurchase(sku, string.Empty);
		}

		/// <summary>
		/// The public key is ignored and billing is always reported as supported, so
		/// billingNotSupportedEvent is never raised, while the plugin raises it on a device without
		/// billing.
		/// </summary>
		public static void init(string publicKey)
		{
			GoogleIABManager.later(() => {
				s_connected = true;
				GoogleIABManager.raiseBillingSupported();
			});
		}

		public static void enableLogging(bool shouldEnable)
		{
			s_logging = shouldEnable;
		}

		private static void log(string text)
		{
			if (s_logging) {
				Debug.Log("[billing] " + text);
			}
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.later(() => {
				if (!s_connected) {
					GoogleIABManager.raiseQueryInventoryFailed("Billing service is not set up.");
					return;
				}
				List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
				foreach (string sku in skus) {
					GoogleSkuInfo info;
					if (catalogue().TryGetValue(sku, out info)) {
						found.Add(info);
					}
				}
				log("inventory: " + s_owned.Count + " owned, " + found.Count + " skus");
				GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(s_owned.Values), found);
			});
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			GoogleIABManager.later(() => {
				if (s_owned.ContainsKey(sku)) {
					GoogleIABManager.raisePurchaseFailed("Item already owned.", RESPONSE_ITEM_ALREADY_OWNED);
				}
				else if (!s_connected || !s_paid.Contains(sku)) {
					log("purchase of " + sku + " not paid");
					GoogleIABManager.raisePurchaseFailed("not paid", RESPONSE_ERROR);
				}
				else {
					GooglePurchase purchase = makePurchase(sku, developerPayload);
					s_owned[sku] = purchase;
					log("purchased " + purchase);
					GoogleIABManager.raisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
					GoogleIABManager.raisePurchaseSucceeded(purchase);
				}
			});
		}

		// Consuming uses up the purchase and its payment: the product can be bought (and paid) again.
		public static void consumeProduct(string sku)
		{
			GoogleIABManager.later(() => {
				GooglePurchase purchase;
				if (s_owned.TryGetValue(sku, out purchase)) {
					s_owned.Remove(sku);
					s_paid.Remove(sku);
					GoogleIABManager.raiseConsumeSucceeded(purchase);
				}
				else {
					GoogleIABManager.raiseConsumeFailed("Item not owned: " + sku);
				}
			});
		}

		private static GooglePurchase makePurchase(string sku, string developerPayload)
		{
			GooglePurchase purchase = new GooglePurchase {
				productId = sku,
				orderId = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20),
				purchaseToken = Guid.NewGuid().ToString("N"),
				developerPayload = developerPayload,
				purchaseState = GooglePurchase.GooglePurchaseState.Purchased
			};
			// The receipt holds only these four fields, while a store receipt also carries the
			// package name, purchase time and purchase state.
			purchase.originalJson = JsonConvert.SerializeObject(new {
				purchase.orderId, productId = sku, purchase.purchaseToken, developerPayload
			});
			// Stands for the store's signature over the receipt.
			using (SHA256 sha = SHA256.Create()) {
				// This is a SHA-256 hash in Base64, not an RSA signature, so checking it against
				// the app's public key fails where a real receipt would pass.
				purchase.signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(purchase.originalJson)));
			}
			return purchase;
		}

		// One product a line: productId|title|price text|currency code|price micros.
		private static Dictionary<string, GoogleSkuInfo> catalogue()
		{
			if (s_catalogue == null) {
				s_catalogue = new Dictionary<string, GoogleSkuInfo>();
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store-catalogue.txt"))) {
					string[] f = line.Split('|');
					if (f.Length == 5) {
						// The description repeats the title, while the store gives each product
						// its own description.
						s_catalogue[f[0]] = new GoogleSkuInfo {
							productId = f[0], title = f[1], description = f[1], price = f[2],
							priceCurrencyCode = f[3], priceAmountMicros = long.Parse(f[4])
						};
					}
				}
			}
			return s_catalogue;
		}
	}
}
