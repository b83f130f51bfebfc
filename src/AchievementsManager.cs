using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
	public static AchievementsManager instance;

	public Achievement[] achievements;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Reports each achievement's stored progress to the game service.
	/// </summary>
	public void UpdateAchievementProgress()
	{
		foreach (Achievement achievement in achievements)
		{
			Social.ReportProgress(achievement.code, KeychainPrefs.GetFloat(achievement.code), success => {
				if (!success)
					UtilScript.Log("Failed to report progress of " + achievement.code);
			});
		}
	}
}
