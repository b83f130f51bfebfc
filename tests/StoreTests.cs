/*
 * Drives the store and inventory with the same text messages the native layer delivers, then
 * checks counts, HUD labels, keychain values and console log text. Every test starts with
 * LoadScene from SceneTest, so every later read comes from a freshly loaded scene. Say feeds
 * messages through FLIPCallbacks in order. N and P read inventory counts and store products. Log
 * captures what the code under test writes to Console while an action runs. The later tests build
 * components by hand on new GameObjects to check item pricing, list rows and sale icons directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using C = InventoryManager.ComsumableType;

public class StoreTests : SceneTest
{
	/// <summary>
	/// Delivers each action in the given order, so a later message sees the effects of earlier
	/// ones.
	/// </summary>
	static void Say(params string[] actions)
	{
		foreach (string a in actions)
			FLIPCallbacks.DeliverMessageAction(a);
	}

	static int N(C type)
	{
		return InventoryManager.instance.GetItemCount(type);
	}

	static StoreItem P(string key)
	{
		return StoreManager.instance.GetProduct(key);
	}

	/// <summary>
	/// Console.Out is swapped for a StringWriter around the action and restored in finally, so an
	/// exception inside the action still leaves console output working for later tests.
	/// </summary>
	static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}

	[Fact]
	public void CurrencyMessagesAddTheAmountAndRefreshTheBadges()
	{
		LoadScene();

		GameHud hud = GameHud.GetInstance;

		// Each label is checked right after its message, showing that the HUD refreshes for each
		// message and not only once at the end.
		Say("spins:3");
		Assert.Equal("3", hud.spinsLabel.text);
		Say("gems:50");
		Assert.Equal("50", hud.coinsLabel.text);
		Say("bucks:7", "resurrects:2");
		Assert.Equal("7", hud.bucksLabel.text);
		Assert.Equal(2, N(C.Resurrects));
		Assert.Equal(true, FLIPUnityBinding.lastOutcome);
	}

	[Fact]
	public void MountMessageAddsToTheMountCount()
	{
		LoadScene();

		// The number after the comma is the amount, and the count is stored in KeychainPrefs under
		// the mount's name.
		Say("mount:Mower,2");

		Assert.Equal(2, KeychainPrefs.GetInt("Mower"));
	}

	[Fact]
	public void InappMessagesBuyTheProductAndLogTheOrigin()
	{
		LoadScene();

		string log = Log(() => Say("inapp:coins_small"));
		Assert.Equal(1000, N(C.Coins));
		Assert.Equal(true, FLIPUnityBinding.lastOutcome);
		// The trailing comma anchors the match to the end of the origin field in the logged line.
		Assert.Contains("productID: coins_small, origin: Pull Messaging,", log);

		// The notrack variant still buys coins_small, taking the count from 1000 to 2000.
		log += Log(() => Say("inapp_notrack:coins_small"));
		Assert.Equal(2000, N(C.Coins));
		// Splitting counts the occurrences of "outcome:" across both captured logs: two
		// occurrences split the text into three pieces, and 3 - 1 = 2.
		Assert.Equal(2, log.Split("outcome:").Length - 1);
	}

	[Fact]
	public void BundleMessagesCompleteTheBundle()
	{
		LoadScene();

		Say("bundle:StarterBundle");
		Assert.Equal(true, FLIPUnityBinding.lastOutcome);
		Say("bundle_notrack:StarterBundle");

		// The totals are read after both deliveries, so they cover the tracked and the notrack
		// bundle together.
		Assert.Equal(10000, N(C.Coins));
		Assert.Equal(40, N(C.Bucks));
		Assert.Equal(6, KeychainPrefs.GetInt("Mower"));
	}

	[Fact]
	public void StoreMessageShowsTheStorePopup()
	{
		LoadScene();
		// Origin is cleared first, so the assertion proves that the store message itself set it.
		StorePopupManager.origin = null;

		Say("store");

		Assert.True(GameHud.GetInstance.storePopup.active);
		Assert.Equal("Pull Message", StorePopupManager.origin);
	}

	[Fact]
	public void FemaleMessageBuysEquipsAndStartsAGame()
	{
		LoadScene();
		// The product is fetched before the message, so the same instance can be checked for
		// ownership and equipped state afterward.
		StoreItem female = P("Female");

		Say("female");

		GameHud hud = GameHud.GetInstance;
		Assert.True(StoreManager.instance.isOwned(female));
		Assert.True(female.isEquipped());
		VacuumManager vacuum = (VacuumManager)UnityEngine.Object.FindObjectOfType(typeof(VacuumManager));
		// Equipping the item is expected to replace the vacuum's grab voice list with the single
		// female clip path.
		Assert.Equal(new[] { "Sounds/VO/Player/Female/VacuumGrab/VacuumGrab01" }, vacuum.grabVO);
		Assert.False(hud.inMainMenu);
		Assert.True(hud.startGame);
		Assert.True(PlayerController.GetInstance.gameObject.animation.IsPlaying("run"));

		// A second female message, for an item that is already owned, must not log a currency
		// purchase.
		Assert.DoesNotContain("Currency Purchase", Log(() => Say("female")));
	}

	[Fact]
	public void OfferMessagesShowTheOfferwallAndTheVideo()
	{
		LoadScene();

		Say("tapjoy");
		Assert.Equal("offerwall", OfferwallManager.Instance.shown);
		Say("adcolony");
		Assert.Equal("video", OfferwallManager.Instance.shown);
	}

	[Fact]
	public void ClearMessageWipesTheKeychainAndReportsProgress()
	{
		LoadScene();
		// A single hand-made achievement replaces the scene's list, so the progress reported for
		// its code can be checked after the wipe.
		Achievement a = new GameObject("a").AddComponent<Achievement>();
		a.code = "run10";
		AchievementsManager.instance.achievements = new[] { a };
		// Stored progress of 50 means a reported 0 can only come from the clear message.
		KeychainPrefs.SetFloat("run10", 50);
		Say("gems:50", "bucks:5", "spins:1", "resurrects:1", "mount:Mower,2");

		Say("clear");

		// All four consumable counts and the mount count must be back to zero.
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { N(C.Coins), N(C.Bucks), N(C.Spins), N(C.Resurrects), KeychainPrefs.GetInt("Mower") });
		Assert.Equal(0, Social.reportedProgress["run10"]);
	}

	[Fact]
	public void PlayHavenRewardAddsCoinsAndVgpBuysTheProduct()
	{
		LoadScene();
		// Resetting lastResult makes the final check reflect only this VGP request.
		PHManager.GetInstance.lastResult = null;

		PHManager.GrantReward("gems", 25);
		Assert.Equal(25, N(C.Coins));
		// The reward added 25 coins and coins_small adds 1000, so the count becomes 1025.
		PHManager.RequestVGP("coins_small");

		Assert.Equal(1025, N(C.Coins));
		Assert.Equal(PHManager.VGPResult.Success, PHManager.GetInstance.lastResult);
	}

	[Fact]
	public void UnknownProductsAndNonNumberAmountsGrantNothing()
	{
		LoadScene();

		// Covers non-numeric, empty and fractional amounts, a non-numeric mount count, and unknown
		// product and bundle keys; none may change any count.
		Say("gems:lots", "spins:", "bucks:x", "resurrects:1.5", "mount:Mower,two", "inapp:nope", "inapp_notrack:nope", "bundle:Nope");
		PHManager.RequestVGP("nope");

		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { N(C.Coins), N(C.Bucks), N(C.Spins), N(C.Resurrects), KeychainPrefs.GetInt("Mower") });
		// The label still reads 0, so rejected messages leave the HUD as it was loaded.
		Assert.Equal("0", GameHud.GetInstance.coinsLabel.text);
		Assert.Equal(PHManager.VGPResult.ProductNotFound, PHManager.GetInstance.lastResult);
	}

	[Fact]
	public void StoreItemRules()
	{
		LoadScene();
		StoreManager store = StoreManager.instance;
		StoreItem mower = P("Mower"), male = P("Male"), female = P("Female");

		// Mower costs 400, and IsBuyable with a balance is true at 400 or more, so the limit sits
		// exactly at the price.
		Assert.Equal(400, mower.GetCurrentPrice(store));
		Assert.True(mower.IsBuyable());
		Assert.True(mower.IsBuyable(500));
		Assert.True(mower.IsBuyable(400));
		Assert.False(mower.IsBuyable(300));
		Assert.False(P("BucksPack").IsBuyable());

		// Male starts equipped, and Female cannot be equipped until it is bought.
		Assert.True(male.isEquippable() && male.isEquipped());
		Assert.False(female.isEquippable());
		Assert.True(female.IsBuyable());
		// After purchase Female becomes equippable and stops being buyable, but stays unequipped
		// until equipItem is called.
		store.purchaseItem(female, InventoryManager.PurchaseType.RealCash);
		Assert.True(female.isEquippable());
		Assert.False(female.IsBuyable() || female.isEquipped());
		// Equipping Female unequips Male, so only one of the two is equipped.
		store.equipItem((EquipableItem)female);
		Assert.True(female.isEquipped());
		Assert.False(male.isEquipped());

		StoreItem[] items = { female, P("CoinPack"), mower, male };
		// Array.Sort uses StoreItem's own comparison, which must yield this order whatever the
		// input order.
		Array.Sort(items);
		Assert.Equal(new[] { "CoinPack", "Mower", "Male", "Female" }, items.Select(i => i.productKey));
	}

	[Fact]
	public void UpgradeItemPriceCurrencyAndDescriptionFollowTheLevel()
	{
		LoadScene();
		UpgradeItem pogo = (UpgradeItem)P("PogoUpgrade");
		// Price, currency, description and maxed flag are read as one array, so each level is
		// checked in a single assertion.
		Func<object[]> state = () => new object[] { pogo.GetCurrentPrice(StoreManager.instance), pogo.GetCurrencyUsed(), pogo.GetDescription(), pogo.IsMaxed() };

		Assert.Equal(new object[] { 1000, C.Coins, "Power-ups last 20% longer", false }, state());
		Assert.True(pogo.IsBuyable(1000));
		// Two purchases reach the level priced at 10 bucks with a 40% description.
		for (int i = 0; i < 2; i++)
			StoreManager.instance.purchaseItem(pogo, InventoryManager.PurchaseType.RealCash);
		Assert.Equal(new object[] { 10, C.Bucks, "Power-ups last 40% longer", false }, state());
		// A third purchase reaches the top level: price 0, coins as currency, "Fully upgraded",
		// maxed, and no longer buyable.
		StoreManager.instance.purchaseItem(pogo, InventoryManager.PurchaseType.RealCash);
		Assert.Equal(new object[] { 0, C.Coins, "Fully upgraded", true }, state());
		Assert.False(pogo.IsBuyable());
	}

	[Fact]
	public void GameModeItemTakesTheFetchedValuesOfItsMode()
	{
		LoadScene();
		Func<GameModeItem.GameMode, float[]> values = mode =>
		{
			GameModeItem m = new GameObject("m").AddComponent<GameModeItem>();
			m.myGameMode = mode;
			// Each field named in FetchPrices.GameModeDetails is set on the item by reflection to
			// 7, converted to that field's type, so GameModeItem must have a field with the same
			// name.
			foreach (var f in typeof(FetchPrices.GameModeDetails).GetFields())
				typeof(GameModeItem).GetField(f.Name).SetValue(m, Convert.ChangeType(7, f.FieldType));
			return new float[] { m.GetStartDistance(), m.GetMultiplier(), m.GetStartSpeed(), m.GetSpeedIncrease(), m.GetSpeedMax(),
				m.GetStumbleReduction(), m.GetStumbleRecovery(), m.GetYardMin(), m.GetYardMax(), m.GetRoofMin(), m.GetRoofMax(),
				m.GetCarMin(), m.GetCarMax(), m.GetTrenchMin(), m.GetTrenchMax() };
		};

		// In Hard mode the getters ignore the 7s and return fixed numbers; in Normal every getter
		// returns the 7 set above.
		Assert.Equal(new[] { 500, 2, 12, 0.2f, 24, 0.5f, 3, 2, 4, 1, 3, 1, 2, 0, 1 }, values(GameModeItem.GameMode.Hard));
		Assert.All(values(GameModeItem.GameMode.Normal), v => Assert.Equal(7, v));
	}

	[Fact]
	public void SaleIconShowsOnlyForASectionOnSale()
	{
		LoadScene();
		Func<string, bool> shown = section =>
		{
			GameObject go = new GameObject("s");
			// The object is inactive while SaleIcon is added and its section is set, so
			// reactivation runs the icon's logic with the section already known; the result is
			// whether the object stayed active.
			go.active = false;
			go.AddComponent<SaleIcon>().saleSectionName = section;
			go.active = true;
			return go.active;
		};

		// In the loaded scene Mounts is on sale and Currency is not.
		Assert.True(shown("Mounts"));
		Assert.False(shown("Currency"));
	}

	[Fact]
	public void ListRowsFillTheirLabels()
	{
		LoadScene();
		AchievementListItem row = new GameObject("r").AddComponent<AchievementListItem>();
		row.achievementName = new GameObject("n").AddComponent<UILabel>();
		row.achievementDesc = new GameObject("d").AddComponent<UILabel>();
		row.lockedBG = new GameObject("l");
		row.unlockedBG = new GameObject("u");
		row.achievementIconToggle = new GameObject("i").AddComponent<UISprite>();
		Achievement a = new GameObject("a").AddComponent<Achievement>();
		a.achievementName = "Run";
		a.code = "run10";
		a.oldDesc = "Ran";
		a.newDesc = "Run 10";
		// Progress 99 is below completion, so the row shows grey text, the new description and the
		// locked sprite; at 100 it switches to white text, the old description and the unlocked
		// sprite.
		KeychainPrefs.SetFloat("run10", 99);
		row.SetAchievement(a);
		Assert.Equal(new[] { "[808080]Run", "[808080]Run 10", AchievementListItem.LOCKED_SPRITE }, new[] { row.achievementName.text, row.achievementDesc.text, row.achievementIconToggle.spriteName });
		Assert.True(row.lockedBG.active && !row.unlockedBG.active);
		KeychainPrefs.SetFloat("run10", 100);
		row.SetAchievement(a);
		Assert.Equal(new[] { "[FFFFFF]Run", "[FFFFFF]Ran", AchievementListItem.UNLOCKED_SPRITE }, new[] { row.achievementName.text, row.achievementDesc.text, row.achievementIconToggle.spriteName });
		Assert.True(row.unlockedBG.active && !row.lockedBG.active);

		CollectionListItem item = new GameObject("c").AddComponent<CollectionListItem>();
		item.gameObject.AddComponent<UIDragPanelContents>();
		item.icon = new GameObject("t").AddComponent<UITexture>();
		item.caption = new GameObject("p").AddComponent<UILabel>();
		Collectable gnome = new GameObject("Gnome").AddComponent<Collectable>();
		gnome.collectionTexture = new Texture();
		gnome.inactiveCollectionTexture = new Texture();
		gnome.caption = "Garden gnome";
		UIDraggablePanel panel = new GameObject("d").AddComponent<UIDraggablePanel>();
		// With no Gnome key the collectable is uncollected, so the row shows the inactive texture
		// with ??? as its caption and also wires the panel into its drag component.
		item.UpdateWithCollectable(gnome, panel);
		Assert.Same(gnome.inactiveCollectionTexture, item.icon.mainTexture);
		Assert.Equal("???", item.caption.text);
		Assert.Same(panel, item.GetComponent<UIDragPanelContents>().draggablePanel);
		// Setting the key named after the collectable's GameObject to 1 marks it as collected.
		KeychainPrefs.SetInt("Gnome", 1);
		item.UpdateWithCollectable(gnome, panel);
		Assert.Same(gnome.collectionTexture, item.icon.mainTexture);
		Assert.Equal("Garden gnome", item.caption.text);

		StoreListItem s = new GameObject("s").AddComponent<StoreListItem>();
		s.itemName = new GameObject("n").AddComponent<UILabel>();
		s.itemDesc = new GameObject("d").AddComponent<UILabel>();
		// Only the name and description labels are assigned, and SetStoreItem fills them from the
		// Mower product.
		s.SetStoreItem(P("Mower"));
		Assert.Equal(new[] { "Lawn Mower", "Mow down everything in your way" }, new[] { s.itemName.text, s.itemDesc.text });
	}
}
