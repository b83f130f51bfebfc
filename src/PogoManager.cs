using UnityEngine;
using System.Collections;

/// <summary>
/// Pogo vehicle. isChosen is also read by VacuumManager to extend the vacuum duration.
/// </summary>
public class PogoManager : VehiclePowerupManager 
{
	private static PogoManager _selfRef;

	// static property to allow only ONE instance of this object
	public static PogoManager selfRef
	{
		get
		{
			if (_selfRef == null)
			{
				_selfRef = FindObjectOfType(typeof(PogoManager)) as PogoManager;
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
			
		//NOTE - we don't want noise here since we can preorder it
			
		//set ourself active
		isActive = true;
		// Set before any yield so a vacuum picked up during the mount already sees the pogo bonus.
		isChosen = true;
			
		//move to spot in hierarchy
		pwrUp.gameObject.transform.position = TilePool.GetInstance.transform.position;
		
		//make jumps happen faster
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["pogoJump01"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["pogoJump02"].speed = 1.25f;
		pwrUp.powerUpAccessory1Instance.animatableObj.animation["pogoJump03"].speed = 1.25f;
		
		//animate into mounting
		if (player.sliding <= 0)
		{
			// Only this branch waits for the mount and restarts running; the slide branches just
			// swap clips.
			player.LoadAndCrossFadeAnimation("pogoMount");
			pwrUp.PlayAnimation("pogoMount");
				
			//wait for the mount animation before activating the rest of the mount
			yield return new WaitForSeconds(player.animationLengths["pogoMount"]);
				
			//start running
			player.Running(true);
		}
		
		//start animation based on where we are
		else if (player.sliding == 0)
		{
			// Reached only when sliding is exactly 0, and the first branch already takes that
			// case. As written, the slide branches below run only when sliding is positive.
			player.LoadAndCrossFadeAnimation("pogoSlideExit");
			pwrUp.PlayAnimation("pogoSlideExit");		
		}
		//sliding has started, keep the animation going
		else if (player.sliding > 0 && player.slideTimer > 0)
		{
			player.LoadAndCrossFadeAnimation("pogoSlideStay");
			pwrUp.PlayAnimation("pogoSlideStay");
		}
		//slide is starting
		else 
		{
			player.LoadAndCrossFadeAnimation("pogoslideEnter");
			pwrUp.PlayAnimation("pogoslideEnter");
		}
			
		yield break;
	}
}
