/*
 * Parses a stage's text map into a grid of E_BLOCK_TYPE codes plus stage settings, and loads a
 * single map or a chain of linked maps from Resources. LoadMap picks resource names through
 * _LoadMap and runs Load on each text, producing one RPMapData per part. Load reads line by line:
 * keyword lines set the size, the usable and creatable block columns, score and limit values, and
 * boss point sets, while any other line is read as the next grid row. Numeric limits live in
 * GCryptValue wrappers that their properties create lazily. The Size line must come before
 * CreateBlock and grid rows, which write into arrays it allocates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//<-- 맵의 종류의 정리
/***
  맵 정리 :
  0  : 빈공간 ( 빈 공간만큼 우선 차서 넣고 , 다른 엘리먼트들이 있을 경우 1을 제외한 나머지 차지한 블럭에 생성)
  1  : 블럭
  2  : 기사
  3  : 공주
  4  : 돌
  5  : 체크포인트
  6  : 열쇠
  7  : 돈 1000
  8  : 보급 상자
  9  : 몬스터 1
  10 : 몬스터 2
  11 : 몬스터 3
  12 : 몬스터 4
  13 : 몬스터 5
  14 : 몬스터 6
  15 : 몬스터 7
  16 : 몬스터 8
  17 : 몬스터 9
  18 : 몬스터 10
  19 : 강물
  20 : 문지기
  21 : 성
  22 : 문
  23 : 장애물 1, 파괴 가능 Big Rock
  24 : 장애물 2, 파괴 가능 Totem
  25 : 장애물 3, 파괴 가능 Ruins
  26 : 장애물 4, 파괴 가능
  27 : 장애물 5, 파괴 가능
  28 : 장애물 6, 파괴 가능
  29 : 장애물 7, 파괴 가능
  30 : 장애물 8, 파괴 가능
  31 : 장애물 9, 파괴 가능
  32 : 장애물 10, 파괴 가능
  33 : 장애물 1, 파괴 불가능
  34 : 장애물 2, 파괴 불가능
  35 : 장애물 3, 파괴 불가능
  36 : 장애물 4, 파괴 불가능
  37 : 장애물 5, 파괴 불가능
  38 : 장애물 6, 파괴 불가능
  39 : 장애물 7, 파괴 불가능
  40 : 장애물 8, 파괴 불가능
  41 : 장애물 9, 파괴 불가능
  42 : 장애물 10, 파괴 불가능
  43 : 구조 대원
  44 : 마녀
  45 : 보스 1
  46 : 보스 2
  47 : 보스 
  48 : 중간 보스 맵
  49 : 보스 맵
  50 : 공주 2
  51 : 왕
  52 : 마을
  53 : 모닥불
  54 : 횃불
***/
//-->

public class RPMapData {
	// 블록 종류
	public enum E_BLOCK_TYPE {
		/// <summary>
		/// Values match the numeric codes in the map text. Load casts each parsed integer straight
		/// to this enum, so renumbering breaks existing map files.
		/// </summary>
		Empty					= 0,
		Block					= 1,
		Knight                  = 2,
		Princess                = 3,
		Rock                    = 4,
		CheckPoint              = 5,
        Key                     = 6,
        Coin					= 7,
        Log                     = 8,
        Monster1                = 9,
        Monster2                = 10,
        Monster3                = 11,
        Monster4                = 12,
        Monster5                = 13,
        Monster6                = 14,
        Monster7                = 15,
        Monster8                = 16,
        Monster9                = 17,
        Monster10               = 18,
		River                   = 19,
        DoorKeeper              = 20,
		Castle					= 21,
		Door					= 22,
		/// <summary>
		/// Breakable obstacles run contiguously from 23 to 32, and unbreakable ones from 33 to 42.
		/// </summary>
		Obstacle_Break_1		= 23,
		Obstacle_Break_2		= 24,
		Obstacle_Break_3		= 25,
		Obstacle_Break_4		= 26,
		Obstacle_Break_5		= 27,
		Obstacle_Break_6		= 28,
		Obstacle_Break_7		= 29,
		Obstacle_Break_8		= 30,
		Obstacle_Break_9		= 31,
		Obstacle_Break_10		= 32,
		Obstacle_NoneBreak_1	= 33,
		Obstacle_NoneBreak_2	= 34,
		Obstacle_NoneBreak_3	= 35,
		Obstacle_NoneBreak_4	= 36,
		Obstacle_NoneBreak_5	= 37,
		Obstacle_NoneBreak_6	= 38,
		Obstacle_NoneBreak_7	= 39,
		Obstacle_NoneBreak_8	= 40,
		Obstacle_NoneBreak_9	= 41,
		Obstacle_NoneBreak_10	= 42,
		Rescuer					= 43,
		Wizard					= 44,
		MBoss1					= 45,
		MBoss2					= 46,
		Boss					= 47,
        MBossField              = 48,
        BossField               = 49,
        Princess2               = 50,

        King                    = 51,   // 게임 맵 실험
        Merchant                = 52,   // 게임 맵 실험

		CampFire				= 53,
		TorchLight				= 54,

		/// <summary>
		/// Total is one past the last code and has no map meaning. A cast from an int never fails,
		/// so a code at or above it is stored as is.
		/// </summary>
		Total
	}

    // 맵 데이터
    public E_BLOCK_TYPE[,] m_blocks;
    /// <summary>
    /// Grid width in x and height in y. Load sets both from the one Size value, so maps are square.
    /// Both stay zero until a Size line is read.
    /// </summary>
    public Vector2 m_ptBlockCount = Vector2.zero;
    /// <summary>
    /// One flag per grid column, indexed by column and filled from the CreateBlock line.
    /// </summary>
    public bool[] m_IsCreateBlock;                          // true면 블록이 생성가능
    /// <summary>
    /// Holds the zero-based position of each 1 in the CheckBlock line. Repeated lines append, so
    /// duplicates can appear.
    /// </summary>
    public List<int> m_listUseBlock = new List<int>();      // 사용하는 블록
    /// <summary>
    /// Load leaves at most one of these seven flags true. Each special tile met while reading the
    /// grid sets its own flag and clears the rest, so the last such tile read wins.
    /// </summary>
    public bool    m_IsPrincess     = false;
    public bool    m_IsRescuer      = false;
    public bool    m_IsKing         = false;
    public bool    m_IsMerchant     = false;
    public bool    m_IsCampFire     = false;
    public bool    m_IsMboss        = false;
    public bool    m_IsBoss         = false;

    /// <summary>
    /// Keyed by the line's keyword plus its first number, for example "BossPoint2". Each value is
    /// the list of grid points from that line.
    /// </summary>
    public Dictionary<string, List<Vector2>> Boss_In_Point = new Dictionary<string, List<Vector2>>();
    /// <summary>
    /// Scratch list reused while parsing a boss point line. After each line it is copied into
    /// Boss_In_Point and then cleared.
    /// </summary>
    public List<Vector2> Point_Save_To_Vector = new List<Vector2>();

    /// <summary>
    /// These wrappers are reached only through the properties below, each of which creates its
    /// wrapper on the first get or set.
    /// </summary>
    GCryptValue<int>    m_cvLimitMove;
    GCryptValue<int>    m_cvCompleteLog;
    GCryptValue<int>    m_cvCompleteCoin;
    GCryptValue<int>    m_cvMaxBossHp;
    GCryptValue<int>    m_cvmaxPrincessHp;
    GCryptValue<int>    m_cvMaxSummon;
    GCryptValue<int>    m_cvMaxWizard;
    GCryptValue<int>    m_cvMaxScore;
    GCryptValue<int>    m_cvMaxLimitLog;
    GCryptValue<int>    m_cvMaxLimitCoin;
    /// <summary>
    /// First number of the most recent boss point line, used to build its dictionary key.
    /// </summary>
    int PointCount;

    /// <summary>
    /// Up to three score values from the Score line. Entries stay null until that line fills them,
    /// and the array length limits the line to three numbers.
    /// </summary>
    GCryptValue<int>[] m_cvScore = new GCryptValue<int>[3];

    /// <summary>
    /// Like every property below, this creates its wrapper on first use, so a read before Load
    /// never meets a null wrapper. It then returns whatever a new GCryptValue holds.
    /// </summary>
    public int maxScore {
        get {
            if(m_cvMaxScore == null) {
                m_cvMaxScore = new GCryptValue<int>();
            }
            return m_cvMaxScore.value;
        }
        set {
            if(m_cvMaxScore == null) {
                m_cvMaxScore = new GCryptValue<int>();
            }
            m_cvMaxScore.value = value;
        }
    }
    /// <summary>
    /// Returns the live array, not a copy, so callers can change its entries. Entries not set by a
    /// Score line are null.
    /// </summary>
    public GCryptValue<int>[] score {
        get {
            return m_cvScore;
        }
    }

    public int completeLog {
        get {
            if (m_cvCompleteLog == null) {
                m_cvCompleteLog = new GCryptValue<int>();
            }
            return m_cvCompleteLog.value;
        }
        set {
            if (m_cvCompleteLog == null) {
                m_cvCompleteLog = new GCryptValue<int>();
            }
            m_cvCompleteLog.value = value;
        }
    }
    public int completeCoin {
        get {
            if (m_cvCompleteCoin == null) {
                m_cvCompleteCoin = new GCryptValue<int>();
            }
            return m_cvCompleteCoin.value;
        }
        set {
            if (m_cvCompleteCoin == null) {
                m_cvCompleteCoin = new GCryptValue<int>();
            }
            m_cvCompleteCoin.value = value;
        }
    }
    public int maxLimitLog {
        get {
            if (m_cvMaxLimitLog == null) {
                m_cvMaxLimitLog = new GCryptValue<int>();
            }
            return m_cvMaxLimitLog.value;
        }
        set {
            if (m_cvMaxLimitLog == null) {
                m_cvMaxLimitLog = new GCryptValue<int>();
            }
            m_cvMaxLimitLog.value = value;
        }
    }
    public int maxLimitCoin {
        get {
            if (m_cvMaxLimitCoin == null) {
                m_cvMaxLimitCoin = new GCryptValue<int>();
            }
            return m_cvMaxLimitCoin.value;
        }
        set {
            if (m_cvMaxLimitCoin == null) {
                m_cvMaxLimitCoin = new GCryptValue<int>();
            }
            m_cvMaxLimitCoin.value = value;
        }
    }
    public int maxBossHp {
        get {
            if (m_cvMaxBossHp == null) {
                m_cvMaxBossHp = new GCryptValue<int>();
            }
            return m_cvMaxBossHp.value;
        }
        set {
            if (m_cvMaxBossHp == null) {
                m_cvMaxBossHp = new GCryptValue<int>();
            }
            m_cvMaxBossHp.value = value;
        }
    }
    public int maxPrincessHp {
        get {
            if (m_cvmaxPrincessHp == null) {
                m_cvmaxPrincessHp = new GCryptValue<int>();
            }
            return m_cvmaxPrincessHp.value;
        }
        set {
            if (m_cvmaxPrincessHp == null) {
                m_cvmaxPrincessHp = new GCryptValue<int>();
            }
            m_cvmaxPrincessHp.value = value;
        }
    }
    public int maxSummon {
        get {
            if(m_cvMaxSummon == null) {
                m_cvMaxSummon = new GCryptValue<int>();
            }
            return m_cvMaxSummon.value;
        }
        set {
            if (m_cvMaxSummon == null) {
                m_cvMaxSummon = new GCryptValue<int>();
            }
            m_cvMaxSummon.value = value;
        }
    }
    public int maxWizard {
        get {
            if (m_cvMaxWizard == null) {
                m_cvMaxWizard = new GCryptValue<int>();
            }
            return m_cvMaxWizard.value;
        }
        set {
            if (m_cvMaxWizard == null) {
                m_cvMaxWizard = new GCryptValue<int>();
            }
            m_cvMaxWizard.value = value;
        }
    }
    public int limitMove {
        get {
            if(m_cvLimitMove == null) {
                m_cvLimitMove = new GCryptValue<int>();
            }
            return m_cvLimitMove.value;
        }
        set {
            if (m_cvLimitMove == null) {
                m_cvLimitMove = new GCryptValue<int>();
            }
            m_cvLimitMove.value = value;
        }
    }

    // Constructor
    public RPMapData() {}
    //

    public bool Load(string strText, bool IsLoadBlockData) {
        // 라인단위
        string[] LineData = strText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

        // Counts grid rows read so far and gives the row index for the next non-keyword line. Rows
        // past the grid height are ignored.
        int BlockHeight = 0;

        // Each line is tested against the keyword prefixes in turn, and the first match handles
        // it. Only a line matching no keyword is read as a grid row.
        for (int i = 0; i < LineData.Length; i++) {
            // 사이즈 추출
            if (LineData[i].StartsWith("Size")) {
                // Example: "Size 7" gives a 7 by 7 grid and seven column flags. A second Size line
                // reallocates both arrays and drops what earlier lines wrote into them.
                string strSize = LineData[i].Replace("Size", string.Empty).Trim();
                m_ptBlockCount.x = m_ptBlockCount.y = int.Parse(strSize);

                m_IsCreateBlock = new bool[(int)m_ptBlockCount.x];
                m_blocks = new E_BLOCK_TYPE[(int)m_ptBlockCount.x, (int)m_ptBlockCount.y];
            }
            // 블록 체크
            else if (LineData[i].StartsWith("CheckBlock")) {
                string strFlag = LineData[i].Replace("CheckBlock", string.Empty).Trim();
                string[] FlagData = strFlag.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                // Example: "CheckBlock 1 0 1" adds 0 and 2. Any value other than 1 is skipped, and
                // a non-number throws FormatException.
                for (int j = 0; j < FlagData.Length; ++j) {
                    if (int.Parse(FlagData[j].Trim()) == 1) {
                        m_listUseBlock.Add(j);
                    }
                }
            }
            // 맥스 점수
            else if (LineData[i].StartsWith("MaxScore")) {
                string strFlag = LineData[i].Replace("MaxScore", string.Empty).Trim();
                maxScore = int.Parse(strFlag);
            }

            // 보스 HP
            else if (LineData[i].StartsWith("MaxBossHp"))
            {
                string strFlag = LineData[i].Replace("MaxBossHp", string.Empty).Trim();
                maxBossHp = int.Parse(strFlag);
            }

            // 공주 HP
            else if (LineData[i].StartsWith("MaxPrincessHp"))
            {
                string strFlag = LineData[i].Replace("MaxPrincessHp", string.Empty).Trim();
                maxPrincessHp = int.Parse(strFlag);
            }

            // 맥스 소환
            else if (LineData[i].StartsWith("MaxSummon")) {
                string strFlag = LineData[i].Replace("MaxSummon", string.Empty).Trim();
                maxSummon = int.Parse(strFlag);
            }
            // 맥스 마녀
            else if (LineData[i].StartsWith("MaxWizard")) {
                string strFlag = LineData[i].Replace("MaxWizard", string.Empty).Trim();
                maxWizard = int.Parse(strFlag);
            }

            // 획득가능한 스코어
            else if (LineData[i].StartsWith("Score")) {
                // Example: "Score 100 200 300" fills entries 0 to 2. A fourth number would index
                // past the three-element array and throw.
                string strFlag = LineData[i].Replace("Score", string.Empty).Trim();
                string[] FlagData = strFlag.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < FlagData.Length; ++j) {

                    if (m_cvScore[j] == null) {
                        m_cvScore[j] = new GCryptValue<int>();
                    }

                    m_cvScore[j].value = int.Parse(FlagData[j].Trim());
                }
            }

            // 이동제한
            else if (LineData[i].StartsWith("LMT")) {
                // LMT, LOG and COIN each carry a single integer. The C_LOG and C_COIN lines do not
                // start with LOG or COIN, so they reach their own branches below.
                string strFlag = LineData[i].Replace("LMT", string.Empty).Trim();
                limitMove = int.Parse(strFlag);
            }

            // 맥스 로그
            else if (LineData[i].StartsWith("LOG")) {
                string strFlag = LineData[i].Replace("LOG", string.Empty).Trim();
                maxLimitLog = int.Parse(strFlag);
            }
            // 맥스 코인
            else if (LineData[i].StartsWith("COIN")) {
                string strFlag = LineData[i].Replace("COIN", string.Empty).Trim();
                maxLimitCoin = int.Parse(strFlag);
            }

            // 완료조건(로그)
            else if (LineData[i].StartsWith("C_LOG")) {
                string strFlag = LineData[i].Replace("C_LOG", string.Empty).Trim();
                completeLog = int.Parse(strFlag);
            }
            // 완료조건(코인)
            else if (LineData[i].StartsWith("C_COIN")) {
                string strFlag = LineData[i].Replace("C_COIN", string.Empty).Trim();
                completeCoin = int.Parse(strFlag);
            }

            // 생성할 수 있는 블럭
            else if (LineData[i].StartsWith("CreateBlock")) {
                string strFlag = LineData[i].Replace("CreateBlock", string.Empty).Trim();
                string[] FlagData = strFlag.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                // Reads exactly one flag per column, so the line needs at least width numbers and
                // Size must already have been read. Extra numbers are ignored.
                for (int j = 0; j < (int)m_ptBlockCount.x; ++j) {
                    m_IsCreateBlock[j] = (int.Parse(FlagData[j].Trim()) == 1 ) ? true : false;
                }
            }

            // Boss Point 불러오기
            else if (LineData[i].StartsWith("MBossPoint") || LineData[i].StartsWith("BossPoint")) {

                if (LineData[i].StartsWith("MBossPoint"))
                {
                    string str = LineData[i].Replace("MBossPoint", string.Empty).Trim();
                    string[] strdata = str.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < strdata.Length; j++)
                    {
                        // The first number is the key suffix. Each later number packs a point as
                        // two decimal digits, tens for x and units for y: 34 gives (3, 4), and
                        // values of 100 or more give an x above 9.
                        if (j == 0) PointCount = int.Parse(strdata[j]);
                        else
                        {
                            int pt = int.Parse(strdata[j]);
                            Point_Save_To_Vector.Add(new Vector2(pt / 10, pt % 10));
                        }
                    }
                    // The scratch list is copied before clearing so the stored list keeps its
                    // points. A repeated key replaces the earlier set.
                    Boss_In_Point["MBossPoint" + PointCount] = new List<Vector2>(Point_Save_To_Vector);
                    Point_Save_To_Vector.Clear();
                }

                else if(LineData[i].StartsWith("BossPoint"))
                {
                    string str = LineData[i].Replace("BossPoint", string.Empty).Trim();
                    string[] strdata = str.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < strdata.Length; j++)
                    {
                        if (j == 0) PointCount = int.Parse(strdata[j]);
                        else
                        {
                            int pt = int.Parse(strdata[j]);
                            Point_Save_To_Vector.Add(new Vector2(pt / 10, pt % 10));
                        }
                    }
                    // Same parsing as the MBossPoint branch, stored under a "BossPoint" key. The
                    // two prefixes never both match, since neither starts with the other.
                    Boss_In_Point["BossPoint" + PointCount] = new List<Vector2>(Point_Save_To_Vector);
                    Point_Save_To_Vector.Clear();
                }

            }
            
            else if (IsLoadBlockData && m_ptBlockCount.x > BlockHeight) {
                string[] BlockData = LineData[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < (int)m_ptBlockCount.x; ++j) {
                    // The grid is indexed [column, row]: token j of this row goes to x = j, y =
                    // BlockHeight. A row with fewer tokens than the width throws, and extra tokens
                    // are ignored.
                    m_blocks[j, BlockHeight] = (E_BLOCK_TYPE)int.Parse(BlockData[j].Trim());
                    // Marker tiles reset the seven map-kind flags, so the last one read in row
                    // order wins. CheckPoint clears them all, and codes without a case leave the
                    // flags unchanged.
                    switch (m_blocks[j, BlockHeight]) {
                        case E_BLOCK_TYPE.Princess:
                            m_IsPrincess = true;
                            m_IsRescuer = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = false;
                            break;
                        case E_BLOCK_TYPE.Rescuer:
                            m_IsRescuer = true;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = false;
                            break;
                        case E_BLOCK_TYPE.CheckPoint:
                            m_IsPrincess = false;
                            m_IsRescuer = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = false;
                            break;
                        case E_BLOCK_TYPE.CampFire:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = true;
                            m_IsKing = false;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = false;
                            break;
                        case E_BLOCK_TYPE.King:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = true;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = false;
                            break;
                        case E_BLOCK_TYPE.Merchant:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMboss = false;
                            m_IsBoss = false;
                            m_IsMerchant = true;
                            break;
                        case E_BLOCK_TYPE.Boss:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMerchant = false;
                            m_IsMboss = false;
                            m_IsBoss = true;
                            break;
                        // Both mid-boss codes set the same flag.
                        case E_BLOCK_TYPE.MBoss1:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMerchant = false;
                            m_IsMboss = true;
                            m_IsBoss = false;
                            break;
                        case E_BLOCK_TYPE.MBoss2:
                            m_IsRescuer = false;
                            m_IsPrincess = false;
                            m_IsCampFire = false;
                            m_IsKing = false;
                            m_IsMerchant = false;
                            m_IsMboss = true;
                            m_IsBoss = false;
                            break;

                        
                    }
                    
                }
                // Advances only after a grid row is consumed, so keyword lines between rows do not
                // use up row indices.
                ++BlockHeight;
            }
        }
        // Always returns true. Malformed numbers throw from int.Parse instead of producing false.
        return true;
    }

    // 클래스 함수
    static public List<RPMapData> LoadMap(int nStageID, bool IsReward)
    {
        // Holds one RPMapData per part: a single entry for a plain map, or the parts of a linked
        // map in order until one is missing.
        List<RPMapData> listMap = new List<RPMapData>();

        // Link맵을 지원하기 위함
        string strMap = _LoadMap(nStageID, 0, false, IsReward);
        int i = 0;
        bool IsLinked = false;
        // An empty result for the plain name switches to linked mode. For stage 5, "Maps/5" is
        // tried first, then "Maps/5-1", "Maps/5-2" and so on. With IsReward the names become
        // "Maps/R5", "Maps/R5-1" and so on.
        if (string.IsNullOrEmpty(strMap)) {
            strMap = _LoadMap(nStageID, 0, true, IsReward);
            IsLinked = true;
        }

        while (true) {
            RPMapData NewMapData = new RPMapData();
            // If even the first linked part is missing, Load gets an empty text and reads no
            // lines. An all-default map is still added before part 2 is tried.
            NewMapData.Load(strMap, true); // 원본 블럭 변경시 true로 변경

            listMap.Add(NewMapData);

            // A plain map ends the loop after its single entry.
            if (!IsLinked)
                break;

            // i counts parts already added, and _LoadMap adds one to it, so i = 1 asks for the
            // "-2" resource.
            ++i;
            strMap = _LoadMap(nStageID, i, IsLinked, IsReward);

            if (string.IsNullOrEmpty(strMap))
                break;
        }

        return listMap;
    }

    static string _LoadMap(int nStageID, int nCount, bool IsLinked, bool IsReward) {

        // The format items are built into the string: {0} is the stage ID, and {1}, present only
        // when linked, is nCount + 1, giving a one-based part number.
        string strResID = string.Format("Maps/" + (IsReward ? "R" : string.Empty) + "{0}" + (IsLinked ? "-{1}" : string.Empty), nStageID, nCount + 1);
        TextAsset objFile = Resources.Load(strResID) as TextAsset;

        // A missing TextAsset yields an empty string, which LoadMap treats as the end of the chain
        // or as the cue to try linked mode.
        if (null == objFile)
            return string.Empty;

        return objFile.text;
    }
}
