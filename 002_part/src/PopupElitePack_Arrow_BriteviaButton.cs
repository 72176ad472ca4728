using UnityEngine;

// Sits on the Elite pack popup, whose cards don't fit on one page: its arrow buttons page the list by pressing
// GotoItem with the first card of a page.
public class PopupElitePack_Arrow_BriteviaButton : MonoBehaviour
{
	public BriteviaScrollList scrollList;

	public void GotoItem(int item)
	{
		scrollList.SnapTo(item, BriteviaScrollList.SelectionSnap.Instant_Center);
	}
}
