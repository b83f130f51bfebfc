/*
 * Fills a row's name and description labels straight from a store item's productName and
 * productDesc.
 */
using UnityEngine;


public class StoreListItem : MonoBehaviour {
	
	public UILabel itemName;
	public UILabel itemDesc;
	
	
	
	void Awake () 
	{
		
	}
	
	
	public void SetStoreItem(StoreItem details)
	{
		itemName.text = details.productName;
		itemDesc.text = details.productDesc;

	}
	
	
}
