/*
 * Loads quest-style CSV rows into S_Data records keyed by id, and builds a second index from map
 * ID to the ids of the quests on that map. Each row's map ID comes from RPUserManager.GetMapID,
 * using the row's level and level_reward columns. As rows arrive, the smallest map ID among
 * non-reward rows is tracked as enableMapID. GetData and GetDataMapList read the two indexes, and
 * Release clears both.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPCSVQuest : GCSVParser
{
	public enum E_TYPE
	{
		None = 0,
		Key,
		Monster,
		Obstacle,
		Summon,
		Bridge,
		DoorKeeper,
		CheckPoint,
		Princess,
		Lock,
		DailyEvent,
		Quest,
		Item,
		FB_Invite,
		FB_Share,
		HeartGift,
        StageClear,
        Rescuer,  
		Boss,
		MBoss,
		TorchLight,
		CampFire,
		Merchant,
		King,

		Total,
	}

	public struct S_Data
	{
		public int nID;
		public int nMapID;
		public E_TYPE eType;
		public int nTargetID;
		/// <summary>
		/// Amount and reward gold are private and can only be reached through nAmount and
		/// nRewardGold, which create the GCryptValue holders on first use.
		/// </summary>
		GCryptValue<int> cvAmount;
		GCryptValue<int> cvRewardGold;
		public string strDescKo;
		public string strDescEn;
		public string strDescJa;
		public string strDescTh;

		public int nAmount { get { if (cvAmount == null) cvAmount = new GCryptValue<int>(); return cvAmount.value; } set { if (cvAmount == null) cvAmount = new GCryptValue<int>(); cvAmount.value = value; } }
		public int nRewardGold { get { if (cvRewardGold == null) cvRewardGold = new GCryptValue<int>(); return cvRewardGold.value; } set { if (cvRewardGold == null) cvRewardGold = new GCryptValue<int>(); cvRewardGold.value = value; } }
	}

    private Dictionary<int, S_Data> m_hashData = null;
    private Dictionary<int, List<int>> m_hashStageID;
    /// <summary>
    /// Starts at int.MaxValue and can only decrease; if no non-reward row is loaded, it stays at
    /// int.MaxValue.
    /// </summary>
    private int m_nEnableMapID = int.MaxValue;

    public RPCSVQuest()
    {
        m_hashData = new Dictionary<int, S_Data>();
        m_hashStageID = new Dictionary<int, List<int>>();
        SetCallback(new FuncNode(OnCallback));
    }

    public Dictionary<int, S_Data> hashData { get { return m_hashData; } }
    public int enableMapID { get { return m_nEnableMapID; } }

    ~RPCSVQuest() { Release(); }

    public override void Release()
    {
        base.Release();
        m_hashData.Clear();
        m_hashStageID.Clear();
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data sData = new S_Data();

        int nLv = GetItem_Int(hashValue, "level");
        // Only a level_reward value of exactly 1 counts as a reward row; 0, 2 or any other value
        // gives false.
        bool bLvRew = GetItem_Int(hashValue, "level_reward") == 1 ? true : false;

        sData.nID = GetItem_Int(hashValue, "id");
        sData.nMapID = RPUserManager.GetMapID(nLv, bLvRew);
        sData.eType = (E_TYPE)GetItem_Int(hashValue, "type");
        sData.nTargetID = GetItem_Int(hashValue, "target_id");
        sData.nAmount = GetItem_Int(hashValue, "amount");
        sData.nRewardGold = GetItem_Int(hashValue, "reward_gold");
        sData.strDescKo = GetItem_Str(hashValue, "descKo");
        sData.strDescEn = GetItem_Str(hashValue, "descEn");
        sData.strDescJa = GetItem_Str(hashValue, "descJa");
        sData.strDescTh = GetItem_Str(hashValue, "descTh");

        if (bLvRew == false)
        {
            // For example, non-reward rows on maps 5, 3 and 7 leave enableMapID at 3.
            m_nEnableMapID = Mathf.Min(m_nEnableMapID, sData.nMapID);
        }

        // A duplicate id throws here, before the map index is touched.
        m_hashData.Add(sData.nID, sData);

        List<int> listTemp = null;
        if (m_hashStageID.TryGetValue(sData.nMapID, out listTemp) == false)
        {
            listTemp = new List<int>();
            m_hashStageID.Add(sData.nMapID, listTemp);
        }

        // Ids are appended in row order, so each map's list follows the CSV order.
        listTemp.Add(sData.nID);
    }

    public S_Data GetData(int nID)
    {
        S_Data sData;
        if (m_hashData.TryGetValue(nID, out sData))
        {
            return sData;
        }

        return new S_Data();
    }

    public List<int> GetDataMapList(int nMapID)
    {
        List<int> list = null;
        if (m_hashStageID.TryGetValue(nMapID, out list))
        {
            // Returns the stored list itself, so changes made by the caller alter the index. An
            // unknown map gives null rather than an empty list.
            return list;
        }

        return null;
    }
}
