/*
 * Create sets the static IsShowGuide flag, then opens the stage guide popup; this class never
 * clears the flag.
 */
using UnityEngine;

public class RPUIPopupGuide : RPUIBase<RPUIPopupGuide>
{
	public static bool IsShowGuide = false;

	public static void Create(int nStageID)
	{
		IsShowGuide = true;
		_CreatePopup("Prefabs_v2/Popup/Guide/Knight Guide (Stage)", null);
	}
}
