/*
 * Prepares the intro screen. Awake records this session's login time and clears the stored guide
 * keys after a gap of 31 days or more. It then shows one step object from goStep, chosen by the
 * first-run and boss-map flags, starts that step's music and hides the others. From the chosen
 * step it caches the Facebook and exit animators that Start, Update and the button handlers
 * trigger later. Update handles the back key and a Facebook connection that appears after load.
 * The buttons start a stage or open the world map, and open the login, logout, exit and language
 * popups.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class RPSceneIntro : MonoBehaviour
{
  public List<GameObject> goStep = new List<GameObject>();

  private Animator animatorFB;
  private Animator animatorExit;

  public UILabel appVer;

  private bool m_IsFBCheck = true;
  private bool m_IsAniTrigger = true;
  private bool m_IsReqFB;

  #region 인게임 가이드 체크용.
  /// <summary>
  /// LastLogin keeps the previous session's login time, and TimeDiffDay holds the gap since then in
  /// whole days.
  /// </summary>
  private System.DateTime LastLogin = new System.DateTime();
  private System.TimeSpan TimeDiff = new System.TimeSpan();
  private int TimeDiffDay = 0;
  #endregion

  #region UNITY_ENGIN
  private void Awake()
  {
    GSingletonMono<RPPlayerPrefs>.Inst.Load();

    #region 인게임 가이드 체크용.
    // This must be read before the overwrite below, because gmLogin still holds the time loaded
    // from prefs. Once isGameLogin is set, later visits in the same session do not overwrite
    // gmLogin, so the gap they compute is zero.
    LastLogin = GSingletonMono<RPUserManager>.Inst.gmLogin;
    if (!GSingletonMono<RPUserManager>.Inst.isGameLogin)
    {
      GSingletonMono<RPUserManager>.Inst.gmLogin = System.DateTime.Now;
      GSingletonMono<RPPlayerPrefs>.Inst.SaveLoginTime();

      GSingletonMono<RPUserManager>.Inst.isGameLogin = true;
    }

    TimeDiff = GSingletonMono<RPUserManager>.Inst.gmLogin - LastLogin;
    TimeDiffDay = TimeDiff.Days;
    // TimeSpan.Days truncates, so a gap of 30 days and 23 hours gives 30 and keeps the guides. A
    // gap of 31 days or more deletes KnightGuide0 up to KnightGuide(GuidCheckNum-1), along with
    // GuideNum.
    if (TimeDiffDay >= 31)
    {
      if (GSingletonMono<RPUserManager>.Inst.GuidCheckNum > 0)
      {
        for (int i = 0; i < GSingletonMono<RPUserManager>.Inst.GuidCheckNum; i++)
        {
          GCryptPlayerPrefs.DeleteKey("KnightGuide" + i);
        }
        GCryptPlayerPrefs.DeleteKey("GuideNum");
      }
    }
    #endregion

    bool IsFirst = GSingletonMono<RPUserManager>.Inst.isInit;
    for (int i = 0; goStep.Count > i; i++)
    {
      GameObject go;
      // On a first run, step 0 is shown, but the animators are searched for under goStep[2], so
      // the list needs at least three entries.
      if (IsFirst && 0 == i)
      {
        GSingletonMono<GSoundManager>.Inst.AddBGM(GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM (Opening)");
        goStep[i].SetActive(true);
        go = goStep[2];
      }
      else if (IsFirst == false && !GSingletonMono<RPUserManager>.Inst.BossMap && 2 == i)
      {
        if (!RPChangeScene.exit)
        {
          GSingletonMono<GSoundManager>.Inst.AddBGM(GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM (Intro)1");
        }
        goStep[i].SetActive(true);
        go = goStep[i];
      }
      else if (IsFirst == false && GSingletonMono<RPUserManager>.Inst.BossMap && 3 == i)
      {
        if (!RPChangeScene.exit)
        {
          GSingletonMono<GSoundManager>.Inst.AddBGM(GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM (Intro)2");
        }
        goStep[i].SetActive(true);
        go = goStep[i];
      }
      else
      {
        goStep[i].SetActive(false);
        continue;
      }

      // GetComponentInChildren<Transform> returns go's own transform, and enumerating a transform
      // yields its direct children. The animators are therefore found only among the immediate
      // children of Step-3 or Step-4.
      if ("Step-3" == go.name || "Step-4" == go.name)
      {
        foreach (Transform child in go.GetComponentInChildren<Transform>())
        {
          if ("Animation" == child.gameObject.name)
          {
            animatorFB = child.GetComponent<Animator>();
          }
          else if ("Quit Game" == child.gameObject.name)
          {
            // The exit animator may sit below the Quit Game child rather than on it, so the search
            // goes one level deeper.
            animatorExit = child.GetComponentInChildren<Animator>();
          }
        }
      }
    }
  }

  void Start()
  {
    appVer.text = string.Format("ver. {0}", Application.version);

    // set frame rate
    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
    {
      Screen.fullScreen = true;
      Application.targetFrameRate = 60;
    }
    else
    {
      Screen.fullScreen = false;
      Application.targetFrameRate = -1;
    }

    GSingletonMono<RPPlayerPrefs>.Inst.enabled = true;
    GSingletonMono<RPIgawManager>.Inst.enabled = true;

    // The exit animation plays once when the intro is reached with the exit flag set. Clearing the
    // flag stops it from replaying. This relies on Awake having found animatorExit.
    if (RPChangeScene.exit)
    {
      animatorExit.SetTrigger("ExitGame_Show");
      RPChangeScene.exit = false;
    }

    GSingletonMono<GFaceBookManager>.Inst.enabled = true;

    GSingletonMono<GSoundManager>.Inst.AddEVS(GSingletonMono<RPVoiceList>.Inst.rootENV + "ENV Forest", true);
  }

  private IEnumerator OnReqeustAds()
  {
    yield return new WaitForSeconds(0.1f);

    GSingletonMono<GAdmobManager>.Inst.RequestAds();
  }

  void Update()
  {
    // check back button
    if (Input.GetKeyDown(KeyCode.Escape) &&
     null == RPUIBase<WFUIPopupSetLanguage>.Inst)
    {
      OnClickExit();
    }

    // start, facebook button check
    if (goStep[goStep.Count - 1].activeSelf || goStep[goStep.Count - 2].activeSelf)
    {
      // facebook connect
      if (m_IsFBCheck && GSingletonMono<GFaceBookManager>.Inst.connected)
      {
        m_IsFBCheck = false;
        OnFaceBookLoginSuccess();
      }

      // facebook animation default
      if (m_IsAniTrigger)
      {
        if (!GSingletonMono<GFaceBookManager>.Inst.connected)
        {
          animatorFB.SetTrigger("StartIntro_FB(LogOut)");
        }

        m_IsAniTrigger = false;
      }
    }
  }
  #endregion

  public void OnClickStart()
  {
    bool IsFirst = GSingletonMono<RPUserManager>.Inst.isInit;

    // start
    if (IsFirst)
    {
      GSingletonMono<RPUserManager>.Inst.nStageIDNow = 1;
      GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIdNow();

      RPChangeScene.RunStage(GSingletonMono<RPUserManager>.Inst.nStageIDNow);
    }
    // worldmap
    else
    {
      RPChangeScene.RunWorldMapIntro();
    }
  }

  public void OnClickFBLogin()
  {
    m_IsFBCheck = false;

    GSingletonMono<GFaceBookManager>.Inst.Login(new GFaceBookManager.func(OnFaceBookLoginSuccess), new GFaceBookManager.func(OnFaceBookLoginFailed));
  }

  public void OnClickFBLogout()
  {
    GSingletonMono<GFaceBookManager>.Inst.Logout();

    // 에니메이션 배치.
    animatorFB.SetTrigger("StartIntro_FB(LogOut)");

    // The popup is placed under UI Root, and its local position and scale are reset so that it
    // sits at the root's origin at unit size.
    var go = Instantiate(Resources.Load("Prefabs_v2/Popup/Message/Message (FBLogOut)")) as GameObject;
    Transform trans = go.transform;
    trans.parent = GameObject.Find("UI Root").transform;
    trans.localPosition = Vector3.zero;
    trans.localScale = Vector3.one;
  }

  public void OnClickExit()
  {
    if (null == RPUIBase<RPUIPopupExit>.Inst)
    {
      RPUIPopupExit.Create();
    }
  }

  public void OnSetLang()
  {
    if (null == RPUIBase<WFUIPopupSetLanguage>.Inst)
    {
      WFUIPopupSetLanguage.Create();
    }
  }
  public void ButtonSoundPlay()
  {
    GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Wood)");
  }

  // success
  private void OnFaceBookLoginSuccess()
  {
    // 로그인 되었으면 성공으로 애니메이션 변경.
    animatorFB.SetTrigger("StartIntro_FB(Connected)");
  }

  // failed, cancel
  private void OnFaceBookLoginFailed()
  {
    // Setting the flag again lets Update react if a connection shows up later.
    m_IsFBCheck = true;
  }
}
