/*
 * Opens the Exit message popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupExit : RPUIBase<RPUIPopupExit>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Message/Message (Exit)", null);
	}
}
