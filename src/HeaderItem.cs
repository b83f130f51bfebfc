/*
 * Component that only holds a header label for other code to set.
 */
using UnityEngine;

public class HeaderItem : MonoBehaviour {
	
	public UILabel headerText;

}
