public class TileGenerator : Singleton<TileGenerator>
{
	/// <summary>
	/// The tile the player is on.
	/// </summary>
	public Tile currentTile;
}
