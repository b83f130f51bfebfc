// Stand-in for the Unity engine's Social API, the platform's game service (a sign-in service):
// the local user signs in at once; friends and their scores are added by the host
// (AddFriendScore) and boards answer from them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static LocalUser user = new LocalUser();
		private static readonly List<Score> allScores = new List<Score>();

		/// <summary>The last progress reported, by achievement id.</summary>
		public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress[achievementID] = progress;
			callback(true);
		}

		/// <summary>Host side: a friend of the local user with a score on a board at a date.</summary>
		public static void AddFriendScore(string board, string friendId, string friendName, long value, DateTime date)
		{
			if (!user.friendList.Any(f => f.id == friendId))
				user.friendList.Add(new LocalUser { id = friendId, userName = friendName });
			allScores.Add(new Score { board = board, userID = friendId, value = value, date = date });
		}

		internal static void Reset()
		{
			user = new LocalUser();
			allScores.Clear();
			reportedProgress.Clear();
		}

		private class LocalUser : ILocalUser
		{
			internal readonly List<IUserProfile> friendList = new List<IUserProfile>();
			public string id { get; set; }
			public string userName { get; set; }
			public bool authenticated { get; private set; }

			public IUserProfile[] friends
			{
				get { return authenticated ? friendList.ToArray() : new IUserProfile[0]; }
			}

			public void Authenticate(Action<bool> callback)
			{
				// Sign-in here always succeeds at once and sets a fixed id and name, while a real
				// platform's sign-in can fail and reports its result later.
				authenticated = true;
				id = "local";
				userName = "Player";
				callback(true);
			}

			public void LoadFriends(Action<bool> callback)
			{
				callback(authenticated);
			}
		}

		private class Score : IScore
		{
			internal string board;
			public string userID { get; set; }
			public long value { get; set; }
			public DateTime date { get; set; }

			public string formattedValue
			{
				get { return value.ToString(); }
			}
		}

		/// <summary>FriendsOnly keeps the friends' scores, Week the last seven days.</summary>
		private class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public UserScope userScope { get; set; }
			public TimeScope timeScope { get; set; }
			public IScore[] scores { get; private set; }

			public void LoadScores(Action<bool> callback)
			{
				DateTime since = timeScope == TimeScope.Week ? DateTime.Now.AddDays(-7) : DateTime.MinValue;
				scores = allScores.Where(s => s.board == id && s.date >= since
					&& (userScope == UserScope.Global || localUser.friends.Any(f => f.id == s.userID))).ToArray();
				callback(user.authenticated);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope
	{
		Global,
		FriendsOnly
	}

	/// <summary>
	/// This enum has only Week and AllTime; Unity's TimeScope also has Today.
	/// </summary>
	public enum TimeScope
	{
		Week,
		AllTime
	}

	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}

	/// <summary>
	/// Unity's IScore also has leaderboardID, rank and ReportScore, which this stub leaves out.
	/// </summary>
	public interface IScore
	{
		string userID { get; }
		long value { get; }
		string formattedValue { get; }
		DateTime date { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}
