/*
 * Opens the Get Reward popup prefab through _CreatePopup with a null goHide.
 */
using UnityEngine;

public class RPUIPopupGetReward : RPUIBase<RPUIPopupGetReward>
{
	public static void Create(int nStar)
	{
		_CreatePopup("Prefabs_v2/Popup/Worldmap/Get Reward", null);
	}
}
