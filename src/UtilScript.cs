using UnityEngine;

public static class UtilScript
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Devices with less than a gigabyte of memory.
	/// </summary>
	public static bool isShittyDevice()
	{
		return SystemInfo.systemMemorySize < 1024;
	}

	/// <summary>
	/// Seconds since 1970, UTC.
	/// </summary>
	public static float CurrentUnixTime()
	{
		return (float)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
	}
}
