/*
 * Runs the stage start popup: land or sea art, the stage's two boost items, a Facebook friend
 * leaderboard, and launching the stage when the user has hearts. Create either reactivates a live
 * instance or loads the prefab; for a new one it stores the stage ID, reward flag and stars while
 * the object is inactive, then activates it so OnEnable reads them. Connecting to Facebook builds
 * ranks from cached friend scores and requests fresh ones when any friend's cache is stale. The
 * reply updates and saves the cache, then rebuilds the ranks if the open popup shows the same map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RPUIWorldMapStart : RPUIBase<RPUIWorldMapStart>
{
	public Animator animator;

	public GameObject goLand;
	public GameObject goSea;

	public GameObject goFBConnect;
	public GameObject goFBDisConnect;

	public RPUIWorldMapStartItem[] uiItems = null;

	public RPUIWorldMapStartRank[] uiRanks = null;

	private struct S_Rank
	{
		public string id;
		public int score;
		public string url;
	}

	/// <summary>
	/// Sorts by score, highest first: scores 500, 900, 700 become 900, 700, 500. Equal scores
	/// compare as 0, and List.Sort is not stable, so the order of ties is not fixed.
	/// </summary>
	private class CompRank : IComparer<S_Rank>
	{
		public int Compare(S_Rank lhs, S_Rank rhs)
		{
			if( lhs.score > rhs.score )
				return -1;
			else if( lhs.score < rhs.score )
				return 1;
			return 0;
		}
	}

	private List<S_Rank> m_listRank = new List<S_Rank>();

	private int m_nStarCount;
	private int m_nStageID;	// idx
	private int m_nFaceRequestCount;

	public UIWidget wgAnchor;

	private bool m_IsReward;

	/// <summary>
	/// Setting true shows the connected view, rebuilds ranks from cached scores and may send a
	/// score request. While that request is pending, every rank row is hidden.
	/// </summary>
	public bool isFBConnected
	{
		set
		{
			if( value )
			{
				goFBConnect.SetActive( true );
				goFBDisConnect.SetActive( false );

				// nMapID is the local map ID; nReqID is the ID used for the server request and the
				// friend score cache.
				int nMapID          = RPUserManager.GetMapID( m_nStageID, m_IsReward );
				int nReqID          = RPWorldMap.GetC2SMapID( nMapID ); 

				_UpdateRank();

				if( _IsReqScore( nReqID, nMapID ) )
				{
				    GSingletonMono<RPNetwork>.Inst.SendReqScores( GSingletonMono<GFaceBookManager>.Inst.listFriend, nReqID, OnRecvScoresCB );

                    for( int n = 0; n < uiRanks.Length; ++n )
                       uiRanks[ n ].gameObject.SetActive( false );
				}
			}
			else
			{
				goFBConnect.SetActive( false );
				goFBDisConnect.SetActive( true );
			}
		}
	}

	void Start()
	{
		// Unity runs Start after OnEnable, so the star animation and items are already set when
		// the Facebook state is applied.
		isFBConnected = GSingletonMono<GFaceBookManager>.Inst.connected;

		wgAnchor.SetAnchor( transform.parent.parent );

	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Escape closes the popup only when none of these three popups, which can open over
			// it, exists.
			if( null == RPUIBase<RPUIPopupNotEnoughHeart>.Inst )
			if( null == RPUIBase<RPUIPopupBuyItem>.Inst )
			if( null == RPUIBase<RPUIPopupNotEnoughGold>.Inst )
				OnClickClose();
		}

		// Counts the callbacks from GetMyInfo and LoadFriend, so the world map refreshes only once
		// both have arrived.
		if( 2 == m_nFaceRequestCount )
		{
			RPUIBase<RPWorldMap>.Inst.UpdateFacebook();
			m_nFaceRequestCount = 0;
		}
	}

	public override void OnEnable()
	{
		m_listHide.Add( GameObject.Find("UI Root Pop/Panel (HUD)") );

		// The star count picks the result animation trigger; 0 or more than 3 fires no trigger.
		switch( m_nStarCount )
		{
		case 1:
			animator.SetTrigger("LevelResult-GS1");
			break;
		case 2:
			animator.SetTrigger("LevelResult-GS2");
			break;
		case 3:
			animator.SetTrigger("LevelResult-GS3");
			break;
		default:
			break;
		}

		base.OnEnable();

		// The item pair comes from the stage item table, keyed by the local map ID.
		RPCSVStageItem.S_Data data = GSingletonMono<RPCSVManager>.Inst.stageItem.GetData( RPUserManager.GetMapID( m_nStageID, m_IsReward ) );
		uiItems[0].id = data.eItemFirst;
		uiItems[1].id = data.eItemSecond;
	}

	public void OnClickClose()
	{
		Destroy( this.gameObject );
	}

	public void OnClickFaceBookConnect()
	{
		GSingletonMono<GFaceBookManager>.Inst.Login( OnFaceBookLoginSuccess, OnFaceBookLoginFailed );
	}

	public void OnClickFaceBookInvite()
	{
		GSingletonMono<GFaceBookManager>.Inst.Request();
	}

	public void OnClickGo()
	{
		// This is the same heart check as the world-map button, so the stage cannot launch with
		// zero hearts.
		if( 0 >= GSingletonMono<RPUserManager>.Inst.heart )
		{
		    RPUIPopupNotEnoughHeart.Create( gameObject, true );
		    return;
		}

		RPChangeScene.RunStage( m_nStageID, m_IsReward );
	}

	private void _Wait()
	{
	}

	private void _UpdateRank()
	{
		// The list is rebuilt on each call from friends with a cached score for this map, plus the
		// player when the player's own score is positive.
		m_listRank.Clear();
	
		int nMapID          = RPUserManager.GetMapID( m_nStageID, m_IsReward );
		int nReqID          = RPWorldMap.GetC2SMapID( nMapID ); 
		
		for( int n = 0; n < GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; ++n )
		{
			RPUserManager.S_Friend data = GSingletonMono<RPUserManager>.Inst.GetFriendScore( GSingletonMono<GFaceBookManager>.Inst.listFriend[ n ].id, nReqID ); 

			if( null != data )
			{
				S_Rank sRank;
				sRank.id		= GSingletonMono<GFaceBookManager>.Inst.listFriend[ n ].id;
				sRank.score		= data.nScore;
				sRank.url		= GSingletonMono<GFaceBookManager>.Inst.listFriend[ n ].url;

				m_listRank.Add( sRank );
			}
		}

		int nMyScore    = GSingletonMono<RPUserManager>.Inst.GetScore( m_nStageID, m_IsReward );
		if( 0 < nMyScore )
		{
			S_Rank sRank;
			sRank.id	= GSingletonMono<GFaceBookManager>.Inst.myInfo.id;
			sRank.score	= nMyScore;
			sRank.url	= GSingletonMono<GFaceBookManager>.Inst.myInfo.url;

			m_listRank.Add( sRank );
		}

		m_listRank.Sort( new CompRank() );

		int nIndex = 0;

		// nMyRank stays -1 when the player has no entry.
		int nMyRank = -1;

		for( int n = 0; n < m_listRank.Count; ++n )
		{
			if( m_listRank[ n ].id == GSingletonMono<GFaceBookManager>.Inst.myInfo.id )
			{
				nMyRank = n;
				break;
			}
		}

		// At most three rows are filled. When the player is below third, the third row shows the
		// player's own rank; with the player at index 5, the rows read ranks 1, 2 and 6.
		for( int n = 0; n < 3 && n < m_listRank.Count; ++n )
		{
			int nRank = n;

			if( 2 < nMyRank && ( n == 2 ) )
			   nRank = nMyRank;

			uiRanks[ n ].url							= m_listRank[ nRank ].url;

			uiRanks[ n ].uiLabelRank.text				= string.Format( "[b]{0}[/b]", nRank + 1 );
			uiRanks[ n ].uiLabelScore.text				= string.Format( "[b]{0:n0}[/b]", m_listRank[ nRank ].score  );
			uiRanks[ n ].gameObject.SetActive( true );

			++nIndex;
		}

		// Rows past the filled count are hidden, so two entries hide the third row.
		for( int n = nIndex; n < uiRanks.Length; ++n )
		{
			uiRanks[ n ].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Returns true at the first friend who has reached this map and has either no cached score or
	/// one at least four hours old. Friends whose map ID is below nMapIndex are skipped.
	/// </summary>
	private bool _IsReqScore( int nMapIndex, int nMapID )
	{
		for( int n = 0; n < GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; ++n )
		{
			if( nMapIndex > GSingletonMono<RPUserManager>.Inst.GetFriendMapID( GSingletonMono<GFaceBookManager>.Inst.listFriend[ n ].id ) )
				continue;

			RPUserManager.S_Friend data = GSingletonMono<RPUserManager>.Inst.GetFriendScore( GSingletonMono<GFaceBookManager>.Inst.listFriend[ n ].id, nMapIndex );

			if( null != data )
			{
				// The window is 240 minutes: a score cached 3 hours ago is skipped, and one cached
				// 5 hours ago triggers a request.
				if( ( 60f * 4f ) > System.DateTime.UtcNow.Subtract( data.dtUTC ).TotalMinutes )
				    continue;
			}

			return true;
		}

		return false;
	}

	private void OnFaceBookLoginSuccess() 
	{
		// The counter is reset so Update refreshes the map only after both of these new requests
		// report success.
		isFBConnected = true;
		m_nFaceRequestCount = 0;

		GSingletonMono<GFaceBookManager>.Inst.GetMyInfo( OnFaceBookRequestSuccess );
		GSingletonMono<GFaceBookManager>.Inst.LoadFriend( OnFaceBookRequestSuccess );
	}

	private void OnFaceBookLoginFailed()
	{
		isFBConnected = false;
	}

	private void OnFaceBookInviteSuccess()
	{
		GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.FB_Invite, 1, 0 );
	}

	private void OnFaceBookRequestSuccess()
	{
		++m_nFaceRequestCount;
	}

	private void OnRecvScoresCB( string json, int nMapID )
	{
        if( string.IsNullOrEmpty( json ) )
        {
            Debug.LogError( "OnRecvGetInfoCB failed" );
            return;
        }
        
		Dictionary<string, object> response = Facebook.MiniJSON.Json.Deserialize( json ) as Dictionary<string, object>;
		// Expects a scores list whose entries hold a uid string and a score stored as a long,
		// which is narrowed to int.
		List<object> scores = response[ "scores" ] as List<object>;
		
		for( int n = 0; n < scores.Count; ++n )
		{
			Dictionary<string, object> score = scores[ n ] as Dictionary<string, object>;
		
			// Each score is stamped with the current UTC time, which _IsReqScore uses for its
			// four-hour check.
			GSingletonMono<RPUserManager>.Inst.SetFriendScore( score[ "uid" ] as string, nMapID, (int)( (long)score[ "score" ] ), System.DateTime.UtcNow );
		}

		GSingletonMono<RPPlayerPrefs>.Inst.SaveFriendScore();

		// 현재 월드맵의 스테이지라면 업데이트
		if( null != RPUIBase<RPUIWorldMapStart>.Inst )
		if( RPWorldMap.GetC2SMapID( RPUserManager.GetMapID( RPUIBase<RPUIWorldMapStart>.Inst.m_nStageID, RPUIBase<RPUIWorldMapStart>.Inst.m_IsReward ) ) == nMapID )
		{
			RPUIBase<RPUIWorldMapStart>.Inst._UpdateRank();
		}
	}

	public static GameObject Create( int nStageID, bool IsReward = false, int nStarCount = 0 )
	{
		// An existing popup is only reactivated; its stage, reward flag and stars are not replaced
		// with the new arguments.
		if( null != RPUIBase<RPUIWorldMapStart>.Inst ) 
		{
			RPUIBase<RPUIWorldMapStart>.Inst.gameObject.SetActive( true );
			return RPUIBase<RPUIWorldMapStart>.Inst.gameObject;
		}

		GameObject 		go 			= Instantiate( Resources.Load( "Prefabs_v2/Popup/Start Level/Start") ) as GameObject;
		RPUIWorldMapStart	uiGO 		= go.GetComponent<RPUIWorldMapStart>();
		Transform	tr 			= go.transform;

		// The object stays inactive while the fields are set, so the OnEnable triggered by
		// SetActive(true) below reads this stage's data.
		go.SetActive( false );

		uiGO.m_nStageID 		= nStageID;
		uiGO.m_IsReward 		= IsReward;
		uiGO.m_nStarCount 		= nStarCount;

		tr.parent 				= GameObject.Find( "UI Root Pop/Panel (UI)/Popup" ).transform;
		tr.localPosition 		= Vector3.zero;
		tr.localScale 			= Vector3.one;

		go.SetActive( true );


		if( RPUIBase<RPUIWorldMapStart>.Inst.IsSea( uiGO.m_nStageID, uiGO.m_IsReward ) )
		{
			RPUIBase<RPUIWorldMapStart>.Inst.goSea.gameObject.SetActive( true );
			RPUIBase<RPUIWorldMapStart>.Inst.goLand.gameObject.SetActive( false );

			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "Boat");
		    GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.seaLevelStartVoice, false, null, 0.5f );
		}
		else
		{
			RPUIBase<RPUIWorldMapStart>.Inst.goSea.gameObject.SetActive( false );
			RPUIBase<RPUIWorldMapStart>.Inst.gameObject.SetActive( true );

			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "HorseRun");
			GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.landLevelStartVoice, false, null, 0.5f );

			
		}

		return go;
	}

	private bool IsSea( int nStageID, bool isReward )
	{
		print("stageID = " + nStageID + ", isReward = " + isReward);
		// Sea stages are 80 to 101 and 310 to 334, plus reward stages 4 and 12. Stage 90 is sea,
		// reward stage 4 is sea, and plain stage 4 is land.
		if(nStageID > 79 && nStageID < 102)

			return true;
		else if(isReward && ( nStageID == 4 ))

			return true;
		else if(nStageID > 309 && nStageID < 335)

			return true;
		else if(isReward && ( nStageID == 12 ))

			return true;
		else

		return false;
	}

	public void ButtonSoundPlay()
	{
	    GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Wood)");
	}
}
