using UnityEngine;

/// <summary>
/// Progress is kept in KeychainPrefs under code; 100 or more is unlocked.
/// </summary>
public class Achievement : MonoBehaviour
{
	public string achievementName;
	public string code;
	public string oldDesc;
	public string newDesc;
}
