/*
 * Sets up the puzzle navigation HUD: Awake creates the knight icon, writes the player's foot count
 * and places the icon at marker 0.
 */
using UnityEngine;

public class RPUINavi : MonoBehaviour
{
	public GameObject[] goKnight;
	public GameObject goFinish;
	public UILabel m_uiLabelMove;
	public UILabel m_uiLabelFoot;

	GameObject m_goKnight;
	GameObject m_goPrincess;

	public int nPos
	{
		set
		{
			// The value must be a valid index into goKnight, and Awake must have created the icon
			// first.
			m_goKnight.transform.parent = goKnight[value].transform;
			m_goKnight.transform.localPosition = Vector3.zero;
			m_goKnight.transform.localScale = Vector3.one;
		}
	}

	void Awake()
	{
		m_goKnight = Instantiate(Resources.Load("Prefabs_v2/HUD(InGame) Puzzle Navi/PN_Icon_Knight")) as GameObject;

		m_uiLabelFoot.text = "[b]x" + GSingletonMono<RPUserManager>.Inst.PlayerFootCount + "[/b]";
		nPos = 0;
	}
}
