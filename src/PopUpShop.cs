/*
 * Runs the store pop: readyThePop gathers the entries once, and each open or tab change calls
 * refreshShop, which shows only the entries of the chosen tab and updates their icon, price and
 * bought state. Taps go through onShopEntryClick, which selects on the first press and buys on the
 * second. buyShopItem then picks the payment by price type. A completed purchase ends in
 * onShopItemBought, which saves, refreshes the HUD and begin panel, and refreshes the shop only
 * while it is still shown. Closing runs the close callback.
 */
using UnityEngine;

/// <summary>
/// The store: three tabs of ButtonShopEntry children. The first press on an entry shows its buy
/// icon, a second press on the same entry buys it: CASH through the store (ShopSystem), GOLD paid
/// from the inventory, FREE after a video ad.
/// </summary>
public class PopUpShop : PopUpBase
{
	public delegate void onInAppPurchasedDone(ShopEntry _entry);

	public enum ShopOpenPlace
	{
		IN_GAME,
		MAIN_MENU
	}

	public ButtonTab m_itemTab;
	public ButtonTab m_goldTab;
	public ButtonTab m_sparkTab;
	public TextMesh m_goldText;

	protected ButtonShopEntry[] m_entries;
	protected ButtonShopEntry m_selectedEntry = null;
	protected GlobalDefination.ShopTabType m_tabType = GlobalDefination.ShopTabType.ITEM;
	protected ShopOpenPlace m_openPlace = ShopOpenPlace.IN_GAME;
	protected GlobalDefination.onVoidFunction m_closeCallback = null;

	public override void readyThePop()
	{
		base.readyThePop();
		// Passing true also finds inactive children, so entries of hidden tabs are kept too;
		// refreshShop and updateAllCashProductPrice read this array, so it must be filled first.
		m_entries = GetComponentsInChildren<ButtonShopEntry>(true);
	}

	// The entries are set up only while shown, as they are ready once their objects were active.
	public override void openThePop()
	{
		base.openThePop();
		m_selectedEntry = null;
		refreshShop();
	}

	public void setShopTabType(GlobalDefination.ShopTabType _tabType)
	{
		m_tabType = _tabType;
		m_selectedEntry = null;
		// While hidden the refresh waits, as openThePop refreshes with the tab stored here.
		if(gameObject.activeInHierarchy)
			refreshShop();
	}

	public void setOpenPlace(ShopOpenPlace _place)
	{
		m_openPlace = _place;
	}

	public void setCloseCallback(GlobalDefination.onVoidFunction _callback)
	{
		m_closeCallback = _callback;
	}

	public void updateAllCashProductPrice()
	{
		foreach(ButtonShopEntry _entry in m_entries)
		{
			// Only CASH entries refresh their price; GOLD and FREE prices stay as they are.
			if(ShopSystem.getInstance().getShopEntryById(_entry.m_shopItemId).m_itemPriceType == ShopPriceType.CASH)
				_entry.updateShopPrice();
		}
	}

	protected void refreshShop()
	{
		m_itemTab.setTexture(m_tabType == GlobalDefination.ShopTabType.ITEM);
		m_goldTab.setTexture(m_tabType == GlobalDefination.ShopTabType.GOLD);
		m_sparkTab.setTexture(m_tabType == GlobalDefination.ShopTabType.FP_TICKET);
		m_goldText.text = PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD).ToString("N0");

		foreach(ButtonShopEntry _entry in m_entries)
		{
			bool _inTab = isInTab(_entry.m_shopItemId);
			// Entries outside the tab are switched off with their children and skip the updates
			// below.
			_entry.setActiveResursively(_inTab);
			if(!_inTab)
				continue;

			_entry.updateShopIcon();
			_entry.updateShopPrice();
			_entry.updateScene();

			bool _bought = isServiceBought(_entry.m_shopItemId);
			_entry.showDisabledLayer(_bought, m_tabType == GlobalDefination.ShopTabType.ITEM);
			// A service already on shows its disabled layer and stops taking buys.
			if(_bought)
				_entry.setAvailable(false);
		}
	}

	protected bool isInTab(ShopId _id)
	{
		string _name = _id.ToString();
		// For example, a name starting with "ITEM_FPTICKET_" also starts with "ITEM_", so the
		// !_spark test keeps it out of the item tab and only in the spark tab.
		bool _spark = _name.StartsWith("ITEM_FPTICKET_");
		if(m_tabType == GlobalDefination.ShopTabType.GOLD)
			return _name.StartsWith("GOLD_");
		if(m_tabType == GlobalDefination.ShopTabType.FP_TICKET)
			return _spark;
		return _name.StartsWith("ITEM_") && !_spark;
	}

	protected bool isServiceBought(ShopId _id)
	{
		// Only these three ids can report as bought; every other id returns false.
		if(_id == ShopId.ITEM_ENERGYAMP)
			return PlayerSystem.getInstance().getSetting().isEnergyBoosterOn();
		if(_id == ShopId.ITEM_GOLDBOOST)
			return PlayerSystem.getInstance().getSetting().isGoldBoosterOn();
		if(_id == ShopId.ITEM_MAGNET)
			return PlayerSystem.getInstance().getSetting().isMagnetOn;
		return false;
	}

	#region BUTTONS
	protected void onShopTabItem()
	{
		setShopTabType(GlobalDefination.ShopTabType.ITEM);
	}

	protected void onShopTabGold()
	{
		setShopTabType(GlobalDefination.ShopTabType.GOLD);
	}

	protected void onShopTabSpark()
	{
		setShopTabType(GlobalDefination.ShopTabType.FP_TICKET);
	}

	protected void onShopRestoreClick()
	{
		ShopSystem.getInstance().triggerRestorePurchases();
	}

	protected void onShopEntryClick(ShopId _id)
	{
		ButtonShopEntry _entry = System.Array.Find(m_entries, e => e.m_shopItemId == _id);

		// Tapping A selects it and shows its icon; tapping B moves the icon to B; tapping B again
		// clears the selection and buys B.
		if(m_selectedEntry != _entry)
		{
			if(m_selectedEntry != null)
				m_selectedEntry.showBuyIcon(false);
			m_selectedEntry = _entry;
			_entry.showBuyIcon(true);
			return;
		}

		m_selectedEntry = null;
		_entry.showBuyIcon(false);
		buyShopItem(ShopSystem.getInstance().getShopEntryById(_id));
	}
	#endregion

	#region BUY
	protected void buyShopItem(ShopEntry _item)
	{
		if(_item.m_itemPriceType == ShopPriceType.CASH)
		{
			// The store answers later through onShopItemBought.
			ShopSystem.getInstance().triggerInAppPurchase(_item.m_shopId, onShopItemBought);
		}
		else if(_item.m_itemPriceType == ShopPriceType.FREE)
		{
			VideoAdAgent.Instance.ShowVideoAds("freeItem", delegate(bool _success) {
				// The reward comes only when the video was watched to the end; otherwise nothing
				// happens.
				if(!_success)
					return;
				PlayerSystem.getInstance().getInventory().addItemAmount(_item.m_itemId, _item.m_itemAmount);
				onShopItemBought(_item);
				GameSystem.getInstance().m_popInPop.setTheContents(_item.m_itemId, _item.m_itemAmount);
				GameSystem.getInstance().m_popInPop.startAnimate();
			});
		}
		else
		{
			buyWithGold(_item);
		}
	}

	protected void buyWithGold(ShopEntry _item)
	{
		// With 90 gold and a price of 100 the information pop opens and no gold is taken.
		if(PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD) < _item.m_itemPriceAmount)
		{
			// Shown in front of the shop, which comes back once it closes.
			PopUpConfirmation _pop = PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION, GlobalDefination.PopInsertType.INSTANCE) as PopUpConfirmation;
			_pop.setTextMessage(StringTable.getString(64).ToUpper());
			return;
		}

		// The price is taken as a negative amount before any item is given.
		PlayerSystem.getInstance().getInventory().addItemAmount(ItemID.GOLD, -_item.m_itemPriceAmount);

		LuckyPackEntry[] _packs = null;
		if(_item.m_shopId == ShopId.ITEM_LUCKYPACK)
		{
			// The entry's m_itemAmount goes to getRandomLuckyPacks, and each drawn pack's item is
			// added.
			_packs = ShopSystem.getInstance().getRandomLuckyPacks(_item.m_itemAmount);
			foreach(LuckyPackEntry _pack in _packs)
				PlayerSystem.getInstance().getInventory().addItemAmount(_pack.m_itemId, _pack.m_itemAmount);
		}
		else
		{
			PlayerSystem.getInstance().getInventory().addItemAmount(_item.m_itemId, _item.m_itemAmount);
		}

		ShopSystem.getInstance().onBuyShopItemSuccess(_item.m_shopId);
		onShopItemBought(_item);

		if(_packs != null)
		{
			// the drawn items, shown over the shop
			GameSystem.getInstance().m_popInPop.setTheContents(_packs);
			GameSystem.getInstance().m_popInPop.startAnimate();
		}
	}

	//after any purchase; the store may answer after the shop was closed
	protected void onShopItemBought(ShopEntry _item)
	{
		PlayerSystem.getInstance().saveAfterShop();
		AudioManager.Instance.PlaySoundEffect(Audio.ITEMS_PURCHASED);

		if(GameSystem.InGamePanel != null)
			GameSystem.InGamePanel.onRefreshUiPanel();
		BeginGame.refreshBeginGamePanel();

		// Unity's null check is false once the shop object was destroyed, so a late answer only
		// saves and refreshes the other panels.
		if(this != null && gameObject.activeInHierarchy)
			refreshShop();
	}
	#endregion

	protected override void onPopClosing()
	{
		if(m_closeCallback != null)
			m_closeCallback();
	}
}
