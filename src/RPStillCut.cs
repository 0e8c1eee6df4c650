/*
 * Shows a story still-cut popup and plays its voices. AddStillCut loads the named prefab under the
 * blur UI panel, starts the opening voice line chosen by name, and anchors the widget. Animation
 * events then call the sound, random-act and remove methods.
 */
using UnityEngine;
using System;

public class RPStillCut : RPUIBase<RPStillCut>
{
    static GameObject StillCut;
    public Animator StillCutAnim;
    public UIWidget uiWidget;

    #region 초기화 부분

    /// <summary>
    /// Builds at most one still cut at a time: while the static StillCut refers to a live object,
    /// the call returns it and skips loading, sound and anchoring. Unity's null comparison treats a
    /// destroyed object as null, so a later call can build a new one.
    /// </summary>
    public static GameObject AddStillCut( string resID )
    {
        if ( null == StillCut )
        {
            string _path = "Prefabs_v2/Popup/StillCut/" + resID;
            StillCut = Instantiate( Resources.Load( _path ) ) as GameObject;
            Transform _tran = StillCut.transform;
            _tran.parent = GameObject.Find( "Panel (Blur UI)" ).transform;
            _tran.localPosition = Vector3.zero;
            _tran.localScale = Vector3.one;

            RPStillCut.Inst.OnInitSound( resID );
            
            // Both anchors use relative 0 with absolute offsets 77 and 177, so the widget's top
            // and bottom are measured from the same parent edge and stay 100 apart.
            RPStillCut.Inst.uiWidget.SetAnchor( _tran.parent.gameObject );
            RPStillCut.Inst.uiWidget.bottomAnchor.Set( 0f, 77f );
            RPStillCut.Inst.uiWidget.topAnchor.Set( 0f, 177f );
        }

        return StillCut;
    }

    /// <summary>
    /// Matches the prefab name exactly; any other resID plays no opening voice.
    /// </summary>
    public void OnInitSound( string name )
    {
        if ( name == "CharTalk (Merchant)-1" )
        {
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Merchant/VOICE Merchant(Surprise)-1", false, null, 0f);
        }
        else if ( name == "CharTalk (Merchant)-2" )
        {
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Merchant/VOICE Merchant(Bored)-4", false, null, 0f);
        }
        else if ( name == "CharTalk (King)" )
        {
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "King/VOICE King(Happy)-6", false, null, 0f);
        }
    }

    //스틸컷 음성
    public void OnPlaySound( AudioClip voice )
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "Merchant/" + voice.name, false, null, 0f);
    }

    //스틸컷 음성
    public void OnPlaySoundKing( AudioClip voice )
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootVOICE + "King/" + voice.name, false, null, 0f);
    }
    #endregion

    public void RandomAct()
    {
        // Range on ints excludes its upper bound, so _actcode is 0 or 1, and the isAct trigger
        // fires about half the time.
        int _actcode = UnityEngine.Random.Range( 0, 2 );
        
        if ( 1 == _actcode )
        {
            StillCutAnim.SetTrigger("isAct");
        }
    }

    public void Remove()
    {
        // On stage 380, the max-level-clear popup opens before this still cut is destroyed.
        if ( 380 == RPUserManager.Inst.nStageIDNow )
        {
            RPUIPopupMaxLevelClear.Create();
        }

        Destroy( gameObject );
    }

    public void BtnSoundPlay()
    {
        GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "Button (Guide)", false, null, 0f);
    }
}
