/*
 * Builds and runs a grid puzzle board from an RPMapData. Load turns each map cell into a pooled
 * RPBlock, adds clickable footstep markers, picks corner tiles from a double-resolution occupancy
 * grid, and lays out deco tiles and slots. It also records special blocks such as the knight. The
 * m_blocks grid, indexed [x, y] with y growing downward on screen, is the shared state that every
 * query and mutation scans or edits, and GetSel2Pos and GetPos2Sel convert between cells and local
 * positions. Load must fill the grids before Start, SlotInit and the other methods index them,
 * because most loops read every cell. Public static flags such as WizardMap and KnightMove carry
 * board facts to other classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RPBlockManager : MonoBehaviour
{
   
    /// <summary>
    /// Parents for block objects, tile objects and footstep markers, found in Awake as the Block,
    /// Tiles and Road children.
    /// </summary>
    private GameObject m_goBlockP = null;
    private GameObject m_goTileP = null;
    private GameObject m_goRoadP = null;
    public List<Transform> m_Tiles = new List<Transform>();

    /// <summary>
    /// Replaced by the argument of Load. Its m_ptBlockCount sizes every grid here, and Load also
    /// rewrites its m_blocks when it moves boss cells.
    /// </summary>
    public RPMapData m_mapData = new RPMapData();
    /// <summary>
    /// Side of one square cell in local units: floor(74 * m_fScale) after Load, so 74 at the
    /// default scale. Every cell-to-position conversion uses it.
    /// </summary>
    private Vector2 m_ptBlockSize = Vector2.zero;
    /// <summary>
    /// Scale applied to blocks, tiles, footsteps and the cell size; nothing here changes it from 1.
    /// </summary>
    private float m_fScale = 1f;

    /// <summary>
    /// Set by other code to start a shake; ShakeItemEffect clears it once ShakeTime has elapsed.
    /// </summary>
    public static bool ShakeCheck = false;
    /// <summary>
    /// Grids sized [columns, rows] by Load. A null entry in m_blocks means the cell currently has
    /// no block, for example after MoveBlock or DestroyDoor.
    /// </summary>
    public RPBlock[,] m_blocks = null;
    private RPSlot[,] m_slots = null;
    private GameObject[,] m_goFootStep = null;

    /// <summary>
    /// Scratch list reused by SearchOverMatch, SearchReSort and SearchNormalBlock. The last two
    /// return this same list, so the next such call clears a caller's earlier result.
    /// </summary>
    private List<RPBlock> m_listReSort = new List<RPBlock>();
    /// <summary>
    /// Blocks replaced by bridges in AddBridge; they are handed back to the pool only in OnDisable.
    /// </summary>
    private List<RPBlock> m_listDelete = new List<RPBlock>();

    /// <summary>
    /// Special blocks remembered by _CreateBlock when a block of that type is created. With several
    /// of one type the last one created wins, and Boss and MBoss share m_blockBoss.
    /// </summary>
    private RPBlock m_blockKnight = null;
    private RPBlock m_blockPrincess = null;
    private RPBlock m_blockDoor = null;
    private RPBlock m_blockRescuer = null;
    private RPBlock m_blockMerchant = null;
    private RPBlock m_blockKing = null;
    private RPBlock m_blockCamp = null;
    private RPBlock m_blockWizard = null;
    private RPBlock m_blockBoss = null;
    private RPBlock m_blockPrincess2 = null;

    /// <summary>
    /// Static flags shared with other classes. Load sets WizardMap and PrincessMap, IsEnableMove
    /// sets KnightMove, WizardMove, PrincessMove and SecletMove, and PrincessDamage is only read
    /// here. Because they are static, their values outlive this component.
    /// </summary>
    public static bool KnightMove = false;
    public static bool WizardMap = false;
    public static bool WizardMove = false;
    public static bool PrincessMap = false;
    public static bool PrincessMove = false;
    public static bool PrincessDamage = false;
    public static bool SecletMove = false;


    /// <summary>
    /// Cells, not positions, found by Start: the last goal-type block and the last Key or
    /// TorchLight in row-major order. SearchFootBlock orders its flood fill toward ArrivePoint.
    /// </summary>
    public static Vector2 ArrivePoint = Vector2.zero;
    public static Vector2 KeyPoint = Vector2.zero;
    /// <summary>
    /// Every UISprite under the tiles made by Load, so SetColorTile can tint the whole floor.
    /// </summary>
    private List<UISprite> m_listTile = new List<UISprite>();

    /// <summary>
    /// For each column, the row of the first non-Empty block from the top, or the last row when the
    /// whole column is Empty. SlotInit makes that row the Create slot, and GetBlockFillAmount
    /// measures against it.
    /// </summary>
    private int[] m_nBeginY = null;

    /// <summary>
    /// Local position of the first block Load creates, used as the anchor of the deco tile grid;
    /// m_PosCheck marks it as recorded.
    /// </summary>
    private Vector2 m_ptStartSize = Vector2.zero;
    /// <summary>
    /// Running position of the next deco tile while Load lays them out.
    /// </summary>
    private Vector2 m_ptDecoSize = Vector2.zero;
    /// <summary>
    /// Board rest position captured in Start; the shake is offset around it and returns to it.
    /// </summary>
    private Vector2 SaveVector = Vector2.zero;

    /// <summary>
    /// Set true by Load when it meets a Rescuer cell.
    /// </summary>
    public static bool RescuerWizardMap = false;

    /// <summary>
    /// Shake length in seconds of accumulated frame time, and shake radius in local units.
    /// </summary>
    private float ShakeTime  = 0.25f;
    private float ShakeAmount = 3.5f;

    /// <summary>
    /// Set by MakeBridge and exposed through isBridge; nothing here clears it.
    /// </summary>
    private bool m_IsBridge = false;
    private bool m_PosCheck = false;
    /// <summary>
    /// FirstCheck and SettingCheck drive the deco layout in Load; TimeCheck accumulates shake time.
    /// </summary>
    private bool FirstCheck = false;
    private bool SettingCheck = false;
    private float TimeCheck = 0.0f;

    /// <summary>
    /// Set by MonsterCheck when it makes a monster beside the princess attack.
    /// </summary>
    public bool AttackPrincess = false;
    private bool LastPrincess;

    private List<RPBlock[,]> m_FieldBlock = new List<RPBlock[,]>();

    private RPBlock[,] m_BossBlock;

    /// <summary>
    /// Boss placement layout: cells taken from mapData.Boss_In_Point and consumed one per swap in
    /// Load.
    /// </summary>
    private List<Vector2> m_BossPoint = new List<Vector2>();
    private List<Vector2> m_BossLocation = new List<Vector2>();
    /// <summary>
    /// Cells that already received a boss-type cell during Load, so reaching them later creates the
    /// boss instead of swapping again. Cleared at the end of Load.
    /// </summary>
    public List<Vector2> m_BossType = new List<Vector2>();
    private RPMapData.E_BLOCK_TYPE ChangeType = RPMapData.E_BLOCK_TYPE.Block;
    /// <summary>
    /// Set once a boss layout is picked, so later boss cells in the same scan keep swapping along
    /// that layout.
    /// </summary>
    private bool m_RandCheck = false;

    /// <summary>
    /// Log and Coin items on the board, recounted by CheckLogCoin and checked against the map
    /// limits in AddBlock.
    /// </summary>
    private int nLogCount = 0;
    private int nCoinCount = 0;

    /// <summary>
    /// Set by IsMakeBridge: true when the river is above or below the knight, which makes AddBridge
    /// use the vertical bridge prefab.
    /// </summary>
    private bool BridgeDir = false;

    // for get property function
    public RPMapData mapData { get { return m_mapData; } }
    public float scaleRate { get { return m_fScale; } }

    /// <summary>
    /// Vector2 fields converted to Vector3 with z = 0.
    /// </summary>
    public Vector3 blockSize { get { return m_ptBlockSize; } }
    public Vector3 blockCount { get { return m_mapData.m_ptBlockCount; } }

    public RPBlock[,] blocks { get { return m_blocks; } }
    public RPSlot[,] slots { get { return m_slots; } }
    public GameObject[,] goFootStep { get { return m_goFootStep; } }
    public RPBlock blockKnight { get { return m_blockKnight; } }

    public RPBlock blockBoss { get { return m_blockBoss; } }
    public RPBlock blockPrincess2 { get { return m_blockPrincess2; } }
    public RPBlock blockWizard { get { return m_blockWizard; } }

    public RPBlock blockPrincess { get { return m_blockPrincess; } }
    public RPBlock blockDoor { get { return m_blockDoor; } }
    public RPBlock blockCamp { get { return m_blockCamp; } }
    /// <summary>
    /// True while any block on the board reports isMoving; null cells are skipped.
    /// </summary>
    public bool isMoving
    {
        get
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
                {
                    if (null == m_blocks[x, y])
                        continue;

                    if (m_blocks[x, y].isMoving)
                        return true;
                }
            }

            return false;
        }
    }

    public bool isMonsterAttack
    {
        get
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
                {
                    if (null == m_blocks[x, y])
                        continue;

                    if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster && m_blocks[x, y].monsterAttack.isAttacking)
                        return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// True when any Monster-type block is on the board, whatever its state.
    /// </summary>
    public bool isSummon
    {
        get
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
                {
                    if (null == m_blocks[x, y])
                        continue;

                    if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster)
                        return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// True only while WizardMap is set and at least one Monster, MBoss or Boss block remains.
    /// </summary>
    public bool isWizard
    {
        get
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
                {
                    if (null == m_blocks[x, y])
                        continue;

                    if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster&&WizardMap ||
                        m_blocks[x,y].m_eType == RPBlock.E_TYPE.MBoss && WizardMap ||
                        m_blocks[x,y].m_eType == RPBlock.E_TYPE.Boss && WizardMap)
                        return true;
                }
            }

            return false;
        }
    }

    public bool isBridge { get { return m_IsBridge; } }

    /// <summary>
    /// Transform.Find returns null for a missing child, so all three of these children must exist
    /// under this object.
    /// </summary>
    private void Awake()
    {
        m_goBlockP= transform.Find("Block").gameObject;
        m_goTileP = transform.Find("Tiles").gameObject;
        m_goRoadP = transform.Find("Road").gameObject;
    }

    /// <summary>
    /// On disable, blocks and bridge-replaced blocks go back to the pool and footsteps are
    /// destroyed. m_blocks itself is kept while m_slots and m_goFootStep are dropped, so Load must
    /// run again before slots are used.
    /// </summary>
    private void OnDisable()
    {
        // When the pool singleton is not valid, nothing is released and every grid stays as it is.
        if (!GSingletonMono<GPoolManager>.IsValid())
            return;

        // delete object
        if( null != m_blocks )
        {
            for( int y=0; y<m_mapData.m_ptBlockCount.y; ++y )
            {
                for( int x=0; x<m_mapData.m_ptBlockCount.x; ++x )
                {
                    if (null == m_blocks[x, y])
                        continue;

                    GSingletonMono<GPoolManager>.Inst.Delete(m_blocks[x, y].gameObject);
                }
            }
        }

        if( null != m_goFootStep )
        {
            for( int y=0; y<m_mapData.m_ptBlockCount.y; ++y )
            {
                for( int x=0; x<m_mapData.m_ptBlockCount.x; ++x )
                {
                    Destroy(m_goFootStep[x, y]);
                }
            }
            m_goFootStep = null;
        }

        if( 0 < m_listDelete.Count )
        {
            for( int i=0,iMax=m_listDelete.Count; i<iMax; ++i )
                GSingletonMono<GPoolManager>.Inst.Delete(m_listDelete[i].gameObject);

            m_listDelete.Clear();
        }

        m_slots = null;
    }

    /// <summary>
    /// True for the five boss-related map types: Boss, MBoss1, MBoss2, BossField and MBossField.
    /// </summary>
    public bool BossCheck(RPMapData mapData,int x,int y)
    {
        if(mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.Boss || mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.MBoss1 || mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.MBoss2
           || mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.BossField || mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.MBossField)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Picks the layout family for a boss cell. It returns true (MBossPoint keys) for MBoss1,
    /// MBoss2 and MBossField, and false (BossPoint keys) for Boss, BossField and any other type.
    /// </summary>
    public bool BossTypeChek(RPMapData mapData,int x,int y)
    {
        if(mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.Boss || mapData.m_blocks[x,y]== RPMapData.E_BLOCK_TYPE.BossField)
        {
            return false;
        }
        else if(mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.MBoss1 || mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.MBoss2 ||
                mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.MBossField)
        {
            return true;
        }

        return false;
    }

    // create field function
    public bool Load(RPMapData mapData)
    {
        // Builds the board for one map. It sizes the grids and creates one block per cell, moving
        // boss cells along a random layout as it goes. It then adds footsteps, per-column start
        // rows, slots, edge sprite types for Door, Castle and River runs, corner tiles and deco
        // tiles, and finally nudges the board by column count. Cells are created row by row (y
        // outer, x inner). Later stages read m_blocks[x, y].m_eType without null checks, so every
        // cell must have received a block. Princess, Rescuer, Wizard and Princess2 cells also set
        // stage state and static flags. Always returns true.
        m_mapData = mapData;

        // Square cells: both sides use 74 * scale, floored to whole units.
        m_ptBlockSize.x = Mathf.Floor(74f * m_fScale);
        m_ptBlockSize.y = Mathf.Floor(74f * m_fScale);

        // init field
        m_blocks = new RPBlock[(int)m_mapData.m_ptBlockCount.x, (int)m_mapData.m_ptBlockCount.y];
        m_slots = new RPSlot[(int)m_mapData.m_ptBlockCount.x, (int)m_mapData.m_ptBlockCount.y];
        m_nBeginY = new int[(int)m_mapData.m_ptBlockCount.x];

        for( int y=0; y<m_mapData.m_ptBlockCount.y; ++y )
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                // Block cells become a random normal block. IsCreate is true here, so the initial
                // fill never yields a Log or Coin.
                if (m_mapData.m_blocks[x, y] == RPMapData.E_BLOCK_TYPE.Block)
                {
                    m_blocks[x, y] = AddBlock(x, y, true);
                } 
                else if(BossCheck(m_mapData,x,y) && m_BossType.Contains(new Vector2(x,y)) == false)
                {
                    // The first boss cell of the scan picks a layout at random. The re-roll
                    // repeats while Obstacle_Test is true, so a layout is kept only once at least
                    // one of its cells holds a Block or a boss type. The random index spans the
                    // whole Boss_In_Point count and is joined to the key prefix chosen by
                    // BossTypeChek.
                    if(!m_RandCheck && BossTypeChek(m_mapData,x,y))
                    {
                        int nRand = Random.Range(0, m_mapData.Boss_In_Point.Count);
                        m_BossPoint = new List<Vector2>(m_mapData.Boss_In_Point["MBossPoint" + nRand]); 
                        while (Obstacle_Test(m_BossPoint)) 
                        {
                            nRand = UnityEngine.Random.Range(0, m_mapData.Boss_In_Point.Count);
                            m_BossPoint = new List<Vector2>(m_mapData.Boss_In_Point["MBossPoint" + nRand]); 
                        }
                        m_RandCheck = true;
                       
                    }else if (!m_RandCheck && !BossTypeChek(m_mapData,x,y))
                    {
                        int nRand = Random.Range(0, m_mapData.Boss_In_Point.Count);
                        m_BossPoint = new List<Vector2>(m_mapData.Boss_In_Point["BossPoint" + nRand]); 
                        while(Obstacle_Test(m_BossPoint))
                        {
                            nRand = UnityEngine.Random.Range(0, m_mapData.Boss_In_Point.Count);
                            m_BossPoint = new List<Vector2>(m_mapData.Boss_In_Point["BossPoint" + nRand]);
                        }
                        m_RandCheck = true;
                    }
                    // Only one pass runs, because of the break. The boss type here is swapped with
                    // the type at the layout's first cell, that cell is recorded in m_BossType and
                    // dropped from the layout, and --x with the continue makes the scan revisit
                    // this cell. Example: MBoss1 at (2,1) with layout cell (4,3) holding Block
                    // leaves Block at (2,1), created on the revisit. MBoss1 moves to (4,3) and is
                    // created when the scan reaches it, since that cell is in m_BossType.
                    for(int k = 0;k < m_BossPoint.Count; k++)
                    {
                        ChangeType = m_mapData.m_blocks[x, y];
                        m_mapData.m_blocks[x, y] = m_mapData.m_blocks[(int)m_BossPoint[k].x, (int)m_BossPoint[k].y];
                        m_mapData.m_blocks[(int)m_BossPoint[k].x, (int)m_BossPoint[k].y] = ChangeType;
                        m_BossType.Add(new Vector2((int)m_BossPoint[k].x, (int)m_BossPoint[k].y));
                        m_BossPoint.Remove(m_BossPoint[k]);
                        --x;
                        break;
                    }
                    continue;
                }else
                {
                    // create block
                    m_blocks[x, y] = _CreateBlock("Prefabs_v2/Block/" + m_mapData.m_blocks[x, y].ToString(), x, y);
                }
                // Each new block's vTarget starts at its own cell center, the same starting point
                // AddSummon, AddBridge and ChangeBlock give their blocks.
                m_blocks[x, y].vTarget = m_blocks[x, y].tmCache.localPosition;
                // save
                if (m_PosCheck == false)
                {
                    m_ptStartSize = m_blocks[x, y].tmCache.localPosition;
                    m_PosCheck = true;
                }


                // 마지막 Princess
                if (m_mapData.m_blocks[x,y]== RPMapData.E_BLOCK_TYPE.Princess && GSingletonMono<RPUserManager>.Inst.LastPrincess == false && GSingletonMono<RPStageManager>.Inst.stageID == 174)
                    GSingletonMono<RPStageManager>.Inst.LastPrincess = true;
                else if (m_mapData.m_blocks[x,y]== RPMapData.E_BLOCK_TYPE.Princess)
                    GSingletonMono<RPStageManager>.Inst.LastPrincess = false;


                // RescuerMap occupied
                if(m_mapData.m_blocks [x,y]==RPMapData.E_BLOCK_TYPE.Rescuer)
                {
                    // A Rescuer cell sets the static RescuerWizardMap flag and shows the rescuer
                    // still cut. The Princess checks just above set the stage's LastPrincess: true
                    // only on stage ID 174 when the user flag is not yet set, false otherwise.
                    RescuerWizardMap = true;
                    RPUIPopupRescuerMap.RescuerStillCut();
                }

                if(m_mapData.m_blocks[x,y]==RPMapData.E_BLOCK_TYPE.Wizard)
                {
                    WizardMap = true;
                }
                if(m_mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.Princess2)
                {
                    // A Princess2 cell turns on princess mode: it sets the static flag, fills
                    // stage princess HP from the map maximum, and adds the HUD objects from
                    // PrincessUI.
                    PrincessMap = true;
                    GSingletonMono<RPStageManager>.Inst.PrincessHp = m_mapData.maxPrincessHp;
                    PrincessUI();
                }
            }
        }

        // Boss relocation is done, so the placed-cell list is emptied for the next Load. The road
        // grid below has two subcells per block plus a one-cell border, for example 16 x 20 for a
        // 7 x 9 board.
        m_BossType.Clear();
        // road check result
        int[,] nRoadCheckResult = new int[
            ((int)m_mapData.m_ptBlockCount.x + 1) * 2,
            ((int)m_mapData.m_ptBlockCount.y + 1) * 2];

        // create footstep
        m_goFootStep = new GameObject[(int)m_mapData.m_ptBlockCount.x, (int)m_mapData.m_ptBlockCount.y];
        // Every non-Empty cell gets a hidden footstep at its center, whose click goes to
        // RPStageManager.OnClickMove, and marks its own 2 x 2 subcells in nRoadCheckResult.
        for (int i = 0; i < m_mapData.m_ptBlockCount.y; ++i)
        {
            for( int j=0; j<m_mapData.m_ptBlockCount.x; ++j)
            {
                if (m_blocks[j, i].m_eType == RPBlock.E_TYPE.Empty)
                    continue;

                m_goFootStep[j, i] = Instantiate(Resources.Load("Prefabs_v2/Block/FootStep")) as GameObject;
                m_goFootStep[j, i].transform.parent = m_goRoadP.transform;
                m_goFootStep[j, i].transform.localPosition = GetSel2Pos(j, i);
                m_goFootStep[j, i].transform.localScale = new Vector3(m_fScale, m_fScale, 1f);
                m_goFootStep[j, i].SetActive(false);
                UIEventListener.Get(m_goFootStep[j, i]).onClick += GSingletonMono<RPStageManager>.Inst.OnClickMove;

                for( int n=0; n<2; ++n )
                {
                    for( int m=0; m<2; ++m )
                    {
                        // Cell (j, i) fills subcells x = 2j+1..2j+2 and y = 2i+1..2i+2, so the
                        // first and last subcell rows and columns are border that no cell touches.
                        // Example: cell (0,0) fills (1,1), (2,1), (1,2) and (2,2).
                        nRoadCheckResult[(1 + j * 2) + m, (1 + i * 2) + n] = 1;
                    }
                }
            }
        }

        // get begin y for slot
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            // Scans down each column and stops at the first non-Empty block; if none is found, the
            // last row is kept. Example: Empty, Empty, Normal gives 2.
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                m_nBeginY[x] = y;
                if (m_blocks[x, y].m_eType != RPBlock.E_TYPE.Empty)
                    break;
            }
        }

        // create slot
        for( int y=0; y<m_mapData.m_ptBlockCount.y; ++y )
        {
            for( int x=0; x<m_mapData.m_ptBlockCount.x; ++x )
            {
                // Slots are created for every cell here but get their types and blocks only in
                // SlotInit.
                m_slots[x, y] = new RPSlot();
            }
        }

        // Door, Castle and River blocks get an edge sprite from their same-type neighbours. Top,
        // Center or Bottom come from the cells above (y - 1) and below, then HTop, HCenter or
        // HBottom from left and right; the horizontal checks run last and override. Example: River
        // at (3,2) with River only at (3,3) gets Top; add River at (2,2) and (4,2) and it ends as
        // HCenter. An isolated cell keeps its prefab's sprite type.
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Door ||
                    m_blocks[x, y].m_eType == RPBlock.E_TYPE.Castle ||
                    m_blocks[x, y].m_eType == RPBlock.E_TYPE.River)
                {
                    if (_IsEqualType(x, y - 1, m_blocks[x, y].m_eType) == false &&
                        _IsEqualType(x, y + 1, m_blocks[x, y].m_eType) == true)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.Top;
                    }

                    if (_IsEqualType(x, y - 1, m_blocks[x, y].m_eType) == true &&
                        _IsEqualType(x, y + 1, m_blocks[x, y].m_eType) == true)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.Center;
                    }

                    if (_IsEqualType(x, y - 1, m_blocks[x, y].m_eType) == true &&
                        _IsEqualType(x, y + 1, m_blocks[x, y].m_eType) == false)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.Bottom;
                    }

                    if (_IsEqualType(x - 1, y, m_blocks[x, y].m_eType) == false &&
                        _IsEqualType(x + 1, y, m_blocks[x, y].m_eType) == true)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.HTop;
                    }

                    if (_IsEqualType(x - 1, y, m_blocks[x, y].m_eType) == true &&
                        _IsEqualType(x + 1, y, m_blocks[x, y].m_eType) == true)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.HCenter;
                    }

                    if (_IsEqualType(x - 1, y, m_blocks[x, y].m_eType) == true &&
                        _IsEqualType(x + 1, y, m_blocks[x, y].m_eType) == false)
                    {
                        m_blocks[x, y].spriteType = RPBlock.E_SPRITE_TYPE.HBottom;
                    }
                }
            }
        }

        m_listTile.Clear();
        // create tile
        for ( int y=0; y< ((int)m_mapData.m_ptBlockCount.y + 1) * 2; y+=2 )
        {
            // One tile per grid corner, (columns + 1) x (rows + 1) of them. The prefab name is
            // four digits read from the 2 x 2 subcells around the corner: top-left, top-right,
            // bottom-left and bottom-right neighbouring cell, each 1 where that cell is not Empty.
            // Example: with only cell (0,0) filled, corner (0,0) loads Tile_0001 and corner (1,1)
            // loads Tile_1000.
            for( int x=0; x < ((int)m_mapData.m_ptBlockCount.x + 1) * 2; x+=2 )
            {
                // load prefab
                string strResID = "Prefabs_v2/Tile/Tile_"
                    + nRoadCheckResult[(x + 0), (y + 0)].ToString()
                    + nRoadCheckResult[(x + 1), (y + 0)].ToString()
                    + nRoadCheckResult[(x + 0), (y + 1)].ToString()
                    + nRoadCheckResult[(x + 1), (y + 1)].ToString();

                GameObject goTile = Instantiate(Resources.Load(strResID)) as GameObject;
                Transform tmTile = goTile.transform;

                // transform init
                tmTile.parent = m_goTileP.transform;
                // The non-centered form places tile (tx, ty) on the shared corner at (74 tx, -74
                // ty), so corner (0,0) sits at the board's top-left origin.
                tmTile.localPosition = GetSel2Pos((x / 2) - 1, (y / 2) - 1, false);
                tmTile.localScale = new Vector3(m_fScale, m_fScale, 1f);

                // Only direct children that carry a UISprite are collected for SetColorTile.
                for( int j=0, jMax=tmTile.childCount; j<jMax; ++j )
                {
                    UISprite uiSprite = tmTile.GetChild(j).GetComponent<UISprite>();
                    if( null != uiSprite )
                    {
                        m_listTile.Add(uiSprite);
                    }
                }
            }
        }

        // Deco
        for (int y = 0; y !=  (int)m_mapData.m_ptBlockCount.y; ++y)
        {
            // Deco tiles form a checkerboard. One is made per cell, stepped right by one cell size
            // from m_ptStartSize and down one row per y. It is then destroyed unless x and y have
            // the same parity and the cell is not Empty. Example: (0,0) and (1,1) keep theirs;
            // (1,0) and (0,1) lose theirs.
            for (int x = 0; x != (int)m_mapData.m_ptBlockCount.x; ++x)
            {
                if (y % 2 == 0)
                    SettingCheck = false;
                else if (y % 2 == 1)
                    SettingCheck = true;

                // load prefab
                string strResID = "Prefabs_v2/Tile/Tile_Deco";

                GameObject goTile = Instantiate(Resources.Load(strResID)) as GameObject;
                Transform tmTile = goTile.transform;

                // transform init
                tmTile.parent = m_goTileP.transform;
                // FirstCheck marks that the first deco tile of this Load has taken m_ptStartSize;
                // later rows reset only x.
                if (x == 0 && FirstCheck == false)
                {
                    m_ptDecoSize = m_ptStartSize;
                    tmTile.localPosition = m_ptDecoSize;
                    tmTile.localScale = new Vector3(m_fScale, m_fScale, 1f);
                    FirstCheck = true;
                }
                else if (x == 0)
                {
   
                    m_ptDecoSize.x = m_ptStartSize.x;
                    tmTile.localPosition = m_ptDecoSize;
                    tmTile.localScale = new Vector3(m_fScale, m_fScale, 1f);
                }
                else if (x != 0)
                {
                    m_ptDecoSize.x += m_ptBlockSize.y;
                    tmTile.localPosition = m_ptDecoSize;
                    tmTile.localScale = new Vector3(m_fScale, m_fScale, 1f);
                }

                // Odd rows drop even columns and even rows drop odd columns; Empty cells drop
                // theirs in any row.
                if ((SettingCheck && x % 2 == 0) || (m_mapData.m_blocks[x,y] == RPMapData.E_BLOCK_TYPE.Empty))
                    Destroy(goTile);
                else if (!SettingCheck && x % 2 == 1)
                    Destroy(goTile);


                // After the last cell, both first-time flags are reset, so the next Load records a
                // fresh start position.
                if(x+1 == m_mapData.m_ptBlockCount.x && y+1 == m_mapData.m_ptBlockCount.y)
                {
                    FirstCheck = false;
                    m_PosCheck = false;
                }


            }
            // Rows move down, matching the negative y of GetSel2Pos.
            m_ptDecoSize.y -= m_ptBlockSize.y;
        }

        // Fixed offsets for boards 6 to 10 columns wide are added to the current local position;
        // other widths keep it.
        Vector3 vPos = transform.localPosition;
        switch ((int)m_mapData.m_ptBlockCount.x)
        {
            case 6:
                vPos.x += 39;
                vPos.y += -80;
                break;
            case 7:
                vPos.x = vPos.x;
                vPos.y += -38;
                break;
            case 8:
                vPos.x = vPos.x;
                vPos.y = vPos.y;
                break;
            case 9:
                vPos.x = vPos.x;
                vPos.y += 12;
                break;
            case 10:
                vPos.x = vPos.x;
                vPos.y += 26;
                break;
        }
        transform.localPosition = vPos;

        // good
        return true;
    }

    // PrincessUI
    public void PrincessUI()
    {
        // Creates the princess status HUD under the scene object Puzzle Navi and the princess
        // mission marker under Location (Mark), both at zero offset and unit scale.
        // GameObject.Find needs both objects present and active.
        GameObject m_goPrincesssHp = Instantiate(Resources.Load("Prefabs_v2/HUD(InGame) Puzzle Navi/Princess/Princess Status")) as GameObject;
        m_goPrincesssHp.name = "Princess Status";

        Transform m_tmPrincessHp = m_goPrincesssHp.GetComponent<Transform>();
        m_tmPrincessHp.parent = GameObject.Find("Puzzle Navi").GetComponent<Transform>();
        m_tmPrincessHp.transform.localPosition = Vector3.zero;
        m_tmPrincessHp.transform.localScale = Vector3.one;

        GameObject m_goMissionPrincess = Instantiate(Resources.Load("Prefabs_v2/HUD(InGame) Puzzle Navi/Main Mission/Mission-Princess")) as GameObject;
        Transform m_tmMissionPrincess = m_goMissionPrincess.GetComponent<Transform>();
        m_tmMissionPrincess.parent = GameObject.Find("Location (Mark)").GetComponent<Transform>();
        m_tmMissionPrincess.transform.localPosition = Vector3.zero;
        m_tmMissionPrincess.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Returns false as soon as any listed cell holds Block or a boss type, and true otherwise,
    /// including for an empty list. Load re-rolls its layout while this is true.
    /// </summary>
    public bool Obstacle_Test(List<Vector2> Point)
    {
        for(int i = 0;i < Point.Count; i++)
        {
            int nX, nY;
            nX = (int)Point[i].x;
            nY = (int)Point[i].y;

            if(m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.Block ||
                m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.Boss ||
                m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.BossField ||
                m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.MBoss1 ||
                m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.MBoss2 ||
                m_mapData.m_blocks[nX,nY] == RPMapData.E_BLOCK_TYPE.MBossField)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Cell center of (nX, nY).
    /// </summary>
    public Vector3 GetSel2Pos(int nX, int nY)
    {
        return GetSel2Pos(nX, nY, true);
    }
    /// <summary>
    /// Maps a cell to a local position, with x growing right and y growing down as negative values.
    /// Centered, it gives (37 + 74 nX, -37 - 74 nY) at the default size, so (2,1) gives (185,
    /// -111). Otherwise it gives the cell's bottom-right corner, (74 + 74 nX, -74 - 74 nY). z is
    /// always 0.
    /// </summary>
    public Vector3 GetSel2Pos(int nX, int nY, bool IsCenter)
    {
        // return value
        Vector3 vLocalPos = Vector3.zero;

        if (IsCenter)
        {
            // get local position
            vLocalPos.x = (m_ptBlockSize.x / 2f) + (nX * m_ptBlockSize.x);
            vLocalPos.y = -(m_ptBlockSize.y / 2f) - (nY * m_ptBlockSize.y);
        }
        else
        {
            vLocalPos.x = (m_ptBlockSize.x) + (nX * m_ptBlockSize.x);
            vLocalPos.y = -(m_ptBlockSize.y) - (nY * m_ptBlockSize.y);
        }

        return vLocalPos;
    }

    /// <summary>
    /// Inverse of the centered GetSel2Pos: (185, -111) gives (2, 1). The int cast truncates toward
    /// zero, so any x from one cell center up to just short of the next maps to the first cell, and
    /// slightly negative results also become 0.
    /// </summary>
    public Vector2 GetPos2Sel(Vector3 vLocalPos)
    {
        Vector2 ptSel = Vector2.zero;

        ptSel.x = (int)((vLocalPos.x - (m_ptBlockSize.x / 2f)) / m_ptBlockSize.x);
        ptSel.y = (int)((-(m_ptBlockSize.y / 2f) - vLocalPos.y) / m_ptBlockSize.y);

        return ptSel;
    }

    /// <summary>
    /// Fills listOverMatch with every Normal block whose same-ID connected group reaches the seed
    /// block's m_nOverMatchCount, each block listed once. A block with a count of 0 or less is
    /// never a seed. Example: a count of 3 on a block in a 4-block group adds all four. Overwrites
    /// m_listReSort.
    /// </summary>
    public void SearchOverMatch(List<RPBlock> listOverMatch)
    {
        listOverMatch.Clear();
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null != m_blocks[x, y] && RPBlock.E_TYPE.Normal == m_blocks[x, y].m_eType)
                {
                    if (0 < m_blocks[x, y].m_nOverMatchCount)
                    {
                        m_listReSort.Clear();
                        SearchSameBlock(x, y, m_blocks[x, y].m_nID, m_listReSort);

                        if (m_listReSort.Count >= m_blocks[x, y].m_nOverMatchCount)
                        {
                            for (int i = 0; i < m_listReSort.Count; ++i)
                            {
                                if (false == listOverMatch.Contains(m_listReSort[i]))
                                    listOverMatch.Add(m_listReSort[i]);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the Normal blocks reached from (nX, nY) through Normal neighbours, or an empty list
    /// if any block met on the way has a same-ID Normal neighbour. The start cell itself may be of
    /// any type. The result is m_listReSort, so later searches reuse it.
    /// </summary>
    public List<RPBlock> SearchReSort(int nX, int nY)
    {
        m_listReSort.Clear();

        if (_SearchReSort(nX, nY, true))
        {
            m_listReSort.Clear();
        }
        return m_listReSort;
    }

    public int GetNormalBlockCount()
    {
        int nCount = 0;

        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null != m_blocks[x, y] && RPBlock.E_TYPE.Normal == m_blocks[x, y].m_eType)
                    nCount++;
            }
        }

        return nCount;
    }

    /// <summary>
    /// Returns the shared m_listReSort filled with every Normal block in row-major order.
    /// </summary>
    public List<RPBlock> SearchNormalBlock()
    {
        m_listReSort.Clear();

        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null != m_blocks[x, y] && RPBlock.E_TYPE.Normal == m_blocks[x, y].m_eType)
                    m_listReSort.Add(m_blocks[x, y]);
            }
        }

        return m_listReSort;
    }

    /// <summary>
    /// Recursive four-way flood fill that collects Normal blocks with ID nID connected to (nX, nY).
    /// Contains stops revisits, and recursion depth grows with the group size. A start cell that
    /// does not match adds nothing.
    /// </summary>
    public void SearchSameBlock(int nX, int nY, int nID, List<RPBlock> listSelBlock)
    {
        if (_IsSameBlock(nX, nY, nID))
        {
            if (true == listSelBlock.Contains(m_blocks[nX, nY]))
                return;

            listSelBlock.Add(m_blocks[nX, nY]);
        }
        else
        {
            return;
        }

        SearchSameBlock(nX - 1, nY, nID, listSelBlock);
        SearchSameBlock(nX + 1, nY, nID, listSelBlock);
        SearchSameBlock(nX, nY - 1, nID, listSelBlock);
        SearchSameBlock(nX, nY + 1, nID, listSelBlock);
    }

    /// <summary>
    /// True for an in-range cell listed in the stage manager's m_ByteCheck cells.
    /// </summary>
    bool _IsFootBlock(int nX, int nY)
    {
        if (0 > nX || 0 > nY ||
            m_mapData.m_ptBlockCount.x <= nX || m_mapData.m_ptBlockCount.y <= nY)
            return false;

        Vector2 ptBlock = new Vector2(nX, nY);
        if (true == GSingletonMono<RPStageManager>.Inst.m_ByteCheck.Contains(ptBlock))
            return true;

        return false;
    }

    /// <summary>
    /// Depth-first flood fill over m_ByteCheck cells, adding each cell once to listFootBlock in
    /// visit order. Neighbour order favours ArrivePoint. In its column, the step toward its row
    /// comes first (down when ArrivePoint.y &gt; nY); in its row, the step toward its column comes
    /// first. Elsewhere, right comes first when ArrivePoint.x &gt;= nX, otherwise left.
    /// </summary>
    public void SearchFootBlock(int nX, int nY, List<Vector2> listFootBlock)
    {
        if (_IsFootBlock(nX, nY))
        {
            // add
            Vector2 ptBlock = new Vector2(nX, nY);
            if (true == listFootBlock.Contains(ptBlock))
                return;

            listFootBlock.Add(ptBlock);

        }
        else
        {

            return;

        }


        if ((int)ArrivePoint.x == nX)
        {
            if (ArrivePoint.y > nY)
            {
                SearchFootBlock(nX, nY + 1, listFootBlock);
                SearchFootBlock(nX - 1, nY, listFootBlock);
                SearchFootBlock(nX, nY - 1, listFootBlock);
                SearchFootBlock(nX + 1, nY, listFootBlock);

            }
            else
            {
                SearchFootBlock(nX, nY - 1, listFootBlock);
                SearchFootBlock(nX + 1, nY, listFootBlock);
                SearchFootBlock(nX, nY + 1, listFootBlock);
                SearchFootBlock(nX - 1, nY, listFootBlock);
            }
        }

        else if ((int)ArrivePoint.y == nY)
        {
            if (ArrivePoint.x > nX)
            {
                SearchFootBlock(nX + 1, nY, listFootBlock);
                SearchFootBlock(nX, nY + 1, listFootBlock);
                SearchFootBlock(nX - 1, nY, listFootBlock);
                SearchFootBlock(nX, nY - 1, listFootBlock);
            }

            else
            {
                SearchFootBlock(nX - 1, nY, listFootBlock);
                SearchFootBlock(nX, nY - 1, listFootBlock);
                SearchFootBlock(nX + 1, nY, listFootBlock);
                SearchFootBlock(nX, nY + 1, listFootBlock);
            }
        }

        // This block runs for every cell. When the cell shares ArrivePoint's row or column, all
        // four neighbours were already tried above and each accepted one is already listed, so
        // these calls return at once.
        if (ArrivePoint.x >= nX)
        {
            SearchFootBlock(nX + 1, nY, listFootBlock);
            SearchFootBlock(nX, nY + 1, listFootBlock);
            SearchFootBlock(nX - 1, nY, listFootBlock);
            SearchFootBlock(nX, nY - 1, listFootBlock);
        }
        else
        {
            SearchFootBlock(nX - 1, nY, listFootBlock);
            SearchFootBlock(nX, nY + 1, listFootBlock);
            SearchFootBlock(nX + 1, nY, listFootBlock);
            SearchFootBlock(nX, nY - 1, listFootBlock);
        }

    }


    /// <summary>
    /// Decides whether a selection may move. A selected block must touch the knight orthogonally,
    /// or touch Princess2 in princess mode or the wizard in wizard mode; cells come from GetPos2Sel
    /// of current positions. Returns true for knight only, helper only, or both, and both also sets
    /// SecletMove. Returns false when neither applies. The Move flags are static and not cleared at
    /// the start, so values left by earlier calls take part in the decision.
    /// </summary>
    public bool IsEnableMove(List<RPBlock> listSelBlock)
    {
        // get knight block pos
        Vector2 ptKnight = GetPos2Sel(m_blockKnight.tmCache.localPosition);

        
        for (int i = 0; i < listSelBlock.Count; ++i)
        {
            if (null == listSelBlock[i])
                continue;

            Vector2 ptSelBlock = GetPos2Sel(listSelBlock[i].tmCache.localPosition);

            // Orthogonal adjacency only; diagonal neighbours do not count.
            if ((ptKnight.x - 1 == ptSelBlock.x && ptKnight.y == ptSelBlock.y) ||
               (ptKnight.x + 1 == ptSelBlock.x && ptKnight.y == ptSelBlock.y) ||
               (ptKnight.x == ptSelBlock.x && ptKnight.y - 1 == ptSelBlock.y) ||
               (ptKnight.x == ptSelBlock.x && ptKnight.y + 1 == ptSelBlock.y))
            {
                KnightMove = true;

                break;
            }
        }

        if (WizardMap == true || PrincessMap == true)
        {
            Vector2 ptWizard = Vector2.zero;
            // Princess mode takes precedence when both map flags are set.
            if(PrincessMap)
            {
                ptWizard = GetPos2Sel(m_blockPrincess2.tmCache.localPosition);
            }else if(WizardMap)
            {
                ptWizard = GetPos2Sel(m_blockWizard.tmCache.localPosition);
            }

            

            for(int i = 0; i < listSelBlock.Count;++i)
            {
                if (null == listSelBlock[i])
                    continue;

                Vector2 ptSelBlock = GetPos2Sel(listSelBlock[i].tmCache.localPosition);


                if ((ptWizard.x - 1 == ptSelBlock.x && ptWizard.y == ptSelBlock.y) ||
               (ptWizard.x + 1 == ptSelBlock.x && ptWizard.y == ptSelBlock.y) ||
               (ptWizard.x == ptSelBlock.x && ptWizard.y - 1 == ptSelBlock.y) ||
               (ptWizard.x == ptSelBlock.x && ptWizard.y + 1 == ptSelBlock.y))
                {
                    if(PrincessMap == true)
                    {
                        PrincessMove = true;
                    }else if (WizardMap == true)
                    {
                        WizardMove = true;
                    }

                    break;
                }

            }

        }


        // Princess,Wizard X Knight Selet On
        if (((KnightMove == true) && (WizardMove == false)) && (PrincessMove == false))
        {
            // Knight-only case: KnightMove is cleared again before returning, while in the both
            // case below it stays set.
            KnightMove = false;
            return true;
        }
        else if ((KnightMove == false && WizardMove == true && WizardMap == true) || (KnightMove == false && PrincessMove == true&&PrincessMap == true))
        {
            return true;
        }
        else if ((KnightMove == true && WizardMove == true && WizardMap == true) || (KnightMove == true && PrincessMove == true && PrincessMap == true))
        {
            // Both the knight and the helper are adjacent to the selection.
            SecletMove = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True while any CampFire block remains.
    /// </summary>
    public bool IsSearch()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.CampFire)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// False while any Key or TorchLight block remains; true once none is left.
    /// </summary>
    public bool IsHaveKey()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null != m_blocks[x, y] && m_blocks[x, y].m_eType == RPBlock.E_TYPE.Key || null != m_blocks[x, y] && m_blocks[x,y].m_eType == RPBlock.E_TYPE.TorchLight)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Counts moving blocks in column nX below row nY (larger y), not including nY itself.
    /// </summary>
    public int GetBlockMovingCount(int nX, int nY)
    {
        int nMovingCount = 0;

        for (int y = nY + 1; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            if (null != m_blocks[nX, y] && m_blocks[nX, y].isMoving)
                ++nMovingCount;
        }

        return nMovingCount;
    }

    /// <summary>
    /// Recounts Log and Coin items. AddBlock reads these counts, so they are only as fresh as the
    /// last call here.
    /// </summary>
    public void CheckLogCoin()
    {
        nLogCount = 0;
        nCoinCount = 0;

        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                switch (m_blocks[x, y].m_eItem)
                {
                    case RPBlock.E_ITEM.Log:
                        nLogCount++;
                        break;

                    case RPBlock.E_ITEM.Coin:
                        nCoinCount++;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Creates a random block. Normal IDs come from m_mapData.m_listUseBlock and load prefab
    /// Block-(ID + 1). When IsCreate is false, one extra draw slot is added for a Log if the map
    /// allows logs, fewer than maxLimitLog are on the board, and the stage has collected fewer than
    /// completeLog. One more slot is added for a Coin by the same rules.
    /// </summary>
    public RPBlock AddBlock(int nX, int nY, bool IsCreate)
    {
        int nRand = 0;
        bool IsLog = false;

        if (false == IsCreate)
        {
            if (0 < m_mapData.maxLimitLog &&
                nLogCount < m_mapData.maxLimitLog &&
                mapData.completeLog > GSingletonMono<RPStageManager>.Inst.GetItemCount(RPBlock.E_ITEM.Log))
            {
                nRand += 1;
                IsLog = true;
            }

            if (0 < m_mapData.maxLimitCoin &&
                nCoinCount < m_mapData.maxLimitCoin &&
                mapData.completeCoin > GSingletonMono<RPStageManager>.Inst.GetItemCount(RPBlock.E_ITEM.Coin))
            {
                nRand += 1;
            }
        }

        // Example: four use-block IDs with both extras gives a roll of 0 to 5, where 0-3 are
        // normal, 4 is Log and 5 is Coin. With only the coin extra, 4 means Coin.
        nRand = Random.Range(0, m_mapData.m_listUseBlock.Count + nRand);

        if (nRand >= m_mapData.m_listUseBlock.Count)
        {
            if (nRand == m_mapData.m_listUseBlock.Count)
            {
                if (IsLog)
                {
                    return _CreateBlock("Prefabs_v2/Block/Log", nX, nY);
                }
                else
                {
                    return _CreateBlock("Prefabs_v2/Block/Coin", nX, nY);
                }
            }
            else
            {
                return _CreateBlock("Prefabs_v2/Block/Coin", nX, nY);
            }
        }
        else
        {
            // normal block

            return _CreateBlock(m_mapData.m_listUseBlock[nRand] + 1, nX, nY);
        }
    }

    /// <summary>
    /// Spawns the summoner effect at a cell center under the block parent and hands it to the stage
    /// manager as SummonsEffect.
    /// </summary>
    public void ShowSummonShowFx(int nX, int nY)
    {
        // load prefab

        GameObject goHealth = Instantiate(Resources.Load("Prefabs_v2/Fx/Fx-Helper (Summoner)")) as GameObject;
        Transform tmHealth = goHealth.transform;

        tmHealth.parent = m_goBlockP.transform;
        tmHealth.localPosition = GetSel2Pos(nX, nY);
        tmHealth.localScale = new Vector3(m_fScale, m_fScale, 1f);

        GSingletonMono<RPStageManager>.Inst.SummonsEffect = goHealth;
    }

    /// <summary>
    /// Puts a Fellow block at (nX, nY), replacing the grid entry, unless the stage is already won.
    /// Its attack count is capped at 4: 7 becomes 4, 2 stays 2.
    /// </summary>
    public void AddSummon(int nAttackCount, int nX, int nY)
    {
        // check success
        if (true == GSingletonMono<RPStageManager>.Inst.isSuccess)
            return;

        // set attack count
        RPBlock eBlock = _CreateBlock("Prefabs_v2/Block/Fellow", nX, nY);
        eBlock.attackCount = Mathf.Min(4, nAttackCount);
        m_blocks[nX, nY] = eBlock;
        m_blocks[nX, nY].vTarget = m_blocks[nX, nY].tmCache.localPosition;
    }

    /// <summary>
    /// Replaces the block at (nX, nY) with a bridge, vertical when BridgeDir is set, so
    /// IsMakeBridge must run first to set it. The replaced block waits in m_listDelete until
    /// OnDisable.
    /// </summary>
    public void AddBridge(int nX, int nY)
    {

        RPBlock blockB = null;
        if (BridgeDir)
        {
            blockB = _CreateBlock("Prefabs_v2/Block/Bridge (vertical)", nX, nY);
        }
        else
        {
            blockB = _CreateBlock("Prefabs_v2/Block/Bridge", nX, nY);
        }
        m_listDelete.Add(m_blocks[nX, nY]);
        m_blocks[nX, nY] = blockB;
        m_blocks[nX, nY].vTarget = m_blocks[nX, nY].tmCache.localPosition;

    }

    /// <summary>
    /// Gives every slot its coordinates and role. Empty or fixed blocks make a Fixed slot with no
    /// block. Otherwise the column's m_nBeginY row becomes the Create slot, using the map's
    /// per-column m_IsCreateBlock, and other rows are Normal. A null cell still gets a role, with a
    /// null block. Needs the slots and m_nBeginY from Load.
    /// </summary>
    public void SlotInit()
    {
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
            {
                // init data
                m_slots[x, y].m_nX = x;
                m_slots[x, y].m_nY = y;

                // check empty
                if (null != m_blocks[x, y])
                {
                    if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Empty ||
                        m_blocks[x, y].isFixed == true)
                    {
                        m_slots[x, y].m_eType = RPSlot.E_TYPE.Fixed;
                        m_slots[x, y].m_block = null;
                        continue;
                    }
                }

                if (y == m_nBeginY[x])
                {
                    m_slots[x, y].m_eType = RPSlot.E_TYPE.Create;
                    m_slots[x, y].m_IsCreateBlock = m_mapData.m_IsCreateBlock[x];
                }
                else
                {
                    m_slots[x, y].m_eType = RPSlot.E_TYPE.Normal;
                    m_slots[x, y].m_IsCreateBlock = false;
                }
                m_slots[x, y].m_block = m_blocks[x, y];
                m_slots[x, y].UpdateParent();
            }
        }
    }

    /// <summary>
    /// Updates each column from the bottom row (highest y) up to row 0, and runs every Update call
    /// before any UpdateCross.
    /// </summary>
    public void SlotCheck()
    {
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            for (int y = (int)m_mapData.m_ptBlockCount.y - 1; y >= 0; --y)
            {
                m_slots[x, y].Update();
            }
        }

        // cross check
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            for (int y = (int)m_mapData.m_ptBlockCount.y - 1; y >= 0; --y)
            {
                m_slots[x, y].UpdateCross();
            }
        }
    }

    /// <summary>
    /// Updates every slot except (nX, nY), with Update going top-down and UpdateCross going
    /// bottom-up. Returns true once the block that slot held at the time of the call has stopped
    /// moving, so the slot must hold a block.
    /// </summary>
    public bool SlotEndMoveing(int nX, int nY)
    {
        // get block
        RPBlock eBlock = m_slots[nX, nY].m_block;

        // slot check
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (nX == x && nY == y)
                    continue;

                m_slots[x, y].Update();
            }
        }

        // cross check
        for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
        {
            for (int y = (int)m_mapData.m_ptBlockCount.y - 1; y >= 0; --y)
            {
                if (nX == x && nY == y)
                    continue;

                m_slots[x, y].UpdateCross();
            }
        }

        return (!eBlock.isMoving);
    }

    /// <summary>
    /// True only when no slot has m_IsMoving set.
    /// </summary>
    public bool SlotIsEndMoveing()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (m_slots[x, y].m_IsMoving == true)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the block of the first slot in row-major order whose real parent is (nX, nY), or
    /// null when none points there. That slot's block may itself be null.
    /// </summary>
    public RPBlock FindSlotParent(int nX, int nY)
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (m_slots[x, y].m_nRealParentX == nX &&
                    m_slots[x, y].m_nRealParentY == nY)
                {
                    return m_slots[x, y].m_block;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// When the slot holds a block and is not Fixed, returns the m_blocks entry at the cell rather
    /// than the slot's own block. Returns null when out of range and otherwise.
    /// </summary>
    public RPBlock FindSlotNormalBlock(int nX, int nY)
    {
        if (0 > nX || (int)m_mapData.m_ptBlockCount.x <= nX ||
            0 > nY || (int)m_mapData.m_ptBlockCount.y <= nY)
        {
            return null;
        }

        if (null != m_slots[nX, nY].m_block &&
            m_slots[nX, nY].m_eType != RPSlot.E_TYPE.Fixed)
        {
            return m_blocks[nX, nY];
        }

        return null;
    }

    /// <summary>
    /// Returns the ID of a block flagged isDestroy. Returns -1 when out of range, empty, not
    /// flagged, or while the boss is flying.
    /// </summary>
    public int CheckDestroyBlock(int x, int y)
    {
        if (0 > x || (int)m_mapData.m_ptBlockCount.x <= x ||
            0 > y || (int)m_mapData.m_ptBlockCount.y <= y ||
            null == m_blocks[x, y] || true == BossStatusManager.m_isFlying)
            return -1;

        if (m_blocks[x, y].isDestroy)
        {
            return m_blocks[x, y].m_nID;
        }
        return -1;
    }

    /// <summary>
    /// True when the cell holds a Key or a TorchLight.
    /// </summary>
    public bool CheckKeyBlock(int x, int y)
    {
        if (0 > x || (int)m_mapData.m_ptBlockCount.x <= x ||
            0 > y || (int)m_mapData.m_ptBlockCount.y <= y ||
            null == m_blocks[x, y])
        {
            return false;
        }

        if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.TorchLight)
            return true;

        return (RPBlock.E_TYPE.Key == m_blocks[x, y].m_eType);
    }
    /// <summary>
    /// True when the cell holds the recorded princess, rescuer, merchant, king or camp block. The
    /// cell is known to be non-null, so unset (null) fields never match.
    /// </summary>
    public bool CheckPrincess(int x, int y)
    {
        if (0 > x || (int)m_mapData.m_ptBlockCount.x <= x ||
            0 > y || (int)m_mapData.m_ptBlockCount.y <= y ||
            null == m_blocks[x, y])
        {
            return false;
        }

        return (m_blockPrincess == m_blocks[x, y] ||
                m_blockRescuer == m_blocks[x, y] ||
                m_blockMerchant == m_blocks[x, y] ||
                m_blockKing == m_blocks[x, y] ||
                m_blockCamp == m_blocks[x, y]);
    }

    /// <summary>
    /// Needs Load to have filled the grid, since every cell's m_eType is read without a null check.
    /// Saves the rest position for the shake. Sets ArrivePoint to the last goal block in row-major
    /// order (Princess, CampFire, King, Merchant, Rescuer, Boss or MBoss) and KeyPoint to the last
    /// Key or TorchLight. With none found, the static values stay as they were.
    /// </summary>
    private void Start()
    {
        SaveVector = gameObject.transform.localPosition;

        for(int y = 0;y < mapData.m_ptBlockCount.y; ++y)
        {
            for(int x = 0;x < mapData.m_ptBlockCount.x; ++x)
            {
                if(m_blocks[x,y].m_eType == RPBlock.E_TYPE.Princess ||m_blocks[x,y].m_eType == RPBlock.E_TYPE.CampFire || m_blocks[x,y].m_eType == RPBlock.E_TYPE.King||
                    m_blocks[x,y].m_eType == RPBlock.E_TYPE.Merchant || m_blocks[x,y].m_eType == RPBlock.E_TYPE.Rescuer || m_blocks[x,y].m_eType == RPBlock.E_TYPE.Boss ||
                    m_blocks[x,y].m_eType == RPBlock.E_TYPE.MBoss)
                {
                    ArrivePoint = GetPos2Sel(m_blocks[x,y].tmCache.localPosition);
                }
                else if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Key || m_blocks[x,y].m_eType == RPBlock.E_TYPE.TorchLight)
                {
                    KeyPoint = GetPos2Sel(m_blocks[x, y].tmCache.localPosition);
                }
            }
        }
    }
    
    /// <summary>
    /// Coroutine that moves the board each frame to a random point within 3.5 units of SaveVector.
    /// It runs while ShakeCheck is set and less than ShakeTime (0.25 s) of frame time has passed.
    /// When time runs out it clears ShakeCheck, resets the timer and puts the board back.
    /// SaveVector is a Vector2, so z becomes 0.
    /// </summary>
    public IEnumerator ShakeItemEffect()
    {
        while(ShakeCheck && TimeCheck < ShakeTime)
        {
            transform.localPosition = SaveVector + Random.insideUnitCircle * ShakeAmount;

            TimeCheck += Time.deltaTime;
            if(TimeCheck >= ShakeTime)
            {
                ShakeCheck = false;
                TimeCheck = 0.0f;
                transform.localPosition = SaveVector;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Advances monster turns. A Monster with no sleep left (sleepCount &lt;= 0) gains one attack
    /// count; one with sleepCount exactly 1 loses its sleep pill stun effect instead. Higher counts
    /// change nothing here.
    /// </summary>
    public void UpdateMonsterAttackCount()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                
                    if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster)
                    {
                        if (m_blocks[x, y].sleepCount <= 0)
                            m_blocks[x, y].attackCount++;
                        else if (m_blocks[x, y].sleepCount == 1)//sleeppill impact
                        {
                            // GetComponentInChildren<Transform> returns the block's own transform,
                            // and enumerating a Transform yields its direct children, so only
                            // direct children are checked by name.
                            foreach (Transform Child in m_blocks[x, y].gameObject.GetComponentInChildren<Transform>())//find child object
                            {
                                if (Child.gameObject.name == "Fx-Helper (SleepPill) Stun(Clone)")
                                {
                                    Destroy(Child.gameObject);
                                }
                            }
                        }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first Summon-type block in row-major order whose attack count has reached 0 or
    /// less; null otherwise.
    /// </summary>
    public RPBlock CheckSummonAttackCount() // when summon when summon attack count finish return summon status
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if(m_blocks[x,y].m_eType == RPBlock.E_TYPE.Summon)
                {
                    if (m_blocks[x, y].attackCount <= 0)
                        return m_blocks[x, y];
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the first Summon-type block in row-major order, or null.
    /// </summary>
    public RPBlock FindSummon() // check is there summon block then return it
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Summon)
                    return m_blocks[x,y];
                
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first Wizard block in row-major order, or null; nothing is attacked here.
    /// </summary>
    public RPBlock WizardAttack()
    {
        for(int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            
            for(int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Wizard)
                    return m_blocks[x, y];
            }
        }

        return null;
    }
    /// <summary>
    /// Starts an attack for every Monster that IsEnableAttack allows. Each one plays a random
    /// monster voice, takes SwapAttack when isMoveAttack holds and Attack otherwise, and has its
    /// attack count reset to 0. Returns the ID of the last such monster in row-major order, or -1
    /// if none attacked.
    /// </summary>
    public int MonsterID()
    {
        int nResult = -1;
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster && m_blocks[x, y].IsEnableAttack())
                {
                    GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.monsterAttack);
                    if(m_blocks[x,y].isMoveAttack())
                        m_blocks[x, y].eState = RPBlock.E_STATE.SwapAttack;
                    else
                        m_blocks[x, y].eState = RPBlock.E_STATE.Attack;
                    nResult = m_blocks[x,y].m_nID;
                    ResetMobAttackCount(m_blocks[x,y]);
                }
            }
        }

        return nResult;
    }

    /// <summary>
    /// Checks only the left and right neighbours of (x, y). With PrincessDamage set, a Monster
    /// there is put into PrincessAttack state by MonsterCheck; the right side is checked first and
    /// short-circuits the left. If that does not return, the result is true when Princess2 stands
    /// to the left or right.
    /// </summary>
    public bool PrincessAttack(int x,int y)
    {
        if (PrincessDamage == true && MonsterCheck(x+1,y) == true || (PrincessDamage == true && MonsterCheck(x-1,y) == true))
            return true;

        if (PrincessCheck(x + 1, y) == true || PrincessCheck(x - 1, y) == true)
            return true;

        return false;
    }

    /// <summary>
    /// Has side effects: on a Monster it also sets AttackPrincess and switches the monster to
    /// PrincessAttack.
    /// </summary>
    public bool MonsterCheck(int x,int y)
    {
        if (0 > x || (int)m_mapData.m_ptBlockCount.x <= x ||
            0 > y || (int)m_mapData.m_ptBlockCount.y <= y ||
            null == m_blocks[x, y])
            return false;

        if(m_blocks[x,y].m_eType == RPBlock.E_TYPE.Monster)
        {
            AttackPrincess = true;
            m_blocks[x,y].eState = RPBlock.E_STATE.PrincessAttack;
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the in-range cell holds Princess2.
    /// </summary>
    public bool PrincessCheck(int x,int y)
    {
        if (0 > x || (int)m_mapData.m_ptBlockCount.x <= x ||
            0 > y || (int)m_mapData.m_ptBlockCount.y <= y ||
            null == m_blocks[x, y])
            return false;

        if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Princess2)
            return true;

        return false;
    }
    /// <summary>
    /// Only Monster blocks have their count reset; other types are left alone.
    /// </summary>
    public void ResetMobAttackCount(RPBlock resetTarget)
    {
        if (resetTarget.m_eType == RPBlock.E_TYPE.Monster)
            resetTarget.attackCount = 0;
    }

    /// <summary>
    /// Rerolls a Normal block in place. The old block goes back to the pool, and AddBlock with
    /// IsCreate false creates the replacement, which may be a Log or Coin. The change effect plays
    /// only when the ID differs. Other types and empty or out-of-range cells are ignored.
    /// </summary>
    public void ChangeBlock(int nX, int nY)
    {
        if (0 > nX || (int)m_mapData.m_ptBlockCount.x <= nX ||
            0 > nY || (int)m_mapData.m_ptBlockCount.y <= nY ||
            null == m_blocks[nX, nY])
            return;

        // check normal block
        if (RPBlock.E_TYPE.Normal != m_blocks[nX, nY].m_eType)
            return;

        // delete
        int nOldID = m_blocks[nX, nY].m_nID;
        GSingletonMono<GPoolManager>.Inst.Delete(m_blocks[nX, nY].gameObject);

        m_blocks[nX, nY] = AddBlock(nX, nY, false);
        m_blocks[nX, nY].vTarget = m_blocks[nX, nY].tmCache.localPosition;

        if ((nOldID - m_blocks[nX, nY].m_nID) != 0)
        {
            GameObject goTile = Instantiate(Resources.Load("Prefabs_v2/Fx/MonsterAttack/Fx ChangeBlock")) as GameObject;
            Transform tmTile = goTile.transform;

            // transform init
            tmTile.parent = m_blocks[nX, nY].transform.parent;
            tmTile.localPosition = m_blocks[nX, nY].tmCache.localPosition;
            tmTile.localScale = m_blocks[nX, nY].transform.localScale;
        }
    }

    /// <summary>
    /// Swaps two grid entries, points each block's vTarget at the other's current position, and
    /// marks both isEndMoving. Does nothing when the target holds a Monster. Both cells must hold
    /// blocks.
    /// </summary>
    public void SwapBlock(int nX, int nY, int nNewX, int nNewY)
    {
        RPBlock blockOld = m_blocks[nX, nY];
        RPBlock blockNew = m_blocks[nNewX, nNewY];

        // check block type
        if (blockNew.m_eType == RPBlock.E_TYPE.Monster)
            return;

        // swap
        m_blocks[nX, nY].vTarget = m_blocks[nNewX, nNewY].tmCache.localPosition;
        m_blocks[nNewX, nNewY].vTarget = m_blocks[nX, nY].tmCache.localPosition;
        // Both targets above were set while the indices still named the original blocks; only now
        // are the entries exchanged.
        m_blocks[nX, nY] = blockNew;
        m_blocks[nNewX, nNewY] = blockOld;

        m_blocks[nX, nY].isEndMoving = true;
        m_blocks[nNewX, nNewY].isEndMoving = true;
    }

    /// <summary>
    /// Moves the block from (nX, nY) to (nNewX, nNewY), aiming it at the object currently in the
    /// target cell, which must therefore be non-null. That entry is overwritten and the source cell
    /// becomes null.
    /// </summary>
    public void MoveBlock(int nX, int nY, int nNewX, int nNewY)
    {
        // move
        m_blocks[nX, nY].vTarget = m_blocks[nNewX, nNewY].tmCache.localPosition;
        m_blocks[nNewX, nNewY] = m_blocks[nX, nY];
        m_blocks[nX, nY] = null;

        m_blocks[nNewX, nNewY].isEndMoving = true;
    }

    /// <summary>
    /// Returns the first River next to the knight, trying left, right, above, then below. Sets
    /// BridgeDir to false for left or right and true for above or below. Returns null when there is
    /// none.
    /// </summary>
    public RPBlock IsMakeBridge()
    {
        Vector2 ptKnight = m_blockKnight.ptSel;

        if(_IsEqualType((int)ptKnight.x - 1, (int)ptKnight.y, RPBlock.E_TYPE.River))
        {
            BridgeDir = false;
            return m_blocks[(int)ptKnight.x - 1, (int)ptKnight.y];
        }
        else if (_IsEqualType((int)ptKnight.x + 1, (int)ptKnight.y, RPBlock.E_TYPE.River))
        {
            BridgeDir = false;
            return m_blocks[(int)ptKnight.x + 1, (int)ptKnight.y];
        }
        else if (_IsEqualType((int)ptKnight.x, (int)ptKnight.y - 1, RPBlock.E_TYPE.River))
        {
            BridgeDir = true;
            return m_blocks[(int)ptKnight.x, (int)ptKnight.y -1];
        }
        else if (_IsEqualType((int)ptKnight.x, (int)ptKnight.y + 1, RPBlock.E_TYPE.River))
        {
            BridgeDir = true;
            return m_blocks[(int)ptKnight.x, (int)ptKnight.y + 1];
        }
        return null;
    }

    /// <summary>
    /// Same search as IsMakeBridge, for a DoorKeeper beside the knight, without touching BridgeDir.
    /// </summary>
    public RPBlock IsDoorKeeper()
    {
        Vector2 ptKnight = m_blockKnight.ptSel;

        if(_IsEqualType((int)ptKnight.x -1,(int)ptKnight.y,RPBlock.E_TYPE.DoorKeeper))
        {
            return m_blocks[(int)ptKnight.x - 1, (int)ptKnight.y];
        } else if(_IsEqualType((int)ptKnight.x + 1, (int)ptKnight.y, RPBlock.E_TYPE.DoorKeeper))
        {
            return m_blocks[(int)ptKnight.x + 1, (int)ptKnight.y];
        } else if (_IsEqualType((int)ptKnight.x, (int)ptKnight.y - 1, RPBlock.E_TYPE.DoorKeeper))
        {
            return m_blocks[(int)ptKnight.x, (int)ptKnight.y-1];
        } else if (_IsEqualType((int)ptKnight.x, (int)ptKnight.y + 1, RPBlock.E_TYPE.DoorKeeper))
        {
            return m_blocks[(int)ptKnight.x, (int)ptKnight.y + 1];
        }
        return null;
    }

    /// <summary>
    /// Needs a river beside the knight. IsMakeBridge finds it and sets BridgeDir, AddBridge puts a
    /// bridge there, and MoveBlock sends the knight to the bridge's position. Afterwards the river
    /// cell holds the knight and the knight's old cell is null. Plays two footstep sounds.
    /// </summary>
    public void MakeBridge()
    {
        Vector2 ptKnight = m_blockKnight.ptSel;
        RPBlock blockWater = IsMakeBridge();
        Vector2 ptWater = blockWater.ptSel;

        // delete and create
        AddBridge((int)ptWater.x, (int)ptWater.y);

        MoveBlock((int)ptKnight.x, (int)ptKnight.y, (int)ptWater.x, (int)ptWater.y);
        m_IsBridge = true;

        // sound
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/FootStep");
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/FootStep",false,null,0.2f);
    }

    /// <summary>
    /// Plays the unlock sound, returns every Door block to the pool, and leaves those cells null.
    /// </summary>
    public void DestroyDoor()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Unlock level");

        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Door)
                {
                    GSingletonMono<GPoolManager>.Inst.Delete(m_blocks[x, y].gameObject);
                    m_blocks[x, y] = null;
                }
            }
        }
    }
    /// <summary>
    /// True only when no Door remains and at least one DoorKeeper does; any Door, wherever it falls
    /// in the scan, gives false.
    /// </summary>
    public bool IsDestroyDoorKeeper()
    {
        bool IsEnable = false;
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Door)
                    return false;

                else if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.DoorKeeper)
                    IsEnable = true;
            }
        }
        return IsEnable;
    }

    /// <summary>
    /// Returns every DoorKeeper to the pool and nulls its cell.
    /// </summary>
    public void DestroyDoorKeeper()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.DoorKeeper)
                {
                    GSingletonMono<GPoolManager>.Inst.Delete(m_blocks[x, y].gameObject);
                    m_blocks[x, y] = null;
                }

            }
        }
    }

    /// <summary>
    /// Returns the first Monster, MBoss or Boss in row-major order, or null.
    /// </summary>
    public RPBlock FindMonster()
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                if (m_blocks[x, y].m_eType == RPBlock.E_TYPE.Monster || m_blocks[x,y].m_eType == RPBlock.E_TYPE.MBoss ||
                    m_blocks[x,y].m_eType== RPBlock.E_TYPE.Boss)
                    return m_blocks[x, y];
            }
        }

        return null;
    }

    /// <summary>
    /// Measures how far a falling block at vPos has entered its column's top row: 1 at the center
    /// of the m_nBeginY cell, 0 one cell size above it. Example with 74-unit cells: 37 units above
    /// the center gives 0.5. Columns outside the board give 0.
    /// </summary>
    public float GetBlockFillAmount(Vector3 vPos)
    {
        Vector2 ptSel = GetPos2Sel(vPos);

        // check x range
        if (0 > ptSel.x || m_nBeginY.Length <= ptSel.x)
            return 0f;

        // Only the column is taken from vPos; the row is the column's first non-Empty row.
        Vector2 ptEmptyPos = new Vector2(ptSel.x, m_nBeginY[(int)ptSel.x]);

        // get block position
        Vector3 vBlockPos = GetSel2Pos((int)ptEmptyPos.x, (int)ptEmptyPos.y);

        return 1f - ((vPos.y - vBlockPos.y) / m_ptBlockSize.y);
    }

    /// <summary>
    /// Tints every block whose type is not in listType with color, skipping those without a sprite.
    /// Blocks of a listed type keep their color; when IsButtonMsg is set, their UIButtonMessage is
    /// enabled or disabled per IsEnableButtonMsg.
    /// </summary>
    public void SetColor(List<RPBlock.E_TYPE> listType, Color color, bool IsButtonMsg, bool IsEnableButtonMsg)
    {
        for (int y = 0; y < m_mapData.m_ptBlockCount.y; ++y)
        {
            for (int x = 0; x < m_mapData.m_ptBlockCount.x; ++x)
            {
                if (null == m_blocks[x, y])
                    continue;

                bool IsEnable = false;
                for (int i = 0; i < listType.Count; ++i)
                {
                    if (m_blocks[x, y].m_eType == listType[i])
                    {
                        IsEnable = true;
                        break;
                    }
                }

                if( true == IsEnable)
                {
                    if (true == IsButtonMsg)
                    {
                        UIButtonMessage uiButtonMessage = m_blocks[x, y].GetComponent<UIButtonMessage>();
                        if( null != uiButtonMessage )
                            uiButtonMessage.enabled = IsEnableButtonMsg;

                    }
                }
                else
                {
                    if (null == m_blocks[x, y].m_uiSprite)
                        continue;

                    m_blocks[x, y].m_uiSprite.color = color;
                }
            }
        }
    }

    /// <summary>
    /// Tints every tile sprite gathered by Load.
    /// </summary>
    public void SetColorTile(Color color)
    {
        for( int i=0,iMax=m_listTile.Count; i<iMax; ++i )
        {
            m_listTile[i].color = color;
        }
    }

    // inside
    private bool _IsEqualType(int nX, int nY, RPBlock.E_TYPE eType)
    {
        // Used by the sprite-type pass in Load and by the neighbour searches; returns false out of
        // range or on a null cell.
        if (0 > nX || 0 > nY ||
            (int)m_mapData.m_ptBlockCount.x <= nX || (int)m_mapData.m_ptBlockCount.y <= nY)
        {
            return false;
        }

        if (null == m_blocks[nX, nY])
            return false;

        if (m_blocks[nX, nY].m_eType == eType)
            return true;

        return false;
    }

    /// <summary>
    /// True for an in-range Normal block with ID nID.
    /// </summary>
    private bool _IsSameBlock(int nX, int nY, int nID)
    {
        if (0 > nX || 0 > nY ||
            m_mapData.m_ptBlockCount.x <= nX || m_mapData.m_ptBlockCount.y <= nY)
            return false;

        if (null != m_blocks[nX, nY] &&
            RPBlock.E_TYPE.Normal == m_blocks[nX, nY].m_eType &&
            m_blocks[nX, nY].m_nID == nID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Depth-first walk behind SearchReSort. It returns true as soon as a visited cell has a
    /// same-ID Normal neighbour, which ends the whole walk. Otherwise Normal cells are added to
    /// m_listReSort and the walk continues into Normal neighbours. The root may be any non-null
    /// type but is listed only if Normal.
    /// </summary>
    private bool _SearchReSort(int nX, int nY, bool IsRoot)
    {
        // range check
        if (0 > nX || 0 > nY ||
            m_mapData.m_ptBlockCount.x <= nX || m_mapData.m_ptBlockCount.y <= nY)
        {
            return false;
        }

        // check null
        if (null == m_blocks[nX, nY])
            return false;

        // check type
        if (false == IsRoot)
        {
            if (RPBlock.E_TYPE.Normal != m_blocks[nX, nY].m_eType)
                return false;
        }

        // check duplication
        if (true == m_listReSort.Contains(m_blocks[nX, nY]))
            return false;

        // The root is compared by its own m_nID as well, so a non-Normal root with a matching
        // Normal neighbour also ends the walk.
        if (_IsSameBlock(nX - 1, nY, m_blocks[nX, nY].m_nID) ||
            _IsSameBlock(nX + 1, nY, m_blocks[nX, nY].m_nID) ||
            _IsSameBlock(nX, nY - 1, m_blocks[nX, nY].m_nID) ||
            _IsSameBlock(nX, nY + 1, m_blocks[nX, nY].m_nID))
        {
            return true;
        }

        if (RPBlock.E_TYPE.Normal == m_blocks[nX, nY].m_eType)
            m_listReSort.Add(m_blocks[nX, nY]);

        // recursive
        if (_SearchReSort(nX - 1, nY, false) ||
            _SearchReSort(nX + 1, nY, false) ||
            _SearchReSort(nX, nY - 1, false) ||
            _SearchReSort(nX, nY + 1, false))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Normal blocks use prefab Block-n. AddBlock passes the use-block ID plus one, so ID 0 loads
    /// Block-1.
    /// </summary>
    public RPBlock _CreateBlock(int nType, int x, int y)
    {
        return _CreateBlock("Prefabs_v2/Block/Block-" + nType.ToString(), x, y);
    }

    /// <summary>
    /// Takes a block object from the pool under the block parent, places it at the cell center at
    /// board scale, and activates it. It does not store the block in m_blocks; callers do that.
    /// </summary>
    public RPBlock _CreateBlock(string strResID, int x, int y)
    {

        GameObject go = GSingletonMono<GPoolManager>.Inst.Add(strResID, m_goBlockP.transform);
        RPBlock block = go.GetComponent<RPBlock>();
        // Normal and Monster blocks get click and drag-end handlers; special types are remembered
        // in their fields instead.
        switch (block.m_eType)
        {
            case RPBlock.E_TYPE.Normal:
            case RPBlock.E_TYPE.Monster:
                UIEventListener.Get(go).onClick += GSingletonMono<RPStageManager>.Inst.OnClickBlock;
                UIEventListener.Get(go).onDragEnd += GSingletonMono<RPShowGuide>.Inst.ShowBlockDrogGuide;
                break;

            case RPBlock.E_TYPE.Knight:
                m_blockKnight = block;
                break;

            case RPBlock.E_TYPE.Princess:
                m_blockPrincess = block;
                break;

            case RPBlock.E_TYPE.DoorKeeper:
                m_blockDoor = block;
                break;

            case RPBlock.E_TYPE.Rescuer:
                m_blockRescuer = block;
                break;

            case RPBlock.E_TYPE.Wizard:
                m_blockWizard = block;
                break;

            // Boss and MBoss both fill m_blockBoss.
            case RPBlock.E_TYPE.Boss:
                m_blockBoss = block;
                break;

            case RPBlock.E_TYPE.MBoss:
                m_blockBoss = block;
                break;

            case RPBlock.E_TYPE.Princess2:
                m_blockPrincess2 = block;
                break;

            case RPBlock.E_TYPE.Merchant:
                m_blockMerchant = block;
                break;
            case RPBlock.E_TYPE.King:
                m_blockKing = block;
                break;



            case RPBlock.E_TYPE.CampFire:
                m_blockCamp = block;
                break;
        }

        block.tmCache.localPosition = GetSel2Pos(x, y);
        block.tmCache.localScale = new Vector3(m_fScale, m_fScale, 1f);
        go.SetActive(true);

        return block;
    }
}
