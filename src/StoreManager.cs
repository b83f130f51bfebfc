using UnityEngine;
using System.Linq;

/// <summary>
/// Products and bundles are the prefabs in Resources/Products and Resources/ProductBundles.
/// </summary>
public class StoreManager : MonoBehaviour
{
	public enum EquipType
	{
		Streaker,
		Censor,
		Fun,
		GameMode
	}

	/// <summary>
	/// The store's tabs.
	/// </summary>
	public enum CategoryType
	{
		Currency,
		Upgrades,
		Mounts,
		Characters
	}

	public static StoreManager instance;

	private StoreItem[] products;
	private ProductBundle[] bundles;

	void Awake()
	{
		instance = this;
		products = Resources.LoadAll("Products", typeof(StoreItem)).Cast<StoreItem>().ToArray();
		bundles = Resources.LoadAll("ProductBundles", typeof(ProductBundle)).Cast<ProductBundle>().ToArray();
	}

	public StoreItem GetProduct(string productKey)
	{
		return products.FirstOrDefault(item => item.productKey == productKey);
	}

	/// <summary>
	/// The product or bundle sold under that store id, null when there is none.
	/// </summary>
	public StoreItem GetInAppProduct(string appleProductId)
	{
		return products.Concat(bundles).FirstOrDefault(item => item.appleProductId == appleProductId);
	}

	public ProductBundle GetBundleForKey(string productKey)
	{
		return bundles.FirstOrDefault(bundle => bundle.productKey == productKey);
	}

	/// <summary>
	/// Grants what was paid for.
	/// </summary>
	public void purchaseItem(StoreItem item, InventoryManager.PurchaseType purchaseType)
	{
		if (item is ProductBundle)
		{
			((ProductBundle)item).CompletePurchase();
		}
		else if (item is MountItem)
		{
			InventoryManager.instance.AddItemCount(item.productKey, ((MountItem)item).numberOfConsumables, false);
		}
		else if (item is ConsumableItem)
		{
			ConsumableItem consumable = (ConsumableItem)item;
			InventoryManager.instance.AddItemCount(consumable.consumableType, consumable.numberOfConsumables, InventoryManager.TransactionType.IAP);
		}
		else if (item is UpgradeItem)
		{
			InventoryManager.instance.AddItemCount(((UpgradeItem)item).upgradableType.ToString(), 1, false);
		}
		else if (item is EquipableItem)
		{
			KeychainPrefs.SetInt(item.productKey, 1);
		}
	}

	public bool isOwned(StoreItem item)
	{
		return KeychainPrefs.GetInt(item.productKey) == 1;
	}

	/// <summary>
	/// Takes the server's price, sale price and sale flag when it has the item.
	/// </summary>
	public void UpdateCloudPrices(StoreItem item)
	{
		if (FetchPrices.GetProdNameToPrice != null && FetchPrices.GetProdNameToPrice.ContainsKey(item.productKey))
		{
			FetchPrices.ProductPrice cloudPrice = FetchPrices.GetProdNameToPrice[item.productKey];
			item.regularPrice = cloudPrice.price;
			item.salePrice = cloudPrice.salePrice;
			item.isOnSale = cloudPrice.isOnSale;
		}
	}

	/// <summary>
	/// The item stored as equipped for the type, else that type's default.
	/// </summary>
	public EquipableItem GetEquippedItem(EquipType type)
	{
		string equippedKey = KeychainPrefs.GetString("Equipped" + type);
		EquipableItem[] equipables = products.OfType<EquipableItem>().Where(item => item.equipType() == type).ToArray();
		return equipables.FirstOrDefault(item => item.productKey == equippedKey) ?? equipables.FirstOrDefault(item => item.isDefault);
	}

	public bool isEquipped(StoreItem item)
	{
		EquipableItem equipable = item as EquipableItem;
		return equipable != null && GetEquippedItem(equipable.equipType()) == equipable;
	}

	public void equipItem(EquipableItem item)
	{
		KeychainPrefs.SetString("Equipped" + item.equipType(), item.productKey);
	}
}
