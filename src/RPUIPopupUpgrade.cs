/*
 * Opens the Upgrade popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupUpgrade : RPUIBase<RPUIPopupUpgrade>
{
	public static void Create(RPUIWorldMapFairy uiFairy)
	{
		_CreatePopup("Prefabs_v2/Popup/Upgrade/Upgrade", null);
	}
}
