/*
 * Keeps the player's accepted quests with their progress amounts and the IDs of completed quests,
 * and saves and restores both. Every insertion re-sorts its list by quest ID, because UpdateAccept
 * and AddComplete look entries up with BinarySearch. UpdateAccept adds open quests for maps the
 * player has scored on. Update advances their amounts and records first-time changes in
 * RPUIQuestList's static collections, and AddComplete moves a quest from accepted to completed.
 * The Get/Set Data methods convert both lists to and from comma-separated strings for Load and
 * Save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class RPQuestManager : GSingleton<RPQuestManager>
{
	public class S_Quest
	{
		public int nID;
		/// <summary>
		/// The value holder is created lazily on the first get or set, so a fresh S_Quest can be
		/// read without setting nAmount first.
		/// </summary>
		public int nAmount 
		{
			get { 
				if(cvAmount == null) {
					cvAmount = new GCryptValue<int>();
				}
				return cvAmount.value; 
			}
			set { 
				if(cvAmount == null) {
					cvAmount = new GCryptValue<int>();
				}
				cvAmount.value = value; 
			}
		}
		private GCryptValue<int> cvAmount;		
	}
	
	public class CompAccept : IComparer<RPQuestManager.S_Quest>
	{
		public int Compare(RPQuestManager.S_Quest lhs, RPQuestManager.S_Quest rhs)
		{
			//오른차순
			if (lhs.nID < rhs.nID) return -1;
			if (lhs.nID > rhs.nID) return 1;
			
			return 0;
		}
	}
	private List<int> m_listComplete = new List<int>();
	private List<S_Quest> m_listAccept = new List<S_Quest>();

	/// <summary>
	/// Reused as the search key for BinarySearch on m_listAccept; only its nID is ever set.
	/// </summary>
	private S_Quest m_stQuestFind = new S_Quest();
	private StringBuilder m_sbAccept = new StringBuilder();
	private StringBuilder m_sbComplete = new StringBuilder();	

	/// <summary>
	/// Set by a cloud Load and cleared by a local Save. A local Save writes nothing while it is
	/// false.
	/// </summary>
	public bool changed{ get; set; }
	public List<int> listComplete { get { return m_listComplete; } }
	public List<RPQuestManager.S_Quest> listAccept { get { return m_listAccept; } }
	
	public int UpdateAccept()
	{	int nCount = 0;
		foreach(KeyValuePair<int, RPCSVQuest.S_Data> it in GSingletonMono<RPCSVManager>.Inst.quest.hashData)
		{
			// A quest qualifies when its map has a positive score and its ID is not completed. A
			// negative BinarySearch result means the ID is absent.
			if(0 < GSingletonMono<RPUserManager>.Inst.GetScore(it.Value.nMapID) && 0 > m_listComplete.BinarySearch(it.Key))
			{
				m_stQuestFind.nID = it.Key;
				if(0 > m_listAccept.BinarySearch(m_stQuestFind, new RPQuestManager.CompAccept()))
				{
					AddAccept(it.Key);
					++nCount;
				}
			}
		}		
		
		// Saves only when at least one quest was added.
		if(0 < nCount) GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestAccept();
		
		return nCount;
	}
	public bool Update(RPCSVQuest.E_TYPE eType, int nAmount = 1, int nTargetID = 0)
	{
		bool bChanged = false;
		for(int i=0; i<m_listAccept.Count; ++i)
		{
			RPCSVQuest.S_Data stData = GSingletonMono<RPCSVManager>.Inst.quest.GetData(m_listAccept[i].nID);
			if(eType != stData.eType) continue;
			if(0 != stData.nTargetID && nTargetID != stData.nTargetID) continue;
			// Quests already at their target are skipped, so they are not added to the UI
			// collections again.
			if(m_listAccept[i].nAmount >= stData.nAmount) continue;
			
			if(m_listComplete.Contains(m_listAccept[i].nID) == false)
			{
				if(RPUIQuestList.m_ListQuest.Contains(m_listAccept[i]) == false)
				{
					RPUIQuestList.m_ListQuest.Add(m_listAccept[i]);
				}
				// Keeps only the amount from before the first increment. Example: at 2 of 5, an
				// event of +1 stores 2 and sets 3; a second event keeps 2 and sets 4.
				if(RPUIQuestList.Dic_QuestValue.ContainsKey(m_listAccept[i].nID) == false)		// 이전 퀘스트 상태값 입력
				{
					RPUIQuestList.Dic_QuestValue.Add(m_listAccept[i].nID, m_listAccept[i].nAmount);
				}
			}
			
			m_listAccept[i].nAmount += nAmount;
			// Clamped so the amount never exceeds the quest's target stData.nAmount.
			m_listAccept[i].nAmount = Mathf.Min(m_listAccept[i].nAmount, stData.nAmount);
			bChanged = true;
		}
		
		if(bChanged) GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestAccept();
		
		return bChanged;
	}
	
	public void AddComplete(int nID, bool IsUpdate)
	{
		//only add..
		if(0 <= m_listComplete.BinarySearch(nID)) return;
		
		// Re-sorting after each add keeps BinarySearch valid for later calls.
		m_listComplete.Add(nID);
		m_listComplete.Sort();
		
		// With IsUpdate false, as SetCompleteData passes while loading, the ID is only recorded:
		// accepted quests are left alone and nothing is saved.
		if(IsUpdate)
		{
			m_stQuestFind.nID = nID;
			int nIndex = m_listAccept.BinarySearch(m_stQuestFind, new RPQuestManager.CompAccept());
			if(0 <= nIndex)
			{
				m_listAccept.RemoveAt(nIndex);
				GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestAccept();
			}
			
			GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestComplete();
		}
	}
	
	public void AddAccept(int nID)
	{
		AddAccept(nID, 0);
	}
	
	/// <summary>
	/// There is no duplicate check here; UpdateAccept tests with BinarySearch before calling.
	/// Sorting keeps the list ordered for those searches.
	/// </summary>
	public void AddAccept(int nID, int nAmount)
	{
		S_Quest stQuest = new S_Quest();
		stQuest.nID = nID;
		stQuest.nAmount = nAmount;
		m_listAccept.Add(stQuest);
		m_listAccept.Sort(new CompAccept());
	}
	
	public S_Quest GetQuestData(int nID)
	{
		for(int i=0; i<m_listAccept.Count; ++i)
		{
			if(m_listAccept[i].nID != nID) continue;
			
			return m_listAccept[i];
		}
			
		// Found by a linear scan; returns null when the ID is not in the accepted list.
		return null;
	}
	
	public string GetAcceptData()
	{
		m_sbAccept.Length = 0;
		for(int i=0; i<m_listAccept.Count; ++i)
		{
			if(0 < i) m_sbAccept.Append(",");
			// Produces entries like 3&2,7&0 for quest 3 at amount 2 and quest 7 at amount 0.
			m_sbAccept.AppendFormat("{0}&{1}", m_listAccept[i].nID, m_listAccept[i].nAmount);
		}
		
		return m_sbAccept.ToString();
	}
	
	public void SetAcceptData(string strData)
	{
		// Null or empty input leaves the current list as it is. Otherwise the list is rebuilt, and
		// every entry needs an '&' between ID and amount.
		if(string.IsNullOrEmpty(strData)) return;
		
		string[] strSplit = strData.Split(',');
		m_listAccept.Clear();
		for(int i=0; i<strSplit.Length; ++i)
		{
			string[] strIDAmount = strSplit[i].Split('&');
			AddAccept(GValueParse.IntParse(strIDAmount[0]), GValueParse.IntParse(strIDAmount[1]));
		}
	}
	
	public string GetCompleteData()
	{
		m_sbComplete.Length = 0;
		for(int i=0; i<m_listComplete.Count; ++i)
		{
			if(0 < i) m_sbComplete.Append(",");
			// Gives the IDs in ascending order joined by commas, for example 4,9.
			m_sbComplete.Append(m_listComplete[i]);
		}
		
		return m_sbComplete.ToString();	
	}
	
	public void SetCompleteData(string strData)
	{
		if(string.IsNullOrEmpty(strData)) return;
		
		string[] strSplit = strData.Split(',');
		m_listComplete.Clear();
		for(int i=0; i<strSplit.Length; ++i)
		{
			// AddComplete skips duplicates and sorts, so restored IDs end up unique and ordered.
			AddComplete(GValueParse.IntParse(strSplit[i]), false);
		}
	}
	
	public void Load(bool cloud)
	{
		// A non-cloud Load does nothing.
		if(cloud) 
		{
			SetCompleteData(GSingletonMono<GVBCloudServiceManager>.Inst.GetString("rmp_usr_m_CompletQuest", string.Empty));
			SetAcceptData(GSingletonMono<GVBCloudServiceManager>.Inst.GetString("rmp_usr_m_AcceptQuest", string.Empty));
			
			// Marks the data so that the next local Save writes it to player prefs.
			changed = true;
		}
	}
	
	public bool Save(bool cloud)
	{
		// A cloud save always writes both strings and returns true; a local save writes only when
		// changed is set.
		if(cloud)
		{
			GSingletonMono<GVBCloudServiceManager>.Inst.SetString("rmp_usr_m_CompletQuest", GetCompleteData());
			GSingletonMono<GVBCloudServiceManager>.Inst.SetString("rmp_usr_m_AcceptQuest", GetAcceptData());
		}
		else
		{
			if(false == changed) return false;
			
			GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestComplete();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveQuestAccept();
			
			changed = false;
		}
		
		return true;
	}
}
