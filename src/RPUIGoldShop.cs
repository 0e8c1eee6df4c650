/*
 * Opens the Gold Shop popup prefab, passing goHide on to _CreatePopup.
 */
using UnityEngine;

public class RPUIGoldShop : RPUIBase<RPUIGoldShop>
{
	public static GameObject Create(GameObject goHide)
	{
		return _CreatePopup("Prefabs_v2/Popup/Shop/Gold Shop", goHide);
	}
}
