/*
 * Holds a fixed in-memory catalog of shop entries and a pool of lucky pack rewards, tracks
 * per-item buy limits, and runs store purchases and restores through IAPAgent. ShopSystem is a
 * lazily created singleton. Its init builds the catalog and starts store initialisation, and a
 * successful init requests prices for every entry with a store identifier. The returned prices
 * fill m_itemDisplayPrice before setShopReady refreshes any open shop popup. Purchases start in
 * triggerInAppPurchase, whose result callback leads into inAppPurchaseSuccess, which grants items
 * or services, reports analytics and invokes the caller's callback. Buy limits round-trip as a
 * comma-separated id:limit string through getGameShopLimitStr and setGameShopLimit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only CASH is singled out by the shown code: CASH entries show the store-formatted price, and
/// every other type shows m_itemPriceAmount.
/// </summary>
public enum ShopPriceType {
	CASH,
	GOLD,
	SILVER,
	COPPER,
	METAL,
	STONE,
	FREE
};

/// <summary>
/// PRODUCT entries are added to the inventory on purchase and bought as consumables; SERVICES
/// entries are handed to PlayerSystem.onBuyServicesDone and bought as non-consumables.
/// </summary>
public enum ShopItemType {
	PRODUCT,
	SERVICES
};

public enum ShopId {
	GOLD_1,
	GOLD_2,
	GOLD_3,
	GOLD_4,
	GOLD_5,
	GOLD_FREEGOLD,
	ITEM_1,
	ITEM_2,
	ITEM_3,
	ITEM_4,
	ITEM_5,
	ITEM_6,
	ITEM_LUCKYPACK,
	ITEM_ENERGYAMP,
	ITEM_GOLDBOOST,
	ITEM_MAGNET,
	ITEM_FPTICKET_1,
	ITEM_FPTICKET_2,
	ITEM_FPTICKET_3,
	ITEM_FPTICKET_4,
	ITEM_FPTICKET_5,
	ITEM_FPTICKET_FREE
};

/// <summary>
/// One catalog row. Fields are public and set by object initializers in ShopSystem.init, so any
/// field an initializer omits keeps the constructor default.
/// </summary>
public class ShopEntry  {
	public string m_itemName;
	public int m_itemNameId;
	public ShopId m_shopId;
	public ShopItemType m_itemType;
	public ShopPriceType m_itemPriceType;
	public string m_itemDisplayPrice;
	public int m_itemPriceAmount;
	public ItemID m_itemId;
	public int m_itemAmount;
	public string m_itemTexStr;
	public string m_itemTexGBoostStr;
	/// <summary>
	/// A value of -1 means unlimited: the limit check only treats exactly 0 as reached, and a
	/// purchase only decrements values above 0.
	/// </summary>
	public int m_itemBuyLimit;
	/// <summary>
	/// Store product id. It stays empty for entries sold for in-game currency or free, which keeps
	/// them out of the store price query.
	/// </summary>
	public string m_productIdentifier;
	public string m_currencyCode;
	public double m_currencyAmount;

	/// <summary>
	/// These defaults matter: entries such as Lucky Pack rely on m_itemPriceType GOLD and m_itemId
	/// GOLD set here.
	/// </summary>
	public ShopEntry() {
		m_shopId = ShopId.GOLD_1;
		m_itemType = ShopItemType.PRODUCT;
		m_itemPriceType = ShopPriceType.GOLD;
		m_itemDisplayPrice = string.Empty;
		m_itemPriceAmount = -1;
		m_itemName = string.Empty;
		m_itemNameId = -1;
		m_itemId = ItemID.GOLD;
		m_itemAmount = -1;
		m_itemTexStr = string.Empty;
		m_itemTexGBoostStr = string.Empty;
		m_itemBuyLimit = -1;
		m_productIdentifier = string.Empty;
		m_currencyAmount = 0;
		m_currencyCode = string.Empty;
	}

	public string Indentifier {
		get {return m_productIdentifier;}
	}

	/// <summary>
	/// Filled from the store query result. The analytics calls in ShopSystem.inAppPurchaseSuccess
	/// read these values, so they stay empty and 0 until prices arrive.
	/// </summary>
	public void setCurrencyInfo(string _code, double _amount) {
		m_currencyAmount = _amount;
		m_currencyCode = _code;
	}

	public void setIdentifier(string _name) {
		m_productIdentifier = _name;
	}

	/// <summary>
	/// Collects store identifiers by walking every ShopId in the enum and skipping empty ones. With
	/// the catalog built in init this yields 13 ids: five gold packs, three services and five spark
	/// packs. Reading it creates the ShopSystem singleton if none exists yet.
	/// </summary>
	public static List<string> ShopIdentifierList {
		get {
			List<string> tmp = new List<string>();

			ShopSystem ss = ShopSystem.getInstance();
			foreach (ShopId id in Enum.GetValues(typeof(ShopId))) {
				// getShopEntryById returns a fresh default entry for an id that is not in the
				// catalog, and that entry's empty identifier is then skipped.
				string identifier = ss.getShopEntryById(id).Indentifier;
				if (identifier != string.Empty)
					tmp.Add(identifier);
			}

			return tmp;
		}
	}
};

/// <summary>
/// One possible lucky pack reward; init fills the pool with six entries of one unit each.
/// </summary>
public class LuckyPackEntry {
	public ItemID m_itemId;
	public int m_itemAmount;

	public LuckyPackEntry() {
		m_itemId = ItemID.GOLD;
		m_itemAmount = -1;
	}

};

public class ShopSystem : MonoBehaviour {

	protected static ShopSystem m_instance;
	protected List<ShopEntry> m_shopItems;
	protected List<LuckyPackEntry> m_luckyPackItems;
	protected bool m_shopDataLoaded;
	protected bool m_shopDataLoading;
	/// <summary>
	/// Guards triggerInAppPurchase against a second purchase while one is pending; it is cleared
	/// when the store result arrives.
	/// </summary>
	protected bool m_isPurchasingInProgress;
	protected bool m_isRestoringInProgress;
	protected bool m_canProceedPayment;
	/// <summary>
	/// Callback of the pending purchase; inAppPurchaseSuccess invokes it, then inAppPurchaseDone
	/// clears it.
	/// </summary>
	protected PopUpShop.onInAppPurchasedDone m_callback;

	protected List<string> m_servicesPurchasedList;
	protected List<string> m_productsPurchasedList;
	protected bool m_consumingPurchasedList;
	
	
	// Initialization
	// ---------------------------------------
	
	public static ShopSystem getInstance() {
		// Assigns m_instance before init runs, so any code reached from init that calls
		// getInstance gets this same object rather than creating another.
		if (m_instance == null) {
			GameObject s = new GameObject("ShopSystem");
			m_instance = s.AddComponent<ShopSystem>();
			m_instance.init();
			return m_instance;
		}
		return m_instance;
	}
	
	public static bool isInstanceReady() {
		return (m_instance != null);
	}
	
	protected void init () {
		
		// Keeps the shop alive across scene loads, since the singleton is created only once.
		DontDestroyOnLoad(this.gameObject);
	
		//Shop Item List
		m_shopItems = new List<ShopEntry>();
		//Gold
		m_shopItems.Add(new ShopEntry {m_itemName="5000 Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_1, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.GOLD, m_itemAmount=5000, m_itemTexStr="iap_gold_01", m_itemTexGBoostStr="iap_goldboost_01" });
		// setIdentifier must directly follow its Add, because it targets the last-added entry.
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldpurchase1");
		
		m_shopItems.Add(new ShopEntry {m_itemName="22000 Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_2, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.GOLD, m_itemAmount=22000, m_itemTexStr="iap_gold_02", m_itemTexGBoostStr="iap_goldboost_02"});
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldpurchase2");
		
		m_shopItems.Add(new ShopEntry {m_itemName="60000 Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_3, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.GOLD, m_itemAmount=60000, m_itemTexStr="iap_gold_03", m_itemTexGBoostStr="iap_goldboost_03"});
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldpurchase3");
		
		m_shopItems.Add(new ShopEntry {m_itemName="140000 Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_4, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.GOLD, m_itemAmount=140000, m_itemTexStr="iap_gold_04", m_itemTexGBoostStr="iap_goldboost_04"});
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldpurchase4");
		
		m_shopItems.Add(new ShopEntry {m_itemName="450000 Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_5, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.GOLD, m_itemAmount=450000, m_itemTexStr="iap_gold_05", m_itemTexGBoostStr="iap_goldboost_05"});
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldpurchase5");
		
		// Has no identifier, so this free entry is never sent to the store.
		m_shopItems.Add(new ShopEntry {m_itemName="Free Gold", m_itemNameId=-1, m_shopId= ShopId.GOLD_FREEGOLD, m_itemPriceType=ShopPriceType.FREE, m_itemId= ItemID.GOLD, m_itemAmount=1, m_itemTexStr="iap_gold_06" } );

		//Items
		m_shopItems.Add(new ShopEntry {m_itemName="Magic Fruit", m_itemNameId=40, m_shopId= ShopId.ITEM_1, m_itemPriceAmount=3000, m_itemId= ItemID.FRUIT, m_itemAmount=3, m_itemTexStr="iap_item_fruit" });
		m_shopItems.Add(new ShopEntry {m_itemName="Blaster", m_itemNameId=41, m_shopId= ShopId.ITEM_2, m_itemPriceAmount=1500, m_itemId= ItemID.FORK, m_itemAmount=3, m_itemTexStr="iap_item_blast" });
		m_shopItems.Add(new ShopEntry {m_itemName="Shockwave", m_itemNameId=42, m_shopId= ShopId.ITEM_3, m_itemPriceAmount=800, m_itemId= ItemID.SHUFFLE, m_itemAmount=3, m_itemTexStr="iap_item_shock" });
		m_shopItems.Add(new ShopEntry {m_itemName="Bots Killer", m_itemNameId=21, m_shopId= ShopId.ITEM_4, m_itemPriceAmount=1200, m_itemId= ItemID.K_BUG, m_itemAmount=3, m_itemTexStr="iap_item_kill" });
		m_shopItems.Add(new ShopEntry {m_itemName="Fertilizer", m_itemNameId=23, m_shopId= ShopId.ITEM_5, m_itemPriceAmount=1800, m_itemId= ItemID.G_PLANT, m_itemAmount=3, m_itemTexStr="iap_item_foster" });
		m_shopItems.Add(new ShopEntry {m_itemName="Converter", m_itemNameId=25, m_shopId= ShopId.ITEM_6, m_itemPriceAmount=2200, m_itemId= ItemID.CONVERTER, m_itemAmount=3, m_itemTexStr="iap_item_convert" });
		// Lucky Pack keeps the default m_itemId GOLD; checkInventoryReachLimitAfterBuy
		// special-cases it by ShopId instead.
		m_shopItems.Add(new ShopEntry {m_itemName="Lucky Pack", m_itemNameId=43, m_shopId=ShopId.ITEM_LUCKYPACK, m_itemPriceAmount=1400, m_itemAmount=3, m_itemTexStr="iap_item_lucky" } );
		
		//Services
		m_shopItems.Add(new ShopEntry {m_itemName="Energy Amplifier", m_itemNameId=44, m_shopId= ShopId.ITEM_ENERGYAMP, m_itemType= ShopItemType.SERVICES, m_itemPriceType=ShopPriceType.CASH, m_itemAmount=1, m_itemTexStr="iap_item_engyamp" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.energyamp");
		
		m_shopItems.Add(new ShopEntry {m_itemName="Gold Booster", m_itemNameId=45, m_shopId= ShopId.ITEM_GOLDBOOST, m_itemType= ShopItemType.SERVICES, m_itemPriceType=ShopPriceType.CASH, m_itemAmount=1, m_itemTexStr="iap_item_gldboost" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.goldboost");
		
		m_shopItems.Add(new ShopEntry {m_itemName="Core Wormhole", m_itemNameId=296, m_shopId= ShopId.ITEM_MAGNET, m_itemType= ShopItemType.SERVICES, m_itemPriceType=ShopPriceType.CASH, m_itemAmount=1, m_itemTexStr="iap_item_wormhole" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.magnet");

		//Battle Field
		m_shopItems.Add(new ShopEntry { m_itemName="10 Sparks", m_itemNameId=297, m_shopId= ShopId.ITEM_FPTICKET_1, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=10, m_itemTexStr="iap_spark_01" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.ticketpurchase1");
		
		m_shopItems.Add(new ShopEntry { m_itemName="25 Sparks", m_itemNameId=298, m_shopId= ShopId.ITEM_FPTICKET_2, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=25, m_itemTexStr="iap_spark_02" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.ticketpurchase2");
		
		m_shopItems.Add(new ShopEntry { m_itemName="50 Sparks", m_itemNameId=299, m_shopId= ShopId.ITEM_FPTICKET_3, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=50, m_itemTexStr="iap_spark_03" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.ticketpurchase3");
		
		m_shopItems.Add(new ShopEntry { m_itemName="100 Sparks", m_itemNameId=300, m_shopId= ShopId.ITEM_FPTICKET_4, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=100, m_itemTexStr="iap_spark_04" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.ticketpurchase4");
		
		m_shopItems.Add(new ShopEntry { m_itemName="200 Sparks", m_itemNameId=301, m_shopId= ShopId.ITEM_FPTICKET_5, m_itemPriceType=ShopPriceType.CASH, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=200, m_itemTexStr="iap_spark_05" });
		m_shopItems[m_shopItems.Count-1].setIdentifier("com.evmevan.alienhive.ticketpurchase5");
		
		m_shopItems.Add(new ShopEntry {m_itemName="Free Spark", m_itemNameId=302, m_shopId= ShopId.ITEM_FPTICKET_FREE, m_itemPriceType=ShopPriceType.FREE, m_itemId= ItemID.FP_EXENTRY, m_itemAmount=1, m_itemTexStr="iap_spark_free" } );

		// Lucky Pack Item List
		m_luckyPackItems = new List<LuckyPackEntry>();
		// This pool feeds getRandomLuckyPacks, and its size caps the amount that may be requested
		// there.
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.FRUIT, m_itemAmount=1});
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.FORK, m_itemAmount=1});
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.SHUFFLE, m_itemAmount=1});
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.K_BUG, m_itemAmount=1});
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.G_PLANT, m_itemAmount=1});
		m_luckyPackItems.Add(new LuckyPackEntry{ m_itemId= ItemID.CONVERTER, m_itemAmount=1});

		m_isPurchasingInProgress = false;
		m_isRestoringInProgress = false;
		m_shopDataLoading = false;

		m_servicesPurchasedList = new List<string>();
		m_productsPurchasedList = new List<string>();

		// Init IAP System
		IAPAgent.Instance.init(onInit,
		                       "YOUR_STORE_LICENSE_PUBLIC_KEY");
	}

	/// <summary>
	/// Only a successful init triggers the price query. On failure prices stay empty until
	/// showErrorMessage re-requests them on PRODUCTS_NOTYET_LOADED.
	/// </summary>
	private void onInit(IAPCode result, string _error) {
		if (result == IAPCode.OK) {
			loadAllIAPData();
		} else {
			Debug.LogWarning("InitIAPFail with Error:  " + _error);
		}
	}

	public bool isShopCanMakePayment {
		get { return true; }
	}

	/// <summary>
	/// Marks data as loaded and, if the shop popup is open, makes it re-read the now-filled cash
	/// prices.
	/// </summary>
	public void setShopReady() {
		m_shopDataLoading = false;
		m_shopDataLoaded = true;
		PopUpShop popShop = MonoSingleton<PopUpManager>.Instance.getPopUpByType(GlobalDefination.PopType.POP_SHOP) as PopUpShop;
		if (popShop != null)
			popShop.updateAllCashProductPrice();
	}

	public int getLuckyPacksLength() {
		return m_luckyPackItems.Count;
	}

	/// <summary>
	/// Draws _amount distinct entries by picking a random index from a working copy and removing
	/// it, so no entry repeats; _amount must not exceed getLuckyPacksLength(). Example: with 6
	/// entries and _amount 3, the ranges drawn from are [0,6), [0,5) and [0,4).
	/// </summary>
	public LuckyPackEntry[] getRandomLuckyPacks(int _amount) {

		List<LuckyPackEntry> tmpLPList = new List<LuckyPackEntry>();
		// Works on a copy so the removals don't shrink the shared pool.
		tmpLPList.AddRange(m_luckyPackItems.ToArray());

		List<LuckyPackEntry> resultLPList = new List<LuckyPackEntry>();
		for (int i=0; i<_amount; i++) {
			int rdIdx = UnityEngine.Random.Range(0, tmpLPList.Count);
			resultLPList.Add(tmpLPList[rdIdx]);

			tmpLPList.RemoveAt(rdIdx);
		}

		return resultLPList.ToArray();
	}

	/// <summary>
	/// Returns true only when the stored limit is exactly 0 or the id is missing; -1 (unlimited)
	/// and positive limits return false. _limit receives the stored value, or 0 for a missing id.
	/// </summary>
	public bool checkIsShopItemLimitReach(ShopId _shopId, out int _limit) {
		_limit = 0;
		int shopidx = findShopItemIndex(_shopId);
		if (shopidx != -1) {
			_limit = m_shopItems[shopidx].m_itemBuyLimit;
			return (m_shopItems[shopidx].m_itemBuyLimit == 0);
		}

		return true;
	}

	/// <summary>
	/// Sets per-game buy limits for the seven gold-priced items, pairing targetSid and itemLimit by
	/// position, so both arrays must stay the same length. Also serves as the fallback when saved
	/// limits can't be parsed.
	/// </summary>
	public void newGameSetShop() {
		ShopId[] targetSid = {
								ShopId.ITEM_1, ShopId.ITEM_2, ShopId.ITEM_3, ShopId.ITEM_4,
								ShopId.ITEM_5, ShopId.ITEM_6, ShopId.ITEM_LUCKYPACK
							};
		int[] itemLimit = {
								5, 5, 10, 10,
								10, 10, 10
							};
		for (int i=0; i<targetSid.Length; i++) {
			int shopIdx = findShopItemIndex(targetSid[i]);
			ShopEntry shopEntry = m_shopItems[shopIdx];
			shopEntry.m_itemBuyLimit = itemLimit[i];
			m_shopItems[shopIdx] = shopEntry;
		}
	}

	/// <summary>
	/// Sets five of the items to a limit of 0, so checkIsShopItemLimitReach reports them as
	/// reached; ITEM_1 and ITEM_2 keep their current limits.
	/// </summary>
	public void resetFirstGameShop() {
		ShopId[] targetSid = {
								ShopId.ITEM_3, ShopId.ITEM_4, ShopId.ITEM_5, ShopId.ITEM_6, ShopId.ITEM_LUCKYPACK
							};
		for (int i=0; i<targetSid.Length; i++) {
			int shopIdx = findShopItemIndex(targetSid[i]);
			ShopEntry shopEntry = m_shopItems[shopIdx];
			shopEntry.m_itemBuyLimit = 0;
			m_shopItems[shopIdx] = shopEntry;
		}
	}

	/// <summary>
	/// Parses the string produced by getGameShopLimitStr, e.g. "ITEM_1:5,ITEM_2:5". Any parse
	/// failure jumps to the catch: an unknown id name, a missing colon, a non-numeric limit or
	/// empty input. The catch then overwrites all seven limits with newGameSetShop's values,
	/// including pairs parsed before the failure.
	/// </summary>
	public void setGameShopLimit(string _json) {
		try {
			string[] allLimitedItem = _json.Split(',');
			for (int i=0; i<allLimitedItem.Length; i++) {

				string[] limitedItem = allLimitedItem[i].Split(':');

				ShopId id = (ShopId)Enum.Parse(typeof(ShopId), limitedItem[0]);
				int limit = int.Parse(limitedItem[1]);

				int shopIdx = findShopItemIndex(id);
				ShopEntry shopEntry = m_shopItems[shopIdx];
				shopEntry.m_itemBuyLimit = limit;

				m_shopItems[shopIdx] = shopEntry;
			}
		} catch {
			// reset game 
			newGameSetShop();
			Debug.LogError("GameShopLimit Corrupt: reset to normal game");
		}
	}

	/// <summary>
	/// Returns true when buying would overflow the inventory. For the lucky pack it asks whether
	/// power items are full; for other products it asks whether the item amount no longer fits.
	/// Services never block, and a missing id always blocks.
	/// </summary>
	public bool checkInventoryReachLimitAfterBuy(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		if (shopIdx != -1) {
			if (m_shopItems[shopIdx].m_itemType == ShopItemType.PRODUCT) {
				if (_shopId == ShopId.ITEM_LUCKYPACK) {
					return PlayerSystem.getInstance().getInventory().checkPowerItemisFull();
				}

				return !PlayerSystem.getInstance().getInventory().checkCanAddItem(m_shopItems[shopIdx].m_itemId, m_shopItems[shopIdx].m_itemAmount);
			} else {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Serialises the seven limits as ShopId name and limit joined by ':' and ',', e.g.
	/// "ITEM_1:5,...,ITEM_LUCKYPACK:10", which is the format setGameShopLimit reads back.
	/// </summary>
	public string getGameShopLimitStr() {
		ShopId[] targetSid = {
			ShopId.ITEM_1, ShopId.ITEM_2, ShopId.ITEM_3, ShopId.ITEM_4,
			ShopId.ITEM_5, ShopId.ITEM_6, ShopId.ITEM_LUCKYPACK
		};

		string[] limitedItems = new string[targetSid.Length];
		for (int i=0; i<targetSid.Length; i++) {
			int shopIdx = findShopItemIndex(targetSid[i]);
			limitedItems[i] = m_shopItems[shopIdx].m_shopId.ToString() + ":" + m_shopItems[shopIdx].m_itemBuyLimit;
		}

		return string.Join(",", limitedItems);
	}

	/// <summary>
	/// Decrements only positive limits: 3 becomes 2 and 1 becomes 0 (reached), while -1 and 0 stay
	/// unchanged.
	/// </summary>
	public void onBuyShopItemSuccess(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);

		if (shopIdx != -1) {
			ShopEntry shopEntry = m_shopItems[shopIdx];
			if (shopEntry.m_itemBuyLimit > 0) {
				shopEntry.m_itemBuyLimit --;
				m_shopItems[shopIdx] = shopEntry;
			}
		}
	}

	public LuckyPackEntry getLuckyPackByIndex(int _index) {
		return m_luckyPackItems[_index];
	}

	/// <summary>
	/// Uses the gold-booster texture when the booster setting is on and the entry has one; only the
	/// five paid gold packs do. A missing id gives an empty string.
	/// </summary>
	public string getShopItemTextureById(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		if (shopIdx != -1) {
			if (PlayerSystem.getInstance().getSetting().isGoldBoosterOn() &&
			    m_shopItems[shopIdx].m_itemTexGBoostStr != string.Empty) {
				return m_shopItems[shopIdx].m_itemTexGBoostStr;
			}

			return m_shopItems[shopIdx].m_itemTexStr;
		}

		return string.Empty;
	}

	/// <summary>
	/// CASH entries return the store-formatted price, which stays empty until the price query fills
	/// it. Other entries format m_itemPriceAmount with group separators, so 3000 becomes "3,000" in
	/// a culture that uses commas.
	/// </summary>
	public string getShopItemPriceById(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		if (shopIdx != -1) {
			if (m_shopItems[shopIdx].m_itemPriceType == ShopPriceType.CASH) {
				return m_shopItems[shopIdx].m_itemDisplayPrice;
			} else {
				return m_shopItems[shopIdx].m_itemPriceAmount.ToString("N0");
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// A missing id counts as a product.
	/// </summary>
	public bool isShopItemProduct(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		if (shopIdx != -1) {
			return (m_shopItems[shopIdx].m_itemType == ShopItemType.PRODUCT);
		}
		
		return true;
	}

	public string getShopItemDisabledLayerName() {
		return "iap_item_purchased";
	}

	/// <summary>
	/// The name is looked up in StringTable by m_itemNameId rather than taken from m_itemName.
	/// </summary>
	public string getShopItemNameById(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		
		if (shopIdx != -1) {
			return StringTable.getString(m_shopItems[shopIdx].m_itemNameId);
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Never returns null: a missing id yields a new default entry that is not part of the catalog,
	/// so changes to it are lost.
	/// </summary>
	public ShopEntry getShopEntryById(ShopId _shopId) {
		int shopIdx = findShopItemIndex(_shopId);
		
		if (shopIdx != -1) {
			return m_shopItems[shopIdx];
		}
		
		return new ShopEntry();
	}


	/// <summary>
	/// Linear search returning the index of the first match, or -1. Callers that skip the -1 check
	/// rely on every ShopId they pass being in the catalog.
	/// </summary>
	protected int findShopItemIndex(ShopId _shopId) {
		return m_shopItems.FindIndex(
			delegate(ShopEntry ni) {
				return ni.m_shopId == _shopId;
			}
		);
	}

	/// <summary>
	/// Matches on store identifier and returns the first entry with that value, or -1.
	/// </summary>
	protected int findShopItemIndexByIdentifier(string _identifier) {
		return m_shopItems.FindIndex(
			delegate(ShopEntry ni) {
				return ni.Indentifier == _identifier;
			}
		);
	}

	// InAppPurchase Mananger Method
	// ---------------------------------
	
	public bool isPurchasing {
		get { return m_isPurchasingInProgress; }
	}

	public bool isRestoring {
		get { return m_isRestoringInProgress; }
	}

	/// <summary>
	/// Ends a purchase by clearing the in-progress flag, moving the screen mask back behind the
	/// popup and dropping the callback so it cannot fire again.
	/// </summary>
	public void inAppPurchaseDone() {
		m_isPurchasingInProgress = false;
		MonoSingleton<PopUpManager>.Instance.setMaskBackToBehindPop();

		m_callback = null;
	}

	protected bool isProductIdProduct(string _productIdentifier) {
		int shopIdx = findShopItemIndexByIdentifier(_productIdentifier);
		
		if (shopIdx != -1) {
			return (m_shopItems[shopIdx].m_itemType == ShopItemType.PRODUCT);
		} else {
			return false;
		}
	}

	protected bool isProductIdService(string _productIdentifier) {
		int shopIdx = findShopItemIndexByIdentifier(_productIdentifier);
		
		if (shopIdx != -1) {
			return (m_shopItems[shopIdx].m_itemType == ShopItemType.SERVICES);
		}

		return false;
	}

	/// <summary>
	/// Grants a purchase found by store identifier. Products add m_itemAmount to the inventory,
	/// boosted for gold, and services are handed to PlayerSystem. Analytics are sent only when a
	/// transaction id is present, so restores, which pass an empty one, only grant. An unknown
	/// identifier is logged and leaves the purchase state untouched.
	/// </summary>
	public void inAppPurchaseSuccess(string _productIdentifier, string _transIdentifier) {
		int shopIdx = findShopItemIndexByIdentifier(_productIdentifier);

		if (shopIdx != -1) {
			if (m_shopItems[shopIdx].m_itemType == ShopItemType.PRODUCT) {
				int amount = m_shopItems[shopIdx].m_itemAmount;
				if (m_shopItems[shopIdx].m_itemId == ItemID.GOLD && PlayerSystem.getInstance().getSetting().isGoldBoosterOn()) {
					// The gold booster adds half, truncated to int: 22000 becomes 33000 and 5000
					// becomes 7500.
					amount += (int)(amount * 0.5f);
				}

				PlayerSystem.getInstance().getInventory().addItemAmount(m_shopItems[shopIdx].m_itemId, amount);
				
				if (!string.IsNullOrEmpty(_transIdentifier)) {
					//GA
					GAAgent.Instance.sendEcommerceEvent(_transIdentifier,
					                                    m_shopItems[shopIdx].m_shopId.ToString(),
					                                    _productIdentifier, "PRODUCT",
					                                    m_shopItems[shopIdx].m_currencyCode,
					                                    m_shopItems[shopIdx].m_currencyAmount,
					                                    0d, 0d,
					                                    m_shopItems[shopIdx].m_currencyAmount);
					
					//AF
					if (Application.isMobilePlatform) {
						// Revenue and currency come from the store query; before it completes they
						// are 0 and empty.
						Dictionary<string, string> tmp = new Dictionary<string, string>();
						tmp.Add("af_currency", m_shopItems[shopIdx].m_currencyCode);
						tmp.Add("af_revenue", m_shopItems[shopIdx].m_currencyAmount.ToString());
						tmp.Add("af_content_type", "PRODUCT");
						tmp.Add("af_quantity", "1");

						AppsFlyer.trackRichEvent("af_purchase", tmp);
					}
				}
			} else { // shopitemtype == services
				PlayerSystem.getInstance().onBuyServicesDone(m_shopItems[shopIdx].m_shopId);
				
				if (!string.IsNullOrEmpty(_transIdentifier)) {
					// GA
					GAAgent.Instance.sendEcommerceEvent(_transIdentifier,
					                                    m_shopItems[shopIdx].m_shopId.ToString(),
					                                    _productIdentifier,
					                                    "SERVICE", m_shopItems[shopIdx].m_currencyCode,
					                                    m_shopItems[shopIdx].m_currencyAmount,
					                                    0d, 0d,
					                                    m_shopItems[shopIdx].m_currencyAmount);

					// AF
					if (Application.isMobilePlatform) {
						Dictionary<string, string> tmp = new Dictionary<string, string>();
						tmp.Add("af_currency", m_shopItems[shopIdx].m_currencyCode);
						tmp.Add("af_revenue", m_shopItems[shopIdx].m_currencyAmount.ToString());
						tmp.Add("af_content_type", "SERVICE");
						tmp.Add("af_quantity", "1");
								
						AppsFlyer.trackRichEvent("af_purchase", tmp);
					}
				}
			}

			//Callback
			if (m_callback != null) {
				// The callback runs before inAppPurchaseDone clears it.
				m_callback(m_shopItems[shopIdx]);
			}

			inAppPurchaseDone();
		} else {
			LogUtil.Log("No Such Product Identifier: " + _productIdentifier);
		}
	}

	/// <summary>
	/// Called once per returned product from onQueryProductReturned; unknown identifiers are logged
	/// and ignored.
	/// </summary>
	public void insertDisplayPriceToShopItems(string _productIdentifier, string _formattedPrice, string _currencyCode, double _currencyAmount) {
		int shopIdx = findShopItemIndexByIdentifier(_productIdentifier);

		if (shopIdx != -1) {
			m_shopItems[shopIdx].m_itemDisplayPrice = _formattedPrice;
			m_shopItems[shopIdx].setCurrencyInfo(_currencyCode, _currencyAmount);
		} else {
			LogUtil.Log("No Such Product Identifier: " + _productIdentifier);
		}
	}

	protected void loadAllIAPData() {
		// Requests every non-empty store identifier; the result arrives in onQueryProductReturned.
		IAPAgent.Instance.requestIAPProduct(ShopEntry.ShopIdentifierList.ToArray(), onQueryProductReturned);
	}

	/// <summary>
	/// On success, fills prices for each returned product and marks the shop ready. On failure
	/// nothing changes and m_shopDataLoaded stays false.
	/// </summary>
	private void onQueryProductReturned(IAPCode result, string _error, List<IAPProduct> products) {
		if(result == IAPCode.OK) {
			for (int i = 0; i < products.Count; i++) {
				insertDisplayPriceToShopItems(products[i].m_id, products[i].m_formattedPrice, products[i].m_currencyCode, products[i].m_currencyAmount);
			}

			getInstance().setShopReady();

		}
	}

	/// <summary>
	/// Ignores the request while another purchase is pending. Otherwise it stores the callback,
	/// shows a masked wait screen and asks the store to buy the entry: as a non-consumable for
	/// services and as a consumable for everything else.
	/// </summary>
	public void triggerInAppPurchase(ShopId _shopId, PopUpShop.onInAppPurchasedDone _callback) {
		if (m_isPurchasingInProgress) {
			return;
		}

		int shopIdx = findShopItemIndex(_shopId);

		if (shopIdx != -1) {
			m_callback = _callback;

			MonoSingleton<PopUpManager>.Instance.startMaskFadeInScreen(null, 1.0f, 0.5f, StringTable.getString(50));
			m_isPurchasingInProgress = true;
			if (getInstance().isProductIdService(m_shopItems[shopIdx].Indentifier)) {
				IAPAgent.Instance.purchaseNonConsumableItem(m_shopItems[shopIdx].Indentifier, onPurchaseResult);
			} else {
				IAPAgent.Instance.purchaseComsumableItem(m_shopItems[shopIdx].Indentifier, onPurchaseResult);
			}
		}
	}

	/// <summary>
	/// Clears the pending flag and mask first so the UI is usable whatever the outcome.
	/// ITEM_ALREADY_PURCHASED is granted like OK, plugin errors show the plugin's own message, and
	/// other codes go to showErrorMessage.
	/// </summary>
	private void onPurchaseResult(IAPCode result, string _error, string _productId, string _transId) {
		m_isPurchasingInProgress = false;
		MonoSingleton<PopUpManager>.Instance.setMaskBackToBehindPop();

		if (result == IAPCode.OK || result == IAPCode.ITEM_ALREADY_PURCHASED) {
			inAppPurchaseSuccess(_productId, _transId);
		} else if (result == IAPCode.PLUGIN_ERROR_MSG) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), _error, StringTable.getString(49), null, true);
		} else {
			showErrorMessage(result);
		}
	}

	/// <summary>
	/// Maps known codes to localized dialogs; PRODUCTS_NOTYET_LOADED also re-requests prices, and
	/// codes not listed here show nothing.
	/// </summary>
	private void showErrorMessage(IAPCode code) {
		if (code == IAPCode.INITIALIZATION_INCOMPLETE) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(48), StringTable.getString(49), null, true);
		} else if (code == IAPCode.PRODUCTS_NOTYET_LOADED) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(48), StringTable.getString(49), null, true);
			loadAllIAPData();
		} else if (code == IAPCode.INTERNET_CONNECTION) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(53), StringTable.getString(49), null, true);
		} else if (code == IAPCode.IAP_NOT_ENABLE) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), StringTable.getString(63), StringTable.getString(49), null, true);
		}
	}

	/// <summary>
	/// Restores have their own in-progress flag, separate from purchases; a second restore request
	/// is ignored while one is pending.
	/// </summary>
	public void triggerRestorePurchases() {
		if (m_isRestoringInProgress) {
			return;
		}

		MonoSingleton<PopUpManager>.Instance.startMaskFadeInScreen(null, 1.0f, 0.5f, StringTable.getString(51));
		m_isRestoringInProgress = true;
		IAPAgent.Instance.restorePurchases(onRestoreResult);
	}

	/// <summary>
	/// On success, each restored identifier is granted through inAppPurchaseSuccess with an empty
	/// transaction id, so no analytics are sent. Each grant also runs inAppPurchaseDone, which
	/// clears m_callback and the purchase flag. An empty list shows a different dialog instead.
	/// </summary>
	private void onRestoreResult(IAPCode result, string _error, List<string> _restoreProducts) {
		m_isRestoringInProgress = false;
		MonoSingleton<PopUpManager>.Instance.setMaskBackToBehindPop();

		if (result == IAPCode.OK) {
			if (_restoreProducts.Count == 0) {
				PluginAgent.Instance.callDialogBox(string.Empty, StringTable.getString(318), StringTable.getString(49), null, true);
			} else {
				for (int i=0; i<_restoreProducts.Count; i++) {
						inAppPurchaseSuccess(_restoreProducts[i], string.Empty);
				}

				PluginAgent.Instance.callDialogBox(string.Empty, StringTable.getString(52), StringTable.getString(49), null, true);

				MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.ITEMS_PURCHASED);

				// The UI is refreshed only if the in-game panel exists.
				if (GameSystem.InGamePanel != null) {
					GameSystem.InGamePanel.onRefreshUiPanel();
				}
			}
		} else if (result == IAPCode.PLUGIN_ERROR_MSG) {
			PluginAgent.Instance.callDialogBox(StringTable.getString(47), _error, StringTable.getString(49), null, true);
		} else {
			showErrorMessage(result);
		}
	}
}
