public static class GameConstants
{
	/// <summary>
	/// The AB test tag; "trainer" in the trainer app (FLIPHandler sets it).
	/// </summary>
	public static string AB_TAG = string.Empty;

	public static bool IS_TRAINER()
	{
		return AB_TAG == "trainer";
	}
}
