/*
 * Opens the New Quest popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupNewQuest : RPUIBase<RPUIPopupNewQuest>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Quest/New Quest", null);
	}
}
