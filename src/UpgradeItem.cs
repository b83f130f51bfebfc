/*
 * Store item whose level is the inventory count for upgradableType. Cost, currency and description
 * are picked per level from parallel arrays, and reaching levelCosts.Length counts as maxed.
 */
using UnityEngine;

public class UpgradeItem : StoreItem {

		public InventoryManager.UpgradeableType upgradableType;
		public float[] levelBoosts;
		public float defaultBoost;
		/// <summary>
		/// levelDescriptions and levelCurrency need at least as many entries as levelCosts, since
		/// all three are indexed by the same level.
		/// </summary>
		public int[] levelCosts;
		
		public InventoryManager.ComsumableType[] levelCurrency;

		public string[] levelDescriptions;
		public string maxUpgradeString;
		
		public StoreItem relatedStoreItem;
		
		
		void Awake()
		{
			isConsumable = false;
		}
		
		public int GetCurrentUpgradeLevel()
		{
			return InventoryManager.instance.GetItemCount(upgradableType);
		}
	
		public override string GetDescription()
		{
			int currLevel = GetCurrentUpgradeLevel();
			if (currLevel < levelCosts.Length)
				return levelDescriptions[currLevel];
			return maxUpgradeString;
		}
		
		public override int GetCurrentPrice(StoreManager storeManager)
		{ 
			storeManager.UpdateCloudPrices(this);
			int currLevel = GetCurrentUpgradeLevel();
			// Example: with levelCosts [100, 250, 500], level 1 costs 250; at level 3 the item is
			// maxed and costs 0.
			if (currLevel < levelCosts.Length)
				return levelCosts[currLevel];
			
			return 0;
		}
		
		
		
		public override InventoryManager.ComsumableType GetCurrencyUsed()
		{
			int currLevel = GetCurrentUpgradeLevel();
			if (currLevel < levelCosts.Length)
				return levelCurrency[currLevel];
				
			return InventoryManager.ComsumableType.Coins;
		}
		
		
		public bool IsMaxed()
		{
			int currLevel = GetCurrentUpgradeLevel();
			if (currLevel >= levelCosts.Length)
				return true;
			
			return false;
		}
}
