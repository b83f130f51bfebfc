using UnityEngine;

/// <summary>
/// Starter bundle time tracker is responsible for intializing the one-time
/// timer that determines the period of time a user has access to the starter
/// bundle for.
/// </summary>
public static class StarterBundleTimeTracker {
	// Keychain-set time this user first launched the app (unix)
	private const string INSTALL_DATE_KEY = "StarterBundleTimeTracker_InstallDate";
	
	// Keychain-set version number that was last set to starter-bundle-expired
	// This version-number key use should ALSO be conditional on the fetch settings
	// flag "PerVersion" that is set to zero, rather than one
	private const string LAST_VERSION_KEY = "StarterBundleTimeTracker_LastVersion";
	
	// fetchsettings json objects
	private const string SETTINGS_OBJECT = "StarterBundles";
	/// <summary>
	/// Duration is read in seconds; 172800 is 2 * 86400, i.e. two days.
	/// </summary>
	private const string SETTINGS_BUNDLE_DURATION = "Duration";
	private const string SETTINGS_BUNDLE_PER_VERSION = "PerVersion";
	
	// Floating point durations of various time units
	private const float SECOND = 1.0f;
	private const float MINUTE = 60.0f;
	private const float HOUR = 3600.0f; // 60 * 60
	private const float DAY = 86400.0f; // 24 * 60 * 60
	private const float DEFAULT_DURATION = 172800f; // two days by default
	
	// Makes sure initialize is only run once, ever
	private static bool initialized = false;
	
	/// <summary>
	/// Initializes the timer, if it hasn't happened before (permanent keychain writing)
	/// Make sure this is running in mainmenu
	/// </summary>
	public static void Initialize()
	{
		// Only needs to run once
		if (initialized)
			return;
		
		// Set initial install date to now, if it hasn't been already
		if (!KeychainPrefs.HasKey(INSTALL_DATE_KEY))
			KeychainPrefs.SetFloat(INSTALL_DATE_KEY, UtilScript.CurrentUnixTime());
		
		// Nothing is done yet when the version key is absent.
		if (!KeychainPrefs.HasKey(LAST_VERSION_KEY))
		{

		}
		
		// Attach the refresh command to the settingschangedevent (so it refreshes after the
		// latest settings have been downloaded, THEN performs validation on SHOULD display)
		FetchSettings.SettingsChangedEvent += Refresh;
		
		// Mark that this method has been called already
		initialized = true;
		// Refresh runs once now and again on each settings change, since the subscription is made
		// only once behind the initialized flag.
		Refresh();
	}
	
	/// <summary>
	/// Refreshes the timer tracker, checks for fetchsettings that were just updated
	/// </summary>
	private static void Refresh()
	{
		// Make sure fetch settings are actually available yet, it seems to crash under heavy load
		// at start-up without this measure
		if (FetchSettings.GetInstance == null)
			return;
		
		// Set bool = true to use versioning-key, rather than the time-key (bundle is fresh for
		// every new version)
		bool shouldUseVersionKey = FetchSettings.GetInstance.GetSetting<bool>(false, SETTINGS_OBJECT,
			SETTINGS_BUNDLE_PER_VERSION);
		
		// savedVersion is read but not used further.
		if (shouldUseVersionKey)
		{
			string savedVersion = KeychainPrefs.GetString(LAST_VERSION_KEY);
		}
	}
	
	/// <summary>
	/// Queries the seconds amount of seconds left (if greater than zero) of the bundle remaining
	/// Nothing is written in this method if there is a failure to read fetchsettings duration
	/// </summary>
	private static float? GetTimeLeft()
	{
		// Test for fetchsettings being null and it not yet being initialized
		if (FetchSettings.GetInstance == null || !initialized)
			return null;
		
		// Get bundle duration from cache, defaults to two days
		float duration = FetchSettings.GetInstance.GetSetting<float>(DEFAULT_DURATION,
			SETTINGS_OBJECT, SETTINGS_BUNDLE_DURATION);
		
		// make sure duration is at least a nominal value
		if (duration <= 0f)
			return null;
		
		// Get the unix start-time from the keychain
		float startUnixTime = KeychainPrefs.GetFloat(INSTALL_DATE_KEY);
		
		// The time difference
		float deltaTime = UtilScript.CurrentUnixTime() - startUnixTime;
		
		// If the duration has occurred, and this is forwards time not backwards time
		if (deltaTime < duration && deltaTime >= 0f)
		{
			// return time remaining in a float
			return duration - deltaTime;
		}
		// null means the timer has surpassed the visible area, was read wrongly, or the
		// system clock has offset backwards
		return null;
	}
	
	/// <summary>
	/// Use this when the clock timer is running at the last version
	/// that default was last recorded in the keychain
	/// </summary>
	/// <returns><c>true</c>, if display was shoulded, <c>false</c> otherwise.</returns>
	public static bool ShouldDisplay()
	{
		// If the timer method emits a null value then return false. This means the
		// timer has failed and should not be showing the starter bundle message
		return GetTimeLeft() != null;
	}
	
	/// <summary>
	/// Time left string returns an empty string if the timer has failed, OR
	/// has in fact expired same as if calling GetTimeLeft, see below:
	/// </summary>
	public static string TimeLeftString()
	{
		// NOTE: Be sure when this is called, that the timer ACTUALLY HAS seconds left on it
		// the caller nust make sure it is valid
		float? timeLeftSeconds = GetTimeLeft();
		
		// GetTimeLeft returns null when the offer is over, settings are absent, the duration is
		// not positive, or the clock went backwards.
		if (timeLeftSeconds == null)
			return string.Empty;
		
		// Otherwise unbox from nullable
		float seconds = (float) timeLeftSeconds;
		
		// Simple string aggregation approach
		string msg = "Only ";
		
		// Example: 93784 s gives 1 day, then 7384 s gives 2 hours, then 184 s gives 3 minutes:
		// "Only 1 day 2 hours 3 minutes  left!".
		int days = Mathf.FloorToInt(seconds / DAY);
		if (days > 0){
			seconds = seconds - days * DAY;
			msg += string.Format("{0} {1} ",
				days,
				days != 1 ? "days" : "day"
			);
		}
		int hours = Mathf.FloorToInt(seconds / HOUR);
		// Once a larger unit is shown, smaller units appear even at zero, e.g. "1 day 0 hours 5
		// minutes".
		if (hours > 0 || days > 0){
			seconds = seconds - hours * HOUR;
			msg += string.Format("{0} {1} ",
				hours,
				hours != 1 ? "hours" : "hour"
			);
		}
		int minutes = Mathf.FloorToInt(seconds / MINUTE);
		if (minutes > 0 || days > 0 || hours > 0){
			seconds = seconds - minutes * MINUTE;
			msg += string.Format("{0} {1} ",
				minutes,
				minutes != 1 ? "minutes" : "minute"
			);
		}
		
		// Always defined minutes as lowest resolution bundle time info, even if less than a whole minute
		// Can you imagine how silly this bundle would look (especially as vegas 2.0) if there were seconds in its
		// ticking display... trainwreck
		if (days == 0 && hours == 0 && minutes == 0) {
			// Under sixty seconds left is rounded up to a whole minute and replaces the "Only"
			// prefix.
			msg = "1 minute left!";
		} else {
			msg += " left!";
		}
		// return string
		return msg;
	}
}
