/*
 * Runs the loading screen between scenes. The static type, set before this scene loads, decides
 * what work OnLoading does before it loads the target scene asynchronously. Intro loads and
 * first-run in-game loads download the CSV tables through RPDataDownloader, wait for game-service
 * login and the achievement callbacks, and reload saved prefs. The Intro path also fetches
 * Facebook profile and friend data and the server's friend stage records, and in-game loads scan
 * the map data to preload pooled prefabs. The coroutine only sets a target in m_fAniProgress,
 * which Update animates the bar toward. Callbacks report completion by raising counters that the
 * coroutine polls.
 */
using VoxelBusters.NativePlugins;
using System.Collections;

public class RPSceneLoading : UnityEngine.MonoBehaviour
{
  public enum E_TYPE
  {
    Intro,
    InGame,
    WorldMap,
    BackIntro,
    Total,
  }

  /// <summary>
  /// Callers set this before this scene loads. Total matches no case in OnLoading.
  /// </summary>
  public static E_TYPE type = E_TYPE.Total;

  public UIProgressBar uiProgress;
  public UnityEngine.GameObject goPopup;
  public UILabel loadingMsg;

  /// <summary>
  /// This is the target value that Update moves the visible bar toward.
  /// </summary>
  private float m_fAniProgress = 0.0f;

  private RPDataDownloader m_downloader;

  /// <summary>
  /// Counts Facebook callbacks: two come from the profile and friend requests, and the third comes
  /// from the server reply.
  /// </summary>
  private int m_nFaceRequestCount;
  private bool m_IsLoginCB;
  /// <summary>
  /// Reaching 2 means both achievement loads have reported back. It is set straight to 2 when
  /// already authenticated or when login fails.
  /// </summary>
  private int m_nLoadedAchievement;

  /// <summary>
  /// The array order does not depend on the downloader's order, since only each parser's loaded
  /// flag is read.
  /// </summary>
  GCSVParser[] m_csv = new GCSVParser[6];

  #region UNITY_ENGIN
  private IEnumerator Start()
  {
    uiProgress.value = 0.0f;

    m_csv[0] = GSingletonMono<RPCSVManager>.Inst.m_quest;
    m_csv[1] = GSingletonMono<RPCSVManager>.Inst.m_mission;
    m_csv[2] = GSingletonMono<RPCSVManager>.Inst.m_item;
    m_csv[3] = GSingletonMono<RPCSVManager>.Inst.m_stageItem;
    m_csv[4] = GSingletonMono<RPCSVManager>.Inst.m_stageLock;
    m_csv[5] = GSingletonMono<RPCSVManager>.Inst.m_Histroy;

    // Because Start returns IEnumerator, Unity runs it as a coroutine, and loading begins on the
    // first frame.
    yield return StartCoroutine(OnLoading());
  }

  private void Update()
  {
    // The bar rises by 2 per second, capped at the target. For example, moving from 0.3 to 0.6 at
    // 60 fps takes about 9 frames. A target below the current value snaps the bar down at once.
    if (!UnityEngine.Mathf.Approximately(m_fAniProgress, uiProgress.value))
    {
      float fVal = uiProgress.value;
      fVal += UnityEngine.Time.deltaTime * 2;
      fVal = UnityEngine.Mathf.Min(fVal, m_fAniProgress);
      uiProgress.value = fVal;
    }
  }
  #endregion

  private IEnumerator OnLoading()
  {
    // The start time is used at the end to make the whole load last at least one second.
    float fOldTime = UnityEngine.Time.time;

    string scene = string.Empty;
    switch (type)
    {
      case E_TYPE.Intro: // 인트로 씬 로딩
        {
          yield return StartCoroutine(DataDownLoders());

          // 게임센터 로그인 콜벡함수
          if(false == GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
          {
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB, 10);
          }
          else
          {
            m_nLoadedAchievement = 2;
          }

          // This waits until both achievement callbacks have arrived, whether they report an error
          // or not.
          while (2 > m_nLoadedAchievement)
          {
            loadingMsg.text = Localization.Get("Loading-2");
            yield return null;
          }

          m_fAniProgress = 0.6f;
          loadingMsg.text = Localization.Get("Loading-3");

          // 원터치로 저장키 호출
          GSingletonMono<RPPlayerPrefs>.Inst.Load();

          m_fAniProgress = 0.8f;

          // 페이스북 데이터 로딩
          if (GSingletonMono<GFaceBookManager>.Inst.connected && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
          {
            // 내 정보와 친구들 정보 요청.
            GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(new GFaceBookManager.func(OnFaceBookRequestSuccess));
            GSingletonMono<GFaceBookManager>.Inst.LoadFriend(new GFaceBookManager.func(OnFaceBookRequestSuccess));

            while (2 != m_nFaceRequestCount)
            {
              loadingMsg.text = Localization.Get("Loading-3");
              yield return null;
            }

            // 서버에 로그인 및 보낸 정보 갱신정보 받기.
            GSingletonMono<RPNetwork>.Inst.SendReqGetInfo(GSingletonMono<GFaceBookManager>.Inst.myInfo, GSingletonMono<GFaceBookManager>.Inst.listFriend, new RPNetwork.callback(OnRecvGetInfoCB));

            // OnRecvGetInfoCB raises the count even for an empty reply, so a failed server call
            // still ends this wait.
            while (3 != m_nFaceRequestCount)
            {
              loadingMsg.text = Localization.Get("Loading-4");
              yield return null;
            }
          }

          scene = "Worldmap";
          break;
        }
      case E_TYPE.InGame: // 인게임 씬 로딩
        {
          bool IsFirst = GSingletonMono<RPUserManager>.Inst.isInit;

          // Only a first run downloads tables and logs in. Clearing isInit and saving it makes
          // later in-game loads skip this part.
          if (IsFirst)
          {
            yield return StartCoroutine(DataDownLoders());

            m_fAniProgress = 0.1f;

            // 게임센터 로그인 콜벡함수
            if (false == GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
            {
              GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB, 10);
            }
            else
            {
              m_nLoadedAchievement = 2;
            }

            while (2 > m_nLoadedAchievement)
            {
              loadingMsg.text = Localization.Get("Loading-2");
              yield return null;
            }
            
            // 원터치로 저장키 호출
            GSingletonMono<RPPlayerPrefs>.Inst.Load();
            GSingletonMono<RPUserManager>.Inst.isInit = false;
            print("<color=white>Init time</color>" + GSingletonMono<RPUserManager>.Inst.dtInitTime);                
            GSingletonMono<RPPlayerPrefs>.Inst.SaveInit();
          }

          m_fAniProgress = 0.15f;
          RPMapEditor.g_listMapData = RPMapData.LoadMap(RPMapEditor.g_nStageID, RPMapEditor.g_IsRewardMap);
          yield return null;

          // Starting at MinValue lets Max find the largest value. With no map entries, both stay
          // negative, and the 0 < checks below skip the log and coin preloads.
          int nMaxLog = int.MinValue;
          int nMaxCoin = int.MinValue;
          bool IsSummon = false;
          System.Collections.Generic.Dictionary<int, int> hashNormal = new System.Collections.Generic.Dictionary<int, int>();
          UnityEngine.Vector2 ptBlockCount = UnityEngine.Vector2.zero;

          m_fAniProgress = 0.2f;
          loadingMsg.text = Localization.Get("Loading-InGame-1");
          for (int i = 0; i < RPMapEditor.g_listMapData.Count; ++i)
          {
            nMaxLog = UnityEngine.Mathf.Max(nMaxLog, RPMapEditor.g_listMapData[i].maxLimitLog);
            nMaxCoin = UnityEngine.Mathf.Max(nMaxCoin, RPMapEditor.g_listMapData[i].maxLimitCoin);

            // Every block id used by any map becomes a key. After the second loop, each value
            // equals its own id, and only the keys are used later.
            for (int j = 0; j < RPMapEditor.g_listMapData[i].m_listUseBlock.Count; ++j)
            {
              hashNormal[RPMapEditor.g_listMapData[i].m_listUseBlock[j]] = int.MinValue;
            }

            for (int j = 0; j < RPMapEditor.g_listMapData[i].m_listUseBlock.Count; ++j)
            {
              hashNormal[RPMapEditor.g_listMapData[i].m_listUseBlock[j]] = UnityEngine.Mathf.Max(hashNormal[RPMapEditor.g_listMapData[i].m_listUseBlock[j]], RPMapEditor.g_listMapData[i].m_listUseBlock[j]);
            }
            ptBlockCount.x = UnityEngine.Mathf.Max(ptBlockCount.x, RPMapEditor.g_listMapData[i].m_ptBlockCount.x);
            ptBlockCount.y = UnityEngine.Mathf.Max(ptBlockCount.y, RPMapEditor.g_listMapData[i].m_ptBlockCount.y);

            if (0 < RPMapEditor.g_listMapData[i].maxSummon)
            {
              IsSummon = true;
            }
          }
          yield return null;

          // 소환 유닛 프리팹
          m_fAniProgress = 0.3f;
          loadingMsg.text = Localization.Get("Loading-3");
          if (IsSummon)
          {
            // Five summoned units are pooled whenever any map allows summons.
            GSingletonMono<GPoolManager>.Inst.PreLoad("Prefabs_v2/Block/Fellow", 5);
          }
          yield return null;

          // 통나무 프리팹
          m_fAniProgress = 0.4f;
          if (0 < nMaxLog)
          {
            GSingletonMono<GPoolManager>.Inst.PreLoad("Prefabs_v2/Block/Log", nMaxLog);
            yield return null;
          }

          // 코인 프리팹
          m_fAniProgress = 0.5f;
          if (0 < nMaxCoin)
          {
            GSingletonMono<GPoolManager>.Inst.PreLoad("Prefabs_v2/Block/Coin", nMaxCoin);
            yield return null;
          }

          // 나머지 프리팹
          float fStep = 0.5f / hashNormal.Count;
          // The pool size for each type is the largest grid's cell count shared evenly across the
          // types, plus 5 spare. For example, a 9x9 grid with 4 types gives ceil(81/4)+5 = 26.
          int nBlockCount = UnityEngine.Mathf.CeilToInt(ptBlockCount.x * ptBlockCount.y / hashNormal.Count) + 5;
          foreach (System.Collections.Generic.KeyValuePair<int, int> it in hashNormal)
          {
            loadingMsg.text = Localization.Get("Loading-InGame-2");
            m_fAniProgress += fStep;

            // Prefab names are 1-based, so key 0 loads Block-1.
            GSingletonMono<GPoolManager>.Inst.PreLoad("Prefabs_v2/Block/Block-" + (it.Key + 1).ToString(), nBlockCount);
            yield return null;
          }
   
          scene = "SceneStage";
          break;
        }
      case E_TYPE.WorldMap: // 월드맵 씬 로딩
        {
          loadingMsg.text = Localization.Get("Loading");
          GSingletonMono<RPStageManager>.Inst.Reset(true);

          scene = "Worldmap";
          break;
        }
      case E_TYPE.BackIntro: // 인트로 씬 로딩
        {
          loadingMsg.text = Localization.Get("Loading");
          GSingletonMono<GAdmobManager>.Inst.enabled = true;

          scene = "Intro";
          break;
        }
    }

    // FalseAudio starts lowering the volume. The wait on VolumeDowned below depends on it, and the
    // flag is reset afterwards for the next load.
    GSingletonMono<GSoundManager>.Inst.FalseAudio();
    m_fAniProgress = 1.0f;
    // The scene switch waits until the animated bar has visibly reached full.
    while(false == UnityEngine.Mathf.Approximately(m_fAniProgress, uiProgress.value))
    {
      yield return null;
    }

    while (false == GSingletonMono<GSoundManager>.Inst.VolumeDowned)
    {
      yield return null;
    }
    GSingletonMono<GSoundManager>.Inst.VolumeDowned = false;

    // 씬 로딩
    yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
    System.GC.Collect();
    UnityEngine.Resources.UnloadUnusedAssets();

    // If less time than a second has passed since the load began, it waits out the rest. For
    // example, a load that took 0.3 s waits another 0.7 s.
    float fDelay = 1.0f - (UnityEngine.Time.time - fOldTime);
    if (0 < fDelay)
    {
      yield return new UnityEngine.WaitForSeconds(fDelay);
    }
  }

  /// <summary>
  /// Returns true only when all six parsers report loaded.
  /// </summary>
  private bool _IsCSVLoaded()
  {
    for (int i = 0; i < m_csv.Length; ++i)
    {
      if (false == m_csv[i].isLoaded)
      {
        return false;
      }
    }
    return true;
  }

  /// 테이블 시트 다운로드
  private IEnumerator DataDownLoders()
  {
    // The download is skipped when the device is offline or all tables are already loaded.
    if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && false == _IsCSVLoaded())
    {
      m_downloader = RPDataDownloader.Create();
      // Unity's destroyed objects compare equal to null, so this loop ends once the downloader
      // destroys itself after six successes.
      while (null != m_downloader)
      {
        // On failure, a connection popup is shown and the loop waits until it is hidden. A new
        // downloader then requests all six tables again.
        if (m_downloader.error)
        {
          var go = RPUIPopupConnectFailed.Create(goPopup);
          while (go.activeSelf)
          {
            yield return null;
          }

          Destroy(m_downloader.gameObject);
          m_downloader = RPDataDownloader.Create();
        }

        // Each loaded table is worth 0.1, up to 0.6 when all six are loaded.
        m_fAniProgress = _GetCSVLoadedCount() * 0.1f;
        yield return null;
      }

      loadingMsg.text = Localization.Get("Loading");
    }
  }

  /// count of data csv file 
  private int _GetCSVLoadedCount()
  {
    int nCount = 0;
    for (int i = 0; i < m_csv.Length; ++i)
    {
      if (m_csv[i].isLoaded)
      {
        ++nCount;
      }
    }

    return nCount;
  }

  #region Call-Back
  /// <summary>
  /// On success, the two loads each call back once to bring the counter to 2. On failure, the
  /// counter is set to 2 directly so the waits end.
  /// </summary>
  private void OnGameServieLoginCB(bool success, string error)
  {
    m_IsLoginCB = true;

    if (success)
    {
      // achievement
      GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievements(OnGameServieLoadAchievementsCB);
      GSingletonMono<GVBGameServicesManager>.Inst.LoadAchievementDescriptions(OnGameServieLoadAchievementsCB);
    }
    else
    {
      m_nLoadedAchievement = 2;
    }
  }

  private void OnGameServieLoadAchievementsCB(bool error)
  {
    // LoadAchievements and LoadAchievementDescriptions both use this handler, so each completion
    // adds one.
    ++m_nLoadedAchievement;
  }

  /// FaceBook Info Request
  private void OnFaceBookRequestSuccess()
  {
    ++m_nFaceRequestCount;
  }

  /// <summary>
  /// Every Facebook friend is first set to stage 0, and then the server's friends array overwrites
  /// those it lists, so any friend missing from the reply stays at 0. MiniJSON returns integers as
  /// long, which is why stage is cast through long.
  /// </summary>
  private void OnRecvGetInfoCB(string json, int nValue)
  {
    if (string.IsNullOrEmpty(json))
    {
      UnityEngine.Debug.LogError("OnRecvGetInfoCB failed");
    }
    else
    {
      // Json to Dictionary
      var dict = Facebook.MiniJSON.Json.Deserialize(json) as System.Collections.Generic.Dictionary<string, object>;
      var friendsList = dict["friends"] as System.Collections.Generic.List<object>;

      // default data insert
      for (int i = 0; i < GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; ++i)
      {
        GSingletonMono<RPUserManager>.Inst.SetFriendMapID(GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id, 0);
      }

      // data insert
      for (int i = 0; i < friendsList.Count; ++i)
      {
        var friend = friendsList[i] as System.Collections.Generic.Dictionary<string, object>;

        string strID = (string)friend["uid"];
        int nStageID = (int)(long)friend["stage"];

        GSingletonMono<RPUserManager>.Inst.SetFriendMapID(strID, nStageID);
      }
    }

    // The count is raised on every reply, including empty ones, so OnLoading's wait for 3 ends.
    ++m_nFaceRequestCount;
  }
  #endregion
}
