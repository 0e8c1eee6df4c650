/*
 * The parameterless Create passes a null goHide to the overload that opens the popup.
 */
using UnityEngine;

public class RPUIPopupNotEnoughGold : RPUIBase<RPUIPopupNotEnoughGold>
{
	public static void Create()
	{
		Create(null);
	}

	public static void Create(GameObject goHide)
	{
		_CreatePopup("Prefabs_v2/Popup/Shop/Not Enough Gold", goHide);
	}
}
