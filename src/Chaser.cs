using UnityEngine;

public class Chaser : MonoBehaviour
{
	public static Chaser instance;

	/// <summary>
	/// Set while the camera is dropped below the chaser.
	/// </summary>
	public bool makeInvisible;
	public bool zombieChaser;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		GetComponent<Renderer>().enabled = !makeInvisible;
	}
}
