// Stand-in for the FLIP native framework (messages, analytics, app settings). The native layer is
// the host here: it delivers messages through FLIPCallbacks.DeliverMessageAction.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FLIPCallbacks
{
	public static event Action<string> MessageAction;

	/// <summary>Host side: the native layer delivers a message action, such as "gems:50".</summary>
	public static void DeliverMessageAction(string action)
	{
		if (MessageAction != null)
			MessageAction(action);
	}
}

public static class FLIPUnityBinding
{
	/// <summary>The last outcome reported, null until one is.</summary>
	public static bool? lastOutcome;

	public static void ReportMessageActionOutcome(bool success)
	{
		Debug.Log("FLIP message action outcome: " + success);
		lastOutcome = success;
	}

	public static bool InABTest()
	{
		return false;
	}

	public static string GetABTag()
	{
		return string.Empty;
	}
}

public static class FLIPAnalyticsBinding
{
	public static void ClearApp()
	{
		Debug.Log("FLIP analytics: app cleared");
	}

	public static void ItemPurchased()
	{
		Debug.Log("FLIP analytics: item purchased");
	}

	public static void ReportVirtualPurchase(string itemName, FLIPCurrencyValues price)
	{
		Debug.Log("FLIP analytics: virtual purchase of " + itemName);
	}
}

public class FLIPAppSettings
{
	public static readonly FLIPAppSettings Instance = new FLIPAppSettings();

	public int CurrencyCount;
}

/// <summary>An amount for each currency index.</summary>
public class FLIPCurrencyValues
{
	private readonly Dictionary<int, int> amounts = new Dictionary<int, int>();

	public FLIPCurrencyValues()
	{
	}

	public FLIPCurrencyValues(int currency, int amount)
	{
		SetAmount(currency, amount);
	}

	public void SetAmount(int currency, int amount)
	{
		amounts[currency] = amount;
	}
}
