/*
 * Shows one collectable in a list: its texture and caption once CollectionManager reports it
 * unlocked, otherwise the inactive texture and "???".
 */
using UnityEngine;

public class CollectionListItem : MonoBehaviour {

	public UITexture icon;
	public UILabel caption;

	public int displayOrder;


	public void UpdateWithCollectable(Collectable collectable, UIDraggablePanel parent)
	{
		if (CollectionManager.instance.IsCollectionUnlocked(collectable)) {
			icon.mainTexture = collectable.collectionTexture;
			caption.text = collectable.caption;
		} else {
			icon.mainTexture = collectable.inactiveCollectionTexture;
			caption.text = "???";
		}
		// Requires a UIDragPanelContents on this object, which is pointed at the given parent
		// panel.
		GetComponent<UIDragPanelContents>().draggablePanel = parent;
	}


}
