/// <summary>
/// Looks up the manager's selfRef for the pickup's power-up type and runs that manager's DoEffect
/// coroutine on the pickup. For vehicle managers, the pickup first becomes the player's currMount.
/// </summary>
public static class PowerupManager
{
	public enum PowerupType
	{
		Vacuum,
		Mower,
		Pogo,
		Skateboard,
		Tricycle
	}

	/// <summary>
	/// Starts the power-up's effect on its manager; the vehicles become the player's mount.
	/// </summary>
	public static void ActivatePowerup(PowerupControl pwrUp)
	{
		PowerupRootManager manager = null;
		switch (pwrUp.powerupType)
		{
			case PowerupType.Vacuum:
				manager = VacuumManager.selfRef;
				break;
			case PowerupType.Mower:
				manager = MowerManager.selfRef;
				break;
			case PowerupType.Pogo:
				manager = PogoManager.selfRef;
				break;
			case PowerupType.Skateboard:
				manager = SkateboardManager.selfRef;
				break;
			case PowerupType.Tricycle:
				manager = TricycleManager.selfRef;
				break;
		}

		if (manager is VehiclePowerupManager)
		{
			// Set before StartCoroutine, so the mount is already in place when DoEffect begins.
			manager.player.currMount = pwrUp;
		}
		manager.StartCoroutine(manager.DoEffect(pwrUp));
	}
}
