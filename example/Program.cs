using System;
using UnityEngine;

/// <summary>
/// The start. Unity is the host that loads the game's scripts; this program does the host's part:
/// it loads the scene, runs frames until the server's settings and prices are in, delivers each
/// argument as a FLIP message action (as the native layer does), and prints the inventory's coins,
/// spins and bucks.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		bool settingsLoaded = false;
		FetchSettings.SettingsChangedEvent += () => settingsLoaded = true;
		Scene.Load();
		for (int frame = 0; frame < 300 && !(settingsLoaded && FetchPrices.GetProdNameToPrice != null); frame++)
			Engine.Step(1f / 30);

		foreach (string action in args)
			FLIPCallbacks.DeliverMessageAction(action);
		for (int frame = 0; frame < 5; frame++)
			Engine.Step(1f / 30);

		InventoryManager inventory = InventoryManager.instance;
		Console.WriteLine("coins " + inventory.GetItemCount(InventoryManager.ComsumableType.Coins)
			+ ", spins " + inventory.GetItemCount(InventoryManager.ComsumableType.Spins)
			+ ", bucks " + inventory.GetItemCount(InventoryManager.ComsumableType.Bucks));
	}
}
