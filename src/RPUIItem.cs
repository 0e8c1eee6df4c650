/*
 * Handles a click on an in-stage item button. If the player owns the item, it switches the stage
 * into that item's use state and spends one; otherwise it opens a purchase popup. uiParent must be
 * set before a click, because the owned branch reads it.
 */
using UnityEngine;


public class RPUIItem : MonoBehaviour
{
	public RPCSVItem.E_ITEM type;

	private RPUIWorldMapStartItem m_uiParent;

	//************************************************************
	// 
	//============================================================
	public RPUIWorldMapStartItem uiParent
	{
		set { m_uiParent = value; }
	}

	//*************************************************************
	// 
	//============================================================
	public void OnClickItem()
	{
		if(0 < RPUserManager.Inst.GetItemAmount(type))
		{
			// Owned items do nothing on the world map or while the stage is not Idle. Both checks
			// run before any count changes.
			if(m_uiParent.isWorldMap) return;
			if(RPStageManager.Inst.state != RPStageManager.E_STATE.Idle) return;

			switch(type)
			{
				case RPCSVItem.E_ITEM.Hammer:	RPStageManager.Inst.state = RPStageManager.E_STATE.UseItemHammer;	break;
				case RPCSVItem.E_ITEM.Summon:	RPStageManager.Inst.state = RPStageManager.E_STATE.UseItemSummon;	break;
				case RPCSVItem.E_ITEM.Sleep:	RPStageManager.Inst.state = RPStageManager.E_STATE.UseItemSleep;	break;
				case RPCSVItem.E_ITEM.Sword:		RPStageManager.Inst.state = RPStageManager.E_STATE.UseItemSword;	break;
			}

			RPShowGuide.Inst.ShowItemCancleGuide();

			// Quest and mission progress are counted, and the item is removed and saved, at the
			// moment it is selected. Types outside the four listed cases keep the current state
			// but still go through these steps.
			RPQuestManager.Inst.Update(RPCSVQuest.E_TYPE.Item, 1, (int)type);
			RPMissionManager.Inst.Update(RPCSVQuest.E_TYPE.Item, 1, (int)type);

			RPUserManager.Inst.UpdateItem(type, -1, true);
			RPPlayerPrefs.Inst.SaveItem(type);
		}
		else
		{
			if(RPStageManager.Inst.state != RPStageManager.E_STATE.Idle) return;

			RPUIPopupBuyItem.Create(type);
		}
	}
}
