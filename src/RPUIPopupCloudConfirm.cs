/*
 * OK hides this popup, then calls cbLoad or cbSave according to the shared cloud state's type;
 * that callback must be assigned first.
 */
using UnityEngine;

public class RPUIPopupCloudConfirm : RPUIBase<RPUIPopupCloudConfirm>
{
	public delegate void callback();

	public callback cbLoad;
	public callback cbSave;

	public UILabel lbCloudMsg;

	public void OnClickOK()
	{
		gameObject.SetActive(false);

		if (RPUIPopupCloudState.E_TYPE.Load == GSingletonMono<RPUIPopupCloudState>.Inst.type)
			cbLoad();
		else
			cbSave();
	}
}
