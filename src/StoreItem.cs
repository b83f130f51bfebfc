/*
 * Base component for everything sold in the store: price, sale state, display flags, price
 * colours, platform product ids and icons. GetCurrentPrice has StoreManager update cloud prices
 * for this item before choosing the sale or regular price; subclasses override it along with the
 * description and currency getters. IsBuyable combines server visibility, upgrade limits,
 * affordability, ownership and unlock flags. CompareTo orders items by displayOrder for sorting.
 */
using UnityEngine;
using System;



public class StoreItem : MonoBehaviour, IComparable {

	public string productKey;
	public string productName;
	
	public string productDesc;
	public string lockedDesc;
	
	public StoreManager.CategoryType myCategory;
	
	public string subCategory;
	public float displayOrder;
	
	public int regularPrice;
	
	[HideInInspector]public int salePrice;
	[HideInInspector]public bool isOnSale;
	public string saleDesc;
	public string priceString;
	
	
	
	public bool isVisible = true;
	public bool isInventoried;
	public bool isDefault;
	public bool isFeatured;
	public bool isNoAds;
	
	public enum ActionType {
			None,
			Offers
			
		}
	
	public ActionType actionType;
	
	public bool allowPriceColoring = true;
	public Color uncolouredPriceColor = Color.yellow;
	public Color affordablePriceColor = Color.green;
	public Color unaffordablePriceColor = Color.red;
	public Color featuredPriceColor = Color.blue;
	
	public InventoryManager.ComsumableType currencyUsed;
	
	public bool usesInGameCurrency = true;
	
	public string appleProductId;
	public string googleProductId;
	
	public Texture2D buttonIcon;
	public string spriteIcon;
	
	public Vector3 spriteScale = Vector3.zero;
	
	public Texture2D buttonIconLocked;
	public string spriteIconLocked = string.Empty;
	
	public bool isConsumable;
	
	//time unlock stuff
	public float unlockedAtLevel;
	
	
	//upgrade level unlock
	public Achievement unlockWithAchievement;
	
	[HideInInspector]public ItemButton myButton;
	
	void Start () {
	}
	
	
	public virtual string GetDescription()
	{
		return productDesc;
	}
	
	public virtual string GetLockedDescription()
	{
		return lockedDesc;
	}
	
	public virtual int GetCurrentPrice(StoreManager storeManager)
	{
		storeManager.UpdateCloudPrices(this);
		if (isOnSale) {
			return salePrice;
		} else {
			return regularPrice;
		}
	}
	
	public virtual InventoryManager.ComsumableType GetCurrencyUsed()
	{
		return currencyUsed;
	}
	
	
	public int CompareTo (object otherObj)
	{
		// Items compare only by displayOrder; comparing against a non-StoreItem throws at the
		// cast.
		StoreItem otherStoreItem = (StoreItem)otherObj;
		if (displayOrder > otherStoreItem.displayOrder)
			return 1;
		else if (displayOrder < otherStoreItem.displayOrder)
			return -1;
		else return 0;
	}
	
	public bool IsBuyable(int currency = -1)
	{
		// An item whose server entry is marked invisible is never buyable, whatever its local
		// flags say.
		if (FetchPrices.GetProdNameToPrice != null && FetchPrices.GetProdNameToPrice.ContainsKey(productKey) && !FetchPrices.GetProdNameToPrice[productKey].isVisible)
			return false;
		
		
		MountItem oMount = this as MountItem;
		if (oMount != null)
		{
			if (oMount.mountUpgrade)
			{
				if (oMount.mountUpgrade.IsMaxed())
				{
					return false;
				}
			}
		}
		
		// The default of -1 skips the affordability check, so the call tests only availability.
		if (currency > -1)
		{//compare it to currency
			// Only blocked when neither price is within the currency; a sale price of 50 with 60
			// currency passes even if the regular price is 80.
			if (!isOnSale || salePrice > currency)
			{
				if (regularPrice > currency)
					return false;
			}
			
		}
		
		
		// Default items, hidden items and items unlocked by an achievement are never sold, even
		// when affordable.
		if (isDefault || !isVisible || unlockWithAchievement != null)
		{
			return false;
		}
		if (this is UpgradeItem)
		{
			UpgradeItem thisUpgrade = (UpgradeItem)this;
			// The upgrade level is the inventory count for its type; for example, with levelBoosts
			// of length 3, level 3 makes the item unbuyable.
			int curLevel = InventoryManager.instance.GetItemCount(thisUpgrade.upgradableType);
			if (currency > -1)
			{
				// Buyable while the level is below the levelBoosts length and the price is
				// no more than the currency.
				return curLevel < thisUpgrade.levelBoosts.Length && thisUpgrade.GetCurrentPrice(StoreManager.instance) <= currency;
			} else return curLevel < thisUpgrade.levelBoosts.Length;
		}
		else if (this is EquipableItem)
		{
			// An equipable can be bought once; owning it blocks buying it again.
			return !StoreManager.instance.isOwned(this) && !isDefault;
		}
		else
		{
			// Consumables and all other item kinds stay buyable any number of times.
			return true;
		}	
	}
	
	public bool isEquippable()
	{
		// Only an EquipableItem can be equipped, and only when it is default or owned.
		if (isDefault || StoreManager.instance.isOwned(this))
		{
			
			if (this is EquipableItem)
				return true;
		}
		return false;
	}
	
	public bool isEquipped()
	{
		return StoreManager.instance.isEquipped(this);
	}

}
