/*
 * Opens the Max Level Clear popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupMaxLevelClear : RPUIBase<RPUIPopupMaxLevelClear>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Worldmap/Max Level Clear", null);
	}
}
