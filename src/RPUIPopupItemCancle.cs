/*
 * Opens the Item (Cancel) popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupItemCancle : RPUIBase<RPUIPopupItemCancle>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Item/Item (Cancel)", null);
	}
}
