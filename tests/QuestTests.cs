/*
 * Covers quests, missions, achievements and the mission UI through the shared singletons. The
 * quest test accepts quests, feeds game events into them and checks what survives a restart. The
 * mission test sets mapID to choose which missions count. The last two check achievement reporting
 * while signed out and that mission slots with no mission are disabled.
 */
using UnityEngine;
using Xunit;

public class QuestTests : TestEngine
{
    [Fact]
    public void QuestsAreAcceptedProgressedAndKept()
    {
        LoadSave();
        RPQuestManager quest = GSingleton<RPQuestManager>.Inst;
        GSingletonMono<RPUserManager>.Inst.SetScore(1, 100);

        // The first UpdateAccept is expected to accept 3 quests and a second call none, so
        // repeated calls do not add duplicates.
        Assert.Equal(3, quest.UpdateAccept());
        Assert.Equal(0, quest.UpdateAccept());

        // The same Princess event with argument 3 is expected to change nothing; with 2 it should
        // count, leaving quest 1 at an amount of 1.
        Assert.False(quest.Update(RPCSVQuest.E_TYPE.Princess, 1, 3));
        Assert.True(quest.Update(RPCSVQuest.E_TYPE.Princess, 1, 2));
        Assert.True(quest.Update(RPCSVQuest.E_TYPE.Key, 5, 0));
        Assert.Equal(1, quest.GetQuestData(1).nAmount);
        Assert.Equal(2, quest.GetQuestData(2).nAmount);

        quest.AddComplete(1, true);
        Assert.Null(quest.GetQuestData(1));
        EngineHost.Frame();

        Restart();
        LoadSave();
        quest = GSingleton<RPQuestManager>.Inst;
        // After quest 1 is completed, the saved accept string is expected to list the remaining
        // quests as id&amount pairs, 2 with 2 and 3 with 0.
        Assert.Equal("2&2,3&0", quest.GetAcceptData());
        Assert.Equal("1", quest.GetCompleteData());
    }

    [Fact]
    public void MissionsOfTheMapCountMatchingEvents()
    {
        RPMissionManager mission = GSingleton<RPMissionManager>.Inst;
        RPCSVQuest csv = GSingletonMono<RPCSVManager>.Inst.mission;
        mission.mapID = 2;
        // Setting mapID to 2 is expected to load missions 3, 4 and 5 as the ones in progress.
        Assert.Equal(new[] { 3, 4, 5 }, mission.listPrgress);

        Assert.False(mission.Update(RPCSVQuest.E_TYPE.Obstacle, 1, 2));
        Assert.True(mission.Update(RPCSVQuest.E_TYPE.Key, 3, 0));
        Assert.False(mission.Update(RPCSVQuest.E_TYPE.Key, 1, 0));
        // A result of zero means mission 4 has reached its target amount; mission 5 is expected to
        // stay one short.
        Assert.Equal(0, csv.GetData(4).nAmount - mission.GetAmount(4));
        Assert.Equal(1, csv.GetData(5).nAmount - mission.GetAmount(5));

        mission.mapID = 1;
        // Switching to map 1 is expected to drop the progress counted for map 2.
        Assert.Equal(0, mission.GetAmount(4));
    }

    [Fact]
    public void AchievementsAreNotReportedWhileNotSignedIn()
    {
        GSingletonMono<RPAchievementsManager>.Inst.UpdateProgress("achievement-5");
        Assert.Empty(GSingletonMono<GVBGameServicesManager>.Inst.listReport);

        GCryptPlayerPrefs.DeleteAll();
        Assert.Equal(new[] { "achievement-1", "achievement-2", "achievement-3" }, GSingletonMono<GVBGameServicesManager>.Inst.listReport);
    }

    [Fact]
    public void MissionSlotsWithoutAMissionAreEmptied()
    {
        GSingleton<RPMissionManager>.Inst.mapID = 2;
        RPUIMission ui = new GameObject("Mission").AddComponent<RPUIMission>();
        ui.uiSlot = new RPUIMissionSlot[4];
        for (int i = 0; i < ui.uiSlot.Length; ++i)
        {
            ui.uiSlot[i] = new GameObject("Slot").AddComponent<RPUIMissionSlot>();
            ui.uiSlot[i].uiLabelCount = new GameObject("Count").AddComponent<UILabel>();
        }

        // 스테이지가 없으면(mapID 0) 모든 슬롯이 빈 슬롯이 된다.
        ui.Load();
        foreach (RPUIMissionSlot slot in ui.uiSlot)
            Assert.False(slot.enabled);
    }
}
