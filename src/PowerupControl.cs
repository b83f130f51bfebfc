using UnityEngine;

/// <summary>
/// A power-up pickup on the track.
/// </summary>
public class PowerupControl : MonoBehaviour
{
	public PowerupManager.PowerupType powerupType;
	public PowerupAccessory powerUpAccessory1Instance;

	/// <summary>
	/// Attaches the accessory to the bone and shows it.
	/// </summary>
	public void Activate1(Transform bone)
	{
		powerUpAccessory1Instance.transform.parent = bone;
		powerUpAccessory1Instance.gameObject.active = true;
	}

	public void PlayAnimation(string clipName)
	{
		powerUpAccessory1Instance.animatableObj.animation.Play(clipName);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerController>() != null)
		{
			PowerupManager.ActivatePowerup(this);
		}
	}
}
