/*
 * Spawns the gold-pickup effect prefab under the HUD's effect anchor, resets its position and
 * scale, and records it in GetGold.g_goFX.
 */
using UnityEngine;

public class RPFxDailyGift : RPUIBase<RPFxDailyGift>
{
	public static GameObject Create()
	{
		GameObject goFx = Instantiate(Resources.Load("Prefabs_v2/Popup/Daily Gift/Fx Get Gold")) as GameObject;
		Transform trans = goFx.transform;
		trans.parent = GameObject.Find("UI Root Pop/Panel (HUD)/Top/Fx Location (Get Gold)").transform;

		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;

		GetGold.g_goFX = goFx;

		return goFx;
	}

}
