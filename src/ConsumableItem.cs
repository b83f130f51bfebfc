/*
 * Store item marked consumable; Awake forces isConsumable true whatever the inspector holds.
 */
using UnityEngine;

public class ConsumableItem : StoreItem {

	public InventoryManager.ComsumableType consumableType;
	
	public int numberOfConsumables;
	
	void Awake()
	{
		isConsumable = true;
	}
}
