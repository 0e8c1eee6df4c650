/*
 * Opens the Heart Added popup prefab through _CreatePopup with a null goHide.
 */
using UnityEngine;

public class RPUIHeartAdded : RPUIBase<RPUIHeartAdded>
{
	public static void Create(string strHeartCount)
	{
		_CreatePopup("Prefabs_v2/Popup/Add Heart/Heart Added", null);
	}
}
