/*
 * Abstract base for store preview panels that react to item selection.
 */
using UnityEngine;

public abstract class Preview : MonoBehaviour {
	public StoreManager storeManager;

	public abstract void ItemSelected(StoreItem item);
	
	public abstract void Clear();
	
	public abstract void DestroyPreview();
}
