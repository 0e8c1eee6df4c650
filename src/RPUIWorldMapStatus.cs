/*
 * Drives the world-map HUD: it shows gold, hearts, the heart recharge countdown, the star count
 * and a completed-quest badge, and it opens the shop, quest, submenu and map popups. Start fills
 * the labels once, opens the heart shop when RPChangeScene asks for it, and runs the quest check.
 * After that, Update polls RPUserManager every frame and redraws a label only when its cached
 * value differs. While a gold or heart shop is open, the gold-plus button is disabled. Update
 * turns it back on once that shop is destroyed or deactivated. The popup properties build each
 * prefab on first access and keep the instance.
 */
using UnityEngine;

public class RPUIWorldMapStatus : RPUIBase<RPUIWorldMapStatus>
{
	// ================================================================================ //
	// Variables
	// ================================================================================ //
	#region Variables
	public UILabel uiLabelGold;
	public UILabel uiLabelHeart;
	public UILabel uiLabelChargeTime;
	public GameObject goCharge;
	public UIButtonScale uiButtonScaleCharge;
	public Collider2D colliderCharge;	// Can't used like UIButtonScale. 2D trigger only
	public GameObject goHaveStar;
	public UILabel uiLabelHaveStar;
	public UISprite uiSpriteGoldPlus;
	public UIButtonScale uiButtonScaleGoldPlus;
	public Collider2D colliderGoldPlus;
	public GameObject goHUDHeart;
	public GameObject goHUDTop;
	public GameObject goHUDBottom;
	public Animator animatorGold;
	public GameObject goHUDQuest;
	public UILabel uiLabelQuestNewAmount;
	public GameObject goQuestNew;
	public GameObject goCompleteQuest;
	public bool isThereCompleteQuest;


	/// <summary>
	/// Last values drawn to the labels; Update compares them with RPUserManager so the label text
	/// is rebuilt only on change.
	/// </summary>
	private int m_nGold = 0;
	private int m_nHeart = 0;
	private GameObject m_goSubMenu = null;
	private GameObject m_goShop = null;
	/// <summary>
	/// Set when a shop is opened, so Update knows to watch m_goShop and restore the gold-plus
	/// button.
	/// </summary>
	private bool m_IsCheckShop = false;
	public static bool FirstUpgrade = false;					// 스테이지 보상 전 맵업글 확인하기 위해
	private RPUISubMenu m_RPUISubMenu = null;
	private Transform m_tmPopup = null;
	private Transform m_tmPopupUpper = null;
	private RPUIPopupCloudService m_uiPopupCloudService = null;
	private RPUIPopupCloudConfirm m_uiPopupCloudConfirm = null;
	/// <summary>
	/// Scratch copies of the quest row and the quest progress last examined by PendingQuestCheck.
	/// </summary>
	private RPCSVQuest.S_Data m_stCSV;
	private RPQuestManager.S_Quest m_stQuest;
	#endregion

	#region Property
	/// <summary>
	/// Cloud save service result
	/// </summary>
	public RPUIPopupCloudService uiPopupCloudService
	{
		get
		{
			// The popup is built inactive under tmPopupUpper. Its local position and scale are
			// then reset, because assigning parent keeps the world transform.
			if ( null == m_uiPopupCloudService )
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs_v2/Popup/Message/Message (Cloud) result")) as GameObject;
				Transform tmObj = obj.transform;
				obj.SetActive(false);
				tmObj.parent = tmPopupUpper;
				tmObj.localPosition = Vector3.zero;
				tmObj.localScale = Vector3.one;
				m_uiPopupCloudService = obj.GetComponent<RPUIPopupCloudService>();
			}
			return m_uiPopupCloudService;
		}
	}
	/// <summary>
	/// Cloud save service confirm
	/// </summary>
	public RPUIPopupCloudConfirm uiPopupCloudConfirm
	{
		get
		{
			if ( null == m_uiPopupCloudConfirm )
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs_v2/Popup/Worldmap/Cloud Confirm")) as GameObject;
				Transform tmObj = obj.transform;
				obj.SetActive(false);
				tmObj.parent = tmPopupUpper;
				tmObj.localPosition = Vector3.zero;
				tmObj.localScale = Vector3.one;
				m_uiPopupCloudConfirm = obj.GetComponent<RPUIPopupCloudConfirm>();
			}
			return m_uiPopupCloudConfirm;
		}
	}

	/// <summary>
	/// 서브메뉴 프리팹 중복으로 만들지 않기 위해
	/// </summary>
	public RPUISubMenu rpuisubmenu
	{
        get
        {
			if(null == m_RPUISubMenu)
            {
				GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/Worldmap/Option (Map)")) as GameObject;
				Transform tmObj = obj.transform;
				obj.SetActive(false);
				tmObj.parent = tmPopup;
				tmObj.localPosition = Vector3.zero;
				tmObj.localScale = Vector3.one;
				m_RPUISubMenu = obj.GetComponent<RPUISubMenu>();
			}

			return m_RPUISubMenu;
		}
	}

	public Transform tmPopupUpper
	{
		get
		{
			if ( null == m_tmPopupUpper )
			{
				m_tmPopupUpper = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
			}
			return m_tmPopupUpper;
		}
	}

	public Transform tmPopup
	{
		get
		{
			// Unlike tmPopupUpper, this getter stays null when the panel is missing, so a later
			// access repeats the lookup.
			if ( null == m_tmPopup )
			{
				GameObject go = GameObject.Find("Blur UI Root/Panel (Blur UI)");
				if ( null != go )
				{
					m_tmPopup = go.transform;
				}
			}
			return m_tmPopup;
		}
	}
	#endregion


	#region World Map Status
	public static int WorldMapNum = 1;

	public GameObject WorldMap1;
	public GameObject WorldMap2;
	public GameObject WorldMap3;
	public GameObject WorldMap4;
	public GameObject WorldMap5;
	public GameObject WorldMap6;
	public GameObject WorldMap7;
	public bool MapCheck = false;
	#endregion
	// ================================================================================ //
	// Public 
	// ================================================================================ //
	#region Public
	// public 함수는 Unity Component 에서 연결하는 함수도 있음으로 함수 이름 변경 주의!
	public override void Awake()
	{
		base.Awake();

		UIWidget uiAnchorHUDTopObj = goHUDTop.GetComponent<UIWidget>();
		UIWidget uiAnchorHUDBottomObj = goHUDBottom.GetComponent<UIWidget>();

		int nCurrentHeightTop		= uiAnchorHUDTopObj.topAnchor.absolute;
		int nCurrentHeightBottom	= uiAnchorHUDBottomObj.bottomAnchor.absolute;

		// Zero when the safe area reaches the top edge. With a 2436-pixel screen and a safe area
		// ending at 2392, this is -44, which moves the top HUD down 44 pixels.
		float fBlank = Screen.safeArea.yMax - Screen.height;

		// The bottom inset by safeArea.min.y is applied only when there is also a top gap.
		if( false == Mathf.Approximately(fBlank, 0) )
		{
			uiAnchorHUDTopObj.topAnchor.      Set(1.0f, nCurrentHeightTop    + fBlank                        );
			uiAnchorHUDBottomObj.bottomAnchor.Set(0.0f, nCurrentHeightBottom + Screen.safeArea.min.y         );
		}
	}

	void Start()
	{
		_UpdateGold();
		_UpdateHeart();

		if( RPChangeScene.heartShop == true )
		{
			OnClickHeart();
			RPChangeScene.heartShop = false;
		}
		uiLabelHaveStar.text = string.Format("[b]{0}[/b]", GSingletonMono<RPUserManager>.Inst.Star);

		PendingQuestCheck();
	}

	void Update()
	{
		if( m_nGold != GSingletonMono<RPUserManager>.Inst.gold )
		{
			_UpdateGold();
		}
		if( m_nHeart != GSingletonMono<RPUserManager>.Inst.heart )
		{
			_UpdateHeart();
		}
		else if( 3 > m_nHeart )
		{
			// Counts down from 1200 seconds using the elapsed seconds in tsCharge. For example, 75
			// seconds elapsed gives 1125, shown as 18:45. This branch runs only on frames where
			// the heart count did not change.
			int nRemainTime = 1200 - (int)(GSingletonMono<RPUserManager>.Inst.tsCharge).TotalSeconds;
			int nMin = nRemainTime / 60;
			int nSec = nRemainTime % 60;

			uiLabelChargeTime.text = "[b]" + string.Format("{0:D2}:{1:D2}", nMin, nSec) + "[/b]";
		}
		else
		{
			// Three or more hearts shows MAX instead of a countdown.
			uiLabelChargeTime.text = "[b]" + "MAX" + "[/b]";
		}

		if( true == m_IsCheckShop )
		{
			// The button comes back when the shop object is destroyed or simply deactivated.
			if( null == m_goShop || false == m_goShop.activeSelf )
			{
				EnableGoldShop(true);
				m_IsCheckShop = false;
			}
		}
	}

	public void OnClickGold()
	{
		// Removes the heart shop and the stage-locked popup so they are not left open under the
		// gold shop.
		if( null != RPUIHeartShop.Inst )
		{
			GameObject.Destroy(RPUIHeartShop.Inst.gameObject);
		}
		if ( null != RPUIPopupStageLocked.Inst )
		{
			GameObject.Destroy(RPUIPopupStageLocked.Inst.gameObject);
		}

		EnableGoldShop(false);
		m_IsCheckShop = true;

		// The world-map start popup, when it exists, is passed to the gold shop; otherwise null is
		// passed.
		m_goShop = RPUIGoldShop.Create(null == RPUIWorldMapStart.Inst ? null : RPUIWorldMapStart.Inst.gameObject);

	}

	public void OnClickHeart()
	{
		// Unlike OnClickGold, this leaves other popups in place.
		EnableGoldShop(false);
		m_IsCheckShop = true;
		m_goShop = RPUIHeartShop.Create(null);
	}

	public void OnClickQuest()
	{
		RPUIQuest.Create();
	}

	public void OnClickSubMenu()
	{
		// Reuses the existing submenu by reactivating it instead of creating a second one.
		if ( null == RPUISubMenu.go )
		{
			RPUISubMenu.Create();
		}
		else
		{
			RPUISubMenu.go.SetActive(true);
		}
	}

	public void OnClickWolrdMap()
	{
		RPUIWolrdMap.Create();
	}

	public void UpdateEnableQuest()
    {
		// The quest HUD appears only when the next stage ID is strictly greater than enableMapID;
		// an equal value hides it.
		if (GSingletonMono<RPCSVManager>.Inst.quest.enableMapID < GSingletonMono<RPUserManager>.Inst.nStageIDNext)
			goHUDQuest.SetActive(true);
        else
			goHUDQuest.SetActive(false);
	}

	#endregion
	// ================================================================================ //
	// Private
	// ================================================================================ //
	#region private
	public void EnableGoldShop(bool IsEnable)
	{
		// The sprite, scale effect and collider are toggled together so a hidden button cannot
		// still take taps.
		uiSpriteGoldPlus.gameObject.SetActive(IsEnable);
		uiButtonScaleGoldPlus.enabled = IsEnable;
		colliderGoldPlus.enabled = IsEnable;
	}

	private void _UpdateGold()
	{
		m_nGold = GSingletonMono<RPUserManager>.Inst.gold;
		// The "n0" format adds group separators and no decimals, so 12345 shows as 12,345.
		uiLabelGold.text = "[b]" + m_nGold.ToString("n0") + "[/b]";
	}

	private void _UpdateHeart()
	{
		m_nHeart = GSingletonMono<RPUserManager>.Inst.heart;
		uiLabelHeart.text = "[b]" + m_nHeart.ToString("n0") + "[/b]";

		// The charge button is offered only when no hearts remain.
		if(0 < m_nHeart)
		{
			goCharge.SetActive(false);
			uiButtonScaleCharge.enabled = false;
			colliderCharge.enabled = false;
		}
		else
		{
			goCharge.SetActive(true);
			uiButtonScaleCharge.enabled = true;
			colliderCharge.enabled = true;
		}
	}

	GameObject CreateObj(string pathPrefab, Transform tmParent)
	{
		GameObject obj		= Instantiate(Resources.Load(pathPrefab)) as GameObject;
		Transform  tmObj	= obj.transform;
		// Unlike the lazy popup getters, this activates the object immediately after parenting it.
		obj.SetActive(true);
		tmObj.parent		= tmParent;
		tmObj.localPosition	= Vector3.zero;
		tmObj.localScale	= Vector3.one;

		return obj;
	}

	public void PendingQuestCheck()
	{
		for (int i = 0, iMax = GSingleton<RPQuestManager>.Inst.listAccept.Count; i < iMax; ++i)
		{
			int nID = GSingleton<RPQuestManager>.Inst.listAccept[i].nID;

			m_stCSV = GSingletonMono<RPCSVManager>.Inst.quest.GetData(nID);
			m_stQuest = GSingleton<RPQuestManager>.Inst.GetQuestData(nID);

			// Progress divided by required amount, clamped to 0..1. For example, 5 of 5 or 7 of 5
			// both give 1 and count as complete, while 4 of 5 gives 0.8.
			float fRate = (float)m_stQuest.nAmount / (float)m_stCSV.nAmount;

			fRate = Mathf.Clamp01(fRate);

			if (true == Mathf.Approximately(fRate, 1))
			{
				// The flag is only ever set here, never cleared, so a true value from an earlier
				// call or from the Inspector stays true.
				isThereCompleteQuest = true;
			}
		}
		
		if (isThereCompleteQuest)
			goCompleteQuest.SetActive(true);
		else
			goCompleteQuest.SetActive(false);
	}
	#endregion
}
