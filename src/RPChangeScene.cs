/*
 * Every scene switch goes through the Loading scene: each public method stores its arguments in
 * static fields, here or on RPMapEditor, sets RPSceneLoading.type to the destination and loads
 * "Loading".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RPChangeScene
{
	public static bool exit = false;
	public static bool heartShop = false;

	// 월드맵에서 인트로로
	public static void RunIntro(bool IsExit)
	{
		exit = IsExit;
		_RunLoading(RPSceneLoading.E_TYPE.BackIntro);
	}

	// 인트로에서 월드맵으로
	public static void RunWorldMapIntro()
	{
		_RunLoading(RPSceneLoading.E_TYPE.Intro);
	}

	public static void RunStage(int nStageID, bool IsReward = false)
	{
		RPMapEditor.g_nStageID = nStageID;
		RPMapEditor.g_IsRewardMap = IsReward;
		RPMapEditor.g_IsWorldMap = true;

		_RunLoading(RPSceneLoading.E_TYPE.InGame);
	}

	public static void RunWorldMap(bool IsHeartShop)
	{
		heartShop = IsHeartShop;
		_RunLoading(RPSceneLoading.E_TYPE.WorldMap);
	}

	// 현재 스테이지를 깼으면 다음 스테이지를 연다.
	public static void RunWorldMapNext(int nStageID, bool IsReward, bool IsHeartShop)
	{
		int nMapID = RPUserManager.GetMapID(nStageID, IsReward);
		// Progress advances only when the cleared map is the stored current stage: the next ID
		// comes from RPWorldMap.GetNextID, or mapID + 1 when that gives 0 (12 becomes 13), and it
		// is saved.
		if (nMapID == GSingletonMono<RPUserManager>.Inst.nStageIDNow)
		{
			int nNextID = RPWorldMap.GetNextID(nMapID);
			GSingletonMono<RPUserManager>.Inst.nStageIDNext = (0 != nNextID) ? nNextID : nMapID + 1;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveStageIDNext();
		}

		RunWorldMap(IsHeartShop);
	}

	private static void _RunLoading(RPSceneLoading.E_TYPE eType)
	{
		RPSceneLoading.type = eType;
		SceneManager.LoadScene("Loading");
	}
}
