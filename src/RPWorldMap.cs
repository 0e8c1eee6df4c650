/*
 * Builds and runs one world-map screen. Awake finds the level anchor transforms under this world's
 * scene path and puts a level widget on each. It reads each map's text resource into a static
 * per-map cache holding max score, star thresholds, the princess flag, the end-stage flag and the
 * lock flag. It then links every map to the next one in list order, places the player, princess or
 * merchant, and friend navis, and sets each level's active state and stars from saved scores.
 * Start checks reward levels and calls CheckLevel, which either moves the player on to the next
 * stage, shows the stage lock, or starts the princess run-ahead. The static caches outlive the
 * component, so Awake rebuilds the links and indexes only when the cache is empty. Start,
 * CheckLevel and the coroutines index m_listMapUI, so they depend on Awake having filled it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;


/// <summary>
/// One instance per world-map object; WorldNumber chooses which scene objects are searched and
/// which RPConfig world entries are used.
/// </summary>
public class RPWorldMap : RPUIBase<RPWorldMap>
{
	/// <summary>
	/// Values start at 1, so (int)WorldNumber - 1 is the zero-based index into the RPConfig world
	/// arrays; Total equals 8.
	/// </summary>
	public enum WorldMap
	{
		WorldMap1 = 1,
		WorldMap2,
		WorldMap3,
		WorldMap4,
		WorldMap5,
		WorldMap6,
		WorldMap7,
        Total
	}
	/// <summary>
	/// Awake builds scene paths as "WorldMap N" from this value, so it has to match the scene
	/// hierarchy; Total is only the field default.
	/// </summary>
	public WorldMap WorldNumber = WorldMap.Total;

	/// <summary>
	/// Cached per map ID in g_hashMap. nIndex is the map's position in m_listMapUI, nNextMapID is
	/// the following map in list order or 0 for the last one, and nScoreRate holds three percent
	/// thresholds for one to three stars.
	/// </summary>
	private class S_Map
	{
		public int nIndex;
		public int nNextMapID;
		public int[] nScoreRate;
		public int nMaxScore;
		public int nStarCount;
		public bool IsPrincess;
		public bool IsEndStage;
		public bool IsNextLock;
	}
	/// <summary>
	/// Static, so it survives scene reloads. Awake clears it only when IsNeedToReset is true and
	/// WorldMapCheck is false; an empty cache makes Awake recompute indexes, next links and stored
	/// star counts.
	/// </summary>
	private static Dictionary<int, S_Map> g_hashMap = new Dictionary<int, S_Map>();
	private RPUIWorldMapLevel UIWorldMapLevel;

	/// <summary>
	/// One entry per level widget, in the order _SearchLevel visits them; uiLock is set only for
	/// the first point of each group after the first group.
	/// </summary>
	private struct S_UI
	{
		public int nMapID;
		public RPUIWorldMapLevel uiLevel;
		public RPUIWorldMapLock uiLock;
	}
	private List<S_UI> m_listMapUI = new List<S_UI>();

	public UIPanel uIPanel;
	public UIScrollView uiScrollView;

	private List<RPUIWorldMapNavi> m_listFriend = new List<RPUIWorldMapNavi>();

	/// <summary>
	/// Negative lower bound for the panel's y offset, set in Awake; _UpdateScrollPos clamps y
	/// between this value and 0.
	/// </summary>
	private static float g_fMaxScrollView = 0f;

	public Vector3 LoadOffSet = Vector3.zero;
	/// <summary>
	/// Snapshot of the colliders enabled at Start; the isEnableScroll setter switches all of them
	/// together.
	/// </summary>
	private List<Collider2D> m_listCollider = new List<Collider2D>();
	private bool m_IsEnableScroll = true;

	/// <summary>
	/// Output of FaceBookLevelCheck: -1 when the friend's stage is outside this world, otherwise
	/// the index into m_listMapUI that UpdateFacebook uses.
	/// </summary>
	private int FaceBookWorld = -1;

	public GameObject goLevel;
	public GameObject goScrollGrid;
	public GameObject goLock;
	public RPUIWorldMapNavi m_uiWorldMapNavi;
	private GameObject m_goNaviPrincess;
	private GameObject m_goNaviScreen;

	/// <summary>
	/// Map ID of the next princess map after the current princess position, found by
	/// SetNaviPrincessPos; it is the end point of the princess run.
	/// </summary>
	private int m_nPrincessNextMapID;

	/// <summary>
	/// Client map ID to server ID, and the reverse in the next table, both filled in _SearchLevel.
	/// </summary>
	private static Dictionary<int, int> g_hashC2SMapID = new Dictionary<int, int>();
	private static Dictionary<int, int> g_hashS2CMapID = new Dictionary<int, int>();

	/// <summary>
	/// Star total summed in Awake over every scored map that has a cached record.
	/// </summary>
	public static int g_starCount = 0;
	/// <summary>
	/// When set, the next level's start is clicked automatically once the player navi arrives;
	/// g_IsPrincessClear hands that click to OnCheckClearPrincessLv when a princess run is in
	/// progress.
	/// </summary>
	public static bool g_autoPopup = false;
	public static bool g_IsPrincessClear = false;
	/// <summary>
	/// -1 until Awake finds the first princess map at or after the player's current map.
	/// </summary>
	private int g_nPrincessMapID = -1;
	private GameObject m_goDaily;

	private Transform m_tmNaviOpen;
	private bool m_IsMapMove = false;
	private bool m_IsStageLockRelease = false;

	/// <summary>
	/// Princess-run state: TravelTime adds up walking time across steps, and once it reaches 3
	/// seconds the rest of the path is replaced by a teleport effect. MoveToDelay makes the 0.03
	/// second pause happen only on the first step.
	/// </summary>
	private GameObject Teleportation = null;
	private float TravelTime = 0;
	private bool MoveToDelay = false;
	private string NaviTeleport = "";
	private string TeleportSound = "";

    public bool isMapTest = false;

    /// <summary>
    /// Scene object "Level-" plus this number gets the boss mark in Awake.
    /// </summary>
    private int BossLevel = 175;
	
	/// <summary>
	/// Set during the princess run; GetDailyReward waits until it is cleared.
	/// </summary>
	private bool RewardDelay = false;


	/// <summary>
	/// Runs before Start. It fills m_listMapUI and the static caches, places the navis and decides
	/// each level's look.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// When this world counts as cleared, hide its status entry and show the next world's entry
		// instead.
		if (WorldMapCheck())
		{
			switch (WorldNumber)
			{
				case WorldMap.WorldMap1:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap1.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap2.SetActive(true);
					break;
			
				case WorldMap.WorldMap2:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap2.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap3.SetActive(true);
					break;

				case WorldMap.WorldMap3:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap3.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap4.SetActive(true);
					break;

				case WorldMap.WorldMap4:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap4.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap5.SetActive(true);
					break;

				case WorldMap.WorldMap5:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap5.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap6.SetActive(true);
					break;

				case WorldMap.WorldMap6:
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap6.SetActive(false);
					RPUIBase<RPUIWorldMapStatus>.Inst.WorldMap7.SetActive(true);
					break;
			}
		}

		// The cache is dropped only at the last stage of a world that is not the final world, with
		// no next stage, while this world is not yet recorded as cleared.
		if (IsNeedToReset() && !WorldMapCheck())
		{
			g_hashMap.Clear();
		}

		StillCutCheck();

		// True when the cache was just cleared or never filled; only then are nIndex, nNextMapID
		// and stored star counts written below.
		bool IsReset = (0 == g_hashMap.Count);
		bool IsMakeNavi = false;

		// The navis and the scroll bound are created only for a world not yet cleared; otherwise
		// m_uiWorldMapNavi keeps its inspector value and m_goNaviPrincess stays null.
		if (!WorldMapCheck())
		{
			GameObject goNavi = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Navi(Mine)")) as GameObject;
			m_uiWorldMapNavi = goNavi.GetComponent<RPUIWorldMapNavi>();

			// The merchant navi appears when BossMap is set and the last merchant hasn't been
			// reached, and the princess navi appears while LastPrincess is false; otherwise there
			// is no companion navi.
			if (GSingletonMono<RPUserManager>.Inst.BossMap && !GSingletonMono<RPUserManager>.Inst.LastMerchant)
			{
				m_goNaviPrincess = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Navi (Merchant)")) as GameObject;
			}
			else if (!GSingletonMono<RPUserManager>.Inst.LastPrincess)
			{
				m_goNaviPrincess = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Navi (Princess)")) as GameObject;
			}		

			
			// The bound is minus the content height less the clip height. For example, content
			// 3000 tall in a 1280 clip gives -1720.
			g_fMaxScrollView = -(NGUIMath.CalculateRelativeWidgetBounds(transform.GetChild(0).transform).size.y - uiScrollView.panel.finalClipRegion.w);
		}

		// For world 2 this is "UI Root/Panel (Worldmap)/WorldMap 2/Level (Position)"; the loop
		// below needs this object to exist.
		goLevel = GameObject.Find("UI Root/Panel (Worldmap)/WorldMap " + (int)WorldNumber + "/Level (Position)");
		goScrollGrid = GameObject.Find("UI Root/Panel (Worldmap)/WorldMap " + (int)WorldNumber + "/Background (Grid)");
		goLock = GameObject.Find("UI Root/Panel (Worldmap)/WorldMap " + (int)WorldNumber + "/Stage Lock");
		
		Transform tmAllLv = goLevel.transform;
		int nChild = tmAllLv.childCount;
		// Each child is a group of level points, and _SearchLevel walks its children, so list
		// order follows hierarchy order.
		for (int i = 0; i < nChild; ++i )
		{
			_SearchLevel(tmAllLv.GetChild(i));
		}

		//보스 마크 붙이는곳
		if (GSingletonMono<RPUserManager>.Inst.LastPrincess && !GSingletonMono<RPUserManager>.Inst.BossMap)
		{
			GameObject goBossMark = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Boss (Mark)")) as GameObject;
			Transform tmNavi = goBossMark.GetComponent<Transform>();
			tmNavi.parent = GameObject.Find("Level-" + BossLevel).transform;
			tmNavi.localPosition = Vector3.zero;
			tmNavi.localScale = Vector3.one;
		}

		bool IsLevel = false;
		g_starCount = 0;

		for (int i = 0, nMax = m_listMapUI.Count; i < nMax; ++i)
		{
			S_UI stUI = m_listMapUI[i];

			S_Map stMap = null;
			if (!g_hashMap.TryGetValue(stUI.nMapID, out stMap))
			{
				continue;
			}

			// Each map links to the next list entry; the last one gets 0, which GetNextID returns
			// as "no next".
			if (IsReset)
			{
				if (nMax > i+1)
				{
					stMap.nNextMapID = m_listMapUI[i+1].nMapID;
				}
				else
				{
					stMap.nNextMapID = 0;
				}
				stMap.nIndex = i;
			}

			// In practice only the first cached entry gets here. Once now and next hold a nonzero
			// map ID, neither -1 nor IsNeedToReset's next == 0 test matches, so the player starts
			// at the first map of this world.
			if (-1 == GSingletonMono<RPUserManager>.Inst.nStageIDNow || IsNeedToReset())
			{
				GSingletonMono<RPUserManager>.Inst.nStageIDNow = stUI.nMapID;
				GSingletonMono<RPUserManager>.Inst.nStageIDNext = stUI.nMapID;

				GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIdNow();
				GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();

				if (WorldMap.WorldMap1 != WorldNumber)
				{
					GSingletonMono<RPUserManager>.Inst.nStageIDNext = stUI.nMapID + 1; // 구데기지만 월드 넘어갈때 누적된 최대 스테이지 수에서 + 1 ( 1월드가 마지막 스테이지인데 누적 숫자 + 1 )
					GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
				}
			}

			// Once the player navi is placed, later entries may be taken as the princess map.
			if (stUI.nMapID == GSingletonMono<RPUserManager>.Inst.nStageIDNow)
			{
				SetNaviPos(i);
				IsMakeNavi = true;
			}

			// The princess stands on the first princess map at or after the player's map.
			if (IsMakeNavi && -1 == g_nPrincessMapID && stMap.IsPrincess)
			{
				g_nPrincessMapID = stUI.nMapID;
			}

			// Maps after the princess map get None, and maps up to and including it start
			// DeActive; the current map and scored maps are switched to Active below.
			if (IsLevel)
			{
				stUI.uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.None;
			}
			else
			{
				stUI.uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.DeActive;
				if (stUI.nMapID == g_nPrincessMapID)
				{
					SetNaviPrincessPos(i);
					IsLevel = true;
				}
			}

			if(stUI.nMapID == GSingletonMono<RPUserManager>.Inst.nStageIDNow)
			{
    			stUI.uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.Active;
			}

			int nMapData = GSingletonMono<RPUserManager>.Inst.GetScore(stUI.nMapID);

			if (0 < nMapData)
			{
				// The rate is the score as a percent of max score, with a divisor of at least 1.
				// For example, score 700 with max 1000 gives 70.
				int nRate = (nMapData*100)/Mathf.Max(1, stMap.nMaxScore);
				int nStarCount = 0;
				// Scans the thresholds from the top; stars are the index plus one of the highest
				// threshold strictly below the rate. With {30,60,90} and rate 70, j=2 fails
				// (90<70) and j=1 passes, giving 2 stars. A rate equal to a threshold doesn't
				// count.
				for(int j = stMap.nScoreRate.Length; 0 < j--; )
				{
					if (stMap.nScoreRate[j] < nRate)
					{
						nStarCount = j+1;
						break;
					}
				}
				g_starCount += nStarCount;

				stUI.uiLevel.starCount = nStarCount;
				stUI.uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.Active;
				// The stored count changes only on a rebuild, so Start can compare the widget's
				// count with it to spot newly earned stars.
				if (IsReset)
				{
					stMap.nStarCount = nStarCount;
				}
			}
		}
		if (null != m_uiWorldMapNavi)
		{
			// A very high spring strength brings the view to the player almost at once on open.
			_UpdateScrollPos(m_uiWorldMapNavi.transform.position, 1000);
		}

		// Shows the reward-level guide exactly when the player is at stage 3 with stage 4 next.
		if (3 == GSingletonMono<RPUserManager>.Inst.nStageIDNow && 4 == GSingletonMono<RPUserManager>.Inst.nStageIDNext)
		{
			GSingletonMono<RPShowGuide>.Inst.ShowRewardLevel();
		}
	}

    /// <summary>
    /// Returns true when the saved clear number for this world equals WorldNumber. Otherwise, when
    /// the player sits on this world's last stage with no next stage, it records and saves this
    /// world as cleared, shows the world-changed guide, and returns true.
    /// </summary>
    public bool WorldMapCheck()
	{
		if ((int)WorldNumber == GSingletonMono<RPUserManager>.Inst.GetWorldClearNum((int)WorldNumber - 1))
		{
			return true;
		}
		if ((int)WorldNumber != GSingletonMono<RPUserManager>.Inst.GetWorldClearNum((int)WorldNumber - 1)
			&& GSingletonMono<RPUserManager>.Inst.nStageIDNow == RPConfig.WORLD_MAX_STAGE[((int)WorldNumber - 1)] 
			&& GSingletonMono<RPUserManager>.Inst.nStageIDNext == 0)
		{
			GSingletonMono<RPShowGuide>.Inst.ShowWorldChanged();
			GSingletonMono<RPUserManager>.Inst.SetWorldClearNum((int)WorldNumber-1, (int)WorldNumber);
			GSingletonMono<RPPlayerPrefs>.Inst.SaveWorldClear((int)WorldNumber-1);

			return true;
		}

		return false;
	}

	/// <summary>
	/// True when the current stage is the last stage of any world except the final entry and the
	/// next stage is 0.
	/// </summary>
	public bool IsNeedToReset()
	{
		for(int i = 0; i < RPConfig.WORLD_MAX_STAGE.Length; ++i)
		{	
			if (GSingletonMono<RPUserManager>.Inst.nStageIDNow == RPConfig.WORLD_MAX_STAGE[i]
				&& GSingletonMono<RPUserManager>.Inst.nStageIDNext == 0
				&& i != (RPConfig.WORLD_MAX_STAGE.Length - 1))
			{
				return true;
			}

		}

		return false;
	}
	
    /// <summary>
    /// Switching scrolling on or off switches every collider cached at Start.
    /// </summary>
    public bool isEnableScroll
	{
		get
		{
			return m_IsEnableScroll;
		}

		set
		{
			m_IsEnableScroll = value;
			for(int i = 0, nMax = m_listCollider.Count; i < nMax; ++i)
			{
				// Destroyed colliders compare equal to null in Unity and are removed in place;
				// stepping i back keeps the item that shifted into slot i.
				if (null == m_listCollider[i])
				{
					m_listCollider.Remove(m_listCollider[i]);
					--i;
					nMax = m_listCollider.Count;
					continue;
				}
				m_listCollider[i].enabled = value;
			}
		}
	}

	/// <summary>
	/// Setting true takes the next stage from the cached chain and saves it, so CheckLevel lets the
	/// locked stage through once; CheckLevel resets the flag after moving.
	/// </summary>
	public bool isStageLockRelease
	{
		set
		{
			m_IsStageLockRelease = value;
			if (value)
			{
				GSingletonMono<RPUserManager>.Inst.nStageIDNext = GetNextID(GSingletonMono<RPUserManager>.Inst.nStageIDNow);
				GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
			}
		}
	}

	/// <summary>
	/// Runs after Awake, so m_listMapUI and the caches are filled.
	/// </summary>
	public void Start()
	{
		TimeSpan life = DateTime.Now - GSingletonMono<RPUserManager>.Inst.dtInitTime;
		RPSceneWorldMap World = GameObject.Find("SceneWorldMap").GetComponent<RPSceneWorldMap>();
		// The rating prompt needs more than 3 days since first start, more than 5 levels cleared
		// today, and no other popup on the scene.
		if (3 < life.Days && 5 < GSingletonMono<RPUserManager>.Inst.dayClearLvCount && !World.m_IsTherePop)
		{
			RateApp();
		}

		if (GSingletonMono<GFaceBookManager>.Inst.connected)
		{
			UpdateFacebook();
		}

		Collider2D[] listAll = GameObject.FindObjectsOfType<Collider2D>();
		for(int i = 0; i < listAll.Length; ++i)
		{
			if (listAll[i].enabled)
			{
				m_listCollider.Add(listAll[i]);
			}
		}

		// For reward levels whose widget star count differs from the stored count, the first time
		// per map (slot is map ID minus 10001) a reward popup shows the difference. For example, 3
		// stars shown against 1 stored gives 2, and the stored count is updated.
		for(int i = 0; i < m_listMapUI.Count; ++i)
		{
			if (!m_listMapUI[i].uiLevel.reward)
			{
				continue;
			}

			S_Map stMap = null;
			if(g_hashMap.TryGetValue(m_listMapUI[i].nMapID, out stMap))
			{
				if(m_listMapUI[i].uiLevel.starCount != stMap.nStarCount)
				{
					if(GSingletonMono<RPUserManager>.Inst.GetRewardFirst(m_listMapUI[i].nMapID - 10001) != m_listMapUI[i].nMapID)
					{
						GSingletonMono<RPUserManager>.Inst.SetRewardFirst(m_listMapUI[i].nMapID - 10001, m_listMapUI[i].nMapID);
						GSingletonMono<RPPlayerPrefs>.Inst.SaveFirstReward(m_listMapUI[i].nMapID - 10001);
						RPUIPopupGetReward.Create(m_listMapUI[i].uiLevel.starCount - stMap.nStarCount);
						stMap.nStarCount = m_listMapUI[i].uiLevel.starCount;
					}
				}
			}
		}
		
		if(GSingletonMono<RPUserManager>.Inst.nStageIDNow == GSingletonMono<RPUserManager>.Inst.nStageIDNext)
		{
			RPUIBase<RPUIWorldMapStatus>.Inst.UpdateEnableQuest();
		}
		
		GSingletonMono<RPUserManager>.Inst.newQuestCount = GSingletonMono<RPUserManager>.Inst.newQuestCount;
		CheckLevel();
	}

	/// <summary>
	/// When now differs from next, the player has a pending move. It is refused at an end stage,
	/// held at a lock, or carried out by OnNextStage. Nothing happens when the next ID is not
	/// cached.
	/// </summary>
	public void CheckLevel()
	{
		if (GSingletonMono<RPUserManager>.Inst.nStageIDNow != GSingletonMono<RPUserManager>.Inst.nStageIDNext)
		{
			int nMapID = GSingletonMono<RPUserManager>.Inst.nStageIDNow;
			S_Map stMap = null;
			if (g_hashMap.TryGetValue(GSingletonMono<RPUserManager>.Inst.nStageIDNext, out stMap))
			{
				if(!stMap.IsEndStage)
				{
					// Locked next map: the princess check still runs, the door keeper's lock
					// animation starts, and its voice and speech bubble appear only while the lock
					// is still in state Lock.
					if(stMap.IsNextLock && !m_IsStageLockRelease)
					{
						StartCoroutine(OnCheckClearPrincessLv(GSingletonMono<RPUserManager>.Inst.nStageIDNow));
						//잠겨 있으면 문지기 튀어나옴
						if(null != m_listMapUI[stMap.nIndex].uiLock)
						{
							m_listMapUI[stMap.nIndex].uiLock.Start();
							if (RPUIWorldMapLock.E_STATE.Lock == m_listMapUI[stMap.nIndex].uiLock.state) // 최초 1회만 보여줌
							{
								GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.doorKeeperWhat);
								m_listMapUI[stMap.nIndex].uiLock.Talkbox.SetActive(true); // 말풍선 보여줌
							}
						}
					}
					else
					{
						int nNewQuestCount = GSingleton<RPQuestManager>.Inst.UpdateAccept();
						if (0 < nNewQuestCount)
						{
							GSingletonMono<RPUserManager>.Inst.newQuestCount += nNewQuestCount;
							GSingletonMono<RPPlayerPrefs>.Inst.SaveNewQuestCount();

							RPUIPopupNewQuest.Create();
						}
						
						RPUIBase<RPUIWorldMapStatus>.Inst.UpdateEnableQuest();

						// Stops every coroutine on this component, including earlier princess
						// checks and GetDailyReward, before the move starts.
						StopAllCoroutines();
						StartCoroutine(OnNextStage(nMapID));
						m_IsStageLockRelease = false;
					}
				}
				else
				{
					// Next is an end stage: next is set back to now and saved, so this branch
					// won't fire again, and the max-level popup is shown.
					GSingletonMono<RPUserManager>.Inst.nStageIDNext = GSingletonMono<RPUserManager>.Inst.nStageIDNow;
					GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();

					RPUIPopupMaxLevelClear.Create();
				}
			}
		}
		else
		{
			StartCoroutine(OnCheckClearPrincessLv(GSingletonMono<RPUserManager>.Inst.nStageIDNow));
		}

		// The fairy check applies only to worlds 1 to 3.
		if((int)WorldNumber < 4)
		{
			if(RPFairyMap.m_WorldNum != (int)WorldNumber)
			{
				RPFairyMap.m_WorldNum = (int)WorldNumber;
			}
			RPUIBase<RPFairyMap>.Inst.CheckFairy();
		}

		//확인하기전에 하트가 없으면 튀어나옴
		if(0 >= GSingletonMono<RPUserManager>.Inst.heart)
		{
			RPUIPopupNotEnoughHeart.Create(gameObject, true);
		}

		StartCoroutine(GetDailyReward());
	}

	/// <summary>
	/// Waits for the princess run to finish. The daily gift then needs the daily flag, more than 3
	/// levels cleared today, and no new-quest, reward or upgrade popup open; the login time is
	/// saved when it is shown.
	/// </summary>
	private IEnumerator GetDailyReward()
	{
		while(RewardDelay)
		{
			yield return null;
		}
		//일일퀘스트
		if(GSingletonMono<RPUserManager>.Inst.isRewardDaily && 3 < GSingletonMono<RPUserManager>.Inst.dayClearLvCount
			&& null == RPUIPopupNewQuest.Inst && null == RPUIPopupGetReward.Inst && null == RPUIPopupUpgradeGuide.Inst)
		{
			m_goDaily = RPUIDailyGift.Create();
			GSingletonMono<RPUserManager>.Inst.dtLogin = System.DateTime.Now;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLogin();
		}
	}

	/// <summary>
	/// nSel is an index into m_listMapUI, not a map ID.
	/// </summary>
	public void SetNaviPos(int nSel)
	{
		SetNaviPos(m_listMapUI[nSel].uiLevel.goNavi.transform, m_uiWorldMapNavi);
	}

	/// <summary>
	/// Works as a toggle. The open stack is always closed first; tapping a navi in that same stack
	/// leaves it closed, and tapping one in another stack opens that stack with the wider gap.
	/// </summary>
	public void SetSortNavi(RPUIWorldMapNavi uiNavi)
	{
		Transform tmOpen = m_tmNaviOpen;
		if (null != m_tmNaviOpen)
		{
			_SetSortNavi(m_tmNaviOpen, false);
		}
		m_tmNaviOpen = null;

		Transform tmParent = (null == uiNavi ? null : uiNavi.transform.parent);
		if (null != tmOpen && tmParent == tmOpen)
		{
			return;
		}

		m_tmNaviOpen = tmParent;
		_SetSortNavi(m_tmNaviOpen, true);
	}

	/// <summary>
	/// Stacks a navi under a level anchor. Its offset is the child count before adding times
	/// NAVI_WORLDMAP_GAP, so the first navi sits at 0 and the second at one gap. A navi already
	/// under this anchor is left as it is.
	/// </summary>
	public void SetNaviPos(Transform tmParent, RPUIWorldMapNavi uiNavi)
	{
		if (null != uiNavi && null != tmParent)
		{
			Transform tmNavi = uiNavi.transform;
			if (tmNavi.parent == tmParent)
			{
				return;
			}

			int nChild = tmParent.childCount;
			tmNavi.parent = tmParent;
			tmNavi.localPosition = nChild * RPConfig.NAVI_WORLDMAP_GAP;
			tmNavi.localScale = Vector3.one;

			// The count includes children of any kind; navi colliders are enabled only once the
			// anchor already held a child, so a lone navi can't be tapped to fan out.
			if (1 <= nChild)
			{
				_EnableColliderNavi(true, tmParent);
			}
			else
			{
				_EnableColliderNavi(false, tmParent);
			}
			_SetNaviDepth(tmParent);
		}
	}

	/// <summary>
	/// Moves the princess navi onto entry nSel and records its map. It then scans forward for the
	/// next princess map; when none is found, m_nPrincessNextMapID keeps its previous value.
	/// </summary>
	public void SetNaviPrincessPos(int nSel)
	{
		if (null != m_goNaviPrincess)
		{
			m_goNaviPrincess.SetActive(true);
			Transform tmNavi = m_goNaviPrincess.transform;
			tmNavi.parent = m_listMapUI[nSel].uiLevel.goNavi.transform;
			tmNavi.localPosition = Vector3.zero;
			tmNavi.localScale = Vector3.one;
			g_nPrincessMapID = m_listMapUI[nSel].nMapID;

			if (null != Teleportation)
			{
				Teleportation.transform.parent = m_goNaviPrincess.transform.parent;
				Teleportation.transform.position = Vector3.zero;
				Teleportation.transform.localScale = Vector3.one;
			}

			for(int i = nSel+1, nMax = m_listMapUI.Count; nMax > i; ++i)
			{
				S_Map stMap = null;
				if (g_hashMap.TryGetValue(m_listMapUI[i].nMapID, out stMap))
				{
					if (stMap.IsPrincess)
					{
						m_nPrincessNextMapID = m_listMapUI[i].nMapID;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the friend navis from scratch, keeping only friends whose saved stage falls in this
	/// world; FaceBookLevelCheck turns that stage into a list index.
	/// </summary>
	public void UpdateFacebook()
	{
		if (null != m_uiWorldMapNavi)
		{
			m_uiWorldMapNavi.url = GSingletonMono<GFaceBookManager>.Inst.myInfo.url;
		}

		if(0 < m_listFriend.Count)
		{
			for(int i = 0; i < m_listFriend.Count; ++i)
			{
				Destroy(m_listFriend[i].gameObject);
			}
			m_listFriend.Clear();
		}

		for(int i = 0; i < GSingletonMono<GFaceBookManager>.Inst.listFriend.Count; ++i)
		{
			int nSelect = GSingletonMono<RPUserManager>.Inst.GetFriendMapID(GSingletonMono<GFaceBookManager>.Inst.listFriend[i].id);

			if(FaceBookLevelCheck(nSelect, (int)WorldNumber))
			{
				nSelect = FaceBookWorld;
			}
			else
			{
				if(!FaceBookLevelCheck(nSelect, (int)WorldNumber) && FaceBookWorld == -1)
					continue;
			}
			GameObject goNavi = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Navi(Friend)")) as GameObject;
			RPUIWorldMapNavi uiNavi = goNavi.GetComponent<RPUIWorldMapNavi>();
			SetNaviPos(m_listMapUI[nSelect].uiLevel.goNavi.transform, uiNavi);
			uiNavi.url = GSingletonMono<GFaceBookManager>.Inst.listFriend[i].url;
			m_listFriend.Add(uiNavi);
		}
	}

	/// <summary>
	/// nSel is a stage number across all worlds. Worlds 1 to 3 accept only stages below 181 and
	/// worlds 4 to 7 only 181 and up. Within that, the stage must be above the previous world's
	/// WORLD_MAX_NUM and at most this world's; world 1 accepts 1 to its max, and world 7 anything
	/// above WORLD_MAX_NUM[6].
	/// </summary>
	public bool FaceBookLevelCheck(int nSel, int WorldNum)
	{
		FaceBookWorld = -1;
		if(nSel < 181 && WorldNum < 4)
		{
			//world Num Check
			if(WorldNum > 1)
			{
				if(nSel > RPConfig.WORLD_MAX_NUM[WorldNum-2] && nSel <= RPConfig.WORLD_MAX_NUM[WorldNum-1])
				{
					// Index is WORLD_ALL_NUM minus the distance to the world's last stage: a
					// friend on the last stage maps to WORLD_ALL_NUM[w-1], one stage earlier to
					// one less.
					FaceBookWorld = RPConfig.WORLD_ALL_NUM[(int)WorldNumber-1] - (RPConfig.WORLD_MAX_NUM[(int)WorldNumber-1] - nSel);
					return true;
				}
			}
			else if(nSel > 0 && nSel <= RPConfig.WORLD_MAX_NUM[WorldNum-1])
			{
				FaceBookWorld = RPConfig.WORLD_ALL_NUM[(int)WorldNumber-1] - (RPConfig.WORLD_MAX_NUM[(int)WorldNumber-1] - nSel);
				return true;
			}
		}
		else if(nSel >= 181 && WorldNum >= 4)
		{
			if(WorldNum < 7)
			{
				if(nSel > RPConfig.WORLD_MAX_NUM[WorldNum-2] && nSel <= RPConfig.WORLD_MAX_NUM[WorldNum-1])
				{
					FaceBookWorld = RPConfig.WORLD_ALL_NUM[(int)WorldNumber-1] - (RPConfig.WORLD_MAX_NUM[(int)WorldNumber-1] - nSel);
					return true;
				}
			}
			else if(WorldNum == 7)
			{
				if(nSel > RPConfig.WORLD_MAX_NUM[WorldNum-1])
				{
					FaceBookWorld = RPConfig.WORLD_ALL_NUM[(int)WorldNumber-1] - (RPConfig.WORLD_MAX_NUM[(int)WorldNumber-1] - nSel);
					return true;
				}
			}
		}
		else if((nSel < 181 && WorldNum > 4) || (nSel >= 181 && WorldNum < 4))
		{
			FaceBookWorld = -1;
		}
		return false;
	}


	/// <summary>
	/// Ignored while the player navi is moving; otherwise it shows the locked popup under the same
	/// conditions CheckLevel uses to hold the player at a lock.
	/// </summary>
	public void OnClickLock()
	{
		if (m_IsMapMove)
		{
			return;
		}

		S_Map stMap = null;
		if (g_hashMap.TryGetValue(GSingletonMono<RPUserManager>.Inst.nStageIDNext, out stMap))
		{
			if(!stMap.IsEndStage && stMap.IsNextLock && !m_IsStageLockRelease)
			{
				RPUIPopupStageLocked.Create(m_listMapUI[stMap.nIndex].uiLock);
			}
		}
	}

	/// <summary>
	/// Queues a still cut keyed by the current stage; stage 175 gets one only in BossMap.
	/// </summary>
	public void StillCutCheck()
	{
		string stillCutName = null;

		switch(GSingletonMono<RPUserManager>.Inst.nStageIDNow)
		{
		// 보스 처음 만났을때
		case 175:
			if (GSingletonMono<RPUserManager>.Inst.BossMap){
				stillCutName = "CharTalk (Merchant)-1";
			}
			break;

		// 마왕 처음 만났을때
		case 280:
			stillCutName = "CharTalk (Merchant)-2";
			break;

		// 공주 처음 만났을때
		case 380:
			stillCutName = "CharTalk (King)";
			break;
		}

		if(!string.IsNullOrEmpty(stillCutName)){
			RPStillCut.AddStillCut(stillCutName);
		}
	}

	/// <summary>
	/// Each child name's last '-' part is the stage ID, for example "Level-12" gives 12. A name
	/// with exactly two parts is a normal level, and more parts mark a reward level.
	/// </summary>
	private void _SearchLevel(Transform tmRoot)
	{
		int nMax = tmRoot.childCount;
		for(int i = 0; i < nMax; ++i)
		{
			Transform tmPoint = tmRoot.GetChild(i);
			string [] strLevel = tmPoint.name.Split('-');
			int nStageID = int.Parse(strLevel[strLevel.Length-1]);

			GameObject goLevel = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Level")) as GameObject;
			Transform tmLevel = goLevel.transform;
			RPUIWorldMapLevel uiLevel = goLevel.GetComponent<RPUIWorldMapLevel>();

			// Only the first point of a group after the first group gets a lock; for a group name
			// whose second part is 3, "Lock-2" is looked up under goLock.
			bool IsNextLock = (0 == i && 0 < m_listMapUI.Count);

			tmLevel.parent = tmPoint;
			tmLevel.localPosition = Vector3.zero;
			tmLevel.localScale = Vector3.one;
			uiLevel.stageID = nStageID;
			
			if(2 == strLevel.Length)
				uiLevel.reward = false;
			else
				uiLevel.reward = true;

			int nMapID = RPUserManager.GetMapID(nStageID, uiLevel.reward);

			S_UI stUI;
			stUI.nMapID = nMapID;
			stUI.uiLevel = uiLevel;
			stUI.uiLock = (IsNextLock ? goLock.transform.Find("Lock-" + (GValueParse.IntParse(tmRoot.name.Split('-')[1]) - 1).ToString()).GetComponent<RPUIWorldMapLock>() : null);
			m_listMapUI.Add(stUI);

			// The server ID is the 1-based list position plus the previous world's WORLD_MAX_NUM.
			// For example, the third level in world 2 gets 3 + WORLD_MAX_NUM[0]; in world 1 it is
			// the position itself.
			if ((int)WorldNumber > 1)
			{
				int nRealMapID = m_listMapUI.Count + RPConfig.WORLD_MAX_NUM[((int)WorldNumber - 2)];
				g_hashC2SMapID[nMapID] = nRealMapID;
				g_hashS2CMapID[nRealMapID] = nMapID;
			}
			else
			{
				g_hashC2SMapID[nMapID] = m_listMapUI.Count;
				g_hashS2CMapID[m_listMapUI.Count] = nMapID;
			}			

			S_Map stMap = null;
			// The map text is parsed only the first time a map ID is seen; later scenes reuse the
			// cached record.
			if(!g_hashMap.TryGetValue(nMapID, out stMap))
			{
				stMap = new S_Map();
				stMap.nNextMapID = 0;
				stMap.nScoreRate = new int[3];
				stMap.nMaxScore = 0;
				stMap.IsPrincess = false;

				// Loads "Maps/12" or "Maps/R12". If that is missing, it tries "Maps/12-1" and
				// marks the map as a repeat so later variants are checked too; with neither, the
				// map is an end stage.
				string strMapPath = "Maps/" + (2 < strLevel.Length ? "R" : "") + nStageID;
				TextAsset textMap = Resources.Load(strMapPath) as TextAsset;
				bool IsRepeat = false;
				if (null == textMap)
				{
					textMap = Resources.Load(strMapPath + "-1") as TextAsset;
					IsRepeat = true;
				}

				if (null != textMap)
				{
					stMap.IsEndStage = false;
					// Known header lines are skipped by prefix, and MaxScore and Score are read.
					// The first other line with a merchant, princess or checkpoint block decides
					// IsPrincess and ends parsing; such lines must hold only integer tokens.
					string[] listStatus = textMap.text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
					for (int i2 = 0, nMax2 = listStatus.Length; nMax2 > i2; ++i2)
					{
						if (listStatus[i2].StartsWith("Size"))
						{
							continue;
						}

						if (listStatus[i2].StartsWith("CheckBlock"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MaxScore"))
						{
							stMap.nMaxScore = int.Parse(listStatus[i2].Replace("MaxScore", string.Empty).Trim());
							continue;
						}
						if (listStatus[i2].StartsWith("CreateBlock"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MaxSummon"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MaxBossHp"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MaxPrincessHp"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MBossPoint"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("BossPoint"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("MaxWizard"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("Score"))
						{
							string[] strToken = listStatus[i2].Replace("Score", string.Empty).Trim().Split(new string[] { @" " }, System.StringSplitOptions.RemoveEmptyEntries);
							// nScoreRate has three slots, so a Score line is expected to carry at
							// most three values.
							for (int j = 0; strToken.Length > j; ++j)
							{
								stMap.nScoreRate[j] = int.Parse(strToken[j].Trim());
							}
							continue;
						}
						if (listStatus[i2].StartsWith("LMT"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("LOG"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("COIN"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("C_LOG"))
						{
							continue;
						}
						if (listStatus[i2].StartsWith("C_COIN"))
						{
							continue;
						}

						int nCheck = _GetCheckPrincess(listStatus[i2]);
						if (-1 != nCheck)
						{
							stMap.IsPrincess = (1 == nCheck);
							break;
						}
					}

					if (IsRepeat)
					{
						_CheckMapPrincess(stMap, nStageID, (2 < strLevel.Length ? true : false));
					}
				}
				else
				{
					stMap.IsEndStage = true;
				}
				// The lock flag is stored only when the record is first built.
				stMap.IsNextLock = IsNextLock;

				g_hashMap.Add(nMapID, stMap);
			}

			stUI.uiLevel.endStage = stMap.IsEndStage;
		}
	}

	/// <summary>
	/// Checks variants "-2", "-3" and so on until one is missing. Unlike the first file, a
	/// checkpoint line doesn't stop the scan, and the first princess line found in any variant sets
	/// true and ends the search.
	/// </summary>
	private void _CheckMapPrincess(S_Map stMap, int nStageID, bool IsReward)
	{
		int nRepeat = 2;
		while(true)
		{
			string strMapPath = "Maps/" + (IsReward ? "R" : "") + nStageID;
			TextAsset textMap = Resources.Load(strMapPath + "-" + nRepeat) as TextAsset;
			if (null == textMap)
			{
				break;
			}
			++nRepeat;

			string[] listStatus = textMap.text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0, nMax = listStatus.Length; nMax > i; ++i)
			{
				if (listStatus[i].StartsWith("Size"))
				{
					continue;
				}

				if (listStatus[i].StartsWith("CheckBlock"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MaxScore"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MaxSummon"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MaxWizard"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("Score"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("LMT"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MaxBossHp"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MBossPoint"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("BossPoint"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("MaxPrincessHp"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("LOG"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("COIN"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("C_LOG"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("C_COIN"))
				{
					continue;
				}
				if (listStatus[i].StartsWith("CreateBlock"))
				{
					continue;
				}

				int nCheck = _GetCheckPrincess(listStatus[i]);
				if (-1 != nCheck)
				{
					stMap.IsPrincess = (1 == nCheck);
					if (stMap.IsPrincess)
					{
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads tokens left to right, so the earliest decisive block wins. It returns 1 for merchant
	/// or princess, 0 for checkpoint, and -1 when the line has neither; every token must parse as
	/// an integer.
	/// </summary>
	private int _GetCheckPrincess(string strLine)
	{
		string[] strBlock = strLine.Split(new string[] { @" " }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int j = 0; strBlock.Length > j; ++j)
		{
			RPMapData.E_BLOCK_TYPE eBlock = (RPMapData.E_BLOCK_TYPE)int.Parse(strBlock[j].Trim());
			switch(eBlock)
			{ 
				case RPMapData.E_BLOCK_TYPE.Merchant:
				case RPMapData.E_BLOCK_TYPE.Princess:
					return 1;
				case RPMapData.E_BLOCK_TYPE.CheckPoint:
					return 0;
			}
		}
		return -1;
	}

	private void _EnableColliderNavi(bool IsEnable, Transform tmParent)
	{
		int nNavi = tmParent.childCount;
		for (int i = 0; i < nNavi; ++i)
		{
			RPUIWorldMapNavi uiNavi = tmParent.GetChild(i).GetComponent<RPUIWorldMapNavi>();
			if (null == uiNavi)
			{
				continue;
			}
			uiNavi.boxCollider.enabled = IsEnable;
		}
	}

	/// <summary>
	/// Places navis in child order, counting only navi children, so other children leave no gap; an
	/// open stack uses the wider open gap.
	/// </summary>
	private void _SetSortNavi(Transform tmParent, bool IsOpen)
	{
		int nIndex = 0;
		int nNavi = tmParent.childCount;
		for (int i = 0; i < nNavi; ++i)
		{
			Transform tmNavi = tmParent.GetChild(i);
			RPUIWorldMapNavi uiNavi = tmNavi.GetComponent<RPUIWorldMapNavi>();
			if (null == uiNavi)
			{
				continue;
			}
			if (IsOpen)
			{
				tmNavi.localPosition = nIndex * RPConfig.NAVI_WORLDMAP_OPEN_GAP;
			}
			else
			{
				tmNavi.localPosition = nIndex * RPConfig.NAVI_WORLDMAP_GAP;
			}
			
			++nIndex;
		}
	}

	/// <summary>
	/// Depth is the navi count minus the child index, with the index counting every child. For
	/// example, three navi children at 0, 1 and 2 get depths 3, 2 and 1.
	/// </summary>
	private void _SetNaviDepth(Transform tmParent)
	{
		int nMaxDepth = 0;
		int nNavi = tmParent.childCount;
		for (int i = 0; i < nNavi; ++i)
		{
			RPUIWorldMapNavi uiNavi = tmParent.GetChild(i).GetComponent<RPUIWorldMapNavi>();
			if (null == uiNavi)
			{
				continue;
			}
			++nMaxDepth;
		}
		for (int i = 0; i < nNavi; ++i)
		{
			Transform tmNavi = tmParent.GetChild(i);
			RPUIWorldMapNavi uiNavi = tmNavi.GetComponent<RPUIWorldMapNavi>();
			if (null == uiNavi)
			{
				continue;
			}
			uiNavi.depth = nMaxDepth - i;
		}
	}

	/// <summary>
	/// Moves at 0.5 units per second along a straight line, and each step is capped at the
	/// remaining distance so it lands exactly. A distance of 1 takes about 2 seconds, with the
	/// scroll following every frame.
	/// </summary>
	private IEnumerator OnMoving(Transform tmSrc, Transform tmTarget)
	{
		Vector3 vDistance = tmTarget.position - tmSrc.position;
		Vector3 vDir = vDistance.normalized;
		float fDistace = vDistance.magnitude;
		while (!Mathf.Approximately(fDistace, 0f))
		{
			float fSpeed = Time.deltaTime * 0.5f;
			fSpeed = Mathf.Min(fDistace, fSpeed);
			tmSrc.position += vDir * fSpeed;
			fDistace -= fSpeed;

			//VIEW CAREMA MOVE 
			_UpdateScrollPos(tmSrc.position, 6f);
			yield return null;
		}
	}

	/// <summary>
	/// Same walk as OnMoving, but it also adds to TravelTime, which the caller checks between
	/// steps. The 0.03 second pause happens once per component because MoveToDelay is never cleared
	/// here.
	/// </summary>
	private IEnumerator OnMovingPrincess(Transform tmSrc, Transform tmTarget)
	{
		Vector3 vDistance = tmTarget.position - tmSrc.position;
		Vector3 vDir = vDistance.normalized;
		float fDistace = vDistance.magnitude;
		while (!Mathf.Approximately(fDistace, 0f))
		{
			float fSpeed = Time.deltaTime * 0.5f;
			fSpeed = Mathf.Min(fDistace, fSpeed);
			tmSrc.position += vDir * fSpeed;
			fDistace -= fSpeed;

			TravelTime += Time.deltaTime;	

			if (MoveToDelay == false)
			{
				yield return new WaitForSeconds(0.03f);				
				MoveToDelay = true;
			}
			//VIEW CAREMA MOVE 
			_UpdateScrollPos(tmSrc.position, 6f);
			yield return null;
		}
	}

	/// <summary>
	/// Waits until the spring started by _UpdateScrollPos disables itself or the panel has no
	/// SpringPanel.
	/// </summary>
	private IEnumerator OnWaitSpringPanel()
	{
		SpringPanel springPanel = uiScrollView.GetComponent<SpringPanel>();
		while(null != springPanel && springPanel.enabled)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Commits the move (now = next) before animating. Scrolling stays off while the navi walks,
	/// and m_IsMapMove blocks OnClickLock.
	/// </summary>
	public IEnumerator OnNextStage(int nNowMapID)
	{
		GSingletonMono<RPUserManager>.Inst.nStageIDNow = GSingletonMono<RPUserManager>.Inst.nStageIDNext;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIdNow();

		Transform tmNavi = m_uiWorldMapNavi.transform;
		RPUIWorldMapLevel uiLevel = _GetNextUILevel(nNowMapID);
		// Kept so OnCheckClearPrincessLv can auto-click this level after a princess run.
		UIWorldMapLevel = uiLevel;

		m_IsMapMove = true;

		if (null != uiLevel)
		{
			isEnableScroll = false;
			// Waits for the new-quest popup from CheckLevel to close before walking.
			while(null != RPUIPopupNewQuest.Inst)
			{
				yield return null;
			}

			// Runs alongside the walk; it only acts if the map just left was the princess map and
			// has a score.
			StartCoroutine(OnCheckClearPrincessLv(nNowMapID));
			
			uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.Active;
			yield return new WaitForSeconds(0.1f);
			Transform tmTarget = uiLevel.goNavi.transform;
			if (false == isMapTest)
			{
				yield return StartCoroutine(OnMoving(tmNavi, tmTarget));
			}
			SetNaviPos(tmTarget, m_uiWorldMapNavi);

			//자동 팝업이면 수동으로 Start In
			if (g_autoPopup && false == g_IsPrincessClear)
			{
				yield return new WaitForSeconds(0.1f);
				isEnableScroll = true;
				uiLevel.OnClickStart();
				g_autoPopup = false;
			}
			else
			{
				isEnableScroll = true;
			}
		}
		else
		{
			RPUIPopupMaxLevelClear.Create();
		}
		
		m_IsMapMove = false;
		
		yield return null;

	}

	/// <summary>
	/// Acts only when checkLv is the princess map and has a score. The princess then runs ahead to
	/// the next princess map, and the levels she passes are set back to DeActive.
	/// </summary>
	private IEnumerator OnCheckClearPrincessLv(int checkLv)
	{
		if (g_nPrincessMapID == checkLv && 0 < GSingletonMono<RPUserManager>.Inst.GetScore(checkLv))
		{
			// First clear of map 174 while LastPrincess is false: the flag is set and saved, the
			// princess navi is hidden, and the boss mark goes on "Level-175".
			if(g_nPrincessMapID == 174 && !GSingletonMono<RPUserManager>.Inst.LastPrincess) // 마왕을 처음 잡을 때 보스 등장
			{
				GSingletonMono<RPUserManager>.Inst.LastPrincess = true;
				GSingletonMono<RPPlayerPrefs>.Inst.LastMapPrincess();
				m_goNaviPrincess.SetActive(false);
				GameObject goBossMark = Instantiate(Resources.Load("Prefabs_v2/Worldmap/Boss (Mark)")) as GameObject;
				Transform tmNavi = goBossMark.GetComponent<Transform>();
				tmNavi.parent = GameObject.Find("Level-175").GetComponent<Transform>();
				tmNavi.localPosition = Vector3.zero;
				tmNavi.localScale = Vector3.one;
			}

			g_IsPrincessClear = true;
			S_Map stMapBegin = null;
			S_Map stMapEnd = null;
			// The run needs both princess maps cached; with m_nPrincessNextMapID still 0 it
			// usually falls through to the stage 281 case.
			if (g_hashMap.TryGetValue(g_nPrincessMapID, out stMapBegin)
				&& g_hashMap.TryGetValue(m_nPrincessNextMapID, out stMapEnd))
			{
				RewardDelay = true;
				m_goNaviScreen = Instantiate(Resources.Load("Prefabs_v2/Worldmap/NaviScreen")) as GameObject;
				Transform tmNavi = m_goNaviScreen.transform;
				tmNavi.parent = GameObject.Find("UI Root Pop/Panel (HUD)").transform;
				tmNavi.position = Vector2.zero;
				tmNavi.localScale = Vector3.one;

				if (null != m_goNaviPrincess)
				{
					Animator naviAni = m_goNaviPrincess.GetComponentInChildren<Animator>();
					naviAni.SetBool("isNaviMoving", true);

					switch(WorldNumber)
					{
					case WorldMap.WorldMap1: 
					case WorldMap.WorldMap2:
					case WorldMap.WorldMap3:
						NaviTeleport = "Prefabs_v2/Fx/Fx Navi(Princess)";
						TeleportSound = GSingletonMono<RPVoiceList>.Inst.rootSFX + "Teleport (Cat)";
						GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootVOICE + "Cat/VOICE Cat(laugh)");
						break;
					case WorldMap.WorldMap4:
					case WorldMap.WorldMap5:
					case WorldMap.WorldMap6:
					case WorldMap.WorldMap7:
						NaviTeleport = "Prefabs_v2/Fx/Fx Navi(Merchant)";
						TeleportSound = GSingletonMono<RPVoiceList>.Inst.rootSFX + "Teleport (Merchant)";
						break;
					}

					// Walks level by level from the map after the start up to the end. Once
					// TravelTime reaches 3 seconds, the navi is hidden, a teleport effect and
					// sound play at its position, and the walk stops.
					for(int i = stMapBegin.nIndex+1; i <= stMapEnd.nIndex; ++i)
					{
						if(TravelTime < 3f)
						{
								yield return StartCoroutine(OnMovingPrincess(m_goNaviPrincess.transform, m_listMapUI[i].uiLevel.goNavi.transform));
						}
						else
						{
							m_goNaviPrincess.SetActive(false);
							GSingletonMono<GSoundManager>.Inst.Add(TeleportSound);
							Teleportation = Instantiate(Resources.Load(NaviTeleport)) as GameObject;
							Transform tmTeleport = Teleportation.transform;
							tmTeleport.parent = m_goNaviPrincess.transform.parent;
							tmTeleport.position = m_goNaviPrincess.transform.position;
							tmTeleport.localScale = Vector3.one;

							TravelTime = 0;
							Teleportation = null;
							break;
						}
					}
                    yield return StartCoroutine(OnWaitSpringPanel());
					// Teleportation is cleared right after the effect is created, so the princess
					// is re-placed on the end map after either path.
					if(null == Teleportation)
						SetNaviPrincessPos(stMapEnd.nIndex);
				}
				_UpdateScrollPos(m_uiWorldMapNavi.transform.position, 6f);
				yield return StartCoroutine(OnWaitSpringPanel());

				// Levels from two past the start up to the end go DeActive one every 0.1 seconds;
				// the overlay is destroyed when the first of them is handled.
				for (int i = stMapBegin.nIndex+2; i <= stMapEnd.nIndex; ++i)
				{
					if (null != m_goNaviScreen)
					{
						Destroy(m_goNaviScreen);
						m_goNaviScreen = null;
					}
					m_listMapUI[i].uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.DeActive;
					yield return new WaitForSeconds(0.1f);
				}
				if(g_autoPopup && g_IsPrincessClear)
				{
					yield return new WaitForSeconds(0.1f);
					isEnableScroll = true;
					UIWorldMapLevel.OnClickStart();
					g_autoPopup = false;
					g_IsPrincessClear = false;
				}
				// The ad result is ignored, and clearing RewardDelay lets GetDailyReward go on.
				GSingletonMono<GAdmobManager>.Inst.ShowInterstitial(AdsCallback);
				RewardDelay = false;
			}
			else if (281 == GSingletonMono<RPUserManager>.Inst.nStageIDNow
				&& GSingletonMono<RPUserManager>.Inst.LastMerchant)
			{			
				g_hashMap.TryGetValue(280, out stMapBegin);
				g_hashMap.TryGetValue(300, out stMapEnd);
				for (int i = stMapBegin.nIndex+2; i <= stMapEnd.nIndex; ++i)
				{
					if (null != m_goNaviScreen)
					{
						Destroy(m_goNaviScreen);
						m_goNaviScreen = null;
					}
					m_listMapUI[i].uiLevel.active = RPUIWorldMapLevel.E_ACTIVE.DeActive;
					yield return new WaitForSeconds(0.1f);
				}
			}

		}
	}

	/// <summary>
	/// Follows the cached next link; returns null when either the map or its next map is not
	/// cached.
	/// </summary>
	public RPUIWorldMapLevel _GetNextUILevel(int nMapID)
	{
		S_Map stMapNow = null;
		S_Map stMapNext = null;
		if(g_hashMap.TryGetValue(nMapID, out stMapNow)
			&& g_hashMap.TryGetValue(stMapNow.nNextMapID, out stMapNext))
		{
			return m_listMapUI[stMapNext.nIndex].uiLevel;
		}
		return null;
	}

	/// <summary>
	/// Scrolls to the player after RPConfig.MOVE_CAMERA_TO_PLAYER seconds, and reruns the fairy
	/// check for worlds 1 to 3.
	/// </summary>
	public override void OnEnable()
	{
		StartCoroutine(ViewthatsPlayer());
		if((int)WorldNumber < 4)
		{
			RPFairyMap.m_WorldNum = (int)WorldNumber;
			RPUIBase<RPFairyMap>.Inst.CheckFairy();
		}
	}

	private IEnumerator ViewthatsPlayer()
	{
		yield return new WaitForSeconds(RPConfig.MOVE_CAMERA_TO_PLAYER);
		if (null != m_uiWorldMapNavi)
		{
			_UpdateScrollPos(m_uiWorldMapNavi.transform.position, 6f);
		}
	}

    /// <summary>
    /// The target offset is the negated position in the panel's local space, which brings the point
    /// to the panel origin. Axes that can't scroll keep their current offset, and y is clamped to
    /// [g_fMaxScrollView, 0]. With a bound of -1720, a y of 200 becomes 0 and -2000 becomes -1720.
    /// </summary>
    public void _UpdateScrollPos(Vector3 vPos, float strength)
	{
		UIScrollView uiScroll = uiScrollView;
		Vector3 vMove = -uiScrollView.panel.cachedTransform.InverseTransformPoint(vPos);
		if (!uiScroll.canMoveHorizontally)
		{
			vMove.x = uiScrollView.panel.cachedTransform.localPosition.x;
		}
		if (!uiScroll.canMoveVertically)
		{
			vMove.y = uiScrollView.panel.cachedTransform.localPosition.y;
		}
		vMove.y = Mathf.Min(vMove.y, 0);
		vMove.y = Mathf.Max(vMove.y, g_fMaxScrollView);
		SpringPanel.Begin(uiScrollView.panel.cachedGameObject, vMove, strength);
	}

	/// <summary>
	/// Returns 0 for a map ID that isn't cached, the same value the last map stores.
	/// </summary>
	public static int GetNextID(int nMapID)
	{
		S_Map stMap = null;
		if (g_hashMap.TryGetValue(nMapID, out stMap))
		{
			return stMap.nNextMapID;
		}
		return 0;
	}

	public static int GetNextID(int nStageID, bool IsReward)
	{
		int nMapID = RPUserManager.GetMapID(nStageID, IsReward);
		return GetNextID(nMapID);
	}



	/// <summary>
	/// Only IDs registered by _SearchLevel may be passed; an unknown key makes the dictionary
	/// indexer throw KeyNotFoundException, and the same holds for GetS2CMapID.
	/// </summary>
	public static int GetC2SMapID(int nMapID)
	{
		return g_hashC2SMapID[nMapID];
	}

	public static int GetS2CMapID(int nMapID)
	{
		return g_hashS2CMapID[nMapID];
	}

	/// <summary>
	/// Passed to ShowInterstitial; the result is not used.
	/// </summary>
	private void AdsCallback(bool error)
	{

	}
	/// <summary>
	/// Fills the rating dialog with localized texts, with the title formatted with the local
	/// player's name, and asks only when the plugin's rate prompt is enabled.
	/// </summary>
	private void RateApp()
	{
		// UI
		NPSettings.Utility.RateMyApp.Message = Localization.Get("Rate Msg");
		NPSettings.Utility.RateMyApp.Title = string.Format(Localization.Get("Rate Title"), NPBinding.GameServices.LocalUser.Name);
		NPSettings.Utility.RateMyApp.RateItButtonText = Localization.Get("Rate Now");
		NPSettings.Utility.RateMyApp.RemindMeLaterButtonText = Localization.Get("Rate later");
		NPSettings.Utility.RateMyApp.DontAskButtonText = Localization.Get("Rate never");

		// invoke plugin api to show rate my app.
		if (NPSettings.Utility.RateMyApp.IsEnabled)
		{
			NPBinding.Utility.RateMyApp.AskForReview();
		}
	}
}
