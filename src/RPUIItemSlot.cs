/*
 * Puts the two items configured for the current stage's map into the first two slots, so uiItems
 * needs at least two entries.
 */
using UnityEngine;


public class RPUIItemSlot : MonoBehaviour
{
	public RPUIWorldMapStartItem[]           uiItems;

	void Start()
	{
		RPCSVStageItem.S_Data stageItemData = RPCSVManager.Inst.stageItem.GetData(RPUserManager.GetMapID(RPStageManager.Inst.stageID, RPStageManager.Inst.isReward));

		uiItems[0].id = stageItemData.eItemFirst;
		uiItems[1].id = stageItemData.eItemSecond;
	}
}
