/*
 * Scene singleton holding the Load/Save type that RPUIPopupCloudConfirm reads, plus a state.
 */
using UnityEngine;

public class RPUIPopupCloudState : GSingletonMono<RPUIPopupCloudState>
{
	public enum E_TYPE
	{
		Load,
		Save,
	}

	public enum E_STATE
	{
		Success,
		Fail,
	}

	public E_TYPE type;
	public E_STATE state;
}
