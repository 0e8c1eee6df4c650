/*
 * Opens the Not Enough Heart popup, passing goHide on to _CreatePopup.
 */
using UnityEngine;

public class RPUIPopupNotEnoughHeart : RPUIBase<RPUIPopupNotEnoughHeart>
{
	public static void Create(GameObject goHide, bool IsHeartShop)
	{
		_CreatePopup("Prefabs_v2/Popup/Add Heart/Not Enough Heart", goHide);
	}
}
