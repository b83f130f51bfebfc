/*
 * Sets up the main HUD when it starts. It fills the spins, coins and bucks labels from the
 * inventory, starts the starter-bundle timer, and signs the local user in. Leaderboards are set up
 * only when sign-in succeeds. ShowStore records where the store was opened from and activates the
 * popup. BuyFemaleAndPlay equips the Female streaker and starts a run, but only once she is owned.
 */
using UnityEngine;

public class GameHud : Singleton<GameHud>
{
	public bool inMainMenu = true;
	public bool startGame;

	public UILabel spinsLabel;
	public UILabel coinsLabel;
	public UILabel bucksLabel;

	public GameObject storePopup;

	void Start()
	{
		UpdateBadgeCounts();
		StarterBundleTimeTracker.Initialize();
		Social.localUser.Authenticate(success => {
			if (success)
			{
				LeaderboardManager.instance.InitLeaderboard();
			}
		});
	}

	public void UpdateBadgeCounts()
	{
		spinsLabel.text = InventoryManager.instance.GetItemCount(InventoryManager.ComsumableType.Spins).ToString();
		coinsLabel.text = InventoryManager.instance.GetItemCount(InventoryManager.ComsumableType.Coins).ToString();
		bucksLabel.text = InventoryManager.instance.GetItemCount(InventoryManager.ComsumableType.Bucks).ToString();
	}

	public void ShowStore(string origin, bool fromGame)
	{
		StorePopupManager.origin = origin;
		storePopup.active = true;
	}

	/// <summary>
	/// Buys the female streaker unless owned, equips her and starts a game.
	/// </summary>
	public void BuyFemaleAndPlay()
	{
		StreakerItem female = (StreakerItem)StoreManager.instance.GetProduct("Female");
		if (!StoreManager.instance.isOwned(female))
		{
			InAppPurchaseManager.instance.StartPurchase(female, delegate () {
				StoreManager.instance.purchaseItem(female, InventoryManager.PurchaseType.RealCash);
			}, delegate () {
			});
		}
		// Checked again after StartPurchase because she counts as owned only if the purchase
		// callback has already run by this point. Otherwise the method returns without equipping
		// her or starting a game.
		if (!StoreManager.instance.isOwned(female))
		{
			return;
		}
		StoreManager.instance.equipItem(female);
		PlayerController.GetInstance.LoadStreakerVO();
		inMainMenu = false;
		startGame = true;
		PlayerController.GetInstance.Running(true);
	}
}
