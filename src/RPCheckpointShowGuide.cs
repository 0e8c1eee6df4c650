/*
 * Forwards to the RPShowGuide singleton so the stage guide popup can open.
 */
using UnityEngine;

public class RPCheckpointShowGuide : MonoBehaviour 
{
	public void OnFinishAni()
	{
		GSingletonMono<RPShowGuide>.Inst.OnShowGuide();
	}
}
