/*
 * Chooses the land or sea backdrop of the level-clear popup from the stage number and plays
 * matching sounds. Sea gets a boat sound and a random sea voice; land gets a horse-run sound and a
 * random land voice.
 */
using UnityEngine;


public class RPUILevelClearLandCheck : RPUIBase<RPUILevelClearLandCheck>
{
	//************************************************************
	// 
	//============================================================
	public GameObject	goLand;
	public GameObject	goSea;


	//************************************************************
	// 
	//============================================================
	public void SetBg( int nStageID, bool isReward )
	{
		// Sea applies for stages 80 to 101 or reward stage 4. For example, stage 90 gives sea and
		// stage 102 gives land.
		if( (79 < nStageID && nStageID < 102) || (isReward && nStageID == 4) )
		{
			goSea.gameObject.SetActive(true);
			goLand.gameObject.SetActive(false);
			//배소리 
			GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX+ "Boat", false);
			//유저 대사
			GSoundManager.Inst.AddRnd(RPVoiceList.Inst.seaLevelStartVoice, false, null, 0.5f);
		}
		else if( (309 < nStageID && nStageID < 335) || (isReward && nStageID == 12) )
		{
			// Second sea range: stages 310 to 334, or reward stage 12.
			goSea.gameObject.SetActive(true);
			goLand.gameObject.SetActive(false);
			//배소리 
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX+ "Boat", false);
			//유저 대사
			GSoundManager.Inst.AddRnd(RPVoiceList.Inst.seaLevelStartVoice, false, null, 0.5f);
		}
		else
		{
			goSea.gameObject.SetActive(false);
			goLand.gameObject.SetActive(true);
			//말소리 
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX+ "HorseRun", false);
            GSoundManager.Inst.AddRnd(RPVoiceList.Inst.landLevelStartVoice, false, null, 0.5f);
		}
	}
}
