using UnityEngine;
using System.Collections.Generic;

public class PlayerController : Singleton<PlayerController>
{
	public int sliding;
	public bool boosting;
	public bool jumping;
	public bool tripping;
	public bool isPlayingDeath;
	public bool usedPowerup;
	public bool anyPowerUpActive;
	public float lastFloorTouched;
	public float slideTimer;

	public Transform modelOffset;
	public Transform spineBottom;

	public PowerupControl currMount;
	public Chaser originalChaser;

	/// <summary>
	/// Length of each clip cross-faded so far, by name.
	/// </summary>
	public Dictionary<string, float> animationLengths = new Dictionary<string, float>();

	private bool isRunning;

	void Start()
	{
		LoadStreakerVO();
	}

	/// <summary>
	/// Loads the voice-overs of the equipped streaker into every pickup power-up.
	/// </summary>
	public void LoadStreakerVO()
	{
		StreakerItem streaker = (StreakerItem)StoreManager.instance.GetEquippedItem(StoreManager.EquipType.Streaker);
		foreach (PickupPowerupManager manager in FindObjectsOfType(typeof(PickupPowerupManager)))
		{
			manager.LoadVO(streaker.streakerName);
		}
	}

	public void LoadAndCrossFadeAnimation(string clipName)
	{
		Animation playerAnimation = gameObject.animation;
		playerAnimation.CrossFade(clipName);
		animationLengths[clipName] = playerAnimation[clipName].length;
	}

	public void Running(bool run)
	{
		isRunning = run;
		if (isRunning)
		{
			LoadAndCrossFadeAnimation("run");
		}
	}

	/// <summary>
	/// Puts the power-up and its accessory away.
	/// </summary>
	public void KillPowerup(PowerupControl pwrUp)
	{
		pwrUp.gameObject.active = false;
		pwrUp.powerUpAccessory1Instance.gameObject.active = false;
		if (currMount == pwrUp)
		{
			currMount = null;
		}
	}
}
