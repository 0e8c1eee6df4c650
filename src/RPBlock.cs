/*
 * Drives one board piece: it stores its kind, grid cell and target position, and each frame Update
 * slides it toward that target until it arrives. Setting vTarget recomputes the grid cell through
 * the RPBlockManager two levels up, restacks sprite depths by row and arms the arrival; EndMoving
 * then fires the Arrive animation once the position matches the target. eState maps game states
 * onto Animator parameters, and notify spawns notification prefabs under the block. OnEnable and
 * OnDisable set and clear the per-type fixed, destroy and attack values, so a reused block starts
 * clean.
 */
using UnityEngine;

public class RPBlock : MonoBehaviour
{
	public enum E_ITEM
	{
		None,

		Log,
		Coin,

		Total,
	}

	public enum E_TYPE
	{
		Normal = 0,			//일반
		Knight,				//낙엣
		Princess,			//공주
		Key,				//열쇠
		Monster,			//악마성 문지기(몬스터)
		Summon,				//힐팩
		Obstacle_Break,		//장애물(파괴)
		Empty,				//투명(비어있는 블럭)
		River,				//강
		Bridge,				//다리
		DoorKeeper,			//성문지기
		Castle,				//성
		Door,				//문
		Obstacle_NoneBreak,	//장애물(비파괴)
		Rescuer,			//마녀를 구출후 마녀 다리
		Wizard,				//마녀
		Boss,				//보스몬스터
		BossField,			//보스몬스터 벌판
		MBoss,			//보스 벌판 몬스터
		MBossField,		//보스 벌판 몬스터 필드
		Princess2,			//구출된 공주
		King,				//왕
		CampFire,			// 횃불 --필드에 항상 고정된 횃불 블럭,
		Merchant, //상인
		TorchLight,			// 횃불 

		Total,
	}

	public enum E_SPRITE_TYPE
	{
		Top,
		Center,
		Bottom,
		HTop,
		HCenter,
		HBottom,

		Total,
	}

	public enum E_STATE
	{
		Show = 0,			//등장
		Select,				//선택
		Cancel,				//선택 취소
		Arrive,				//목적지 도착
		Attack,				//고정 블럭이 발동한 블럭
		SwapAttack,			//특수 몬스터에게 공격
		KnightIdle,
		KnightWalk,
		KnightAttack,
		WizardIdle,
		WizardWalk,
		WizardAttack,
		BossMove,
		BossReach,
		BossIdel1,
		BossIdel2,
		ChangeBlock,
		BossAttack,
		KnightDamageL,
		KnightDamageR,
		BossDie,
		PrincessAttack, 	//2017/06/12 추가//
		BossFlyIdle,		//2017/06/16 추가//
		BossDonwToAir,		//2017/06/16 추가//
		BossDownIdle,		//2017/06/16 추가//
		PrincessWalk,		//2017/07/04 추가//
		PrincessIdle,		//2017/07/04 추가//
		PrincessDamageL,	//2017/07/05 추가//
		PrincessDamageR,	//2017/07/05 추가//
		PrincessDie,		//2017/07/05 추가//
		CampFireOn,			//2017/07/05 추가//

		Total,
	}

	public enum E_NOTIFY
	{
		None = 0,
		TooMany,
		FX_OverBlock,
		PartRefresh,		//2017/06/10 추가//

		Total,
	}

	public enum E_MONSTERDIRECTION
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		TOTAL
	}

	public Animator m_animator;
	public E_TYPE m_eType;
	public E_ITEM m_eItem;
	public int m_nID;
	public UISprite m_uiSprite;
	public UISprite m_uiSpriteWalk;
	public UISprite m_uiSpriteAttack;
	public UISprite m_uiSpriteSelect;
	public UISpriteAnimation m_uiSprAniWalk;
	public UISpriteAnimation m_uiSprAniAttack;
	public GameObject m_goAttackPos;
	public UISprite[] m_sprType;
	public int m_nOverMatchCount;
	/// <summary>
	/// Local-space position the block moves toward. OnDisable sets its x and y to float.MinValue,
	/// so any real target assigned after reuse passes the inequality check in the vTarget setter.
	/// </summary>
	private Vector3 m_vTarget = Vector3.zero;
	private RPBlockManager m_RpBlock;
	private E_STATE m_eAniState = E_STATE.Total;
	/// <summary>
	/// Grid cell of the target as returned by RPBlockManager.GetPos2Sel; its y picks the sprite
	/// depth.
	/// </summary>
	private Vector2 m_ptSel = Vector2.zero;
	private NotificationDisappearTime m_disappear;
	private MonsterAttack m_monsterAttack;
	private Transform m_tmCache;
	/// <summary>
	/// Extra speed added on top of the base speed for the board size; it grows while moving for
	/// most types and resets to zero on arrival.
	/// </summary>
	private float m_fAccSpeed;
	/// <summary>
	/// Extra distance added to the next frame's step only; Update clears it after each move.
	/// </summary>
	private float m_fMovement;
	private int m_nSleepCount;
	private bool m_IsFixed;
	private bool m_IsDestroy;
	/// <summary>
	/// Set when a target is assigned while the block is away from it; EndMoving needs it so Arrive
	/// fires only after a real move.
	/// </summary>
	private bool m_IsMovement;
	/// <summary>
	/// Asks Update to call EndMoving once movement stops; it is cleared after that call and
	/// whenever a new target is set.
	/// </summary>
	private bool m_IsEndMoving;

	/// <summary>
	/// Caches transform on first access, so the per-frame reads in Update and isMoving skip the
	/// property lookup.
	/// </summary>
	public Transform tmCache
	{
		get
		{
			if(null == m_tmCache)
			{
				m_tmCache = transform;
			}

			return m_tmCache;
		}
	}

	public int id
	{
		get
		{
			return m_nID;
		}
	}

	/// <summary>
	/// Setting a new target looks up the RPBlockManager on the block's grandparent, so the block
	/// must sit two levels under it; assigning the same value does nothing.
	/// </summary>
	public Vector3 vTarget
	{
		set
		{
			if(m_vTarget != value)
			{
				m_vTarget = value;
				m_RpBlock = gameObject.transform.parent.parent.gameObject.GetComponent<RPBlockManager>();
				m_ptSel = m_RpBlock.GetPos2Sel(m_vTarget);
				#region Changed Block OrderInLayer

				if(E_TYPE.River != m_eType && E_TYPE.Bridge != m_eType)
				{
					// Each row gets a band of four depths, so rows with a larger y draw over
					// smaller ones: row 3 gives 10 + 12 = 22 for the base and type sprites and 23
					// for the walk, attack and select overlays. River and Bridge keep their
					// depths.
					int nOrderInLayer = 10 + (int)m_ptSel.y * 4;// 옷 , 악세사리 레이어 준 수치
					if(null != m_uiSprite)
						m_uiSprite.depth = nOrderInLayer;
					if(null != m_uiSpriteWalk)
						m_uiSpriteWalk.depth = nOrderInLayer + 1;
					if(null != m_uiSpriteAttack)
						m_uiSpriteAttack.depth = nOrderInLayer + 1;
					if(null != m_uiSpriteSelect)
						m_uiSpriteSelect.depth = nOrderInLayer + 1;
					if(m_sprType != null)
					{
						for(int i = 0; i < m_sprType.Length; ++i)
						{
							if(null != m_sprType[i])
							  m_sprType[i].depth = nOrderInLayer;
						}
					}
				}
				#endregion

				// Only a target set while the block is away from it arms the arrival, so a target
				// equal to the current position never fires Arrive.
				if(isMoving)
				{
					m_IsMovement = true;
				}

				// Clears any pending end request, so an arrival from the previous target cannot
				// fire before the new move.
				m_IsEndMoving = false;

				_UpdateFillAmount();
			}
		}
	}

	/// <summary>
	/// Records the state and drives the Animator; without an Animator only the stored value
	/// changes. Several states share a parameter: KnightIdle, WizardIdle and PrincessIdle all set
	/// GoIdle.
	/// </summary>
	public E_STATE eState
	{
		get
		{
			return m_eAniState;
		}
		set
		{
			m_eAniState = value;

			if(null != m_animator)
			{
				switch(value)
				{
				case E_STATE.Show:
					{
						m_animator.SetTrigger("Show Block");
					}
					break;
				case E_STATE.Select:
					{
						m_animator.SetTrigger("Select Block");

					}
					break;
				case E_STATE.Cancel:
					{
						// Monster blocks ignore Cancel, so their Select trigger is left as is.
						if(m_eType != E_TYPE.Monster)
						{
							m_animator.ResetTrigger("Select Block");
							m_animator.SetTrigger("Select Block Cancel");
						}
					}
					break;
				case E_STATE.Arrive:
					{
						m_animator.SetTrigger("Arrived Block");
					}
					break;
				case E_STATE.Attack:
					{
						m_animator.SetTrigger("Attack");
						
						// Attack and SwapAttack also mark the child MonsterAttack as attacking,
						// when one exists.
						if(null != monsterAttack)
						{
							monsterAttack.isAttacking = true;
						}
					}
					break;
				case E_STATE.SwapAttack:
					{
						m_animator.SetTrigger("SwapAttack");
						
						if(null != monsterAttack)
						{
							monsterAttack.isAttacking = true;
						}
					}
					break;
				case E_STATE.KnightIdle:
					{
						m_animator.SetTrigger("GoIdle");
					}
					break;
				case E_STATE.KnightWalk:
					{
						// Restarting the sprite animation first makes the walk begin at its first
						// frame; m_uiSprAniWalk must be assigned for this state.
						m_uiSprAniWalk.ResetToBeginning();
						m_animator.SetTrigger("Knight_Walk");
					}
					break;
				case E_STATE.KnightAttack:
					{
						m_uiSprAniAttack.ResetToBeginning();
						m_animator.SetTrigger("Knight_Attack");
					}
					break;
				case E_STATE.WizardIdle:
					{
						m_animator.SetTrigger("GoIdle");
					}
					break;
				case E_STATE.WizardWalk:
					{
						m_uiSprAniWalk.ResetToBeginning();
						m_animator.SetTrigger("Wizard_Walk");
					}
					break;
				case E_STATE.WizardAttack:
					{
						m_uiSprAniAttack.ResetToBeginning();
						m_animator.SetTrigger("Wizard Attack");
					}
					break;
				case E_STATE.BossMove:
					{
						m_animator.SetTrigger("Move");
					}
					break;
				case E_STATE.BossReach:
					{
						//보스몬스터의 움직임이 끝났을때
						m_animator.SetBool("isReach", true);
					}
					break;
				case E_STATE.BossIdel1:
					{
						//보스몬스터의 idle1모션
						m_animator.SetInteger("IdleMotion", 0);
					}
					break;
				case E_STATE.BossIdel2:
					{
						// 보스몬스터의 idle2모션
						m_animator.SetInteger("IdleMotion", 2);
					}
					break;
				case E_STATE.ChangeBlock:
					{
						m_animator.SetTrigger("ChangeBlock");
						//보스몬스터 블럭위에 시전
					}
					break;
				case E_STATE.BossAttack:
					{
						m_animator.SetTrigger("Attack");
						//보스몬스터 독 공격
					}
					break;
				case E_STATE.KnightDamageL:
					{
						m_animator.SetTrigger("DamageL");
					}
					break;
				case E_STATE.KnightDamageR:
					{
						m_animator.SetTrigger("DamageR");
					}
					break;
				case E_STATE.BossDie:
					{
						m_animator.SetBool("Die", true);
					}
					break;
				case E_STATE.PrincessAttack:
					{
						m_animator.SetTrigger("Attack");
					}
					break;
				case E_STATE.BossFlyIdle:
					{
						m_animator.SetBool("isFlying", true);
					}
					break;
				case E_STATE.BossDonwToAir:
					{
						m_animator.SetTrigger("DownToAir");
					}
					break;
				case E_STATE.BossDownIdle:
					{
						m_animator.SetBool("isFlying", false);
					}
					break;
				case E_STATE.PrincessIdle:
					{
						m_animator.SetTrigger("GoIdle");
					}
					break;
				case E_STATE.PrincessWalk:
					{
						m_animator.SetTrigger("Princess_Walk");
					}
					break;
				case E_STATE.PrincessDie:
					{
						m_animator.SetTrigger("Princess_Die");
					}
					break;
				case E_STATE.PrincessDamageL:
					{
						m_animator.SetTrigger("DamageL");
					}
					break;
				case E_STATE.PrincessDamageR:
					{
						m_animator.SetTrigger("DamageR");
					}
					break;
				case E_STATE.CampFireOn:
					{
						m_animator.SetTrigger("OnFire");
					}
					break;
				}
				
				// Re-enabled after every state change, including states with no case here, so a
				// disabled Animator picks up the new parameter.
				m_animator.enabled = true;

			}
		}
	}

	/// <summary>
	/// Spawns the notification prefab for the value. None leaves the path empty, so nothing is
	/// created. PartRefresh also plays a knight voice clip.
	/// </summary>
	public E_NOTIFY notify
	{
		set
		{
			string strPath = string.Empty;

			switch(value)
			{
			case E_NOTIFY.None:
				break;

			case E_NOTIFY.TooMany:
				strPath = "Prefabs_v2/Notification/Notification (TooMany)";
				break;

			case E_NOTIFY.FX_OverBlock:
				strPath = "Prefabs_v2/Notification/Fx-OverBlock";
				break;

			case E_NOTIFY.PartRefresh:
				GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootVOICE + "Knight/VOICE knight (Refresh) part", false );
				strPath = "Prefabs_v2/Notification/Notification (PartRefrsh)";
				break;

				
			}

			if(false == string.IsNullOrEmpty(strPath))
			{

				GameObject goClone = Instantiate(Resources.Load(strPath)) as GameObject;

				Transform tmNotify = goClone.transform;
				// The notification is parented under this block at its origin with unit scale, so
				// it follows the block.
				tmNotify.parent = tmCache;
				tmNotify.localPosition = Vector3.zero;
				tmNotify.localScale = Vector3.one;

				// The assignment runs even when no NotificationDisappearTime is found, so
				// disappear becomes null for such prefabs. When one is found, it gets the clone
				// root as its goUI.
				if(null != (m_disappear = goClone.GetComponentInChildren<NotificationDisappearTime>()))
				{
					m_disappear.goUI = goClone;
				}
			}
		}
	}

	public NotificationDisappearTime disappear
	{
		get
		{
			return m_disappear;
		}

		}
	public Vector2 ptSel
	{
		get
		{
			return m_ptSel;
		}
	}

	public float accSpeed
	{
		get
		{
			return m_fAccSpeed;
		}

		set
		{
			m_fAccSpeed = value;
		}
	}

	public bool isFixed
	{
		get
		{
			return m_IsFixed;
		}

		set
		{
			m_IsFixed = value;
		}
	}

	public bool isDestroy
	{
		get
		{
			return m_IsDestroy;
		}

		set
		{
			m_IsDestroy = value;
		}
	}

	/// <summary>
	/// Counts as moving while the local position is more than 0.00001 units from the target.
	/// </summary>
	public bool isMoving
	{
		get
		{
			return 0.00001f < (tmCache.localPosition - m_vTarget).magnitude;
		}
	}

	public bool isEndMoving
	{
		set
		{
			m_IsEndMoving = value;
		}
	}
	private int m_nAttackCount;
	private int m_nAttackTotal;
	public int attackCount
	{
		get
		{
			return m_nAttackCount;
		}
		set
		{
			m_nAttackCount = value;
		}
	}

	public int sleepCount
	{
		get
		{
			return m_nSleepCount;
		}
		set
		{
			m_nSleepCount = value;
		}
	}

	/// <summary>
	/// Shows only the sprite whose index equals the enum value and hides the rest; Total, or any
	/// value past the array, hides them all. m_sprType must be assigned.
	/// </summary>
	public E_SPRITE_TYPE spriteType
	{
		set
		{
			int nCnt = m_sprType.Length;

			for(int i = 0; i < nCnt; ++i)
			{
				if((int)value == i)
				{
					m_sprType[i].gameObject.SetActive(true);
				}
				else
				{
					m_sprType[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Looked up lazily among the children and cached; if none exists, the search runs again on
	/// every access.
	/// </summary>
	public MonsterAttack monsterAttack
	{
		get
		{
			if(null == m_monsterAttack)
			{
				m_monsterAttack = GetComponentInChildren<MonsterAttack>();
			}

			return m_monsterAttack;
		}
	}

	/// <summary>
	/// Fixed blocks stay put, except the listed character and boss types, which still move while
	/// fixed.
	/// </summary>
	private void Update()
	{
		if(true == m_IsFixed && E_TYPE.Knight != m_eType && E_TYPE.Monster != m_eType && E_TYPE.Wizard != m_eType && E_TYPE.Boss != m_eType && E_TYPE.BossField != m_eType
			&& E_TYPE.MBoss != m_eType
			&& E_TYPE.MBossField != m_eType
			&& E_TYPE.Princess2 != m_eType)	// 마녀 공주 다리 몬스터(벌판에 나가 있는 몬스터)는 쉴 때 (1방 공격당할 때) 픽스 해제됨 
			return;

		if(isMoving)
		{
			Vector3 v3Cur = tmCache.localPosition;

			Vector3 vDir = m_vTarget - v3Cur;
			float fRemain = vDir.magnitude;
			// The base speed comes from RPConfig.BLOCK_SPEED, indexed by the board's column count
			// minus 6, so a 7-column board reads index 1. The step is scaled by frame time and
			// then capped at the remaining distance, so the block lands exactly on the target and
			// isMoving turns false.
			float fMove = (RPConfig.BLOCK_SPEED[(int)GSingletonMono<RPStageManager>.Inst.blockManager.mapData.m_ptBlockCount.x - 6] + m_fAccSpeed) * Time.deltaTime + m_fMovement;

			if(fMove > fRemain)
			{
				fMove = fRemain;
			}

			v3Cur += vDir.normalized * fMove;

			// Other types speed up by BLOCK_ACC_SPEED per second, using the same column-count
			// index.
			if(E_TYPE.Knight != m_eType && E_TYPE.Wizard != m_eType && E_TYPE.Princess2 != m_eType)  // 기사, 마녀, 공주는 가속도가 없음
			{
				m_fAccSpeed += RPConfig.BLOCK_ACC_SPEED[(int)GSingletonMono<RPStageManager>.Inst.blockManager.mapData.m_ptBlockCount.x - 6] * Time.deltaTime;
			}

			tmCache.localPosition = v3Cur;
			m_fMovement = 0.0f;

			// Refreshes the water fill each frame, since it depends on the current position.
			_UpdateFillAmount();
		}
		else
		if(m_IsEndMoving)
		{
			// Runs once after the block stops, and only if isEndMoving was set after the last
			// vTarget change.
			EndMoving();
			m_IsEndMoving = false;
		}
	}

	/// <summary>
	/// Sets the fixed and destroy flags for each type, then plays Show. Normal is the only type
	/// left movable; Monster, Obstacle_Break, Boss, BossField, MBoss and MBossField are
	/// destroyable.
	/// </summary>
	private void OnEnable()
	{
		switch(m_eType)
		{
		case E_TYPE.Normal		:
			{
				isFixed		= false;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Knight		:
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
			
		case E_TYPE.Princess	: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
			
		case E_TYPE.Key			: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
			
		case E_TYPE.Monster		: 
			{
				isFixed		= true;
				isDestroy	= true;
				// Integer Random.Range excludes the upper bound, so a Monster needs 4 to 7 attacks
				// before IsEnableAttack can return true.
				m_nAttackTotal = Random.Range(4, 8);
			}
			break;
			
		case E_TYPE.Summon		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
			
		case E_TYPE.Obstacle_Break		: 
			{
				isFixed		= true;
				isDestroy	= true;
			}
			break;
			
		case E_TYPE.Empty		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.River		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Bridge		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.DoorKeeper	: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Castle		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Door		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Obstacle_NoneBreak		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Rescuer		: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.Wizard	: 
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.MBoss	: 
			{
				isFixed		= true;
				isDestroy	= true;
			}
			break;

		case E_TYPE.MBossField	: 
			{
				isFixed		= true;
				isDestroy	= true;
			}
			break;

		case E_TYPE.Boss	: 
			{
				isFixed		= true;
				isDestroy	= true;
			}
			break;

		case E_TYPE.BossField	: 
			{
				isFixed		= true;
				isDestroy	= true;
			}
			break;

		case E_TYPE.Princess2:		
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
		case E_TYPE.Merchant:		
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.King:
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;
				
		case E_TYPE.TorchLight:
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;

		case E_TYPE.CampFire:
			{
				isFixed		= true;
				isDestroy	= false;
			}
			break;



		}
		eState = E_STATE.Show;
	}

	/// <summary>
	/// Resets pooled state, so the next OnEnable and the next target assignment start fresh.
	/// </summary>
	private void OnDisable()
	{
		m_vTarget.x = float.MinValue;
		m_vTarget.y = float.MinValue;
		m_fAccSpeed = 0.0f;
		m_fMovement = 0.0f;

		m_ptSel = Vector2.zero;
		m_IsFixed = false;
		m_IsDestroy = false;
		m_IsMovement = false;
		m_IsEndMoving = false;
		m_nAttackCount = 0;
		m_nAttackTotal = 0;

		if(null != m_uiSpriteSelect)
		{
			m_uiSpriteSelect.enabled = false;
		}
	}

	/// <summary>
	/// Fires Arrive and resets acceleration only when vTarget armed a move and the block has
	/// reached the target; otherwise it does nothing, so extra calls are harmless.
	/// </summary>
	public void EndMoving()
	{
		if(true == m_IsMovement && false == isMoving)
		{
			eState = E_STATE.Arrive;
			m_fAccSpeed = 0.0f;
			m_IsMovement = false;
		}
	}

	/// <summary>
	/// Only Monster blocks can attack. Each call while sleepCount is positive uses up one sleep and
	/// returns false. After that it returns true once attackCount reaches the total drawn in
	/// OnEnable, e.g. a total of 5 and a count of 5. The count itself is not advanced here.
	/// </summary>
	public bool IsEnableAttack()
	{
		if(E_TYPE.Monster == m_eType)
		{
			if(0 < m_nSleepCount)
			{
				--m_nSleepCount;
				return false;
			}

			if(m_nAttackCount >= m_nAttackTotal)
			{	

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Draws from 0 to 100 inclusive, so 50 of the 101 values return true, just under half.
	/// </summary>
	public bool isMoveAttack()
	{
		int nPercent = Random.Range(0, 101);
		if(nPercent < 50)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The fill comes from the block manager only when the offset from the target points straight
	/// along +y, that is, when the block sits directly above its target. Otherwise the sprite is
	/// fully filled, including at the target, where the zero vector gives a y of 0.
	/// </summary>
	void _UpdateFillAmount()
	{
		if(null == m_uiSprite)
			return;
		float fFillWater = 1.0f <= (tmCache.localPosition - m_vTarget).normalized.y ? GSingletonMono<RPStageManager>.Inst.blockManager.GetBlockFillAmount(tmCache.localPosition) : 1f;
		
		if (1.0f <= fFillWater)
		{
			m_uiSprite.type = UIBasicSprite.Type.Filled;
		}
		else
		{
			m_uiSprite.type = UIBasicSprite.Type.Filled;
			m_uiSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		}
		
		m_uiSprite.fillAmount = fFillWater;
		
	}

}
