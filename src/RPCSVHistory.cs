/*
 * Parses history CSV rows into S_Data records keyed by the row's Level value. GetData looks a
 * record up by that level and returns an empty record when the level is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPCSVHistory : GCSVParser
{
	private Dictionary<int, S_Data> m_hashData = null;

	public RPCSVHistory()
	{
		m_hashData = new Dictionary<int, S_Data>();

		SetCallback(new FuncNode(OnCallback));
	}

	public Dictionary<int, S_Data> hashData { get { return m_hashData; } }

	~RPCSVHistory() { Release(); }

	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data sData = new S_Data();

		sData.nLevel = GetItem_Int(hashValue, "Level");
		sData.WorldNum = GetItem_Int(hashValue, "worldNum");
		sData.HistroyKey = GetItem_Str(hashValue, "histroyKey");

		// The key is the level, so two rows with the same Level make Dictionary.Add throw.
		m_hashData.Add(sData.nLevel, sData);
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

	public struct S_Data
	{
		public int nLevel;
		public int WorldNum;		

		public string HistroyKey;
	}

}
