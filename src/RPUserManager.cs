/*
 * Holds the player's saved progress in one MonoBehaviour singleton: gems, hearts, stars, stage
 * positions, best score per map, friend scores, items, stage locks and sound settings. Most of
 * these values live in GCryptValue wrappers that are created on first access with a default.
 * Load(true) reads every value from the cloud service, applying defaults, and marks the state
 * changed. Save(true) writes the same keys back to the cloud, while Save(false) pushes each value
 * through RPPlayerPrefs and clears the changed flag. Update restores one heart per 1200 seconds up
 * to 3, and rolls over the daily reward and the daily clear count when the local date changes.
 */
using UnityEngine;
using System;
using System.Globalization;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using NBlur;
using System.Linq;

public class RPUserManager : GSingletonMono<RPUserManager>
{
    GCryptValue<int>		m_cvGold; // 다이아
    GCryptValue<int>		m_cvHeart;
    /// <summary>
    /// Time elapsed since dtCharge. Update refreshes it only while hearts are below 3, so it keeps
    /// its last value once hearts are full.
    /// </summary>
    TimeSpan				m_tsCharge;

    GCryptValue<int>		m_cvStageIDNow; // Play Stage Index
    GCryptValue<int>		m_cvStageIDNext;

    int						m_nNewQuestCount;
    int						m_dayClearLevel;

    bool					m_IsResetClearLvCount = false;
    bool					m_IsRewardDaily = false;
    bool					m_IsGameLogin = false;
    bool					m_IsBGMMute = false;
    bool					m_IsSFXMute = false;
    bool					m_IsEVSMute = false;
    int						m_GuideCheck = 0;

    bool					m_LastPrincess = false;
    bool					m_BossMap = false;
    bool					m_LastMerchant = false;



    GCryptValue<int>		m_cvFoot;		//플레이어 발자국 카운트
    GCryptValue<int>		m_cvStar;		//별 카운트

    /// <summary>
    /// Friend id, then map id, then that friend's score and timestamp on that map; filled by
    /// SetFriendScore.
    /// </summary>
    Dictionary<string, Dictionary<int, S_Friend>> m_hashFriendScore = new Dictionary<string, Dictionary<int, S_Friend>>();
    /// <summary>
    /// Friend id to map index. GetFriendMapID returns 1 for any id missing from this table.
    /// </summary>
    Dictionary<string, int> m_hashFriendMapID = new Dictionary<string, int>();

    /// <summary>
    /// Best score per map id, where the map id comes from GetMapID. GetScore inserts a new entry
    /// for any unseen id, so reads also grow this table.
    /// </summary>
    Dictionary<int, GCryptValue<int>> m_hashScore = new Dictionary<int, GCryptValue<int>>();
    /// <summary>
    /// Start of the current heart charge interval. Update moves it forward 1200 seconds per
    /// restored heart, so partial progress toward the next heart carries over.
    /// </summary>
    DateTime m_dtCharge = DateTime.UtcNow;
    DateTime m_dtLogin = new DateTime();
    DateTime m_gmLogin = new DateTime();
    DateTime m_dtInitTime = new DateTime();

    public RPUserManager()
	{
	}
	public bool changed
	{
		get;
		set;
	}

	//플레이어 발바닥 발자국 체크
	public int PlayerFootCount
	{
		// A missing value reads as RPConfig.PLAYER_FOOT_COUNT. The setter builds the wrapper
		// without that start value and overwrites it at once.
		get
		{
			if (m_cvFoot == null)
				m_cvFoot = new GCryptValue<int>(RPConfig.PLAYER_FOOT_COUNT);
			return m_cvFoot.value;
		}
		set
		{
			if (m_cvFoot == null)
				m_cvFoot = new GCryptValue<int>();
			m_cvFoot.value = value;
		}
	}

	bool m_isFirstUpgrade = true;
	public bool isFirstUpgrade
	{
		get { return m_isFirstUpgrade; }
		set
		{
			if(value != m_isFirstUpgrade)
			{
				m_isFirstUpgrade = value;
			}
		}
	}

	//_________________________________
	GCryptValue<int>[] m_UpgradePopCount = new GCryptValue<int>[RPConfig.FAIRY_COUNT];
    /// <summary>
    /// One slot per fairy, so nSel must be in 0..FAIRY_COUNT-1 or the array index throws. The
    /// setter and getter both create an empty wrapper for an unset slot instead of returning null;
    /// the done-count pair below follows the same pattern.
    /// </summary>
    public void SetUpgradePopCount(int nSel, int nCount)
    {
        if (m_UpgradePopCount[nSel] == null)
            m_UpgradePopCount[nSel] = new GCryptValue<int>();
        m_UpgradePopCount[nSel].value = nCount;
    }

    public int GetUpgradePopCount(int nSel)
    {
        if (m_UpgradePopCount[nSel] == null)
            m_UpgradePopCount[nSel] = new GCryptValue<int>();

        return m_UpgradePopCount[nSel].value;
    }

	//_________________________________
	GCryptValue<int>[] m_UpgradeDoneCount = new GCryptValue<int>[RPConfig.FAIRY_COUNT];
    public void SetUpgradeDoneCount(int nSel, int nCount)
    {
        if (m_UpgradeDoneCount[nSel] == null)
            m_UpgradeDoneCount[nSel] = new GCryptValue<int>();
        m_UpgradeDoneCount[nSel].value = nCount;
    }

    public int GetUpgradeDoneCount(int nSel)
    {
        if (m_UpgradeDoneCount[nSel] == null)
            m_UpgradeDoneCount[nSel] = new GCryptValue<int>();

        return m_UpgradeDoneCount[nSel].value;
    }

	//___________________________________________________
	GCryptValue<string>[] KnightGuide = new GCryptValue<string>[6];
    /// <summary>
    /// Six slots, indexed 0..5, each holding a key string; an unset slot gets an empty wrapper on
    /// first access.
    /// </summary>
    public void SetKnightGuideHide(int nSel, string strKey)
    {
        if (KnightGuide[nSel] == null)
            KnightGuide[nSel] = new GCryptValue<string>();
        KnightGuide[nSel].value = strKey;
    }

    public string GetKnightGuideHide(int nSel)
    {
        if (KnightGuide[nSel] == null)
            KnightGuide[nSel] = new GCryptValue<string>();

        return KnightGuide[nSel].value;
    }

    //___________________________________________________
    GCryptValue<int>[] m_WorldClearNum = new GCryptValue<int>[7]; // 각 월드 클리어

    /// <summary>
    /// Seven worlds, indexed 0..6. Load and Save walk these same seven slots under the ClearWorld_
    /// keys.
    /// </summary>
    public void SetWorldClearNum(int nSel, int nCount)
    {
        if (m_WorldClearNum[nSel] == null)
            m_WorldClearNum[nSel] = new GCryptValue<int>();
        m_WorldClearNum[nSel].value = nCount;
    }

    public int GetWorldClearNum(int nSel)
    {
        if (m_WorldClearNum[nSel] == null)
            m_WorldClearNum[nSel] = new GCryptValue<int>();

        return m_WorldClearNum[nSel].value;
    }

    public bool isInit
    {
		get{
			return m_IsInit;
		}
		set
		{
			m_IsInit = value;
		}
	}

	public int GuidCheckNum
	{
		get { return m_GuideCheck; }
		set { m_GuideCheck = value; }
	}

	public System.DateTime gmLogin
	{
		get
		{
			return m_gmLogin;
		}
		set
		{
			m_gmLogin = value;
		}
	}

	// 마지막 플레이 날자..
	public DateTime dtLogin
	{

		get
		{
			return m_dtLogin;
		}

		// Assigning a login date clears the daily flag. On its next frame, Update compares this
		// date against today and can grant the daily reward again.
		set
		{
			m_dtLogin = value;
			m_IsRewardDaily = false;
		}
	}

	// Dia
	public int gold
	{
		get
		{
			if(m_cvGold == null)
				m_cvGold = new GCryptValue<int>();

			return m_cvGold.value;
		}
		set
		{
			if(m_cvGold == null)
				m_cvGold = new GCryptValue<int>();
			m_cvGold.value = value;
		}
	}


	// ㅎㅏㅌ
	public int heartLoad
	{
		// Write-only path used by Load. It stores the count without the heart setter's charge
		// timestamp, push timer or notification side effects.
		set
		{
			if (m_cvHeart == null)
				m_cvHeart = new GCryptValue<int>(); ;

			m_cvHeart.value = value; ;

		}
	}


	public int heart
	{
		get
		{
			// An unset heart count reads as full (3). The setter instead builds an empty wrapper,
			// so its full-to-below-full check sees the wrapper's default, not 3.
			if(m_cvHeart == null)
				m_cvHeart = new GCryptValue<int>(3);

			return m_cvHeart.value;

		}
		set
		{
			if(m_cvHeart == null)
				m_cvHeart = new GCryptValue<int>();

			// Dropping from full to below full starts a fresh charge interval now and saves it.
			// Spending a heart while already below full keeps the running interval.
			if(3 <= m_cvHeart.value &&
				3 > value)
			{
				dtCharge = DateTime.UtcNow;
				GSingletonMono<RPPlayerPrefs>.Inst.SaveCharge();
			}

            // The push timer restarts a 20-minute countdown only after the previous one has run
            // out.
            if (m_rppushTime.IsExpired())
            {
                m_rppushTime.Reset(0, 0, 1200); // 20분    
            }

            // Negative inputs are clamped to zero. The scheduled notice is replaced only when the
            // stored count actually changes.
            int   newHeart		= Mathf.Max(0, value);
            if (m_cvHeart.value != newHeart)
            {
                m_cvHeart.value = newHeart;
                _RemoveNotification();
                if (3 > newHeart)
                {
                    // heartUseCount counts the hearts still missing beyond the one now charging.
                    // Example: setting 1 heart with 500 seconds left on the timer gives 3-1-1 = 1,
                    // so the notice fires after 500 + 1200 = 1700 seconds. Reaching 3 removes the
                    // old notice and schedules none.
                    int heartUseCount = 3 - value - 1;
                    _AddNotification(m_rppushTime.GetRemainSeconds() + 1200 * heartUseCount);
                }
            }
		}
	}
	

	///////////////////////////////
	public int Star
	{
		get
		{
			if(m_cvStar == null)
				m_cvStar = new GCryptValue<int>(0);

			return m_cvStar.value;

		}
		set
		{
			if(m_cvStar == null)
				m_cvStar = new GCryptValue<int>();

			m_cvStar.value = value;
		}
	}
	public DateTime dtCharge
	{
		get
		{
			return m_dtCharge;
		}
		set
		{
			m_dtCharge = value;
		}
	}
	public TimeSpan tsCharge
	{
		get
		{
			return m_tsCharge;
		}
	}


	public bool LastPrincess
	{
		get
		{
			return m_LastPrincess;
		}
		set
		{
			if(value != m_LastPrincess)
			{
				m_LastPrincess = value;
			}
		}
	}

	public bool BossMap
	{
		get
		{
			return m_BossMap;
		}
		set
		{
			if(value != m_BossMap)
			{
				m_BossMap = value;
			}
		}
	}

	public bool LastMerchant
	{
		get
		{
			return m_LastMerchant;
		}
		set
		{
			if(value != m_LastMerchant)
			{
				m_LastMerchant = value;
			}
		}
	}
	//////////////////////////////
	public int nStageIDNow
	{
		get
		{
			if(m_cvStageIDNow == null)
				m_cvStageIDNow = new GCryptValue<int>(-1);

			return m_cvStageIDNow.value;

		}
		set
		{
			if(m_cvStageIDNow == null)
				m_cvStageIDNow = new GCryptValue<int>();

			m_cvStageIDNow.value = value;
		}
	}

	///////////////////////////////////////////
	public int nStageIDNext
	{
		get
		{
			if(m_cvStageIDNext == null)
				m_cvStageIDNext = new GCryptValue<int>(-1);

			return m_cvStageIDNext.value;

		}
		set
		{
			if(m_cvStageIDNext == null)
				m_cvStageIDNext = new GCryptValue<int>();

			m_cvStageIDNext.value = value;
		}
	}

	public int dayClearLvCount
	{
		get
		{
			return m_dayClearLevel;
		}

		set
		{	
			m_dayClearLevel = value;
		}
	}


    /// <summary>
    /// Set by Update on a date rollover; nothing in this class clears it.
    /// </summary>
    public bool isLvCountReset
    {
        get { return m_IsResetClearLvCount; }
        }

    public bool isRewardDaily
    {
        get{return m_IsRewardDaily;}
    }

    public bool isGameLogin
    {
        get{
			return m_IsGameLogin;
		}
		set
		{
			m_IsGameLogin = value;
		}
	}


	public int newQuestCount
	{
		get
		{
			return m_nNewQuestCount;
		}
		set
		{
			m_nNewQuestCount = value;
			// The world map badge is touched only if that UI singleton exists. A count of zero
			// hides the badge; any other count shows it, wrapped in [b] tags.
			if ( null != RPUIBase<RPUIWorldMapStatus>.Inst )
			{
				if ( 0 == m_nNewQuestCount )
				{
					RPUIBase<RPUIWorldMapStatus>.Inst.goQuestNew.SetActive(false);
				}
				else
				{
					RPUIBase<RPUIWorldMapStatus>.Inst.uiLabelQuestNewAmount.text = string.Format("[b]{0}[/b]", value);
					RPUIBase<RPUIWorldMapStatus>.Inst.goQuestNew.SetActive(true);
				}
			}
		}
	}


    //보상맵 체크
    GCryptValue<int>[] m_RewardCount = new GCryptValue<int>[RPConfig.REWARD_MAP_COUNT];
    /// <summary>
    /// id must be in 0..REWARD_MAP_COUNT-1. The stored map number is read back by GetRewardFirst
    /// and saved under the RewardFirst keys.
    /// </summary>
    public void SetRewardFirst(int id, int MapNum)
    {
        if (m_RewardCount[id] == null)
            m_RewardCount[id] = new GCryptValue<int>();
        m_RewardCount[id].value = MapNum;
    }

    public int GetRewardFirst(int id)
    {
        if (m_RewardCount[id] == null)
            m_RewardCount[id] = new GCryptValue<int>();
        return m_RewardCount[id].value;
    }

    // BGM
    public bool isBGMMute
    {
        get { return m_IsBGMMute; }
        set
        {
            m_IsBGMMute = value;
            // Each mute flag is copied to the sound manager immediately, so loading the settings
            // also applies them.
            GSingletonMono<GSoundManager>.Inst.bgmMute = value;
        }
    }

    public bool isSFXMute
    {
        get { return m_IsSFXMute; }
        set
        {
            m_IsSFXMute = value;
            GSingletonMono<GSoundManager>.Inst.sfxMute = value;
        }
    }

    public bool isEVSMute
    {
        get { return m_IsEVSMute; }
        set
        {
            m_IsEVSMute = value;
            GSingletonMono<GSoundManager>.Inst.evsMute = value;
        }
    }

    /// <summary>
    /// Runs every frame. Example: with 1 heart and dtCharge 2500 seconds ago, the loop adds a heart
    /// at 2500 and at 1300, then stops at 100 left, or sooner if hearts reach 3. Here hearts become
    /// 3 and dtCharge moves forward 2400 seconds.
    /// </summary>
    void Update()
    {
        if (3 > heart)
        {
            m_tsCharge = DateTime.UtcNow.Subtract(dtCharge);

            int     nHeart = heart;
            // Each increment goes through the heart setter, which also removes the old notice and
            // schedules a new one while the count is still below 3.
            for ( int nSec = Mathf.FloorToInt((float)m_tsCharge.TotalSeconds) ;1200 <= nSec && 3 > heart ; nSec -= 1200 )
            {
                heart++;

            }
            if (nHeart != heart)
            {
                GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
                // Moving forward by whole intervals, rather than resetting to now, keeps the
                // partial progress toward the next heart.
                dtCharge = dtCharge.AddSeconds(1200 * (heart - nHeart));
                GSingletonMono<RPPlayerPrefs>.Inst.SaveCharge();
            }
        }

        if (!m_IsRewardDaily)
        {
            // Compares the stored login date with today's local date. On the first frame of a new
            // day, it sets the daily reward and reset flags, zeroes the clear count and saves it.
            // The flag then stays set until dtLogin is assigned again.
            if (m_dtLogin.Date != DateTime.Now.Date)
            {
                m_IsRewardDaily = true;
                m_IsResetClearLvCount = true;
                dayClearLvCount = 0;

                GSingletonMono<RPPlayerPrefs>.Inst.SaveDailyLvCleartCount();
			}
		}
	}

	public void SetScore(int nStageID, bool IsReward, int nScore)
	{
		// Reward stages share the score table with normal stages through an offset map id.
		int			nMapID			= GetMapID(nStageID, IsReward);
		SetScore(nMapID, nScore);
	}

	public void	SetScore(int nMapID, int nScore)
	{
		// Reading first guarantees that the entry exists, so the indexer below cannot miss. The
		// stored score can only rise.
		int			nClearScore		= GetScore(nMapID);
		m_hashScore[nMapID].value	= Mathf.Max(nClearScore, nScore);
	}

	public int    GetScore(int nStageID, bool IsReward)
	{
		int			nMapID				= GetMapID(nStageID, IsReward);
		return GetScore(nMapID);
	}

	public int		GetScore(int nMapID)
	{
		GCryptValue<int>	cvScore		= null;
		if(!m_hashScore.TryGetValue(nMapID, out cvScore))
		{
			cvScore		= new GCryptValue<int>();
			m_hashScore.Add(nMapID, cvScore);

		}
		return cvScore.value;

	}
	// FB
	public class S_Friend
	{
		/// <summary>
		/// Score and UTC time for one friend on one map; SetFriendScore overwrites both in place.
		/// </summary>
		public int		nScore;
		public DateTime	dtUTC;

	}

	public Dictionary<string, Dictionary<int, S_Friend>> hashFriendScore
	{
		get
		{
			return m_hashFriendScore;
		}
	}

	/// <summary>
	/// Returns a snapshot of every stored map score as strings keyed by map id, including any zero
	/// entries created by GetScore.
	/// </summary>
	public Dictionary<string, string> GetFBScore()
	{
		Dictionary<string, string>		data		= new Dictionary<string, string>();
		foreach(KeyValuePair<int, GCryptValue<int>> kv in m_hashScore)
		{
			data.Add (kv.Key.ToString(), kv.Value.value.ToString());
		}
		return data;

	}

	public void SetFriendMapID(string id, int mapindex)
	{
		m_hashFriendMapID[id]		= mapindex;
	}

	public int GetFriendMapID(string id)
	{
		if(!m_hashFriendMapID.ContainsKey(id))
			return 1;

		return m_hashFriendMapID[id];
	}

	/// <summary>
	/// Creates the friend's table and the map entry on first use, then overwrites both fields.
	/// Later data for the same friend and map replaces earlier data.
	/// </summary>
	public void SetFriendScore(string id, int mapindex, int score, DateTime dtUTC)
	{
		Dictionary<int, S_Friend> scores					= null;
		if(!m_hashFriendScore.TryGetValue(id, out scores))
		{
			scores		= new Dictionary<int, S_Friend>();

			m_hashFriendScore.Add(id, scores);

		}
		S_Friend	info				= null;
		if(!scores.TryGetValue(mapindex, out info))
		{
			info		= new S_Friend();
			scores.Add(mapindex, info);
		}
		info.nScore				= score;
		info.dtUTC				= dtUTC;
	}

	/// <summary>
	/// Returns null when either the friend or that map is absent.
	/// </summary>
	public S_Friend GetFriendScore(string id, int mapindex)
	{
		Dictionary<int, S_Friend> scores					= null;
		if(m_hashFriendScore.TryGetValue(id, out scores))
		{
			S_Friend info									= null;
			if (scores.TryGetValue(mapindex, out info))
			{
				return info;
			}

		}
		return null;

	}

	/// <summary>
	/// Expects a JSON array of objects, each with an "id" string and a "scores" array of objects
	/// holding mapid, score and a time string. MiniJSON returns integers as long, hence the double
	/// cast. A missing key, a non-array root or an unparsable time throws and does not skip the
	/// entry.
	/// </summary>
	public void SetFriendScoreData(string strData)
	{
		if(string.IsNullOrEmpty(strData))
			return;

		List<object>		lsObject							= Json.Deserialize(strData) as List<object>;
		
		for(int i = 0; i < lsObject.Count; i++)
		{
			Dictionary<string, object> 	dicData					= (Dictionary<string, object>)lsObject[i];
			List<object> lsScore								= (List<object>)dicData["scores"];
			string		id										= (string)dicData["id"];

			for(int j = 0; j < lsScore.Count; j++)
			{
				Dictionary<string, object> dicScore				= (Dictionary<string, object>)lsScore[j];
				SetFriendScore(id, (int)(long)dicScore["mapid"], (int)(long)dicScore["score"], DateTime.Parse((string)dicScore["time"], CultureInfo.InvariantCulture));
			}
			
		}

	}	

	/// <summary>
	/// A reused builder; GetScoreData empties it at the start of each call.
	/// </summary>
	StringBuilder		m_sbScore	= new StringBuilder();
	/// <summary>
	/// Writes scores as mapId&amp;score pairs joined by commas, for example 3&amp;120,10005&amp;80,
	/// which is the format SetScoreData reads back.
	/// </summary>
	public string GetScoreData()
	{
		m_sbScore.Length			= 0;
		foreach(KeyValuePair<int, GCryptValue<int>> kv in m_hashScore)
		{
			if(0 < m_sbScore.Length)
				m_sbScore.Append(",");
			m_sbScore.AppendFormat("{0}&{1}", kv.Key, kv.Value.value);

		}
		return m_sbScore.ToString();
	}

	/// <summary>
	/// An empty string leaves the scores untouched. Otherwise the table is cleared and rebuilt
	/// through SetScore, so a map id that appears twice keeps the higher score. A pair without
	/// '&amp;' throws on the missing second part.
	/// </summary>
	public void SetScoreData(string strData)
	{
		if(string.IsNullOrEmpty(strData))
			return;

		string[]	strMapID		= strData.Split(',');
		m_hashScore.Clear();
		for(int i = 0; i < strMapID.Length; i++)
		{
			string[]	strTmp	= strMapID[i].Split('&');
			SetScore(GValueParse.IntParse(strTmp[0]), GValueParse.IntParse(strTmp[1]));

		}

	}	
	
		
	/// <summary>
	/// Backing field for isInit; starts true.
	/// </summary>
	bool m_IsInit = true;	
	public void SendScore(int nMapID, int nScore)
	{
	}

	public void SendScore(int nStageID, bool IsReward, int nScore)
	{
		SendScore(GetMapID(nStageID, IsReward), nScore);
	}

	string		m_myLanguage	= "EN";

	/// <summary>
	/// With Update true, nAmount is added to the held count, so a negative amount subtracts. With
	/// false, the count is overwritten. eItem's numeric value must be 0..4 to fit the five slots.
	/// </summary>
	public void UpdateItem(RPCSVItem.E_ITEM eItem, int nAmount, bool Update)
	{
		int						nItem			= (int)eItem;
		if(m_cvHaveItem[nItem] == null)
			m_cvHaveItem[nItem]		= new GCryptValue<int>();

		if(Update)
		{
			m_cvHaveItem[nItem].value	+= nAmount;
		}
		else
		{
			m_cvHaveItem[nItem].value	= nAmount;
		}
	}

	public int GetItemAmount(RPCSVItem.E_ITEM eItem)
	{
		int						nItem			= (int)eItem;
		if(m_cvHaveItem[nItem] == null)
			m_cvHaveItem[nItem]		= new GCryptValue<int>();

		return m_cvHaveItem[nItem].value;



	}

	GCryptValue<int>[]	m_cvHaveItem	= new GCryptValue<int>[5];
	/// <summary>
	/// Fourteen stage lock flags, indexed 0..13. Load defaults each one to locked (true).
	/// </summary>
	GCryptValue<bool>[]	m_isLock		= new GCryptValue<bool>[14];

	// ClearScore
	static public int GetMapID(int nStageID, bool IsReward)
	{
		int		nMapID		= nStageID;
		if(IsReward)
			nMapID			= 10000 + nStageID;

		return nMapID;
	}

	public string myLanguage
	{
		get{return m_myLanguage;}
		set
		{
			if (m_myLanguage != value)
			{
				m_myLanguage = value;
			}
		}
	}


	public void SetLockStage(int nLock, bool isLock)
	{
		if(m_isLock[nLock] == null)
			m_isLock[nLock]	= new GCryptValue<bool>();

		m_isLock[nLock].value	= isLock;

	}

	public bool GetIsLockStage(int nLock)
	{
		if(m_isLock[nLock] == null)
			m_isLock[nLock]	= new GCryptValue<bool>();

		return m_isLock[nLock].value;

	}

	public DateTime dtInitTime
	{
		get{
			return m_dtInitTime;
		}
		set
		{
			m_dtInitTime = value;
		}
	}



	/// <summary>
	/// Only the cloud path does anything; passing false leaves the state unchanged. Values go
	/// through the public setters, so the mute flags reach the sound manager and the quest count
	/// refreshes the world map badge. Hearts use heartLoad to skip the charge and notification
	/// logic. Setting changed at the end makes the next Save(false) copy the loaded state to local
	/// prefs.
	/// </summary>
	public void Load(bool cloud)
	{
		if(cloud)
		{
			gold		= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_gold", 30);
			heartLoad		= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_heart", 3);
			Star	= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_Star", 0);

			// The score table is read back through RPCommon.String2Dic, the counterpart of the
			// Dic2String call in Save.
			RPCommon.String2Dic(m_hashScore, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("rmp_usr_m_hashClearScore", string.Empty));

			nStageIDNow				= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_m_nNowStagetIndex", -1);
			nStageIDNext			= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_m_nNextStagetIndex", -1);
			PlayerFootCount			= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_m_PlayerFoot", RPConfig.PLAYER_FOOT_COUNT);
			// A missing key gives false here, although the m_isFirstUpgrade field starts true.
			isFirstUpgrade			= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_FirstUpgrade", false);

			LastPrincess			= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_LastPrincess", false);
			LastMerchant			= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_LastMerchant", false);
			BossMap					= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_BossMap", false);

			myLanguage				= GSingletonMono<GVBCloudServiceManager>.Inst.GetString("rmp_usr_m_Language", "EN");
			newQuestCount			= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_m_newQuest", 0);
			isBGMMute				= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_isBGMMute", true);
			isSFXMute				= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_isSFXMute", true);
			isEVSMute				= GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_m_isEVSMute", true);
			dayClearLvCount						= GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("dailyLvClearCount", 0);

			for(int i = 0; i < 5; i++)
			{
				UpdateItem((RPCSVItem.E_ITEM)i, GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("rmp_usr_m_item" + i, 0), false);
			}

			for (int i = 0; i < 14; ++i)
			{
				SetLockStage(i, GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("rmp_usr_isLockStage"+i, true ));
			}

			for (int i = 0; i < RPConfig.REWARD_MAP_COUNT; ++i)
			{
                SetRewardFirst(i, GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("RewardFirst" + i, 0));
			}

            for ( int i = 0; i < 7; ++i )
            {
                GSingletonMono<RPUserManager>.Inst.SetWorldClearNum(i, GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("ClearWorld_" + i, 0));
            }



            changed = true;

		}
	}

	/// <summary>
	/// A cloud save always writes every key and returns true. A local save returns false and writes
	/// nothing when changed is false.
	/// </summary>
	public bool Save(bool cloud)
	{
		if(cloud)
		{
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_gold", gold);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_heart", heart);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_Star", Star);

			GSingletonMono<GVBCloudServiceManager>.Inst.SetString("rmp_usr_m_hashClearScore", RPCommon.Dic2String<int, int>(m_hashScore));

			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_m_nNowStagetIndex", nStageIDNow);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_m_nNextStagetIndex", nStageIDNext);

			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_m_PlayerFoot", PlayerFootCount);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_FirstUpgrade", isFirstUpgrade);

			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_LastPrincess", LastPrincess);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_LastMerchant", LastMerchant);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_BossMap", BossMap);

			GSingletonMono<GVBCloudServiceManager>.Inst.SetString("rmp_usr_m_Language", myLanguage);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_m_newQuest", newQuestCount);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_isBGMMute", isBGMMute);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_isSFXMute", isSFXMute);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_m_isEVSMute", isEVSMute);
			GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("dailyLvClearCount", dayClearLvCount);


			for(int i = 0; i < 5; i++)
			{
				GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("rmp_usr_m_item" + i, GetItemAmount((RPCSVItem.E_ITEM)i));
			}

			for (int i = 0; i < 14; ++i )
			{
				GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("rmp_usr_isLockStage" + i, GetIsLockStage(i));
			}

            for (int i = 0; i < RPConfig.REWARD_MAP_COUNT; ++i)
            {
                GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("RewardFirst" + i, GetRewardFirst(i));
            }


            for (int i = 0; i < 7; ++i)
            {
                GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("ClearWorld_" + i, GetWorldClearNum(i));
            }

		}
		else
		{
			if(!changed)
				return false;


			GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
			GSingletonMono<RPPlayerPrefs>.Inst.SavePlayerGetStar();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveScore();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIdNow();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
			GSingletonMono<RPPlayerPrefs>.Inst.SavePlayerFootCount();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveFirstUpgrade();
			GSingletonMono<RPPlayerPrefs>.Inst.LastMapPrincess();
			GSingletonMono<RPPlayerPrefs>.Inst.LastMapMerchant();
			GSingletonMono<RPPlayerPrefs>.Inst.BossMapClear();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveNewQuestCount();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveBGM();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveSFX();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveEVS();
			GSingletonMono<RPPlayerPrefs>.Inst.SaveDailyLvCleartCount();


			for(int i = 0; i < 5; i++)
			{
				GSingletonMono<RPPlayerPrefs>.Inst.SaveItem((RPCSVItem.E_ITEM)i);
			}

			for (int i = 0; i < 14; ++i)
			{
				GSingletonMono<RPPlayerPrefs>.Inst.SaveLockStage(i);
			}

			for (int i = 0; i < RPConfig.REWARD_MAP_COUNT; ++i)
			{
				GSingletonMono<RPPlayerPrefs>.Inst.SaveFirstReward(i);
			}

            for (int i = 0; i < 7; ++i)
            {
                GSingletonMono<RPPlayerPrefs>.Inst.SaveWorldClear(i);
            }

			// Cleared only on the local path; a cloud save leaves changed as it was.
			changed				= false;
		}

		return true;
	}
	/// <summary>
	/// With hearts below 3, schedules a notice for when the current push timer ends. Only the time
	/// left on that timer is used, with no extra time for further missing hearts.
	/// </summary>
	public void Notification()
	{
		if(3 <= heart)
			return;	
		_AddNotification(m_rppushTime.GetRemainSeconds());
	}
	RPPushTime m_rppushTime	= new RPPushTime();
	/// <summary>
	/// Stores the returned id under a fixed prefs key and saves it at once, so _RemoveNotification
	/// can cancel this notice later. Each call overwrites the stored id.
	/// </summary>
	public void _AddNotification(long fireAfterSec)
	{
		string strNotiID		= GSingletonMono<GVBNotificationManager>.Inst.Add(string.Empty, string.Empty, "❤❤❤❤❤ 하트 충전 끝!!", "❤❤❤❤❤ 하트 충전 끝!!", "하트를 가득 채웠습니다.", string.Empty, fireAfterSec);
		GCryptPlayerPrefs.SetString(_GetPlayerPrefsID(), strNotiID);
		GCryptPlayerPrefs.Save();
	}
	void _RemoveNotification()
	{
		// Cancels only the last stored notice; an empty stored id means there is nothing to
		// remove.
		string	strNotiID		= GCryptPlayerPrefs.GetString(_GetPlayerPrefsID(), string.Empty);
		if(!string.IsNullOrEmpty(strNotiID))
			GSingletonMono<GVBNotificationManager>.Inst.Remove(strNotiID);

	}
	string _GetPlayerPrefsID()
	{
		return "HeartNotification";
	}
}
