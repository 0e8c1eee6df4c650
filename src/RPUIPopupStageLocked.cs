/*
 * Opens the Stage Locked popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupStageLocked : RPUIBase<RPUIPopupStageLocked>
{
	public static void Create(RPUIWorldMapLock uiLock)
	{
		_CreatePopup("Prefabs_v2/Popup/Worldmap/Stage Locked", null);
	}
}
