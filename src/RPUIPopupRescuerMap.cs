/*
 * Adds the rescuer CharTalk still cut via RPStillCut; this class opens no popup itself.
 */
using UnityEngine;

public class RPUIPopupRescuerMap : RPUIBase<RPUIPopupRescuerMap>
{
	public static void RescuerStillCut()
	{
		RPStillCut.AddStillCut("CharTalk (Rescuer)");
	}
}
