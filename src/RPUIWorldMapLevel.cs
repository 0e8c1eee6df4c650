/*
 * Drives one stage button on the world map: the stage number labels, which of the active, inactive
 * and reward visuals are shown, a star-count clear mark, and the tap that opens the start popup.
 * The active setter reads the stored reward flag and star count, so reward and starCount must be
 * assigned before active for the right objects to show. A tap checks that the map is scrollable
 * and that the user has at least one heart, then creates the start popup with this stage's ID,
 * reward flag and stars.
 */
using UnityEngine;

public class RPUIWorldMapLevel : MonoBehaviour
{
	public GameObject goActive;
	public GameObject goDeActive;

	public GameObject goReward;
	public GameObject goRewardDeActive;

	public UILabel uiLabelLevel;

	public GameObject goNavi;

	private int m_nStageID;
	private int m_nStarCount;

	private bool m_IsReward;
	private bool m_IsEndStage;

	[Header("Star Qty after clear level")]
	public GameObject goClearMark;
	public UILabel	uiLableStarQty;

	public UILabel uiLableCleardLv;

	/// <summary>
	/// Total has no case in the active setter, so assigning it leaves every object as it was.
	/// </summary>
	public enum E_ACTIVE
	{
		None = 0,
		Active = 1,
		DeActive = 2,
		Total = 3,
	}

	public int stageID
	{
		get
		{ 
			return m_nStageID;
		}
		set
		{
			m_nStageID = value;
			// Both labels carry the same number, so either one can be shown later without being
			// rewritten.
			uiLabelLevel.text = value.ToString();
			uiLableCleardLv.text = value.ToString();
		}
	}

	public bool	reward
	{
		get
		{
			return m_IsReward;
		}
		set
		{
			m_IsReward = value;
		}
	}

	public bool endStage
	{
		get
		{
			return m_IsEndStage;
		}
		set
		{
			m_IsEndStage = value;
		}
	}

	public E_ACTIVE active
	{
		set
		{
			switch( value )
			{
			case E_ACTIVE.None:
				goActive.SetActive( false );
				goDeActive.SetActive( false );
				goReward.SetActive(false);
				goRewardDeActive.SetActive( false );

				uiLableCleardLv.gameObject.SetActive( false );
				break;
			    
			case E_ACTIVE.Active:
				// Reward stages show only the reward visual, and the cleared-level label stays
				// hidden even when stars exist.
				if(m_IsReward)
				{
					goActive.SetActive( false );
					goDeActive.SetActive( false );
					goReward.SetActive(true);
					goRewardDeActive.SetActive( false );

					uiLableCleardLv.gameObject.SetActive( false );
				}
				else
				{
					goActive.SetActive( true );
					goDeActive.SetActive( false );
					goReward.SetActive(false);
					goRewardDeActive.SetActive( false );

					// The cleared-level label shows only for a stage with at least one star:
					// starCount 2 shows it, and 0 hides it.
					if( m_nStarCount > 0 )
						uiLableCleardLv.gameObject.SetActive( true );
					else
						uiLableCleardLv.gameObject.SetActive( false );
				}
				break;
			    
			case E_ACTIVE.DeActive:
				goActive.SetActive( false );
				goReward.SetActive(false);

				if(m_IsReward)
				{
					goDeActive.SetActive( false );
					goRewardDeActive.SetActive( true );

					uiLableCleardLv.gameObject.SetActive( false );
				}
				else
				{
					goDeActive.SetActive( true );
					goRewardDeActive.SetActive( false );

					uiLableCleardLv.gameObject.SetActive( false );
				}
				break;
			}
		}
	}

	public int starCount
	{
		get
		{
			return m_nStarCount;
		}
		set
		{
			m_nStarCount = value;

			// For reward stages only the count is stored; no clear mark, star quantity or label
			// swap happens.
			if( !reward )
			{
				if( m_nStarCount > 0 )
				{
					string 			strPrefabPath = string.Empty;
					strPrefabPath = "Prefabs_v2/Worldmap/Clear Mark (Get)";
					// A new clear-mark instance is created under goClearMark on each assignment
					// that has stars.
					GameObject 		goItem 	= Instantiate( Resources.Load( strPrefabPath ) ) as GameObject;
					Transform 		tr 		= goItem.transform;

					tr.parent = goClearMark.transform;
					tr.localPosition = Vector3.zero;
					tr.localScale = Vector3.one;

					uiLableStarQty.text = string.Format( "x{0}", m_nStarCount );

					// The plain level label is swapped for the cleared one, so starCount 3 shows
					// "x3" beside the mark.
					uiLabelLevel.gameObject.SetActive( false );
					uiLableCleardLv.gameObject.SetActive( true );
				}
			}
		}
	}
  
	public void OnClickStart()
	{
		// Taps are ignored while the world map reports scrolling as disabled.
		if( false == RPUIBase<RPWorldMap>.Inst.isEnableScroll )
		    return;

		// Zero or negative hearts open the not-enough-heart popup in place of the start popup.
		if( 0 >= GSingletonMono<RPUserManager>.Inst.heart )
		{
		    RPUIPopupNotEnoughHeart.Create( gameObject, true );
		    return;
		}

		RPUIWorldMapStart.Create( m_nStageID, m_IsReward, m_nStarCount );
	}
}
