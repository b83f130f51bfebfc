/*
 * Handles store purchases through a scene singleton. StartPurchase records the item, callbacks and
 * origin, then calls PurchaseSuccessful. That method logs an analytics event, works out the
 * currency a consumable or bundle grants, and calls the stored success delegate.
 * GetPriceForProductID reads the productIdToPrice map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InAppPurchaseManager : MonoBehaviour
{
	bool purchaseFailed;
	public GenericDialog dialog;
	/// <summary>
	/// Origin passed to the last StartPurchase. When it is null, PurchaseSuccessful reports
	/// StorePopupManager.origin instead.
	/// </summary>
	public static string directOrigin;
	
	public float purchaseTimeOut = 25;
	
	bool purchaseCancelled;
	
	#region Public Methods
	
	bool productRecieved;
	
	OnPricesUpdated pricesUpdatedDelegate;
	void RequestProductList( OnPricesUpdated del )
	{
		pricesUpdatedDelegate = del;
		
		
		
		List<string> facebookProductsList = new List<string>(); 
		
		// Keeps product ids from Products and, below, ProductBundles only for items bought with
		// real money that have a non-empty appleProductId.
		UnityEngine.Object[] productsList = Resources.LoadAll( "Products", typeof(StoreItem) );			// load all consumables
		foreach( UnityEngine.Object obj in productsList )
		{
			StoreItem storeItem = (StoreItem)obj;
			
			// silver is bought with gold so don't include here
			if( storeItem.usesInGameCurrency == false && !string.IsNullOrEmpty(storeItem.appleProductId) )
			{
				facebookProductsList.Add(storeItem.appleProductId);
			}
		}
		
		///bundles!
		productsList = Resources.LoadAll("ProductBundles", typeof(StoreItem));
		foreach( UnityEngine.Object obj in productsList )
		{
			StoreItem storeItem = (StoreItem)obj;
			
			// silver is bought with gold so don't include here
			if( storeItem.usesInGameCurrency == false && !string.IsNullOrEmpty(storeItem.appleProductId) )
			{
				facebookProductsList.Add(storeItem.appleProductId);
			}
		}
		
	}
	
	private Dictionary<string, string> productIdToPrice = new Dictionary<string, string>();

	/// <summary>
	/// Returns the price for the product Id as a string.
	/// </summary>
	/// <param name='prodId'>
	/// Product id.
	/// </param>
	public string GetPriceForProductID( string prodId )
	{
		// Unknown ids give an empty string rather than throwing.
		if (productIdToPrice.ContainsKey(prodId))
		{
			return productIdToPrice[prodId];
		}
		return string.Empty;
	}
	
	
	
	public void PurchaseSuccessful(string productIdentifier, string receipt, string signedData = null)
	{
		
		// The lifetime total is stored as a float and truncated to an int before being bucketed
		// into a range for the event.
		int gemsEarnedToDate = (int)(KeychainPrefs.GetFloat("totalCollected"));
		
		StatsTracking.logEvent("Currency Purchase", new []{ "productID", "origin", "gems earned to date", "bucks earned to date"} , new string[]{ productIdentifier, directOrigin == null ? StorePopupManager.origin : directOrigin,
			StatsTracking.ToRange(gemsEarnedToDate, StatsTracking.rangesExponentialish),
			KeychainPrefs.GetInt("totalBucksCollected", 0).ToString() });
		
		StatsTracking.CommitLogTransaction();
	
		FLIPCurrencyValues bonusPackage = null;
		// A consumable grants one currency chosen by consumableType; any other consumable type
		// leaves bonusPackage null.
		if( currentStoreItem is ConsumableItem )
		{
			ConsumableItem item = (ConsumableItem)currentStoreItem;			
			
			UtilScript.Log("Purchase successful, consumable " + item.productKey + ", (consumableType: " + item.consumableType + ") which give player " + item.numberOfConsumables + " units");
			
			if (item.consumableType == InventoryManager.ComsumableType.Bucks)
			{
				bonusPackage = new FLIPCurrencyValues((int)InventoryManager.CurrencyType.Bucks, item.numberOfConsumables);	
			}
			else if(item.consumableType == InventoryManager.ComsumableType.Coins)
			{
				bonusPackage = new FLIPCurrencyValues((int)InventoryManager.CurrencyType.Coins, item.numberOfConsumables);	
			}
		}
		else if(currentStoreItem is ProductBundle)
		{
			ProductBundle item = (ProductBundle)currentStoreItem;
			
			// A bundle sets both currencies on a single package.
			bonusPackage = new FLIPCurrencyValues();
			bonusPackage.SetAmount((int)InventoryManager.CurrencyType.Bucks, item.premiumCurrencyAmount);	
			bonusPackage.SetAmount((int)InventoryManager.CurrencyType.Coins, item.softCurrencyAmount);
		}
		
		// Called without a null check, so StartPurchase must have been given a success delegate.
		purchaseSuccessfullDelegate();
	}
	
	public delegate void OnPricesUpdated();
	public delegate void OnPurchaseSuccessfull();
	public delegate void OnPurchaseCancel();
	OnPurchaseSuccessfull purchaseSuccessfullDelegate;
	OnPurchaseCancel purchaseCanceledDelegate;
	StoreItem currentStoreItem;
	public void StartPurchase( StoreItem storeItem, OnPurchaseSuccessfull successDel, OnPurchaseCancel cancelDel, string origin = null)
	{
		// PurchaseSuccessful reads these fields, so they must be assigned before it runs.
		currentStoreItem = storeItem;
		purchaseSuccessfullDelegate = successDel;
		purchaseCanceledDelegate = cancelDel;
		directOrigin = origin;
			
		// Completes the purchase at once with an empty receipt, so successDel runs before
		// StartPurchase returns.
		PurchaseSuccessful( storeItem.appleProductId, string.Empty );
		Debug.Log("im at this point");
	}
	
	public static InAppPurchaseManager instance;
	void Awake()
	{
		// The last instance to wake replaces the static reference.
		instance = this;
	}
	
	#endregion
}
