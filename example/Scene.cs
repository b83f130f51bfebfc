using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The game's scene, loaded the way the host (Unity) loads one: each object is made inactive, its
/// components added and the fields set that the scene sets, then they are all activated.
/// </summary>
public static class Scene
{
	private static readonly List<GameObject> loaded = new List<GameObject>();

	public static void Load()
	{
		GameHud hud = Add<GameHud>("GameHud");
		hud.spinsLabel = Add<UILabel>("SpinsBadge");
		hud.coinsLabel = Add<UILabel>("CoinsBadge");
		hud.bucksLabel = Add<UILabel>("BucksBadge");
		hud.storePopup = new GameObject("StorePopup");
		hud.storePopup.active = false;
		hud.storePopup.AddComponent<StorePopupManager>();

		Add<StoreManager>("StoreManager");
		Add<InventoryManager>("InventoryManager");
		Add<InAppPurchaseManager>("InAppPurchaseManager");
		Add<CollectionManager>("CollectionManager");
		Add<FLIPAppActionHandler>("FLIPAppActionHandler");
		Add<FLIPHandler>("FLIPHandler");
		Add<FetchSettings>("FetchSettings").settingsURL = ServerFile("settings.json");
		Add<FetchPrices>("FetchPrices").pricesURL = ServerFile("prices.json");
		Add<LeaderboardManager>("LeaderboardManager");
		Add<AchievementsManager>("AchievementsManager").achievements = new Achievement[0];
		Add<SoundManager>("SoundManager");
		Add<OfferwallManager>("OfferwallManager");

		Chaser chaser = Add<Chaser>("Chaser");
		chaser.gameObject.AddComponent<Renderer>();
		PlayerController player = Add<PlayerController>("Player");
		player.gameObject.AddComponent<Animation>();
		player.gameObject.AddComponent<Collider>();
		player.modelOffset = Add<Transform>("ModelOffset");
		player.modelOffset.parent = player.transform;
		player.spineBottom = Add<Transform>("SpineBottom");
		player.spineBottom.parent = player.transform;
		player.originalChaser = chaser;
		Add<TileGenerator>("TileGenerator").currentTile = Add<Tile>("Tile");
		Add<TilePool>("TilePool");

		CameraArm arm = Add<CameraArm>("CameraArm");
		arm.myCamera = Add<Camera>("Main Camera").transform;
		arm.myCamera.parent = arm.transform;
		arm.mainCamTransform = arm.myCamera;

		Add<VacuumManager>("VacuumManager");
		Add<MowerManager>("MowerManager");
		Add<PogoManager>("PogoManager");
		Add<SkateboardManager>("SkateboardManager");
		Add<TricycleManager>("TricycleManager");

		foreach (GameObject go in loaded)
			go.active = true;
		loaded.Clear();
	}

	/// <summary>A new inactive object holding the component (an object's own Transform for Transform).</summary>
	public static T Add<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.active = false;
		loaded.Add(go);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>The file:// address of a file of the game server's stand-in in stubs/server/.</summary>
	public static string ServerFile(string fileName, [CallerFilePath] string here = "")
	{
		return new Uri(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "stubs", "server", fileName))).AbsoluteUri;
	}
}
