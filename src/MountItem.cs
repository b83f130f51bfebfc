/*
 * Consumable store item tied to a powerup type and an optional upgrade.
 */
using UnityEngine;

public class MountItem : ConsumableItem {

	public UpgradeItem mountUpgrade;
	
	public PowerupManager.PowerupType mountType;
	
	
	
}
