/*
 * Handles the level-failed popup, which offers paid continues, a retry or a return to the world
 * map. Show either reactivates the existing instance or loads one of three prefabs chosen by
 * princess map and princess HP. Each buy button charges 10 gold and passes the chosen refill to
 * the stage manager's ContinueGame. Start and Show both mark the end effect as a failure.
 */
using UnityEngine;

public class RPUILevelFail : RPUIBase<RPUILevelFail>
{
	public GameObject goRetry;
	public GameObject goHeartZero;
    private bool PrincessHP = false;

    void Start()
	{
		EndOfEffect.g_eType = EndOfEffect.E_TYPE.Fail;
	}

	#region OnClick
	public void OnClickBuyHp()
	{
		GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.sure);
		// With under 10 gold nothing is charged or saved; the not-enough-gold popup opens instead
		// and this popup stays.
		if ( GSingletonMono<RPUserManager>.Inst.gold < 10 )
		{
			RPUIPopupNotEnoughGold.Create(this.gameObject);
			return;
		}
		GSingletonMono<RPUserManager>.Inst.gold -= 10;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();

		// Unity destroys the object at the end of the frame, so the rest of this method still
		// runs.
		GameObject.Destroy( this.gameObject );
		PrincessHP = true;
		GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockPrincess2.eState = RPBlock.E_STATE.PrincessIdle;
        // When both moves and princess HP are used up, the continue restores the princess to full
        // HP and also grants 5 moves; otherwise only HP is restored.
        if ( GSingletonMono<RPStageManager>.Inst.moves <= 0 && GSingletonMono<RPStageManager>.Inst.PrincessHp <= 0 )
        {
            GSingletonMono<RPStageManager>.Inst.ContinueGame ( GSingletonMono<RPStageManager>.Inst.blockManager.mapData.maxPrincessHp, 5, PrincessHP );
        }
        else
        {
            GSingletonMono<RPStageManager>.Inst.ContinueGame ( GSingletonMono<RPStageManager>.Inst.blockManager.mapData.maxPrincessHp, 0, PrincessHP );
        }
    }

    public void OnClickBuyMove()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd ( GSingletonMono<RPVoiceList>.Inst.sure );
        if ( GSingletonMono<RPUserManager>.Inst.gold < 10 )
        {
            RPUIPopupNotEnoughGold.Create ( this.gameObject );
            return;
        }
        GSingletonMono<RPUserManager>.Inst.gold -= 10;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveGold ();

        GameObject.Destroy ( this.gameObject );
        PrincessHP = false;
        // Grants 5 moves without restoring princess HP.
        GSingletonMono<RPStageManager>.Inst.ContinueGame ( 0, 5, PrincessHP );
    }

    public void OnClickRetry()
    {
        // With no hearts left, the retry panel is swapped for the heart-empty panel and the level
        // is not restarted.
        if( GSingletonMono<RPUserManager>.Inst.heart <= 0 )
        {
            goRetry.SetActive( false );
            goHeartZero.SetActive( true );
        }
        else
        {
            GameObject.Destroy( this.gameObject );
			GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.sure);
            GSingletonMono<RPStageManager>.Inst.Reset ( false );
            GSingletonMono<RPStageManager>.Inst.Retry();
        }
    }

	// Heart is 0 Retry is not found
	public void OnClickHeartShop()
	{
		RPChangeScene.RunWorldMap(true);
	}

	public void OnClickClose()
	{
        // The interstitial is requested and the world map scene change starts right after, without
        // waiting; the callback does nothing.
        GSingletonMono<GAdmobManager>.Inst.ShowInterstitial(AdsCallback);
        RPChangeScene.RunWorldMap(false);
	}
    #endregion

    //Not Click Event
    public static void Show()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout" );
        // An existing instance is only reactivated, so the prefab choice below applies only to the
        // first showing.
        if (null != Inst)
        {
            EndOfEffect.g_eType = EndOfEffect.E_TYPE.Fail;
            Inst.gameObject.SetActive(true);
        }
        else
        {
            GameObject go = null;
            // On a princess map the prefab depends on whether princess HP has reached zero.
            if ( RPBlockManager.PrincessMap )
            {
                if ( GSingletonMono<RPStageManager>.Inst.PrincessHp <= 0 )
                {
                    go = Instantiate(Resources.Load("Prefabs_v2/Popup/LevelResult/Fx-LevelFail (Prefab) PrincessDie")) as GameObject;
                }
                else
                {
                    go = Instantiate(Resources.Load("Prefabs_v2/Popup/LevelResult/Fx-LevelFail (Prefab) withPrincess")) as GameObject;
                }
            }
            else
            {
                go = Instantiate(Resources.Load("Prefabs_v2/Popup/LevelResult/Fx-LevelFail (Prefab)")) as GameObject;
            }
            
            Transform tm = go.transform;
            EndOfEffect.g_eType = EndOfEffect.E_TYPE.Fail;

            tm.parent = GameObject.Find("Panel (Blur UI)").transform;
            tm.localPosition = Vector3.zero;
            tm.localRotation = Quaternion.identity;
            tm.localScale = Vector3.one;
        }
    }

	public void ButtonSoundPlay()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
	}
	
	public void levelFailFVS()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/level Fail");
	}

    public void LevelFailSound()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd ( GSingletonMono<RPVoiceList>.Inst.gallyKidnap, false, null , 0.5f );
    }
    
    public void LevelFailSoundKnight()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd ( GSingletonMono<RPVoiceList>.Inst.knightSurprise, false, null , 0.5f );
    }
    public void LevelFailSoundWithPrincess()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd ( GSingletonMono<RPVoiceList>.Inst.disappointment, false, null , 0.5f );
    }
    
    void AdsCallback( bool error )
    {
        
    }
}
