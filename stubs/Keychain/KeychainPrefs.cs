// Stand-in for the device keychain: the values are saved to a file in
// Application.persistentDataPath, so they last from one start of the program to the next.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class KeychainPrefs
{
	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "keychain.json"); }
	}

	private static Dictionary<string, string> Read()
	{
		if (!File.Exists(FilePath))
			return new Dictionary<string, string>();
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
	}

	private static void Write(string key, string value)
	{
		Dictionary<string, string> values = Read();
		values[key] = value;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
	}

	public static bool HasKey(string key)
	{
		return Read().ContainsKey(key);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		string value;
		return Read().TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Write(key, value);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Write(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float value;
		return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		Write(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void DeleteAll()
	{
		if (File.Exists(FilePath))
			File.Delete(FilePath);
	}
}
