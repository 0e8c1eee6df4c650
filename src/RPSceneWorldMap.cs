using UnityEngine;
using System.Collections;

public class RPSceneWorldMap : MonoBehaviour 
{
	public GameObject testingBtns;

	public 	bool m_IsBilling		= false;
	public 	bool m_IsBillingResult	= false;
	public	bool m_IsTherePop		= false;

	private void Start()
	{
		switch( RPSceneLoading.type )
		{
		case RPSceneLoading.E_TYPE.Intro:
			PlayBGM();
			break;
		case RPSceneLoading.E_TYPE.WorldMap:
			if( GSingletonMono<RPUserManager>.Inst.dayClearLvCount % 8 == 0 && 
			   null == RPUIBase<RPUIPopupGetReward>.Inst && null == RPUIBase<RPUIPopupNewQuest>.Inst && null == RPUIBase<RPUIDailyGift>.Inst &&
			   null == RPUIBase<RPUIPopupUpgradeGuide>.Inst )
			{
				PlayBGM();
			}
			break;
		}
		StartCoroutine( OnLoading() );

		System.TimeSpan diff = System.DateTime.Now - GSingletonMono<RPUserManager>.Inst.dtInitTime;

		if( 2 < diff.Days && !GSingletonMono<GAdmobManager>.Inst.IsPurchasedRemoveAds() && !m_IsTherePop && 
		   0 < GSingletonMono<RPUserManager>.Inst.dayClearLvCount && GSingletonMono<RPUserManager>.Inst.dayClearLvCount % 8 == 0 )
		{
			RPUIPopupRemoveAds.Create();
		}
	}
	
	/// <summary>
	/// 배경 음악 플레이
	/// </summary>
	private void PlayBGM()
	{
		GSingletonMono<GSoundManager>.Inst.AddBGM(GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM (Worldmap)");
	}

	IEnumerator OnLoading()
	{
		GSingletonMono<GVBBillingManager>.Inst.Init( new GVBBillingManager.funcInit( OnBillingInitCB ) );
		
		yield return new WaitForSeconds( 1f );
	}

	/// <summary>
	/// 빌링 이닛에 대한 결과를 알려준다.
	/// </summary>
	/// <param name="result">If set to <c>true</c> result.</param>
	void OnBillingInitCB( bool result )
	{
		m_IsBilling = true;
		m_IsBillingResult = result;
	}
	
	private void Update()
	{
#if UNITY_EDITOR
		if( Input.GetKeyDown( KeyCode.R ) )
		{
			GCryptPlayerPrefs.DeleteAll();
			RPChangeScene.RunIntro( true );
		}
#endif
		
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			if( null == RPUIBase<RPUIWorldMapStart>.Inst
			   && null == RPUIBase<RPUIGoldShop>.Inst
			   && null == RPUIBase<RPUIGoldShopPopupBuy>.Inst
			   && null == RPUIBase<RPUIGoldShopPopupCancel>.Inst
			   && null == RPUIBase<RPUIHeartShop>.Inst
			   && null == RPUIBase<RPUIHeartAdded>.Inst
			   && null == RPUIBase<RPUIPopupMaxLevelClear>.Inst
			   && null == RPUIBase<RPUIQuest>.Inst
			   && null == RPUIBase<RPUIPopupStageLocked>.Inst
			   && null == RPUIBase<RPUIPopupNewQuest>.Inst
			   && null == RPUIBase<RPUIDailyGift>.Inst
			   && null == RPUIBase<RPUIPopupGetReward>.Inst
			   && null == RPUIBase<RPUIDailyGiftGetBonusGold>.Inst
			   && null == RPUIBase<RPFxDailyGift>.Inst
			   && null == RPUIBase<RPUIPopupUpgradeDisable>.Inst
			   && null == RPUIBase<RPUIPopupUpgradeDone>.Inst
			   && null == RPUIBase<RPUIPopupUpgradeGuide>.Inst
			   && null == RPUIBase<RPUIPopupUpgrade>.Inst
			   && null == RPUIBase<RPUISubMenu>.Inst
			   && null == RPUIBase<RPUICouponWrong>.Inst
			   && null == RPUIBase<RPUICouponReward>.Inst
			   && null == RPUIBase<RPUIPopupGetRewardBonus>.Inst
			   && null == RPUIBase<RPUIPopupNotEnoughHeart>.Inst
			   && null == RPUIBase<RPUIPopupRemoveAds>.Inst
			   && null == RPUIBase<RPUIPopupRemoveAdsConfirm>.Inst			   
			   && null == RPUIBase<RPUIPopupRestoreIAP>.Inst		
			   && null == RPUIBase<RPStillCut>.Inst
			   && false == WorldMapCheck() )
			{
				m_IsTherePop = false;
				RPChangeScene.RunIntro( true );
			}
			else
			{
				m_IsTherePop = true;
			}
			
		}

	}

	private bool WorldMapCheck()
	{				
		if( null == RPUIBase<RPUIWolrdMap>.Inst )
			return false;

		if( !RPUIBase<RPUIWolrdMap>.Inst.gameObject.activeSelf )
			return false;

		return true;

	}

	public void StillCutTest( UIInput lv )
	{		
		int stageNum = int.Parse( lv.label.text );
		GSingletonMono<RPUserManager>.Inst.BossMap = true;
		GSingletonMono<RPUserManager>.Inst.nStageIDNow = stageNum;
		RPUIBase<RPWorldMap>.Inst.StillCutCheck();
	}

	public void SetTimeScale( float scale )
	{
		UILabel test = GameObject.Find( "Label (Timescale)" ).GetComponent<UILabel>();
		Time.timeScale = scale * 5;
		test.text = ( Mathf.Round( Time.timeScale * 100.0f ) / 100.0f ).ToString();
	}

	public void ResetTimeScale()
	{
		Time.timeScale = 1;
		UISlider test = GameObject.Find( "Slider (test)" ).GetComponent<UISlider>();
		UILabel testlabel = GameObject.Find( "Label (Timescale)" ).GetComponent<UILabel>();
		testlabel.text = ( Mathf.Round( Time.timeScale * 100.0f ) / 100.0f ).ToString();
		test.Set( 0.2f, true );
	}

	public void soundTest()
	{
		RPUIDailyGift.Create();
	}

	public void DailyFx()
	{
		RPFxDailyGift.Create();
	}

	public void AddHeart()
	{
		GSingletonMono<RPUserManager>.Inst.heart += 10;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
	}

	public void AddGold()
	{
		GSingletonMono<RPUserManager>.Inst.gold += 100;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
	}

	public void MapTest1()
	{
		RPUIBase<RPWorldMap>.Inst.isMapTest = true;
		int	_score = Random.Range( Random.Range( 1, 5 ) * 1000, Random.Range( 6, 10 ) * 1000 );
		GSingletonMono<RPUserManager>.Inst.SetScore( GSingletonMono<RPUserManager>.Inst.nStageIDNow, _score );
		GSingletonMono<RPPlayerPrefs>.Inst.SaveScore();
		
		if( GSingletonMono<GFaceBookManager>.Inst.connected )
		{
			GSingletonMono<RPUserManager>.Inst.SendScore( GSingletonMono<RPUserManager>.Inst.nStageIDNow, GSingletonMono<RPUserManager>.Inst.GetScore( GSingletonMono<RPUserManager>.Inst.nStageIDNow ) );
		}

		GSingletonMono<RPUserManager>.Inst.nStageIDNext = RPWorldMap.GetNextID( GSingletonMono<RPUserManager>.Inst.nStageIDNow );
		GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
		RPUIBase<RPWorldMap>.Inst.CheckLevel();
	}

	public void MapTesting( UIInput num )
	{
		int testNum = int.Parse( num.label.text );
		for ( int i = 0; i < testNum; i++ )
		{
			RPUIBase<RPWorldMap>.Inst.isMapTest = true;
			int	_score = Random.Range( Random.Range( 1, 5 ) * 1000, Random.Range( 6, 10 ) * 1000 );
			GSingletonMono<RPUserManager>.Inst.SetScore( GSingletonMono<RPUserManager>.Inst.nStageIDNow, _score );
			GSingletonMono<RPPlayerPrefs>.Inst.SaveScore();

			GSingletonMono<RPUserManager>.Inst.nStageIDNext = RPWorldMap.GetNextID( GSingletonMono<RPUserManager>.Inst.nStageIDNow );
			GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
			RPUIBase<RPWorldMap>.Inst.CheckLevel();
		}
	}

	public void OnHide()
	{
		testingBtns.gameObject.SetActive( false );
	}

	public void OnShow()
	{
		testingBtns.gameObject.SetActive( true );
	}

	public void OnReset()
	{
		GCryptPlayerPrefs.DeleteAll();
		RPChangeScene.RunIntro( true );
	}

	public void InputLvStart( UIInput inputLv )
	{
		int stageLv = int.Parse( inputLv.label.text );

		if( 0 >= GSingletonMono<RPUserManager>.Inst.heart )
		{
			RPUIPopupNotEnoughHeart.Create( this.gameObject, true );
			return;
		}
		
		RPUIWorldMapStart.Create( stageLv );
	}

	public void pitchLvTest( string inputLv )
	{
		string[] splitLv = inputLv.Split( new char[] { '-' } );
		
		if( 0 >= GSingletonMono<RPUserManager>.Inst.heart )
		{
			RPUIPopupNotEnoughHeart.Create( this.gameObject, true );
			return;
		}
		
		RPUIWorldMapStart.Create( int.Parse( splitLv[ 1 ] ) );
	}

	public void OnTestInterstitial()
	{
		GSingletonMono<GAdmobManager>.Inst.ShowInterstitial( new GAdmobManager.func( OnAdsCallback ) );
	}

	private void OnAdsCallback( bool error )
	{
	}

	public void OnTestDailyReward()
	{
		GSingletonMono<GAdmobManager>.Inst.ShowRewardAd( 3, new GAdmobManager.funcReward( OnAdsCompleteCB ) );
	}

	public void OnTestOneGoldReward()
	{
		GSingletonMono<GAdmobManager>.Inst.ShowRewardAd( 1, new GAdmobManager.funcReward( OnOneGoldCompleteCB ) );
	}

	public void OnTestFreeHeart()
	{
		GSingletonMono<GAdmobManager>.Inst.ShowRewardAd( 1, new GAdmobManager.funcReward( OnFreeHeartCompleteCB ) );
	}

	public void OnAdsCompleteCB( bool error, int nRewardQty )
	{
		if( !error )
		{
			// 골드 사운드 플레이                  
			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "Get rewardGold" );

			//gold 세팅
			GSingletonMono<RPUserManager>.Inst.gold += nRewardQty;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
			RPUIDailyGiftGetBonusGold.Create();
		}
		else
		{
			Debug.Log( "Admob OnAdsCompleteCB error" );
		}
	}


	public void OnOneGoldCompleteCB( bool error, int nRewardQty )
	{
		if( !error )
		{
			//gold 세팅
			GSingletonMono<RPUserManager>.Inst.gold += nRewardQty;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
		}
		else
		{
			Debug.Log( "Admob OnOneGoldCompleteCB error" );
		}
	}

	public void OnFreeHeartCompleteCB( bool error, int nRewardQty )
	{
		if( !error )
		{
			GSingletonMono<RPUserManager>.Inst.heart += nRewardQty;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
		}
		else
		{
			Debug.Log( "Admob OnFreeHeartCompleteCB error" );
		}
	}

		
}
