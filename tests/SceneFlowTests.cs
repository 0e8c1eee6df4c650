/*
 * Checks scene changes that alter saved progress. RunWorldMapNext should advance the next stage
 * and pick the world-map loading screen. A cloud save followed by a cloud load should restore
 * values changed locally in between.
 */
using UnityEngine;
using Xunit;

public class SceneFlowTests : TestEngine
{
    [Fact]
    public void RunWorldMapNextMovesTheNextStageOnAndSavesIt()
    {
        LoadSave();
        GSingletonMono<RPUserManager>.Inst.nStageIDNow = 1;
        GSingletonMono<RPUserManager>.Inst.nStageIDNext = 1;

        // Clearing stage 1 while it is also the next stage is expected to move the next stage to
        // 2, and that value must survive a restart.
        RPChangeScene.RunWorldMapNext(1, false, false);
        EngineHost.Frame();

        Assert.Equal(2, GSingletonMono<RPUserManager>.Inst.nStageIDNext);
        Assert.Equal(RPSceneLoading.E_TYPE.WorldMap, RPSceneLoading.type);
        Restart();
        LoadSave();
        Assert.Equal(2, GSingletonMono<RPUserManager>.Inst.nStageIDNext);

        // 이미 깬 스테이지를 다시 깨면 진행은 그대로.
        GSingletonMono<RPUserManager>.Inst.nStageIDNow = 5;
        GSingletonMono<RPUserManager>.Inst.nStageIDNext = 5;
        RPChangeScene.RunWorldMapNext(1, false, false);
        Assert.Equal(5, GSingletonMono<RPUserManager>.Inst.nStageIDNext);
    }

    [Fact]
    public void CloudSaveAndLoadBringBackProgressChangedLocally()
    {
        LoadSave();
        RPUserManager user = GSingletonMono<RPUserManager>.Inst;
        RPQuestManager quest = GSingleton<RPQuestManager>.Inst;
        user.gold = 500;
        user.heart = 2;
        user.SetScore(1, 1200);
        quest.SetAcceptData("3&1");
        bool bSaved = false;
        // Both callbacks are checked right after LoadCloud, with no frame in between, so the test
        // expects SaveCloud and LoadCloud to report their results before returning.
        GSingletonMono<RPStorage>.Inst.SaveCloud(success => bSaved = success);

        user.gold = 0;
        user.heart = 0;
        // The local scores are replaced by a stage 2 entry only, so after the load stage 2 must
        // read 0. This shows the cloud data replaced the local data rather than merging with it.
        user.SetScoreData("2&50");
        quest.SetAcceptData("4&0");
        bool bLoaded = false;
        GSingletonMono<RPStorage>.Inst.LoadCloud(success => bLoaded = success);

        Assert.True(bSaved && bLoaded);
        Assert.Equal(500, user.gold);
        Assert.Equal(2, user.heart);
        Assert.Equal(1200, user.GetScore(1));
        Assert.Equal(0, user.GetScore(2));
        Assert.Equal("3&1", quest.GetAcceptData());

        EngineHost.Frame();
        Restart();
        LoadSave();
        Assert.Equal(500, GSingletonMono<RPUserManager>.Inst.gold);
        Assert.Equal(1200, GSingletonMono<RPUserManager>.Inst.GetScore(1));
    }
}
