/*
 * Fills the mission slots for the current map. Each progress entry with a displayable mark takes
 * the next free slot in order, and leftover slots get id -1. With mapID 0, every slot gets -1.
 */
using UnityEngine;

public class RPUIMission : RPUIBase<RPUIMission>
{
	public RPUIMissionSlot[] uiSlot;
	void Start()
	{
		Load();
	}

	public void Load()
	{
		int nSlot = 0;
		if(0 != GSingletonMono<RPStageManager>.Inst.mapID)
		{
			GSingleton<RPMissionManager>.Inst.mapID = GSingletonMono<RPStageManager>.Inst.mapID;
			for( int nIndex = 0; nIndex < GSingleton<RPMissionManager>.Inst.listPrgress.Count; ++nIndex )
			{
				if( nSlot >= uiSlot.Length )
					break;

				RPCSVQuest.S_Data data = GSingletonMono<RPCSVManager>.Inst.mission.GetData(GSingleton<RPMissionManager>.Inst.listPrgress[nIndex]);
				RPMissionManager.E_MARK eMark = RPMissionManager.GetMark(data.eType, data.nTargetID);
				if( eMark != RPMissionManager.E_MARK.Total )
				{
					// The mark must be set before id, since the id setter picks its prefab from
					// the mark.
					uiSlot[nSlot].mark = eMark;
					uiSlot[nSlot].id = GSingleton<RPMissionManager>.Inst.listPrgress[nIndex];
					++nSlot;
				}
			}
		}

		for( int nIndex = nSlot; nIndex < uiSlot.Length; ++nIndex )
		{
			uiSlot[nIndex].id = -1;
		}
	}
}
