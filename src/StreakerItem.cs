/*
 * Equipable store item for a streaker that reports the Streaker equip slot.
 */
using UnityEngine;

public class StreakerItem : EquipableItem {
	
	public string streakerName;

	public override StoreManager.EquipType equipType()
	{
		return StoreManager.EquipType.Streaker;
	}
	
}
