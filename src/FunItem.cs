/*
 * Equipable store item that reports the Fun equip slot.
 */
using UnityEngine;

public class FunItem : EquipableItem {
	public override StoreManager.EquipType equipType()
	{
		return StoreManager.EquipType.Fun;
	}
}
