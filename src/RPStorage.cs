/*
 * Both methods report true to the callback each time, once the manager calls return; LoadCloud
 * follows its two loads with Save(false) on both managers.
 */
using UnityEngine;

public class RPStorage : GSingletonMono<RPStorage>
{
	public delegate void callback(bool success);

	// 게임 데이터를 클라우드에 올린다.
	public void SaveCloud(callback onCallback)
	{
		GSingletonMono<RPUserManager>.Inst.Save(true);
		GSingleton<RPQuestManager>.Inst.Save(true);

		onCallback(true);
	}

	// 클라우드 데이터를 게임에 받고 로컬에도 저장한다.
	public void LoadCloud(callback onCallback)
	{
		GSingletonMono<RPUserManager>.Inst.Load(true);
		GSingleton<RPQuestManager>.Inst.Load(true);

		GSingletonMono<RPUserManager>.Inst.Save(false);
		GSingleton<RPQuestManager>.Inst.Save(false);

		onCallback(true);
	}
}
