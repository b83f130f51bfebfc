/// <summary>
/// Tile kinds; the two slide kinds drop the camera while sliding.
/// </summary>
public enum TileType
{
	Normal,
	ToRoof,
	SlideAvoidDeath,
	JumpSlideAvoidDeath
}
