/*
 * Collects friends' all-time distance scores through the platform's social API so that play can
 * name the next friend the player passes. InitLeaderboard starts an asynchronous chain of friends
 * list, weekly board and all-time board, which fills idToUserName, scoreToName and the sorted
 * scoreList. Until that chain finishes, CheckForFriendsScore finds an empty list and returns null.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class LeaderboardManager : MonoBehaviour {

	Dictionary<string, string> idToUserName = new Dictionary<string, string> ();
	Dictionary<long, string> scoreToName = new Dictionary<long, string> ();
	List<long> scoreList = new List<long> ();
	
	long lastFriendScoreToBeat = 0;
	
	public static LeaderboardManager instance;
	
	void Awake () {
		if (instance != null)
		{
			return;
		}
		else instance = this;
		 
		// Set only on the instance that claimed the static slot; a later copy returns early and
		// leaves it false, so the achievement sync in InitLeaderboard runs once.
		syncGC = true;
	}
	
	private bool syncGC;
	public static string scoreLeaderboardID = "com.brinerex.streaker.lead_highscore";
	public static string distanceLeaderboardID = "com.brinerex.streaker.lead_distance";
	
	public static string coinLeaderboardID = "com.brinerex.streaker.lead_coin";
	
	public void InitLeaderboard ()
	{
		if (syncGC)
		{
			AchievementsManager.instance.UpdateAchievementProgress();
			syncGC = false;
		}
		
		
		//load friends...
		Social.localUser.LoadFriends(success=> {
			if (success) {
				idToUserName.Clear();
				foreach(IUserProfile user in Social.localUser.friends) {
						if(!idToUserName.ContainsKey(user.id)) {
							idToUserName.Add(user.id, user.userName);
						}
				}
				LoadScores();
			} else {
				UtilScript.Log ("Leaderboard initializing failed to load friends");
			}
		});
		


		
	}

	void LoadScores()
	{

		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = distanceLeaderboardID;
		leaderboard.userScope = UserScope.FriendsOnly;
		leaderboard.timeScope = TimeScope.Week;
		leaderboard.LoadScores(success => {
			// The weekly board's scores are not stored; a successful, non-empty result only
			// decides whether the all-time load runs.
			if (success && leaderboard.scores.Length > 0) 
			{
				LoadAllTime();
			}
		});
	}
	
	
	void LoadAllTime()
	{
		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = distanceLeaderboardID;
		leaderboard.userScope = UserScope.FriendsOnly;
		leaderboard.timeScope =  TimeScope.AllTime;
		leaderboard.LoadScores(success => {
			if (success && leaderboard.scores.Length > 0) 
			{
				string text = "Leaderboard:\n";
				scoreToName.Clear();
				scoreList.Clear();
				foreach (IScore score in leaderboard.scores) 
				{
					if (idToUserName.ContainsKey(score.userID))
					{
						// Keys are score values, so when two friends have equal scores only the
						// first is kept; a friend already present is not added again.
						if (!scoreToName.ContainsKey(score.value) && !scoreToName.ContainsValue(idToUserName[score.userID])) {
		     				scoreToName.Add(score.value, idToUserName[score.userID]);
							scoreList.Add(score.value);
						}
						
					}
					
					text += "\t"+score.userID+" "+score.formattedValue+" "+score.date+"\n";
				}
				UtilScript.Log (text);
				
				scoreList.Sort();
			}
		});
	}
	
	//return the top friend's score that current score should beat
	public string CheckForFriendsScore(float currScore)
	{
		if (!Social.localUser.authenticated)
			return null;
		
		// A score below the last one passed means a new run, so the marker resets to 0.
		if (currScore < lastFriendScoreToBeat)
			lastFriendScoreToBeat = 0;
		
		int index = 0;
		
		foreach (long score in scoreList) 
		{
			index++;
			// Example: with scoreList [100, 300, 500] and currScore 350, the first call returns
			// the name for 100, a later call returns the name for 300, and the next returns null
			// because 500 is not passed; zero scores are skipped.
			if (score != 0 && currScore > score
				 && score > lastFriendScoreToBeat)
			{
				
				lastFriendScoreToBeat = score;
				
				if (scoreToName.ContainsKey(score)) {
					return scoreToName[score];
				}
				return null;
				
			}
		}
		return null;
	}
	
}
