/*
 * Instantiates the connect-failed message prefab itself instead of calling _CreatePopup, under
 * goParent with zero position and unit scale; goParent must not be null.
 */
using UnityEngine;

public class RPUIPopupConnectFailed : RPUIBase<RPUIPopupConnectFailed>
{
	public static GameObject Create(GameObject goParent)
	{
		GameObject go = Instantiate(Resources.Load("Prefabs_v2/Popup/Message/Message (ConnectFailed)")) as GameObject;

		Transform tm = go.transform;
		tm.parent = goParent.transform;
		tm.localPosition = Vector3.zero;
		tm.localScale = Vector3.one;

		return go;
	}
}
