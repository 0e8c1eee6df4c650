/*
 * Opens the Sleep Pill (Disable) popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupSleepPillDisable : RPUIBase<RPUIPopupSleepPillDisable>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Item/Sleep Pill (Disable)", null);
	}
}
