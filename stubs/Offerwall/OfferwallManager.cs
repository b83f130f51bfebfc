// Stand-in for the offerwall and video ad service: it keeps which was shown.
using UnityEngine;

public class OfferwallManager : MonoBehaviour
{
	public static OfferwallManager Instance;

	/// <summary>"offerwall" or "video", null until one is shown.</summary>
	public string shown;

	void Awake()
	{
		Instance = this;
	}

	public void ShowOfferwall()
	{
		Debug.Log("Offerwall shown");
		shown = "offerwall";
	}

	public void ShowVideo()
	{
		Debug.Log("Video ad shown");
		shown = "video";
	}
}
