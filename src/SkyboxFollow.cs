/*
 * Each LateUpdate pins this object to the main camera's X and Z at height 4.5; Start sets nearer
 * fog distances when the UtilScript device check is true.
 */
using UnityEngine;

public class SkyboxFollow : MonoBehaviour {
	public Transform mainCam;
	Transform myTransform;
	
	void Start () 
	{
		myTransform = GetComponent<Transform>();
		
		if (UtilScript.isShittyDevice())
		{
			//tune down our fog for these devices
			RenderSettings.fogStartDistance = 27;
			RenderSettings.fogEndDistance = 31;
		}
		else
		{
			RenderSettings.fogStartDistance = 34;
			RenderSettings.fogEndDistance = 41;
		}
	}
	
	void LateUpdate () 
	{
		myTransform.position = new Vector3(mainCam.position.x, 4.5F, mainCam.position.z);		
	}
}
