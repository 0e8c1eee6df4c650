/*
 * Shows a locked or released sprite for a world-map gate; the land number is taken from the text
 * after the first hyphen in the object's name. On Start, the user manager says whether that number
 * minus one is locked.
 */
using UnityEngine;
using System;

public class RPUIWorldMapLock : MonoBehaviour
{
	public UISprite uiSprite;

	[Header("For checking castle door")]
	public GameObject Talkbox;

	[HideInInspector]
	public Transform IsActive;

	/// <summary>
	/// Starting at Total makes the first Lock or Release assignment pass the change check and set a
	/// sprite.
	/// </summary>
	private E_STATE m_eState = E_STATE.Total;

	[Space(20)]
	[TextArea(3, 10)]
	public string devNote = "잠긴레벨 네이밍\nLock-[Land번호]\nRPConfig에 잠긴레벨 갯수 설정해야됨";

	public enum E_STATE
	{
		Lock,
		Release,
		Total,
	}

	public E_STATE	state
	{
		get
		{ 
			return m_eState;
		}
		set
		{
			if( m_eState != value )
			{
				m_eState = value;
				switch( value )
				{
				case E_STATE.Lock:
					uiSprite.spriteName = "Stage-Lock";
					break;
				case E_STATE.Release:
					uiSprite.spriteName = "Stage-release";
					break;
				}
			}
		}
	}

	public int id
	{
		get
		{
			return GValueParse.IntParse( name.Split('-')[1] );
		}
	}

	public void Start()
	{
		
		if( !GSingletonMono<RPUserManager>.Inst.GetIsLockStage( id - 1 ) ) 
		{
			state = E_STATE.Release;
		}
		else
		{
			state = E_STATE.Lock;
		}
	}
}
