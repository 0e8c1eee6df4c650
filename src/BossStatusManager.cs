/*
 * Runs a boss or mid-boss on the puzzle grid. On start it marks the stage as a boss stage, copies
 * the map's maximum boss HP into the stage manager and builds the boss HUD. After that,
 * BehaviorPattern runs once per boss turn: it first scans nearby blocks for a knight to build a
 * stress count, then picks a random action, which may be a move, an idle, a block change, or
 * takeoff for the main boss. Actions are split across calls: coroutines fill shared lists and set
 * block states, and later calls such as BlockDestroy and BlockChange use and clear those lists.
 * Most paths end in PlayContinue, which clears the stage manager's turn flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossStatusManager : MonoBehaviour
{
    /// <summary>
    /// Kind of boss this component runs. Total is the starting value of m_BossType, so it matches
    /// none of the Boss, MBoss1 or MBoss2 tests until the field is set.
    /// </summary>
    public enum BossType
	{
		Boss = 0,
		MBoss1,
		MBoss2,
		Total,
	}
	
    /// <summary>
    /// Looked up in BlockDestroy rather than Start, just before its isReach flag is reset.
    /// </summary>
    private Animator BossAnim;

    /// <summary>
    /// Target cells copied by FindStayZone from one random Boss_In_Point entry; MovePoint moves
    /// boss blocks onto them in list order.
    /// </summary>
    private List<Vector2> m_BossPoint = new List<Vector2>();
	/// <summary>
	/// Grid coordinates of every boss and boss-field block, appended by FindBoss in row order;
	/// MovePoint takes one entry off the front for each target cell.
	/// </summary>
	public List<Vector2> Boss_Field = new List<Vector2>();
    /// <summary>
    /// Blocks that stood on the target cells before the boss moved in; BlockDestroy returns them to
    /// the pool.
    /// </summary>
    private List<GameObject> DestroyBlock = new List<GameObject>();

    /// <summary>
    /// Boss blocks moved this turn; ArriveCheck polls their isMoving flags.
    /// </summary>
    private List<GameObject> BossBlock = new List<GameObject>();
	/// <summary>
	/// Scratch slot for the block under test in BlockRangeCheck.
	/// </summary>
	private RPBlock m_ContainCheck;
    /// <summary>
    /// RPBlock on the parent object; this class sets its eState to switch what the boss is doing.
    /// </summary>
    private RPBlock m_BossBlock;
    private RPMapData.E_BLOCK_TYPE BlockType = RPMapData.E_BLOCK_TYPE.Total;
	
	/// <summary>
	/// The boss's grid cell from GetPos2Sel; BlockTypeCheck measures its search window from this
	/// cell.
	/// </summary>
	private Vector2 m_BossRange = Vector2.zero;
	/// <summary>
	/// Result of a BlockRangeCheck flood fill. It also serves as the visited set, and KightFind and
	/// BossBlockChange clear it after reading.
	/// </summary>
	public List<RPBlock> m_BlockList = new List<RPBlock>();
	/// <summary>
	/// Blocks chosen by BossBlockChange; BlockChange converts them and then empties the list.
	/// </summary>
	public List<RPBlock> ChangeList = new List<RPBlock>();
	/// <summary>
	/// Copy of the whole scan result taken when a knight is found; AreaTileCreate marks one tile
	/// per entry and then clears it.
	/// </summary>
	public List<RPBlock> BossAttackArea = new List<RPBlock>();
    //BOSSTYPE 열거형 가져옴
    public BossType m_BossType = BossType.Total;
	
	/// <summary>
	/// True only while KightFind runs. During that time BlockTypeCheck accepts Knight cells as well
	/// as Normal ones.
	/// </summary>
	private bool StressUpdate;
	private bool FindKnight;
	private GameObject StressBar;
    /// <summary>
    /// Stress level, kept between 0 and 3. It rises on turns with a knight in range and falls on
    /// turns without one.
    /// </summary>
    private int StressCount;

    private GameObject Projectile;
    private Transform ProjectileTs;
    private RPBlock TargetKnight;

    /// <summary>
    /// Set when KightFind orders an attack and cleared at the end of AttackToKnight. While it is
    /// set, BehaviorPattern picks no new action.
    /// </summary>
    private bool BossAttackTime;
    private RPBossAttack BossAttack;
    Vector3 TileScale = Vector3.zero;

    /// <summary>
    /// Set when stress reaches 3 with no moves left. The next BehaviorPattern skips its action and
    /// clears the flag.
    /// </summary>
    private bool m_LostStage;

    /// <summary>
    /// Ground turns left before the main boss takes off. It is always rolled as 3, 4 or 5.
    /// </summary>
    private int FlyingCount;
    /// <summary>
    /// Static, so other classes can read whether the main boss is airborne.
    /// </summary>
    public static bool m_isFlying;
    /// <summary>
    /// Set when takeoff starts and cleared in BossCreateToDust; BehaviorPattern waits on it before
    /// choosing a pattern.
    /// </summary>
    private bool DownToAirTime;

    /// <summary>
    /// Set by the main boss's attack in AttackToKnight, which then waits until it is false again.
    /// </summary>
    public static bool BossAttacking;

    /// <summary>
    /// Set in Attacked when a hit knocks the flying boss down.
    /// </summary>
    public static bool BossTurnDelay;

    /// <summary>
    /// True from the first block moved in MovePoint until BlockDestroy.
    /// </summary>
    public static bool BossMove = false;

    private string Boss_UI_Mark;
    /// <summary>
    /// Checked before each cell in Start's scan. Because it is static, every instance of this
    /// component shares it.
    /// </summary>
    public static bool BossUISelect;
    /// <summary>
    /// Makes sure TileScale is read from a single Block cell only.
    /// </summary>
    private bool ScaleCheck = false;

    /// <summary>
    /// The current HUD instance. UICreate destroys it before spawning a new one.
    /// </summary>
    private GameObject BossStatus;
    
    /// <summary>
    /// Set by FindStayZone when a target cell cannot be entered; MovePoint then skips the move and
    /// resets it.
    /// </summary>
    private bool NotMoving;
    /// <summary>
    /// Records the boss stage, resets BossHp to maxBossHp and rolls the main boss's first takeoff
    /// delay. It then scans the map with y in the outer loop and x in the inner one. The first
    /// Boss, MBoss1 or MBoss2 cell picks the matching mark prefab and builds the HUD. After that,
    /// BossUISelect makes every later cell break out at once, so TileScale comes only from a Block
    /// cell reached earlier in this order.
    /// </summary>
    void Start()
    {
		GSingletonMono<RPShowGuide>.Inst.OnShowGuide();
		GSingletonMono<RPStageManager>.Inst.m_BossStage = true;

        // This component sits on a child of the boss block's object, so the block is found on the
        // parent.
        m_BossBlock = transform.parent.gameObject.GetComponent<RPBlock>();

        GSingletonMono<RPStageManager>.Inst.BossHp = GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.maxBossHp;
        if (m_BossType == BossType.Boss)
        {
            // The int overload excludes the upper bound, so the delay is 3, 4 or 5.
            FlyingCount = Random.Range(3, 6);
        }
        
        for (int y = 0; y < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.y; ++y)
		{
			for (int x = 0; x < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.x; ++x)
			{
                if (BossUISelect)
                {
                    break;
                }
                // Uses the first plain Block cell's scale; AreaTileCreate later uses it to size
                // the attack-area tiles.
                if (GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.Block && !ScaleCheck)
                {
                    TileScale = GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].gameObject.transform.localScale;
                    ScaleCheck = true;
                }
                switch (GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_blocks[x, y])
                {
                    case RPMapData.E_BLOCK_TYPE.Boss:
                        // Boss_UI_Mark has to be assigned before UICreate, because UICreate loads
                        // it.
                        Boss_UI_Mark = "Prefabs_v2/HUD(InGame) Puzzle Navi/Boss/Mark (Boss-3)";
                        UICreate();
                        BossUISelect = true;
                        break;
                    case RPMapData.E_BLOCK_TYPE.MBoss1:
                        Boss_UI_Mark = "Prefabs_v2/HUD(InGame) Puzzle Navi/Boss/Mark (Boss-1)";
                        UICreate();
                        BossUISelect = true;
                        break;
                    case RPMapData.E_BLOCK_TYPE.MBoss2:
                        Boss_UI_Mark = "Prefabs_v2/HUD(InGame) Puzzle Navi/Boss/Mark (Boss-2)";
                        UICreate();
                        BossUISelect = true;
                        break;
                }

            }
		}
        
    }
    /// <summary>
    /// Plays the boss BGM only when no guide popup instance exists. It replaces any existing status
    /// HUD under "Puzzle Navi" and spawns the chosen mark under "Location (Mark)". GameObject.Find
    /// returns null when no active object has the name, and GetComponent on that null would throw.
    /// </summary>
    private void UICreate()
    {
       
        
        if (null == RPUIPopupGuide.Inst)
        {
            GSingletonMono<GSoundManager>.Inst.AddBGM(GSingletonMono<RPVoiceList>.Inst.rootBGM + "BGM(BossLv)", false);
        }

      

        string StatusCalling = "Prefabs_v2/HUD(InGame) Puzzle Navi/Boss/Boss Status";

        // Keeps a single status HUD if UICreate runs more than once.
        if (BossStatus != null)
        {
            Destroy(BossStatus);
            BossStatus = null;
        }

        BossStatus = Instantiate(Resources.Load(StatusCalling)) as GameObject;
        BossStatus.name = "Boss Status";
        Transform BossStatusTransform = BossStatus.GetComponent<Transform>();
        // Reset to local zero and unit scale after parenting, so the HUD takes its placement from
        // the anchor.
        BossStatusTransform.parent = GameObject.Find("Puzzle Navi").GetComponent<Transform>();
        BossStatusTransform.transform.localPosition = Vector3.zero;
        BossStatusTransform.transform.localScale = Vector3.one;

        GameObject Boss_Mark_Status = Instantiate(Resources.Load(Boss_UI_Mark)) as GameObject;
        Transform Boss_Mark_StatusTransform = Boss_Mark_Status.GetComponent<Transform>();
        Boss_Mark_StatusTransform.parent = GameObject.Find("Location (Mark)").GetComponent<Transform>();
        Boss_Mark_StatusTransform.transform.localPosition = Vector3.zero;
        Boss_Mark_StatusTransform.transform.localScale = Vector3.one;


    }
    /// <summary>
    /// Deals a random 1 to 3 damage to the shared BossHp and shows the number near "Location
    /// (Damage)". For the main boss, the first hit that brings HP to 0 or below sets the death
    /// state. Otherwise, a hit while flying knocks it down. Mid-bosses only check for death,
    /// against m_MBossClear.
    /// </summary>
    public void Attacked()
    {
        int Damage = Random.Range(1, 4);
        GSingletonMono<RPStageManager>.Inst.BossHp -= Damage;
        
        GameObject Hit_Damage = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Damage Counter")) as GameObject;
        RPDamageCount Particle_Damage = Hit_Damage.GetComponent<RPDamageCount>();
        Particle_Damage.nDamage = Damage;
        
        Transform Hit_Damage_Transform = Hit_Damage.transform;
        Hit_Damage_Transform.parent = GameObject.Find("Location (Damage)").GetComponent<Transform>();
        // Int overload with exclusive upper bound, so each axis is offset by -15 to 15.
        Hit_Damage_Transform.localPosition = new Vector3(UnityEngine.Random.Range(-15, 16), UnityEngine.Random.Range(-15, 16), 0.0f);
        Hit_Damage_Transform.localScale = Vector3.one;

        if(m_BossType == BossType.Boss)
		{
			// The clear flag makes sure the death state is set once, even if further hits land at
			// zero HP.
			if (GSingletonMono<RPStageManager>.Inst.BossHp <= 0 && !GSingletonMono<RPStageManager>.Inst.m_BossClear)
			{
				GSingletonMono<RPStageManager>.Inst.m_BossClear = true;
				GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockBoss.eState = RPBlock.E_STATE.BossDie;
			}
            else if (m_isFlying == true)
            {
                // Grounds the boss and clears m_isFlying, so BehaviorPattern starts counting
                // FlyingCount down again.
                m_BossBlock.eState = RPBlock.E_STATE.BossDownIdle;
                BossTurnDelay = true;
                m_isFlying = false;
            }
		}
		else
		{
			if(GSingletonMono<RPStageManager>.Inst.BossHp <= 0 && !GSingletonMono<RPStageManager>.Inst.m_MBossClear)
			{
				GSingletonMono<RPStageManager>.Inst.m_MBossClear = true;
				GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockBoss.eState = RPBlock.E_STATE.BossDie;
			}
		}
    }

	/// <summary>
	/// Sets BossMove on the stage's boss block, but only while HP is still above 0.
	/// </summary>
	public void StateChange()
	{
		if (GSingletonMono<RPStageManager>.Inst.BossHp > 0)
		{
			GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockBoss.eState = RPBlock.E_STATE.BossMove;
		}
	}
    //벡터포인터를 통해 움직이는 로직 
    public IEnumerator MovePoint()
    {
        // Both boss kinds run FindStayZone; mid-bosses with id 1 or 2 also play their move sound
        // first. Unless NotMoving was set, the coroutine collects the boss blocks, moves them onto
        // the target cells and waits for them to arrive. BossReach is set in both cases.
        RPBlock Boss = transform.parent.GetComponent<RPBlock>();
        if (Boss.m_eType == RPBlock.E_TYPE.Boss)
        {
            yield return StartCoroutine(FindStayZone());
        }
        else
        {
            switch (Boss.id)
            {
                case 1:
                    GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss1/mBoss1 (move)");
                    break;
                case 2:
                    GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss2/mBoss2 (move)");
                    break;
            }
            yield return StartCoroutine(FindStayZone());
        }
        if (!NotMoving)
        {
            yield return StartCoroutine(FindBoss());
            // Pairs each target cell with the first remaining Boss_Field entry. For example,
            // targets [(2,3),(3,3)] and field [(5,3),(6,3)] move (5,3) to (2,3), then (6,3) to
            // (3,3). A target is skipped once Boss_Field is empty.
            for (int i = 0; i < m_BossPoint.Count; i++)
            {

                int MovePoint_x = (int)m_BossPoint[i].x;
                int MovePoint_y = (int)m_BossPoint[i].y;

                for (int j = 0; j < Boss_Field.Count; j++)
                {
                    int FoundBossBlock_x = (int)Boss_Field[j].x;
                    int FoundBossBlock_y = (int)Boss_Field[j].y;

                    // The block at the target is read before MoveBlock replaces it, so it can be
                    // queued for removal in BlockDestroy.
                    RPBlock old = GSingletonMono<RPStageManager>.Inst.m_currentBlock.blocks[MovePoint_x, MovePoint_y];

                    BossBlock.Add(GSingletonMono<RPStageManager>.Inst.m_currentBlock.blocks[FoundBossBlock_x, FoundBossBlock_y].gameObject);

                    GSingletonMono<RPStageManager>.Inst.blockManager.MoveBlock(FoundBossBlock_x, FoundBossBlock_y, MovePoint_x, MovePoint_y);
                    DestroyBlock.Add(old.gameObject);
                    Boss_Field.Remove(Boss_Field[j]);
                   
                    BossMove = true;
                    break;
                }

            }

            // Polls once per frame until no moved block reports isMoving.
            while (ArriveCheck())
            {
                yield return null;
            }
        }
        else
        {
            // Resets the flag so the next turn's FindStayZone check starts clear.
            NotMoving = false;
        }
        GSingletonMono<RPStageManager>.Inst.m_currentBlock.blockBoss.eState = RPBlock.E_STATE.BossReach;
	}

    /// <summary>
    /// Picks a key "BossPoint" + N, with N from 0 to Count - 1. This only works if the dictionary
    /// keys follow that numbering. The list is copied so that MovePoint's reads do not touch the
    /// map data. Any target cell that is empty or not a Normal block sets NotMoving; the flag is
    /// never cleared here.
    /// </summary>
    public IEnumerator FindStayZone()
    {
        int RanNum = Random.Range(0, GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.Boss_In_Point.Count);
        m_BossPoint = new List<Vector2>(GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.Boss_In_Point["BossPoint" + RanNum]);

        for (int i = 0; i < m_BossPoint.Count; i++)
        {
            int XPoint = (int)m_BossPoint[i].x;
            int YPoint = (int)m_BossPoint[i].y;

            if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[XPoint, YPoint] == null || GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[XPoint, YPoint].m_eType != RPBlock.E_TYPE.Normal)
            {

                NotMoving = true;
                break;
            }

            
        }
        // Yields one frame so MovePoint can wait on this coroutine.
        yield return null;
    }

    /// <summary>
    /// Appends the coordinates of every boss and boss-field block in row order, skipping empty
    /// cells. Boss_Field is not cleared first, and MovePoint removes one entry per target cell.
    /// </summary>
    IEnumerator FindBoss()
    {
        for (int y = 0; y < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.x; ++x)
            {
                if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null)
                    continue;
                if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.MBoss 
                    || GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.MBossField
                    || GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.Boss
                    || GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.BossField)
                {
                    Boss_Field.Add(new Vector2(x,y));
                }
            }
        }
        yield return null;
    }
  
    /// <summary>
    /// Spawns the move dust effect next to the boss block's transform, at the block's own local
    /// position.
    /// </summary>
    void EffectCreate()
    {
        string Dust_Effect = "Prefabs_v2/Fx/Boss/Fx Boss2-MoveDust";

        GameObject EffectObj = Instantiate(Resources.Load(Dust_Effect)) as GameObject;
        Transform EffectTrs = EffectObj.GetComponent<Transform>();

        EffectTrs.parent = gameObject.GetComponent<Transform>().parent.parent;
        EffectTrs.localPosition = gameObject.GetComponent<Transform>().parent.localPosition;
        EffectTrs.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns the displaced blocks to the pool and clears BossMove. It puts the main boss back
    /// into its ground or flying idle, resets the isReach animator flag, empties both move lists
    /// and hands the turn back. Mid-boss states are left unchanged here.
    /// </summary>
    public void BlockDestroy()
    {
        for (int i = 0; i < DestroyBlock.Count; i++)
        {
            GSingletonMono<GPoolManager>.Inst.Delete(DestroyBlock[i]);
        }
        BossMove = false;

        BossAnim = gameObject.GetComponent<Animator>();
        
        if (m_BossType == BossType.Boss && !m_isFlying)
        {
            m_BossBlock.eState = RPBlock.E_STATE.BossDownIdle;
        }
        else if (m_BossType == BossType.Boss && m_isFlying)
        {
            m_BossBlock.eState = RPBlock.E_STATE.BossFlyIdle;
        }

        BossAnim.SetBool("isReach", false);
        DestroyBlock.Clear();
        BossBlock.Clear();

        PlayContinue();

    }


    /// <summary>
    /// If a knight attack was in progress, it clears that flag; otherwise it clears the
    /// wizard-attack flag. In both cases m_BossState is cleared; BehaviorPattern sets it at the
    /// start of the boss turn.
    /// </summary>
    public void PlayContinue()
    {
        if (KnightAttack.g_IsPlay == true)
            KnightAttack.g_IsPlay = false;
        else
            GSingletonMono<RPStageManager>.Inst.m_IsEnableWizardAttack = false;

        if (GSingletonMono<RPStageManager>.Inst.m_BossState == true)
        {
            GSingletonMono<RPStageManager>.Inst.m_BossState = false;
        }
    }
    /// <summary>
    /// Returns true while any moved boss block is still moving. An empty list gives false, so
    /// MovePoint's wait ends at once.
    /// </summary>
    public bool ArriveCheck()
    {
      
        for (int i = 0; i < BossBlock.Count; i++)
        {
            RPBlock Change = BossBlock[i].GetComponent<RPBlock>();
            if (Change.isMoving == true)
            {
                return true;
            }
        }
        return false;
    }
	
    /// <summary>
    /// Does nothing once the boss is cleared. For mid-bosses, a roll of 0 to 99 gives 0-9 move
    /// (10%), 10-49 idle (40%) and 50-99 block change (50%). The main boss first counts down to
    /// takeoff, then rolls 0 to 100. On the ground, below 5 means move (5 of 101 values); in the
    /// air, below 10 means move. Any other value means idle.
    /// </summary>
    public IEnumerator BehaviorPattern()
    {
		if (!GSingletonMono<RPStageManager>.Inst.m_BossClear)
		{
            GSingletonMono<RPStageManager>.Inst.m_BossState = true;

            // Runs the knight scan first; it may set BossAttackTime or m_LostStage, which choose
            // the branch below.
            KightFind();

            while (StressUpdate)
			{
				yield return null;
			}
						
			if (m_BossType != BossType.Boss && !BossAttackTime && !m_LostStage)
            {
                int Percent = Random.Range(0, 100);

                if (Percent < 10)
                {
                    StateChange();
                }
                else if (Percent < 50)
                {
                    BossPatternStay();
                    
                }
                else if (Percent < 100)
                {
                    StartCoroutine(BossBlockChange());
                }
			}

            else if (m_BossType == BossType.Boss && !BossAttackTime && !m_LostStage)
            {
               

                // Counts only ground turns. A starting value of 3 means the third ground turn
                // reaches 0, rerolls 3 to 5 and starts takeoff.
                if (FlyingCount > 0 && m_isFlying == false)
                {
                    FlyingCount -= 1;

                    if (FlyingCount <= 0 && m_isFlying == false)
                    {
                        FlyingCount = 0;
                        FlyingCount = Random.Range(3, 6);
                        m_isFlying = true;
                        m_BossBlock.eState = RPBlock.E_STATE.BossDonwToAir;
                        DownToAirTime = true;
                        
                    }
                }

                // Waits until BossCreateToDust clears DownToAirTime and sets the flying idle
                // state.
                while(DownToAirTime)
                {
                    yield return null;
                }

                int PatternNum = Random.Range(0, 101);

                if (m_isFlying == false)
                {
                    if (PatternNum < 5)
                    {
                        StateChange();
                    }
                    else
                    {
                        BossPatternStay();
                    }
                }
                else if (m_isFlying == true)
                {
                    if (PatternNum < 10)
                    {
                        StateChange();
                    }
                    else
                    {
                        BossPatternStay();
                    }
                }
                
               
            }
			else
			{
				// Reached when an attack is pending or the stage is lost; only the lost flag is
				// cleared here.
				m_LostStage = false;
			}
		}
    }

	/// <summary>
	/// The main boss just hands the turn back. A mid-boss first picks one of its two idle states at
	/// even odds.
	/// </summary>
	public void BossPatternStay()
	{
        if (m_BossType == BossType.Boss)
        {
             PlayContinue();
        }
        else
        {
            switch (Random.Range(0,2))
            {
                case 0:
                    m_BossBlock.eState = RPBlock.E_STATE.BossIdel1;
                    break;
                case 1:
                    m_BossBlock.eState = RPBlock.E_STATE.BossIdel2;
                    break;
            }
            PlayContinue();
        }
	}
    /// <summary>
    /// Flood-fills Normal blocks around the boss and picks 3 to 5 distinct ones for ChangeList. It
    /// then puts the boss into ChangeBlock and plays the mid-boss sound by id. BlockChange converts
    /// the chosen blocks later.
    /// </summary>
    public IEnumerator BossBlockChange()
    {
        m_BossRange = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel(m_BossBlock.tmCache.localPosition);
       
        yield return null;
        // Starts the fill from the four neighbours. Cells two steps away are tried only if no
        // neighbour qualified.
        BlockRangeCheck((int)m_BossRange.x+1, (int)m_BossRange.y);
        BlockRangeCheck((int)m_BossRange.x -1, (int)m_BossRange.y);
        BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y+1);
        BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y-1);
        if (m_BlockList.Count <= 0)
        {
            BlockRangeCheck((int)m_BossRange.x + 2, (int)m_BossRange.y);
            BlockRangeCheck((int)m_BossRange.x - 2, (int)m_BossRange.y);
            BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y + 2);
            BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y - 2);
        }
       
        // Capping at the candidate count makes the distinct-pick loop terminate. For example, a
        // roll of 4 with 2 candidates picks both; with 0 candidates the loop is skipped.
        int ChangeCount = Mathf.Min(Random.Range(3, 6), m_BlockList.Count);
        for (int i = 0; i < ChangeCount;)
        {                       
            int RanAppoint = Random.Range(0, m_BlockList.Count);
            if (!ChangeList.Contains(m_BlockList[RanAppoint]))
            {
                ChangeList.Add(m_BlockList[RanAppoint]);
				i++;
            }
        }
        // Cleared so the next scan starts with an empty visited set.
        m_BlockList.Clear();
        m_BossBlock.eState = RPBlock.E_STATE.ChangeBlock;

        switch (m_BossBlock.id)
        {
            case 1:
                GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss1/mBoss1 (changeBlock)");
                break;
            case 2:
                GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss2/mBoss2 (changeBlock)");
                break;
        }
    }
    /// <summary>
    /// Plays the change sound, converts each chosen block at its ptSel cell through ChangeBlock,
    /// then empties the list.
    /// </summary>
    public void BlockChange()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Block Change (monsterAttack)");
        for (int i = 0, len = ChangeList.Count; i < len; i++)
        {
            Vector2 ChangeBlock = ChangeList[i].ptSel;
            GSingletonMono<RPStageManager>.Inst.m_currentBlock.ChangeBlock((int)ChangeBlock.x, (int)ChangeBlock.y);
        }
        ChangeList.Clear();
	}

	/// <summary>
	/// Recursive four-way flood fill. A cell that passes BlockTypeCheck is added once. Cells
	/// already in m_BlockList stop the recursion, and the window in BlockTypeCheck bounds its
	/// depth.
	/// </summary>
	public void BlockRangeCheck(int x, int y)
	{
        

        if (BlockTypeCheck(x, y))
		{
			m_ContainCheck = GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y];
            if (m_BlockList.Contains(m_ContainCheck))
			{
                return;
			}
			m_BlockList.Add(m_ContainCheck);
		}
		else
		{
			return;
		}
		BlockRangeCheck(x + 1, y);
		BlockRangeCheck(x - 1, y);
		BlockRangeCheck(x, y + 1);
		BlockRangeCheck(x, y - 1);
	}

	/// <summary>
	/// Tests the cell against the grid and a window around m_BossRange. For a mid-boss the window
	/// is x from bx-2 to bx+3 and y from by-2 to by+2; for the main boss it is x from bx-2 to bx+4
	/// and y from by-2 to by+3. With the main boss at (4,4), x runs 2 to 8 and y 2 to 7. During
	/// StressUpdate, Normal or Knight blocks pass; otherwise only Normal blocks do. A boss block of
	/// any other type returns true.
	/// </summary>
	public bool BlockTypeCheck(int x,int y)
	{
		if (StressUpdate)
		{
			if (m_BossBlock.m_eType == RPBlock.E_TYPE.MBoss)
			{
				if  (x >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.x ||
					y >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.y)
				{
					return false;
				}

				// The || chain short-circuits, so negative or out-of-window cells are rejected
				// before m_blocks is indexed. Because && binds tighter than ||, the last two tests
				// together reject any block that is neither Knight nor Normal.
				if (0 > x || 0 > y ||
					x > m_BossRange.x + 3 || y > m_BossRange.y + 2 ||
					m_BossRange.x - 2 > x || m_BossRange.y - 2 > y ||
					GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null ||
					GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Knight
					&& GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Normal)
				{
				    return false;
				}
			}
			else if (m_BossBlock.m_eType == RPBlock.E_TYPE.Boss)
			{
				if (x >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.x ||
					y >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.y)
				{
					return false;
				}

				if (0 > x || 0 > y ||
					x > m_BossRange.x + 4 || y > m_BossRange.y + 3 ||
					m_BossRange.x - 2 > x || m_BossRange.y - 2 > y ||
					GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null ||
					GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Knight
					&& GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Normal)
				{
				    return false;
				}
			}
			// The stress scan returns here and never reaches the Normal-only tests below.
			return true;
		}


        if (m_BossBlock.m_eType == RPBlock.E_TYPE.MBoss)
        {
            if (x >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.x ||
                y >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.y)
            {
                return false;
            }
            if (0 > x || 0 > y ||
                    x > m_BossRange.x + 3 || y > m_BossRange.y + 2 ||
                    m_BossRange.x - 2 > x || m_BossRange.y - 2 > y ||
                    GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null ||
                    GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Normal)
                {
                    return false;
                }
            
        }
        else if (m_BossBlock.m_eType == RPBlock.E_TYPE.Boss)
        {
            if (x >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.x ||
                y >= GSingletonMono<RPStageManager>.Inst.m_currentBlock.m_mapData.m_ptBlockCount.y)
            {
                return false;
            }
            
             if (0 > x || 0 > y ||
                    x > m_BossRange.x + 4 || y > m_BossRange.y + 3 ||
                    m_BossRange.x - 2 > x || m_BossRange.y - 2 > y ||
                    GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null ||
                    GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType != RPBlock.E_TYPE.Normal)
                {
                    return false;
                }
            
        }
		return true;
	}


    /// <summary>
    /// Scans with knights allowed and targets the first Knight in fill order, copying the whole
    /// area for the tile markers. A find plays the stressed voice, raises StressCount up to 3 and
    /// lights the matching point. At 3, an empty move count marks the stage lost, and a grounded
    /// main boss only lights the third point. In every other case at 3, the attack is ordered. With
    /// no knight in range, a count of 1 or 2 drops by one.
    /// </summary>
    public void KightFind()
	{
        StressUpdate = true;
        m_BossRange = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel(m_BossBlock.tmCache.localPosition);
        BlockRangeCheck((int)m_BossRange.x + 1, (int)m_BossRange.y);
        BlockRangeCheck((int)m_BossRange.x - 1, (int)m_BossRange.y);
        BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y + 1);
        BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y - 1);

        if (m_BlockList.Count <= 0)
        {
            BlockRangeCheck((int)m_BossRange.x + 2, (int)m_BossRange.y);
            BlockRangeCheck((int)m_BossRange.x - 2, (int)m_BossRange.y);
            BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y + 2);
            BlockRangeCheck((int)m_BossRange.x, (int)m_BossRange.y - 2);
        }

        for (int i = 0; i < m_BlockList.Count; i++)
        {
            if (m_BlockList[i].m_eType == RPBlock.E_TYPE.Knight)
            {
                TargetKnight = m_BlockList[i];
                BossAttackArea = new List<RPBlock>(m_BlockList);
                FindKnight = true;
                break;
            }
        }
        m_BlockList.Clear();
        if (FindKnight)
        {
           
            if (m_BossType == BossType.Boss)
            {
                GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.gallyStressed);
            }
            else
            {
                switch (m_BossBlock.id)
                {
                    case 1:
                        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss1stressed);
                        break;
                    case 2:
                        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss2stressed);
                        break;
                }
            }

            // Capped at 3. A grounded main boss keeps 3, so each later turn with a knight in range
            // reaches the third branch again.
            if (StressCount < 3)
            {
                StressCount+=1;
            }

            AreaTileCreate();
            // The stress bar is spawned fresh at level 1. AttackToKnight destroys it after an
            // attack, and an attack resets the count to 0.
            if (StressCount == 1)
            { 
                if (StressBar != null)
				{
					Destroy(StressBar);
					StressBar = null;
				}
				StressBar = Instantiate(Resources.Load("Prefabs_v2/HUD(InGame) Puzzle Navi/Boss/Boss Status (Stress)")) as GameObject;
				StressBar.name = "Boss Status (Stress)";
				Transform StressTransform = StressBar.GetComponent<Transform>();
				StressTransform.parent = GameObject.Find("Location (StressBar)").GetComponent<Transform>();
				StressTransform.localPosition = Vector3.zero;
				StressTransform.localScale = Vector3.one;

                GetStress.StressPoint1.SetActive(true);
			}
            else if (StressCount == 2)
            {
                GetStress.StressPoint2.SetActive(true);
            }
            else if (StressCount>=3)
			{
                if (GSingletonMono<RPStageManager>.Inst.moves <= 0)
				{
					m_LostStage = true;
                    // Dropping back to 2 means the next find reaches the third branch again.
                    StressCount = 2;
                    PlayContinue();
                }
                else
				{
                   
                    if (m_isFlying == false && m_BossType == BossType.Boss)
					{
                        GetStress.StressPoint3.SetActive(true);
                        PlayContinue();

					}
                    else
                    {
                        // Resets stress and switches to BossAttack. BossAttackTime holds off new
                        // actions until AttackToKnight finishes and hands the turn back.
                        GetStress.StressPoint3.SetActive(true);
                        StressCount = 0;
                        m_BossBlock.eState = RPBlock.E_STATE.BossAttack;
                        BossAttackTime = true;

                    }

                } 
			}
			FindKnight = false;
		}
		else
		{
            // Only levels 1 and 2 decay; 0 and 3 are left as they are.
            if (StressCount == 1)
            {
                StressCount -= 1;
                GetStress.StressPoint1.SetActive(false);
            }
            else if (StressCount == 2)
            {
                StressCount -= 1;
                GetStress.StressPoint2.SetActive(false);
            }
            TargetKnight = null;
        }
		// Cleared so later BlockTypeCheck calls, such as the one in BossBlockChange, accept only
		// Normal blocks.
		StressUpdate = false;
	}

    /// <summary>
    /// Marks each block in BossAttackArea with a tile under "Tiles" at that block's local position,
    /// scaled to TileScale, and triggers its show animation. It then empties the list so the next
    /// find starts fresh.
    /// </summary>
    public void AreaTileCreate()
    {
        for (int i = 0; i < BossAttackArea.Count; i++)
        {
            GameObject AttackArea = Instantiate(Resources.Load("Prefabs_v2/Tile/Tile_BossAttackArea")) as GameObject;
            Transform AreaTransform = AttackArea.GetComponent<Transform>();

            AreaTransform.parent = GameObject.Find("Tiles").GetComponent<Transform>();
            AreaTransform.localPosition = BossAttackArea[i].gameObject.transform.localPosition;
            AreaTransform.localScale = TileScale;

            Animator AttackAreaAnimator = AttackArea.GetComponentInChildren<Animator>();
            AttackAreaAnimator.SetTrigger("AttackArear Show");
        }
        BossAttackArea.Clear();
    }
    /// <summary>
    /// Mid-boss 1 fires a bullet and sets its AttackTime and Particle; mid-boss 2 fires its own
    /// bullet. The main boss spawns a hit effect on the target knight and sets BossAttacking. The
    /// coroutine then waits for both attack flags to go false. After that it removes the stress
    /// bar, clears BossAttackTime and hands the turn back.
    /// </summary>
    public IEnumerator AttackToKnight()
	{
        if (m_BossType == BossType.MBoss1)
        {
            GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss1/mBoss1 (attack)");

            Projectile = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Boss1-Bullet")) as GameObject;
            ProjectileTs = Projectile.GetComponent<Transform>();

            ProjectileTs.parent = GameObject.Find("Location (Bullet)").GetComponent<Transform>();
            ProjectileTs.localPosition = Vector3.zero;
            ProjectileTs.localScale = Vector3.one;

            BossAttack = Projectile.GetComponentInChildren<RPBossAttack>();
            BossAttack.AttackTime = true;
            BossAttack.Particle = BossAttack.gameObject;
        }
        else if(m_BossType == BossType.MBoss2)
        {
            GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/mBoss2/mBoss2 (attack)");

            Projectile = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Boss2-Bullet")) as GameObject;
            ProjectileTs = Projectile.GetComponent<Transform>();

            ProjectileTs.parent = GameObject.Find("Location (Bullet)").GetComponent<Transform>();
            ProjectileTs.localPosition = Vector3.zero;
            ProjectileTs.localScale = Vector3.one;

            BossAttack = Projectile.GetComponentInChildren<RPBossAttack>();
        }
        else
        {
           
            GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.gallyAttack);

            string HitEffect = null;
            HitEffect = "Prefabs_v2/Fx/Boss/Fx Boss-Damage";

            GameObject AttackFx = Instantiate(Resources.Load(HitEffect)) as GameObject;
            Transform AttackFxTransform = AttackFx.GetComponent<Transform>();
            // The effect is parented to the knight so it appears on that block; this needs
            // TargetKnight from KightFind.
            AttackFxTransform.parent = TargetKnight.gameObject.transform;
            AttackFxTransform.localPosition = Vector3.zero;
            AttackFxTransform.localScale = Vector3.one;

            BossAttack = AttackFx.GetComponentInChildren<RPBossAttack>();

            BossAttacking = true;
        }
        // Stays null if the spawned prefab has no RPBossAttack child, and then target and
        // direction are not passed.
        if (BossAttack != null)
        {
            BossAttack.Target = TargetKnight;
            BossAttack.DamageLR = FindKinghtTs();
        }
       
        // Waits for the mid-boss attack flag first, then the main boss flag.
        while(RPBossAttack.MBossAttacking)
        {
            yield return null;
        }
        while (BossAttacking)
        {
            yield return null;
        }
        Destroy(StressBar);
        BossAttackTime = false;
        PlayContinue();
    }
    /// <summary>
    /// Returns -1 when the knight's column is left of the boss's and 1 otherwise, including the
    /// same column. For example, boss x 5 and knight x 3 give -1.
    /// </summary>
    public int FindKinghtTs()
    {
        Vector2 BossPos = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel(m_BossBlock.tmCache.localPosition);
        Vector2 KnightPos = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel(TargetKnight.tmCache.localPosition);
        
        if (BossPos.x > KnightPos.x)
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// Returns every boss and boss-field block to the pool, nulls its grid cell, then hands the
    /// turn back.
    /// </summary>
    public void BossDie()
	{
		for (int y = 0; y < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.y; ++y)
		{
			for (int x = 0; x < GSingletonMono<RPStageManager>.Inst.blockManager.m_mapData.m_ptBlockCount.x; ++x)
			{
				if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] == null)
					continue;
				if (GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.MBoss
					|| GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.MBossField
					|| GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.Boss
					|| GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].m_eType == RPBlock.E_TYPE.BossField)
				{
                    GSingletonMono<GPoolManager>.Inst.Delete(GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y].gameObject);
                    GSingletonMono<RPStageManager>.Inst.blockManager.m_blocks[x, y] = null;
				}
			}
		}
        PlayContinue();
    }

    /// <summary>
    /// Spawns the dust effect at the boss block. If a takeoff is pending, it also finishes it by
    /// switching to the flying idle and clearing DownToAirTime, which releases BehaviorPattern's
    /// wait.
    /// </summary>
    public void BossCreateToDust()
    {
        GameObject FlyAttack = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Boss-Dust")) as GameObject;
        Transform FlyAttackPostion = FlyAttack.GetComponent<Transform>();

        FlyAttackPostion.parent = gameObject.GetComponent<Transform>().parent.parent;
        FlyAttackPostion.localPosition = gameObject.GetComponent<Transform>().parent.localPosition;
        FlyAttackPostion.localScale = Vector3.one;

        if (DownToAirTime == true)
        {
            m_BossBlock.eState = RPBlock.E_STATE.BossFlyIdle;
            DownToAirTime = false;
        }
    }

    /// <summary>
    /// Each of these one-line methods only plays sound. AddRnd is given a RPVoiceList field, while
    /// Add is given a path built from rootSFX or rootVOICE.
    /// </summary>
    public void MBoss1Attack()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss1Attack);
    }
    public void MBoss1Defeat()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss1Defeat);
    }
    public void MBoss1Jump()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss1Jump);
    }
    public void MBoss1Landing()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss1Land);
    }

    /// <summary>
    /// Death voices use a fixed clip path under rootVOICE instead of a RPVoiceList set.
    /// </summary>
    public void MBoss1Die()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootVOICE + "MBoss-1/VOICE mBoss-1 (die)-2");
    }
    public void MBoss2Attack()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss2Attack);
    }
    public void MBoss2Defeat()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss2Defeat);
    }
    public void MBoss2Jump()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss2Jump);
    }
    public void MBoss2Landing()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.mBosss2Land);
    }

    public void MBoss2Die()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootVOICE + "MBoss-2/VOICE mBoss-2 (die)-3");
    }
    /// <summary>
    /// Main boss sounds; the voice sets passed to AddRnd come from RPVoiceList fields.
    /// </summary>
    public void BossDefeat()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.gallyDefeat);
    }
    public void BossWing()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Boss/Boss (wing)");
    }
    public void BossLanding()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.gallyLanding);
    }
    public void BossDieVoice()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootVOICE + "Cat/VOICE Cat(Die)-5");
    }
    public void BossJump()
    {
        GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.gallyJump);
    }
    /// <summary>
    /// Effect sounds for the main boss, each a fixed clip under rootSFX.
    /// </summary>
    public void FxBossAttack()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX +"InGame/Boss/Boss (attack)");
    }
    public void FxBossJump()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Boss/Boss (jump)");
    }
    public void FxBossLanding()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX +  "InGame/Boss/Boss (landing)");
    }
    /// <summary>
    /// Move sound for the main boss; mid-boss move sounds are played in MovePoint instead.
    /// </summary>
    public void FxBossMove()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Boss/Boss (move)");
    }
}
