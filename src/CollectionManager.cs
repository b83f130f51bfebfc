using UnityEngine;

public class CollectionManager : MonoBehaviour
{
	public static CollectionManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Unlocked once at least one has been collected; the count is kept under the collectable's name.
	/// </summary>
	public bool IsCollectionUnlocked(Collectable collectable)
	{
		return KeychainPrefs.GetInt(collectable.name) > 0;
	}
}
