using UnityEngine;
using System;
using System.Collections;
using System.Text.Json;

/// <summary>
/// Downloads the game's settings from the server at start and tells listeners when they change.
/// </summary>
public class FetchSettings : Singleton<FetchSettings>
{
	public string settingsURL;

	public static event Action SettingsChangedEvent;

	private JsonElement settings;

	IEnumerator Start()
	{
		WWW www = new WWW(settingsURL);
		yield return www;
		if (www.error != null)
		{
			UtilScript.Log("Settings download failed: " + www.error);
			yield break;
		}
		settings = JsonDocument.Parse(www.text).RootElement;
		if (SettingsChangedEvent != null)
		{
			SettingsChangedEvent();
		}
	}

	/// <summary>
	/// Walks the keys down the settings; numbers convert to T (0 and 1 to bool). The default when a
	/// key is missing or nothing has been downloaded.
	/// </summary>
	public T GetSetting<T>(T defaultValue, params string[] keys)
	{
		JsonElement value = settings;
		foreach (string key in keys)
		{
			if (value.ValueKind != JsonValueKind.Object || !value.TryGetProperty(key, out value))
			{
				return defaultValue;
			}
		}
		if (value.ValueKind == JsonValueKind.Number)
		{
			return (T)Convert.ChangeType(value.GetDouble(), typeof(T));
		}
		return defaultValue;
	}
}
