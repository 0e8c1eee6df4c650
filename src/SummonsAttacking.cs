/*
 * Lets animation events on a summoned helper set flags on the animator of the parent RPBlock,
 * which is found on Start, and play a fellow attack voice. Those events must fire after Start has
 * run.
 */
using UnityEngine;

public class SummonsAttacking : MonoBehaviour {

	private RPBlock summonAni;
	// Use this for initialization
	void Start () {
		summonAni =  GetComponentInParent<RPBlock>();
	}

	void AttackAnimator()
	{
		summonAni.m_animator.SetBool("IsShootBullet",true);
	}

	void DeleteSummons()
	{
        summonAni.m_animator.SetBool("IsLifeEnd", true);
    }

    public void PlayAttackSound()
    {
        GSoundManager.Inst.AddRnd(RPVoiceList.Inst.fellowAttackVoice, false, null, 0);
    }

}
