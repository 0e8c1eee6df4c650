/*
 * Registers its object with the stage manager on Start. From animation events, it raises the
 * summon-show flag with a fellow appearance voice, or destroys its parent object.
 */
using UnityEngine;
public class SummonsEffect : MonoBehaviour
{
	[HideInInspector]
	public Animator fxShow;
	void Start()
	{	
		GSingletonMono< RPStageManager >.Inst.SummonsEffect = this.gameObject;
		fxShow = this.gameObject.GetComponent<Animator>();
	}
	void SummonsStart()
	{
		fxShow.SetBool("isSummonShowed", true);

        GSoundManager.Inst.AddRnd(RPVoiceList.Inst.fellowShow, false, null, 0);
    }

    
	void DestroyFx()
	{ if (null != this.gameObject)
		Destroy(transform.parent.gameObject);
	}
}
