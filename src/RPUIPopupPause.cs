/*
 * Opens the Pause popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupPause : RPUIBase<RPUIPopupPause>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Pause/Pause", null);
	}
}
