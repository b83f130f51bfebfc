/*
 * Checks the content downloader, remote settings, starter-bundle countdown, leaderboard friend
 * notices, achievement sign-in, A/B tag events and FLIPHandler setup. All of them run against
 * files under persistentDataPath and Social's recorded scores and progress. The downloader reads a
 * bucket folder through a file URI. Its index.txt has one line per item, holding name, SHA-1 and
 * version, with a hyphen in place of the hash marking an item to delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class ServicesTests : SceneTest
{
	/// <summary>
	/// Records downloader events in the order they fire: progress fractions, then new, none or
	/// failed.
	/// </summary>
	readonly List<object> log = new List<object>();

	static string Dir
	{
		// The bucket's files are read from its Standalone folder.
		get { return Path.Combine(Application.persistentDataPath, "bucket", "Standalone"); }
	}

	/// <summary>
	/// Writes the file and returns its index line, with the hash as lowercase hex SHA-1 of the
	/// UTF-8 text. For example, Item("a.txt", "one", 1) gives "a.txt", that hash and "1", separated
	/// by spaces.
	/// </summary>
	static string Item(string name, string text, int version)
	{
		Directory.CreateDirectory(Dir);
		File.WriteAllText(Path.Combine(Dir, name), text);
		return name + " " + Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text))) + " " + version;
	}

	static void Index(params string[] lines)
	{
		// Lines are joined with \n.
		File.WriteAllText(Path.Combine(Dir, "index.txt"), string.Join("\n", lines));
	}

	static string Content(string name)
	{
		return Path.Combine(ContentDownloader.GetContentPath(), name);
	}

	ContentDownloader Downloader(string bucket = "bucket")
	{
		GameObject go = new GameObject("d");
		go.AddComponent<ItemButton>();
		// Points the downloader at a folder under persistentDataPath; the "nowhere" bucket is
		// never created.
		ContentDownloader d = new ContentDownloader(go, new Uri(Path.Combine(Application.persistentDataPath, bucket)).AbsoluteUri);
		d.Downloading += p => log.Add(p);
		d.NewContent += () => log.Add("new");
		d.NoNewContent += () => log.Add("none");
		d.Failed += e => log.Add("failed");
		return d;
	}

	/// <summary>
	/// Clears the log, starts a check, and steps ten times so the whole download can finish before
	/// the events are returned.
	/// </summary>
	object[] Check(ContentDownloader d)
	{
		log.Clear();
		d.CheckForNewContent();
		Run(10);
		return log.ToArray();
	}

	[Fact]
	public void ContentDownloaderFetchesNewerFilesDeletesMarkedOnesAndResets()
	{
		Index(Item("a.txt", "one", 1), Item("b.txt", "two", 1));
		ContentDownloader d = Downloader();

		// Two files give progress 0.5 after the first and 1 after the second, followed by new.
		Assert.Equal(new object[] { 0.5f, 1f, "new" }, Check(d));
		Assert.Equal("one", File.ReadAllText(Content("a.txt")));
		Assert.Equal("two", File.ReadAllText(Content("b.txt")));
		// The same index again downloads nothing, because no version is newer than the one already
		// held.
		Assert.Equal(new object[] { "none" }, Check(d));

		// a.txt is marked for deletion at version 2, and only b.txt downloads, so progress goes
		// straight to 1.
		Index("a.txt - 2", Item("b.txt", "three", 2));
		Assert.Equal(new object[] { 1f, "new" }, Check(d));
		Assert.False(File.Exists(Content("a.txt")));
		Assert.Equal("three", File.ReadAllText(Content("b.txt")));

		// Reset removes both the content folder and the saved index in persistentDataPath.
		d.Reset();
		Assert.False(Directory.Exists(ContentDownloader.GetContentPath()));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "index.txt")));
	}

	[Fact]
	public void ContentDownloaderDropsABadHashAndFailsOnAnUnreadableIndex()
	{
		Item("a.txt", "one", 1);
		// The hash does not match the text "one", so the download is dropped.
		Index("a.txt 0123456789abcdef0123456789abcdef01234567 1");
		ContentDownloader d = Downloader();

		Check(d);
		Assert.False(File.Exists(Content("a.txt")));
		// The dropped item is not counted as held, so the same index is tried again and reports
		// progress and new.
		Assert.Equal(new object[] { 1f, "new" }, Check(d));

		Index("garbage");
		Assert.Equal(new object[] { "failed" }, Check(d));
		// Both an index that cannot be read and a bucket that does not exist report only failed.
		Assert.Equal(new object[] { "failed" }, Check(Downloader("nowhere")));
	}

	[Fact]
	public void FetchSettingsDownloadsAndWalksKeys()
	{
		int raised = 0;
		Action count = () => raised++;
		// Subscribed only around LoadScene, so the count is the settings changes raised during
		// start-up.
		FetchSettings.SettingsChangedEvent += count;
		LoadScene();
		FetchSettings.SettingsChangedEvent -= count;
		FetchSettings s = FetchSettings.GetInstance;

		Assert.Equal(1, raised);
		// GetSetting walks the key path and returns the default's type. Any missing key, at either
		// level, gives the default back.
		Assert.Equal(172800f, s.GetSetting(0f, "StarterBundles", "Duration"));
		Assert.False(s.GetSetting(true, "StarterBundles", "PerVersion"));
		Assert.Equal(5, s.GetSetting(5, "StarterBundles", "Missing"));
		Assert.Equal(5, s.GetSetting(5, "Missing", "Duration"));
	}

	[Fact]
	public void StarterBundleCountsDownFromItsInstallOnce()
	{
		const string key = "StarterBundleTimeTracker_InstallDate";
		// The private initialized flag is cleared through reflection so that Initialize runs
		// again.
		FieldInfo initialized = typeof(StarterBundleTimeTracker).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static);
		initialized.SetValue(null, false);
		string settings = Path.Combine(Application.persistentDataPath, "settings.json");
		Directory.CreateDirectory(Application.persistentDataPath);
		// 172830 seconds is 2 days and 30 seconds; the text below shows 2 days 0 hours 0 minutes.
		File.WriteAllText(settings, "{\"StarterBundles\": {\"Duration\": 172830}}");
		Scene.Load();
		FetchSettings.GetInstance.settingsURL = new Uri(settings).AbsoluteUri;
		Run(3);

		Assert.Equal("Only 2 days 0 hours 0 minutes  left!", StarterBundleTimeTracker.TimeLeftString());

		float installed = KeychainPrefs.GetFloat(key);
		// Moving the install time back 172800 seconds leaves 30 of the 172830, shown as 1 minute.
		KeychainPrefs.SetFloat(key, installed - 172800f);
		initialized.SetValue(null, false);
		StarterBundleTimeTracker.Initialize();
		Assert.Equal("1 minute left!", StarterBundleTimeTracker.TimeLeftString());
		Assert.True(StarterBundleTimeTracker.ShouldDisplay());

		// Back 172928 seconds is 98 seconds past the end, which gives an empty string and nothing
		// displayed.
		KeychainPrefs.SetFloat(key, installed - 172928f);
		Assert.Equal("", StarterBundleTimeTracker.TimeLeftString());
		Assert.False(StarterBundleTimeTracker.ShouldDisplay());
	}

	[Fact]
	public void LeaderboardNamesEachFriendOnceAsTheirScoreIsPassed()
	{
		string board = LeaderboardManager.distanceLeaderboardID;
		// Ann has 100, set now; Bob has 200, set 30 days ago.
		Social.AddFriendScore(board, "f1", "Ann", 100, DateTime.Now);
		Social.AddFriendScore(board, "f2", "Bob", 200, DateTime.Now.AddDays(-30));
		LoadScene();
		LeaderboardManager lb = LeaderboardManager.instance;

		// Passing 150 names Ann. 160 names nobody, since Ann has already been named. Passing Bob's
		// 200 with 250 names him.
		Assert.Equal("Ann", lb.CheckForFriendsScore(150));
		Assert.Null(lb.CheckForFriendsScore(160));
		Assert.Equal("Bob", lb.CheckForFriendsScore(250));
		// After the engine reset, the old manager names nobody.
		Engine.Reset();
		Assert.Null(lb.CheckForFriendsScore(150));

		Social.AddFriendScore(board, "f2", "Bob", 200, DateTime.Now.AddDays(-30));
		LoadScene();
		// A fresh load with Bob's score added again still does not name him, so the once-only rule
		// lasts beyond one scene.
		Assert.Null(LeaderboardManager.instance.CheckForFriendsScore(250));
	}

	[Fact]
	public void SignInReportsEachAchievementsStoredProgress()
	{
		// Only ach_a has stored progress; ach_b has none.
		KeychainPrefs.SetFloat("ach_a", 40f);
		Scene.Load();
		AchievementsManager.instance.achievements = new[] { new GameObject("a").AddComponent<Achievement>(), new GameObject("b").AddComponent<Achievement>() };
		AchievementsManager.instance.achievements[0].code = "ach_a";
		AchievementsManager.instance.achievements[1].code = "ach_b";
		// Sign-in happens during these steps, after the achievements list has been replaced. ach_a
		// reports its stored 40, and ach_b reports 0.
		Run(3);

		Assert.Equal(40.0, Social.reportedProgress["ach_a"]);
		Assert.Equal(0.0, Social.reportedProgress["ach_b"]);
	}

	[Fact]
	public void NewABTagReachesEachListener()
	{
		int heard = 0;
		// The listeners add 1 and 10, so a total of 11 means each ran exactly once.
		NativeEventDispatcher.EventDelegate one = () => heard += 1, ten = () => heard += 10;
		NativeEventDispatcher.NewABTag += one;
		NativeEventDispatcher.NewABTag += ten;
		NativeEventDispatcher.FireNewABTag();
		NativeEventDispatcher.NewABTag -= one;
		NativeEventDispatcher.NewABTag -= ten;

		Assert.Equal(11, heard);
	}

	[Fact]
	public void FlipHandlerSetsTwoCurrenciesLeavesAndWritesTheNotificationsKeyOnce()
	{
		const string key = "FLIPHandlerSetLocalNotifications";
		// Starting from 0 shows that the 2 after loading comes from the handler, whose object is
		// then gone from the scene.
		FLIPAppSettings.Instance.CurrencyCount = 0;
		LoadScene();

		Assert.Equal(2, FLIPAppSettings.Instance.CurrencyCount);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(FLIPHandler)));

		// The first call writes 1. After the key is set to 0, a later call leaves it at 0.
		FLIPHandler.SetUserToggledLocalNotifications();
		Assert.Equal(1, KeychainPrefs.GetInt(key));
		KeychainPrefs.SetInt(key, 0);
		FLIPHandler.SetUserToggledLocalNotifications();
		Assert.Equal(0, KeychainPrefs.GetInt(key));
	}
}
