/// <summary>
/// Where used pieces are parked.
/// </summary>
public class TilePool : Singleton<TilePool>
{
}
