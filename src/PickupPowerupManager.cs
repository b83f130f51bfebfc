using System.Collections.Generic;

/// <summary>
/// Power-ups that are picked up rather than ridden; they play grab voice-overs.
/// </summary>
public class PickupPowerupManager : PowerupRootManager
{
	public List<string> grabVO = new List<string>();
	public int lastVO;

	public virtual void LoadVO(string folderToLoad)
	{
	}

	/// <summary>
	/// A random index below count, never last when there is a choice.
	/// </summary>
	public int GetRandomVO(int count, int last)
	{
		int index = UnityEngine.Random.Range(0, count);
		while (count > 1 && index == last)
		{
			index = UnityEngine.Random.Range(0, count);
		}
		return index;
	}
}
