/*
 * Edits puzzle stage maps on a 10x10 grid of clickable cells and, when run in the Unity editor,
 * writes them as text under Assets/Resources/Maps; when editing is off it passes cached stage data
 * straight to RPStageManager. Awake builds the grid, and each cell sends clicks to OnMakeBlock,
 * which writes an integer code into map and calls CreateBlock to swap the cell's prefab and keep
 * single-instance pieces unique. OnGUI draws the tool palette and setting fields with
 * immediate-mode GUI, and its Save, Load and Save & Test buttons go through SaveMap and a
 * line-by-line text parser. Boss and mid-boss movement areas are kept as numbered point groups in
 * Save_In_Point, built and removed by chains of coroutines that place marker objects under cells
 * after short waits. Once Save & Test sets m_nStageID, drawing and click handling stop and the
 * saved stage is started.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Grid and text-field state lives in instance fields, while the g_* fields, CreateCount and
/// g_listMapData are static, so they outlive this object and can be set before Awake runs.
/// </summary>
public class RPMapEditor : MonoBehaviour
{
	/// <summary>
	/// Tools picked from the palette. Their numeric values are never saved: OnMakeBlock translates
	/// each tool into the map code it writes, e.g. Rescuer becomes 43 and Wizard 44. OnGUI picks
	/// Monster1..Monster10 and both obstacle runs by adding a row index to the first member, so
	/// those runs must stay contiguous and in this order.
	/// </summary>
	public enum ToolType
	{
		Erase,

		Block,
		Rock,

		Princess,
		Knight,
		Rescuer,
		Wizard,

		CheckPoint,
		Key,
		Coin,
		Log,  

		Monster1,
		Monster2,
		Monster3,
		Monster4,
		Monster5,
		Monster6,
		Monster7,
		Monster8,
		Monster9,
		Monster10,

		River,
		DoorKeeper,
		Castle,
		Door,

		Obstacle_Break_1,
		Obstacle_Break_2,
		Obstacle_Break_3,
		Obstacle_Break_4,
		Obstacle_Break_5,
		Obstacle_Break_6,
		Obstacle_Break_7,
		Obstacle_Break_8,
		Obstacle_Break_9,
		Obstacle_Break_10,

		Obstacle_NoneBreak_1,
		Obstacle_NoneBreak_2,
		Obstacle_NoneBreak_3,
		Obstacle_NoneBreak_4,
		Obstacle_NoneBreak_5,
		Obstacle_NoneBreak_6,
		Obstacle_NoneBreak_7,
		Obstacle_NoneBreak_8,
		Obstacle_NoneBreak_9,
		Obstacle_NoneBreak_10,

        Boss_Moving_Point,

        MidBoss1,
		MidBoss2,

		MidBossField,

		Boss,
		BossField,

        Princess2,
        King,
        CampFire,
        Merchant,
        TorchLight,

        Total
	}

	/// <summary>
	/// Panel of "UI Root/Blocks"; Awake moves it to puzzlePosY and stores its old spot in
	/// m_vPanelPos, which Save &amp; Test restores.
	/// </summary>
	UIPanel m_uiPanel = null;
	/// <summary>
	/// BlockManager instance created by Awake under the sprite root and destroyed at once by Save
	/// &amp; Test.
	/// </summary>
	GameObject m_goManager = null;
    /// <summary>
    /// Tool applied by the next cell click; it starts as Erase, so a click before any palette
    /// choice stores 0.
    /// </summary>
    private ToolType currentTool = ToolType.Erase;

	/// <summary>
	/// Inspector values used by Awake; when g_IsWorldMap is set they are replaced by the static
	/// values and editing is turned off.
	/// </summary>
	public int stageID = 1;
	public bool editorMode = true;

	private Vector3 m_vPanelPos = Vector3.zero;

	public bool rewardMap = false;

	/// <summary>
	/// Stays 0 while editing; Save &amp; Test sets it from the file name, and any nonzero value
	/// makes OnGUI and OnMakeBlock return at once.
	/// </summary>
	int m_nStageID = 0;
    int MapLevel = 0;
	/// <summary>
	/// Read only by Awake, so they must hold their values before this component wakes to change its
	/// mode or stage.
	/// </summary>
	public static int g_nStageID = 0;
	public static bool g_IsRewardMap = false;
	public static bool g_IsWorldMap = false;

    string Point;

    /// <summary>
    /// Read at the time of use by the Point tool, CheckPointCreation, PointCreate and
    /// Points_Saved_Check: on means boss groups of 3 columns by 2 rows, off means mid-boss groups
    /// of 2 columns by 1 row.
    /// </summary>
    [Header("MBoss Create or Boss Create : check->Boss")]
    public bool Boss_OR_MBoss = false;

    /// <summary>
    /// With the Point tool on, a click removes the group covering the clicked cell instead of
    /// adding a new group, whatever Boss_OR_MBoss says about creation.
    /// </summary>
    [Header("MBoss or Boss Point Delete : check->Boss")]
    public bool Point_Eraser = false;

    /// <summary>
    /// Makes both mid-boss tools write 48 and the Boss tool write 49 instead of 45, 46 and 47.
    /// </summary>
    [Header("Boss/ mBoss Field")]
    public bool BossField = false;

    /// <summary>
    /// Scratch references to the marker most recently instantiated, overwritten by each marker
    /// creation.
    /// </summary>
    GameObject PointCheck;
    Transform PointTs;
    /// <summary>
    /// Next index used in a Save_In_Point key; both "MBoss Point" and "Boss Point" keys draw from
    /// it, so their numbers form one sequence. Initialize_Boss_Point resets it to 0 and removals
    /// recompute it from the dictionary count.
    /// </summary>
    public static int CreateCount = 0;

    /// <summary>
    /// Holds the last token built by Point_Data_ToString.
    /// </summary>
    string BossMapData = string.Empty;
    /// <summary>
    /// Set by the Load parser for each BossPoint or MBossPoint row and copied by Load_Create_Point
    /// before its first wait, so a later row changing it does not affect coroutines already
    /// started.
    /// </summary>
    bool LoadBossCheck = false;

    /// <summary>
    /// In-game UI root, hidden while editing and shown again by Save &amp; Test.
    /// </summary>
    GameObject gameUi = null;

    /// <summary>
    /// Side length of the playable square, 6 to 10 from the size buttons or a loaded Size row;
    /// cells whose column or row is at or above it are deactivated, and only that many CreateBlock
    /// toggles are drawn.
    /// </summary>
    int stagesize = 10;
    /// <summary>
    /// One code per cell at index column + row * 10, e.g. column 3 of row 2 is index 23; cells are
    /// named with the same index, and SaveMap writes all 100 codes whatever stagesize is.
    /// </summary>
    int[] map = new int[100];

    /// <summary>
    /// Text-field contents kept as strings and written to the file as typed; only the three
    /// ScoreAmount strings are parsed, by SaveMap, into score.
    /// </summary>
    string limitAmount = "40";
    string limitLog = "0";
    string limitCoin = "0";
    string completeLog = "0";
    string completeCoin = "0";
    string maxScore = "0";
    string maxSummon = "0";
    string maxPrincessHp = "0";
    string maxBossHp = "0";
    string maxWizard = "0";
    string fileName = "1";
    string ScoreAmount1 = "10";
    string ScoreAmount2 = "20";
    string ScoreAmount3 = "30";
    int[] score = new int[3];

    /// <summary>
    /// Clickable cells built by Awake, indexed [column, row].
    /// </summary>
    GameObject[,] goBlock = new GameObject[10, 10];
    /// <summary>
    /// Ten flags edited by the No/Use toggle pairs and saved as the CheckBlock row; SaveMap refuses
    /// to save unless at least one is set.
    /// </summary>
    bool[] isCheckBlock = new bool[10];
    /// <summary>
    /// Ten flags saved as the CreateBlock row; Awake turns on the first seven.
    /// </summary>
    bool[] isCreateBlock = new bool[10];

    /// <summary>
    /// Every cell of every mid-boss group, flattened, used for overlap checks and trimmed cell by
    /// cell as markers are destroyed.
    /// </summary>
    [Header("MBoss Moving Point List Check")]
    public List<Vector2> MBoss_Moving_Point = new List<Vector2>();
    /// <summary>
    /// Cells of the group being built; PointCreate reads it by index and clears it after placing
    /// the marker for the last index.
    /// </summary>
    List<Vector2> MBoss_Point_Check = new List<Vector2>();
    /// <summary>
    /// Mid-boss marker objects; DestoryObject uses membership in this list or the boss list to tell
    /// the two kinds of marker apart.
    /// </summary>
    public List<GameObject> MBoss_Point_Object = new List<GameObject>();

    /// <summary>
    /// Same three roles as the mid-boss lists above, for boss groups of six cells.
    /// </summary>
    [Header("Boss Moving Point List Check")]
    public List<Vector2> Boss_Moving_Point = new List<Vector2>();
    List<Vector2> Boss_Point_Check = new List<Vector2>();
    public List<GameObject> Boss_Point_Object = new List<GameObject>();

    /// <summary>
    /// Point groups keyed "MBoss Point&lt;k&gt;" or "Boss Point&lt;k&gt;", with k expected to run
    /// from 0 to Count - 1 across both prefixes; Points_Saved_Check, Reordering_Point_List and
    /// SaveMap only walk k in that range, so a gap would hide a group from all three.
    /// </summary>
    public Dictionary<string, List<Vector2>> Save_In_Point = new Dictionary<string, List<Vector2>>();
    /// <summary>
    /// Scratch list holding the group being searched or removed.
    /// </summary>
    public List<Vector2> Check_Get_Points = new List<Vector2>();

    /// <summary>
    /// Vertical position of the Blocks panel while the editor is open.
    /// </summary>
    float puzzlePosY = -50f;

	/// <summary>
	/// Chooses editor set-up or game start; the editor path needs the named UI objects and the
	/// BlockManager prefab to exist in the scene and in Resources.
	/// </summary>
	void Awake()
	{
		if (g_IsWorldMap)
		{
			stageID = g_nStageID;
			rewardMap = g_IsRewardMap;
			editorMode = false;
		}
		if (editorMode)
		{
			// Hides the in-game UI so only the editor grid and palette take clicks.
			gameUi = GameObject.Find ("UI Root Pop/Panel (UI)");
			gameUi.SetActive (false);

			GameObject go = GameObject.Find("UI Root/Blocks/SpritePosition");

			// Places a BlockManager instance at local (17, -218) under the sprite root with unit
			// scale.
			m_goManager = GameObject.Instantiate (Resources.Load ("Prefabs_v2/BlockManager")) as GameObject;
			m_goManager.name = "BlockManager";
			m_goManager.transform.parent = go.transform;
			Vector3 vPos = m_goManager.transform.localPosition;
			vPos.x = 17;
			vPos.y = - 218;
			m_goManager.transform.localPosition = vPos;
			m_goManager.transform.localScale = Vector3.one;				
		
			GameObject gBlockRoot = GameObject.Find ("Block");

            // Builds 100 cells, i the row and j the column. Each is named j + i * 10, placed 44
            // units apart from (20, -42) with rows going down, and carries a 42x42 trigger so a
            // click sends this cell's GameObject to OnMakeBlock. E.g. column 2, row 1 is named
            // "12" at (108, -86).
            for (int i = 0; i < 10; ++i)
			{
				for (int j = 0; j < 10; ++j)
				{
					goBlock[j, i] = new GameObject((j + i * 10).ToString());
					goBlock[j, i].transform.parent = gBlockRoot.transform;
					goBlock[j, i].transform.localPosition = new Vector3(20 + j * 44, -42 - i * 44, 0);
					goBlock[j, i].transform.localScale = Vector3.one;

					UIButtonMessage bm = goBlock[j, i].AddComponent<UIButtonMessage>();
					bm.target = gameObject;
					bm.functionName = "OnMakeBlock";

					BoxCollider2D col = goBlock[j, i].AddComponent<BoxCollider2D>();
					col.size = new Vector2(42, 42);
					col.isTrigger = true;
					// Columns 7 to 9 get no prefab and the others get the Block prefab; map itself
					// is set to 1 for every cell further down.
					if(j > 6)
						CreateBlock(goBlock[j, i].transform, RPMapData.E_BLOCK_TYPE.Empty);
					else
						CreateBlock(goBlock[j, i].transform, RPMapData.E_BLOCK_TYPE.Block);
                }
			}

            // Same 0–6 split as the columns above: the first seven flags on, the last three off.
            for(int i = 0; i < isCreateBlock.Length; i++)
            {
                if (i >6 )
                    isCreateBlock[i] = false;
                else
                    isCreateBlock[i] = true;
            }

			// The old panel position is kept before the move so Save & Test can put it back.
			GameObject goBlockRoot = GameObject.Find("UI Root/Blocks");
			if(null != goBlockRoot)
			{
				m_uiPanel = goBlockRoot.GetComponent<UIPanel>();
				if(null != m_uiPanel)
				{
					m_vPanelPos = m_uiPanel.cachedTransform.localPosition;
					m_uiPanel.cachedTransform.localPosition = new Vector3(0, puzzlePosY, 0);
				}
			}	

			// Every cell starts at code 1, including the three columns given no prefab.
			for (int i = 0; i < map.Length; ++i)
				map[i] = 1;

		}
		else
		{
			// Destroy is deferred to the end of the frame, so the lines below still run.
			Destroy(gameObject);

			// The static cache is filled only while null, so a list already held is handed on
			// unchanged rather than reloaded for the current stageID.
			if(null == g_listMapData)
				g_listMapData = RPMapData.LoadMap (stageID, rewardMap);

			GSingletonMono<RPStageManager>.Inst.Load(stageID, rewardMap, g_listMapData);
           
		}
	}


	/// <summary>
	/// Stage data cache read by the non-editor path of Awake.
	/// </summary>
	public static List<RPMapData> g_listMapData = null;

	/// <summary>
	/// Draws the whole palette on each GUI event; a button's branch runs on the event in which it
	/// is clicked, and each text field or toggle assigns its result back to its field. Positions
	/// come from fixed 60x15 buttons with 4-unit gaps and 5-unit borders.
	/// </summary>
	void OnGUI()
	{
		// Stops drawing once Save & Test has set a stage ID.
		if(0 != m_nStageID)
			return;
		
		int startX = 7;
		int startY = 7;

		int boxX = startX - 5;
		int boxY = startY - 5;

		int border = 5;
		int contentSize = 4;

		// Column and row anchors: with start 7, maxX is 78, maxX2 149, maxX3 220 and maxX4 353,
		// while maxY, maxY2 and maxY3 are 26, 45 and 64, each one 15-unit button plus a 4-unit gap
		// below the last.
		float maxX = startX + 60 + 2 + contentSize + border;
		float maxY = startY + 15 + 4;

		float maxX2 = maxX + 60 + 2 + contentSize + border;
		float maxY2 = maxY + 15 + 4;

		float maxX3 = maxX2 + 60 + 2 + contentSize + border;
		float maxY3 = maxY2 + 15 + 4;

		float maxX4 = maxX3 + 120 + 4 + contentSize + border;
		float maxY4 = maxY3 + 15 + 4;

		float maxX5 = maxX4 + 180 + 6 + contentSize + border;
		float maxY5 = maxY4 + 15 + 4;

		// Group#1
		int maxHCount = 5;
		// Five rows of 15, four gaps of 4 and a border of 5 on each side give 101.
		int boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;
		GUI.Box (new Rect (boxX, boxY, 60 + border * 2, boxHeight), "");
		GUI.Box (new Rect (maxX - border, boxY, (60 + border) * 2 + contentSize, boxHeight), "");
		GUI.Box (new Rect (maxX3 - border, boxY, (60 + border) * 2, boxHeight), "");
		GUI.Box (new Rect (maxX4 - border, boxY, (60 + border) * 2, boxHeight), "");

		// Groups below start under this one at 2 + 101 + 4 = 107.
		boxY += boxHeight + contentSize;

		if (GUI.Button (new Rect (startX, startY, 60, 15), "Knight"))
		{
			currentTool = ToolType.Knight;
		}

		if (GUI.Button (new Rect (startX, maxY, 60, 15), "Wizard"))
		{
			currentTool = ToolType.Wizard;
		}

        if (GUI.Button(new Rect(startX, maxY2, 60, 15), "Princess2"))
        {
            currentTool = ToolType.Princess2;
        }

        if (GUI.Button (new Rect (startX, maxY3, 60, 15), " "))
		{
		}

		// The button labelled Castle picks the CheckPoint tool (code 5), and the button labelled
		// Wall below picks the Castle tool (code 21).
		if (GUI.Button (new Rect (maxX, startY, 60, 15), "Castle"))
		{
			currentTool = ToolType.CheckPoint;
		}

		if (GUI.Button (new Rect (maxX, maxY, 60, 15), "Princess"))
		{
			currentTool = ToolType.Princess;
		}

		if (GUI.Button (new Rect (maxX, maxY2, 60, 15), "Rescuer"))
		{
			currentTool = ToolType.Rescuer;
		}

        if (GUI.Button(new Rect(maxX2 - contentSize * 2, startY, 60, 15), "Merchant"))
        {
            currentTool = ToolType.Merchant;
        }
        if (GUI.Button (new Rect (maxX2 - contentSize * 2, maxY, 60, 15), "CampFire"))
		{
			currentTool = ToolType.CampFire;
		}

        if (GUI.Button(new Rect(maxX2 - contentSize * 2, maxY2, 60, 15), "King"))
        {
            currentTool = ToolType.King;
        }
        if (GUI.Button (new Rect (maxX3, startY, 60, 15), "Key"))
		{
			currentTool = ToolType.Key;
		}
        // maxX3 moves one button width plus 2 to the right for the second column and back after
        // each button, so every pair below shares the same anchors.
        maxX3 += 60 + 2;
        if (GUI.Button(new Rect(maxX3, startY, 60, 15), "Torch"))
        {
            currentTool = ToolType.TorchLight;
        }
        maxX3 -= 60 + 2;
        if (GUI.Button (new Rect (maxX3, maxY, 60, 15), "River"))
		{
			currentTool = ToolType.River;
		}
        maxX3 += 60 + 2;
        if (GUI.Button(new Rect(maxX3, maxY, 60, 15), "Log"))
        {
            currentTool = ToolType.Log;
        }
        maxX3 -= 60 + 2;
        if (GUI.Button (new Rect (maxX3, maxY2, 60, 15), "Wall"))
		{
			currentTool = ToolType.Castle;
		}

        maxX3 += 60 + 2;
        if (GUI.Button(new Rect(maxX3, maxY2, 60, 15), "Door"))
        {
            currentTool = ToolType.Door;
        }
        maxX3 -= 60 + 2;

        if (GUI.Button (new Rect (maxX3, maxY3, 60, 15), "Keeper"))
		{
			currentTool = ToolType.DoorKeeper;
		}

        maxX3 += 60 + 2;
        if (GUI.Button(new Rect(maxX3, maxY3, 60, 15), "Coin"))
        {
            currentTool = ToolType.Coin;
        }
        maxX3 -= 60 + 2;

        if (GUI.Button (new Rect (maxX4, startY, 60, 15), "MBoss1"))
		{
			currentTool = ToolType.MidBoss1;
		}
		
		maxX4 += 60+ 2;
        if (GUI.Button(new Rect(maxX4, startY, 60, 15), "MBoss2"))
		{
			currentTool = ToolType.MidBoss2;
		}

        maxX4 -= 60 + 2;
        if (GUI.Button (new Rect (maxX4, maxY, 60, 15), "Boss"))
		{
			currentTool = ToolType.Boss;
		}
        maxX4 += 60 + 2;
        if (GUI.Button(new Rect(maxX4, maxY, 60, 15), "Point"))
        {
            currentTool = ToolType.Boss_Moving_Point;
        }
        maxX4 -= 60 + 2;


        startX = 7;
		// Group 2 contents start at 108, one border inside its box.
		startY = boxY - contentSize + border;

		// Group#2
		maxHCount = 10;
		boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;
		GUI.Box (new Rect (boxX, boxY, 210 - 70, boxHeight), "");

		int HorizontalSize = 65;
		float labelPos = 0;
		// Labels only, ten rows 19 units apart.
		for (int i = 0; i < 10; ++i)
		{
			labelPos = startY + i * 15 + i * 4;
			string strBlock = string.Format ("Block({0:N0})", i + 1);
			GUI.Label (new Rect (startX, labelPos, HorizontalSize, 20), strBlock);

			string strToggleName = string.Format ("button_{0:N0}", i + 1);
		}

		// Each row shows one flag twice: "No" is drawn with the inverted value and its result
		// inverted back, so clicking either toggle flips the same isCheckBlock entry.
		for (int i = 0; i < isCheckBlock.Length; ++i)
		{
			labelPos = startY + i * 15 + i * 4;
			isCheckBlock [i] = !GUI.Toggle (new Rect (HorizontalSize, labelPos, 35, 20), !isCheckBlock [i], "No");
			isCheckBlock [i] = GUI.Toggle (new Rect (HorizontalSize + 32, labelPos, 50, 20), isCheckBlock [i], "Use");
		}

		// Group#3
		boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;
		GUI.Box (new Rect (maxX2 - border, boxY, 60 + border * 2, boxHeight), "");

		// Row i picks Monster1 + i; the two "----" rows still pick Monster6 and Monster8.
		for (int i = 0; i < 10; ++i)
		{
			string strName = string.Empty;

			switch (i)
			{
			case 0: strName = "Frog"; break;
			case 1: strName = "Poring"; break;
			case 2: strName = "Egg"; break;
			case 3: strName = "Rabbit"; break;
			case 4: strName = "Cactus"; break;
			case 5: strName = "----"; break;
			case 6: strName = "Mushroom"; break;
			case 7: strName = "----"; break;
			case 8: strName = "Whale"; break;
			case 9: strName = "Snail"; break;
			default: strName = "NONE"; break;
			}

			if (GUI.Button (new Rect (maxX2, startY + i * 15 + i * 4 + border, 60, 15), strName))
			{
				currentTool = (ToolType)((int)ToolType.Monster1 + i);
			}
		}


		// Group#4
		float LinePos_X = boxX + contentSize * 2 + 240 + border;
		boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;
        GUI.Box(new Rect(maxX3 - border, boxY, 263, boxHeight), "");
		// Contents start one border inside the box, and boxY moves past the 196-unit box to 307
		// for group 5.
		startY = boxY + border;
        boxY += boxHeight + contentSize;

		// Each size button resets the whole grid through MapSizeUpdate, discarding placed pieces.
		if (GUI.Button (new Rect (maxX3, startY, 40, 15), "10x10"))
		{
			MapSizeUpdate (10);
		}
		if (GUI.Button (new Rect (maxX3 + 40 + 4, startY, 40, 15), "9x9"))
		{
			MapSizeUpdate (9);
		}
		if (GUI.Button (new Rect (maxX3 + 80 + 8, startY, 40, 15), "8x8"))
		{
			MapSizeUpdate (8);
		}
		if (GUI.Button (new Rect (maxX3 + 120 + 12, startY, 40, 15), "7x7"))
		{
			MapSizeUpdate (7);
		}
		if (GUI.Button (new Rect (maxX3 + 160 + 16, startY, 40, 15), "6x6"))
		{
			MapSizeUpdate (6);
		}
        
        startY += 15 + 4;

        labelPos = maxX3;

		GUI.Label (new Rect(labelPos, startY, 40, 20), "Score");
		// Text fields are not validated here; SaveMap parses only the three step values and writes
		// the rest as typed.
		maxScore = GUI.TextField (new Rect( labelPos + 40, startY, 40, 20), maxScore);


        labelPos = labelPos + 84;

        GUI.Label (new Rect(labelPos, startY, 40, 20), "Step");
		ScoreAmount1 = GUI.TextField (new Rect(labelPos + 30, startY, 20, 20), ScoreAmount1);
		ScoreAmount2 = GUI.TextField (new Rect(labelPos + 30 + 22, startY, 20, 20), ScoreAmount2);
		ScoreAmount3 = GUI.TextField (new Rect(labelPos + 30 + 22 * 2, startY, 20, 20), ScoreAmount3);


        labelPos = labelPos + 100;

        GUI.Label (new Rect(labelPos, startY, 40, 20), "Move");
		limitAmount = GUI.TextField (new Rect(labelPos + 40, startY, 30, 20), limitAmount);

        labelPos = maxX3;

        GUI.Label (new Rect(labelPos, startY + 15 + 4 + 4, 40, 20), "Level");
		fileName = GUI.TextField (new Rect(labelPos + 40, startY + 15 + 4 + 4, 60, 20), fileName);

		// ".txt" is appended unless the name already contains it, so "3-2" is saved as "3-2.txt".
		if (GUI.Button (new Rect (labelPos + 40 + 60 + 4, startY + 15 + 4 + 4, 60, 19), "Save"))
		{
			if (!fileName.Contains (".txt")) fileName += ".txt";

			bool isSaved = SaveMap (fileName);

			if (!isSaved) return;
        }
		// Load reads Resources "Maps/<name>" using the text before the first dot, e.g. "3-2.txt"
		// gives "Maps/3-2".
		if (GUI.Button (new Rect (labelPos + 40 + 60 + 4 + 60 + 4, startY + 15 + 4 + 4, 60, 19), "Load"))
		{
			if (!fileName.Contains (".txt"))
				fileName += ".txt";

			string[] strSplit = fileName.Split(new char[]{'.'});
			string strFileName = strSplit[0];

			TextAsset txtAsset = Resources.Load("Maps/" + strFileName) as TextAsset;

            // The point reset is started before the null check, so it runs on the next frame even
            // when no asset is found; loaded points wait 0.05 s, relying on that one-frame wait
            // ending first.
            StartCoroutine(Initialize_Boss_Point());

            if (null == txtAsset)
				return;

			// Rows are split on "\n" only; the "\r" that SaveMap leaves at each line end is
			// removed by the Trim calls on each value.
			string[] strMapInfoRows = txtAsset.text.Split (new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries);

			// Counts only rows matching no keyword, so the first such row fills grid row 0, the
			// next row 1, and so on.
			int nRow = 0;
			foreach (string strRow in strMapInfoRows)
			{
                // SaveMap writes Size first; MapSizeUpdate resets every code to 1, so grid rows
                // must come after it or they would be wiped.
                if (strRow.StartsWith("Size"))
				{
					string size = strRow.Replace ("Size", string.Empty).Trim ();
					MapSizeUpdate (int.Parse (size));
				}
                else if (strRow.StartsWith("CheckBlock"))
                {
                    string data = strRow.Replace("CheckBlock", string.Empty).Trim();
                    string[] datas = data.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

                    // One flag per token, "1" meaning set; more than ten tokens would run past the
                    // array.
                    for (int i = 0; i < datas.Length; ++i)
                    {
                        if (int.Parse(datas[i].Trim()) == 1)
                            isCheckBlock[i] = true;
                        else
                            isCheckBlock[i] = false;
                    }
                }
                else if (strRow.StartsWith("BossPoint") || strRow.StartsWith("MBossPoint"))
                {
                    // Row format is a group index followed by one token per cell, each X * 10 + Y,
                    // e.g. "MBossPoint 0 35 45" gives cells (3, 5) and (4, 5). The leading index
                    // is parsed but not used as the key; Load_Create_Point numbers groups by
                    // CreateCount instead.
                    if (strRow.StartsWith("MBossPoint"))
                    {
                        LoadBossCheck = false;
                        string point = strRow.Replace("MBossPoint", string.Empty).Trim();
                        string[] points = point.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 0; i < points.Length; ++i)
                        {
                            if (i == 0)
                            {
                                int Count = 0;
                                Count = int.Parse(points[i].Trim());
                            }
                            else
                            {
                                int TmpX = 0, TmpY = 0;
                                TmpX = int.Parse(points[i]) / 10;
                                TmpY = int.Parse(points[i]) % 10;
                                // Passes the token position and count so the coroutine for the
                                // last token can close the group.
                                StartCoroutine(Load_Create_Point(TmpX, TmpY, i, points.Length));
                            }
                        }
                    }
                    else if (strRow.StartsWith("BossPoint"))
                    {
                        LoadBossCheck = true;
                        string point = strRow.Replace("BossPoint", string.Empty).Trim();
                        string[] points = point.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 0; i < points.Length; ++i)
                        {
                            if (i == 0)
                            {
                                int Count = 0;
                                Count = int.Parse(points[i].Trim());
                            }
                            else
                            {
                                int TmpX = 0, TmpY = 0;
                                TmpX = int.Parse(points[i]) / 10;
                                TmpY = int.Parse(points[i]) % 10;
                                StartCoroutine(Load_Create_Point(TmpX, TmpY, i, points.Length));
                            }
                        }
                    }
                }
                else if (strRow.StartsWith("MaxScore"))
                    maxScore = strRow.Replace("MaxScore", string.Empty).Trim();
                else if (strRow.StartsWith("MaxBossHp"))
                    maxBossHp = strRow.Replace("MaxBossHp", string.Empty).Trim();
                else if (strRow.StartsWith("MaxPrincessHp"))
                    maxPrincessHp = strRow.Replace("MaxPrincessHp", string.Empty).Trim();
                else if (strRow.StartsWith("MaxSummon"))
                    maxSummon = strRow.Replace("MaxSummon", string.Empty).Trim();
                else if (strRow.StartsWith("MaxWizard"))
                    maxWizard = strRow.Replace("MaxWizard", string.Empty).Trim();
                else if (strRow.StartsWith("Score"))
                {
                    // Only the tokens present overwrite score, so a row with fewer than three
                    // leaves earlier values in the rest.
                    string score = strRow.Replace("Score", string.Empty).Trim();
                    string[] scores = score.Split(new string[]{" "}, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < scores.Length; ++i)
                        this.score[i] = int.Parse (scores[i].Trim());

                    ScoreAmount1 = this.score[0].ToString();
                    ScoreAmount2 = this.score[1].ToString();
                    ScoreAmount3 = this.score[2].ToString();

                }
                else if (strRow.StartsWith("LMT"))
                    limitAmount = strRow.Replace("LMT", string.Empty).Trim();
                else if (strRow.StartsWith("LOG"))
                    limitLog = strRow.Replace("LOG", string.Empty).Trim();
                else if (strRow.StartsWith("COIN"))
                    limitCoin = strRow.Replace("COIN", string.Empty).Trim();
                else if (strRow.StartsWith("C_LOG"))
                    completeLog = strRow.Replace("C_LOG", string.Empty).Trim();
                else if (strRow.StartsWith("C_COIN"))
                    completeCoin = strRow.Replace("C_COIN", string.Empty).Trim();
                else if (strRow.StartsWith("CreateBlock"))
                {
                    // Reads exactly ten tokens, so a shorter row makes the indexing throw.
                    string createData = strRow.Replace("CreateBlock", string.Empty).Trim();
                    string[] createDatas = createData.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int j = 0; j < 10; ++j)
                    {
                        if (int.Parse(createDatas[j].Trim()) == 1)
                            isCreateBlock[j] = true;
                        else
                            isCreateBlock[j] = false;
                    }
                }
                else {
                    // Any other row is a grid row: token i becomes map[i + nRow * 10] and its cell
                    // is rebuilt at once, which also applies the single-instance rules of
                    // CreateBlock.
                    string[] strRows = strRow.Split (new string[]{" "}, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < strRows.Length; ++i)
                    {
                        map [i + nRow * 10] = int.Parse (strRows [i].Trim ());
                        CreateBlock (goBlock [i, nRow].transform, (RPMapData.E_BLOCK_TYPE)map [i + nRow * 10]);
                    }

                    ++nRow;
				}
            }
            
        }

		// After a successful save it tears down the editor grid and derives the stage ID from the
		// text before the first '-', e.g. "3-2.txt" gives "3-2" and then 3; OnStageStart runs 0.1
		// s later.
		if (GUI.Button (new Rect (labelPos, startY + 30 + 8 + 8, 150 + 100, 19), "Save & Test"))
		{
            if (!fileName.Contains (".txt"))
				fileName += ".txt";
			
            if (!SaveMap (fileName))
				return;

			gameUi.SetActive (true);

			for (int i = 0; i < 10; i++)
			{
				for (int j = 0; j < 10; j++)
				{
                    // DestroyImmediate removes the cells before this GUI event ends.
                    DestroyImmediate(goBlock[j, i]);
				}
			}

			if (null != m_uiPanel)
				m_uiPanel.cachedTransform.localPosition = m_vPanelPos;

            DestroyImmediate(m_goManager);

            string[] strStageLevel = fileName.Split (new char[]{'.'});
			string[] strTest = strStageLevel [0].Split (new char[]{ '-' });
			m_nStageID = int.Parse(strTest [0]);
			Invoke ("OnStageStart", 0.1f);
		}

		labelPos = LinePos_X;
		GUI.Label (new Rect (labelPos - 30, startY + 57 + 12, 95, 20), "Boss for Hp");
		maxBossHp = GUI.TextField (new Rect (labelPos + 42, startY + 57 + 12, 25, 20), maxBossHp);

		GUI.Label (new Rect (labelPos - 30, startY + 76 + 12, 95, 20), "PrincessHp");
		maxPrincessHp = GUI.TextField (new Rect (labelPos + 42, startY + 76 + 12, 25, 20), maxPrincessHp);

		GUI.Label (new Rect (labelPos + 70, startY + 57 + 12, 95, 20), "Point for Fellow");
		maxSummon = GUI.TextField (new Rect (labelPos + 70 + 95, startY + 57 + 12, 40, 20), maxSummon);

		GUI.Label (new Rect (labelPos + 70, startY + 76 + 12, 95, 20), "Point for Wizard");
		maxWizard = GUI.TextField (new Rect (labelPos + 70 + 95, startY + 76 + 11, 40, 20), maxWizard);

		// Label width for the log and coin fields below, reused as a running x position in group
		// 5.
		int LabelBox_X = 50;

		float linePos_Y = startY + 104 + 10 + contentSize;

		GUI.Label (new Rect (labelPos, linePos_Y, LabelBox_X, 20), "MaxLog");
		limitLog = GUI.TextField (new Rect (labelPos + LabelBox_X, linePos_Y, 25, 20), limitLog);

		GUI.Label (new Rect (labelPos + LabelBox_X + 25 + 4, linePos_Y, 85, 20), "Log for bridge");
		completeLog = GUI.TextField (new Rect (labelPos + 10 + LabelBox_X * 3 + 5, linePos_Y, 40, 20), completeLog);

		linePos_Y += 27;
		GUI.Label (new Rect (labelPos, linePos_Y, LabelBox_X + 5, 20), "MaxCoin");
		limitCoin = GUI.TextField (new Rect (labelPos + LabelBox_X, linePos_Y, 25, 20), limitCoin);

		GUI.Label (new Rect (labelPos + LabelBox_X + 25 + 4, linePos_Y, 85, 20), "Coin for castle");
		completeCoin = GUI.TextField (new Rect (labelPos + 10 + LabelBox_X * 3 + 5, linePos_Y, 40, 20), completeCoin);

        int base_X = 43;
        startY = boxY + border;

        // Group#5
        maxHCount = 2;

        boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;
        GUI.Box(new Rect(boxX, boxY, 472, boxHeight), "");

        boxY = boxY + boxHeight + contentSize;

        LabelBox_X = 4;

        // Ten breakable-obstacle buttons 43 wide and 47 apart from x 4, then the unbreakable ones
        // one row lower; both add i to the first tool of their run.
        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(LabelBox_X, startY, base_X, 15), "O_B" + (i + 1).ToString()))
            {
                currentTool = ToolType.Obstacle_Break_1 + i;
            }
            LabelBox_X = LabelBox_X + base_X + 4;
        }

        LabelBox_X = 4;

        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(LabelBox_X, startY + 15 + 4, base_X, 15), "O_N" + (i + 1).ToString()))
            {
                currentTool = ToolType.Obstacle_NoneBreak_1 + i;
            }
            LabelBox_X = LabelBox_X + base_X + 4;
        }

        maxHCount = 1;

        boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;

        // Only the first stagesize toggles are drawn, 38 units apart; flags beyond it keep their
        // values and are still saved.
        for (int i = 0; i < stagesize; i++)
        {
            isCreateBlock[i] = GUI.Toggle(new Rect(40 + i * 38 , boxY, 24, 20), isCreateBlock[i], (i + 1).ToString());
        }

        boxY = boxY + boxHeight + contentSize;

        maxHCount = 3;
        boxHeight = maxHCount * 15 + (maxHCount - 1) * 4 + border * 2;

        GUI.Box(new Rect(maxX4 + 60, boxY, 60 + border * 2, boxHeight), "");

        startX = (int)maxX4 + 60 + contentSize;
        startY = boxY + 4;

        maxX3 = startX + 60 + 2;
        maxY3 = startY + 15 + 4;

        maxY4 = maxY3 + 15 + 4;

        // Erase, Block and Rock sit in a three-row box right of the boss buttons, at x 353 + 60 +
        // 4 = 417.
        if (GUI.Button(new Rect(startX, startY, 60, 15), "Erase"))
        {
            currentTool = ToolType.Erase;
        }

        if (GUI.Button(new Rect(startX, maxY3, 60, 15), "Block"))
        {
            currentTool = ToolType.Block;
        }

        if (GUI.Button(new Rect(startX, maxY4, 60, 15), "Rock"))
        {
            currentTool = ToolType.Rock;
        }

        boxY = boxY + boxHeight + contentSize;
    }


    /// <summary>
    /// Resizes by resetting every cell: code 1, the Block prefab in columns 0–6 and none in 7–9,
    /// then deactivates cells outside the square. E.g. size 8 keeps columns and rows 0–7 active and
    /// hides 36 cells. Markers stay under cells that keep a prefab; on columns 7–9 the Empty
    /// rebuild starts removal of their groups.
    /// </summary>
    void MapSizeUpdate (int nMapSize)
	{
		stagesize = nMapSize;

		for (int i = 0; i < 10; ++i)
		{
			for (int j = 0; j < 10; ++j)
			{
				bool acitve = (j < stagesize && i < stagesize);

				map[j + i * 10] = 1;

				if(j > 6)
					CreateBlock(goBlock[j, i].transform, RPMapData.E_BLOCK_TYPE.Empty);
				else
					CreateBlock(goBlock[j, i].transform, RPMapData.E_BLOCK_TYPE.Block);

				goBlock [j, i].SetActive (acitve);
			}
		}
	}

    /// <summary>
    /// Recreates one loaded point: after 0.05 s it records (X, Y) in the moving and pending lists
    /// of the kind read from LoadBossCheck and parents a marker to that cell. Unlike the click path
    /// it checks neither bounds nor overlap. When Counts is the last token index, the pending list
    /// is copied into Save_In_Point under the current CreateCount and cleared.
    /// </summary>
    IEnumerator Load_Create_Point(int X, int Y, int Counts, int MaxCount)
    {
        bool IsBoss = LoadBossCheck;
        yield return new WaitForSeconds(0.05f);
        if (!IsBoss)
        {
            MBoss_Moving_Point.Add(new Vector2(X, Y));
            MBoss_Point_Check.Add(new Vector2(X, Y));
            PointCheck = GameObject.Instantiate(Resources.Load("Prefabs_v2/ForMapEditor/BossCheck")) as GameObject;
            PointCheck.name = "MBossCheck";
            MBoss_Point_Object.Add(PointCheck);
            PointTs = PointCheck.GetComponent<Transform>();
            PointTs.parent = goBlock[X, Y].transform;
            PointTs.localPosition = Vector3.zero;
            PointTs.localScale = Vector3.one;

            if (MaxCount - 1 == Counts)
            {
                string PointsName = "MBoss Point" + CreateCount;
                Save_In_Point[PointsName] = new List<Vector2>(MBoss_Point_Check);
                MBoss_Point_Check.Clear();
                CreateCount++;
            }
        }
        else
        {
            Boss_Moving_Point.Add(new Vector2(X, Y));
            Boss_Point_Check.Add(new Vector2(X, Y));
            PointCheck = GameObject.Instantiate(Resources.Load("Prefabs_v2/ForMapEditor/BossCheck")) as GameObject;
            PointCheck.name = "BossCheck";
            Boss_Point_Object.Add(PointCheck);
            PointTs = PointCheck.GetComponent<Transform>();
            PointTs.parent = goBlock[X, Y].transform;
            PointTs.localPosition = Vector3.zero;
            PointTs.localScale = Vector3.one;

            if (MaxCount - 1 == Counts)
            {
                string PointsName = "Boss Point" + CreateCount;
                Save_In_Point[PointsName] = new List<Vector2>(Boss_Point_Check);
                Boss_Point_Check.Clear();
                CreateCount++;
            }
        }
    }

	/// <summary>
	/// Click handler for a cell; the cell's name is its index into map. It writes the tool's code,
	/// then rebuilds the cell with CreateBlock.
	/// </summary>
	void OnMakeBlock (GameObject obj)
	{
		if(0 != m_nStageID)
			return;
		
		// Cell names are always the numbers Awake gave them, 0 to 99.
		int blockIndex = int.Parse(obj.name);

		switch (currentTool)
		{
		// Erase stores 0 and also records the cell name in Point.
		case ToolType.Erase		: Point = obj.transform.name; map[blockIndex] = 0; break;
		case ToolType.Block		: map[blockIndex] = 1;	break;	
		case ToolType.Princess	: map[blockIndex] = 3;	break;
		case ToolType.Knight	: map[blockIndex] = 2;	break;
        case ToolType.Rescuer   : map[blockIndex] = 43; break;
        case ToolType.Wizard    : map[blockIndex] = 44; break;
        case ToolType.Rock		: map[blockIndex] = 4;	break;
		case ToolType.CheckPoint	: map[blockIndex] = 5;	break;
		case ToolType.Key		: map[blockIndex] = 6;	break;
		case ToolType.Coin		: map[blockIndex] = 7;	break;
		case ToolType.Log		: map[blockIndex] = 8;	break;	
		case ToolType.Monster1	: map[blockIndex] = 9;	break;
		case ToolType.Monster2	: map[blockIndex] = 10;	break;
		case ToolType.Monster3	: map[blockIndex] = 11;	break;	
		case ToolType.Monster4	: map[blockIndex] = 12;	break;
		case ToolType.Monster5	: map[blockIndex] = 13;	break;
		case ToolType.Monster6	: map[blockIndex] = 14;	break;
		case ToolType.Monster7	: map[blockIndex] = 15;	break;
		case ToolType.Monster8	: map[blockIndex] = 16;	break;
		case ToolType.Monster9	: map[blockIndex] = 17;	break;
		case ToolType.Monster10	: map[blockIndex] = 18;	break;
		case ToolType.River		: map[blockIndex] = 19;	break;	
		case ToolType.DoorKeeper: map[blockIndex] = 20;	break;
		case ToolType.Castle	: map[blockIndex] = 21;	break;	
		case ToolType.Door	: map[blockIndex] = 22;	break;

		case ToolType.Obstacle_Break_1	: map[blockIndex] = 23;	break;
		case ToolType.Obstacle_Break_2	: map[blockIndex] = 24;	break;
		case ToolType.Obstacle_Break_3	: map[blockIndex] = 25;	break;
		case ToolType.Obstacle_Break_4	: map[blockIndex] = 26;	break;
		case ToolType.Obstacle_Break_5	: map[blockIndex] = 27;	break;
		case ToolType.Obstacle_Break_6	: map[blockIndex] = 28;	break;
		case ToolType.Obstacle_Break_7	: map[blockIndex] = 29;	break;
		case ToolType.Obstacle_Break_8	: map[blockIndex] = 30;	break;
		case ToolType.Obstacle_Break_9	: map[blockIndex] = 31;	break;
		case ToolType.Obstacle_Break_10	: map[blockIndex] = 32;	break;

		case ToolType.Obstacle_NoneBreak_1	: map[blockIndex] = 33;	break;
		case ToolType.Obstacle_NoneBreak_2	: map[blockIndex] = 34;	break;
		case ToolType.Obstacle_NoneBreak_3	: map[blockIndex] = 35;	break;
		case ToolType.Obstacle_NoneBreak_4	: map[blockIndex] = 36;	break;
		case ToolType.Obstacle_NoneBreak_5	: map[blockIndex] = 37;	break;
		case ToolType.Obstacle_NoneBreak_6	: map[blockIndex] = 38;	break;
		case ToolType.Obstacle_NoneBreak_7	: map[blockIndex] = 39;	break;
		case ToolType.Obstacle_NoneBreak_8	: map[blockIndex] = 40;	break;
		case ToolType.Obstacle_NoneBreak_9	: map[blockIndex] = 41;	break;
		case ToolType.Obstacle_NoneBreak_10	: map[blockIndex] = 42;	break;
        // Leaves map unchanged, so the CreateBlock call below rebuilds the cell's current code.
        // Cell name n gives X = n % 10 and Y = n / 10, e.g. "47" is column 7, row 4.
        case ToolType.Boss_Moving_Point     :
            Point = obj.transform.name;
            int ConvertX = int.Parse(Point) % 10;
            int ConvertY = int.Parse(Point) / 10;
            if (!Boss_OR_MBoss && !Point_Eraser)
                StartCoroutine(MBossPointCreate(ConvertX, ConvertY));
            else if (Boss_OR_MBoss && !Point_Eraser)
                StartCoroutine(BossPointCreate(ConvertX, ConvertY));
            else if (Point_Eraser)
                StartCoroutine(Points_Saved_Check(ConvertX, ConvertY));
            break;

		// With BossField on, both mid-boss tools write the same code 48.
		case ToolType.MidBoss1			: if(!BossField)map[blockIndex] = 45; else if(BossField)map[blockIndex] = 48; break;
		case ToolType.MidBoss2			: if(!BossField)map[blockIndex] = 46; else if(BossField)map[blockIndex] = 48;	break;	

		case ToolType.Boss				: if(!BossField)map[blockIndex] = 47; else if(BossField)map[blockIndex] = 49; break;
		case ToolType.Princess2         : map[blockIndex] = 50; break;
        case ToolType.Merchant     : map[blockIndex] = 52; break;
        case ToolType.King         : map[blockIndex] = 51; break;
        case ToolType.CampFire     : map[blockIndex] = 53; break;
        case ToolType.TorchLight     : map[blockIndex] = 54; break;
		}

		CreateBlock(obj.transform, (RPMapData.E_BLOCK_TYPE)map[blockIndex]);
	}

    /// <summary>
    /// Adds a mid-boss group covering (X, Y) and (X + 1, Y) after one frame. It is rejected when
    /// either cell is already in a mid-boss group, when X + 1 leaves the grid (X of 9), or when
    /// CheckPointCreation fails; the bounds tests come first in the || chain so goBlock is never
    /// indexed past 9. On success the pair is stored under "MBoss Point&lt;CreateCount&gt;".
    /// </summary>
    IEnumerator MBossPointCreate(int PointX, int PointY)
    {
        yield return null;
        // The empty-list branch only skips the overlap test, which could not match anyway.
        if (MBoss_Moving_Point.Count > 0)
        {
            if (MBoss_Moving_Point.Contains(new Vector2(PointX, PointY)) || MBoss_Moving_Point.Contains(new Vector2(PointX + 1, PointY)))
            {
                Debug.Log("현재 위치에 중복 될 수 있는 포인트가 있습니다.");
            }
            else if (PointX >= 10 || PointX + 1 >= 10 || CheckPointCreation(PointX, PointY) == false)
            {
                Debug.Log("맵 크기를 벗어났거나 현재 위치에 블록이 없음.");
            }
            else
            {
                string PointsName = "MBoss Point" + CreateCount;
                MBoss_Moving_Point.Add(new Vector2(PointX, PointY));
                MBoss_Moving_Point.Add(new Vector2(PointX + 1, PointY));

                MBoss_Point_Check.Add(new Vector2(PointX, PointY));
                MBoss_Point_Check.Add(new Vector2(PointX + 1, PointY));

                Save_In_Point[PointsName] = new List<Vector2>(MBoss_Point_Check);
                CreateCount++;
            }
        }
        else
        {
            if (PointX >= 10 || PointX + 1 >= 10 || CheckPointCreation(PointX, PointY) == false)
            {
                Debug.Log("맵 크기를 벗어났거나 현재 위치에 블록이 없음.");
            }
            else
            {
                string PointsName = "MBoss Point" + CreateCount;
                MBoss_Moving_Point.Add(new Vector2(PointX, PointY));
                MBoss_Moving_Point.Add(new Vector2(PointX + 1, PointY));

                MBoss_Point_Check.Add(new Vector2(PointX, PointY));
                MBoss_Point_Check.Add(new Vector2(PointX + 1, PointY));

                Save_In_Point[PointsName] = new List<Vector2>(MBoss_Point_Check);
                CreateCount++;
            }
        }

        // One marker coroutine per pending cell; after a rejected click this starts markers only
        // for cells still pending from an earlier group.
        for (int i = 0; i < MBoss_Point_Check.Count; ++i)
        {
            if (MBoss_Point_Check.Count <= 0)  // 예외처리 if 
                break;

            StartCoroutine(PointCreate(i));
        }

    }

    /// <summary>
    /// Same flow for a boss group 3 columns wide and 2 rows tall with (X, Y) at its upper-left,
    /// since rows go down the screen. Bounds allow X up to 7 and Y up to 8; six cells are stored
    /// per group.
    /// </summary>
    IEnumerator BossPointCreate(int PointX, int PointY)
    {
        yield return null;
        if (Boss_Moving_Point.Count > 0)
        {
            // Overlap is tested on all six cells of the new footprint against every boss cell
            // already placed.
            if (Boss_Moving_Point.Contains(new Vector2(PointX, PointY)) || Boss_Moving_Point.Contains(new Vector2(PointX, PointY + 1)) || Boss_Moving_Point.Contains(new Vector2(PointX + 1, PointY)) || Boss_Moving_Point.Contains(new Vector2(PointX + 1, PointY + 1)) || Boss_Moving_Point.Contains(new Vector2(PointX + 2, PointY)) || Boss_Moving_Point.Contains(new Vector2(PointX + 2, PointY + 1)))
            {
                Debug.Log("현재 위치에 중복 될 수 있는 포인트가 있습니다.");
            }
            else if (PointX >= 10 || PointX + 1 >= 10 || PointX + 2 >= 10 || PointY + 1 >= 10 || CheckPointCreation(PointX, PointY) == false)
            {
                Debug.Log("맵 크기를 벗어났거나 현재 위치에 블록이 없음.");
            }
            else
            {
                string PointsName = "Boss Point" + CreateCount;
                Boss_Moving_Point.Add(new Vector2(PointX, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX + 1, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX + 2, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX, PointY + 1));
                Boss_Moving_Point.Add(new Vector2(PointX + 1, PointY + 1));
                Boss_Moving_Point.Add(new Vector2(PointX + 2, PointY + 1));

                Boss_Point_Check.Add(new Vector2(PointX, PointY));
                Boss_Point_Check.Add(new Vector2(PointX + 1, PointY));
                Boss_Point_Check.Add(new Vector2(PointX + 2, PointY));
                Boss_Point_Check.Add(new Vector2(PointX, PointY + 1));
                Boss_Point_Check.Add(new Vector2(PointX + 1, PointY + 1));
                Boss_Point_Check.Add(new Vector2(PointX + 2, PointY + 1));

                Save_In_Point[PointsName] = new List<Vector2>(Boss_Point_Check);

                CreateCount++;
            }
        }
        else
        {
            if (PointX >= 10 || PointX + 1 >= 10 || PointX + 2 >= 10 || PointY + 1 >= 10 || CheckPointCreation(PointX, PointY) == false)
            {
                Debug.Log("맵 크기를 벗어났거나 현재 위치에 블록이 없음.");
            }
            else
            {
                string PointsName = "Boss Point" + CreateCount;
                Boss_Moving_Point.Add(new Vector2(PointX, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX + 1, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX + 2, PointY));
                Boss_Moving_Point.Add(new Vector2(PointX, PointY + 1));
                Boss_Moving_Point.Add(new Vector2(PointX + 1, PointY + 1));
                Boss_Moving_Point.Add(new Vector2(PointX + 2, PointY + 1));

                Boss_Point_Check.Add(new Vector2(PointX, PointY));
                Boss_Point_Check.Add(new Vector2(PointX + 1, PointY));
                Boss_Point_Check.Add(new Vector2(PointX + 2, PointY));
                Boss_Point_Check.Add(new Vector2(PointX, PointY + 1));
                Boss_Point_Check.Add(new Vector2(PointX + 1, PointY + 1));
                Boss_Point_Check.Add(new Vector2(PointX + 2, PointY + 1));

                Save_In_Point[PointsName] = new List<Vector2>(Boss_Point_Check);
                CreateCount++;
            }
        }


        for (int i = 0; i < Boss_Point_Check.Count; ++i)
        {
            if (Boss_Point_Check.Count <= 0)  // 예외처리 if 
                break;

            StartCoroutine(PointCreate(i));
        }

    }

    /// <summary>
    /// Footprint test using the current Boss_OR_MBoss: every cell of the 2x1 or 3x2 area must be
    /// active, that is inside stagesize, and hold a child named "Block". Callers test bounds first
    /// because X + 2 and Y + 1 are indexed directly.
    /// </summary>
    bool CheckPointCreation(int PointX, int PointY)
    {
        if (!Boss_OR_MBoss)
        {
            if (goBlock[PointX, PointY].activeSelf == true
            && goBlock[PointX + 1, PointY].activeSelf == true
            && CatchInChildBlock(PointX, PointY) == true
            && CatchInChildBlock(PointX + 1, PointY) == true)
            {
                return true;
            }
        }
        else
        {
            if (goBlock[PointX, PointY].activeSelf == true
            && goBlock[PointX, PointY + 1].activeSelf == true
            && goBlock[PointX + 1, PointY].activeSelf == true
            && goBlock[PointX + 1, PointY + 1].activeSelf == true
            && goBlock[PointX + 2, PointY].activeSelf == true
            && goBlock[PointX + 2, PointY + 1].activeSelf == true
            && CatchInChildBlock(PointX, PointY) == true
            && CatchInChildBlock(PointX, PointY + 1) == true
            && CatchInChildBlock(PointX + 1, PointY) == true
            && CatchInChildBlock(PointX + 1, PointY + 1) == true
            && CatchInChildBlock(PointX + 2, PointY) == true
            && CatchInChildBlock(PointX + 2, PointY + 1) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// GetComponentInChildren&lt;Transform&gt; returns the cell's own Transform, and enumerating a
    /// Transform visits its direct children, so this is true when any direct child is named
    /// "Block". Every prefab CreateBlock instantiates gets that name, including the plain Block
    /// tile, so only cells whose type has no prefab fail.
    /// </summary>
    bool CatchInChildBlock(int PointX, int PointY)
    {
        Transform TMs = goBlock[PointX, PointY].GetComponentInChildren<Transform>();

        foreach (Transform TM in TMs)
        {
            if (TM.gameObject.name == "Block")
            {
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// After 0.05 s places one marker under the cell at index PCount of the pending list; the kind
    /// comes from Boss_OR_MBoss when it resumes, not when it starts. The call for the last index
    /// clears the pending list, so the calls for earlier indices must resume before it.
    /// </summary>
    IEnumerator PointCreate(int PCount)
    {
        yield return new WaitForSeconds(0.05f);

        if (!Boss_OR_MBoss)
        {
            PointCheck = GameObject.Instantiate(Resources.Load("Prefabs_v2/ForMapEditor/BossCheck")) as GameObject;
            PointCheck.name = "MBossCheck";
            MBoss_Point_Object.Add(PointCheck);
            PointTs = PointCheck.GetComponent<Transform>();
            PointTs.parent = goBlock[(int)MBoss_Point_Check[PCount].x, (int)MBoss_Point_Check[PCount].y].transform;
            PointTs.localPosition = Vector3.zero;
            PointTs.localScale = Vector3.one;
            if (PCount == MBoss_Point_Check.Count - 1)
                MBoss_Point_Check.Clear();
        }
        else
        {
            PointCheck = GameObject.Instantiate(Resources.Load("Prefabs_v2/ForMapEditor/BossCheck")) as GameObject;
            PointCheck.name = "BossCheck";
            Boss_Point_Object.Add(PointCheck);
            PointTs = PointCheck.GetComponent<Transform>();
            PointTs.parent = goBlock[(int)Boss_Point_Check[PCount].x, (int)Boss_Point_Check[PCount].y].transform;
            PointTs.localPosition = Vector3.zero;
            PointTs.localScale = Vector3.one;
            if (PCount == Boss_Point_Check.Count - 1)
                Boss_Point_Check.Clear();
        }
    }

    /// <summary>
    /// Removes the group containing (X, Y): it walks indices 0..Count-1 with the prefix chosen by
    /// Boss_OR_MBoss, and on the first match deletes the key, waits for PointDestroy to remove its
    /// markers, then closes the gap with Reordering_Point_List. In the mid-boss branch, removing
    /// the highest index only resets CreateCount. If no group matches, nothing changes.
    /// </summary>
    IEnumerator Points_Saved_Check(int PointX, int PointY)
    {
        int Count = 0;
        if (!Boss_OR_MBoss)
        {
            while (Count < Save_In_Point.Count)
            {
                // An index held by the other prefix yields an empty list that cannot match.
                Check_Get_Points = new List<Vector2>(Save_In_Point.ContainsKey("MBoss Point" + Count) ? Save_In_Point["MBoss Point" + Count] : new List<Vector2>());
                if (Check_Get_Points.Contains(new Vector2(PointX, PointY)))
                {
                    if (Count == Save_In_Point.Count - 1)
                    {
                        Save_In_Point.Remove("MBoss Point" + Count);
                        yield return StartCoroutine(PointDestroy(Check_Get_Points));

                        CreateCount = Save_In_Point.Count;
                        break;
                    }
                    else
                    {
                        Save_In_Point.Remove("MBoss Point" + Count);
                        yield return StartCoroutine(PointDestroy(Check_Get_Points));
                        yield return StartCoroutine(Reordering_Point_List(Count));
                        break;
                    }
                }
                else
                {
                    Check_Get_Points.Clear();
                    Count++;
                }
            }

        }
        else if (Boss_OR_MBoss)
        {
            while (Count < Save_In_Point.Count)
            {
                // TryGetValue short-circuits the Contains test when the index belongs to a
                // mid-boss group.
                if (Save_In_Point.TryGetValue("Boss Point" + Count, out Check_Get_Points) && Check_Get_Points.Contains(new Vector2(PointX, PointY)))
                {
                    Save_In_Point.Remove("Boss Point" + Count);
                    yield return StartCoroutine(PointDestroy(Check_Get_Points));
                    yield return StartCoroutine(Reordering_Point_List(Count));
                    break;
                }
                Count++;
            }
        }
    }

    /// <summary>
    /// Destroys one marker per listed cell, each DestoryObject waiting a frame first, then clears
    /// the passed list, which Points_Saved_Check has already taken out of Save_In_Point.
    /// </summary>
    IEnumerator PointDestroy(List<Vector2> Destroy_Point)
    {
        yield return null;

        int Count = 0;

        while (Count < Destroy_Point.Count)
        {
            yield return StartCoroutine(DestoryObject((int)Destroy_Point[Count].x, (int)Destroy_Point[Count].y));
            Count++;
        }

        Destroy_Point.Clear();
    }

    /// <summary>
    /// Scans the cell's direct children and destroys the first tracked marker of either kind,
    /// removing it from its object list and one matching entry from the flattened moving list;
    /// other children are left alone.
    /// </summary>
    IEnumerator DestoryObject(int PointX, int PointY)
    {
        yield return null;
        foreach (Transform TM in goBlock[PointX, PointY].GetComponentInChildren<Transform>())
        {
            if (MBoss_Point_Object.Contains(TM.gameObject))
            {
                MBoss_Point_Object.Remove(TM.gameObject);
                MBoss_Moving_Point.Remove(new Vector2(PointX, PointY));
                Destroy(TM.gameObject);
                break;
            }
            else if (Boss_Point_Object.Contains(TM.gameObject))
            {
                Boss_Point_Object.Remove(TM.gameObject);
                Boss_Moving_Point.Remove(new Vector2(PointX, PointY));
                Destroy(TM.gameObject);
                break;
            }
        }

    }

    /// <summary>
    /// Shifts every key above the removed index down by one so indices stay contiguous, then sets
    /// CreateCount to the new count. E.g. with MBoss Point0, Boss Point1 and MBoss Point2, removing
    /// 1 leaves SaveCount 2; i = 1 moves "MBoss Point2" to "MBoss Point1" and CreateCount becomes
    /// 2. Any index without an MBoss key is expected to have a Boss key.
    /// </summary>
    IEnumerator Reordering_Point_List(int Count)
    {
        yield return null;
        int SaveCount = Save_In_Point.Count;
        for (int i = Count; i < SaveCount; i++)
        {
            if (Save_In_Point.ContainsKey("MBoss Point" + (i + 1)))
            {
                List<Vector2> SaveTmp = new List<Vector2>(Save_In_Point["MBoss Point" + (i + 1)]);
                Save_In_Point.Remove("MBoss Point" + (i + 1));
                Save_In_Point["MBoss Point" + i] = new List<Vector2>(SaveTmp);
            }
            else
            {
                List<Vector2> SaveTmp = new List<Vector2>(Save_In_Point["Boss Point" + (i + 1)]);
                Save_In_Point.Remove("Boss Point" + (i + 1));
                Save_In_Point["Boss Point" + i] = new List<Vector2>(SaveTmp);
            }
        }
        CreateCount = SaveCount;
    }

    /// <summary>
    /// Replaces a cell's content prefab and keeps single-instance pieces unique. It destroys every
    /// child except markers, picks a prefab path for the type, and for limited pieces turns the
    /// first other cell holding a conflicting code back into code 1, rebuilding it recursively. The
    /// new prefab becomes a child named "Block" at the cell's origin. Destroy is deferred, so
    /// childCount stays valid during the loop.
    /// </summary>
    void CreateBlock (Transform tmParent, RPMapData.E_BLOCK_TYPE eType)
	{
		for(int i = 0; i < tmParent.childCount; ++i)
		{
			Transform tm = tmParent.GetChild(i);
			if(null != tm && tm.name != "MBossCheck" && tm.name != "BossCheck")
			{
				Destroy (tm.gameObject);
            }
            else if (eType == RPMapData.E_BLOCK_TYPE.Empty)
            {
                // A marker under a cell being emptied starts removal of its point group, one
                // Points_Saved_Check per marker child.
                int ConvertX = int.Parse(tmParent.name) % 10;
                int ConvertY = int.Parse(tmParent.name) / 10;
                StartCoroutine(Points_Saved_Check(ConvertX, ConvertY));
            }
        }
		string prefabName = string.Empty;

		switch (eType)
		{
		case RPMapData.E_BLOCK_TYPE.Empty 		: prefabName = string.Empty; break;
		case RPMapData.E_BLOCK_TYPE.Block 		: prefabName = "Prefabs_v2/ForMapEditor/Empty"; break;

		// Keeps one Knight: the first other cell holding 2 becomes a Block again.
		case RPMapData.E_BLOCK_TYPE.Knight 		: 
			for(int i = 0; i < 100; ++i)
			{
				// The current cell is skipped because OnMakeBlock has already written its new code
				// into map.
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 2)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}

			}
   
			prefabName = "Prefabs_v2/ForMapEditor/Knight"; break;

        // These six share one slot: placing any of them clears the first other cell holding 3, 5,
        // 43, 51, 52 or 53, so each placement replaces the earlier piece.
        case RPMapData.E_BLOCK_TYPE.Princess	:
        case RPMapData.E_BLOCK_TYPE.CheckPoint  :
        case RPMapData.E_BLOCK_TYPE.Rescuer     :
        case RPMapData.E_BLOCK_TYPE.King        :
        case RPMapData.E_BLOCK_TYPE.Merchant    :
        case RPMapData.E_BLOCK_TYPE.CampFire    :

                for (int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

						if (map[i] == 3 || map[i] == 5 || map[i] == 43 || map[i] == 51 || map[i] == 53 || map[i] == 52)
						{
							map [i] = 1;
							CreateBlock (goBlock [(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map [i]);
							break;
						}
				}
				switch (eType)
				{
					case RPMapData.E_BLOCK_TYPE.Princess		: prefabName = "Prefabs_v2/ForMapEditor/Princess"; break;
					case RPMapData.E_BLOCK_TYPE.CheckPoint		: prefabName = "Prefabs_v2/ForMapEditor/CheckPoint"; break;
					case RPMapData.E_BLOCK_TYPE.Rescuer			: prefabName = "Prefabs_v2/ForMapEditor/Rescuer"; break;
                    case RPMapData.E_BLOCK_TYPE.Merchant         : prefabName = "Prefabs_v2/ForMapEditor/CheckPoint (Merchant)"; break;
                    case RPMapData.E_BLOCK_TYPE.CampFire            : prefabName = "Prefabs_v2/ForMapEditor/CheckPoint (CampFire)"; break;
                    case RPMapData.E_BLOCK_TYPE.King            : prefabName = "Prefabs_v2/ForMapEditor/CheckPoint (King)"; break;
				}
			break;

		case RPMapData.E_BLOCK_TYPE.Rock 		: prefabName = "Prefabs_v2/ForMapEditor/Rock"; break;
		// A Key clears another Key (6) only, while TorchLight below clears another TorchLight (54)
		// or a Key.
		case RPMapData.E_BLOCK_TYPE.Key 		:
			for(int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 6)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}
			}

			prefabName = "Prefabs_v2/ForMapEditor/Key"; break;
		case RPMapData.E_BLOCK_TYPE.Log 		: prefabName = "Prefabs_v2/ForMapEditor/Log"; break;
		case RPMapData.E_BLOCK_TYPE.Coin 		: prefabName = "Prefabs_v2/ForMapEditor/Coin"; break;
		case RPMapData.E_BLOCK_TYPE.Monster1	: prefabName = "Prefabs_v2/ForMapEditor/Monster1"; break;
		case RPMapData.E_BLOCK_TYPE.Monster2	: prefabName = "Prefabs_v2/ForMapEditor/Monster2"; break;
		case RPMapData.E_BLOCK_TYPE.Monster3	: prefabName = "Prefabs_v2/ForMapEditor/Monster3"; break;
		case RPMapData.E_BLOCK_TYPE.Monster4	: prefabName = "Prefabs_v2/ForMapEditor/Monster4"; break;
		case RPMapData.E_BLOCK_TYPE.Monster5	: prefabName = "Prefabs_v2/ForMapEditor/Monster5"; break;
		case RPMapData.E_BLOCK_TYPE.Monster6	: prefabName = "Prefabs_v2/ForMapEditor/Monster6"; break;
		case RPMapData.E_BLOCK_TYPE.Monster7	: prefabName = "Prefabs_v2/ForMapEditor/Monster7"; break;
		case RPMapData.E_BLOCK_TYPE.Monster8	: prefabName = "Prefabs_v2/ForMapEditor/Monster8"; break;
		case RPMapData.E_BLOCK_TYPE.Monster9	: prefabName = "Prefabs_v2/ForMapEditor/Monster9"; break;
		case RPMapData.E_BLOCK_TYPE.Monster10	: prefabName = "Prefabs_v2/ForMapEditor/Monster10"; break;
		case RPMapData.E_BLOCK_TYPE.River 		: prefabName = "Prefabs_v2/ForMapEditor/River"; break;
		case RPMapData.E_BLOCK_TYPE.DoorKeeper 	:
			for(int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 20)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}
			}

			prefabName = "Prefabs_v2/ForMapEditor/DoorKeeper"; break;
		case RPMapData.E_BLOCK_TYPE.Castle		: prefabName = "Prefabs_v2/ForMapEditor/Castle"; break;
		case RPMapData.E_BLOCK_TYPE.Door		: prefabName = "Prefabs_v2/ForMapEditor/Door"; break;

		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_1		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-1"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_2		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-2"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_3		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-3"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_4		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-4"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_5		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-5"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_6		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-6"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_7		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-7"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_8		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-8"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_9		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-9"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_Break_10		: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(Breakable)-10"; break;

		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_1	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-1"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_2	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-2"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_3	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-3"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_4	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-4"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_5	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-5"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_6	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-6"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_7	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-7"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_8	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-8"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_9	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-9"; break;
		case RPMapData.E_BLOCK_TYPE.Obstacle_NoneBreak_10	: prefabName = "Prefabs_v2/ForMapEditor/Obstacle(NoneBreak)-10"; break;

        case RPMapData.E_BLOCK_TYPE.Wizard              :
            for (int i = 0; i < 100; ++i)
            {
                if (tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

                if ( map[i] == 44 )
                    {
                        map[i] = 1;
                        CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
                        break;
                    }
                }

            prefabName = "Prefabs_v2/ForMapEditor/Wizard"; break;

		case RPMapData.E_BLOCK_TYPE.Boss        :
			for(int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 47)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}
			}

			prefabName = "Prefabs_v2/ForMapEditor/Boss"; break;
		case RPMapData.E_BLOCK_TYPE.MBoss1		:
			for(int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 45)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}
			}

			prefabName = "Prefabs_v2/ForMapEditor/MBoss1"; break;
		case RPMapData.E_BLOCK_TYPE.MBoss2		:
			for(int i = 0; i < 100; ++i)
			{
				if(tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

				if(map[i] == 46)
				{
					map[i] = 1;
					CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
					break;
				}
			}

			prefabName = "Prefabs_v2/ForMapEditor/MBoss2"; break;
		case RPMapData.E_BLOCK_TYPE.BossField :  prefabName = "Prefabs_v2/ForMapEditor/BossField"; break;
		case RPMapData.E_BLOCK_TYPE.MBossField :  prefabName = "Prefabs_v2/ForMapEditor/MBossField"; break;
        case RPMapData.E_BLOCK_TYPE.Princess2:
            for (int i = 0; i < 100; ++i)
            {
                if (tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

                if (map[i] == 50)
                {
                    map[i] = 1;
                    CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
                    break;
                }
            }

            prefabName = "Prefabs_v2/ForMapEditor/Princess2"; break;

        case RPMapData.E_BLOCK_TYPE.TorchLight:
           for (int i = 0; i < 100; ++i)
           {
                if (tmParent == goBlock[(i % 10), (i / 10)].transform) continue;

                if (map[i] == 54 || map[i] == 6)
                {
                    map[i] = 1;
                    CreateBlock(goBlock[(i % 10), (i / 10)].transform, (RPMapData.E_BLOCK_TYPE)map[i]);
                    break;
                }
           }

            prefabName = "Prefabs_v2/ForMapEditor/Key (TorchLight)"; break;
        }

		// Types without a prefab path, Empty and any unlisted code, leave the cell with no "Block"
		// child.
		if (!string.IsNullOrEmpty (prefabName))
		{
			GameObject b = GameObject.Instantiate (Resources.Load (prefabName)) as GameObject;
			b.name = "Block";
			b.transform.parent = tmParent;
			b.transform.localPosition = Vector3.zero;
			b.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Validates, serialises and writes the map. It returns false without writing unless exactly
	/// two cells hold 2, 3, 5, 43, 45, 46, 47, 51, 52 or 53 (e.g. one Knight and one Princess) and
	/// at least one isCheckBlock flag is set. int.Parse on the step fields throws on non-numeric
	/// text.
	/// </summary>
	public bool SaveMap (string fileName)
	{
		int nDoorCount = 0;
		for (int i = 0; i < map.Length; ++i)
		{
            if ((map[i] == 5) || map[i] == 3 || map[i] == 2 || map[i] == 43 || map[i] == 47 || map[i] == 45 || map[i] == 46 || map[i] == 52 || map[i] == 51 || map[i] == 53)
                nDoorCount++;
		}

		if (nDoorCount != 2)
		{
			return false;
		}

		int blockCount = 0;
		for (int i = 0; i < isCheckBlock.Length; ++i)
		{
			if (isCheckBlock [i])
				blockCount++;
		}

		if (blockCount < 1)
		{
			return false;
		}

		score [0] = int.Parse (ScoreAmount1);
		score [1] = int.Parse (ScoreAmount2);
		score [2] = int.Parse (ScoreAmount3);

        // Output order: Size, point rows, CheckBlock, CreateBlock, LMT, MaxScore, MaxBossHp,
        // MaxPrincessHp, MaxSummon, MaxWizard, Score, C_LOG, C_COIN, LOG, COIN, then ten grid
        // rows. Load depends on Size coming before the grid rows.
        string strTotal = string.Empty;
		strTotal += "Size " + stagesize;
		strTotal += "\r\n";

        // Point rows are written for indices 0..Count-1 in order, each as the keyword, the index
        // and one token per cell, e.g. "MBossPoint 0 35 45".
        if(Save_In_Point.Count > 0)
        {
            for (int i = 0; i < Save_In_Point.Count; i++)
            { 
                if(Save_In_Point.ContainsKey("MBoss Point" + i))
                {
                    strTotal += "MBossPoint " + i;
                
                    List<Vector2> Data_Value = new List<Vector2>(Save_In_Point["MBoss Point" + i]);

                    for (int j = 0; j < Data_Value.Count; j++)
                    {
                        strTotal += Point_Data_ToString((int)Data_Value[j].x, (int)Data_Value[j].y);
                    }

                    strTotal += "\r\n";
                }
                else if(Save_In_Point.ContainsKey("Boss Point" + i))
                {
                    strTotal += "BossPoint " + i;

                    List<Vector2> Data_Value = new List<Vector2>(Save_In_Point["Boss Point" + i]);

                    for (int j = 0; j < Data_Value.Count; j++)
                    {
                        strTotal += Point_Data_ToString((int)Data_Value[j].x, (int)Data_Value[j].y);
                    }

                    strTotal += "\r\n";
                }
                
            }
        }

        strTotal += "CheckBlock";
        for (int i = 0; i < isCheckBlock.Length; ++i)
        {
            strTotal += isCheckBlock[i] ? " 1" : " 0";
        }
        strTotal += "\r\n";

        strTotal += "CreateBlock";
        for (int i = 0; i < isCreateBlock.Length; ++i)
        {
            strTotal += isCreateBlock[i] ? " 1" : " 0";
        }
        strTotal += "\r\n";

        strTotal += "LMT " + limitAmount;                      
        strTotal += "\r\n";

        strTotal += "MaxScore " + maxScore;
		strTotal += "\r\n";

        strTotal += "MaxBossHp " + maxBossHp;
		strTotal += "\r\n";

		strTotal += "MaxPrincessHp " + maxPrincessHp;
		strTotal += "\r\n";

		strTotal += "MaxSummon " + maxSummon;
		strTotal += "\r\n";

		strTotal += "MaxWizard " + maxWizard;
		strTotal += "\r\n";

        strTotal += "Score " + score[0] + " " + score[1] + " " + score[2];                      
        strTotal += "\r\n";

        strTotal += "C_LOG " + completeLog;
        strTotal += "\r\n";

        strTotal += "C_COIN " + completeCoin;
        strTotal += "\r\n";

        strTotal += "LOG " + limitLog;
        strTotal += "\r\n";

        strTotal += "COIN " + limitCoin;
        strTotal += "\r\n";


        // Ten rows of ten codes, row i and column j from map[i * 10 + j], spaces between values
        // and "\r\n" between rows, with none after the last.
        for (int i = 0; i < 10; ++i)
		{
			for (int j = 0; j < 10; ++j)
			{
				strTotal += map[i * 10 + j];

				if (j < 9) strTotal += " ";
			}

			if (i < 9) strTotal += "\r\n";
		}

		// The file is written only when running in the Unity editor on macOS or Windows; elsewhere
		// the method still returns true.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// 적절한 경로에 저장!
			string dirpath = Application.dataPath + "/Resources/Maps/";

			string filePath = System.IO.Path.Combine ( dirpath  , fileName );
			// StreamWriter with a path replaces any existing file of that name.
			StreamWriter writer = new StreamWriter (filePath); 
			writer.Write (strTotal);
			writer.Close ();
		}

		return true;
	}

    /// <summary>
    /// Encodes a cell as a space and two digits, e.g. (3, 5) gives " 35" and (0, 5) gives " 05",
    /// which the Load parser splits back with / 10 and % 10; this works only because both
    /// coordinates are 0–9.
    /// </summary>
    public string Point_Data_ToString(int X , int Y)
    {
        BossMapData = " " + X + Y;
        return BossMapData;
    }
    /// <summary>
    /// Runs 0.1 s after Save &amp; Test: loads stage m_nStageID as a non-reward map, loads the
    /// mission UI and destroys the editor object.
    /// </summary>
    private void OnStageStart()
    {
		GSingletonMono<RPStageManager>.Inst.Load(m_nStageID, false, RPMapData.LoadMap (m_nStageID, false));
		RPUIBase<RPUIMission>.Inst.Load ();
        Destroy(gameObject);
    }

    /// <summary>
    /// Resets all point state one frame after Load is clicked: empties Save_In_Point, sets
    /// CreateCount to 0, clears the four point lists and destroys every tracked marker.
    /// </summary>
    IEnumerator Initialize_Boss_Point()
    {
        yield return null;
        Save_In_Point.Clear();
        CreateCount = 0;

        MBoss_Moving_Point.Clear();
        MBoss_Point_Check.Clear();
        Boss_Moving_Point.Clear();
        Boss_Point_Check.Clear();

        if (MBoss_Point_Object.Count > 0)
        {
            // Walks backwards so removing entries does not shift the ones not yet visited.
            for (int i = MBoss_Point_Object.Count - 1; i >= 0; i--)
            {
                GameObject tmp = MBoss_Point_Object[i].gameObject;
                MBoss_Point_Object.Remove(MBoss_Point_Object[i]);
                Destroy(tmp);
            }
        }
        if (Boss_Point_Object.Count > 0)
        {
            for (int i = Boss_Point_Object.Count - 1; i >= 0; i--)
            {
                GameObject tmp = Boss_Point_Object[i].gameObject;
                Boss_Point_Object.Remove(Boss_Point_Object[i]);
                Destroy(tmp);
            }
        }
    }
}
