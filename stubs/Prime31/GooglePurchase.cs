// Stand-in for Prime31's billing records GooglePurchase and GoogleSkuInfo, a plain stand-in.
namespace Prime31
{
	/// <summary>
	/// Lacks the plugin's packageName, purchaseTime and type fields.
	/// </summary>
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId { get; internal set; }
		public string orderId { get; internal set; }
		public string purchaseToken { get; internal set; }
		public string developerPayload { get; internal set; }
		public string originalJson { get; internal set; }
		public string signature { get; internal set; }
		public GooglePurchaseState purchaseState { get; internal set; }

		public override string ToString()
		{
			return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseState: {2}, developerPayload: {3}", productId, orderId, purchaseState, developerPayload);
		}
	}

	public class GoogleSkuInfo
	{
		public string productId { get; internal set; }
		public string title { get; internal set; }
		public string description { get; internal set; }
		public string price { get; internal set; }
		public string priceCurrencyCode { get; internal set; }
		public long priceAmountMicros { get; internal set; }
	}
}
