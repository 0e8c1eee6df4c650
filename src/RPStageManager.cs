/*
 * Runs one puzzle stage as a state machine built from coroutines. Load builds one RPBlockManager
 * per map section, places them side by side under a spring-driven parent, creates the HUD, and
 * starts in CheckBlock. Each E_STATE value has a private IEnumerator named On<State>State; when
 * one finishes it sets m_eState and calls _NextState, which finds the matching method by
 * reflection and starts it. Click handlers mostly change m_eState or fill selection lists, and the
 * waiting state coroutine sees the change and moves on. Reset clears this state along with several
 * static flags on other classes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour. ShowDamageFx reaches the instance through
/// GSingletonMono&lt;RPStageManager&gt;.Inst rather than this.
/// </summary>
public class RPStageManager : GSingletonMono<RPStageManager> {
	/// <summary>
	/// Notification kinds spawned by the write-only notify property. Total is only a count and has
	/// no case in that setter.
	/// </summary>
	public enum E_NOTIFY {
		Success,
		Coin,
		Key,
		Log,
		DoorPass,
		AllBlockRefresh,
		TorchLight,
		Total
	}

	/// <summary>
	/// Stage states. _NextState builds a method name from each value's text, so every value that
	/// can become current needs a private instance method OnXState that returns IEnumerator. Total
	/// has no handler and must never become the current state.
	/// </summary>
	public enum E_STATE {
		Idle,
		DeleteBlock,
		WaitSelectMove,
		CheckBlock,
		DropBlock,
		Arrive,
		Success,
		Failure,
		NextBlock,
		OverMatch,
		UseItemHammer,
		UseItemSummon,
		UseItemSleep,
		UseItemSword,
		MovePlayer,
		Total
	}

	/// <summary>
	/// Monster chosen by FindMonster for the latest summon attack in OnCheckBlockState. It is null
	/// when that search finds none.
	/// </summary>
	static public RPBlock blockMonster = null;

	/// <summary>
	/// Scene object named "Block". It is looked up again each time it is needed, for parenting the
	/// sleep pill and for clearing stun effects after a clear.
	/// </summary>
	private GameObject m_block;
	private GameObject m_goRoot;

	private List<RPMapData> m_listMapData;

	/// <summary>
	/// Collected count per item for the current section. Load adds every E_ITEM key with 0 and
	/// _UpdateBlockState zeroes them per section, so lookups by any item find a key between Load
	/// and Reset.
	/// </summary>
	private Dictionary<RPBlock.E_ITEM, int> m_hashItem = new Dictionary<RPBlock.E_ITEM, int>();
	/// <summary>
	/// One block manager per map section, in Load order. m_nCurrentBlock indexes into it.
	/// </summary>
	private List<RPBlockManager> m_listBlock = new List<RPBlockManager>();

	/// <summary>
	/// Map id that RPUserManager.GetMapID derives from the stage id and reward flag. It is passed
	/// to quest updates and tested in OnSuccessState.
	/// </summary>
	private int m_nMapID;
	private int m_nStageID;

	/// <summary>
	/// Moves left and score are kept in GCryptValue wrappers that the properties create lazily.
	/// Always read and write them through moves and score so the HUD labels update.
	/// </summary>
	private GCryptValue<int> m_cvMoves;
	private GCryptValue<int> m_cvScore;

	/// <summary>
	/// Blocks queued for deletion: the same-ID group from a click, or the random bonus picks in
	/// OnSuccessState. OnDeleteBlockState uses the list and then clears it.
	/// </summary>
	private List<RPBlock> m_listSelBlock = new List<RPBlock>();
	/// <summary>
	/// Filled by SearchOverMatch in OnCheckBlockState and emptied by OnOverMatchState.
	/// </summary>
	private List<RPBlock> m_listOverMatch = new List<RPBlock>();

	/// <summary>
	/// Grid cell of the latest block click, stored as floats and cast to int at each use. Item
	/// handlers, summon spawning and SearchReSort read it after the click.
	/// </summary>
	private Vector2 m_ptSelClick = Vector2.zero;

	/// <summary>
	/// Grid cell picked as the move destination in OnClickMove.
	/// </summary>
	private Vector2 m_ptSelMove = Vector2.zero;

	/// <summary>
	/// Cells cleared during one OnDeleteBlockState pass. m_FootCheck receives footstep candidates
	/// from SearchFootBlock, in call order, and only the first FootCount entries are lit. Both
	/// lists are cleared before that state ends.
	/// </summary>
	public List<Vector2> m_ByteCheck = new List<Vector2>();
	public List<Vector2> m_FootCheck = new List<Vector2>();
	/// <summary>
	/// Scratch list of transforms that the sleep-pill branch searches by name. Each search empties
	/// it again.
	/// </summary>
	public List<Transform> FindSleep = new List<Transform>();

	/// <summary>
	/// Block types the active item may target. Each item state sets it on entry, and
	/// _FindItemSelect tests against it.
	/// </summary>
	private List<RPBlock.E_TYPE> m_listItemSelect = new List<RPBlock.E_TYPE>();

	/// <summary>
	/// Multiplier on every score gain. It is 1 during play, and OnSuccessState raises it to 20 for
	/// the bonus deletion of leftover moves.
	/// </summary>
	private float m_fScoreRate = 1;

	/// <summary>
	/// Spring on the parent of all sections. OnNextBlockState moves its target to scroll the next
	/// section into view.
	/// </summary>
	private SpringPosition m_springPosition;
	/// <summary>
	/// Summon gauge. OnDeleteBlockState adds a tenth of each score gain to it.
	/// </summary>
	private float m_fSummonScore = 0;
	/// <summary>
	/// Summons still allowed. Each summon spawned after a large deletion decrements it.
	/// </summary>
	private int m_nSummonCount = 0;
	/// <summary>
	/// Wizard gauge. It grows like the summon gauge, but only when an ID-2 block was deleted on a
	/// wizard map.
	/// </summary>
	private float m_fwizardScore = 0;
	private int m_nwizardCount = 0;
	/// <summary>
	/// Index of the active section. OnArriveState advances it, and reaching m_listBlock.Count means
	/// the stage is cleared.
	/// </summary>
	private int m_nCurrentBlock = 0;
	private float m_BossHp;
	private float m_PrincessHp;
	private bool m_IsHaveKey;
	private bool m_IsHaveTouchLight;
	/// <summary>
	/// Set when the campfire is lit the first time the knight arrives with the torch, so it is lit
	/// only once per Reset.
	/// </summary>
	private bool TouchLightOn = false;

	/// <summary>
	/// Set when the knight moves. While it is true and a summon exists, OnCheckBlockState makes
	/// that summon shoot and then waits until something clears the flag. It is also cleared when a
	/// summon spawns, when no summon is found, and when the summon item is chosen.
	/// </summary>
	public bool m_IsEnableSummonAttack = false;
	/// <summary>
	/// Set when the wizard moves with charges left. OnCheckBlockState waits for it to be cleared
	/// after starting the wizard attack.
	/// </summary>
	public bool m_IsEnableWizardAttack = false;
	/// <summary>
	/// OnSuccessState waits while this is true, and isWait lets other code release it.
	/// </summary>
	private bool m_IsWait;
	/// <summary>
	/// Set once the bonus deletion begins. OnDeleteBlockState then skips move checks and
	/// OnDropBlockState goes to the results instead of another turn.
	/// </summary>
	private bool m_IsSuccess;
	/// <summary>
	/// Reward-stage flag given with the stage id to map lookup, score saving, ad tracking and
	/// Retry.
	/// </summary>
	private bool m_IsReward;
	/// <summary>
	/// Set each time Idle begins and consumed by OnDropBlockState, so one move is charged per turn
	/// that started from Idle.
	/// </summary>
	private bool m_IsDecMove;
	/// <summary>
	/// Set in Load if any section's map data has m_IsPrincess.
	/// </summary>
	private bool m_IsPrincess;

	/// <summary>
	/// Path finder built lazily by aStar, with IsMoving as its walkability test.
	/// </summary>
	private GAStar m_aStar;

	public RPBlockManager m_currentBlock;
	/// <summary>
	/// Current state. The running state coroutine polls it, and input handlers change it to end
	/// that coroutine's wait.
	/// </summary>
	[HideInInspector]
	public E_STATE m_eState = E_STATE.Idle;

	/// <summary>
	/// NotificationDisappearTime of the last prefab spawned through notify. Several states wait
	/// while its goUI is non-null.
	/// </summary>
	private NotificationDisappearTime m_disappear;

	/// <summary>
	/// Sprites whose depths OnDeleteBlockState overwrites for each deleted block so that effects
	/// draw above it.
	/// </summary>
	[HideInInspector]
	public UISprite	BlockDepth;
	[HideInInspector]
	public UISprite	EffectDepth;
	[HideInInspector]
	public UISprite	LandDepth;

	private RPUIGuide 		m_uiGuide;

	private RPUINavi			m_uiNavi;
	private RPUIScore			m_uiScore;

	/// <summary>
	/// Number of footstep tiles to light after a large deletion: the smaller of the group size and
	/// the player's PlayerFootCount.
	/// </summary>
	private int FootCount;

	private Animation HammerProperty;
	private Animation SwordProperty;
	/// <summary>
	/// Hammer or sword effect spawned at the clicked block.
	/// </summary>
	private GameObject BreakItemEffect;

	/// <summary>
	/// Sleep-pill effect instance, its target block, and the bullet transform found by name inside
	/// it.
	/// </summary>
	[HideInInspector]
	public GameObject SleepItem;
	[HideInInspector]
	public Transform sleepTarget;
	[HideInInspector]
	public Transform SleepPillBullet;
	/// <summary>
	/// True only during one sleep click whose target already carries a stun effect. It blocks
	/// firing and is reset in the same call.
	/// </summary>
	private bool SleepState = false;

	/// <summary>
	/// While true, OnClickBlock ignores block clicks except for the trailing log and coin check.
	/// The sleep pill sets it, and SleepStop clears it.
	/// </summary>
	[HideInInspector]
	public bool ItemInUse = false;
	/// <summary>
	/// Set on the first valid hammer or sword click. While it is true, later clicks in that state
	/// neither fire again nor cancel the item.
	/// </summary>
	[HideInInspector]
	public bool BreakItemUse = false;
	/// <summary>
	/// Set when a summon item is placed. OnUseItemSummonState clears it on exit.
	/// </summary>
	[HideInInspector]
	public bool SummonsInUse = false;
	/// <summary>
	/// Set by GoDestroyBlock when the sword or hammer removed at least one block.
	/// </summary>
	public bool SwordProc = false;
	public bool HammerProc = false;
	/// <summary>
	/// Effect object whose Animator bool "isSummonShowed" is polled before a summon is added.
	/// </summary>
	public GameObject SummonsEffect;

	/// <summary>
	/// Boss flags. m_BossAttack marks that the boss has acted this round and is cleared on each
	/// deletion. OnCheckBlockState waits while m_BossState is true after starting the boss pattern,
	/// and either clear flag turns Arrive into Success.
	/// </summary>
	[HideInInspector]
	public bool m_BossStage;
	[HideInInspector]
	public bool m_BossState;
	[HideInInspector]
	public bool m_BossAttack;
	[HideInInspector]
	public BossStatusManager m_BossStatus;
	[HideInInspector]
	public bool m_MBossClear;
	[HideInInspector]
	public bool m_BossClear;
	[HideInInspector]
	public bool LastPrincess;
	[HideInInspector]
	public bool m_PrincessAttack;

	/// <summary>
	/// Static turn markers created by CreateMoveButton. gameGuide is the current guide popup,
	/// removed by DeleteGuide.
	/// </summary>
	public static GameObject KnightButton;
	public static GameObject PartnerButton;
	public static GameObject gameGuide;
	/// <summary>
	/// Ensures the low-moves guide shows at most once between Resets.
	/// </summary>
	public static bool MovePopupCheck = false;

	/// <summary>
	/// Counts deletions that gave no move. Every third one shows the create-foot guide, until
	/// FootGuideView is set by the first large deletion that did give a move.
	/// </summary>
	private int FootCreateNum = 0;
	private bool FootGuideView = false;

	private int m_nSelTest = 0;

	/// <summary>
	/// Set when Load finishes and exposed as InGameStarTime.
	/// </summary>
	private System.DateTime inGameStartTime;

	public System.DateTime InGameStarTime {
		get {
			return inGameStartTime;
		}
	}

	public int mapID {
		get {
			return m_nMapID;
		}
	}

	public int stageID {
		get {
			return m_nStageID;
		}
	}

	public RPBlockManager blockManager {
		get {
			return m_currentBlock;
		}
	}

	public BossStatusManager bossStatus {
		get {
			return m_BossStatus;
		}
	}

	/// <summary>
	/// Cached lookup of the popup UI panel. It searches again when the cache compares equal to
	/// null, which in Unity includes a destroyed object.
	/// </summary>
	public GameObject goRoot {
		get {
			if (null == m_goRoot) {
				m_goRoot = GameObject.Find ("UI Root Pop/Panel (UI)");
			}
			return m_goRoot;
		}
	}

	/// <summary>
	/// Returns true when the wizard (on a wizard map) or the second princess (on a princess map)
	/// has a left, right, lower or upper neighbour for which CheckPrincess holds. On other maps pat
	/// stays (0,0), and the four tests run around that cell.
	/// </summary>
	public bool CheckPartner()
	{
		Vector2 pat = Vector2.zero;
		
		if (RPBlockManager.WizardMap) {
			pat = m_currentBlock.GetPos2Sel (m_currentBlock.blockWizard.tmCache.localPosition);
		} else if (RPBlockManager.PrincessMap) {
			pat = m_currentBlock.GetPos2Sel (m_currentBlock.blockPrincess2.tmCache.localPosition);
		}
		
		if(m_currentBlock.CheckPrincess( (int)pat.x - 1, ( int )pat.y ) || m_currentBlock.CheckPrincess( (int)pat.x + 1, ( int )pat.y ) ||
		   m_currentBlock.CheckPrincess( (int)pat.x, ( int )pat.y - 1 ) || m_currentBlock.CheckPrincess( (int)pat.x, ( int )pat.y + 1 ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// After 0.04 seconds, returns the machine to Idle and unlocks block clicks.
	/// </summary>
	public IEnumerator SleepStop()
	{
		yield return new WaitForSeconds( 0.04f );
		m_eState = E_STATE.Idle;
		ItemInUse = false;
	}

	/// <summary>
	/// Write-only. Assigning a value loads and spawns the matching prefab under the popup UI root,
	/// places it over the knight or the door, plays a voice line for some kinds, and keeps its
	/// NotificationDisappearTime in m_disappear so callers can wait for it to disappear.
	/// </summary>
	public E_NOTIFY notify {
		set {
			Transform tmParent = null;
			Transform tmRoot = goRoot.transform;
			string sResource = string.Empty;
			
			switch ( value ){
				case E_NOTIFY.Success:
					sResource = "Prefabs_v2/Notification/Notification (Reach)";
					tmParent = blockManager.blockKnight.tmCache;

					GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.reach ); 

					break;
					
				case E_NOTIFY.Coin:
					sResource = "Prefabs_v2/Notification/Notification (Coin)";
					tmParent = blockManager.blockDoor.tmCache;

					GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.doorNeedCoin );  

					break;
					
				case E_NOTIFY.Key:
					sResource = "Prefabs_v2/Notification/Notification (Key)";
					tmParent = blockManager.blockKnight.tmCache;
					break;

				case E_NOTIFY.TorchLight:
					sResource = "Prefabs_v2/Notification/Notification (TorchLight)";
					tmParent = blockManager.blockKnight.tmCache;
					break;
					
				case E_NOTIFY.Log:
					sResource = "Prefabs_v2/Notification/Notification (Log)";
					tmParent = blockManager.blockKnight.tmCache;

					GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.disappointment ); 
										
					break;
					
				case E_NOTIFY.DoorPass:
					sResource = "Prefabs_v2/Notification/Notification (DoorPass)";
					tmParent = blockManager.blockDoor.tmCache;
					break;
					
				case E_NOTIFY.AllBlockRefresh:
					sResource = "Prefabs_v2/Block Refresh/Block Refresh";
					// The full-refresh banner goes under the blur UI root and is centred rather
					// than placed over a block.
					tmRoot   = GameObject.Find ("Blur UI Root/Panel (Blur UI)").transform;
					tmParent = null;

					GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootVOICE + "knight/VOICE knight (Refresh)" );  
					break;
			}
				
			GameObject goNotify = (GameObject)GameObject.Instantiate(Resources.Load( sResource ));
			Transform tmNotify = goNotify.transform;
			m_disappear = goNotify.GetComponentInChildren<NotificationDisappearTime>();
			tmNotify.parent = tmRoot;
			
			if( null == tmParent ) {
				tmNotify.localPosition = Vector3.zero;
			}
			else {
				// World position is copied after parenting so the notification appears over the
				// block even though it lives under the UI root.
				tmNotify.position = tmParent.position;
			}
			tmNotify.localRotation = Quaternion.identity;
			tmNotify.localScale = Vector3.one;
			// Linking goUI back to the instance gives waiters something to poll: they loop while
			// goUI is non-null.
			m_disappear.goUI = goNotify;
		}
	}
	
	/// <summary>
	/// IsMoving is the walkability callback, so paths can only cross cells whose footstep object is
	/// active.
	/// </summary>
	public GAStar aStar {
		get {
			if( m_aStar == null ) {
				m_aStar = new GAStar( IsMoving );
			}
			return m_aStar;
		}
	}
	
	/// <summary>
	/// Setter only writes the value and updates the label when the value changes. "{0:N0}" inserts
	/// group separators for the current culture, so 1234 becomes "[b]1,234[/b]" under an English
	/// culture.
	/// </summary>
	public int moves {
		get {
			if( m_cvMoves == null ) {
				m_cvMoves = new GCryptValue<int>();
			}
			return m_cvMoves.value;
		}
		set {
			if( m_cvMoves == null ) {
				m_cvMoves = new GCryptValue<int>();
			}
			
			if( m_cvMoves.value != value ) {
				m_cvMoves.value = value;
				
				if (null != m_uiNavi) {
					m_uiNavi.m_uiLabelMove.text = string.Format( "[b]{0:N0}[/b]", value );
				}
			}
		}
	}

	/// <summary>
	/// The setter also updates the progress bar to score / max(1, maxScore), clamped to 0..1. For
	/// example, 450 of 1000 gives 0.45, and a maxScore of 0 is treated as 1.
	/// </summary>
	public int score {
		get {
			if( m_cvScore == null ) {
				m_cvScore = new GCryptValue<int>();
			}
			return m_cvScore.value;
		}
		set {
			if( m_cvScore == null ) {
				m_cvScore = new GCryptValue<int>();
			}
			
			if( m_cvScore.value != value ) {
				m_cvScore.value = value;
				
				if( null != m_uiScore ) {
					m_uiScore.uiLabelScore.text = string.Format( "[b]{0:N0}[/b]", value );
					m_uiScore.uiProgressBar.value = Mathf.Clamp01( (float)value / (float)Mathf.Max( 1, blockManager.mapData.maxScore ) );
				}
			}
		}
	}

	public float scoreRate {
		get {
			return m_fScoreRate;
		}
	}

	public float summonScore{
		get {
			return m_fSummonScore;
		}
		set {
			m_fSummonScore = value;
		}
	}

	public int summonCount {
		get {
			return m_nSummonCount;
		}
		set {
			m_nSummonCount = value;
		}
	}
	
	public float wizardScore {
		get {
			return m_fwizardScore;
		}
		set {
			m_fwizardScore = value;
		}
	}

	public float BossHp {
		get {
			return m_BossHp;
		}
		set {
			m_BossHp = value;
		}
	}

	public float PrincessHp {
		get {
			return m_PrincessHp;
		}
		set {
			m_PrincessHp = value;
		}
	}
	
	public int wizardCount {
		get {
			return m_nwizardCount;
		}
		set {
			m_nwizardCount = value;
		}
	}

	public bool isHaveKey {
		get {
			return m_IsHaveKey;
		}
		set {
			if( m_IsHaveKey != value ) {
				m_IsHaveKey = value;
				
				if( null != m_uiGuide ) {
					m_uiGuide.GetUIGuideIcon( RPUIGuideIcon.E_TYPE.Key ).value = ( value ) ? 1.0f : 0.0f;
				}
			}
		}
	}

	public bool isHaveTorchLight {
		get {
			return m_IsHaveTouchLight;
		}
		set {
			if( m_IsHaveTouchLight != value ) {
				m_IsHaveTouchLight = value;
				
				if( null != m_uiGuide ) {
					m_uiGuide.GetUIGuideIcon( RPUIGuideIcon.E_TYPE.TorchLight ).value = ( value ) ? 1.0f : 0.0f;
				}
			}
		}
	}

	public Dictionary<RPBlock.E_ITEM, int> hashItem {
		get {
			return m_hashItem;
		}
	}

	public bool isWait {
		get {
			return m_IsWait;
		}
		set {
			m_IsWait = value;
		}
	}
	
	public bool isReward {
		get {
			return m_IsReward;
		}
	}
	
	/// <summary>
	/// True while in the Success state, and stays true after the bonus deletion has begun.
	/// </summary>
	public bool isSuccess {
		get {
			if (m_eState == E_STATE.Success) {
				return true;
			}
			return m_IsSuccess;
		}
	}

	public E_STATE state {
		get {
			return m_eState;
		}
		set {
			m_eState = value;
		}
	}

	/// <summary>
	/// Destroys every section, zeroes counters and flags including statics on other classes, clears
	/// quest lists, and with IsDestroy also removes the HUD objects. StopAllCoroutines at the end
	/// halts the running state coroutine, so nothing runs until Load or ContinueGame calls
	/// _NextState again.
	/// </summary>
	public void Reset(bool IsDestroy) {
		m_hashItem.Clear();
		
		if( 0 < m_listBlock.Count ) {
			for( int i = 0; i < m_listBlock.Count; i++ ) {
				if( null != m_listBlock[i] ) {
					Destroy( m_listBlock[i].gameObject );
				}
			}
			
			m_listBlock.Clear();
		}
		
		moves = 0;
		// Set to -1 rather than 0 so that the score = 0 in Load differs from the stored value and
		// the setter refreshes the label and bar.
		score = -1;
		m_fSummonScore = 0;
		m_nSummonCount = 0;
		m_nCurrentBlock = 0;
		FootCreateNum = 0;
		isHaveKey = false;
		m_currentBlock = null;
		m_eState = E_STATE.Idle;
		m_IsWait = false;
		m_IsSuccess = false;
		m_BossClear = false;
		m_MBossClear = false;
		m_BossStage = false;
		m_BossState = false;
		m_BossAttack = false;
		LastPrincess = false;
		m_BossStatus = null;
		TouchLightOn = false;
		MovePopupCheck = false;
		FootGuideView = false;
		
		// These statics outlive this instance, so they are cleared here; otherwise the next stage
		// would start in the previous map's mode.
		RPBlockManager.RescuerWizardMap = false;
		BossStatusManager.m_isFlying = false;
		RPBlockManager.WizardMap = false;
		RPBlockManager.PrincessMap = false;
		BossStatusManager.BossUISelect = false;
		
		RPUIPopupGuide.IsShowGuide = false;
		RPUIQuestList.m_ListQuest.Clear();
		RPUIQuestList.Dic_QuestValue.Clear();

		m_listSelBlock.Clear();
		
		if (IsDestroy) {
			if (null != m_uiNavi) {
				Destroy (m_uiNavi.gameObject);
				m_uiNavi = null;
			}
			
			if (null != m_uiScore) {
				Destroy (m_uiScore.gameObject);
				m_uiScore = null;
			}
		}
		
		if( null != m_uiGuide ) {
			m_uiGuide.Reset();
		}
		
		DeleteGuide();
		// Stops the state coroutine and any item or summon coroutines started from this component.
		StopAllCoroutines();
	}

	/// <summary>
	/// Restarts the same stage through RPChangeScene with the same stage id and reward flag.
	/// </summary>
	public void Retry()
	{
		RPChangeScene.RunStage(m_nStageID, m_IsReward );
	}

	/// <summary>
	/// Expects a non-empty listMapData, because index 0 becomes m_currentBlock and later lines use
	/// it without a null check. The named scene objects must also exist. It spends one heart at the
	/// end, and OnDropBlockState returns it on a clear.
	/// </summary>
	public void Load( int nStageID, bool IsReward, List<RPMapData> listMapData ) {
		
		GSingletonMono<GSoundManager>.Inst.AddEVS ( GSingletonMono<RPVoiceList>.Inst.rootENV + "ENV Forest", true, null );
		
		GameObject goSpringPosition = GameObject.Find( "UI Root/Blocks/SpritePosition" );
		m_springPosition = goSpringPosition.GetComponent<SpringPosition>();
		
		m_nStageID = nStageID;
		m_IsReward = IsReward;

		// The map id depends on both the stage and the reward flag.
		m_nMapID = RPUserManager.GetMapID( m_nStageID, m_IsReward );
		
		m_IsPrincess = false;
		
		for (int i = 0; i < listMapData.Count; i++) {
			GameObject goBlockManager = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/BlockManager"));
			goBlockManager.name = "[BlockManager] " + (i + 1);
			goBlockManager.transform.parent = goSpringPosition.transform;
			// Sections sit 600 units apart along x. OnNextBlockState moves the spring target to
			// -index*600; for example, section 2 (i = 1) sits at 600, and a target of -600 brings
			// it to the origin.
			goBlockManager.transform.localPosition = new Vector3( i * 600, 0, 0);
			goBlockManager.transform.localScale = Vector3.one;
			RPBlockManager blockManager = goBlockManager.AddComponent<RPBlockManager>();

			if(i == 0){
				m_currentBlock = blockManager;
			}

			// Only the first section starts active. OnNextBlockState activates the others in turn.
			if (i > 0) {
				goBlockManager.SetActive(false);
			}
			blockManager.Load(listMapData[i]);
			
			m_listBlock.Add(blockManager);
			
			if( true == blockManager.mapData.m_IsPrincess ) {
				m_IsPrincess = true;
			}

			// Sections with a log or coin limit run CheckLogCoin right after loading.
			if( 0 < blockManager.mapData.maxLimitLog || 0 < blockManager.mapData.maxLimitCoin )
			{
				blockManager.CheckLogCoin();
			}
		}
		
		if( null == m_uiNavi ) {
			GameObject goLable = GameObject.Find( "UI Root Pop/Panel (UI)/Puzzle Navi" );
			// The navigator prefab name is prefixed by the section count; three sections load
			// "3Puzzle Navigator".
			GameObject goNavi = (GameObject)GameObject.Instantiate(Resources.Load(string.Format("Prefabs_v2/HUD(InGame) Puzzle Navi/{0}Puzzle Navigator", m_listBlock.Count)));
			m_uiNavi = goNavi.GetComponent<RPUINavi>();
			goNavi.transform.parent = goLable.transform;
			goNavi.transform.localPosition = Vector3.zero;
			goNavi.transform.localScale = Vector3.one;
		}
		
		if( null == m_uiScore ) {
			GameObject goLable = GameObject.Find( "Location (Gold Star)" );
			GameObject goScore = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/HUD(InGame) Puzzle Navi/Gold Star/Gold Star Progress"));
			m_uiScore = goScore.GetComponent<RPUIScore>();
			goScore.transform.parent = goLable.transform;
			goScore.transform.localPosition = Vector3.zero;
			goScore.transform.localScale = Vector3.one;
			
			// Places the three star markers from the first section's score thresholds.
			for (int i = 0; i < 3; i++) {
				m_uiScore.SetPos(i, m_currentBlock.mapData.score[i].value);
			}
		}
		
		m_uiGuide = GameObject.Find( "Location (Guide Icon)" ).GetComponent<RPUIGuide>();
		
		m_hashItem.Clear();
		// Adds every item key with 0 so that later indexing by any E_ITEM finds an entry.
		for (int i = 0; i < (int)RPBlock.E_ITEM.Total; i++) {
			m_hashItem.Add((RPBlock.E_ITEM)i, 0);
		}
		
		// Must run after m_uiNavi and m_uiGuide are set, because it writes to both.
		_UpdateBlockState();
		
		m_currentBlock.gameObject.SetActive(true);
		
		score = 0;
		m_fScoreRate = 1;
		inGameStartTime = System.DateTime.Now;
		
		// Starting in CheckBlock checks the fresh board, including key pickups, overmatches and
		// reshuffles, before the first input.
		m_eState = E_STATE.CheckBlock;
		_NextState( "Load" );
		
		GSingletonMono<RPUserManager>.Inst.heart--;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
	}
	
	/// <summary>
	/// Indexes the dictionary directly. Before Load fills it, or after Reset clears it, the lookup
	/// throws KeyNotFoundException.
	/// </summary>
	public int GetItemCount( RPBlock.E_ITEM eItem ) {
		return m_hashItem[ eItem ];
	}

	/// <summary>
	/// Adds nMove moves, also restores princess HP when IsPrincessHP is set, and restarts the
	/// machine from Idle. OnFailureState does not chain to another state, so this starts the next
	/// coroutine.
	/// </summary>
	public void ContinueGame( int HP, int nMove, bool IsPrincessHP ) {
		if( IsPrincessHP ) {
			PrincessHp = HP;
			moves += nMove;
			m_eState = E_STATE.Idle;
			_NextState( "ContinueGame" );
		}
		else {
			moves += nMove;
			m_eState = E_STATE.Idle;
			_NextState( "ContinueGame" );
		}
	}

	/// <summary>
	/// Entry point for block taps. Taps are ignored while an item animation runs or monsters
	/// attack. In an item state the tap picks a target; in Idle it gathers a same-ID group; in any
	/// other state it is dropped.
	/// </summary>
	public void OnClickBlock( GameObject go ) {
		if (!ItemInUse && !(m_currentBlock.isMonsterAttack)) {

			if( E_STATE.Idle != m_eState ) {
				switch (m_eState) {
				case E_STATE.UseItemHammer:
				case E_STATE.UseItemSword:
					m_ptSelClick = m_currentBlock.GetPos2Sel (go.transform.localPosition);
					
					// The hammer or sword only fires on a cell whose type is in m_listItemSelect,
					// and only once. This branch restores the colours and spawns the effect, while
					// the block removal itself happens in GoDestroyBlock, which reads the same
					// m_ptSelClick.
					if (_FindItemSelect ((int)m_ptSelClick.x, (int)m_ptSelClick.y) && !BreakItemUse) {
						BreakItemUse = true;
						m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE, false, false);
						m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE);
						Transform tmSplashEffect = null;
						if (m_eState == E_STATE.UseItemHammer) {
							BreakItemEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs_v2/Fx/Fx-Helper (Hammer)"));
							GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Booster/Booster (Hammer)" );
							tmSplashEffect = BreakItemEffect.GetComponent<Transform>();
							// Item-use tracking slots used in this method: 0 for the hammer, 1 for
							// the summon, 2 for the sleep pill, 3 for the sword.
							GSingletonMono<WFTrackingManager>.Inst.itmeUseCount[0]++;
							
						} else if (m_eState == E_STATE.UseItemSword) {
							BreakItemEffect = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs_v2/Fx/Fx-Helper (Sword)"));
							GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Booster/Booster (Sward)" );
							tmSplashEffect = BreakItemEffect.GetComponent<Transform>();
							GSingletonMono<WFTrackingManager>.Inst.itmeUseCount[3]++;
						}
						tmSplashEffect.parent = go.transform.parent.transform;
						tmSplashEffect.position = go.transform.position;
						tmSplashEffect.localScale = go.transform.localScale;
					} else if(!BreakItemUse)	{
						ItemUseCancel ();
					}
					break;

				case E_STATE.UseItemSummon:	
					m_ptSelClick = m_currentBlock.GetPos2Sel (go.transform.localPosition);

					// A valid summon tap frees the cell at once, and ShowItemSummon later fills it
					// after the show animation. Setting Idle ends OnUseItemSummonState's wait so
					// it can restore the colours.
					if (_FindItemSelect ((int)m_ptSelClick.x, (int)m_ptSelClick.y)) {
						SummonsInUse = true;
						blockManager.ShowSummonShowFx((int)m_ptSelClick.x, (int)m_ptSelClick.y);
						
						GSingletonMono<GPoolManager>.Inst.Delete(m_currentBlock.blocks[(int)m_ptSelClick.x, (int)m_ptSelClick.y].gameObject);
						m_currentBlock.blocks[(int)m_ptSelClick.x, (int)m_ptSelClick.y] = null;

						StartCoroutine(ShowItemSummon());
						
						m_eState = E_STATE.Idle;

						GSingletonMono<WFTrackingManager>.Inst.itmeUseCount[1]++;
					} else if(!SummonsInUse) {
						ItemUseCancel ();
					}
					break;

				case E_STATE.UseItemSleep:
					
					m_ptSelClick = m_currentBlock.GetPos2Sel (go.transform.localPosition);

					// GetComponentInChildren<Transform>() returns go's own Transform, and
					// enumerating a Transform yields its direct children, so this collects the
					// tapped block's immediate children.
					foreach(Transform findTm in go.GetComponentInChildren<Transform>()){
						FindSleep.Add(findTm);
					}

					// Walks backwards so that RemoveAt-style removal keeps the remaining indices
					// valid. It empties FindSleep while noting whether a stun effect is already
					// attached.
					for(int Search = FindSleep.Count - 1; Search >= 0; Search--){
						if(FindSleep[Search].gameObject.name == "Fx-Helper (SleepPill) Stun(Clone)"){
							RPUIPopupSleepPillDisable.Create();
							SleepState = true;
							FindSleep.Remove(FindSleep[Search]);
						}
						else{
							FindSleep.Remove(FindSleep[Search]);
						}
					}	

					// Fires only on a target of allowed type (Monster, set by OnUseItemSleepState)
					// that is not already stunned.
					if( _FindItemSelect( (int)m_ptSelClick.x, (int)m_ptSelClick.y ) && !SleepState ) {
						m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE, true, false);
						m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE);

						SleepItem = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs_v2/Fx/Fx-Helper (SleepPill)"));
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Booster/Booster (Sleep pill)" );


						// GetComponentsInChildren includes SleepItem itself and all of its
						// descendants. The search keeps the transform named "Sprite (SleepPill)
						// Bullet".
						foreach(Transform findTm in SleepItem.GetComponentsInChildren<Transform>())
						{
							FindSleep.Add(findTm);
						}

						for(int Search = FindSleep.Count - 1; Search >= 0; Search--){
							if(FindSleep[Search].gameObject.name == "Sprite (SleepPill) Bullet"){
								SleepPillBullet = FindSleep[Search].GetComponent<Transform>();
								FindSleep.Remove(FindSleep[Search]);
							}
							else{
								FindSleep.Remove(FindSleep[Search]);
							}
						}

						SleepPillBullet.localScale = go.transform.localScale;

						sleepTarget = go.transform;

						m_block = GameObject.Find ("Block").GetComponent<Transform>().gameObject;

						SleepItem.transform.parent = m_block.transform;
						SleepItem.transform.localPosition = Vector3.zero;
						SleepItem.transform.localScale = Vector3.one;

						// Moving the bullet's parent to the knight's position makes the shot start
						// from the knight, while sleepTarget records where it should land.
						SleepPillBullet.parent.position = m_currentBlock.blockKnight.tmCache.position;

						SleepItem.GetComponentInChildren<Animator>().gameObject.AddComponent<HelperSleepPill>();

						// Locks further taps until SleepStop clears the flag.
						ItemInUse = true;

						GSingletonMono<WFTrackingManager>.Inst.itmeUseCount[2]++;
						
					} else if(SleepState){
						SleepState = false;
					}else if(!ItemInUse) {
						ItemUseCancel ();
						
					}

					break;
				}
				// Non-Idle taps end here, so they never start a group selection.
				DeleteGuide();
				return;
			}

			m_ptSelClick = m_currentBlock.GetPos2Sel( go.transform.localPosition );
			// A negative row or an empty cell ends the tap without selecting anything.
			if( 0 > m_ptSelClick.y || null == m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ] ) {
				return;
			}

			// Only Normal blocks form groups. SearchSameBlock fills m_listSelBlock with the blocks
			// it finds for that cell and ID.
			if( RPBlock.E_TYPE.Normal == m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ].m_eType ) {
				m_currentBlock.SearchSameBlock( (int)m_ptSelClick.x, (int)m_ptSelClick.y, m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ].m_nID, m_listSelBlock );

				// A group needs at least two blocks. Setting DeleteBlock ends OnIdleState's wait.
				if( 2 <= m_listSelBlock.Count ) {
					m_eState = E_STATE.DeleteBlock;
				}
				else {
					m_listSelBlock.Clear();
				}
			}
		}

		// While the section's log or coin goal is not yet met, CheckLogCoin runs again after each
		// tap that gets this far.
		if( ( 0 < m_currentBlock.mapData.maxLimitLog && m_currentBlock.mapData.completeLog > hashItem[ RPBlock.E_ITEM.Log ] ) ||
		   ( 0 < m_currentBlock.mapData.maxLimitCoin && m_currentBlock.mapData.completeCoin > hashItem[ RPBlock.E_ITEM.Coin ] ) ) {
			blockManager.CheckLogCoin();
		}
	}

	/// <summary>
	/// Removes the blocks for a hammer or sword use at m_ptSelClick, then yields once. It must run
	/// while m_listItemSelect still holds the item's types, because _FindItemSelect checks against
	/// it.
	/// </summary>
	public IEnumerator GoDestroyBlock( E_STATE ItemType)
	{
		if(ItemType == E_STATE.UseItemHammer)
		{
			if( _FindItemSelect( (int)m_ptSelClick.x, (int)m_ptSelClick.y ) ) {
				HammerProc = true;
				GSingletonMono<GPoolManager>.Inst.Delete( m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ].gameObject );
				m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ] = null;
			}
		}
		else if(ItemType == E_STATE.UseItemSword)	{
			// The sword covers the tapped column and both side columns in the same row, each only
			// if its type is allowed. Tapping column 0 tests -1, which _FindItemSelect rejects,
			// then 0 and 1.
			for(int i = (int)m_ptSelClick.x - 1; i <= ((int)m_ptSelClick.x + 1); i++){
				if( _FindItemSelect( i, (int)m_ptSelClick.y ) ) {
					SwordProc = true;
					GSingletonMono<GPoolManager>.Inst.Delete( m_currentBlock.blocks[ i, (int)m_ptSelClick.y ].gameObject );
					m_currentBlock.blocks[ i, (int)m_ptSelClick.y ] = null;
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Polls the summon effect's animator each frame until "isSummonShowed" is set, then adds one
	/// summon at the tapped cell.
	/// </summary>
	private IEnumerator ShowItemSummon()
	{
		Animator fxAni = this.SummonsEffect.GetComponentInChildren<Animator>();
		while(!fxAni.GetBool("isSummonShowed"))
		{
			yield return null;	
		}
		m_currentBlock.AddSummon( 1 ,(int)m_ptSelClick.x, (int)m_ptSelClick.y );
		GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Fellow Show" );
	}
	
	/// <summary>
	/// Refunds one unit of the item that matches the current item state, saves it, shows the cancel
	/// popup, returns to Idle and restores the highlight colours.
	/// </summary>
	public void ItemUseCancel()
	{
		RPUIPopupItemCancle.Create();
		RPCSVItem.E_ITEM eItem = RPCSVItem.E_ITEM.Total;
		DeleteGuide ();

		switch (m_eState) {
		case E_STATE.UseItemHammer:
			eItem = RPCSVItem.E_ITEM.Hammer;
			break;
		case E_STATE.UseItemSummon:
			eItem = RPCSVItem.E_ITEM.Summon;
			break;
		case E_STATE.UseItemSleep:
			eItem = RPCSVItem.E_ITEM.Sleep;
			break;
		case E_STATE.UseItemSword:
			eItem = RPCSVItem.E_ITEM.Sword;
			break;
		default :
			break;
		}

		GSingletonMono<RPUserManager>.Inst.UpdateItem( eItem, 1, true );
		GSingletonMono<RPPlayerPrefs>.Inst.SaveItem( eItem );
		
		// Setting Idle ends the item state's wait loop, and that loop then chains into
		// OnIdleState.
		m_eState = E_STATE.Idle;
		m_currentBlock.SetColor(m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE, false, false);
		m_currentBlock.SetColorTile(RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE);
	}

	/// <summary>
	/// Acts only in WaitSelectMove. The static move flags choose the mover: wizard, then second
	/// princess, else knight. A path is generated from the mover's cell to the tapped cell, and
	/// MovePlayer ends OnWaitSelectMoveState's wait.
	/// </summary>
	public void OnClickMove( GameObject go ) {
		DeleteGuide();
		if( E_STATE.WaitSelectMove != m_eState ) {
			return;
		}
		
		RPBlock MoveBlock = null;

		if( RPBlockManager.WizardMove ) {
			MoveBlock = m_currentBlock.blockWizard;
		} else if(RPBlockManager.PrincessMove) {
			MoveBlock = m_currentBlock.blockPrincess2; 
		} else {
			MoveBlock = m_currentBlock.blockKnight;
		}
		
		m_ptSelMove = m_currentBlock.GetPos2Sel( go.transform.localPosition );
		
		Vector2 ptStart = m_currentBlock.GetPos2Sel( MoveBlock.tmCache.localPosition);
		aStar.GeneratePath( (int)ptStart.x, (int)ptStart.y, (int)m_ptSelMove.x, (int)m_ptSelMove.y );
		
		// A wizard move arms the wizard attack only while charges remain, and a knight move arms
		// the summon attack. A princess move arms neither.
		if( MoveBlock == m_currentBlock.blockWizard && 0 < m_nwizardCount ) {
			m_IsEnableWizardAttack = true;
		} else if (MoveBlock == m_currentBlock.blockKnight ) {
			m_IsEnableSummonAttack = true;
		}
		
		m_eState = E_STATE.MovePlayer;
	}

	/// <summary>
	/// Walkability test for the path finder: the cell must be inside the section's grid and have a
	/// footstep object that is active. Only cells lit after a deletion qualify.
	/// </summary>
	public bool IsMoving( int nX, int nY ) {
		if( 0 > nX || m_currentBlock.mapData.m_ptBlockCount.x <= nX || 0 > nY || m_currentBlock.mapData.m_ptBlockCount.y <= nY || null == m_currentBlock.goFootStep[ nX, nY ] ) {
			return false;
		}
		return m_currentBlock.goFootStep[ nX, nY ].activeSelf;
	}

	/// <summary>
	/// Marks that a move will be charged for this turn, then waits for input to change the state.
	/// </summary>
	private IEnumerator OnIdleState() {
		m_IsDecMove = true;

		while( E_STATE.Idle == m_eState ) {
			yield return null;
		}

		_NextState( "OnIdleState" );
	}

	/// <summary>
	/// Shows the move-select guide, plays a voice line and puts a turn marker on the knight and
	/// another on the partner (the wizard if present, otherwise the second princess).
	/// </summary>
	public void CreateMoveButton()
	{
		GSingletonMono<RPShowGuide>.Inst.MoveSelectOverlap();

		GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootVOICE + "Knight/VOICE knight(fighting)-4");
		
		KnightButton = (GameObject)Instantiate (Resources.Load ("Prefabs_v2/Notification/Notification (Myturn)") );
		Transform tmKnight = KnightButton.GetComponent<Transform>();
		tmKnight.parent = blockManager.blockKnight.tmCache;
		tmKnight.localPosition = Vector3.zero;
		tmKnight.localScale = Vector3.one;
		
		PartnerButton = (GameObject)Instantiate (Resources.Load ("Prefabs_v2/Notification/Notification (Myturn)") );
		Transform tmPartner = PartnerButton.GetComponent<Transform>();
		tmPartner.parent = ( null != blockManager.blockWizard ) ? blockManager.blockWizard.tmCache : blockManager.blockPrincess2.tmCache;
		tmPartner.localPosition = Vector3.zero;
		tmPartner.localScale = Vector3.one;
	}

	public void DeleteGuide() 
	{
		if(null != gameGuide)
		{
			Destroy( gameGuide );
			gameGuide = null;
		}
	}
	
	/// <summary>
	/// Deletes the selected group one block at a time, tallies score and items, then lights
	/// footsteps, shows move choices or spawns summons. Counts captured before the loop let the
	/// gains be shown afterwards. It ends in WaitSelectMove when a move was earned, otherwise in
	/// DropBlock.
	/// </summary>
	private IEnumerator OnDeleteBlockState() {

		int nOldScore = score;
		int nOldCoin = m_hashItem[ RPBlock.E_ITEM.Coin ];
		int nOldLog = m_hashItem[ RPBlock.E_ITEM.Log ];
		// Whether this deletion earns a move is decided before any block is removed. During the
		// bonus deletion it is always false.
		bool IsEnableMove = ((false == m_IsSuccess) ? m_currentBlock.IsEnableMove( m_listSelBlock ) : false );
		bool BookDestroy = false;

		DeleteGuide();

		if (m_BossStage) {
			m_BossAttack = false;
		}

		// BookDestroy records whether any deleted block has ID 2. It later feeds the wizard gauge.
		for (int i = 0; i < m_listSelBlock.Count; i++) {
			if (m_listSelBlock[i].m_nID == 2) {
				if (!BookDestroy) {
					BookDestroy = true;
				}
			}

			// Deletions are staggered by 0.05 seconds after the first block.
			if (i > 0)
			{
				yield return new WaitForSeconds(0.05f);
			}
			
			// The effect prefab name ends with the block ID, so ID 3 loads "Fx-Block-Object3".
			GameObject goFxObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/Fx/Fx-Block-Object" + m_listSelBlock[i].m_nID));
			Transform tmFxObject = goFxObject.transform;
			
			tmFxObject.parent = m_listSelBlock[i].gameObject.transform.parent;
			
			tmFxObject.localPosition = m_listSelBlock[i].gameObject.transform.localPosition;
			tmFxObject.localScale = m_listSelBlock[i].gameObject.transform.localScale;
			
			EffectDepth = goFxObject.GetComponentInChildren<UISprite> ();
			BlockDepth = m_listSelBlock[i].gameObject.GetComponentInChildren<UISprite> ();
			
			// Blocks with ID 10 or less also get one of four land effects; the integer
			// Random.Range(1, 5) excludes 5. Depths are set so the object effect is 2 above the
			// block sprite and the land effect 1 above.
			if (m_listSelBlock [i].m_nID <= 10) {
				EffectDepth.depth = BlockDepth.depth + 2;
				int random = Random.Range( 1, 5);

				GameObject goFxLand = (GameObject)Instantiate (Resources.Load ("Prefabs_v2/Fx/Fx-Block-Land"+random));
				Transform LandEffect = goFxLand.transform;
				LandEffect.parent = m_listSelBlock [i].transform.parent;
				LandEffect.localPosition = m_listSelBlock [i].gameObject.transform.localPosition;
				LandEffect.localScale = m_listSelBlock [i].gameObject.transform.localScale;

				LandDepth = goFxLand.GetComponentInChildren<UISprite>();
				LandDepth.depth = BlockDepth.depth + 1;
			}

			GameObject FxCircle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/Fx/Fx BlockBreak(Circle)"));
			Transform tmFxCircle = FxCircle.transform;
			tmFxCircle.parent = m_listSelBlock[i].gameObject.transform.parent;
			tmFxCircle.localPosition = m_listSelBlock[i].gameObject.transform.localPosition;
			tmFxCircle.localScale = m_listSelBlock[i].gameObject.transform.localScale;

			// A break sound plays for every third block (indices 0, 3, 6), so a five-block group
			// plays two.
			if( i % 3 == 0 ) {
				switch( m_listSelBlock[i].m_nID ) {
				case 1	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block1 ); break;
				case 2	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block2 ); break;
				case 3	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block3 ); break;
				case 4       : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block4 ); break;
				case 5	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block5 ); break;
				case 6	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block6 ); break;
				case 7	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block7 ); break;
				case 8	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block8 ); break;
				case 9	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block9 ); break;
				case 10	     : GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.block10 ); break;
				}
			} 
			
			Vector2 ptSel = m_currentBlock.GetPos2Sel( m_listSelBlock[i].tmCache.localPosition );
			m_ByteCheck.Add( ptSel );
			
			// Log blocks score 40 and coin blocks 50, times the rate, and other items only raise
			// their count. Plain blocks score SCORE_BLOCK[id - 1] times the rate. For example, a
			// coin during the bonus round (rate 20) adds 1000.
			if( RPBlock.E_ITEM.None != m_listSelBlock[i].m_eItem ) {
				m_hashItem[ m_listSelBlock[i].m_eItem ]++;
				
				switch( m_listSelBlock[i].m_eItem ) {
				case RPBlock.E_ITEM.Log :	score += (int)( 40 * m_fScoreRate );	break;
				case RPBlock.E_ITEM.Coin :	score += (int)( 50 * m_fScoreRate );	break;
				}
			}
			else {
				score += (int)( RPConfig.SCORE_BLOCK[ m_listSelBlock[i].id - 1 ] * m_fScoreRate );
			}
			
			// The grid cell is cleared before the object goes back to the pool, so no later lookup
			// reaches a pooled block.
			m_currentBlock.blocks[(int)ptSel.x, (int)ptSel.y] = null;
			
			GSingletonMono<GPoolManager>.Inst.Delete( m_listSelBlock[i].gameObject );
			
			// For a two-block group, the footsteps are lit directly on the removed cells. Larger
			// groups light footsteps after the loop instead.
			if( true == IsEnableMove && null != m_currentBlock.goFootStep[ (int)ptSel.x, (int)ptSel.y ] ) {
				if( m_listSelBlock.Count <= 2)
				{
					m_currentBlock.goFootStep[ (int)ptSel.x, (int)ptSel.y ].SetActive( true );
					m_ByteCheck.Clear();

				}
			}
		}

		// When SecletMove is set, turn markers appear and the coroutine waits below until the flag
		// is cleared.
		if (IsEnableMove && RPBlockManager.SecletMove) {
			CreateMoveButton();
		}

		if (!IsEnableMove && !FootGuideView)
		{
			FootCreateNum++;

			if(FootCreateNum >= 3)
			{
				FootCreateNum = 0;
				GSingletonMono<RPShowGuide>.Inst.ShowCreateFoot();
			}
		}

		while( RPBlockManager.SecletMove ) {
			yield return null;
		}

		// Groups of three or more light footsteps next to the mover. The target is the key point
		// while the key (or torch on campfire maps) is missing, and the arrive point otherwise.
		if(IsEnableMove && m_listSelBlock.Count > 2) {
			FootCreateNum = 0;
			FootGuideView = true;

			Vector2 MovePoint  = Vector2.zero;
			Vector2 PlayerSel  = Vector2.zero;

			GSingletonMono<RPShowGuide>.Inst.ShowFoot();

			if( false == RPBlockManager.WizardMove && false == RPBlockManager.PrincessMove) {
				PlayerSel = m_currentBlock.GetPos2Sel( m_currentBlock.blockKnight.tmCache.localPosition);
			}
			else if(RPBlockManager.WizardMove) {
				PlayerSel = m_currentBlock.GetPos2Sel( m_currentBlock.blockWizard.tmCache.localPosition);
			}
			else if(RPBlockManager.PrincessMove) {
				PlayerSel = m_currentBlock.GetPos2Sel( m_currentBlock.blockPrincess2.tmCache.localPosition);
			}

			if( ( null != m_currentBlock.blockCamp && false == isHaveTorchLight ) || ( null == m_currentBlock.blockCamp && false == isHaveKey ) ) {
				MovePoint = RPBlockManager.KeyPoint;
			}
			else {
				MovePoint = RPBlockManager.ArrivePoint;
			}

			// The order of the SearchFootBlock calls decides the order of candidates in
			// m_FootCheck: the side facing the target is tried first. For example, mover (2,5) and
			// target (2,1) share a column with a smaller target y, so (2,4), (3,5), (2,6), (1,5)
			// are offered, and then the x-based block below adds its four calls.
			if( (int)MovePoint.x == (int)PlayerSel.x ) {
				if(MovePoint.y > PlayerSel.y) {
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y + 1 , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1, (int)PlayerSel.y     , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y - 1 , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1, (int)PlayerSel.y     , m_FootCheck );
				}
				else {
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y - 1	, m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1, (int)PlayerSel.y     	, m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y + 1	, m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1, (int)PlayerSel.y     	, m_FootCheck );
				}
			} else if((int)MovePoint.y == (int)PlayerSel.y) {
				if(MovePoint.x > PlayerSel.x) {
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1, (int)PlayerSel.y     , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y + 1 , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1, (int)PlayerSel.y     , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y - 1 , m_FootCheck );
				}
				else {
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1 , (int)PlayerSel.y    , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x     , (int)PlayerSel.y - 1, m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1 , (int)PlayerSel.y    , m_FootCheck );
					m_currentBlock.SearchFootBlock( (int)PlayerSel.x     , (int)PlayerSel.y + 1, m_FootCheck );
				}
			}

			if(MovePoint.x > PlayerSel.x) {
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1, (int)PlayerSel.y    , m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y + 1, m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1, (int)PlayerSel.y    , m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y - 1, m_FootCheck );
			}
			else {
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x - 1, (int)PlayerSel.y    , m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y + 1, m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x + 1, (int)PlayerSel.y    , m_FootCheck );
				m_currentBlock.SearchFootBlock( (int)PlayerSel.x    , (int)PlayerSel.y - 1, m_FootCheck );
			}

			// Example: with PlayerFootCount 4, a six-block group lights 4 tiles and a three-block
			// group lights 3. m_FootCheck must hold at least that many entries.
			if(m_listSelBlock.Count >= GSingletonMono<RPUserManager>.Inst.PlayerFootCount)
			{
				FootCount = GSingletonMono<RPUserManager>.Inst.PlayerFootCount;
			}
			else 
			{
				FootCount = m_listSelBlock.Count;
			}

			for(int i = 0 ; i < FootCount; i++ ) {
				yield return new WaitForSeconds(0.05f);

				m_currentBlock.goFootStep[(int)m_FootCheck[i].x, (int)m_FootCheck[i].y ].SetActive( true );
				GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/FootStep" );
			}
		}

		m_ByteCheck.Clear();
		m_FootCheck.Clear();

		// A deletion of four or more blocks that earns no move spawns summons, if a charge is
		// left, the section has summons and the stage is not cleared. AddSummon gets count - 3, so
		// 4 blocks give 1 and 6 give 3.
		if (!IsEnableMove && 4 <= m_listSelBlock.Count && 1 <= m_nSummonCount && blockManager.isSummon && false == isSuccess ) {
			blockManager.ShowSummonShowFx((int)m_ptSelClick.x, (int)m_ptSelClick.y);

			Animator fxAni = this.SummonsEffect.GetComponentInChildren<Animator>();
			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Fellow Show" );
			while(!fxAni.GetBool("isSummonShowed"))
			{
				yield return null;
			}
			blockManager.AddSummon( m_listSelBlock.Count - 3, (int)m_ptSelClick.x, (int)m_ptSelClick.y );
			
			
			m_nSummonCount--;
			m_IsEnableSummonAttack = false;
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Summon, 1, 0 );
			
			GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Summon, 1, 0);
		}
		
		m_listSelBlock.Clear();
		
		int nNowScore = score;
		int nNowCoin = m_hashItem[ RPBlock.E_ITEM.Coin ];
		int nNowLog = m_hashItem[ RPBlock.E_ITEM.Log ];
		
		// Shows how much was gained, using before and after snapshots. The int overload of
		// _NotifyScore handles items, the float overload the gauges.
		if( nOldCoin != nNowCoin ) {
			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Collect (Coin)-1" );
			_NotifyScore( RPUIGuideIcon.E_TYPE.Coin, nNowCoin - nOldCoin );
		}
		
		if( nOldLog != nNowLog ) {
			GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Collect (Log)-1" );
			_NotifyScore( RPUIGuideIcon.E_TYPE.Log, nNowLog - nOldLog );
		}
		
		if( nOldScore != nNowScore ) {
			// The summon gauge gains a tenth of the score gain; a gain of 120 adds 12.0, shown as
			// "+12.00".
			float fAdd = ( nNowScore - nOldScore ) * 0.1f;
			m_fSummonScore += fAdd;
			_NotifyScore( RPUIGuideIcon.E_TYPE.Summon, fAdd );
		}
		
		// On wizard maps, a deletion that included an ID-2 block also adds the same tenth to the
		// wizard gauge and shows the wizard attack guide.
		if( nOldScore != nNowScore && BookDestroy && true == RPBlockManager.WizardMap ) {
			GSingletonMono<RPShowGuide>.Inst.WizardAttackGuide();
			float fAdd = ( nNowScore - nOldScore ) * 0.1f;
			m_fwizardScore += fAdd;
			BookDestroy = false;
			_NotifyScore( RPUIGuideIcon.E_TYPE.Wizard, fAdd );
		}

		if( true == IsEnableMove ) {
			m_eState = E_STATE.WaitSelectMove;
		}
		else {
			m_eState = E_STATE.DropBlock;
		}
		
		_NextState( "OnDeleteBlockState" );
	}

	/// <summary>
	/// Waits for OnClickMove to change the state, then chains to that state's handler.
	/// </summary>
	private IEnumerator OnWaitSelectMoveState() {
		while( E_STATE.WaitSelectMove == m_eState ) {
			yield return null;
		}

		_NextState( "OnWaitSelectMoveState" );
	}

	/// <summary>
	/// Walks the chosen character along the stored A* path one cell at a time. The one-shot move
	/// flags are consumed here, and a princess move sets PrincessDamage so OnCheckBlockState runs
	/// her attack. It ends in DropBlock.
	/// </summary>
	private IEnumerator OnMovePlayerState() {
		RPBlock MovePlayerBlock = null;	
		if(RPBlockManager.WizardMove)	{
			GSingletonMono<RPShowGuide>.Inst.WizardAttackGuide();
			MovePlayerBlock = m_currentBlock.blockWizard;
			RPBlockManager.WizardMove = false;
		}else if(RPBlockManager.PrincessMove) {
			MovePlayerBlock = m_currentBlock.blockPrincess2;
			RPBlockManager.PrincessDamage = true;
			RPBlockManager.PrincessMove = false;
		}else {
			MovePlayerBlock = m_currentBlock.blockKnight;
		}

		// Hides every footstep before walking. This also removes the walkable cells for the next
		// GeneratePath.
		for( int i = 0; i < m_currentBlock.mapData.m_ptBlockCount.y; i++ ) {
			for( int j = 0; j < m_currentBlock.mapData.m_ptBlockCount.x; j++ ) {
				if( null != m_currentBlock.goFootStep[ j, i ]) {
					m_currentBlock.goFootStep[ j, i ].SetActive( false );
				}
			}
		}
		yield return null;
		
		// Cells come off the stack in walking order, and the last one popped is the destination.
		// If the stack is empty, ptPos stays at the start cell and the mover is put back there.
		Stack<Vector2> stackPos = aStar.GetPath();
		Vector2 ptPos = m_currentBlock.GetPos2Sel (MovePlayerBlock.tmCache.localPosition);
		
		// Clears the start cell so the mover is not in two cells while walking.
		m_currentBlock.blocks[ (int)ptPos.x, (int)ptPos.y ] = null;
		
		if( MovePlayerBlock == m_currentBlock.blockWizard ) {
			MovePlayerBlock.eState = RPBlock.E_STATE.WizardWalk;
		} else if( MovePlayerBlock == m_currentBlock.blockPrincess2 ) {
			MovePlayerBlock.eState = RPBlock.E_STATE.PrincessWalk;
		} else {
			MovePlayerBlock.eState = RPBlock.E_STATE.KnightWalk;
		}

		int walkCount = 0;
		while( stackPos.Count > 0 ) {
			++walkCount;
			
			ptPos = stackPos.Pop();
			
			// Facing follows the x direction of each step. A purely vertical step keeps the
			// current facing.
			if (MovePlayerBlock.ptSel.x > ptPos.x) {
				MovePlayerBlock.m_uiSpriteWalk.flip = UIBasicSprite.Flip.Horizontally;
			} else if (MovePlayerBlock.ptSel.x < ptPos.x) {
				MovePlayerBlock.m_uiSpriteWalk.flip = UIBasicSprite.Flip.Nothing;
			}
			
			MovePlayerBlock.vTarget = m_currentBlock.GetSel2Pos( (int)ptPos.x, (int)ptPos.y );
			
			switch( MovePlayerBlock.eState ) {
				case RPBlock.E_STATE.KnightWalk:
					// The walk sound plays on odd steps only (the 1st, 3rd, 5th).
					if( walkCount % 2 != 0 ) {
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Move_Knight");
					}
					break;
				case RPBlock.E_STATE.WizardWalk:
					if( walkCount % 2 != 0 ) {
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Move_Wizard");
					}
					break;
				case RPBlock.E_STATE.PrincessWalk:
					if( walkCount % 2 != 0 ) {
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Move_Princess");
					}
					break;
			}
			
			
			while( true == MovePlayerBlock.isMoving ) {
				yield return new WaitForEndOfFrame();
			}
		}
		
		m_currentBlock.blocks[ (int)ptPos.x, (int)ptPos.y ] = MovePlayerBlock;
		
		if( MovePlayerBlock == m_currentBlock.blockWizard ) {
			MovePlayerBlock.eState = RPBlock.E_STATE.WizardIdle;
		} else if( MovePlayerBlock == m_currentBlock.blockPrincess2 ) {
			MovePlayerBlock.eState = RPBlock.E_STATE.PrincessIdle;
		} else {
			MovePlayerBlock.eState = RPBlock.E_STATE.KnightIdle;
		}
		
		// Copies the final walking facing to the idle sprite so the character keeps facing the
		// direction it arrived from.
		MovePlayerBlock.m_uiSprite.flip = MovePlayerBlock.m_uiSpriteWalk.flip;
		
		m_eState = E_STATE.DropBlock;
		
		_NextState( "OnMovePlayerState" );
	}
	
	/// <summary>
	/// Spawns a hit effect at a grid cell, for Monster targets only. Other types produce nothing.
	/// </summary>
	private void ShowDamageFx( RPBlock dTarget, Vector2 mtSel ) {
		string sResourcePath = string.Empty;
		if( RPBlock.E_TYPE.Monster == dTarget.m_eType ) {
			sResourcePath = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
		}
		
		if( false == string.IsNullOrEmpty( sResourcePath ) ) {
			GameObject goFx = (GameObject)GameObject.Instantiate( Resources.Load( sResourcePath ) );
			Transform tmFx = goFx.transform;
			
			tmFx.parent = dTarget.transform.parent;
			tmFx.localPosition = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetSel2Pos( (int)mtSel.x, (int)mtSel.y );
			
			tmFx.localScale = Vector3.one * GSingletonMono<RPStageManager>.Inst.m_currentBlock.scaleRate;
		}
	}
	
	/// <summary>
	/// Resolves everything that reacts to the board, in a fixed order: knight attack, key or torch
	/// pickup, summon expiry, summon and wizard attacks, boss turn, princess damage, monster turn,
	/// bridge and door. If anything acted it goes to DropBlock, which returns here, so the loop
	/// repeats until a pass changes nothing. A quiet pass checks for overmatch and reshuffles
	/// before reaching Arrive.
	/// </summary>
	private IEnumerator OnCheckBlockState() {
		Vector2 ptSel = m_currentBlock.GetPos2Sel (m_currentBlock.blockKnight.tmCache.localPosition);
		
		Vector2 patSel = Vector2.zero;
		
		RPBlock block = null;
		bool IsProcess = false;
		bool IsWaitNotify = false;
		
		bool IsNotChange = false;
		
		int nObstacleID = -1;
		
		// Only the knight's left and right neighbours are checked, and the left one wins when both
		// hold. CheckDestroyBlock returns a positive ID for something to attack. The KnightAttack
		// statics carry the target cell, and the coroutine waits until g_IsPlay is cleared.
		if (0 < m_currentBlock.CheckDestroyBlock( (int)ptSel.x - 1, (int)ptSel.y ) || 0 < m_currentBlock.CheckDestroyBlock( (int)ptSel.x + 1, (int)ptSel.y )) {
			
			if( 0 < m_currentBlock.CheckDestroyBlock( (int)ptSel.x - 1, (int)ptSel.y ) ) {
				nObstacleID = m_currentBlock.CheckDestroyBlock( (int)ptSel.x - 1, (int)ptSel.y );
				m_currentBlock.blockKnight.m_uiSpriteAttack.flip = UIBasicSprite.Flip.Horizontally;
				m_currentBlock.blockKnight.m_uiSprite.flip = UIBasicSprite.Flip.Horizontally;
				KnightAttack.g_ptSel.x = ptSel.x - 1;
			} else {
				nObstacleID = m_currentBlock.CheckDestroyBlock( (int)ptSel.x + 1, (int)ptSel.y );
				m_currentBlock.blockKnight.m_uiSpriteAttack.flip = UIBasicSprite.Flip.Nothing;
				m_currentBlock.blockKnight.m_uiSprite.flip = UIBasicSprite.Flip.Nothing;
				KnightAttack.g_ptSel.x = ptSel.x + 1;
			}
			m_currentBlock.blockKnight.eState = RPBlock.E_STATE.KnightAttack;
			KnightAttack.g_IsPlay = true;
			KnightAttack.g_ptSel.y = ptSel.y;

			// Quests and missions are credited for each in-bounds, non-empty side neighbour, as a
			// monster or an obstacle according to its type.
			if (0 <= (int)ptSel.x - 1 && null != m_currentBlock.blocks[(int)ptSel.x - 1, (int)ptSel.y]) {
				
				if (m_currentBlock.blocks [(int)ptSel.x - 1, (int)ptSel.y].m_eType == RPBlock.E_TYPE.Monster) {
					
					GSingleton<RPQuestManager>.Inst.Update (RPCSVQuest.E_TYPE.Monster, 1, nObstacleID);
					
					GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Monster, 1, nObstacleID);
					
				} else {
					
					GSingleton<RPQuestManager>.Inst.Update (RPCSVQuest.E_TYPE.Obstacle, 1, nObstacleID);
					
					GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Obstacle, 1, nObstacleID);
					
				}
				
			}
			
			if ((int)ptSel.x + 1 < m_currentBlock.mapData.m_ptBlockCount.x && null != m_currentBlock.blocks [(int)ptSel.x + 1, (int)ptSel.y]) {
				
				if (m_currentBlock.blocks [(int)ptSel.x + 1, (int)ptSel.y].m_eType == RPBlock.E_TYPE.Monster) {
					
					GSingleton<RPQuestManager>.Inst.Update (RPCSVQuest.E_TYPE.Monster, 1, nObstacleID);
					
					GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Monster, 1, nObstacleID);
					
				} else {
					
					GSingleton<RPQuestManager>.Inst.Update (RPCSVQuest.E_TYPE.Obstacle, 1, nObstacleID);
					
					GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Obstacle, 1, nObstacleID);
					
				}
				
			}
			
			
			while (KnightAttack.g_IsPlay) {
				yield return null;
			}
			
			IsProcess = true;
		}
		
		
		// Checks the knight's four orthogonal neighbours: side columns at the knight's row, and
		// the middle column one row up and one row down. For a knight at (3,4) the checked cells
		// are (2,4), (3,3), (3,5) and (4,4).
		for (int i = (int)ptSel.x - 1; i <= ((int)ptSel.x + 1); i++) {
			
			int j = (int)ptSel.y;
			
			if (Mathf.Approximately (i, ptSel.x) == false) {
				
				if (m_currentBlock.CheckKeyBlock (i, j)) {
					
					// On campfire maps the pickup counts as the torch, elsewhere as the key.
					// Either way it scores 500 times the rate and marks a notification to wait for
					// before building a bridge.
					if(m_currentBlock.blockCamp != null)	{
						isHaveTorchLight = true;
						notify = E_NOTIFY.TorchLight;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.sure );  
						
						GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.TorchLight, 1, m_nMapID);
						GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.TorchLight, 1, 0);	
					} else {
						isHaveKey = true;
						notify = E_NOTIFY.Key;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.sure );  
						
						GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Key, 1, m_nMapID);
						
						GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Key, 1, 0);	
					}
					block = m_currentBlock.blocks[i, j];
					
					score += (int)(500 * m_fScoreRate);
					
					m_currentBlock.blocks[i, j] = null;
					GSingletonMono<GPoolManager>.Inst.Delete( block.gameObject );
					
					IsProcess = true;
					IsWaitNotify = true;
				}
			} else {
				
				j = (int)ptSel.y - 1;
				for (; j <= ((int)ptSel.y + 1); j++ ) {
					if (Mathf.Approximately (j, ptSel.y) == false && m_currentBlock.CheckKeyBlock (i, j)) {
						
						if(m_currentBlock.blockCamp != null)	{
							isHaveTorchLight = true;
							notify = E_NOTIFY.TorchLight;
							
							GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.sure );  
							
							GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.TorchLight, 1, m_nMapID);
							GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.TorchLight, 1, 0);	
						} else {
							isHaveKey = true;
							notify = E_NOTIFY.Key;
							
							GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.sure );  
							
							GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Key, 1, m_nMapID);
							
							GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Key, 1, 0);	
						}

						block = m_currentBlock.blocks[i, j];
						
						score += (int)(500 * m_fScoreRate);
						
						m_currentBlock.blocks[i, j] = null;
						GSingletonMono<GPoolManager>.Inst.Delete( block.gameObject );
						
						IsProcess = true;
						IsWaitNotify = true;
					}
				}
			}
		}
		
		// When a partner stands next to a key block, only a guide is shown; pickups are the
		// knight's alone.
		if (null != m_currentBlock.blockPrincess2 || null != m_currentBlock.blockWizard) {
			if (null != m_currentBlock.blockWizard) {
				patSel = m_currentBlock.GetPos2Sel(m_currentBlock.blockWizard.tmCache.localPosition);
			} else if (null != m_currentBlock.blockPrincess2){
				patSel = m_currentBlock.GetPos2Sel(m_currentBlock.blockPrincess2.tmCache.localPosition);
			}
			
			for (int i = (int)patSel.x - 1; i <= ((int)patSel.x + 1); i++) {
				
				int j = (int)patSel.y;
				
				if (Mathf.Approximately (i, patSel.x) == false) {
					
					if (m_currentBlock.CheckKeyBlock (i, j)) {
						GSingletonMono<RPShowGuide>.Inst.KeyBelongToKnight();
					}
				} else {
					
					j = (int)patSel.y - 1;
					for (; j <= ((int)patSel.y + 1); j++ ) {
						if (Mathf.Approximately (j, patSel.y) == false && m_currentBlock.CheckKeyBlock (i, j)) {
							
							GSingletonMono<RPShowGuide>.Inst.KeyBelongToKnight();
						}
					}
				}
			}
			
		}
		
		
		// A summon that CheckSummonAttackCount reports as spent plays its disappear animation.
		// Once "IsLifeEnd" is set, it is removed from the grid and the pool.
		RPBlock blockZeroAttackSummon = m_currentBlock.CheckSummonAttackCount();
		if(null != blockZeroAttackSummon ) {
			blockZeroAttackSummon.m_animator.SetTrigger("Fellow Disappear");
			GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.fellowGone);
			
			while(!blockZeroAttackSummon.m_animator.GetBool("IsLifeEnd")) {
				yield return null;
			}
			
			Vector2 deletingSummon = blockZeroAttackSummon.ptSel;
			m_currentBlock.blocks[(int)deletingSummon.x,(int)deletingSummon.y] = null;
			
			GSingletonMono<GPoolManager>.Inst.Delete( blockZeroAttackSummon.gameObject );
			m_eState = E_STATE.CheckBlock;
			IsProcess = true;
		}
		
		
		RPBlock blockSummon = m_currentBlock.FindSummon();
		if( true == m_IsEnableSummonAttack && ( null != blockSummon ) ) {
			// The attack count drops whenever an armed summon exists, even if no monster is found
			// afterwards.
			blockSummon.attackCount--;
			
			blockMonster = m_currentBlock.FindMonster();
			if(null != blockMonster) {
				Vector2 mtSel = blockMonster.ptSel;
				ptSel = m_currentBlock.GetPos2Sel( blockSummon.transform.localPosition );
				// Flips the summon horizontally through the sign of its x scale so it faces the
				// monster.
				if (mtSel.x < ptSel.x) {
					Vector3 vScale = blockSummon.gameObject.transform.localScale;
					vScale.x = -1 * Mathf.Abs (vScale.x);
					blockSummon.gameObject.transform.localScale = vScale;
				} else {
					Vector3 vScale = blockSummon.gameObject.transform.localScale;
					vScale.x = 1 * Mathf.Abs (vScale.x);
					blockSummon.gameObject.transform.localScale = vScale;
				}
				
				blockSummon.m_animator.SetTrigger("Fellow Attack");
				
				// Waits for the animation to signal the shot, then spawns a bullet aimed at the
				// monster. After the bullet arrives, the monster's hit animation is chosen by
				// which side the summon stands on.
				while(!blockSummon.m_animator.GetBool( "IsShootBullet") ) {
					yield return null;
				}
				
				if(blockSummon.m_animator.GetBool( "IsShootBullet")) {
					GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/Fx/Fx_Fellow Attack"));
					Transform tm = go.transform;
					RPFellowAttack attack = go.GetComponent<RPFellowAttack>();
					attack.TARGET = blockMonster;
					
					tm.parent = blockSummon.m_goAttackPos.transform;
					tm.localPosition = Vector3.zero;
					tm.localScale = Vector3.one;
					
					GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Fellow Bullet" );
					
					while( false == attack.isEndMoving ) {
						yield return null;
					}
					
					if( true == attack.isEndMoving ) {
						if( blockSummon.ptSel.x > blockMonster.ptSel.x ) {
							blockMonster.m_animator.SetTrigger("DamageR");
							ShowDamageFx( blockMonster, blockMonster.ptSel );
						}
						else {
							blockMonster.m_animator.SetTrigger("DamageL");
							ShowDamageFx( blockMonster, blockMonster.ptSel );
						}
					}
					blockSummon.m_animator.SetBool( "IsShootBullet", false );
					
					GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Monster, 1, blockMonster.m_nID);
					
					GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Monster, 1, blockMonster.m_nID);
					
					while( m_IsEnableSummonAttack ) {
						yield return null;
					}
					
					IsProcess = true;
				}
			}
		}
		else {
			m_IsEnableSummonAttack = false;
		}
		
		if( true == m_IsEnableWizardAttack && null != m_currentBlock.blockWizard ) {
			RPBlock blockWizardTarget = m_currentBlock.FindMonster();
			if( null != blockWizardTarget ) {
				m_nwizardCount--;
				
				yield return new WaitForSeconds(0.1f);
				
				m_currentBlock.blockWizard.eState = RPBlock.E_STATE.WizardAttack;
				
				IsProcess = true;
			}
			else {
				m_IsEnableWizardAttack = false;
			}
			
			while( true == m_IsEnableWizardAttack ) {
				yield return null;
			}
		}
		
		// The boss acts once per round, when this is a boss stage and no boss is cleared. A
		// pending BossTurnDelay skips one turn and is cleared here instead.
		if( true == m_BossStage && false == m_BossAttack && false == BossStatusManager.BossTurnDelay && false == m_BossClear && false == m_MBossClear ) {      
			IsProcess = true;   
			m_BossAttack = true;
			m_BossStatus = blockManager.blockBoss.GetComponentInChildren<BossStatusManager>();
			StartCoroutine(m_BossStatus.BehaviorPattern());
			while(m_BossState) {
				yield return null;
			} 
		}
		else if( true == BossStatusManager.BossTurnDelay) {
			BossStatusManager.BossTurnDelay = false;
		}

		// After a princess move, PrincessAttack runs from her cell. If it reports nothing, the
		// flag is dropped; otherwise the coroutine waits for it to be cleared.
		if( RPBlockManager.PrincessDamage ) {
			Vector2 PrincessSel = m_currentBlock.GetPos2Sel( m_currentBlock.blockPrincess2.tmCache.localPosition);
			if(blockManager.PrincessAttack((int)PrincessSel.x,(int)PrincessSel.y))	{
				yield return null;	
			}
			else {
				RPBlockManager.PrincessDamage = false;
			}
			
			while( RPBlockManager.PrincessDamage ) {
				yield return null;
			}
		}

		// A positive MonsterID means monsters act this pass. The coroutine waits for their attack
		// and movement to finish.
		int nMonsterID = m_currentBlock.MonsterID();
		if( 0 < nMonsterID ) {
			IsProcess = true;

			while (true == m_currentBlock.isMonsterAttack) {
				yield return null;
			}
			
			while( true == m_currentBlock.isMoving ) {
				yield return null;
			}
		}

		// A bridge is built once the section's log goal is met, after any key notification has
		// disappeared. Until then, reaching this point shows the log notification.
		if( false == m_currentBlock.isBridge && null != m_currentBlock.IsMakeBridge() ) {
			if( m_currentBlock.mapData.completeLog <= hashItem[ RPBlock.E_ITEM.Log ] ) {
				if( true == IsWaitNotify ) {
					while( null != m_disappear.goUI ) {
						yield return null;
					}
				}

				m_currentBlock.MakeBridge();
				
				GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Bridge, 1, m_nMapID );
				
				GSingleton<RPMissionManager>.Inst.Update (RPCSVQuest.E_TYPE.Bridge, 1, 0);
				
				IsProcess = true;
			}
			else {
				notify = E_NOTIFY.Log;
			}
		}
		
		// A door keeper is removed when IsDestroyDoorKeeper allows it. Otherwise enough coins open
		// the door after the pass notification vanishes, and too few coins show the coin
		// notification.
		if( null != m_currentBlock.IsDoorKeeper() ) {
			if( true == m_currentBlock.IsDestroyDoorKeeper() ) {
				m_currentBlock.DestroyDoorKeeper();
				
				GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.DoorKeeper, 1, m_nMapID );
				
				GSingleton<RPMissionManager>.Inst.Update(RPCSVQuest.E_TYPE.DoorKeeper, 1, 0);
				
				IsProcess = true;
			}
			else if( m_currentBlock.mapData.completeCoin <= hashItem[ RPBlock.E_ITEM.Coin ] ) {
				notify = E_NOTIFY.DoorPass;
				GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.doorOK); 
				IsWaitNotify = true;
				
				while( null != m_disappear.goUI ) {
					yield return null;
				}
				
				m_currentBlock.DestroyDoor();
				IsProcess = true;
			}
			else {
				notify = E_NOTIFY.Coin;
			}
		}
		
		if( IsProcess ) {
			m_eState = E_STATE.DropBlock;
		}
		else {
			// Reached only when nothing acted this pass.
			m_currentBlock.SearchOverMatch( m_listOverMatch );
			
			if( 0 < m_listOverMatch.Count ) {
				m_eState = E_STATE.OverMatch;
			}
			else {
				// Reshuffle rule: if every normal block is listed, a full-refresh banner is shown;
				// more than 5 gives a partial-refresh notice on the knight. In both cases the
				// listed blocks change and the board is checked again. With 1 to 5 listed, nothing
				// changes and play goes to Arrive.
				List<RPBlock> listBlock = m_currentBlock.SearchReSort( (int)m_ptSelClick.x, (int)m_ptSelClick.y);
				
				if( 0 < listBlock.Count ) {
					if( m_currentBlock.GetNormalBlockCount() == listBlock.Count ) {
						notify = E_NOTIFY.AllBlockRefresh;
						
						while( null != m_disappear.goUI ) {
							yield return null;
						}
					}
					else if( 5 < listBlock.Count ) {
						m_currentBlock.blockKnight.notify = RPBlock.E_NOTIFY.PartRefresh;
						
						while( null != m_currentBlock.blockKnight.disappear ) {
							yield return null;
						}
					}
					else {
						IsNotChange = true;
					}
					
					if(false == IsNotChange) {
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Block Change" );
						for( int i = 0, nMax = listBlock.Count; i < nMax; i++ ) {
							Vector2 ptBlock = listBlock[i].ptSel;
							m_currentBlock.ChangeBlock( (int)ptBlock.x, (int)ptBlock.y );
						}
						
						listBlock.Clear();
						m_eState = E_STATE.CheckBlock;
					}
					else {
						m_eState = E_STATE.Arrive;
					}
				}
				else {
					m_eState = E_STATE.Arrive;
				}
			}
		}

		_NextState( "OnCheckBlockState" );
	}
	
	/// <summary>
	/// Lets blocks fall: it runs SlotCheck each frame until SlotIsEndMoveing reports done, then
	/// switches to CheckBlock. After the bonus deletion it shows the results instead; otherwise it
	/// charges the turn's move and chains on.
	/// </summary>
	private IEnumerator OnDropBlockState() {
		m_currentBlock.SlotInit();

		while( E_STATE.DropBlock == m_eState ) {
			m_currentBlock.SlotCheck();

			if( true == m_currentBlock.SlotIsEndMoveing() ) {
				m_eState = E_STATE.CheckBlock;
			}
			yield return null;
		}

		if( true == m_IsSuccess ) {
			yield return new WaitForSeconds(1.0f);
			int nStarCount = 3;
			// Stars start at 3 and the loop walks the thresholds from the last down. Each
			// threshold not below nRate removes a star, and the first one below nRate stops the
			// loop. Example: thresholds {30, 60, 90} and a score of 700 of 1000 give nRate 70; 90
			// removes a star, 60 < 70 stops, so 2 stars. nRate is an integer percentage, and
			// maxScore 0 is treated as 1.
			int nRate = score * 100 / Mathf.Max( 1, m_currentBlock.mapData.maxScore );

			for( int i = m_currentBlock.mapData.score.Length - 1; 0 <= i; i-- ) {
				if( m_currentBlock.mapData.score[i].value < nRate ) {
					break;
				}

				nStarCount--;
			}

			// Returns the heart spent in Load.
			GSingletonMono<RPUserManager>.Inst.heart++;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
			
			if(GSingletonMono<RPUserManager>.Inst.isLvCountReset) {
				GSingletonMono<RPUserManager>.Inst.dayClearLvCount++;
				GSingletonMono<RPPlayerPrefs>.Inst.SaveDailyLvCleartCount();
			}
			
			GameObject pFx = GameObject.Find( "Particle (Checkpoint)" );

			if( null != pFx )
			{
				pFx.GetComponent<RPCheckPointFxHide>().HideFx();
			}

			GSingletonMono<RPUserManager>.Inst.SetScore( m_nStageID, m_IsReward, score );
			
			GSingletonMono<RPPlayerPrefs>.Inst.SaveScore();
			
			if( GSingletonMono<GFaceBookManager>.Inst.connected ) {
				GSingletonMono<RPUserManager>.Inst.SendScore( m_nStageID, m_IsReward, score );
			}

			{
				m_block = GameObject.Find ("Block").GetComponent<Transform>().gameObject;

				// Removes leftover stun effects from the board before the results appear.
				foreach(Transform findSleepFx in m_block.GetComponentsInChildren<Transform>()){
					if(findSleepFx.gameObject.name == "Fx-Helper (SleepPill) Stun(Clone)")
					{
						Destroy(findSleepFx.gameObject);
					}
				}
			}

			// AdsCallback ignores the result, so the level-clear popup is shown right after the ad
			// request.
			GSingletonMono<GAdmobManager>.Inst.ShowInterstitial( AdsCallback );
			
			RPUILevelClear.Show( m_currentBlock.mapData.m_IsPrincess, nStarCount, score, m_nStageID, m_IsReward, m_currentBlock.mapData.m_IsRescuer, m_BossClear, LastPrincess );
		}
		else {
			// Charges at most one move per turn. After a MovePlayer turn the flag is already
			// false, so only the first drop after Idle costs a move.
			if (m_IsDecMove) {
				moves--;
				m_IsDecMove = false;
			}
			
			// Advances the monsters' attack counters once per completed drop.
			m_currentBlock.UpdateMonsterAttackCount();
			_NextState( "OnDropBlockState" );
		}
	}
	
	/// <summary>
	/// Decides what follows a quiet board. The knight next to the princess clears the section, and
	/// on wizard or princess maps the partner must also satisfy CheckPartner. Without the key (or
	/// torch on campfire maps), the attempt shows a notification and returns to Idle, or fails when
	/// no moves remain. Otherwise play returns to Idle, or fails at zero moves.
	/// </summary>
	private IEnumerator OnArriveState() {
		Vector2 ptSel = m_currentBlock.GetPos2Sel (m_currentBlock.blockKnight.tmCache.localPosition);
		if( true == RPBlockManager.WizardMap || true == RPBlockManager.PrincessMap ) {
			if( m_currentBlock.CheckPrincess( (int)ptSel.x - 1, (int)ptSel.y ) || m_currentBlock.CheckPrincess( (int)ptSel.x + 1, (int)ptSel.y ) ||
			   m_currentBlock.CheckPrincess( (int)ptSel.x, (int)ptSel.y - 1 ) || m_currentBlock.CheckPrincess( (int)ptSel.x, (int)ptSel.y + 1 ) ) {
				
				if(( null != m_currentBlock.blockCamp && false == m_IsHaveTouchLight) || ( null == m_currentBlock.blockCamp && false == m_IsHaveKey)) {
					
					if((null != m_currentBlock.blockCamp && (0 < moves)))
					{
						m_eState = E_STATE.Idle;
						notify = E_NOTIFY.TorchLight;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.disappointment ); 
						
						yield return null;
					}
					else if((null == m_currentBlock.blockCamp && (0 < moves)))
					{
						m_eState = E_STATE.Idle;
						notify = E_NOTIFY.Key;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.disappointment ); 
						
						yield return null;
					}
					else
					{
						m_eState = E_STATE.Failure;
					}
					
				}
				else{	
					// The campfire is lit on the first arrival with the torch. State is set to
					// Idle here, but a later branch may still overwrite it.
					if(null != m_currentBlock.blockCamp && false == TouchLightOn) {
						TouchLightOn = true;
						
						m_eState = E_STATE.Idle;
						
						m_currentBlock.blockCamp.eState = RPBlock.E_STATE.CampFireOn;
						
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Campfire ON" );
					}
					
					if( CheckPartner() ) {
						UpdateMissionQuest();
						m_nCurrentBlock += 1;
						
						if( m_listBlock.Count <= m_nCurrentBlock ) {
							m_eState = E_STATE.Success;
						}
						else {
							m_eState = E_STATE.NextBlock;
						}
					}
					else if( 0 >= moves ) {
						m_eState = E_STATE.Failure;
					} else {
						// At 5 moves or fewer, the low-moves guide is shown once, and only when no
						// other guide is open.
						if( 5 >= moves && false == MovePopupCheck && null == gameGuide ) {
							GSingletonMono<RPShowGuide>.Inst.ShowLackMoveGuide();
							MovePopupCheck = true;
						}
						m_eState = E_STATE.Idle;
					}
				}
			}
			else if( 0 >= moves ) {
				m_eState = E_STATE.Failure;
			}
			else {
				if( 5 >= moves && false == MovePopupCheck && null == gameGuide ) {
					GSingletonMono<RPShowGuide>.Inst.ShowLackMoveGuide();
					MovePopupCheck = true;
				}
				m_eState = E_STATE.Idle;
			}
			
			// A cleared boss or mid-boss turns this pass into Success, whatever was chosen above.
			if( m_BossClear || m_MBossClear ) {
				m_eState = E_STATE.Success; 
				UpdateMissionQuest();
			}
		}
		else {
			// On maps without a wizard or princess partner, adjacency of the knight alone decides
			// arrival.
			if( m_currentBlock.CheckPrincess( (int)ptSel.x - 1, (int)ptSel.y ) || m_currentBlock.CheckPrincess( (int)ptSel.x + 1, (int)ptSel.y ) ||
			   m_currentBlock.CheckPrincess( (int)ptSel.x, (int)ptSel.y - 1 ) || m_currentBlock.CheckPrincess( (int)ptSel.x, (int)ptSel.y + 1 ) ) {
				if(( null != m_currentBlock.blockCamp && false == m_IsHaveTouchLight) || ( null == m_currentBlock.blockCamp && false == m_IsHaveKey)) {
					if((null != m_currentBlock.blockCamp && (0 < moves)))
					{
						m_eState = E_STATE.Idle;
						notify = E_NOTIFY.TorchLight;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.disappointment ); 
						
						yield return null;
					}
					else if((null == m_currentBlock.blockCamp && (0 < moves)))
					{
						m_eState = E_STATE.Idle;
						notify = E_NOTIFY.Key;
						
						GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.disappointment ); 
						
						yield return null;
					}
					else
					{
						m_eState = E_STATE.Failure;
					}
					
				}
				else{	
					if(null != m_currentBlock.blockCamp && false == TouchLightOn) {
						TouchLightOn = true;
						
						m_eState = E_STATE.Idle;
						
						m_currentBlock.blockCamp.eState = RPBlock.E_STATE.CampFireOn;
						
						GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Campfire ON" );
					}
					
					UpdateMissionQuest();
					m_nCurrentBlock += 1;
					
					if( m_listBlock.Count <= m_nCurrentBlock ) {
						m_eState = E_STATE.Success;
					}
					else {
						m_eState = E_STATE.NextBlock;
					}
				}
			}
			else if( 0 >= moves ) {
				m_eState = E_STATE.Failure;
			}
			else {
				if( 5 >= moves && false == MovePopupCheck && null == gameGuide ) {
					GSingletonMono<RPShowGuide>.Inst.ShowLackMoveGuide();
					MovePopupCheck = true;
				}
				m_eState = E_STATE.Idle;
			}
		}
		
		yield return null;
		_NextState( "OnArriveState" );
	}
	
	/// <summary>
	/// Finishes the stage. It clears the map-mode flags, sets persistent flags for map ids 174 and
	/// 280 and for a boss clear, adds 300 times the rate, then plays the clear effect and waits for
	/// m_IsWait and the quest popups. Each leftover move then marks a random normal block, and the
	/// batch is deleted at rate 20 through DeleteBlock.
	/// </summary>
	private IEnumerator OnSuccessState() {

		GSingletonMono<WFTrackingManager>.Inst.ClearTime (m_nStageID, m_IsReward);
		GSingletonMono<WFTrackingManager>.Inst.UsedBoosterCount (m_nStageID, m_IsReward);
		
		if( RPBlockManager.WizardMap ) {
			RPBlockManager.WizardMap = false;
		}
		else if( RPBlockManager.PrincessMap ) {
			RPBlockManager.PrincessMap = false;
		}

		if(m_nMapID == 174 && GSingletonMono<RPUserManager>.Inst.LastPrincess == false) {
			LastPrincess = true;
		}
		
		if(m_nMapID == 280 && GSingletonMono<RPUserManager>.Inst.LastMerchant == false)	{
			GSingletonMono<RPUserManager>.Inst.LastMerchant = true;
			GSingletonMono<RPPlayerPrefs>.Inst.LastMapMerchant();
		} else if(m_BossClear && GSingletonMono<RPUserManager>.Inst.BossMap == false) {
			GSingletonMono<RPUserManager>.Inst.BossMap = true;
			GSingletonMono<RPPlayerPrefs>.Inst.BossMapClear();
		}
		
		score += (int)( 300 * m_fScoreRate );
		notify = E_NOTIFY.Success;

		yield return new WaitForSeconds(1.0f);
		
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs_v2/Popup/LevelResult/Fx-LevelClear (Prefab)"));
		Transform tm = go.transform;
		EndOfEffect.g_eType = EndOfEffect.E_TYPE.Clear;	
		tm.parent = GameObject.Find( "Blur UI Root/Panel (Blur UI)" ).transform;
		tm.localPosition = Vector3.zero;
		tm.localRotation = Quaternion.identity;
		tm.localScale = Vector3.one;
		
		m_IsWait = true;	
		GSingletonMono<GSoundManager>.Inst.AddBGM ( GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM (Intro)1" , false, null, 0, 0.5f);
		
		// Waits until isWait is cleared and every quest popup is gone.
		while( true == m_IsWait || 0 < RPUIQuestList.m_QuestObject.Count ) {
			yield return null;
		}
		
		Destroy( go );
		
		List<RPBlock> listBlock = m_currentBlock.SearchNormalBlock();
		m_listSelBlock.Clear();
		
		float fDelay = 0.3f;
		int nCount = moves;

		for( int i = 0; i < nCount; i++ ) {
			// Marking speeds up: the delays run 0.3, 0.3, 0.1, then the 0.05 floor from the fourth
			// mark on.
			if( 2 <= i ) {
				fDelay -= 0.2f;
				fDelay = Mathf.Max( fDelay, 0.05f );
			}
			
			int nSel = Random.Range( 0, listBlock.Count );
			listBlock[nSel].eState = RPBlock.E_STATE.Select;
			
			m_listSelBlock.Add( listBlock[nSel] );
			listBlock.RemoveAt( nSel );
			
			moves--;
			
			GSingletonMono<GSoundManager>.Inst.AddRnd( GSingletonMono<RPVoiceList>.Inst.bonusMark);  
			
			yield return new WaitForSeconds( fDelay );
			
			// Stops early when the normal blocks run out, and any moves not yet spent stay
			// counted.
			if( 0 >= listBlock.Count ) {
				break;
			}
		}
		
		m_IsSuccess = true;
		m_eState = E_STATE.DeleteBlock;
		
		// Rate 20 applies to every gain during the bonus deletion, such as 100 for a block worth
		// 5.
		m_fScoreRate = 20;
		
		_NextState( "OnSuccessState" );
	}
	
	/// <summary>
	/// Resets item tracking and shows the fail popup. It does not chain to another state, so the
	/// machine stays stopped until ContinueGame or Retry.
	/// </summary>
	private IEnumerator OnFailureState() {
		
		GSingletonMono<WFTrackingManager>.Inst.ResetUsedItem ();
		yield return new WaitForSeconds( 0.05f );
		
		RPUILevelFail.Show();
		yield return null;
	}
	
	/// <summary>
	/// Adds the section bonus, switches to the next section, scrolls to it, deactivates the
	/// previous one, sets up the new section's moves and guides, and returns to Idle.
	/// </summary>
	private IEnumerator OnNextBlockState() {

		score += ( int )( 300 * m_fScoreRate );
		notify = E_NOTIFY.Success;
		
		yield return new WaitForSeconds( 1.0f );
		
		m_currentBlock = m_listBlock[m_nCurrentBlock];
		
		m_currentBlock.gameObject.SetActive( true );
		
		// Target -index*600 matches the x = index*600 placement in Load, bringing the new section
		// to the origin.
		m_springPosition.target = new Vector3( -m_nCurrentBlock * 600, 0, 0 );
		m_springPosition.enabled = true;
		
		// Waits until the spring component is disabled before hiding the old section.
		while( m_springPosition.enabled ) {
			yield return null;
		}
		
		( m_listBlock[m_nCurrentBlock - 1] ).gameObject.SetActive( false );
		_UpdateBlockState();
		
		m_eState = E_STATE.Idle;
		
		_NextState( "OnNextBlockState" );
	}
	
	/// <summary>
	/// A random one of the overmatched blocks shows the TooMany notice and the rest show
	/// FX_OverBlock. After all their notices have disappeared, every listed block is changed and
	/// the board is checked again.
	/// </summary>
	private IEnumerator OnOverMatchState() {
		int nSel = Random.Range( 0, m_listOverMatch.Count );
		
		for( int i = 0; i < m_listOverMatch.Count; i++ ) {
			if( i == nSel ) {
				GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Overmatch" );

				m_listOverMatch[i].notify = RPBlock.E_NOTIFY.TooMany;
			}
			else {
				m_listOverMatch[i].notify = RPBlock.E_NOTIFY.FX_OverBlock;
			}
			
			m_listOverMatch[i].eState = RPBlock.E_STATE.Arrive;
		}
		
		while( false == IsSelBlockEndDisappear() ) {
			yield return null;
		}
		
		GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Block Change (overmatch)" );
		
		for( int i = 0; i < m_listOverMatch.Count; i++ ) {
			m_currentBlock.ChangeBlock( (int)m_listOverMatch[i].ptSel.x, (int)m_listOverMatch[i].ptSel.y );
		}
		
		m_listOverMatch.Clear();
		
		yield return null;
		
		m_eState = E_STATE.CheckBlock;
		
		_NextState( "OnOverMatchState" );
	}
	
	/// <summary>
	/// While the hammer is selected, Normal and Obstacle_Break blocks are highlighted as targets.
	/// The coroutine waits for a tap or a cancel to change the state, then clears the target types
	/// and chains on.
	/// </summary>
	private IEnumerator OnUseItemHammerState() {
		m_listItemSelect.Clear();
		m_listItemSelect.Add( RPBlock.E_TYPE.Normal );
		m_listItemSelect.Add( RPBlock.E_TYPE.Obstacle_Break );
		
		m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR, false, false);
		m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR);
		while( E_STATE.UseItemHammer == m_eState ) {
			yield return null;
		}
		
		m_listItemSelect.Clear();
		
		_NextState( "UseItem" );
	}
	
	/// <summary>
	/// Summon item: same targets as the hammer. The summon attack is disarmed while the item is
	/// chosen, and the colours and SummonsInUse are restored after the state changes.
	/// </summary>
	private IEnumerator OnUseItemSummonState() {
		m_listItemSelect.Clear();
		m_listItemSelect.Add( RPBlock.E_TYPE.Normal );
		m_listItemSelect.Add( RPBlock.E_TYPE.Obstacle_Break );
		m_IsEnableSummonAttack = false;
		
		m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR, false, false);
		m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR);

		while( E_STATE.UseItemSummon == m_eState ) {
			yield return null;
		}
		
		yield return null;
		m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE, false, false);
		m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR_RESTORE);
		
		m_listItemSelect.Clear();

		SummonsInUse = false ;		

		_NextState( "UseItem" );
	}
	
	/// <summary>
	/// Sleep item: only Monster blocks are targets. After the state changes, a tapped cell that
	/// still holds a Monster gets sleepCount 3.
	/// </summary>
	private IEnumerator OnUseItemSleepState() {
		m_listItemSelect.Clear();
		m_listItemSelect.Add( RPBlock.E_TYPE.Monster );
		
		m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR, true, true);
		m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR);
		while( E_STATE.UseItemSleep == m_eState ) {
			yield return null;
		}
		
		if( _FindItemSelect( (int)m_ptSelClick.x, (int)m_ptSelClick.y ) ) {
			m_currentBlock.blocks[ (int)m_ptSelClick.x, (int)m_ptSelClick.y ].sleepCount = 3;
		}
		
		yield return null;
		
		m_listItemSelect.Clear();
		
		_NextState( "UseItem" );
	}
	
	/// <summary>
	/// Sword item: same target types and flow as the hammer. GoDestroyBlock removes the row of
	/// three while the list is still filled.
	/// </summary>
	private IEnumerator OnUseItemSwordState() {
		m_listItemSelect.Clear();
		m_listItemSelect.Add( RPBlock.E_TYPE.Normal );
		m_listItemSelect.Add( RPBlock.E_TYPE.Obstacle_Break );
		
		m_currentBlock.SetColor (m_listItemSelect, RPConfig.ITEM_USE_BLOCK_COLOR, false, false);
		m_currentBlock.SetColorTile (RPConfig.ITEM_USE_BLOCK_COLOR);
		while( E_STATE.UseItemSword == m_eState ) {
			yield return null;
		}
		
		m_listItemSelect.Clear();
		
		_NextState( "UseItem" );
	}

	/// <summary>
	/// Starts the handler for the current state by name. For example, DropBlock becomes
	/// "OnDropBlockState". GetMethod with NonPublic | Instance finds only non-public instance
	/// methods, so a handler that is renamed, made public or made static is not found, and Invoke
	/// on the null result throws.
	/// </summary>
	public void _NextState( string from ) {
		string strMethod = "On" + m_eState.ToString() + "State";
		
		MethodInfo pFunc = GetType().GetMethod( strMethod, BindingFlags.NonPublic | BindingFlags.Instance );
		StartCoroutine( (IEnumerator)pFunc.Invoke( this, ( object[])null ));
	}
	
	/// <summary>
	/// True once no overmatched block still has a live disappear notice.
	/// </summary>
	private bool IsSelBlockEndDisappear() {
		for( int i = 0; i < m_listOverMatch.Count; i++ ) {
			if( null != m_listOverMatch[i].disappear ) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Sets up the active section: navigator position, moves from limitMove, A* row count, item
	/// counts at zero, and guide icons for the goals the section has. m_uiNavi and m_uiGuide must
	/// already exist.
	/// </summary>
	private void _UpdateBlockState() {
		m_uiNavi.nPos = m_nCurrentBlock;
		moves = m_currentBlock.mapData.limitMove;
		
		aStar.SetRows( (int)m_currentBlock.mapData.m_ptBlockCount.x, false );
		
		int i;
		
		for( i = 0; i < (int)RPBlock.E_ITEM.Total; i++ ) {
			m_hashItem[ (RPBlock.E_ITEM)i ] = 0;
		}
		
		m_uiGuide.Reset();
		
		if( true == m_currentBlock.IsSearch() ) {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.TorchLight );
			// On campfire sections, IsHaveKey's result is stored as the torch flag. If the torch
			// is already held, the campfire starts lit.
			isHaveTorchLight = m_currentBlock.IsHaveKey();

			if(true == isHaveTorchLight)
			{
				m_currentBlock.blockCamp.eState = RPBlock.E_STATE.CampFireOn;
			}
		}
		else {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.Key );
			isHaveKey = m_currentBlock.IsHaveKey();
		}
		
		if( true == m_currentBlock.isSummon ) {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.Summon );
		}
		
		if( 0 < m_currentBlock.mapData.maxLimitLog ) {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.Log );
		}
		
		if( true == m_currentBlock.isWizard ) {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.Wizard );
		}
		
		if( 0 < m_currentBlock.mapData.maxLimitCoin ) {
			m_uiGuide.Add( RPUIGuideIcon.E_TYPE.Coin );
		}
	}

	/// <summary>
	/// True when column nX lies in [0, blockSize.x) and the block at (nX, nY) has a type in
	/// m_listItemSelect. An empty cell or an empty list gives false. nY is used as given.
	/// </summary>
	private bool _FindItemSelect( int nX, int nY ) {
		if( 0 > nX || m_currentBlock.blockSize.x <= nX ) {
			return false;
		}
		for( int j = 0; j < m_listItemSelect.Count; j++ ) {
			// A column equal to the section's m_ptBlockCount.x stops the search with false.
			if( blockManager.mapData.m_ptBlockCount.x == nX ) {
				break;
			}
			if( null == m_currentBlock.blocks[ nX, nY ] ) {
				continue;
			}
			if( m_listItemSelect[j] == m_currentBlock.blocks[ nX, nY ].m_eType ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Float overload for gauge gains. "+{0:N2}" shows two decimals, so 12.5 appears as "+12.50".
	/// Nothing is shown when the guide icon is inactive.
	/// </summary>
	private void _NotifyScore( RPUIGuideIcon.E_TYPE eType, float fScore ) {
		RPUIGuideIcon uiNavigator;
		
		uiNavigator = m_uiGuide.GetUIGuideIcon(eType);
		if( true != uiNavigator.gameObject.activeSelf ) {
			return;
		}
		
		GameObject goNotify = (GameObject)GameObject.Instantiate(Resources.Load( "Prefabs_v2/Notification/Notification (GuideIcon Msg)" ));
		UILabel uiLabel = goNotify.GetComponentInChildren<UILabel>();
		NotificationDisappearTime disappear = goNotify.GetComponentInChildren<NotificationDisappearTime>();
		Transform tmNotify = goNotify.transform;
		
		uiLabel.text = string.Format( "+{0:N2}", fScore );
		disappear.goUI = goNotify;
		
		tmNotify.parent = uiNavigator.goNotifyPos.transform;
		tmNotify.localPosition = Vector3.zero;
		tmNotify.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Int overload for item counts, shown as "+3" for three coins.
	/// </summary>
	private void _NotifyScore( RPUIGuideIcon.E_TYPE eType, int nScore ) {
		RPUIGuideIcon uiNavigator;
		
		uiNavigator = m_uiGuide.GetUIGuideIcon(eType);
		if( true != uiNavigator.gameObject.activeSelf ) {
			return;
		}
		
		GameObject goNotify = (GameObject)GameObject.Instantiate(Resources.Load( "Prefabs_v2/Notification/Notification (GuideIcon Msg)" ));
		UILabel uiLabel = goNotify.GetComponentInChildren<UILabel>();
		NotificationDisappearTime disappear = goNotify.GetComponentInChildren<NotificationDisappearTime>();
		Transform tmNotify = goNotify.transform;
		
		uiLabel.text = string.Format( "+{0}", nScore );
		disappear.goUI = goNotify;
		
		tmNotify.parent = uiNavigator.goNotifyPos.transform;
		tmNotify.localPosition = Vector3.zero;
		tmNotify.localScale = Vector3.one;
	}

	/// <summary>
	/// Credits quests and missions for the section's goal. The first matching kind wins, in this
	/// order: princess, king, rescuer, campfire, merchant, mid-boss, boss; otherwise the section
	/// counts as a checkpoint.
	/// </summary>
	private void UpdateMissionQuest()
	{
		if (m_currentBlock.mapData.m_IsPrincess) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Princess, 1, m_nMapID );
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.Princess , 1, 0 );
			
		} 
		else if (m_currentBlock.mapData.m_IsKing) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.King, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.King, 1, 0 );	
			
		} 
		else if (m_currentBlock.mapData.m_IsRescuer) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Rescuer, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.Rescuer, 1, 0 );	
			
		} 
		else if (null != m_currentBlock.blockCamp) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.CampFire, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.CampFire, 1, 0 );	
			
		} 
		else if (m_currentBlock.mapData.m_IsMerchant) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Merchant, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.Merchant, 1, 0 );	
			
		}else if (m_currentBlock.mapData.m_IsMboss) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.MBoss, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.MBoss, 1, 0 );	
			
		}else if (m_currentBlock.mapData.m_IsBoss) {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.Boss, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.Boss, 1, 0 );	
			
		}else {
			
			GSingleton<RPQuestManager>.Inst.Update( RPCSVQuest.E_TYPE.CheckPoint, 1, m_nMapID );
			
			GSingleton<RPMissionManager>.Inst.Update( RPCSVQuest.E_TYPE.CheckPoint, 1, 0 );	
		}
	}

	/// <summary>
	/// Plays the filled-up effect on a guide icon, and does nothing when that icon is inactive.
	/// </summary>
	public void _ShowGuideFilledUp( RPUIGuideIcon.E_TYPE eType) {
		RPUIGuideIcon uiNavigator;
		
		uiNavigator = m_uiGuide.GetUIGuideIcon(eType);
		if( true != uiNavigator.gameObject.activeSelf ) {
			return;
		}
		
		GameObject goEffect = (GameObject)GameObject.Instantiate(Resources.Load( "Prefabs_v2/Fx/Fx GuideIcon (FilledUp)" ));
		NotificationDisappearTime disappear = goEffect.GetComponentInChildren<NotificationDisappearTime>();
		Transform tmEffect = goEffect.transform;
		
		disappear.goUI = goEffect;
		tmEffect.parent = uiNavigator.transform;
		tmEffect.localPosition = Vector3.zero;
		tmEffect.localScale = Vector3.one;
	}

	/// <summary>
	/// Callback for the interstitial ad; it ignores the result.
	/// </summary>
	private void AdsCallback(bool error) {
	}
}
