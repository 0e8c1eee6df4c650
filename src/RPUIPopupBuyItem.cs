/*
 * Opens the Buy Item popup prefab through _CreatePopup with a null goHide.
 */
using UnityEngine;

public class RPUIPopupBuyItem : RPUIBase<RPUIPopupBuyItem>
{
	public static void Create(RPCSVItem.E_ITEM eItem)
	{
		_CreatePopup("Prefabs_v2/Popup/Item/Buy Item", null);
	}
}
