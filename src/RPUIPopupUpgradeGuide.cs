/*
 * Opens the Upgrade Guide popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupUpgradeGuide : RPUIBase<RPUIPopupUpgradeGuide>
{
	public static void Create(int nFairyLv)
	{
		_CreatePopup("Prefabs_v2/Popup/Upgrade/Upgrade Guide", null);
	}
}
