/*
 * Removes a broken obstacle block from the grid, adds its score and returns it to the pool.
 */
using UnityEngine;

public class ObstacleDamage : MonoBehaviour {

	private RPBlock m_block = null;

    // 프로퍼티 정의
    public RPBlock block {
        get {
            if (null == m_block) {
                m_block = transform.parent.GetComponent<RPBlock>();
            }
            return m_block;
        }
    }

    // 장애물 파괴 처리
    private void DestroyObstacle() {

        if (null != block) {

            // SCORE_OBSTACLE is indexed by id - 1, so id 1 reads entry 0. The entry is scaled by
            // scoreRate and truncated.
            RPStageManager.Inst.score += (int)(RPConfig.SCORE_OBSTACLE[block.id - 1] * RPStageManager.Inst.scoreRate);

            RPStageManager.Inst.blockManager.blocks[(int)block.ptSel.x, (int)block.ptSel.y] = null;
            GSingletonMono<GPoolManager>.Inst.Delete(block.gameObject);
        }
        // Ends the knight attack even when no block is found.
        KnightAttack.g_IsPlay = false;
    }
}
