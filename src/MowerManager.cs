using UnityEngine;
using System.Collections;

/// <summary>
/// Lawn mower vehicle: speeds up jump clips, plays the mount animation, then starts the engine loop
/// and running.
/// </summary>
public class MowerManager : VehiclePowerupManager 
{

	private static MowerManager _selfRef;

	// static property to allow only ONE instance of this object
	public static MowerManager selfRef
	{
		get
		{
			if (_selfRef == null)
			{
				_selfRef = FindObjectOfType(typeof(MowerManager)) as MowerManager;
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
			
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_MowerPowerUp", SoundManager.SoundType.GameSounds);
			
		//set ourself active
		isActive = true;
			
		//move to spot in hierarchy
		pwrUp.gameObject.transform.position = TilePool.GetInstance.transform.position;
		
		//make jumps happen faster
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["mowerJump"].speed = 1.25f;
		// All four jump variants get the same 1.25x speed so no jump feels slower than the others.
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["mowerJump2"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["mowerJump3"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["mowerJump4"].speed = 1.25f;
		//set run mode to loop
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["mowerRun"].wrapMode = WrapMode.Loop;
		
		//animate into mounting
		player.LoadAndCrossFadeAnimation("mowerMount");
		// The player and the mount play the same clip together so the rider and vehicle stay in
		// sync.
		player.currMount.PlayAnimation("mowerMount");
			
		//wait for the mount animation before activating the rest of the mount
		yield return new WaitForSeconds(player.animationLengths["mowerMount"]);
			
		//loop noise
		audioLoop = soundManager.PlayLoopingSoundFromResources("Sounds/Game/SndGame_MowerLoop", SoundManager.SoundType.GameSounds);
		
		//start running
		player.Running(true);
			
		// The coroutine ends after mounting; nothing here ends the mower, so teardown happens
		// elsewhere.
		yield break;
	}
}
