/*
 * Reads stage-lock rows into S_Data records keyed by id, each holding a star count kept in a
 * GCryptValue. GetData returns a default record for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPCSVStageLock : GCSVParser
{
	public struct S_Data
	{
		public int nID;
		public GCryptValue<int> cvStar;

		/// <summary>
		/// Creates the holder on first access, because a fresh struct has cvStar null.
		/// </summary>
		public int nStar { get { if (cvStar == null) cvStar = new GCryptValue<int>(); return cvStar.value; } set { if (cvStar == null) cvStar = new GCryptValue<int>(); cvStar.value = value; } }
	}

	Dictionary<int, S_Data> m_hashData = null;

	public RPCSVStageLock()
	{
		m_hashData = new Dictionary<int, S_Data>();
		SetCallback(new FuncNode(OnCallback));
	}

	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	~RPCSVStageLock() { Release(); }

	public override void Release() 
	{
		base.Release();
		m_hashData.Clear();
	}
	
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data sData = new S_Data();
		sData.nID = GetItem_Int(hashValue, "id");
		sData.nStar = GetItem_Int(hashValue, "star");
		// A repeated id throws from Dictionary.Add.
		m_hashData.Add(sData.nID, sData);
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

}
