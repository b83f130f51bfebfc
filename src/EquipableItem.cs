/*
 * Abstract base for equipable store items, holding bonus values and an equip slot.
 */
using UnityEngine;

public abstract class EquipableItem : StoreItem {

	//bonuses
	public float coinMultiplier;
	public float chanceForDollar;
	public float chanceForTrophy;
	
	public abstract StoreManager.EquipType equipType();
}
