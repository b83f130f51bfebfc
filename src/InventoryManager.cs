using UnityEngine;

/// <summary>
/// Counts live in KeychainPrefs under the type's name or the item's productKey; an upgrade's count
/// is its level.
/// </summary>
public class InventoryManager : MonoBehaviour
{
	public enum ComsumableType
	{
		Coins,
		Bucks,
		Spins,
		Resurrects
	}

	public enum TransactionType
	{
		Earned,
		IAP
	}

	public enum PurchaseType
	{
		RealCash
	}

	/// <summary>
	/// The FLIP currency indexes.
	/// </summary>
	public enum CurrencyType
	{
		Coins,
		Bucks
	}

	public enum UpgradeableType
	{
		CoinVacuum,
		PogoUpgrade
	}

	public static InventoryManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Earned coins and bucks also count towards the totals the purchase log reports.
	/// </summary>
	public void AddItemCount(ComsumableType type, int amount, TransactionType transaction)
	{
		AddItemCount(type.ToString(), amount, false);
		if (transaction == TransactionType.Earned && type == ComsumableType.Coins)
		{
			KeychainPrefs.SetFloat("totalCollected", KeychainPrefs.GetFloat("totalCollected") + amount);
		}
		else if (transaction == TransactionType.Earned && type == ComsumableType.Bucks)
		{
			KeychainPrefs.SetInt("totalBucksCollected", KeychainPrefs.GetInt("totalBucksCollected") + amount);
		}
	}

	public void AddItemCount(string productKey, int amount, bool earned)
	{
		KeychainPrefs.SetInt(productKey, KeychainPrefs.GetInt(productKey) + amount);
	}

	public int GetItemCount(ComsumableType type)
	{
		return KeychainPrefs.GetInt(type.ToString());
	}

	public int GetItemCount(UpgradeableType type)
	{
		return KeychainPrefs.GetInt(type.ToString());
	}

	/// <summary>
	/// The boost of the upgrade's current level, 0 before the first.
	/// </summary>
	public float GetUpgradeValue(UpgradeableType type)
	{
		int level = GetItemCount(type);
		if (level == 0)
		{
			return 0;
		}
		UpgradeItem upgrade = (UpgradeItem)StoreManager.instance.GetProduct(type.ToString());
		return upgrade.levelBoosts[level - 1];
	}
}
