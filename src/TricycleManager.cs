using UnityEngine;
using System.Collections;

/// <summary>
/// Tricycle vehicle: speeds up jump clips, mounts, then starts the pedal loop and running.
/// </summary>
public class TricycleManager : VehiclePowerupManager 
{

	private static TricycleManager _selfRef;

	// static property to allow only ONE instance of this object
	public static TricycleManager selfRef
	{
		get
		{
			if (_selfRef == null)
			{
				_selfRef = FindObjectOfType(typeof(TricycleManager)) as TricycleManager;
			}
			return _selfRef;
		}
	}
	
	public override void Start(){
		_selfRef = this;
	}

		
	//the effect itself
	public override IEnumerator DoEffect(PowerupControl pwrUp)
	{
		//activate the correct powerup accessory
		pwrUp.Activate1(player.modelOffset);
			
		// The pickup sound plays before the mount wait, while the loop starts only once mounted.
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_TricyclePowerUp", SoundManager.SoundType.GameSounds);
			
		//set ourself active
		isActive = true;
		isChosen=true;
			
		//move to spot in hierarchy
		pwrUp.gameObject.transform.position = TilePool.GetInstance.transform.position;
		
		//make jumps happen faster
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["tricycleJumpGeneric"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["tricycleJumpRockOn"].speed = 1.25f;
		// The three jump variants share a 1.25x speed.
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["tricycleJumpBackFlip"].speed = 1.25f;
		
		//animate into mounting
		player.LoadAndCrossFadeAnimation("tricycleMount");
		// Rider and tricycle start the mount clip on the same frame to stay aligned.
		player.currMount.PlayAnimation("tricycleMount");
			
		//wait for the mount animation before activating the rest of the mount
		yield return new WaitForSeconds(player.animationLengths["tricycleMount"]);
			
		//loop noise
		audioLoop = soundManager.PlayLoopingSoundFromResources("Sounds/Game/SndGame_TricycleLoop", SoundManager.SoundType.GameSounds);
		
		//start running
		player.Running(true);
			
		yield break;
	}
}
