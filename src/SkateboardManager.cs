using UnityEngine;
using System.Collections;

/// <summary>
/// Skateboard vehicle: no mount wait. It starts a stepping animation and its sounds right away.
/// </summary>
public class SkateboardManager : VehiclePowerupManager 
{
	private static SkateboardManager _selfRef;
	/// <summary>
	/// Set to a random 5 to 10 seconds on activation.
	/// </summary>
	public float stepTimer=0;

	// static property to allow only ONE instance of this object
	public static SkateboardManager selfRef
	{
		get
		{
			if (_selfRef == null)
			{
				_selfRef = FindObjectOfType(typeof(SkateboardManager)) as SkateboardManager;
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
			
		//set ourself active
		stepTimer = Random.Range(5.0f, 10.0f);
		// Must be true before StartSkateboardStepAnimation is called, otherwise the step request
		// is ignored.
		isActive = true;
		isChosen=true;
			
		//move to spot in hierarchy
		pwrUp.gameObject.transform.position = TilePool.GetInstance.transform.position;
		
		//make jumps happen faster
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["skateboardJumpOllie"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["skateboardJumpTrick"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["skateboardJumpGrab"].speed = 1.25f;
		
		//start the step animations
		StartCoroutine("SkateboardStepAnimation");
		
		//start skateboard noise
		soundManager.PlaySoundFromResources("Sounds/Game/SndGame_SkateboardPowerUp", SoundManager.SoundType.GameSounds);
		audioLoop = soundManager.PlayLoopingSoundFromResources("Sounds/Game/SndGame_SkateboardLoop", SoundManager.SoundType.GameSounds);
	
		yield break;
	}
		
	//step animation is called from other scripts and happens immediately.  This allows us to interrupt it
	public void StartSkateboardStepAnimation()
	{
		if (isActive)
		{
			// Started by string name so StopSkateboardStepAnimation can cancel it by that name.
			StartCoroutine("SkateboardStepAnimation");
		}
	}
	
	//stop the step animation if another animation happens
	public void StopSkateboardStepAnimation()
	{
		// Stops only coroutines started by name; a step animation already blended in keeps
		// playing.
		StopCoroutine("SkateboardStepAnimation");	
	}
	
	//step happens while running
	private IEnumerator SkateboardStepAnimation()
	{
		player.LoadAndCrossFadeAnimation("skateboardStep");
		player.currMount.PlayAnimation("skateboardStep");
			
		//wait for the step animation before running again
		yield return new WaitForSeconds(player.animationLengths["skateboardStep"]);
			
		//start running
		if (!player.jumping && player.sliding==0 && !player.tripping && !player.isPlayingDeath)
			player.Running(true);
	}
}
