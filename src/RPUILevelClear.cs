/*
 * Shows the stage-clear popup and its friend leaderboard. The static Show picks a result prefab by
 * stage kind, instantiates it under the popup panel, adds the earned stars to the player's total,
 * stores score, stage and reward flag on Inst, and reports the clear. Start pushes the Facebook
 * connection state into isFBConnected. That rebuilds the top-three ranking from cached friend
 * scores and asks the server for fresh ones when any are stale; OnRecvScoresCB stores the reply
 * and rebuilds again. Update fires the star animation, then reports the score and achievements
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;


public class RPUILevelClear : RPUIBase<RPUILevelClear>
{
	public Animator                 animatorFX;
	public UILabel                  uiLabelScore;
	public GameObject               goFBConnect;
	public GameObject               goFBDisConnect;

	public RPUIWorldMapStartRank[]  uiRanks;

	/// <summary>
	/// One leaderboard entry: a user id, that user's score and a picture url.
	/// </summary>
	struct S_Rank
	{
		public string	id;
		public int		score;
		public string	url;
	}

	List<S_Rank>    m_listRank = new List<S_Rank>();

	private int     m_nStarCount;
	private int     m_nStageID;
	private int     m_nScore;
	/// <summary>
	/// Counts completed callbacks from the two requests started after login.
	/// </summary>
	private int     m_nFaceRequestCount;
	private bool    m_IsReward;
	private bool    m_IsNoraml;

	//************************************************************
	// 
	//============================================================
	public bool isFBConnected
	{
		set 
		{
			if(value)
			{
				goFBConnect.SetActive(true);
				goFBDisConnect.SetActive(false);

				int nMapID = RPUserManager.GetMapID(m_nStageID, m_IsReward);
				int nMapIndex = RPWorldMap.GetC2SMapID(nMapID);

				_UpdateRank();
				// Ranks are drawn from the cache first. If any friend needs a refresh, scores are
				// requested and the rank slots stay hidden until the reply rebuilds them.
				if(_IsReqScore(nMapIndex, nMapID))
				{
					GSingletonMono<RPNetwork>.Inst.SendReqScores(GSingletonMono<GFaceBookManager>.Inst.listFriend, nMapIndex, OnRecvScoresCB);

					for(int i=0; i<uiRanks.Length; i++) uiRanks[i].gameObject.SetActive(false);
				}
			}
			else 
			{
				goFBConnect.SetActive(false);
				goFBDisConnect.SetActive(true);
			}
		}
	}

	//************************************************************
	// 
	//============================================================
	void Start()
	{
		isFBConnected = GSingletonMono<GFaceBookManager>.Inst.connected;
	}

	//************************************************************
	// 
	//============================================================
	void Update()
	{
		// Waits until the effect animator is active in the hierarchy. It then does its work and
		// disables itself, so the trigger, score report and achievements are not repeated.
		if((null != animatorFX) && animatorFX.gameObject.activeInHierarchy)
		{
			// The trigger name comes from the star count, e.g. 3 stars gives "Result (Star3)".
			animatorFX.SetTrigger(string.Format("Result (Star{0})", m_nStarCount));

			GSingletonMono<GVBGameServicesManager>.Inst.ReportScoreWithGlobalID
			( "Leaderboard", //consider it as LeaderBoardID and AchievementID , naming convention should match, Check GVBGameServicesManager.cs
			  (long)Inst.m_nScore,
			  null
			);

			// Achievement progress is sent only for stage 1, normal and reward separately, and for
			// normal stage 80.
			switch (Inst.m_nStageID) 
			{
			case 1:
				if(Inst.m_IsReward == false)
				{
					GSingletonMono<RPAchievementsManager>.Inst.UpdateProgress("achievement-1");
				}
				else
				{
					GSingletonMono<RPAchievementsManager>.Inst.UpdateProgress("achievement-2");
				}
				break;
			case 80:
				if(Inst.m_IsReward == false)
				{
					GSingletonMono<RPAchievementsManager>.Inst.UpdateProgress("achievement-5");
				}
				break;
			}


			enabled = false;
		}
	}
		 

	//************************************************************
	// 
	//============================================================
	public void OnClickNextStage()
	{
		// Both buttons make this same call with the stage manager's current stage and reward flag.
		RPChangeScene.RunWorldMapNext(RPStageManager.Inst.stageID, RPStageManager.Inst.isReward, false);
	}

	//************************************************************
	// 
	//============================================================
	public void OnClickWorldMap()
	{
		RPChangeScene.RunWorldMapNext(RPStageManager.Inst.stageID, RPStageManager.Inst.isReward, false);
	}

	//************************************************************
	// 
	//============================================================
	public void OnClickFaceBookConnect()
	{
		GSingletonMono<GFaceBookManager>.Inst.Login(OnFaceBookLoginSuccess, OnFaceBookLoginFailed);
	}

	//************************************************************
	// 
	//============================================================
	public void OnClickFaceBookInvite()
	{
		GSingletonMono<GFaceBookManager>.Inst.Request();
	}

	//************************************************************
	// 
	//============================================================
	void OnFaceBookLoginSuccess()
	{
		// The counter is reset before the two requests whose callbacks increment it are started.
		isFBConnected = true;
		m_nFaceRequestCount = 0;
		GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(OnFaceBookRequestSuccess);
		GSingletonMono<GFaceBookManager>.Inst.LoadFriend(OnFaceBookRequestSuccess);
	}

	//************************************************************
	// 
	//============================================================
	void OnFaceBookLoginFailed()
	{
		isFBConnected = false;
	}

	//************************************************************
	// 
	//============================================================
	void OnFaceBookInviteSuccess()
	{
		RPQuestManager.Inst.Update(RPCSVQuest.E_TYPE.FB_Invite, 1, 0);
	}

	//************************************************************
	// 
	//============================================================
	void OnFaceBookRequestSuccess()
	{
		m_nFaceRequestCount++;
		// Only the second completion re-runs the setter, so ranks are rebuilt once both requests
		// have answered; further completions do nothing.
		if(2 == m_nFaceRequestCount)
			isFBConnected = true;
	}

	//************************************************************
	// 
	//============================================================
	void OnRecvScoresCB(string json, int nMapID)
	{
		if(string.IsNullOrEmpty(json))
		{
			Debug.LogError("OnRecvGetInfoCB failed");
		}
		else
		{
			// The reply must be an object with a "scores" array of objects holding "uid" and
			// "score". The double cast unboxes the number as long and narrows it to int.
			Dictionary<string, object> dic     = (Dictionary<string, object>)Json.Deserialize(json);

			List<object> listScore  = (List<object>)dic["scores"];
			for(int i=0; i<listScore.Count; i++)
			{
				Dictionary<string, object> dicScore  = (Dictionary<string, object>)listScore[i];

				// Each score is stamped with the current UTC time, which _IsReqScore later uses to
				// judge staleness.
				GSingletonMono<RPUserManager>.Inst.SetFriendScore((string)dicScore["uid"], nMapID, (int)(long)dicScore["score"], System.DateTime.UtcNow);
			}

			RPPlayerPrefs.Inst.SaveFriendScore();

			// The reply can arrive after the popup closed or for another map. Ranks refresh only
			// if a popup exists and its map's server index equals the one returned.
			if((null != RPUILevelClear.Inst) && RPWorldMap.GetC2SMapID(RPUserManager.GetMapID(RPUILevelClear.Inst.m_nStageID, RPUILevelClear.Inst.m_IsReward)) == nMapID)
			{
				RPUILevelClear.Inst._UpdateRank();
			}
		}
	}

	//************************************************************
	// 
	//============================================================
	void _UpdateRank()
	{
		// Collects friends with a cached score for this map's server index and adds an entry for
		// the player only when the saved score is positive. It then sorts the list descending and
		// fills up to three slots.
		m_listRank.Clear();

		int nMapID = RPUserManager.GetMapID(m_nStageID, m_IsReward);
		int nMapIndex = RPWorldMap.GetC2SMapID(nMapID);

		for(int i=0; i<GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; i++)
		{
			RPUserManager.S_Friend friend = GSingletonMono<RPUserManager>.Inst.GetFriendScore(GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id, nMapIndex);
			if(null != friend)
			{
				S_Rank  rank    = new S_Rank();
				rank.id     = GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id;
				rank.score  = friend.nScore;
				rank.url    = GSingletonMono<GFaceBookManager>.Inst.listFriend[i].url;
				m_listRank.Add(rank);
			}
		}

		int myScore = RPUserManager.Inst.GetScore(m_nStageID, m_IsReward);
		if(0 < myScore)
		{
			S_Rank  rank    = new S_Rank();
			rank.id     = GSingletonMono<GFaceBookManager>.Inst.myInfo.id;
			rank.score  = myScore;
			rank.url    = GSingletonMono<GFaceBookManager>.Inst.myInfo.url;
			m_listRank.Add(rank);
		}

		m_listRank.Sort(new CompRank());

		int nRealScoreCount = 0;
		int nMyRankIndex = -1;
		for(int i=0; i<m_listRank.Count; i++)
		{
			if(m_listRank[i].id == GSingletonMono<GFaceBookManager>.Inst.myInfo.id)
			{
				nMyRankIndex = i;
				break;
			}
		}

		for(int i=0; i<3 && i<m_listRank.Count; i++)
		{
			int index = i;
			// The third slot shows the player's own rank when they are fourth or lower. With six
			// entries and the player at index 4, the slots read 1, 2 and 5. If the player is
			// absent (index -1) or in the top three, plain ranks 1 to 3 are shown.
			if(2 < nMyRankIndex && i == 2) index = nMyRankIndex;

			uiRanks[i].url = m_listRank[index].url;
			uiRanks[i].uiLabelRank.text = string.Format("[b]{0}[/b]", index + 1);
			uiRanks[i].uiLabelScore.text = string.Format("[b]{0:n0}[/b]", m_listRank[index].score);
			uiRanks[i].gameObject.SetActive(true);
			nRealScoreCount++;
		}
		// Slots beyond the entries shown are hidden; two entries leave the third slot hidden.
		for(int i=nRealScoreCount; i<uiRanks.Length; i++) uiRanks[i].gameObject.SetActive(false);
	}

	//************************************************************
	// 
	//============================================================
	bool _IsReqScore(int nMapIndex, int nMapID)
	{
		// True when any friend who has reached this map has no cached score for it, or a score
		// cached 240 minutes ago or more. Friends whose last map index is lower are skipped, and
		// an empty friend list gives false.
		for(int i=0; i<GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; i++)
		{
			// 마지막으로 클리어한 스테이지보다 높은 인덱스면 무시
			if(nMapIndex > GSingletonMono<RPUserManager>.Inst.GetFriendMapID(GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id)) continue;

			RPUserManager.S_Friend friend = GSingletonMono<RPUserManager>.Inst.GetFriendScore(GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id, nMapIndex);
			if(null != friend)
			{
				double nDiffMinutes = System.DateTime.UtcNow.Subtract(friend.dtUTC).TotalMinutes;
				if(4 * 60 <= nDiffMinutes)  return true;
			}
			else                            return true;
		}
		return false;
	}

	
	//************************************************************
	// 
	//============================================================
	public static void Show(bool IsPrincess, int nStarCount, int nScore, int nStageID, bool IsReward, bool IsRescuer, bool IsBoss, bool IsLastPrincess)
	{
		bool IsNormalStage = false;

		string path = string.Empty;

		// The order of checks sets priority. A non-last princess clear beats rescuer, boss counts
		// only when the user manager's BossMap flag is set, and anything else is a normal stage.
		if(IsPrincess && !IsLastPrincess)
		{ 
			path = "Prefabs_v2/Popup/LevelResult/LevelClear (Princess)";
		}
		else if(IsRescuer)
		{
			path = "Prefabs_v2/Popup/LevelResult/LevelClear (Wizard)";
		}
		else if(IsBoss && GSingletonMono<RPUserManager>.Inst.BossMap)
		{
			path = "Prefabs_v2/Popup/LevelResult/LevelClear (Boss)";
		}
		else if(IsLastPrincess)
		{
			path = "Prefabs_v2/Popup/LevelResult/LevelClear (Princess) Last";
		}
		else
		{
			path = "Prefabs_v2/Popup/LevelResult/LevelClear (Normal)";
			IsNormalStage = true;
		}
		//************************************************************
		// 生成
		//============================================================
		GameObject                  obj     = Instantiate(Resources.Load(path)) as GameObject;
		RPUILevelClear              ui      = obj.GetComponent<RPUILevelClear>();
		Transform                   trans   = obj.transform;
		// The popup is parented by path lookup, so that panel must exist in the scene.
		trans.parent                        = GameObject.Find("UI Root Pop/Panel (UI)/Popup").transform;
		trans.localPosition                 = Vector3.zero;
		trans.localRotation                 = Quaternion.identity;
		trans.localScale                    = Vector3.one;


		ui.uiLabelScore.text    = nScore.ToString("N0");

		Inst.m_nStarCount = nStarCount;

		// The stars are added to the saved total on every call to Show.
		GSingletonMono<RPUserManager>.Inst.Star += Inst.m_nStarCount;
		GSingletonMono<RPPlayerPrefs>.Inst.SavePlayerGetStar();

		Inst.m_nScore = nScore;
		Inst.m_nStageID = nStageID;
		Inst.m_IsReward = IsReward;
		Inst.m_IsNoraml = IsNormalStage;

		// Counts one stage clear toward quests under the stage manager's map id.
		RPQuestManager.Inst.Update(RPCSVQuest.E_TYPE.StageClear, 1, RPStageManager.Inst.mapID);


		// When connected, the score is also sent to the server under the map's server index.
		if(GSingletonMono<GFaceBookManager>.Inst.connected)
		{
			GSingletonMono<RPNetwork>.Inst.SendReqSetInfo(GSingletonMono<GFaceBookManager>.Inst.myInfo, RPWorldMap.GetC2SMapID(RPStageManager.Inst.mapID), nScore, GSingletonMono<RPNetwork>.Inst.OnRecvSetInfoCB);
		}

		// The land or sea background and its sounds are applied only for normal or reward stages.
		if(IsNormalStage || IsReward)
		{
			RPUILevelClearLandCheck.Inst.SetBg(nStageID, IsReward);
		}
	}

	public void ButtonSoundPlay()
	{
        GSingletonMono<GSoundManager>.Inst.Add(RPVoiceList.Inst.rootSFX + "Button (Wood)", false);
	}


	//************************************************************
	// 
	//============================================================
	private class CompRank : IComparer<S_Rank>
	{
		public int Compare(S_Rank lhs, S_Rank rhs)
		{
			// Sorts the highest score first. Equal scores compare as 0, and List.Sort does not
			// keep their original order.
			if(lhs.score > rhs.score) return -1;
			else if(lhs.score < rhs.score) return 1;
			return 0;
		}
	}
}
