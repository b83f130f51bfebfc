using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Downloads the store's prices and the game modes' values from the server at start; they
/// override the values the items carry.
/// </summary>
public class FetchPrices : MonoBehaviour
{
	public class ProductPrice
	{
		public int price;
		public int salePrice;
		public bool isOnSale;
		public bool isVisible;
	}

	public class GameModeDetails
	{
		public int startDistance;
		public float multiplier;
		public float startSpeed;
		public float speedIncrease;
		public float speedMax;
		public float stumbleReduction;
		public float stumbleRecovery;
		public int yardMin;
		public int yardMax;
		public int roofMin;
		public int roofMax;
		public int carMin;
		public int carMax;
		public int trenchMin;
		public int trenchMax;
	}

	class PriceList
	{
		public Dictionary<string, ProductPrice> prices;
		public Dictionary<GameModeItem.GameMode, GameModeDetails> gameModes;
	}

	public string pricesURL;

	/// <summary>
	/// Empty until fetched.
	/// </summary>
	public static Dictionary<GameModeItem.GameMode, GameModeDetails> gameModeDetails = new Dictionary<GameModeItem.GameMode, GameModeDetails>();

	/// <summary>
	/// By productKey; null until fetched.
	/// </summary>
	public static Dictionary<string, ProductPrice> GetProdNameToPrice { get; private set; }

	IEnumerator Start()
	{
		WWW www = new WWW(pricesURL);
		yield return www;
		if (www.error != null)
		{
			UtilScript.Log("Prices download failed: " + www.error);
			yield break;
		}
		PriceList list = JsonSerializer.Deserialize<PriceList>(www.text, new JsonSerializerOptions { IncludeFields = true });
		gameModeDetails = list.gameModes;
		GetProdNameToPrice = list.prices;
	}

	/// <summary>
	/// Some product of that store section is on sale in the fetched prices.
	/// </summary>
	public static bool SectionHasSale(string section)
	{
		return GetProdNameToPrice != null && Resources.LoadAll("Products", typeof(StoreItem)).Cast<StoreItem>()
			.Any(item => item.subCategory == section && GetProdNameToPrice.ContainsKey(item.productKey) && GetProdNameToPrice[item.productKey].isOnSale);
	}
}
