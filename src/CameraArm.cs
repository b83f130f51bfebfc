/*
 * Keeps a rig transform on the player and moves a child camera around it. Each physics step,
 * FixedUpdate parents the camera to the player with menu offsets while in the main menu, and
 * starts DropCamera when the player slides on an avoid-death tile. It starts RaiseCamera once that
 * tile is left, then moves the rig to the player, holding its height during jumps. DropCamera and
 * RaiseCamera stop each other by name and share the dropCamera flag. RaiseCamera finishes through
 * ResetCamera, which restores the pose saved in origCamPos and origCamRot. Turn and ScreenShake
 * run their own timed coroutines on the rig and camera.
 */
using UnityEngine;
using System.Collections;

public class CameraArm : MonoBehaviour {
	
	public bool turning;
	public bool dropCamera;
	
	public Transform myCamera;
	private Transform myTransform;
	private Transform player;
	
	private Vector3 startPosition = new Vector3(-5.913555f,5.555769f,1.191005f);
	private Vector3 startRotation = new Vector3(25f,145f,0);
	
	private Vector3 origCamPos = Vector3.zero;
	private Quaternion origCamRot = Quaternion.identity;
	
	private int shakeTimer;
	
	public static CameraArm instance;
	private Chaser chaser;
	private PlayerController playerScript;
	private TileGenerator tileGenerator;
	
	public Transform mainCamTransform;
	
	public enum CameraPosition
	{
		mainMenu,
		startGame
	}
	
	void Awake()
	{
		// Only the first instance stays; any later CameraArm destroys its own GameObject.
		if(instance != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
		}
	}
	
	void Start()
	{
		myTransform = this.transform;
		playerScript = Singleton<PlayerController>.GetInstance;
		player = playerScript.gameObject.transform;
		tileGenerator = Singleton<TileGenerator>.GetInstance;
	}
	
	void FixedUpdate()
	{	
		if( GameHud.GetInstance.inMainMenu && myCamera.parent != this.player )
		{
			SetMainMenuOffsets();
		}
		
		// Ramp up to avoid death
		if( (playerScript.sliding > 0) && (playerScript.boosting == false) && (dropCamera == false)
			 && (tileGenerator.currentTile.currentType == TileType.JumpSlideAvoidDeath || 
				tileGenerator.currentTile.currentType == TileType.SlideAvoidDeath ||
				tileGenerator.currentTile.myType == TileType.JumpSlideAvoidDeath || 
				tileGenerator.currentTile.myType == TileType.SlideAvoidDeath) )
		{
            // StartCoroutine runs DropCamera up to its first yield at once, which sets dropCamera
            // true, so this fires only once per entry onto such a tile.
            StartCoroutine("DropCamera");
		}
		
		// Ramp down after avoid death
		if(dropCamera == true && tileGenerator.currentTile.currentType != TileType.JumpSlideAvoidDeath && 
				tileGenerator.currentTile.currentType != TileType.SlideAvoidDeath &&
				tileGenerator.currentTile.myType != TileType.JumpSlideAvoidDeath && 
				tileGenerator.currentTile.myType != TileType.SlideAvoidDeath) 
		{
	        // RaiseCamera clears dropCamera before yielding, so this also starts only once per
	        // exit.
	        StartCoroutine("RaiseCamera");
		}
		
		if (chaser == null)
		{
			chaser = Chaser.instance;
		}
		
		// map follows player position
		if( !playerScript.jumping ||  Singleton<TileGenerator>.GetInstance.currentTile.myType == TileType.ToRoof || (player.position.y < playerScript.lastFloorTouched - 1.5f || Mathf.Abs(myTransform.position.y - (playerScript.lastFloorTouched - 1.5f)) > 0.01f) )
		{
			myTransform.position = player.position;
		}
		else
		{
			// The rig's height is held only while jumping, off a ToRoof tile, with the player not
			// below lastFloorTouched - 1.5 and the rig already within 0.01 of that height;
			// otherwise the rig takes the player's full position.
			myTransform.position = new Vector3(player.position.x, myTransform.position.y, player.position.z);
		}
	}
	
	public void SetInitialCameraPos() 
	{	
	    // Vector3.zero marks "not captured yet", so the first stored local position is kept.
	    if (origCamPos == Vector3.zero)
		{	
			origCamPos = myCamera.transform.localPosition;
		}
		
		 // The rotation is re-captured when the camera's yaw has changed, for example after a
		 // Turn.
		 if (origCamRot == Quaternion.identity || origCamRot.eulerAngles.y != myCamera.transform.rotation.eulerAngles.y)
		{	
			origCamRot = myCamera.transform.rotation;
		}
	}
	
	System.Collections.IEnumerator DropCamera()
	{ 
		StopCoroutine("RaiseCamera");
		
		//Disable Chaser Renderer so not visible when camera drops under Chaser
		chaser.makeInvisible = true; 
		
		//drops camera below player
		dropCamera = true;
		
		//set original Camera Position to view
		if (origCamPos == Vector3.zero)
		{	
			origCamPos = myCamera.transform.localPosition;
		}
		
		 if (origCamRot == Quaternion.identity || origCamRot.eulerAngles.y != myCamera.transform.rotation.eulerAngles.y)
		{	
			origCamRot = myCamera.transform.rotation;
		}

		// Over 7 steps of 0.0125 s, the camera moves at most 0.7145 per step, about 5 units in
		// total, toward 0.5 above the rig. It pitches by -x/7 each step, so it takes off its whole
		// starting pitch.
		float rotateAmount = myCamera.rotation.eulerAngles.x;
		
		for(int i=0; i<7; i++)
		{
			myCamera.position  = Vector3.MoveTowards(myCamera.position, new Vector3(myCamera.position.x, myTransform.position.y + 0.5f, myCamera.position.z), 0.7145f);
			yield return new WaitForSeconds(0.0125f);
			
			myCamera.Rotate(-rotateAmount/7f, 0, 0);
		}	
	}
	
	System.Collections.IEnumerator RaiseCamera()
	{ 
		StopCoroutine("DropCamera");
		
		dropCamera = false;
		
		// Outside a started game, only the flag is cleared and the camera is left as it is.
		if (!GameHud.GetInstance.startGame)
		{
			yield break;
		}

		// yAmount is the saved local height minus the current one, so the target world height is
		// rig height + yAmount - 0.5. The pitch returns toward mainCamTransform in 7 equal steps,
		// and ResetCamera then snaps to the saved values.
		float yAmount = (origCamPos.y - myCamera.transform.localPosition.y);

		float rotateAmount = (mainCamTransform.rotation.eulerAngles.x - myCamera.rotation.eulerAngles.x);
		
		for(int i=0; i<7; i++)
		{
			myCamera.position  = Vector3.MoveTowards(myCamera.position, new Vector3(myCamera.position.x, myTransform.position.y + yAmount - 0.5f, myCamera.position.z), 0.7145f);
			yield return new WaitForSeconds(0.0125f);
			myCamera.Rotate(rotateAmount/7f, 0, 0);
		}
		
		//Renable Chaser Renderer cause camera back where it was
		chaser.makeInvisible = false;
		ResetCamera();
	}
	
	public void ResetCamera()
	{
		StopCoroutine("RaiseCamera");
		StopCoroutine("DropCamera");
		
		Quaternion newRot = Quaternion.identity;
		// The saved pitch is combined with the rig's current yaw and roll, so the reset camera
		// faces the way the rig faces after turns.
		newRot.eulerAngles = new Vector3( origCamRot.eulerAngles.x , myTransform.rotation.eulerAngles.y, myTransform.rotation.eulerAngles.z);
		
		myCamera.transform.rotation = newRot;
		myCamera.localPosition = origCamPos;
	}
	
	public void Turn(float direction)
	{
		StartCoroutine(TurnRoutine(direction));
	}
	
	System.Collections.IEnumerator TurnRoutine(float direction)
	{
		turning = true;
			
		// 10 steps of 9 degrees turn the rig 90 degrees times direction over about 0.1 s, with
		// turning true meanwhile.
		for(int i = 0; i<10; i++)
		{
			myTransform.Rotate(0, direction*9f, 0);
			yield return new WaitForSeconds(.01f);
		}

		turning = false;
	}
	
	public void ScreenShake(bool dead)
	{
		// While a shake is running, only the timer is reset (16, or 30 on death), which extends
		// the running routine instead of starting a second one.
		if(shakeTimer > 0)
		{
			shakeTimer = 16;
			
			if(dead)
			{
				shakeTimer = 30;
			}
		}
		else
		{
			shakeTimer = 16;
			
			if(dead)
			{
				shakeTimer = 30;
			}
			
			StartCoroutine("ScreenShakeRoutine");
		}
	}
	
	public void StopShaking()
	{
		shakeTimer = 0;
	}
	
	public System.Collections.IEnumerator ScreenShakeRoutine()
	{	
		Vector3 originalCamPos = myCamera.localPosition;

		// Odd ticks jitter the camera by up to ±0.2 in its own x and y, and even ticks restore it.
		// At 0.04 s per tick, 16 ticks last about 0.64 s and 30 about 1.2 s. StopShaking ends the
		// loop on the next tick, and the position is restored afterward.
		while(shakeTimer > 0)
		{
			if(shakeTimer % 2 == 0)
			{
				myCamera.localPosition = originalCamPos;
			}
			else
			{
				myCamera.Translate(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), 0);
			}
			
			shakeTimer --;
			yield return new WaitForSeconds(0.04f);
		}
		
		myCamera.localPosition = originalCamPos;
	}
	
	public void SetCameraPositionRotation()
	{
		myCamera.position = startPosition;
		myCamera.rotation = Quaternion.Euler(startRotation);
	}
	
	public void SetMainMenuOffsets()
	{
		// FixedUpdate calls this only while the camera is not yet parented to the player; the
		// offset is scaled by 1.8.
		myCamera.parent = this.player;
		myCamera.transform.localPosition = new Vector3(-1.794288f, 1.966823f, -1.63031f) * 1.8f;
		myCamera.transform.localRotation = Quaternion.Euler(15.08206f, 50.20574f, 0.7115202f); 

	}
}
