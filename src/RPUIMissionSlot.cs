/*
 * Shows one mission icon with a remaining count. Setting id swaps in the icon prefab for the
 * current mark; for a real mission it then polls progress each frame until the count reaches zero,
 * when the completion animation fires once.
 */
using UnityEngine;

public class RPUIMissionSlot : MonoBehaviour
{
	public UILabel uiLabelCount;
	public Animator animator;

	GameObject m_goItem;
	RPCSVQuest.S_Data m_stCSV;
	int m_nID;
	int m_nAmount = -1;
	RPMissionManager.E_MARK m_eMark = RPMissionManager.E_MARK.Total;
	bool m_IsComplete = false;

	public RPMissionManager.E_MARK mark { set { m_eMark = value;}}

	public int id
	{
		set
		{
			m_nID = value;

			string strPrefabResName = RPMissionManager.GetMarkResID(m_eMark);
			// When the mark has no resource name, the empty mission prefab is shown and the
			// component is disabled, so Update stops polling.
			if( !string.IsNullOrEmpty(strPrefabResName) )
			{
				m_stCSV = GSingletonMono<RPCSVManager>.Inst.mission.GetData(value);

				uiLabelCount.gameObject.SetActive(true);
				this.enabled = true;
				_UpdateCount();
			}
			else
			{
				uiLabelCount.gameObject.SetActive(false);
				strPrefabResName = "Prefabs_v2/HUD(InGame) Puzzle Navi/Main Mission/Mission (Empty)";
				this.enabled = false;
			}

			if(null != m_goItem)
			{
				Destroy(m_goItem);
				m_goItem = null;
			}
			m_goItem = Instantiate(Resources.Load(strPrefabResName)) as GameObject;
			Transform tm = m_goItem.transform;
			tm.parent = this.transform;
			tm.localPosition = Vector3.zero;
			tm.localScale = Vector3.one;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		if (m_IsComplete)
		{
			return;
		}
		if(m_nAmount != m_stCSV.nAmount - GSingleton<RPMissionManager>.Inst.GetAmount(m_nID))
		{
			_UpdateCount();
		}
	}

	void _UpdateCount()
	{
		if (m_IsComplete)
		{
			return;
		}
		// Remaining is the required amount minus progress, e.g. 10 required with 7 done shows
		// "x3"; zero or below counts as complete, and later calls return early.
		m_nAmount = m_stCSV.nAmount - GSingleton<RPMissionManager>.Inst.GetAmount(m_nID);
		uiLabelCount.text = string.Format("[b]x{0}[/b]", m_nAmount);

		if( 0 >= m_nAmount )
		{
			// 퀘스트 완료
			animator.SetTrigger("MissionComplete");
			m_IsComplete = true;
			uiLabelCount.gameObject.SetActive(false);
		}
	}
}
