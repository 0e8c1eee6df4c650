/*
 * Drives a monster block's attack turn on the board. It spawns the attack effect, swaps the
 * monster with a random neighboring normal block, and then either damages the princess or changes
 * the four surrounding blocks. The steps share state in a fixed order: SwapAttack sets m_Swap,
 * AttackEnd consumes it and may set the block manager's AttackPrincess flag, and ChangeBlock reads
 * and clears that flag. AttackEnd clears isAttacking unless a princess attack follows.
 * normalMobDie removes the monster when a knight, summon or wizard attack is active, and Defeated
 * plays a death sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterAttack : MonoBehaviour {

	private RPBlock		m_block;
	private bool	    m_IsAttacking = false;
    private bool        m_Swap = false;

	private List<Vector2> m_listMove = new List<Vector2>();
	
	// Use this for initialization
	void Start () {
        // Integer Random.Range excludes the upper bound, so the idle motion is 1 or 2.
        int nIdleMotion = Random.Range(1, 3);
        block.m_animator.SetInteger("IdleMotion", nIdleMotion);		
	}

    // 프로퍼티 정의
    public bool isAttacking {
        get { return m_IsAttacking; }
        set { m_IsAttacking = value; }
    }
    public RPBlock block {
        // Looked up on the parent transform and cached. If the parent has no RPBlock, the field
        // stays null and the lookup repeats on each access.
        get {
            if (null == m_block) {
                m_block = transform.parent.GetComponent<RPBlock>();
            }
            return m_block;
        }
    }
    //
	
	// 공격시작시 이펙트 시작
	private void ChangeAttack() {		
        if (null == m_listMove)
			return;
		
		Vector2 ptSel = block.ptSel;

        // 공격 이펙트 생성
        GameObject goAttackFx = Instantiate(Resources.Load("Prefabs_v2/Fx/MonsterAttack/Fx MonsterAttack-1")) as GameObject;
        Transform tmAttackFx = goAttackFx.transform;
        // The effect sits under the block's own parent, at the cell position for the block's
        // ptSel, with that parent's scale.
        tmAttackFx.parent = block.transform.parent;
        tmAttackFx.localPosition = RPStageManager.Inst.m_currentBlock.GetSel2Pos((int)block.ptSel.x, (int)block.ptSel.y);
        tmAttackFx.localScale = block.transform.parent.localScale;
    }

    // 몬스터가 공격 후 이동처리
    private void SwapAttack() {
        // Set before the early return, so AttackEnd treats this turn as a swap even when no
        // neighbor qualifies.
        m_Swap = true;

        if (null == m_listMove)
            return;

        Vector2 ptSel = block.ptSel;

        int nSelX = (int)ptSel.x;
        int nSelY = (int)ptSel.y;

        // Collects the four orthogonal neighbors that pass _CheckMove. For example, at (0, 2) the
        // cell (-1, 2) is rejected as out of bounds.
        _CheckMove(nSelX - 1, nSelY);
        _CheckMove(nSelX + 1, nSelY);
        _CheckMove(nSelX, nSelY - 1);
        _CheckMove(nSelX, nSelY + 1);

        if (0 < m_listMove.Count) {
            // 체크된 블럭중 랜덤으로 선택하여 스왑
            int nRand = Random.Range(0, m_listMove.Count);
            // nRand runs from 0 to Count - 1. The list is cleared so the next attack starts empty.
            RPStageManager.Inst.blockManager.SwapBlock(nSelX, nSelY, (int)m_listMove[nRand].x, (int)m_listMove[nRand].y);
            m_listMove.Clear();
        }
    }

    // 몬스터 공격 애니 끝났을시, 공주 공격 여부 처리
    private void AttackEnd() {
        if (m_Swap)
        {
            Vector2 ptSel = block.ptSel;
            // Cleared here, so a later AttackEnd without a new SwapAttack goes straight to ending
            // the attack.
            m_Swap = false;
            if (RPStageManager.Inst.blockManager.PrincessAttack((int)ptSel.x, (int)ptSel.y) == true) {
                // AttackPrincess tells ChangeBlock to damage the princess instead of changing
                // neighbors. isAttacking stays true in this branch.
                RPStageManager.Inst.blockManager.AttackPrincess = true;
                block.eState = RPBlock.E_STATE.PrincessAttack;
            }
                
            else
            {
                m_IsAttacking = false;
            }
        }
        else
        {
            m_IsAttacking = false;
        }
        
    }

    // 지정한 위치로 이동한 가능한 경우 체크
    private void _CheckMove(int nX, int nY) {
        // Rejects coordinates outside the map's block count, then empty cells, non-Normal blocks
        // and blocks still moving.
        if (   0 > nX
            || 0 > nY
            || RPStageManager.Inst.blockManager.mapData.m_ptBlockCount.x <= nX
            || RPStageManager.Inst.blockManager.mapData.m_ptBlockCount.y <= nY
            )
            return;

        RPBlock blockTarget = RPStageManager.Inst.blockManager.blocks[nX, nY];

        if (null == blockTarget)
            return;

        if (RPBlock.E_TYPE.Normal != blockTarget.m_eType)
            return;

        if (blockTarget.isMoving)
            return;

        m_listMove.Add(new Vector2(nX, nY));
    }

    // 일반 몬스터 사망 처리 ( 기사 or 소환 or 마녀 )
    private void normalMobDie() {
        // Branches are tried in the order knight, summon, wizard, and only the first active one
        // runs. Each adds 800 times scoreRate, truncated: a rate of 1.5 gives 1200.
        if (null != block && KnightAttack.g_IsPlay) {
            RPStageManager.Inst.score += (int)(800f * RPStageManager.Inst.scoreRate);
            // Clears the grid cell recorded by the knight attack, returns this block to the pool
            // and ends the knight attack.
            RPStageManager.Inst.blockManager.blocks[(int)KnightAttack.g_ptSel.x, (int)KnightAttack.g_ptSel.y] = null;
            GSingletonMono<GPoolManager>.Inst.Delete(block.gameObject);
            KnightAttack.g_IsPlay = false;
        }
        else if (null != block && RPStageManager.Inst.m_IsEnableSummonAttack) {
            RPStageManager.Inst.score += (int)(800f * RPStageManager.Inst.scoreRate);
            RPStageManager.Inst.blockManager.blocks[(int)RPStageManager.blockMonster.ptSel.x, (int)RPStageManager.blockMonster.ptSel.y] = null;
            GSingletonMono<GPoolManager>.Inst.Delete(block.gameObject);
            RPStageManager.Inst.m_IsEnableSummonAttack = false;
        }
        else if (null != block && RPStageManager.Inst.m_IsEnableWizardAttack) {
            RPStageManager.Inst.score += (int)(800f * RPStageManager.Inst.scoreRate);
            RPStageManager.Inst.blockManager.blocks[(int)WizardAttacking.mtSel.x, (int)WizardAttacking.mtSel.y] = null;
            GSingletonMono<GPoolManager>.Inst.Delete(block.gameObject);
            RPStageManager.Inst.m_IsEnableWizardAttack = false;
        }
    }

    // 공주 데미지 처리 또는 주변 블럭 변경
    private void ChangeBlock() {
        Vector2 ptSel = block.ptSel;

        if (RPStageManager.Inst.blockManager.AttackPrincess) {
            RPBlock blockPrincess = RPStageManager.Inst.m_currentBlock.blockPrincess2;
            Vector2 ptPrincess = blockPrincess.ptSel;

            // Direction depends on x only. A princess left of the monster takes the L state, and
            // one at equal or greater x takes R.
            if (ptPrincess.x < ptSel.x) {
                blockPrincess.eState = RPBlock.E_STATE.PrincessDamageL;
            }
            else {
                blockPrincess.eState = RPBlock.E_STATE.PrincessDamageR;
            }

            AttackEffect(blockPrincess);
            // Cleared after use, so the next ChangeBlock changes neighbors again.
            RPStageManager.Inst.blockManager.AttackPrincess = false;
        }
        else {
            GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/Block Change (monsterAttack)", false, null, 0f);
            // Changes the four orthogonal neighbors of the monster's cell.
            RPStageManager.Inst.blockManager.ChangeBlock((int)ptSel.x - 1, (int)ptSel.y);
            RPStageManager.Inst.blockManager.ChangeBlock((int)ptSel.x + 1, (int)ptSel.y);
            RPStageManager.Inst.blockManager.ChangeBlock((int)ptSel.x, (int)ptSel.y - 1);
            RPStageManager.Inst.blockManager.ChangeBlock((int)ptSel.x, (int)ptSel.y + 1);
        }
    }

    // 공주 데미지 이펙트 생성
    private void AttackEffect(RPBlock Princess) {
        GameObject goDamageFx = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Monster-Damage")) as GameObject;
        Transform tmDamageFx = goDamageFx.transform;
        // Both effects attach to the first Animator found on the princess or its children, at its
        // origin and unit scale.
        tmDamageFx.parent = Princess.gameObject.GetComponentInChildren<Animator>().transform;
        tmDamageFx.localPosition = Vector3.zero;
        tmDamageFx.localScale = Vector3.one;

        GameObject goCounter = Instantiate(Resources.Load("Prefabs_v2/Fx/Boss/Fx Damage Counter")) as GameObject;
        RPDamageCount damageCount = goCounter.GetComponent<RPDamageCount>();
        // Each monster hit shows a damage count of 1.
        damageCount.nDamage = 1;
        Transform tmCounter = goCounter.transform;
        tmCounter.parent = Princess.gameObject.GetComponentInChildren<Animator>().transform;
        tmCounter.localPosition = Vector3.zero;
        tmCounter.localScale = Vector3.one;
    }

    public void Defeated() {
        // Plays one of the monster death voices at random.
        GSoundManager.Inst.AddRnd(RPVoiceList.Inst.monsterDie, false, null, 0f);
    }
}
