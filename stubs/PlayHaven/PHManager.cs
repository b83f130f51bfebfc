// Stand-in for the PlayHaven ad service's bridge. The ad service is the host here: it grants a
// reward with GrantReward and asks for a virtual-goods purchase with RequestVGP.
using System;
using UnityEngine;

public class PHManager
{
	public enum VGPResult
	{
		Success,
		UserCancelled,
		ProductNotFound
	}

	private static readonly PHManager instance = new PHManager();

	public static event Action<string, int> RewardHandler;
	public static event Action<string> VGPHandler;

	/// <summary>The last result reported, null until one is.</summary>
	public VGPResult? lastResult;

	public static PHManager GetInstance
	{
		get { return instance; }
	}

	public void ReportVGPResult(VGPResult result)
	{
		Debug.Log("PlayHaven VGP result: " + result);
		lastResult = result;
	}

	/// <summary>Host side: the ad service grants a reward.</summary>
	public static void GrantReward(string name, int quantity)
	{
		if (RewardHandler != null)
			RewardHandler(name, quantity);
	}

	/// <summary>Host side: the ad service asks for a purchase of that product.</summary>
	public static void RequestVGP(string productIdentifier)
	{
		if (VGPHandler != null)
			VGPHandler(productIdentifier);
	}
}
