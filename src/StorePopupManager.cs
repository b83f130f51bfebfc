using UnityEngine;

public class StorePopupManager : MonoBehaviour
{
	/// <summary>
	/// Where the store was opened from, for the purchase log.
	/// </summary>
	public static string origin;
}
