/*
 * Holds a tile's TileType values; tests set myType to steer the camera.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public TileType myType;
	public TileType currentType;
}
