using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Coin vacuum power-up. Runs for an upgradeable duration, then flashes its accessory and shuts
/// down its loop sound before returning the power-up.
/// </summary>
public class VacuumManager : PickupPowerupManager 
{
		
	private static VacuumManager _selfRef;
	public int multiplier = 1;

	// static property to allow only ONE instance of this object
	public static VacuumManager selfRef
	{
		get
		{
			if (_selfRef == null)
			{
				// Falls back to a scene search only until Start has stored this instance; later
				// reads return the cached one.
				_selfRef = FindObjectOfType(typeof(VacuumManager)) as VacuumManager;
			}
			return _selfRef;
		}
	}

	public override void Start(){
		_selfRef = this;
	}	
	
	public override void LoadVO(string folderToLoad)
	{
		// Rebuilt on every call, so clips from a previously loaded folder never linger in the
		// pool.
		grabVO = new List<string>();
		
		//load from VO
		Object[] vo = Resources.LoadAll("Sounds/VO/Player/" + folderToLoad + "/VacuumGrab", typeof(AudioClip));
		for (int i = 0; i < vo.Length; i++)
		{
		    grabVO.Add("Sounds/VO/Player/" + folderToLoad + "/VacuumGrab/" + vo[i].name);
		}
		
		//if we are not chased by a zombie, we might have an innuendo version
		if (!player.originalChaser.zombieChaser)
		{
			//load from Innuendo VO
			vo = Resources.LoadAll("Sounds/VO/Player/" + folderToLoad + "/Innuendo/VacuumGrab", typeof(AudioClip));
			for (int i = 0; i < vo.Length; i++)
		    {
		        grabVO.Add("Sounds/VO/Player/" + folderToLoad + "/Innuendo/VacuumGrab/" + vo[i].name);
		    }
		}
	}
		
	//the effect itself
	public override IEnumerator DoEffect(PowerupControl pwrUp)
	{
		//activate the correct powerup accessory
		pwrUp.Activate1(player.spineBottom);
			
		//let the player know
		player.usedPowerup = true;
		player.anyPowerUpActive = true;
			
		//set ourself active
		isActive = true;
			
		//sound
		float vacuumTime = soundManager.PlaySoundFromResources("Sounds/Game/SndGame_VacuumPowerUp", SoundManager.SoundType.GameSounds, 1, 1, 0);
	
		//move to spot in hierarchy
		pwrUp.gameObject.transform.position = TilePool.GetInstance.transform.position;
			
		//wait for the length of the VO clip at the beginning
		yield return new WaitForSeconds(vacuumTime * Time.timeScale);
				
		//play VO
		lastVO = GetRandomVO(grabVO.Count, lastVO);
		// Picks a random grab line, passing the previous index so GetRandomVO can avoid repeating
		// it.
		soundManager.PlaySoundFromResources(grabVO[lastVO], SoundManager.SoundType.VO);
			
		//vacuum noise
		audioLoop = soundManager.PlayLoopingSoundFromResources("Sounds/Game/SndGame_VacuumLoop", SoundManager.SoundType.GameSounds);

		//default duration
		float duration = GameValues.VACUUM_DURATION;
		//check for upgrade
		float bonusDuration = inventoryManager.GetUpgradeValue(InventoryManager.UpgradeableType.CoinVacuum);
		// A positive upgrade value replaces the default duration outright rather than adding to
		// it.
		if (bonusDuration > 0) 
		{
			duration = bonusDuration;
		}
		
		//if pogo is chosen, add bonus duration
		if (PogoManager.selfRef.isChosen)
		{
			//default to the one from the store
			float pogoBonus = inventoryManager.GetUpgradeValue(InventoryManager.UpgradeableType.PogoUpgrade);
			// Treats an upgrade value of 0.1 or less as not bought and uses the store's default
			// boost instead.
			if (pogoBonus <= .1f)
			{
				pogoBonus = ((UpgradeItem)storeManager.GetProduct("PogoUpgrade")).defaultBoost;
			}
			// The pogo bonus is a percentage: a 10 second duration with a bonus of 25 becomes 12.5
			// seconds.
			duration += duration*(pogoBonus/100);
		}
		
		//check to see if the player has upgraded to 3x or 6x
		if (inventoryManager.GetItemCount(InventoryManager.UpgradeableType.CoinVacuum) > 4)
		{
			// More than four vacuum upgrades give 3x, three or four give 2x, otherwise 1x.
			multiplier = 3;
		}
		else if(inventoryManager.GetItemCount(InventoryManager.UpgradeableType.CoinVacuum) > 2)
		{
			multiplier = 2;
		}
		else 
		{
			multiplier = 1;
		}
		
		//wait for our duration
		yield return new WaitForSeconds(duration-2);
			
		//pulsate the accessory
		yield return StartCoroutine(PulsatePowerup(20, pwrUp.powerUpAccessory1Instance.myRenderer.material));
			
		//set flag
		isActive = false;
		// Cleared unconditionally, so any other power-up still running loses this flag too.
		player.anyPowerUpActive = false;
			
		//turn off vacuum noise
		if (audioLoop)
		{
			audioLoop.Stop();
			soundManager.RemoveAndDestroyLoopingSound(audioLoop);
		}
			
		//return what we used
		player.KillPowerup(pwrUp);
			
		yield break;
	}
	
		
}
