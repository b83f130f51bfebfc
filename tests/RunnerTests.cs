/*
 * Loads the scene, steps it with SceneTest's Run, and checks the runner's camera arm, sky and fog,
 * depth-of-field cameras and power-ups. Power-up tests go through Touch, which builds a pickup and
 * fakes the player running into it. Tests that change KeychainPrefs or the Pogo choice run their
 * cases in one loaded scene, one after another.
 */
using UnityEngine;
using Xunit;
using T = PowerupManager.PowerupType;

public class RunnerTests : SceneTest
{
	/// <summary>
	/// Builds a pickup carrying an accessory with an animated model and a renderer. It then sends
	/// OnTriggerEnter with the player's collider, the way the pickup would be hit in play.
	/// </summary>
	static PowerupControl Touch(T type)
	{
		PowerupAccessory a = new GameObject("Accessory").AddComponent<PowerupAccessory>();
		// The accessory starts inactive so that the tests can see the power-up switch it on.
		a.gameObject.active = false;
		a.animatableObj = new GameObject("Model");
		a.animatableObj.AddComponent<Animation>();
		a.myRenderer = a.gameObject.AddComponent<Renderer>();
		PowerupControl p = new GameObject("Pickup").AddComponent<PowerupControl>();
		p.powerupType = type;
		p.powerUpAccessory1Instance = a;
		// SendMessage finds OnTriggerEnter on any component, whatever its visibility.
		p.gameObject.SendMessage("OnTriggerEnter", PlayerController.GetInstance.GetComponent<Collider>());
		return p;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Vector3 d = expected - actual;
		// Sums the absolute differences, so being 0.005 off on every axis gives 0.015 and fails.
		Assert.InRange(Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z), 0, 0.01f);
	}

	[Fact]
	public void ArmFollowsPlayer()
	{
		LoadScene();
		PlayerController.GetInstance.transform.position = new Vector3(3, 2, 7);
		Run(1);
		// One step is enough for the arm to reach the player's position.
		Near(new Vector3(3, 2, 7), CameraArm.instance.transform.position);
	}

	[Fact]
	public void MenuPutsCameraOnPlayer()
	{
		LoadScene();
		CameraArm arm = CameraArm.instance;
		Transform cam = arm.myCamera;
		cam.parent = arm.transform;
		cam.localPosition = Vector3.zero;
		Run(1);
		Assert.Same(PlayerController.GetInstance.transform, cam.parent);
		// Whatever local position it had before, the camera is moved under the player to a fixed
		// offset scaled by 1.8.
		Near(new Vector3(-1.794288f, 1.966823f, -1.63031f) * 1.8f, cam.localPosition);
		Near(new Vector3(15.08206f, 50.20574f, 0.7115202f), cam.localRotation.eulerAngles);
	}

	[Fact]
	public void CameraDropsOnSlideTilesAndRisesAfter()
	{
		LoadScene();
		GameHud.GetInstance.inMainMenu = false;
		GameHud.GetInstance.startGame = true;
		PlayerController p = PlayerController.GetInstance;
		Tile tile = TileGenerator.GetInstance.currentTile;
		Renderer chaser = Chaser.instance.GetComponent<Renderer>();
		CameraArm arm = CameraArm.instance;
		Transform cam = arm.myCamera;
		cam.parent = arm.transform;
		cam.localPosition = new Vector3(0, 3, -4);
		cam.localRotation = Quaternion.Euler(20, 0, 0);
		p.transform.position = new Vector3(0, 1, 0);
		// Both slide kinds must drop the camera. Each pass also checks that it rises again, so the
		// second pass starts from the restored pose.
		foreach (TileType type in new[] { TileType.SlideAvoidDeath, TileType.JumpSlideAvoidDeath })
		{
			p.sliding = 1;
			tile.myType = type;
			Run(10);
			Assert.Equal(1.5, cam.position.y, 2);
			// Rotating forward (0, 0, 1) by the camera's rotation gives its view direction; a y of
			// 0 means it looks level.
			Assert.Equal(0, (cam.rotation * new Vector3(0, 0, 1)).y, 2);
			Assert.False(chaser.enabled);
			p.sliding = 0;
			tile.myType = TileType.Normal;
			Run(10);
			// After sliding ends, the camera returns to the local pose set before the loop, and
			// the chaser's renderer comes back on.
			Near(new Vector3(0, 3, -4), cam.localPosition);
			Near(new Vector3(20, 0, 0), cam.localRotation.eulerAngles);
			Assert.True(chaser.enabled);
		}
	}

	[Fact]
	public void TurnRotatesArmInTenSteps()
	{
		LoadScene();
		CameraArm arm = CameraArm.instance;
		arm.Turn(1);
		Run(4);
		// Halfway, at 45 degrees of yaw, after four steps; at 90 degrees and no longer turning
		// after six more.
		Assert.Equal(45, arm.transform.rotation.eulerAngles.y, 1);
		Assert.True(arm.turning);
		Run(6);
		Assert.Equal(90, arm.transform.rotation.eulerAngles.y, 1);
		Assert.False(arm.turning);
	}

	[Fact]
	public void ScreenShakeMovesCameraAndPutsItBack()
	{
		LoadScene();
		Transform cam = CameraArm.instance.myCamera;
		Vector3 start = cam.localPosition;
		CameraArm.instance.ScreenShake(false);
		bool moved = false;
		// Movement is checked at every step because the shake may have settled before the loop
		// ends. After 40 steps the camera must be back where it started.
		for (int i = 0; i < 40; i++)
		{
			Run(1);
			moved |= cam.localPosition != start;
		}
		Assert.True(moved);
		Near(start, cam.localPosition);
	}

	[Fact]
	public void SetAndResetPlaceCamera()
	{
		LoadScene();
		CameraArm arm = CameraArm.instance;
		Transform cam = arm.myCamera;
		arm.SetCameraPositionRotation();
		Run(1);
		Near(new Vector3(-5.913555f, 5.555769f, 1.191005f), cam.position);
		// SetCameraPositionRotation puts the camera at a fixed world position facing pitch 25, yaw
		// 145.
		Near(new Vector3(25, 145, 0), cam.rotation.eulerAngles);
		arm.SetInitialCameraPos();
		Vector3 local = cam.localPosition;
		arm.transform.rotation = Quaternion.Euler(0, 90, 0);
		cam.localPosition = Vector3.zero;
		arm.ResetCamera();
		Run(1);
		Near(local, cam.localPosition);
		// ResetCamera restores the local position recorded by SetInitialCameraPos. With the arm
		// turned to yaw 90, the camera then faces pitch 25, yaw 90.
		Near(new Vector3(25, 90, 0), cam.rotation.eulerAngles);
	}

	[Fact]
	public void SkyFollowsCameraAndFogSuitsDevice()
	{
		LoadScene();
		Transform cam = CameraArm.instance.myCamera;
		SkyboxFollow sky = new GameObject("Sky").AddComponent<SkyboxFollow>();
		sky.mainCam = cam;
		cam.position = new Vector3(3, 8, -2);
		Run(1);
		// The sky takes the camera's x and z, and a camera y of 8 gives 4.5, so the sky sits 3.5
		// below it.
		Near(new Vector3(3, 4.5f, -2), sky.transform.position);
		// Fog is nearer on devices with under 1024 MB of memory: 27 to 31 instead of 34 to 41.
		bool low = SystemInfo.systemMemorySize < 1024;
		Assert.Equal(low ? 27 : 34, RenderSettings.fogStartDistance, 2);
		Assert.Equal(low ? 31 : 41, RenderSettings.fogEndDistance, 2);
	}

	[Fact]
	public void DoFEnablesOneCameraWithItsEffects()
	{
		LoadScene();
		foreach (bool on in new[] { true, false })
		{
			GameObject go = new GameObject("DoF");
			// Kept inactive while components are added and dofActive is set. AddComponent wakes
			// nothing on an inactive object, so SetDoF starts only once the setting is in place.
			go.active = false;
			SetDoF d = go.AddComponent<SetDoF>();
			d.PostEffect = go.AddComponent<IOSPostEffects>();
			d.PostEffect_Bilt = go.AddComponent<IOSPostEffectsFinalBlit>();
			d.PostEffect_Camera = go.AddComponent<Camera>();
			d.NoDof_Camera = new GameObject("Cam").AddComponent<Camera>();
			d.dofActive = on;
			go.active = true;
			Run(1);
			Assert.Equal(on, d.PostEffect.enabled);
			Assert.Equal(on, d.PostEffect_Bilt.enabled);
			Assert.Equal(on, d.PostEffect_Camera.enabled);
			// Exactly one camera is on: the post-effect camera with DoF, or the plain camera
			// without it.
			Assert.Equal(!on, d.NoDof_Camera.enabled);
		}
	}

	[Fact]
	public void VehiclesMountPlayer()
	{
		// Each row gives the power-up type, the mount clip that must be playing, and then the jump
		// clips whose speed must be 1.25.
		foreach (string row in new[] {
			"Mower mowerMount mowerJump mowerJump2 mowerJump3 mowerJump4",
			"Pogo pogoMount pogoJump01 pogoJump02 pogoJump03",
			"Skateboard skateboardStep skateboardJumpOllie skateboardJumpTrick skateboardJumpGrab",
			"Tricycle tricycleMount tricycleJumpGeneric tricycleJumpRockOn tricycleJumpBackFlip" })
		{
			string[] c = row.Split(' ');
			// Reset before each row so that every vehicle starts from a freshly loaded scene.
			Engine.Reset();
			LoadScene();
			PlayerController p = PlayerController.GetInstance;
			PowerupControl pick = Touch((T)System.Enum.Parse(typeof(T), c[0]));
			Run(3);
			PowerupAccessory a = pick.powerUpAccessory1Instance;
			Animation anim = a.animatableObj.animation;
			Assert.Same(pick, p.currMount);
			Assert.Same(p.modelOffset, a.transform.parent);
			Assert.True(a.gameObject.active);
			Assert.True(anim.IsPlaying(c[1]) && p.animationLengths.ContainsKey(c[1]), c[0]);
			for (int i = 2; i < c.Length; i++)
				Assert.Equal(1.25, anim[c[i]].speed, 3);
			Assert.True(p.gameObject.animation.IsPlaying("run"), c[0]);
			// Finds the manager by the type name plus Manager, for example MowerManager.
			PowerupRootManager m = (PowerupRootManager)Object.FindObjectOfType(typeof(T).Assembly.GetType(c[0] + "Manager"));
			// Every vehicle except the Pogo has its looping sound playing.
			Assert.Equal(c[0] != "Pogo", m.audioLoop != null && m.audioLoop.isPlaying);
		}
	}

	[Fact]
	public void SkateboardStepStartsAndStops()
	{
		LoadScene();
		Touch(T.Skateboard);
		Run(3);
		SkateboardManager s = SkateboardManager.selfRef;
		Animation a = PlayerController.GetInstance.gameObject.animation;
		s.StartSkateboardStepAnimation();
		Assert.True(a.IsPlaying("skateboardStep"));
		s.StopSkateboardStepAnimation();
		Run(2);
		// Stopping does not switch back at once: the step clip is still playing two steps later.
		// Only after starting again and two more steps is the player back on run.
		Assert.True(a.IsPlaying("skateboardStep"));
		s.StartSkateboardStepAnimation();
		Run(2);
		Assert.True(a.IsPlaying("run"));
	}

	[Fact]
	public void VacuumRunsFlashesAndIsReturned()
	{
		LoadScene();
		VacuumManager v = VacuumManager.selfRef;
		PowerupControl pick = Touch(T.Vacuum);
		PowerupAccessory a = pick.powerUpAccessory1Instance;
		Run(6);
		AudioSource loop = v.audioLoop;
		Assert.Same(PlayerController.GetInstance.spineBottom, a.transform.parent);
		Assert.True(a.gameObject.active && loop.isPlaying);
		bool flashed = false;
		// The 20-second cap ends the loop even if the vacuum never turns itself off. Flashing
		// shows as the accessory's alpha reaching 0 at some step.
		while (v.isActive && Time.time < 20)
		{
			Run(1);
			flashed |= a.myRenderer.material.color.a == 0;
		}
		Assert.True(flashed);
		// When the vacuum ends, alpha is back at 1, the loop sound has stopped, and both the
		// pickup and the accessory are off.
		Assert.Equal(1, a.myRenderer.material.color.a, 3);
		Assert.False(loop.isPlaying);
		Assert.False(pick.gameObject.active || a.gameObject.active);
	}

	[Fact]
	public void VacuumDurationTakesUpgradeAndPogoBonus()
	{
		LoadScene();
		VacuumManager v = VacuumManager.selfRef;
		// Each row is CoinVacuum level, PogoUpgrade level, Pogo chosen (1) or not, and the
		// expected seconds. For example, level 3 alone gives 16 against 10 at level 0, and a
		// chosen Pogo with no upgrade adds 1.
		foreach (int[] c in new[] { new[] { 0, 0, 0, 10 }, new[] { 3, 0, 0, 16 }, new[] { 0, 0, 1, 11 }, new[] { 5, 2, 1, 26 } })
		{
			KeychainPrefs.SetInt("CoinVacuum", c[0]);
			KeychainPrefs.SetInt("PogoUpgrade", c[1]);
			PogoManager.selfRef.isChosen = c[2] == 1;
			float start = Time.time;
			Touch(T.Vacuum);
			do
				Run(1);
			while (v.isActive && Time.time - start < 40);
			// The 0.4 s of slack covers the end being seen only at a step boundary.
			Assert.InRange(Time.time - start, c[3], c[3] + 0.4f);
		}
	}

	[Fact]
	public void VacuumMultiplierFollowsCoinVacuumLevel()
	{
		LoadScene();
		// CoinVacuum levels 2 to 5 give multipliers 1, 2, 2 and 3, indexed by level minus 2.
		int[] expected = { 1, 2, 2, 3 };
		for (int level = 2; level <= 5; level++)
		{
			KeychainPrefs.SetInt("CoinVacuum", level);
			Touch(T.Vacuum);
			Run(5);
			Assert.Equal(expected[level - 2], VacuumManager.selfRef.multiplier);
		}
	}

	[Fact]
	public void LoopSoundPausesResumesAndResets()
	{
		LoadScene();
		Touch(T.Mower);
		Run(3);
		MowerManager m = MowerManager.selfRef;
		AudioSource loop = m.audioLoop;
		m.PauseLoopingSounds();
		Assert.False(loop.isPlaying);
		m.ResumeLoopingSounds();
		Assert.True(loop.isPlaying);
		// Pause stops the loop and resume plays it again. Reset stops it and also drops the
		// reference, leaving audioLoop null.
		m.ResetLoopingSounds();
		Assert.False(loop.isPlaying);
		Assert.Null(m.audioLoop);
	}
}
