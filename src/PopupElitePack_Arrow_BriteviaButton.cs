/*
 * Moves an elite-pack scroll list instantly to a given item, centred.
 */
using UnityEngine;

public class PopupElitePack_Arrow_BriteviaButton : MonoBehaviour
{
	public BriteviaScrollList scrollList;

	public void GotoItem(int item)
	{
		scrollList.SnapTo(item, BriteviaScrollList.SelectionSnap.Instant_Center);
	}
}
