/*
 * Tracks per-map mission progress and maps quest types to HUD mark prefab paths. Setting mapID
 * loads that map's mission ID list and drops all stored amounts. Update then walks that list for
 * each game event and raises the amounts of matching missions, capped at each mission's target,
 * and GetAmount reads them back. The static GetMark turns a quest type and target into an E_MARK,
 * and GetMarkResID turns that mark into a prefab resource path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RPMissionManager : GSingleton<RPMissionManager>
{
	/// <summary>
	/// Monster0 to Monster10 and Obstacle0 to Obstacle10 must stay contiguous and in this order,
	/// because GetMark reaches them by adding a target ID to Monster0 or Obstacle0.
	/// </summary>
	public enum E_MARK : int
	{
		Key,
		CheckPoint,
		Princess,
		DoorKeeper,
		Bidge,
		Obstacle0,
		Obstacle1,
		Obstacle2,
		Obstacle3,
		Obstacle4,
		Obstacle5,
		Obstacle6,
		Obstacle7,
		Obstacle8,
		Obstacle9,
		Obstacle10,
		Monster0,
		Monster1,
		Monster2,
		Monster3,
		Monster4,
		Monster5,
		Monster6,
		Monster7,
		Monster8,
		Monster9,
		Monster10,
		Summon,
		Rescuer,
		Boss,
		MBoss,
		TorchLight,
		CampFire,
		Merchant,
		King,
		
		Total,
	}
	
	public struct S_Mark
	{
		public E_MARK eMark;
		public int nID;
	}
	
	public class S_Quest
	{
		public int nID;
		public int nAmount;
	}
	
	/// <summary>
	/// Orders S_Quest entries by ascending nID, and equal IDs compare as 0.
	/// </summary>
	public class CompAccept : IComparer<RPMissionManager.S_Quest>
	{
		public int Compare(RPMissionManager.S_Quest lhs, RPMissionManager.S_Quest rhs)
		{
			//오른차순
			if (lhs.nID < rhs.nID) return -1;
			if (lhs.nID > rhs.nID) return 1;
			
			return 0;
		}
	}
	
	/// <summary>
	/// Mission IDs for the current map; the mapID setter replaces the whole list.
	/// </summary>
	private List<int> m_listPrgress = new List<int>();
	/// <summary>
	/// Progress keyed by mission ID. An entry is created only when Update first sees a matching
	/// event, so an ID with no entry reads as 0 through GetAmount.
	/// </summary>
	private Dictionary<int, GCryptValue<int>> m_hashAmount = new Dictionary<int, GCryptValue<int>>();

	public int mapID
	{
		// Write-only. Assigning a map swaps in its mission list and clears all progress, so
		// switching maps resets every amount.
		set	
		{
			m_listPrgress = GSingletonMono<RPCSVManager>.Inst.mission.GetDataMapList(value);
			m_hashAmount.Clear();
		}
	}
	public List<int> listPrgress { get { return m_listPrgress; } }
	
	/// <summary>
	/// Returns true if at least one mission amount grew during this call.
	/// </summary>
	public bool Update(RPCSVQuest.E_TYPE eType, int nAmount, int nTargetID)
	{
		bool bChanged = false;
		for(int i=0; i<m_listPrgress.Count; ++i)
		{
			RPCSVQuest.S_Data stData = GSingletonMono<RPCSVManager>.Inst.mission.GetData(m_listPrgress[i]);
			if(eType != stData.eType) continue;
			// A mission whose target ID is 0 accepts events for any target; otherwise the event's
			// nTargetID must match exactly.
			if(0 != stData.nTargetID && nTargetID != stData.nTargetID) continue;
			
			GCryptValue<int> cv_amount = null;
			if(!m_hashAmount.TryGetValue(m_listPrgress[i], out cv_amount))
			{
				cv_amount = new GCryptValue<int>();
				m_hashAmount.Add(m_listPrgress[i], cv_amount);	
			}
			
			// Missions already at their target are skipped. Example: target 5, stored 4, event
			// adds 3, so 4+3=7 is clamped to 5 and bChanged becomes true. A later event leaves it
			// at 5, and Update returns false if nothing else matches.
			if(cv_amount.value < stData.nAmount)
			{
				cv_amount.value += nAmount;
				cv_amount.value = Mathf.Min(cv_amount.value, stData.nAmount);
				bChanged = true;
			}
		}
		
		return bChanged;
	}
	
	public int GetAmount(int nID)
	{
		GCryptValue<int> cv_amount = null;
		if(m_hashAmount.TryGetValue(nID, out cv_amount))
		{
			return cv_amount.value;
		}
		
		return 0;
	}
	
	//static
	public static E_MARK GetMark(RPCSVQuest.E_TYPE eType, int nTargetID)
	{
		switch(eType)
		{
			// Monster and Obstacle marks are offsets into their blocks: Monster with nTargetID 3
			// gives Monster0+3 = Monster3. Only nTargetID 0 through 10 stays inside the block.
			case RPCSVQuest.E_TYPE.Monster: return (E_MARK)((int)E_MARK.Monster0 + nTargetID);
			case RPCSVQuest.E_TYPE.Obstacle: return (E_MARK)((int)E_MARK.Obstacle0 + nTargetID);
			case RPCSVQuest.E_TYPE.Summon: return E_MARK.Summon;
			case RPCSVQuest.E_TYPE.Bridge: return E_MARK.Bidge;
			case RPCSVQuest.E_TYPE.DoorKeeper: return E_MARK.DoorKeeper;
			case RPCSVQuest.E_TYPE.CheckPoint: return E_MARK.CheckPoint;
			case RPCSVQuest.E_TYPE.Princess: return E_MARK.Princess;	
			case RPCSVQuest.E_TYPE.Rescuer: 	return E_MARK.Rescuer;
			case RPCSVQuest.E_TYPE.Boss: 			return E_MARK.Boss;
			case RPCSVQuest.E_TYPE.MBoss: 		return E_MARK.MBoss;
			case RPCSVQuest.E_TYPE.Key: 			return E_MARK.Key;
			case RPCSVQuest.E_TYPE.TorchLight: return E_MARK.TorchLight;
			case RPCSVQuest.E_TYPE.CampFire: 	return	E_MARK.CampFire;
			case RPCSVQuest.E_TYPE.Merchant: 	return E_MARK.Merchant;
			case RPCSVQuest.E_TYPE.King: 			return E_MARK.King;	
		}
		
		// Quest types without a case fall back to Total.
		return E_MARK.Total;
	}
	
	public static string GetMarkResID(E_MARK eMark)
	{
		string subBasePath = "Prefabs_v2/HUD(InGame) Puzzle Navi/Sub Mission/";
		string mainBasePath = "Prefabs_v2/HUD(InGame) Puzzle Navi/Main Mission/";
		
		// Main-mission marks use the Main Mission folder and the rest use the Sub Mission folder.
		// Boss and MBoss share one prefab, as do Obstacle0 and Obstacle1, and Monster0 and
		// Monster1.
		switch(eMark)
		{
			case E_MARK.CheckPoint: 	return mainBasePath + "Mission-CheckPoint";
			case E_MARK.Princess: 		return mainBasePath + "Mission-Princess";
			case E_MARK.Rescuer: 		return mainBasePath + "Mission-Rescuer";
			case E_MARK.Boss: 			return mainBasePath + "Mission (Empty)";
			case E_MARK.MBoss: 		return mainBasePath + "Mission (Empty)";
			case E_MARK.CampFire: 		return mainBasePath + "Mission-Camp";
			case E_MARK.Merchant: 		return mainBasePath + "Mission-Trader";
			case E_MARK.King: 			return mainBasePath + "Mission-King";
			
			case E_MARK.Key: 				return subBasePath + "Mission-Key";
			case E_MARK.DoorKeeper: 	return subBasePath + "Mission-DoorKeeper";
			case E_MARK.Bidge: 			return subBasePath + "Mission-Bridge";
			case E_MARK.Obstacle0: 	return subBasePath + "Mission-Obstacle-1";
			case E_MARK.Obstacle1: 	return subBasePath + "Mission-Obstacle-1";
			case E_MARK.Obstacle2: 	return subBasePath + "Mission-Obstacle-2";
			case E_MARK.Obstacle3: 	return subBasePath + "Mission-Obstacle-3";
			case E_MARK.Obstacle4: 	return subBasePath + "Mission-Obstacle-4";
			case E_MARK.Obstacle5: 	return subBasePath + "Mission-Obstacle-5";
			case E_MARK.Obstacle6: 	return subBasePath + "Mission-Obstacle-6";
			case E_MARK.Obstacle7: 	return subBasePath + "Mission-Obstacle-7";
			case E_MARK.Obstacle8: 	return subBasePath + "Mission-Obstacle-8";
			case E_MARK.Obstacle9: 	return subBasePath + "Mission-Obstacle-9";
			case E_MARK.Obstacle10: return subBasePath + "Mission-Obstacle-10";
			
			case E_MARK.Monster0: 	return subBasePath + "Mission-Monster1";
			case E_MARK.Monster1: 	return subBasePath + "Mission-Monster1";
			case E_MARK.Monster2: 	return subBasePath + "Mission-Monster2";
			case E_MARK.Monster3: 	return subBasePath + "Mission-Monster3";
			case E_MARK.Monster4: 	return subBasePath + "Mission -Monster4";
			case E_MARK.Monster5: 	return subBasePath + "Mission-Monster5";
			case E_MARK.Monster6: 	return subBasePath + "Mission-Monster6";
			case E_MARK.Monster7: 	return subBasePath + "Mission-Monster7";
			case E_MARK.Monster8: 	return subBasePath + "Mission-Monster8";
			case E_MARK.Monster9: 	return subBasePath + "Mission-Monster9";
			case E_MARK.Monster10: 	return subBasePath + "Mission-Monster10";
			
			case E_MARK.Summon: 	return subBasePath + "Mission-Fellow";
		}
		
		// TorchLight, Total and any other mark without a case yield an empty path.
		return string.Empty;
	}
}
