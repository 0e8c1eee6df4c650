/*
 * Scans the current world map's fairy markers and sets each one hidden, waiting, available or done
 * from the player's stage and upgrade records. It also routes taps on a marker to the matching
 * popup. CheckFairy must run before OnClickFairy, because it fills the list that taps index into,
 * and before FindKnight, because it counts the available fairies that decide whether the find
 * voice plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPFairyMap : RPUIBase<RPFairyMap>
{
    struct H_UI
    {
        public int nFairyID;
        public RPUIWorldMapFairy Fairy;
    }
    
    GameObject goFairy;

    /// <summary>
    /// Counts fairies that _SearchLevel finds available; it only grows here, so FindKnight keeps
    /// seeing a nonzero count once any scan found one.
    /// </summary>
    int findVoiceCount = 0;

	public static int m_WorldNum = 0;

    private bool m_isSpeak = false;
    public bool isSpeak
    {
        set { m_isSpeak = value; }
        get { return m_isSpeak; }
    }

    
    List<H_UI> m_listFairyUI = new List<H_UI>();
    
    public void CheckFairy()
    {
		// The path uses the static world number, e.g. 2 gives "UI Root/Panel (Worldmap)/WorldMap
		// 2/Fairy"; each child of that object is one fairy marker.
		goFairy = GameObject.Find("UI Root/Panel (Worldmap)/WorldMap "+ m_WorldNum + "/Fairy");

        Transform tm = goFairy.transform;

        if( RPUIWolrdMap.ResetFairy )
        {
            m_listFairyUI.Clear();
            RPUIWolrdMap.ResetFairy = false;
        }

        for(int nIndex = 0; nIndex < tm.childCount; ++nIndex)
        {
            _SearchLevel(tm.GetChild(nIndex));
        }
    }

    public void FindKnight()
    {
        // Plays at most once while isSpeak and the shared spoke flag stay false, and only when no
        // upgrade guide or reward popup is open.
        if ( (0 < findVoiceCount) && isSpeak == false && GSingletonMono<RPVoiceList>.Inst.isFairySpoke == false && null == RPUIPopupUpgradeGuide.Inst && null == RPUIPopupGetReward.Inst )
        {
            GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.fairyFind );
            isSpeak = true;
            GSingletonMono<RPVoiceList>.Inst.isFairySpoke = true;

        }
    }

	void _SearchLevel(Transform tmRoot)
	{
		string[]astrName = tmRoot.name.Split('-');

		// The ID is the number after the last dash in the marker's name, e.g. "Fairy-3" gives 3;
		// int.Parse throws if that piece is not a number. User records are indexed from zero,
		// hence nFairyID - 1 below.
		int nUpgradeID = int.Parse( astrName[astrName.Length - 1]);
		
		H_UI hUI;
		hUI.nFairyID = nUpgradeID;
		hUI.Fairy = tmRoot.gameObject.GetComponent<RPUIWorldMapFairy>();
		// H_UI is a struct, so the list holds a copy, but Fairy is a component reference and the
		// state set below still reaches the marker.
		m_listFairyUI.Add(hUI);

        int recommendLv = hUI.Fairy.recommendLv;
        int upgradeLv = hUI.Fairy.upgradeLv;
        
        // On the first visit at the recommended stage the guide popup opens and pop count 1 is
        // stored and saved, so later scans take the next branch instead.
        if( (recommendLv == GSingletonMono<RPUserManager>.Inst.nStageIDNow) &&
            ( GSingletonMono<RPUserManager>.Inst.GetUpgradePopCount( hUI.nFairyID-1 ) == 0 ) )
        {
            hUI.Fairy.state = RPUIWorldMapFairy.E_STATE.waiting;
            hUI.Fairy.gameObject.SetActive( true );
            RPUIPopupUpgradeGuide.Create( recommendLv );
            GSingletonMono<RPUserManager>.Inst.SetUpgradePopCount( hUI.nFairyID - 1, 1 );
            GSingletonMono<RPPlayerPrefs>.Inst.SaveUpdateGuideCount( hUI.nFairyID - 1 );
        }
        else if( GSingletonMono<RPUserManager>.Inst.GetUpgradePopCount( hUI.nFairyID-1 ) == 1 )
        {
            if ( 0 < GSingletonMono<RPUserManager>.Inst.GetUpgradeDoneCount ( hUI.nFairyID-1 ) )
            {
                hUI.Fairy.gameObject.SetActive( false );
                hUI.Fairy.state = RPUIWorldMapFairy.E_STATE.done;
            }
            else
            {
                if ( upgradeLv <= GSingletonMono<RPUserManager>.Inst.nStageIDNow )
                {
                    hUI.Fairy.gameObject.SetActive( true );
                    hUI.Fairy.state = RPUIWorldMapFairy.E_STATE.available;
                    findVoiceCount++;
                }
                else
                {
                    hUI.Fairy.gameObject.SetActive( true );
                    hUI.Fairy.state = RPUIWorldMapFairy.E_STATE.waiting;
                }
            }
        }
        else
        {
            hUI.Fairy.gameObject.SetActive( false );
            hUI.Fairy.state = RPUIWorldMapFairy.E_STATE.hide;
        }
	}

    public void OnClickFairy(RPUIWorldMapFairy mapFairy)
    {
        int nFairyID = mapFairy.FairyNum;

        // Relies on list position FairyNum - 1 holding this fairy, which holds when marker
        // children are ordered by ID starting at 1.
        if ( m_listFairyUI[nFairyID-1].Fairy.state == RPUIWorldMapFairy.E_STATE.available )
        {
            RPUIPopupUpgrade.Create( m_listFairyUI[nFairyID-1].Fairy );
        }
        else
        {
            RPUIPopupUpgradeDisable.Create( null );
        }
    }
}
