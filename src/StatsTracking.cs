using System.Collections.Generic;

/// <summary>
/// Events are queued by logEvent and written out together by CommitLogTransaction.
/// </summary>
public static class StatsTracking
{
	/// <summary>
	/// Bucket starts, growing about tenfold with a midpoint in between.
	/// </summary>
	public static int[] rangesExponentialish = new int[] { 0, 1, 5, 10, 50, 100, 500, 1000, 5000, 10000, 50000, 100000 };

	private static List<string> queuedEvents = new List<string>();

	/// <summary>
	/// "lo-hi" of the bucket holding value, or "last+" above the last start.
	/// </summary>
	public static string ToRange(int value, int[] ranges)
	{
		for (int i = 0; i < ranges.Length - 1; i++)
		{
			if (value < ranges[i + 1])
				return ranges[i] + "-" + (ranges[i + 1] - 1);
		}
		return ranges[ranges.Length - 1] + "+";
	}

	public static void logEvent(string eventName, string[] keys, string[] values)
	{
		string text = eventName;
		for (int i = 0; i < keys.Length; i++)
		{
			text += ", " + keys[i] + ": " + values[i];
		}
		queuedEvents.Add(text);
	}

	public static void CommitLogTransaction()
	{
		foreach (string text in queuedEvents)
		{
			UtilScript.Log("Event: " + text);
		}
		queuedEvents.Clear();
	}
}
