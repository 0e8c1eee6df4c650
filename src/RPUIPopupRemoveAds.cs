/*
 * Opens the Remove Ads popup prefab with a null goHide.
 */
using UnityEngine;

public class RPUIPopupRemoveAds : RPUIBase<RPUIPopupRemoveAds>
{
	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Shop/Remove Ads", null);
	}
}
