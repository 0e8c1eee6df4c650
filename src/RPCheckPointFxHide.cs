/*
 * Fires the HideFx trigger on the assigned checkpoint Animator when HideFx is called.
 */
using UnityEngine;

public class RPCheckPointFxHide : MonoBehaviour 
{
	public Animator CheckPointAni;

	public void HideFx()
	{
		CheckPointAni.SetTrigger("HideFx");
	}
}
