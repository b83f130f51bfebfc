using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty keychain in a folder of its own and, where it loads the scene,
/// runs frames until the server's settings and prices are in.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		FLIPUnityBinding.lastOutcome = null;
	}

	protected static void LoadScene()
	{
		Scene.Load();
		Run(3);
	}

	protected static void Run(int frames, float seconds = 1f / 30)
	{
		for (int i = 0; i < frames; i++)
			Engine.Step(seconds);
	}
}
