using UnityEngine;

/// <summary>
/// What the player wears or rides while a power-up runs.
/// </summary>
public class PowerupAccessory : MonoBehaviour
{
	public GameObject animatableObj;
	public Renderer myRenderer;
}
