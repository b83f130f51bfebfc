/*
 * Receives action strings from native message callbacks, plus reward and purchase callbacks from
 * PHManager, and routes each by name to a handler. The handlers grant consumables, start in-app
 * purchases of items or bundles, open the store or offerwall screens, or clear stored data. An
 * action has the form "operation:param". Actions other than "inapp" and "bundle" have their
 * outcome reported as true at once. Those two report only when the purchase succeeds or is
 * cancelled. One instance is kept across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FLIPAppActionHandler keeps track of most native callbacks that originate
/// from within the Obvazo framework.
/// </summary>
public class FLIPAppActionHandler : MonoBehaviour
{
	/// <summary>
	/// Maps action names to handlers; the handler argument is the text after the colon, or null.
	/// </summary>
	private Dictionary<string, HandleActionDelegate> handlers;
	private delegate void HandleActionDelegate(string val);

	private static List<string> handlersThatReportActionResult = new List<string>
	{
		"inapp",
		"bundle"
	};

	private static FLIPAppActionHandler s_Instance;

	private void Awake()
	{
		// The first instance survives scene loads, and any duplicate destroys its GameObject.
		if (s_Instance != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			s_Instance = this;
		}
	}

	private void Start()
	{
		// Each subscription here is undone in OnDestroy.
		FLIPCallbacks.MessageAction += MessageAction;
		
		PHManager.RewardHandler += HandlePHReward;
		PHManager.VGPHandler += HandlePHVGP;
		
		// Dictionary.Add throws on a repeated key, so every name below must be distinct.
		handlers = new Dictionary<string, HandleActionDelegate>();
		handlers.Add("spins", HandleSpins);
		handlers.Add("gems", HandleGems);
		handlers.Add("bucks", HandleBucks);
		handlers.Add("resurrects", HandleResurrects);
		handlers.Add("mount", HandleMount);
		handlers.Add("inapp", HandleInapp);
		handlers.Add("inapp_notrack", HandleInappNotrack);
		handlers.Add("store", HandleStore);
		handlers.Add("clear", HandleClear);
		handlers.Add("bundle", HandleInappBundle);
		handlers.Add("bundle_notrack", HandleInappBundleNotrack);
		handlers.Add("tapjoy", HandleTapjoy);
		handlers.Add("adcolony", HandleAdColony);
		handlers.Add("female", HandleFemale);
	}

	private void OnDestroy()
	{
		FLIPCallbacks.MessageAction -= MessageAction;
		
		PHManager.RewardHandler -= HandlePHReward;
		PHManager.VGPHandler -= HandlePHVGP;
	}

	private void MessageAction(string action)
	{
		if (string.IsNullOrEmpty(action))
		{
			return;
		}

		// In case there is an operation argument, split this string
		string operation = null;
		string operationParam = null;
		// Only the first colon splits: "gems:50" gives "gems" and "50", "mount:a,2" gives "mount"
		// and "a,2", and both "store" and "store:" leave the parameter null.
		int splitIndex = action.IndexOf(':');
		if (splitIndex < 0)
		{
			operation = action;
		}
		else
		{
			operation = action.Substring(0, splitIndex);
			if (splitIndex < action.Length - 1)
				operationParam = action.Substring(splitIndex + 1);
		}

		// This runs before lookup, so unknown operations and the "_notrack" variants are also
		// reported as successful.
		if (!handlersThatReportActionResult.Contains(operation))
			FLIPUnityBinding.ReportMessageActionOutcome(true);
		
		HandleActionDelegate handler;
		// Names with no handler are ignored.
		if (handlers.TryGetValue(operation, out handler))
			handler.Invoke(operationParam);
	}
	
	private void HandlePHReward(string name, int quantity){
		// Reuses the action table with the reward name as key, so ("gems", 25) calls
		// HandleGems("25").
		HandleActionDelegate handler;
		if (handlers.TryGetValue(name, out handler))
			handler.Invoke(quantity.ToString());
	}
	
	private void HandlePHVGP(string productIdentifier){
		// Reports Success after a completed purchase, UserCancelled on cancel, and ProductNotFound
		// when the identifier matches no product.
		StoreItem item = StoreManager.instance.GetInAppProduct(productIdentifier);
		if (item != null) {
			InAppPurchaseManager.instance.StartPurchase(item, delegate () {
				StoreManager.instance.purchaseItem(item, InventoryManager.PurchaseType.RealCash);
				PHManager.GetInstance.ReportVGPResult(PHManager.VGPResult.Success);
			}, delegate () {
				PHManager.GetInstance.ReportVGPResult(PHManager.VGPResult.UserCancelled);
			}, "Play Haven VGP");
		}else{
			PHManager.GetInstance.ReportVGPResult(PHManager.VGPResult.ProductNotFound);
		}
	}

	private void HandleSpins(string val)
	{
		// If the text does not parse, for example null or "abc", nothing is granted, but badge
		// counts still refresh when a HUD exists.
		int amount = 0;
		if(int.TryParse(val, out amount)) {
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Spins, amount, InventoryManager.TransactionType.Earned);
		}
		
		if (GameHud.GetInstance) {
			GameHud.GetInstance.UpdateBadgeCounts();
		}
	}

	private void HandleGems(string val)
	{
		int amount = 0;
		if(int.TryParse(val, out amount)) {
			// The "gems" action credits the Coins consumable.
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, amount, InventoryManager.TransactionType.Earned);
		}
		
		if (GameHud.GetInstance) {
			GameHud.GetInstance.UpdateBadgeCounts();
		}
	}

	private void HandleBucks(string val)
	{
		int amount = 0;
		if(int.TryParse(val, out amount)) {
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Bucks, amount, InventoryManager.TransactionType.Earned);
		}
		
		if (GameHud.GetInstance) {
			GameHud.GetInstance.UpdateBadgeCounts();
		}
	}

	private void HandleResurrects(string val)
	{
		int amount = 0;
		if(int.TryParse(val, out amount)) {
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Resurrects, amount, InventoryManager.TransactionType.Earned);
		}
	}

	private void HandleMount(string val)
	{
		int amount = 0;
		// Expects "name,count": "x,3" adds 3 of the item named "x" through the name-based
		// AddItemCount overload.
		string[] stringArray = val.Split(',');
		if(int.TryParse(stringArray[1], out amount)) {
			InventoryManager.instance.AddItemCount(stringArray[0], amount, false);
		}
	}

	private void HandleInapp(string productIdentifier)
	{
		StoreItem item = StoreManager.instance.GetInAppProduct(productIdentifier);
		if (item != null) {
			// The outcome is reported here only, because "inapp" is in
			// handlersThatReportActionResult.
			InAppPurchaseManager.instance.StartPurchase(item, delegate () {
				StoreManager.instance.purchaseItem(item, InventoryManager.PurchaseType.RealCash);

				FLIPUnityBinding.ReportMessageActionOutcome(true);
			}, delegate () {
				FLIPUnityBinding.ReportMessageActionOutcome(false);
			}, "Pull Messaging");
		}
	}

	private void HandleInappNotrack(string productIdentifier)
	{
		StoreItem item = StoreManager.instance.GetInAppProduct(productIdentifier);
		if (item != null) {
			// The outcome was already reported as true by MessageAction, so both callbacks report
			// nothing.
			InAppPurchaseManager.instance.StartPurchase(item, delegate () {
				StoreManager.instance.purchaseItem(item, InventoryManager.PurchaseType.RealCash);
			}, delegate () {

			}, "Pull Messaging");
		}
	}
	
	private void HandleInappBundle(string productIdentifier){
		ProductBundle bundle = StoreManager.instance.GetBundleForKey(productIdentifier);
		if (bundle != null) {
			// Same as HandleInapp, but for a bundle found by key, which grants its contents
			// through CompletePurchase.
			InAppPurchaseManager.instance.StartPurchase(bundle, delegate () {
				bundle.CompletePurchase();
				FLIPUnityBinding.ReportMessageActionOutcome(true);
			}, delegate () {
				FLIPUnityBinding.ReportMessageActionOutcome(false);
			}, "Pull Messaging Bundle");
		}
	}
	
	private void HandleInappBundleNotrack(string productIdentifier){
		ProductBundle bundle = StoreManager.instance.GetBundleForKey(productIdentifier);
		if (bundle != null) {
			InAppPurchaseManager.instance.StartPurchase(bundle, delegate () {
				bundle.CompletePurchase();
			}, delegate () {
				
			}, "Pull Messaging Bundle");
		}
	}

	private void HandleStore(string nothing)
	{
		// Ignored when no HUD instance exists, like the currency handlers.
		if (GameHud.GetInstance == null)
			return;
		GameHud.GetInstance.ShowStore("Pull Message", false);
	}
	
	private void HandleFemale(string nothing)
	{
		if (GameHud.GetInstance == null)
			return;
		GameHud.GetInstance.BuyFemaleAndPlay();
	}
	
	private void HandleTapjoy(string nothing)
	{
		if (OfferwallManager.Instance == null)
			return;
		
		OfferwallManager.Instance.ShowOfferwall();
	}
	
	private void HandleAdColony(string nothing)
	{
		if (OfferwallManager.Instance == null)
			return;
		
		OfferwallManager.Instance.ShowVideo();
	}

	private void HandleClear(string nothing)
	{
		// Clears analytics app data and every keychain pref, then recomputes achievement progress
		// from the cleared state.
		FLIPAnalyticsBinding.ClearApp();
		KeychainPrefs.DeleteAll();
		AchievementsManager.instance.UpdateAchievementProgress();
		
		const char splitChar = '~';
		if (nothing == null)
			nothing = string.Empty;
		string[] texts = nothing.Split(splitChar);
	}

} // FLIPAppActionHandler class
