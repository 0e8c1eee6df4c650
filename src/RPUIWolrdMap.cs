/*
 * Opens the world map select popup; it also holds a static ResetFairy flag.
 */
using UnityEngine;

public class RPUIWolrdMap : RPUIBase<RPUIWolrdMap>
{
	public static bool ResetFairy = false;

	public static void Create()
	{
		_CreatePopup("Prefabs_v2/Popup/Worldmap/Worldmap (Select)", null);
	}
}
