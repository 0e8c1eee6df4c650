/*
 * Opens the Upgrade (Disable) popup, passing goHide on to _CreatePopup.
 */
using UnityEngine;

public class RPUIPopupUpgradeDisable : RPUIBase<RPUIPopupUpgradeDisable>
{
	public static void Create(GameObject goHide)
	{
		_CreatePopup("Prefabs_v2/Popup/Upgrade/Upgrade (Disable)", goHide);
	}
}
