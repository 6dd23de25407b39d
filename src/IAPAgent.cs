/*
 * Wraps the Prime31 Google in-app billing plugin in a singleton that is created on first use and
 * turns the plugin's static events into per-request callbacks. init must be answered by the
 * billing-supported event before any other request works, and requestIAPProduct must then load the
 * shop before purchases or restores run. Each callback field marks a request as pending; the
 * matching event handler invokes it and sets it back to null. Purchases are checked by posting the
 * receipt to a server, and consumable ones are then consumed, with success reported only after the
 * consume. Each inventory query replaces m_restoreQueues (owned purchases) and m_purchases (their
 * ids), and a restore re-verifies those purchases one by one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Prime31;

// easy to maintenance, just divided by the platform
public class IAPAgent
{
    #region members

    /** 
	 * Singleton instance.
	 */
    protected static IAPAgent m_instance;

    /**
     * Product identifier which is recently pressed for purchases.
     */
    protected string m_purchasingId;

    /**
     * Target to do operations - restore, ownership check etc...
     */
    protected List<string> m_purchases;

    /**
     * for compare problems, finished status has protocol form
     */
    protected bool m_isPurchaseComsumable;

    /**
     * Stereotype answer to call product request
     */
    protected string[] m_shopIdentifiers;
    
    /**
     * because of google plugin excluded DevelopPayload at 2.9.9, so last purchased is only valid
     */
    protected string	m_androidDeveloperPayload;

    /// <summary>
    /// Holds the purchases reported as owned by the latest inventory query. checkItemPurchased
    /// searches this list, and a successful consume removes the matching entry. Each query result
    /// replaces it rather than merging into it.
    /// </summary>
    protected List<GooglePurchase> m_restoreQueues;

    #endregion

    /// <summary>
    /// Each of these fields doubles as an in-progress marker. It is set when a request starts and
    /// cleared once the matching plugin event has answered it.
    /// </summary>
    public event Action<IAPCode, string> m_initCallback;
    protected event Action<IAPCode, string, List<IAPProduct>> m_queryCallback;
    /// <summary>
    /// One field serves both consumable and non-consumable purchases, so only one purchase of
    /// either kind can be pending at a time.
    /// </summary>
    protected event Action<IAPCode, string, string, string> m_purchaseCallback;
    /// <summary>
    /// This is a multicast delegate. restorePurchases adds callers to it, so every caller that
    /// joins a pending restore is answered by the one query.
    /// </summary>
    protected event Action<IAPCode, string, List<string>> m_restoreCallback;

    #region getters/setters

    /// <summary>
    /// The constructor subscribes the new instance to the plugin's static events, so from first
    /// access on it receives every billing event.
    /// </summary>
    public static IAPAgent Instance 
    {
        get {
            if (m_instance == null) {
                m_instance = new IAPAgent();
            }
			
            return m_instance;
        }
    }

    /// <summary>
    /// Read by the handlers each time they log. It reaches the plugin only inside init, so call
    /// enableLog before init if the plugin's own logging should follow it.
    /// </summary>
    public bool m_isLogging { get; private set; }

    public bool m_isShopLoaded { get; private set; }

    /// <summary>
    /// Becomes true only in onBillingSupportedEvent while an init callback is pending. Every public
    /// request method checks it first.
    /// </summary>
    public bool m_isInit { get; private set; }

    /// <summary>
    /// Stays true from restorePurchases until every owned purchase has been checked or the query
    /// fails. While it is true, further restore calls only add their callback.
    /// </summary>
    public bool m_isRestoring { get; private set; }

    #endregion

    #region constructor/destructor

    public IAPAgent()
    {
        // initialize members
        m_isLogging = false;
        m_isInit = false;
        m_isShopLoaded = false;
        m_purchasingId = string.Empty;
        
        m_purchases = new List<string>();
        
        // register for the events
        GoogleIABManager.billingSupportedEvent += onBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += onBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += onQueryInventoryFailedEvent;
        // The awaiting-verification event is only logged. Verification starts from the
        // purchase-succeeded event instead.
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += onPurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += onPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += onConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += onConsumePurchaseFailedEvent;
        
        this.m_isPurchaseComsumable = false;
        
        this.m_restoreQueues = new List<GooglePurchase>();
    }

    #endregion

    #region public functions

    // enable plugin log
    public void enableLog(bool _enable)
    {
        // The handlers' Debug.Log output follows this value at once, but the plugin's own logging
        // setting is applied only in init.
        this.m_isLogging = _enable;
    }
    
    // init plugin
    public void init(Action<IAPCode, string> callback, string _googlePKey = null)
    {
        // With no network the callback gets INTERNET_CONNECTION immediately and the plugin is not
        // started. Unlike the other request methods, init accepts a null callback.
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            if (callback != null) {
                callback(IAPCode.INTERNET_CONNECTION, "There is no Network Connection");
            }
			
            return;
        }

        // Kept so the billing-supported or not-supported event can answer. A second init before
        // either event arrives replaces the first callback, so only the last caller is answered.
        this.m_initCallback = callback;
        
        GoogleIAB.init(_googlePKey);
        GoogleIAB.enableLogging(this.m_isLogging);
    }

    // market formation
    public void requestIAPProduct(string[] _identifiers, Action<IAPCode, string, List<IAPProduct>> completedCallback)
    {
        // The checks run in order: init, network, then shop state. Each one answers at once with a
        // null product list, so completedCallback must not be null.
        if (m_isInit == false) {
            completedCallback(IAPCode.INITIALIZATION_INCOMPLETE, "Initialization isn't complete. Please wait a while", null);
            return;
        }

        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            completedCallback(IAPCode.INTERNET_CONNECTION, "There is no Network Connection", null);
            return;
        }

        // Once the shop has loaded, further calls are refused rather than re-queried, so callers
        // should keep the list from the first success.
        if (m_isShopLoaded) {
            completedCallback(IAPCode.PRODUCTS_ALREDY_LOADED, "products are loaded!", null);
            return;
        }
		
        // NOTICE : prevent request while the request was progressing
        if (m_queryCallback != null) {
            // A second call while a query is pending returns without ever invoking its callback.
            return;
        }

        m_queryCallback = completedCallback;
        // Kept so restorePurchases can re-run the same query later.
        m_shopIdentifiers = _identifiers;
        
        GoogleIAB.queryInventory(m_shopIdentifiers);
    }

    // some items only can be purchased once, or needs consume right after purchasing
    public void purchaseComsumableItem(string _identifier, Action<IAPCode, string, string, string> callback)
    {
        if (m_isInit == false) {
            callback(IAPCode.INITIALIZATION_INCOMPLETE, "Initialization isn't complete. Please wait a while", _identifier, string.Empty);
            return;
        }

        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            callback(IAPCode.INTERNET_CONNECTION, "There is no Network Connection", _identifier, string.Empty);
            return;
        }

        if (m_isShopLoaded == false) {
            callback(IAPCode.PRODUCTS_NOTYET_LOADED, "Shop is not ready yet.", _identifier, string.Empty);
            return;
        }
		
        // Ignored while any purchase, consumable or not, is pending. The callback passed in is
        // never invoked.
        if (m_purchaseCallback != null) {
            return;
        }
        
        m_purchasingId = _identifier;
        m_purchaseCallback = callback;
        
        // Tells verifyPurchases to consume the product after verification instead of reporting
        // success straight away.
        m_isPurchaseComsumable = true;
        
        // If the latest inventory shows the product as owned, for example from an earlier purchase
        // not yet consumed, no new purchase is made. The existing receipt is verified and then
        // consumed, and its id is removed from m_purchases.
        int t_res = checkItemPurchased(_identifier);
        
        // already purchased... verify the receipt, then consume it
        if (t_res != -1) {
            GooglePurchase t_owned = m_restoreQueues[t_res];
            
            m_purchases.Remove(_identifier);
            AbstractManager.coroutineSurrogate.StartCoroutine(verifyPurchases(t_owned));
        } else {
            // A fresh GUID is made for each purchase. onPurchaseSucceededEvent rejects any result
            // whose developerPayload differs, and only the latest GUID is kept.
            m_androidDeveloperPayload	= Guid.NewGuid().ToString();
            
            GoogleIAB.purchaseProduct(_identifier, m_androidDeveloperPayload);
        }
    }

    public void purchaseNonConsumableItem(string _identifier, Action<IAPCode, string, string, string> callback)
    {
        if (m_isInit == false) {
            callback(IAPCode.INITIALIZATION_INCOMPLETE, "Initialization isn't complete. Please wait a while", _identifier, string.Empty);
            return;
        }

        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            callback(IAPCode.INTERNET_CONNECTION, "There is no Network Connection", _identifier, string.Empty);
            return;
        }

        if (m_isShopLoaded == false) {
            callback(IAPCode.PRODUCTS_NOTYET_LOADED, "Shop is not ready yet.", _identifier, string.Empty);
            return;
        }

        // NOTICE : prevent request if the request was progressing
        if (m_purchaseCallback != null) {
            return;
        }
        
        m_purchaseCallback = callback;
        m_purchasingId = _identifier;
        m_isPurchaseComsumable = false;
        
        int t_res = checkItemPurchased(_identifier);

        // already purchased... Is it OK?
        if (t_res != -1) {
            // An owned non-consumable is refused. The pending state is cleared at once, so a new
            // purchase can start straight away.
            callback(IAPCode.ITEM_ALREADY_PURCHASED, "Item already purchased. Click Restore to restore purchases!", _identifier, string.Empty);
            
            this.m_purchaseCallback = null;
            this.m_purchasingId = string.Empty;
            
            return;
        } else {
            m_androidDeveloperPayload	= Guid.NewGuid().ToString();
            GoogleIAB.purchaseProduct(_identifier, m_androidDeveloperPayload);
        }
    }

    // should request_shop before this method called
    public void restorePurchases(Action<IAPCode, string, List<string>> callback)
    {
        if (m_isInit == false) {
            callback(IAPCode.INITIALIZATION_INCOMPLETE, "Initialization isn't complete. Please wait a while", null);
            return;
        }

        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            callback(IAPCode.INTERNET_CONNECTION, "There is no Network Connection", null);
            return;
        }

        // The restore reuses m_shopIdentifiers, which requestIAPProduct stores, so the shop must
        // be loaded first.
        if (m_isShopLoaded == false) {
            callback(IAPCode.PRODUCTS_NOTYET_LOADED, "Shop is not ready yet.", null);
            return;
        }
        
        // A call while a restore is pending joins it; the one query answers every caller.
        m_restoreCallback += callback;
        if (m_isRestoring) {
            return;
        }
        m_isRestoring = true;
        
        // This is the same query the shop request uses. When it succeeds,
        // onQueryInventorySucceededEvent sees m_restoreCallback set and starts verification.
        // m_queryCallback is null here, so no shop callback fires.
        GoogleIAB.queryInventory(m_shopIdentifiers);
    }

    #endregion

    // already purchased list and restore procedure is diffrent.
    // For compatibility with normal item and has no solution idea for check consumable item, no use IAPurchased
    protected int checkItemPurchased(string _identifier)
    {
        // Returns the index in m_restoreQueues of the first owned purchase with this product id,
        // or -1. The list is empty until an inventory query has succeeded.
        return m_restoreQueues.FindIndex(ni => ni.productId == _identifier);
    }

    #region internal implements

    private void onBillingSupportedEvent()
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onBillingSupportedEvent");
        }

        // Only a pending init sets m_isInit. A billing-supported event with no callback waiting
        // leaves it unchanged.
        if (m_initCallback != null) {
            this.m_isInit = true;
            this.m_initCallback(IAPCode.SUCCESS, string.Empty);
            this.m_initCallback = null;
        }
    }

    private void onBillingNotSupportedEvent(string error)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onBillingNotSupportedEvent: " + error);
        }

        // m_isInit is left false, so every later request fails with INITIALIZATION_INCOMPLETE
        // until init is called again and succeeds.
        if (m_initCallback != null) {
            this.m_isInit = false;
            this.m_initCallback(IAPCode.PLUGIN_ERROR_MSG, error);
            this.m_initCallback = null;
        }
    }

    private void onQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log(string.Format("onQueryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Prime31.Utils.logObject(purchases);
            Prime31.Utils.logObject(skus);
        }
		
        List<IAPProduct> t_products = new List<IAPProduct>();

        for(int i = 0; i < skus.Count; i++) {
            t_products.Add(new IAPProduct
            {
                m_id = skus[i].productId,
                m_name = skus[i].title,
                m_description = skus[i].description,
                m_formattedPrice = skus[i].price,
                m_currencyCode = skus[i].priceCurrencyCode,
                m_currencyAmount = skus[i].priceAmountMicros / 1000000.0
            });
        }

        // Only a pending shop request marks the shop as loaded and receives the product list. A
        // query started by a restore builds the list but passes it to no one.
        if (this.m_queryCallback != null) {
            this.m_isShopLoaded = true;
            this.m_queryCallback(IAPCode.SUCCESS, string.Empty, t_products);
            this.m_queryCallback = null;
        }

        // The owned purchases replace the previous lists, and m_purchases is rebuilt with one
        // product id for each returned purchase.
        m_purchases.Clear();
        
        m_restoreQueues.Clear();
        m_restoreQueues = purchases;
        
        for(int i = 0; i < m_restoreQueues.Count; i++) {
            m_purchases.Add(m_restoreQueues[i].productId);
        }
        
        // Verification runs as a coroutine so the restore callback arrives only after every server
        // check has finished.
        if (m_restoreCallback != null) {
            AbstractManager.coroutineSurrogate.StartCoroutine(verifyRestorePurchases());
        }
    }

    // NOTICE : must need, to get callback for every searched items
    private IEnumerator verifyRestorePurchases()
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        
        // m_purchases is refilled only with ids the server accepts. After a restore it therefore
        // lists verified products, not every owned one.
        this.m_purchases.Clear();

        // The loop works through a copy from the front, so m_restoreQueues itself stays whole for
        // later purchase checks.
        List<GooglePurchase> _restoreQueues = new List<GooglePurchase>();
        _restoreQueues.AddRange(this.m_restoreQueues.ToArray());
        
        while (_restoreQueues.Count > 0) {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("response_data", _restoreQueues[0].originalJson);
            form.AddField("sig_data", _restoreQueues[0].signature);
            
            UnityEngine.WWW www = new UnityEngine.WWW(IAPSetting.SERVER_URL + "/android/check-item", form);
            
            yield return www;

            // A transport error or a rejected receipt only drops that purchase from the result.
            // The loop goes on, and the restore still reports SUCCESS.
            if (www.error == null) {
                string temp = www.text;
                temp = temp.Trim();

                // The server's reply is trimmed and decoded. The ProductId it returns is the id
                // added, not the local one.
                IAPVerificationReturn dict = Json.decode<IAPVerificationReturn>(temp);
				
                if (dict.Result) {
                    m_purchases.Add(dict.ProductId);
                }
            }
            
            _restoreQueues.RemoveAt(0);
            
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        
        this.m_isRestoring = false;
        // Every caller that joined during this restore receives the same list, and then the
        // multicast is reset.
        this.m_restoreCallback(IAPCode.SUCCESS, string.Empty, m_purchases);
        this.m_restoreCallback = null;
    }

    private void onQueryInventoryFailedEvent(string error)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onQueryInventoryFailedEvent: " + error);
        }

        // A failed query answers whichever shop or restore request is pending, passing null lists.
        if (m_queryCallback != null) {
            m_queryCallback(IAPCode.PLUGIN_ERROR_MSG, error, null);
            m_queryCallback = null;
        }
		
        if (m_restoreCallback != null) {
            this.m_isRestoring = false;
            m_restoreCallback(IAPCode.PLUGIN_ERROR_MSG, error, null);
            m_restoreCallback = null;
        }
    }

    private void onPurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onPurchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }
    }

    private void onPurchaseSucceededEvent(GooglePurchase purchase)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onPurchaseSucceededEvent: " + purchase);
        }
        
        // string.Compare returns 0 only for equal strings, so any mismatch ends the purchase with
        // DEVELOPER_PAYLOAD_NOTMACH and skips verification. This includes a null payload checked
        // against a stored GUID. The stored payload is cleared either way, so each GUID is matched
        // at most once.
        if (string.Compare(purchase.developerPayload, m_androidDeveloperPayload) != 0) {
            m_androidDeveloperPayload = string.Empty;
            
            if (m_purchaseCallback != null) {
                m_purchaseCallback(IAPCode.DEVELOPER_PAYLOAD_NOTMACH, "error in developer payload", m_purchasingId, string.Empty);
                m_purchasingId = string.Empty;
                m_purchaseCallback = null;
            }
            
            return;
        } else {
            m_androidDeveloperPayload = string.Empty;
        }
        
        AbstractManager.coroutineSurrogate.StartCoroutine(verifyPurchases(purchase));
    }

    private IEnumerator verifyPurchases(GooglePurchase purchase)
    {
        // Posts the receipt JSON and its signature as response_data and sig_data to SERVER_URL
        // plus /android/check-item. Restores use the same request.
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        form.AddField("response_data", purchase.originalJson);
        form.AddField("sig_data", purchase.signature);
        
        UnityEngine.WWW www = new UnityEngine.WWW(IAPSetting.SERVER_URL + "/android/check-item", form);
		
        yield return www;

        // A transport error ends the purchase with the fixed VERIFICATION_ERROR_MSG rather than
        // the error text.
        if (www.error != null) {
            if (m_purchaseCallback != null) {
                m_purchaseCallback(IAPCode.PLUGIN_ERROR_MSG, IAPSetting.VERIFICATION_ERROR_MSG, m_purchasingId, string.Empty);
                m_purchasingId = string.Empty;
                m_purchaseCallback = null;
            }
            
            yield break;
        } 
	
        string temp = www.text;
        temp = temp.Trim();
        
        IAPVerificationReturn dict = Json.decode<IAPVerificationReturn>(temp);
		
        if (dict.Result) {
            // A consumable is consumed here, and its success is reported later by
            // onConsumePurchaseSucceededEvent with the orderId. A non-consumable is reported as a
            // success now.
            if (this.m_isPurchaseComsumable) {
                GoogleIAB.consumeProduct(purchase.productId);
            } else {
                if (this.m_purchaseCallback != null) {
                    m_purchaseCallback(IAPCode.SUCCESS, string.Empty, this.m_purchasingId, purchase.orderId);
                    m_purchasingId = string.Empty;
                    m_purchaseCallback = null;
                }
            }
        } else {
            if (m_purchaseCallback != null) {
                m_purchaseCallback(IAPCode.PLUGIN_ERROR_MSG, IAPSetting.VERIFICATION_ERROR_MSG, m_purchasingId, string.Empty);
                m_purchasingId = string.Empty;
                m_purchaseCallback = null;
            }
        }
    }

    private void onPurchaseFailedEvent(string error, int responseId)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onPurchaseFailedEvent: " + error + ", id: " + responseId);
        }

        if (m_purchaseCallback != null) {
            // user pressed decline in payment
            if (responseId == -1005 || responseId == 1) {
                m_purchaseCallback(IAPCode.PLAYER_CANCEL, error, m_purchasingId, string.Empty);

                // no return code for this error, so throw the last user payload
            } else if (responseId == -1002) {
                m_purchaseCallback(IAPCode.IAP_NULL_RESULT, error, m_purchasingId, string.Empty);

                // item already purchased...
            } else if (responseId == 7) {
                m_purchaseCallback(IAPCode.ITEM_ALREADY_PURCHASED, error, m_purchasingId, string.Empty);

                // etc... other problems
            } else {
                m_purchaseCallback(IAPCode.PLUGIN_ERROR_MSG, error, m_purchasingId, string.Empty);
            }
			
            // Clearing both fields lets the next purchase start.
            m_purchasingId = string.Empty;
            m_purchaseCallback = null;
        }
    }

    private void onConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onConsumePurchaseSucceededEvent: " + purchase);
        }
        
        // Removing the consumed purchase from m_restoreQueues means a later purchaseComsumableItem
        // for the same product buys it anew instead of reusing this receipt.
        int _res = checkItemPurchased(purchase.productId);

        // already purchased... Is it OK?
        if (_res != -1) {
            m_restoreQueues.RemoveAt(_res);
        }
        
        if (m_purchaseCallback != null) {
            m_purchaseCallback(IAPCode.SUCCESS, string.Empty, m_purchasingId, purchase.orderId);
            m_purchasingId = string.Empty;
            m_purchaseCallback = null;
        }
    }

    private void onConsumePurchaseFailedEvent(string error)
    {
        if (m_isLogging) {
            UnityEngine.Debug.Log("onConsumePurchaseFailedEvent: " + error);
        }

        // A failed consume ends the purchase with the plugin's error text. The purchase stays in
        // m_restoreQueues, so the next attempt tries to verify and consume it again.
        if (m_purchaseCallback != null) {
            m_purchaseCallback(IAPCode.PLUGIN_ERROR_MSG, error, m_purchasingId, string.Empty);
            m_purchasingId = string.Empty;
            m_purchaseCallback = null;
        }
    }

    #endregion
}
