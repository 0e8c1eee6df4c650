/*
 * Persists user state between sessions through GCryptPlayerPrefs, moving values between stored
 * keys and the RPUserManager and RPQuestManager singletons. Awake restores the init and sound
 * flags and then disables the component; Load reads everything else, with a default for each key.
 * Each Save method writes one key from the current in-memory value and raises m_IsSave, and Update
 * flushes all pending writes with one GCryptPlayerPrefs.Save per frame. Update only runs once
 * something enables the component.
 */
using UnityEngine;
using System;
using System.Globalization;
using miLib.Utility;

public class RPPlayerPrefs : GSingletonMono<RPPlayerPrefs>
{
	/// <summary>
	/// A dirty flag: every Save method sets it and Update clears it after the flush, so several
	/// writes in one frame cost a single Save.
	/// </summary>
	bool m_IsSave;

	void Update()
	{
		if (m_IsSave == true)
		{
			GCryptPlayerPrefs.Save();
			m_IsSave = false;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// These four flags are read here rather than in Load, so they are set from Awake onwards;
		// isInit defaults to true when no value is stored.
		GSingletonMono<RPUserManager>.Inst.isInit = GCryptPlayerPrefs.GetBool("init", true);
		GSingletonMono<RPUserManager>.Inst.isBGMMute = GCryptPlayerPrefs.GetBool("bgm", false);
		GSingletonMono<RPUserManager>.Inst.isSFXMute = GCryptPlayerPrefs.GetBool("sfx", false);
		GSingletonMono<RPUserManager>.Inst.isEVSMute = GCryptPlayerPrefs.GetBool("evs", false);
		// A disabled component gets no Update calls from Unity, and the guarded Save methods drop
		// their writes until the component is enabled.
		enabled = false;
	}

	public void Load()
	{
		// Each Get call supplies the value used when the key has never been written, for example
		// 30 gold and 3 hearts.
		GSingletonMono<RPUserManager>.Inst.gold                  = GCryptPlayerPrefs.GetInt("gold"                 , 30                                                                   );
		GSingletonMono<RPUserManager>.Inst.heartLoad             = GCryptPlayerPrefs.GetInt("heart"                , 3                                                                    );
		GSingletonMono<RPUserManager>.Inst.Star                  = GCryptPlayerPrefs.GetInt("Star"                 , 0                                                                    );
		GSingletonMono<RPUserManager>.Inst.SetScoreData(GCryptPlayerPrefs.GetString("score", string.Empty));
		GSingletonMono<RPUserManager>.Inst.SetFriendScoreData(GCryptPlayerPrefs.GetString("friends_score", string.Empty));
		// Both stage ids default to -1 when nothing has been stored.
		GSingletonMono<RPUserManager>.Inst.nStageIDNow           = GCryptPlayerPrefs.GetInt("stageIdNow"           , -1                                                                   );
		GSingletonMono<RPUserManager>.Inst.nStageIDNext          = GCryptPlayerPrefs.GetInt("stageIdNext"          , -1                                                                   );
		GSingletonMono<RPUserManager>.Inst.PlayerFootCount       = GCryptPlayerPrefs.GetInt("footstepCount"        , RPConfig.PLAYER_FOOT_COUNT                                           );
		GSingletonMono<RPUserManager>.Inst.isFirstUpgrade        = GCryptPlayerPrefs.GetBool("isFirstUpgrade"      , true                                                                 );
		GSingletonMono<RPUserManager>.Inst.LastPrincess          = GCryptPlayerPrefs.GetBool("LastPrincessMap"     , RPConfig.PRINCESS_LAST_MAP_CLEAR                                     );
		GSingletonMono<RPUserManager>.Inst.LastMerchant          = GCryptPlayerPrefs.GetBool("LastMerchantMap"     , RPConfig.MERCHANT_LAST_MAP_CLEAR                                     );
		GSingletonMono<RPUserManager>.Inst.BossMap               = GCryptPlayerPrefs.GetBool("BossMap"             , RPConfig.BOSS_MAP_CLEAR_CHECK                                        );
		GSingletonMono<RPUserManager>.Inst.myLanguage            = GCryptPlayerPrefs.GetString("mylang", string.Empty                                                                     );
		GSingletonMono<RPUserManager>.Inst.newQuestCount         = GCryptPlayerPrefs.GetInt("newQuestCount"        , 0                                                                    );
		GSingletonMono<RPUserManager>.Inst.dayClearLvCount       = GCryptPlayerPrefs.GetInt("dailyLvClearCount"    , 0                                                                    );

		// The keys item_0 to item_4 follow E_ITEM order up to Total, matching the key SaveItem
		// builds from the enum value.
		for (int i = 0; i < (int)RPCSVItem.E_ITEM.Total; ++i)
		{
			GSingletonMono<RPUserManager>.Inst.UpdateItem((RPCSVItem.E_ITEM)i, GCryptPlayerPrefs.GetInt($"item_{i}", 0), false);
		}

		// Fourteen lock slots, 0 to 13, default to true and pair with the keys SaveLockStage
		// writes.
		for (int i = 0; i < 14; ++i)
		{
			GSingletonMono<RPUserManager>.Inst.SetLockStage(i, GCryptPlayerPrefs.GetBool($"isLockStage_{i}", true));
		}

		for (int i = 0; i < RPConfig.REWARD_MAP_COUNT; i++)
		{
			// The key here is built by concatenation and in SaveFirstReward by interpolation; both
			// give the same text, for example RewardFirst2.
			GSingletonMono<RPUserManager>.Inst.SetRewardFirst(i, GCryptPlayerPrefs.GetInt("RewardFirst" + i, 0));
		}

		for (int i = 0; i < 7; ++i)
		{
			// Seven world slots, ClearWorld_0 to ClearWorld_6, read back what SaveWorldClear
			// writes.
			GSingletonMono<RPUserManager>.Inst.SetWorldClearNum(i, GCryptPlayerPrefs.GetInt($"ClearWorld_{i}", 0));
		}

		// With no stored charge time, the default is the current UTC time formatted in the
		// invariant culture, which the same culture parses back. A stored string that is not a
		// valid date makes DateTime.Parse throw.
		GSingletonMono<RPUserManager>.Inst.dtCharge              = DateTime.Parse(GCryptPlayerPrefs.GetString("charge", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		string sLogin = GCryptPlayerPrefs.GetString("login", string.Empty);
		if (!string.IsNullOrEmpty(sLogin))
		{
			GSingletonMono<RPUserManager>.Inst.dtLogin           = DateTime.Parse(sLogin, CultureInfo.InvariantCulture);
		}
		else
		{
			// An empty or absent login string gives the default DateTime instead of a parse.
			GSingletonMono<RPUserManager>.Inst.dtLogin	= new DateTime();
		}

		string sGmLogin = GCryptPlayerPrefs.GetString("gamelogin", string.Empty);
		if (!string.IsNullOrEmpty(sGmLogin))
		{
			GSingletonMono<RPUserManager>.Inst.gmLogin = DateTime.Parse(sGmLogin, CultureInfo.InvariantCulture);
		}
		else
		{
			GSingletonMono<RPUserManager>.Inst.gmLogin = new DateTime();
		}

		// The accept and complete lists are stored as strings and handed to RPQuestManager
		// unchanged.
		GSingleton<RPQuestManager>.Inst.SetAcceptData(GCryptPlayerPrefs.GetString("questAccept", string.Empty));
		GSingleton<RPQuestManager>.Inst.SetCompleteData(GCryptPlayerPrefs.GetString("questComplete", string.Empty));

		for (int i = 0; i < RPConfig.FAIRY_COUNT; ++i)
        {
			// Pop and done counts share the slot index i, one pair for each of
			// RPConfig.FAIRY_COUNT slots.
			GSingletonMono<RPUserManager>.Inst.SetUpgradePopCount(i, GCryptPlayerPrefs.GetInt($"updateGuidePopCount_{i}", 0));
			GSingletonMono<RPUserManager>.Inst.SetUpgradeDoneCount(i, GCryptPlayerPrefs.GetInt($"updateGuideDoneCount_{i}", 0));
		}

		for(int i =0; i<6; i++)
        {
			// The six knight guide slots default to null, not to an empty string.
			GSingletonMono<RPUserManager>.Inst.SetKnightGuideHide(i, GCryptPlayerPrefs.GetString($"KnightGuide{i}", null));
		}

        GSingletonMono<RPUserManager>.Inst.GuidCheckNum		= GCryptPlayerPrefs.GetInt("GuideNum", 0);

		// The default is the current local time, so the else branch only runs when an empty string
		// has been stored.
		string sInitTime = GCryptPlayerPrefs.GetString("initTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		if (!string.IsNullOrEmpty(sInitTime))
        {
			GSingletonMono<RPUserManager>.Inst.dtInitTime = DateTime.Parse(sInitTime, CultureInfo.InvariantCulture);
		}
		else
        {
			GSingletonMono<RPUserManager>.Inst.dtInitTime = new DateTime();
		}
	}

	public void SaveInit()
	{
		// Like most Save methods below, this writes nothing while the component is disabled.
		if (enabled == false) return;

		GCryptPlayerPrefs.SetBool("init", GSingletonMono<RPUserManager>.Inst.isInit);
		// The timestamp is stored as invariant-culture text, the form Load parses.
		GCryptPlayerPrefs.SetString("initTime", GSingletonMono<RPUserManager>.Inst.dtInitTime.ToString(CultureInfo.InvariantCulture));
		m_IsSave = true;
	}

	/// <summary>
	/// Unlike the guarded methods, this writes even while the component is disabled; the flush
	/// still waits for Update, which only runs once the component is enabled.
	/// </summary>
	public void GuideCheckNum()
    {
		GCryptPlayerPrefs.SetInt("GuideNum", GSingletonMono<RPUserManager>.Inst.GuidCheckNum);
		m_IsSave = true;
	}

	public void SaveLogin()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetString("login", GSingletonMono<RPUserManager>.Inst.dtLogin.ToString(CultureInfo.InvariantCulture));
		m_IsSave = true;
	}

	public void SaveLoginTime()
	{
		// Writes gamelogin without the enabled check, unlike SaveLogin, which guards the login
		// key.
		GCryptPlayerPrefs.SetString("gamelogin" , GSingletonMono<RPUserManager>.Inst.gmLogin.ToString(CultureInfo.InvariantCulture));
		m_IsSave = true;
    }

	public void SaveBGM()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetBool("bgm", GSingletonMono<RPUserManager>.Inst.isBGMMute);
		m_IsSave = true;
	}

	public void SaveSFX()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetBool("sfx", GSingletonMono<RPUserManager>.Inst.isSFXMute);
		m_IsSave = true;
	}

	public void SaveEVS()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetBool("evs", GSingletonMono<RPUserManager>.Inst.isEVSMute);
		m_IsSave = true;
	}

	public void SaveGold()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetInt("gold", GSingletonMono<RPUserManager>.Inst.gold);
		m_IsSave = true;
	}

	public void SaveHeart()
	{
		// Writes the heart property, while Load fills heartLoad; there is no enabled check.
		GCryptPlayerPrefs.SetInt("heart", GSingletonMono<RPUserManager>.Inst.heart);
		m_IsSave = true;
    }

	public void SaveCharge()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetString("charge", GSingletonMono<RPUserManager>.Inst.dtCharge.ToString(CultureInfo.InvariantCulture));
		m_IsSave = true;
	}

	public void SavePlayerGetStar()
    {
		if (enabled == false) return;

		GCryptPlayerPrefs.SetInt("Star", GSingletonMono<RPUserManager>.Inst.Star);
		m_IsSave = true;
	}

	public void SaveStageIdNow()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetInt("stageIdNow", GSingletonMono<RPUserManager>.Inst.nStageIDNow);
		m_IsSave = true;
	}

	public void SaveStageIDNext()
	{
		if (enabled == false) return;
		
		GCryptPlayerPrefs.SetInt("stageIdNext", GSingletonMono<RPUserManager>.Inst.nStageIDNext);
		m_IsSave = true;
	}

	public void SaveItem(RPCSVItem.E_ITEM eItem)
	{
		if (enabled == false) return;

		// The key uses the enum's integer value; Sword, for example, gives item_4, the same key
		// Load reads.
		GCryptPlayerPrefs.SetInt($"item_{(int)eItem}", GSingletonMono<RPUserManager>.Inst.GetItemAmount(eItem));
		m_IsSave = true;
	}

	public void SaveScore()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetString("score", GSingletonMono<RPUserManager>.Inst.GetScoreData());
		m_IsSave = true;
	}

	public void SaveNewQuestCount()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetInt("newQuestCount", GSingletonMono<RPUserManager>.Inst.newQuestCount);
		m_IsSave = true;
	}

	public void SaveQuestAccept()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetString("questAccept", GSingleton<RPQuestManager>.Inst.GetAcceptData());
		m_IsSave = true;
	}

	public void SaveQuestComplete()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetString("questComplete", GSingleton<RPQuestManager>.Inst.GetCompleteData());
		m_IsSave = true;
	}

	public void SaveFriendScore()
	{
		if (enabled == false)
			return;

		// Builds one {id, scores} entry per friend, where scores holds {mapid, score, time}
		// entries with time as invariant-culture text, then stores the list as JSON through
		// MiniJSON. A friend with one score on map 3 gives
		// [{"id":…,"scores":[{"mapid":3,"score":…,"time":…}]}].
		var friendlist = new System.Collections.Generic.List<object>();

		foreach (var scoredata in GSingletonMono<RPUserManager>.Inst.hashFriendScore)
		{
			var fs = new System.Collections.Generic.Dictionary<string, object>();
			var ss = new System.Collections.Generic.List<object>();
			fs.Add("id"    , scoredata.Key);
			fs.Add("scores", ss);

			foreach (var sc in scoredata.Value)
			{
				var s = new System.Collections.Generic.Dictionary<string, object>();
				s.Add("mapid", sc.Key);
				s.Add("score", sc.Value.nScore);
				s.Add("time" , sc.Value.dtUTC.ToString(CultureInfo.InvariantCulture));
				ss.Add(s);
			}

			friendlist.Add(fs);
		}

		GCryptPlayerPrefs.SetString("friends_score", Facebook.MiniJSON.Json.Serialize(friendlist));
		m_IsSave = true;
	}

	public void SaveLang()
	{
		GCryptPlayerPrefs.SetString("mylang", GSingletonMono<RPUserManager>.Inst.myLanguage);
		m_IsSave = true;
	}

	public void SaveLockStage(int nLock)
	{
		if (enabled == false) return;

		// The index must lie in the range 0 to 13 that Load reads, or the value is stored but
		// never restored.
		GCryptPlayerPrefs.SetBool($"isLockStage_{nLock}", GSingletonMono<RPUserManager>.Inst.GetIsLockStage(nLock));
		m_IsSave = true;
	}

	public void SavePlayerFootCount()
	{
		if (enabled == false)
			return;

		GCryptPlayerPrefs.SetInt("footstepCount", GSingletonMono<RPUserManager>.Inst.PlayerFootCount);
		m_IsSave = true;
	}

	public void SaveFirstUpgrade()
	{
		GCryptPlayerPrefs.SetBool("isFirstUpgrade", GSingletonMono<RPUserManager>.Inst.isFirstUpgrade);
		m_IsSave = true;
	}

	public void SaveUpdateGuideCount(int nLv)
    {
		if (enabled == false)
			return;

		GCryptPlayerPrefs.SetInt($"updateGuidePopCount_{nLv}", GSingletonMono<RPUserManager>.Inst.GetUpgradePopCount(nLv));
		m_IsSave = true;
	}

	public void SaveUpdateDoneCount(int nLv)
	{
		if (enabled == false)
			return;

		GCryptPlayerPrefs.SetInt($"updateGuideDoneCount_{nLv}", GSingletonMono<RPUserManager>.Inst.GetUpgradeDoneCount(nLv));
		m_IsSave = true;
	}

	public void SaveWorldClear(int nLv)
    {
		if (enabled == false)
			return;

		// Load only reads back indexes 0 to 6.
		GCryptPlayerPrefs.SetInt($"ClearWorld_{nLv}", GSingletonMono<RPUserManager>.Inst.GetWorldClearNum(nLv));
		m_IsSave = true;
	}

	public void BossMapClear()
    {
		// BossMapClear, LastMapMerchant and LastMapPrincess write the keys Load reads as BossMap,
		// LastMerchantMap and LastPrincessMap, and none of them checks enabled.
		GCryptPlayerPrefs.SetBool("BossMap", GSingletonMono<RPUserManager>.Inst.BossMap);
		m_IsSave = true;
	}

	public void LastMapMerchant()
    {
		GCryptPlayerPrefs.SetBool("LastMerchantMap", GSingletonMono<RPUserManager>.Inst.LastMerchant);
		m_IsSave = true;
	}

	public void LastMapPrincess()
    {
		GCryptPlayerPrefs.SetBool("LastPrincessMap", GSingletonMono<RPUserManager>.Inst.LastPrincess);
		m_IsSave = true;
	}

	public void SaveDailyLvCleartCount()
	{
		if (enabled == false) return;

		GCryptPlayerPrefs.SetInt("dailyLvClearCount", GSingletonMono<RPUserManager>.Inst.dayClearLvCount);
		m_IsSave = true;
	}

	public void SaveFirstReward(int Lv)
    {
		// Written without the enabled check; Load only reads back values of Lv below
		// RPConfig.REWARD_MAP_COUNT.
		GCryptPlayerPrefs.SetInt($"RewardFirst{Lv}", GSingletonMono<RPUserManager>.Inst.GetRewardFirst(Lv));
		m_IsSave = true;
	}

	public void SaveKnightGuide(int nType)
    {
		// Stores the string from GetKnightGuideHide; Load reads back slots 0 to 5.
		GCryptPlayerPrefs.SetString($"KnightGuide{nType}", GSingletonMono<RPUserManager>.Inst.GetKnightGuideHide(nType));
		m_IsSave = true;
	}
}
