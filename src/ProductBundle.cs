/*
 * Bundle bought through in-app purchase; CompletePurchase grants both currencies and then each
 * listed award.
 */
using UnityEngine;

public class ProductBundle : StoreItem {

	//item bundle for purchases
	public int softCurrencyAmount = 0;
	public int premiumCurrencyAmount = 0;
	
	public StoreItem[] productAwards;
	public int[] productCounts;
	
	public void CompletePurchase()
	{
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, softCurrencyAmount, InventoryManager.TransactionType.IAP);
		InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Bucks, premiumCurrencyAmount, InventoryManager.TransactionType.IAP);
		
		int index = 0;
		foreach(StoreItem item in productAwards)
		{
			if (item is MountItem)
			{
				MountItem thisMount = (MountItem) item;
				// productCounts is read at the same index as productAwards, and index advances for
				// every award, including ones neither branch handles, so the two arrays must line
				// up.
				InventoryManager.instance.AddItemCount(thisMount.productKey, productCounts[index], false);
				
			
			} else if (item is EquipableItem)	
			{	
				KeychainPrefs.SetInt(item.productKey, 1);
			}
			index++;
		}
	}
}
