/*
 * Opens the Quest popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIQuest : RPUIBase<RPUIQuest>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Quest/Quest", null);
	}
}
