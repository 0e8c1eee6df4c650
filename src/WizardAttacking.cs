/*
 * Drives a wizard's ranged attack on the board's monster. WizardFlip must run first: it finds the
 * wizard block, bullet origin and target, converts both positions to board cells and turns the
 * wizard sprites to face the target. AttackAnimator then fires a bullet, waits until it arrives,
 * plays the hit reaction and effect, and adds monster progress for quests and missions.
 */
using UnityEngine;
using System.Collections;

public class WizardAttacking : MonoBehaviour
{
	RPBlock m_block;
	private bool SettingTrun;
    RPBlock blockMonster;
    RPBlock wizard;
    
    /// <summary>
    /// Holds the current target's cell: WizardFlip writes it and ShowDamageFx reads it to place the
    /// hit effect. Being static, it is shared by every instance.
    /// </summary>
    public static Vector2 mtSel = Vector2.zero;
    Vector2 ptSel = Vector2.zero;
    GameObject bulletStartPos;
    
    public void WizardFlip()
    {
        wizard = GetComponentInParent<RPBlock>();
        bulletStartPos = wizard.m_goAttackPos;
        blockMonster = GSingletonMono<RPStageManager>.Inst.m_currentBlock.FindMonster();
        
        ptSel = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel( this.transform.parent.gameObject.transform.localPosition );
        mtSel = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetPos2Sel( blockMonster.transform.localPosition );
        // A smaller column means the monster is to the left, e.g. monster at x 1 and wizard at x 3
        // flips all three sprites horizontally; equal columns keep the normal facing.
        if( mtSel.x < ptSel.x ) // Flip
        {
            print("Wizard Sprite Flip");
            wizard.m_uiSprite.flip = UIBasicSprite.Flip.Horizontally;
            wizard.m_uiSpriteAttack.flip = UIBasicSprite.Flip.Horizontally;
            wizard.m_uiSpriteWalk.flip = UIBasicSprite.Flip.Horizontally;
            SettingTrun = true;
        }
        else // 정방향
        {
            wizard.m_uiSprite.flip = UIBasicSprite.Flip.Nothing;
            wizard.m_uiSpriteAttack.flip = UIBasicSprite.Flip.Nothing;
            wizard.m_uiSpriteWalk.flip = UIBasicSprite.Flip.Nothing;
            SettingTrun = false;
        }
    }

	public RPBlock block
	{
		get
		{
			// Looked up once from the parent and cached; AttackAnimator compares its cell with the
			// monster's.
			if ( null == m_block )
			{
				m_block = this.transform.parent.GetComponent<RPBlock>();
			}
			return m_block;
		}
	}

	void ShowDamageFx( RPBlock dTarget )
	{
        string strFxID = string.Empty;
        
        // All five monster and boss types use the same break effect; any other type leaves the
        // path empty and no effect is spawned.
        if( blockMonster.m_eType == RPBlock.E_TYPE.Monster )
        {
            strFxID = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
        }
        else if( blockMonster.m_eType == RPBlock.E_TYPE.MBoss )
        {
            strFxID = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
        }
        else if( blockMonster.m_eType == RPBlock.E_TYPE.MBossField )
        {
            strFxID = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
        }
        else if( blockMonster.m_eType == RPBlock.E_TYPE.Boss )
        {
            strFxID = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
        }
        else if( blockMonster.m_eType == RPBlock.E_TYPE.BossField )
        {
            strFxID = "Prefabs_v2/Fx/Damage/Fx Break(Monster)";
        }
        
        if ( false == string.IsNullOrEmpty( strFxID ) )
        {
            GameObject go = Instantiate(Resources.Load( strFxID )) as GameObject;
            Transform tm = go.transform;
            tm.parent = dTarget.transform.parent;
            // Placed at the monster's cell from mtSel rather than at the target object, and scaled
            // by the board's scale rate.
            tm.localPosition = GSingletonMono<RPStageManager>.Inst.m_currentBlock.GetSel2Pos( (int)mtSel.x, (int)mtSel.y );
            tm.localScale = Vector3.one * GSingletonMono<RPStageManager>.Inst.m_currentBlock.scaleRate;
        }
    }

	IEnumerator AttackAnimator()
	{
		// Does nothing if WizardFlip found no monster.
		if(null != blockMonster)
		{
            GSingletonMono<GSoundManager>.Inst.Add( GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Wizrard Bullet" );            
            GameObject go = Instantiate(Resources.Load("Prefabs_v2/Fx/Fx_Wizard Attack")) as GameObject;
            Transform tm = go.transform;
            tm.parent = bulletStartPos.transform;
            tm.localPosition = Vector3.zero;
            tm.localScale = Vector3.one;
            RPFellowAttack attack = go.GetComponent<RPFellowAttack>();
            attack.TARGET = blockMonster;
            
            // Mirrors the bullet origin to the side the wizard faces: negative x when flipped,
            // positive otherwise. The bullet is already parented to it, so it moves along.
            if ( SettingTrun )
            {
                Vector3 temp = bulletStartPos.transform.localPosition;
                temp.x = -Mathf.Abs(temp.x);
                bulletStartPos.transform.localPosition = temp;
            }
            else
            {
                Vector3 temp = bulletStartPos.transform.localPosition;
                temp.x = Mathf.Abs(temp.x);
                bulletStartPos.transform.localPosition = temp;
            }
            
            // Polls once per frame until the bullet reports it has arrived.
            while( false == attack.isEndMoving )
            {
                yield return null;
            }
            
			if( attack.isEndMoving )
			{
                if( block.ptSel.x > blockMonster.ptSel.x ) // 몬스터가 왼쪽에 있다.
                {
                    blockMonster.m_animator.SetTrigger("DamageR");
                    ShowDamageFx( blockMonster );
                }
                else
                {
                    blockMonster.m_animator.SetTrigger("DamageL");
                    ShowDamageFx( blockMonster );
                }
			}
			// Only plain monsters add 1 to monster quest and mission progress, keyed by the
			// monster's ID; boss types add nothing here.
			if( blockMonster.m_eType == RPBlock.E_TYPE.Monster )
			{
				GSingleton<RPQuestManager>.Inst.Update(RPCSVQuest.E_TYPE.Monster, 1, blockMonster.m_nID);
				GSingleton<RPMissionManager>.Inst.Update(RPCSVQuest.E_TYPE.Monster, 1, blockMonster.m_nID);
			}
		}
	}
	
	public void AttackAudioPlay()
	{
		GSingletonMono<GSoundManager>.Inst.AddRnd(GSingletonMono<RPVoiceList>.Inst.wizardAttack);
	}
}
