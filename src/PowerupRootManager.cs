/*
 * Base for the powerup managers: caches the player, sound, inventory and store singletons on first
 * use, gives subclasses a virtual DoEffect coroutine to override, a blinking material countdown,
 * and stop, pause and resume for the one looping sound in audioLoop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerupRootManager : MonoBehaviour 
{
	public bool isActive;
	
	//local vars to fight during runtime when we can save 1 ms each frame
	private PlayerController _player;
	public PlayerController player
	{
		get 
		{
			// A null lookup is not cached, so it is retried on each access; the getters below do
			// the same.
			if (_player == null)
			{
				_player = PlayerController.GetInstance;
			}
			return _player; 
		}
	}
	
	private SoundManager _soundManager;
	public SoundManager soundManager
	{
		get 
		{
			if (_soundManager == null)
			{
				_soundManager = SoundManager.GetInstance;
			}
			return _soundManager; 
		}	
	}
	
	private InventoryManager _inventoryManager; 
	public InventoryManager inventoryManager
	{
		get 
		{
			if (_inventoryManager == null)
			{
				_inventoryManager = InventoryManager.instance;
			}
			return _inventoryManager; 	
		}
	}
	
	private StoreManager _storeManager;
	public StoreManager storeManager
	{
		get
		{
			if (_storeManager == null)
			{
				_storeManager = StoreManager.instance;
			}
			return _storeManager;
		}
	}
	
	public AudioSource audioLoop;

	public virtual void Start(){
	}
	
	//the effect itself
	public virtual IEnumerator DoEffect(PowerupControl pwrUp)
	{
		yield return new WaitForSeconds(.1f);
	}
	
	protected IEnumerator PulsatePowerup(int tenthsOfSeconds, Material mat)
	{
		Color temp = mat.color;
		
		// Alpha flips at i = 0, 3, 6 and so on; 20 ticks (about two seconds) from opaque give
		// seven flips, three of them back to 1 with the sound.
		for (int i=0; i < tenthsOfSeconds; i++)
		{
			if (i % 3 == 0)
			{
				//toggle alpha
				temp.a = temp.a == 1 ? 0 : 1;
				
				//play sound
				if (temp.a == 1f) 
				{
					soundManager.PlaySoundFromResources("Sounds/Game/SndGame_PowerUpDone", SoundManager.SoundType.GameSounds);
				}
			}
			mat.color = temp;
			
			yield return new WaitForSeconds(.1f);
		}
		temp.a = 1; //reset
		mat.color =temp;
	}
	
	public virtual void ResetLoopingSounds()
	{
		// Unity's bool test is false for null or destroyed sources.
		if (audioLoop)
		{
			audioLoop.Stop();
		}
		audioLoop = null;
	}
	
	public virtual void PauseLoopingSounds()
	{
		if (audioLoop)
		{
			audioLoop.Pause();
		}
	}
	
	public virtual void ResumeLoopingSounds()
	{
		if (audioLoop)
		{
			audioLoop.Play();
		}
	}

}
