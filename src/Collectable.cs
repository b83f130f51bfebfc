/*
 * Holds a collectable's two textures and its caption.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
	public Texture collectionTexture;
	public Texture inactiveCollectionTexture;
	public string caption;
}
