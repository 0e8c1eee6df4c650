/*
 * Opens the SetLanguage message popup prefab with a null goHide.
 */
using UnityEngine;

public class WFUIPopupSetLanguage : RPUIBase<WFUIPopupSetLanguage>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Message/Message (SetLanguage)", null);
	}
}
