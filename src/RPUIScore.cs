/*
 * Creates three star-step markers on the score bar, the third from its own prefab, and lets SetPos
 * place each one along the bar.
 */
using UnityEngine;

public class RPUIScore : MonoBehaviour
{
	public GameObject goPosition;
	public UIProgressBar uiProgressBar;
	public UILabel uiLabelScore;

	GameObject[] m_goStep;

	void Awake()
	{
		string strPath = "Prefabs_v2/HUD(InGame) Puzzle Navi/Gold Star/";

		m_goStep = new GameObject[3];
		for (int nIndex = 0; nIndex < m_goStep.Length; ++nIndex)
		{
			if (nIndex < 2)
			{
				m_goStep[nIndex] = Instantiate(Resources.Load(strPath + "GS_Step")) as GameObject;
			}
			else
			{
				m_goStep[nIndex] = Instantiate(Resources.Load(strPath + "GS_Step (3th)")) as GameObject;
			}
			m_goStep[nIndex].transform.parent = goPosition.transform;
			m_goStep[nIndex].transform.localPosition = Vector3.zero;
			m_goStep[nIndex].transform.localScale = Vector3.one;
		}
	}

	public void SetPos(int nStep, int nPos)
	{
		// nPos is a percentage of the bar's foreground width, e.g. 75 on a 400-wide bar puts the
		// step at x = 300; nStep must be 0 to 2.
		float fPos = nPos * uiProgressBar.foregroundWidget.localSize.x / 100;
		m_goStep[nStep].transform.localPosition = new Vector3(fPos, 0, 0);
	}
}
