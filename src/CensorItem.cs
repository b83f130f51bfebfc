/*
 * Equipable store item that reports the Censor equip slot.
 */
using UnityEngine;

public class CensorItem : EquipableItem {

	public override StoreManager.EquipType equipType()
	{
		return StoreManager.EquipType.Censor;
	}
}
