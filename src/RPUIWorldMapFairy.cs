/*
 * Drives one world-map fairy's visibility and animator triggers through a four-value state, and
 * derives its id from the object name.
 */
using UnityEngine;

public class RPUIWorldMapFairy : MonoBehaviour
{
	public enum E_STATE
	{
		hide, waiting, available, done
	}

	private E_STATE		m_eState;
	private bool 		m_isUpdated;
	
	public Animator		fairyAni;

	[Header("Upgrade guide level")]
	public int recommendLv;
	[Header("Upgradeable Levels")]
	public int upgradeLv;
	[Header("World Fairy Number")]
	public int FairyNum;

	[TextArea][Space(20f)]
	public string Notes = "정령 추가시 RPConfig/ FAIRY_COUNT 업데이트 필수";

	public E_STATE state
	{
		set 
		{
			// hide is reapplied even when it is already current, so assigning hide always
			// deactivates the object; the other values act only on change.
			if(m_eState != value || E_STATE.hide == value)
			{
				m_eState = value;

				switch(value)
				{
				case E_STATE.hide:
					gameObject.SetActive(false);
					break;
				case E_STATE.waiting:
					fairyAni.SetTrigger("Waiting");
					break;
				case E_STATE.available:
					gameObject.SetActive(true);
					fairyAni.SetTrigger("KnightCome");
					break;
				case E_STATE.done:
					gameObject.SetActive(false);
					fairyAni.SetTrigger("done");
					break;
				}
			}
		}
		get{return m_eState;}
	}

	public int id
	{
		get
		{
			// Takes the text after the first '-' in the object name, so "X-3" gives 3; a name
			// without '-' throws.
			return GValueParse.IntParse(name.Split('-')[1]);
		}
	}

	public bool IsUpdated
	{
		get{ return m_isUpdated; }
		set{ m_isUpdated = value; }
	}
}
