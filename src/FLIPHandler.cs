using System;
using UnityEngine;

/// <summary>
/// This class simplifies event reporting.
/// </summary>
public class FLIPHandler : MonoBehaviour
{
	private const string TRIED_RESTORING_PURCHASES = "FLIPHandlerTriedRestoring";
	private const string REGISTERED_LAUNCH_KEY = "FLIPHandlerRegisteredLaunch";
	private const string LOCAL_NOTIFICATIONS_SET_KEY = "FLIPHandlerSetLocalNotifications";

	// Work-around for static callbacks not in original Obvazo MessageHandler script
	private static FLIPHandler s_Instance = null;

	/// <summary>
	/// Destroys its own GameObject immediately, so Start never runs and s_Instance stays null; the
	/// report methods below then return at their first check.
	/// </summary>
	private void Awake()
	{
		// Wireless currencies are obvazo-specific... will not work for certain projects
		FLIPAppSettings.Instance.CurrencyCount = 2;

		// Destroy extra Obvazo Components
		UnityEngine.Object.Destroy(gameObject);
	}

	private void Start()
	{

	}

	private void OnDestroy()
	{
	}

	private void OnApplicationPause(bool paused)
	{
	}

	private void CheckABTag()
	{
		// Get the StreakerTrainer app ID
		var trainerAppId = string.Empty;
		// trainerAppId is always empty here, so this branch does not set the tag.
		if (trainerAppId == "com.brinerex.StreakerTrainer")
		{
			// This is the StreakerTrainer app, ABTag has a separate meaning there
			GameConstants.AB_TAG = "trainer";
		}

		// In the trainer build all keychain prefs are wiped, which also resets the starter bundle
		// install date.
		if (GameConstants.IS_TRAINER())
		{
			// Never use persistant time within the Trainer app
			KeychainPrefs.DeleteAll();
		}
		else if (FLIPUnityBinding.InABTest())
		{
			GameConstants.AB_TAG = FLIPUnityBinding.GetABTag();
		}
	}

	static public void SetUserToggledLocalNotifications()
	{
		// Written only once; later toggles leave the stored value as it is.
		if (!KeychainPrefs.HasKey(LOCAL_NOTIFICATIONS_SET_KEY))
		{
			KeychainPrefs.SetInt(LOCAL_NOTIFICATIONS_SET_KEY, 1);
		}
	}

	static public void ReportVirtualItemPurchase(string itemName, FLIPCurrencyValues price)
	{
		// Shortcut if handler was not instantiated
		if (s_Instance == null)
			return;

		// Increase itemsPurchased fact for Obvazo framework
		FLIPAnalyticsBinding.ItemPurchased();

		// Report virtual purchase
		FLIPAnalyticsBinding.ReportVirtualPurchase(itemName, price);
	}

	static public void ReportIOSInappPurchase(string productIdentifier, string base64Receipt, FLIPCurrencyValues currencyValues)
	{
		// Shortcut if handler was not instantiated
		if (s_Instance == null)
			return;

		// Build currency values if they were not given
		if (currencyValues == null)
			currencyValues = new FLIPCurrencyValues();
	}

	static public void ReportAmazonInappPurchase(string productIdentifier, string base64Receipt, FLIPCurrencyValues currencyValues, string user, string productValue, bool isSandboxed)
	{
		// Shortcut if handler was not instantiated
		if (s_Instance == null)
			return;

		// Build currency values if they were not given
		if (currencyValues == null)
			currencyValues = new FLIPCurrencyValues();
	}

	static public void ReportGoogleInappPurchase(string productIdentifier, string signedData, string signature, FLIPCurrencyValues currencyValues, string productValue, bool isSandboxed)
	{
		// Shortcut if handler was not instantiated
		if (s_Instance == null)
			return;

		// Build currency values if they were not given
		if (currencyValues == null)
			currencyValues = new FLIPCurrencyValues();
	}
} // FLIPHandler class
