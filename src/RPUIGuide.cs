/*
 * Builds a row of HUD guide icons under a UI grid and shows or hides them by type. Awake loads
 * prefabs GuideIcon_1 to GuideIcon_6, parents each to the grid and stores its RPUIGuideIcon
 * component hidden, indexed by position. Add and GetUIGuideIcon index that array with an E_TYPE
 * value, so enum order must match prefab numbering. Reset hides all six again.
 */
using UnityEngine;


public class RPUIGuide : MonoBehaviour
{
	public  UIGrid                  uiGrid;

	private RPUIGuideIcon[]         m_uiGuideIcon;


	void Start() { }
	void Update() { }

	void Awake()
	{
		//************************************************************
		// ガイドアイコンを生成
		//============================================================
		m_uiGuideIcon = new RPUIGuideIcon[6];
		string path = "Prefabs_v2/HUD(InGame) Puzzle Navi/HUD(InGame) Guide Icon/";
		for(int i=0; i<m_uiGuideIcon.Length; i++)
		{
			GameObject obj  = Instantiate(Resources.Load(path+"GuideIcon_"+(i+1))) as GameObject;
			// The local transform is reset after reparenting so every icon starts from a neutral
			// pose inside the grid.
			obj.transform.parent = uiGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale    = Vector3.one;
			obj.SetActive(false);
			m_uiGuideIcon[i] = obj.GetComponent<RPUIGuideIcon>();
		}
	}

	//************************************************************
	// 
	//============================================================
	public void Reset()
	{
		for(int i=0; i<m_uiGuideIcon.Length; i++)
		{
			m_uiGuideIcon[i].gameObject.SetActive(false);
		}
		uiGrid.enabled = true;
	}

	//************************************************************
	// ガイドアイコン追加
	//============================================================
	public void Add(RPUIGuideIcon.E_TYPE eType)
	{
		//************************************************************
		// 召喚数は100を超えない（MapDataの最大値に依存）
		//============================================================
		if(eType == RPUIGuideIcon.E_TYPE.Summon && RPStageManager.Inst.blockManager.mapData.maxSummon > 100)
		{
			// When the map allows more than 100 summons, the summon icon is hidden. Any other
			// type, or summon with 100 or fewer, is shown and the grid component is enabled.
			m_uiGuideIcon[(int)eType].gameObject.SetActive(false);
			
		}
		//************************************************************
		// 表示するグローカルアイコンはデフォルトで寝る様に設定されているので起床させる
		//============================================================
		else
		{
			m_uiGuideIcon[(int)eType].gameObject.SetActive(true);
			uiGrid.enabled = true;
		}
	}

	public RPUIGuideIcon GetUIGuideIcon(RPUIGuideIcon.E_TYPE eType)
	{
		return m_uiGuideIcon[(int)eType];
	}
}
