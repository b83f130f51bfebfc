public static class GameValues
{
	/// <summary>
	/// Seconds the vacuum runs without an upgrade.
	/// </summary>
	public const float VACUUM_DURATION = 10;
}
