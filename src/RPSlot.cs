/*
 * One cell of the block grid, which pulls blocks into itself as they fall. An empty slot takes the
 * block from the slot directly above it, spawns a new block if it is a creating slot, or, when
 * UpdateParent found the column above blocked, takes one diagonally from the left or right column.
 * Taking a block detaches it from its source slot and from the blocks grid and aims it at this
 * cell. Once the block stops moving, Update stores it in the blocks grid and lets the block
 * manager decide whether the move is finished.
 */
using UnityEngine;

public class RPSlot {
    public enum E_TYPE {
		Normal,
		Fixed,
		Create,
		Total,
	}

	public E_TYPE	m_eType		= E_TYPE.Normal;
	public int		m_nX		= 0;
	public int		m_nY		= 0;

	/// <summary>
	/// The straight source, which UpdateParent sets to the cell directly above; the CX/CY pair
	/// holds the diagonal source, or -1 when there is none.
	/// </summary>
	public int		m_nParentX	= 0;
	public int		m_nParentY	= 0;

	public int		m_nParentCX	= 0;
	public int		m_nParentCY	= 0;

	/// <summary>
	/// The cell the current block actually came from.
	/// </summary>
	public int		m_nRealParentX	= 0;
	public int		m_nRealParentY	= 0;

	public RPBlock	m_block		= null;
	/// <summary>
	/// The source slot of a block being taken; it is cleared when the block arrives.
	/// </summary>
	public RPSlot	m_slot		= null;

	public bool		m_IsCreateBlock	= false;
	public bool		m_IsCrossCheck	= false;
	public bool		m_IsMoving		= false;

	public bool isMoving
	{
		get { return (null != m_block) ? m_block.isMoving : false; }
	}

	public void Update() {
		if (E_TYPE.Fixed == m_eType)
			return;

		if (null == m_block) {
			if (m_IsCreateBlock) {
				m_nRealParentX	= m_nParentX;
				m_nRealParentY	= m_nParentY;
				m_block			= GSingletonMono<RPStageManager>.Inst.blockManager.AddBlock(m_nParentX, m_nParentY, false);
				m_block.vTarget	= GSingletonMono<RPStageManager>.Inst.blockManager.GetSel2Pos(m_nX, m_nY);
				RPBlock parent	= GSingletonMono<RPStageManager>.Inst.blockManager.FindSlotParent(m_nX, m_nY);
				if (null != parent)
					m_block.accSpeed = parent.accSpeed;
				m_IsMoving		= true;
			} else if (null != (m_block = _GetBlock(m_nParentX, m_nParentY))) {
				m_nRealParentX	= m_nParentX;
				m_nRealParentY	= m_nParentY;
				m_block.vTarget	= GSingletonMono<RPStageManager>.Inst.blockManager.GetSel2Pos(m_nX, m_nY);
				m_IsMoving		= true;
				// The source slot is refreshed at once so it can pull its own replacement in the
				// same pass, which carries the fall up the column.
				GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nParentX, m_nParentY].Update();
			}
		}

		// Arrival means a block was sent here and has now stopped.
		if (m_IsMoving && null != m_block && false == m_block.isMoving) {
			m_IsMoving					= false;
			GSingletonMono<RPStageManager>.Inst.blockManager.blocks[m_nX, m_nY]	= m_block;
			m_slot						= null;
			if (true == GSingletonMono<RPStageManager>.Inst.blockManager.SlotEndMoveing(m_nX, m_nY))
				m_block.EndMoving();
		}
	}

	public void UpdateCross() {
		if (E_TYPE.Fixed == m_eType)
			return;

		if (null == m_block) {
			if (true == _IsCrossCheck()) {
				if (null != (m_block = _GetBlock(m_nParentCX, m_nParentCY))) {
					m_nRealParentX	= m_nParentCX;
					m_nRealParentY	= m_nParentCY;
					m_block.vTarget	= GSingletonMono<RPStageManager>.Inst.blockManager.GetSel2Pos(m_nX, m_nY);
					m_IsMoving		= true;
					GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nParentCX, m_nParentCY].Update();
				}
			}
		}
	}

	public void UpdateParent() {
		m_nParentX	= m_nX;
		m_nParentY	= m_nY-1;
		m_slot		= null;

		// up find
		for (int y = m_nParentY; 0 <= y; y--) {
			RPBlock check = GSingletonMono<RPStageManager>.Inst.blockManager.blocks[m_nX, y];
			if ((null != check && (RPBlock.E_TYPE.Empty == check.m_eType || true == check.isFixed)) ||
				(RPSlot.E_TYPE.Create == GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nX, y].m_eType && false == GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nX, y].m_IsCreateBlock)) {
				m_IsCrossCheck	= true;
				if (null != GSingletonMono<RPStageManager>.Inst.blockManager.FindSlotNormalBlock(m_nX - 1, m_nParentY)) {
					m_nParentCX	= m_nX - 1;
					m_nParentCY	= m_nParentY;
				} else if (null != GSingletonMono<RPStageManager>.Inst.blockManager.FindSlotNormalBlock(m_nX + 1, m_nParentY)) {
					m_nParentCX	= m_nX + 1;
					m_nParentCY	= m_nParentY;
				} else {
					m_nParentCX	= -1;
					m_nParentCY	= -1;
				}
				break;
			} else {
				m_IsCrossCheck	= false;
			}
		}
	}

	private bool _IsEnableBlock(int x, int y) {
		if (0 > x || GSingletonMono<RPStageManager>.Inst.blockManager.mapData.m_ptBlockCount.x <= x
		|| 0 > y || GSingletonMono<RPStageManager>.Inst.blockManager.mapData.m_ptBlockCount.y <= y)
			return false;

		RPBlock block = GSingletonMono<RPStageManager>.Inst.blockManager.slots[x, y].m_block;
		// A block counts as available only when neither the block nor its slot is moving.
		if (null != block && false == block.isMoving && false == GSingletonMono<RPStageManager>.Inst.blockManager.slots[x, y].m_IsMoving)
			return true;

		return false;
	}

	private RPBlock _GetBlock(int x, int y) {
		if (true == _IsEnableBlock(x, y)) {
			GSingletonMono<RPStageManager>.Inst.blockManager.blocks[x, y]	= null;
			m_slot					= GSingletonMono<RPStageManager>.Inst.blockManager.slots[x, y];
			RPBlock block			= m_slot.m_block;
			m_slot.m_block			= null;
			return block;
		}

		return null;
	}

	private bool _IsCrossCheck() {
		// The sources are worked out again when the stored diagonal one is no longer available.
		if (false == _IsEnableBlock(m_nParentCX, m_nParentCY))
			UpdateParent();

		// A diagonal move waits while any slot in this column, from the source row up to the first
		// blocking cell, is receiving a block, so straight falls go first; it also waits while the
		// slot above the source is receiving one.
		if (true == m_IsCrossCheck && -1 != m_nParentCX && -1 != m_nParentCY) {
			// up find
			for (int y=m_nParentCY; 0<=y; y--) {
				RPBlock check = GSingletonMono<RPStageManager>.Inst.blockManager.blocks[m_nX, y];
				if (null != check && (RPBlock.E_TYPE.Empty == check.m_eType || true == check.isFixed)) {
					break;
				} else {
					if (true == GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nX, y].m_IsMoving)
						return false;
				}
			}

			if (0 <= m_nParentCY-1) {
				if (true == GSingletonMono<RPStageManager>.Inst.blockManager.slots[m_nParentCX, m_nParentCY-1].m_IsMoving)
					return false;
			}

			if (true == _IsEnableBlock(m_nParentCX, m_nParentCY))
				return true;
		}
	
		return false;
	}
}
