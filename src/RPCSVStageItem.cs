/*
 * Maps each stage row to the two items offered for it. The key is the map ID that
 * RPUserManager.GetMapID derives from the row's level and level_reward columns.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPCSVStageItem : GCSVParser
{
	public struct S_Data
	{
		public int nMapID;
		public RPCSVItem.E_ITEM eItemFirst;
		public RPCSVItem.E_ITEM eItemSecond;
	}

	Dictionary<int, S_Data> m_hashData = null;

	public RPCSVStageItem()
	{
		m_hashData = new Dictionary<int, S_Data>();

		SetCallback(new FuncNode(OnCallback));
	}

	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	~RPCSVStageItem() { Release(); }

	public override void Release() 
	{
		base.Release();
		m_hashData.Clear();
	}
	
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data sData = new S_Data();

		int nLv = GetItem_Int(hashValue, "level");
		// Any level_reward value other than 1 is treated as false.
		bool bLvRew = GetItem_Int(hashValue, "level_reward") == 1 ? true : false;

		sData.nMapID			= RPUserManager.GetMapID(nLv, bLvRew);
		sData.eItemFirst		= (RPCSVItem.E_ITEM)GetItem_Int(hashValue, "item1");
		sData.eItemSecond		= (RPCSVItem.E_ITEM)GetItem_Int(hashValue, "item2");

		// Two rows that resolve to the same map ID make Dictionary.Add throw.
		m_hashData.Add(sData.nMapID, sData);
	}

	public S_Data GetData(int nStageID)
	{
		S_Data sData;
		if (m_hashData.TryGetValue(nStageID, out sData))
		{
			return sData;
		}

		// A missing stage returns both items as None.
		return new S_Data();
	}

}
