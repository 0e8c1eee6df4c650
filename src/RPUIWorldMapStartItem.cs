/*
 * Shows one boost item slot in the start popup. Assigning an item ID replaces the slot's item
 * prefab and toggles the active or empty visuals. The quantity is polled every frame, but the
 * labels change only when the amount differs from the last one seen.
 */
using UnityEngine;

public class RPUIWorldMapStartItem : MonoBehaviour
{
	public GameObject goActive;
	public GameObject goDeactive;

	public GameObject goItemPos;
	public UILabel uiLabelQnt;
	public UILabel uiLabelAdd;

	public bool isWorldMap;

	private RPCSVItem.E_ITEM m_eItem;
	private GameObject 	m_goItem;
	/// <summary>
	/// -1 differs from any non-negative count, so the first update refreshes the labels.
	/// </summary>
	private int m_nAmount = -1;

	public RPCSVItem.E_ITEM id
	{
		set
		{
			if( null != m_goItem )
			{
				Destroy( m_goItem );
				m_goItem = null;
			}

			m_eItem = value;

		    if( RPCSVItem.E_ITEM.None != m_eItem )
		    {

				// The prefab path is built from the item's number, with an in-game suffix unless
				// isWorldMap is set; item 3 on the world map loads Item-3.
				m_goItem = Instantiate( Resources.Load( "Prefabs_v2/Popup/Item/Item-" + ( (int)value ).ToString() + ( isWorldMap ? string.Empty : " (InGame)" ) ) ) as GameObject;
				RPUIItem uiItem = m_goItem.GetComponent<RPUIItem>();
				Transform tr = m_goItem.transform;
				
				uiItem.uiParent = this;
				tr.parent = goItemPos.transform;
				tr.localPosition = Vector3.zero;
				tr.localScale = Vector3.one;
			
				goActive.SetActive( true );
				goDeactive.SetActive( false );
		    }
		    else
		    {
				goActive.SetActive( false );
				goDeactive.SetActive( true );
		    }

			_UpdateItem();
		}
	}

	void Update()
	{
		_UpdateItem();
	}

	private void _UpdateItem()
	{
		int nAmount = GSingletonMono<RPUserManager>.Inst.GetItemAmount( m_eItem );

		if( m_nAmount == nAmount )
			return;

		m_nAmount = nAmount;

		// Zero or fewer items hides the quantity and shows the add label in its place.
		if( 0 >= nAmount )
		{
			uiLabelQnt.gameObject.SetActive( false );
			uiLabelAdd.gameObject.SetActive( true );
		}
		else
		{
			uiLabelQnt.text = string.Format( "[b]{0}[/b]", nAmount );
			uiLabelQnt.gameObject.SetActive( true );
			uiLabelAdd.gameObject.SetActive( false );
		}
	}
}
