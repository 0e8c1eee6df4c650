/*
 * Checks that the game's data tables and map files load from resources with the expected row
 * counts and values. The first test checks that the quest table is not loaded yet, then reads each
 * table through RPCSVManager and spot-checks rows. The second loads stage maps through
 * RPMapData.LoadMap for a plain stage, a reward stage and a linked stage.
 */
using System.Collections.Generic;
using Xunit;

public class DataTests : TestEngine
{
    [Fact]
    public void TablesLoadFromResourcesOnFirstUse()
    {
        RPCSVManager csv = GSingletonMono<RPCSVManager>.Inst;
        // Reads the field m_quest rather than the quest property, so the check runs before
        // anything could load the table; the counts below expect the property access to load it on
        // demand.
        Assert.False(csv.m_quest.isLoaded);

        Assert.Equal(8, csv.quest.hashData.Count);
        Assert.Equal(10, csv.mission.hashData.Count);
        Assert.Equal(4, csv.item.hashData.Count);
        Assert.Equal(4, csv.stageItem.hashData.Count);
        Assert.Equal(2, csv.stageLock.hashData.Count);

        // level 1, level_reward 1 -> 보상 맵 10001
        Assert.Equal(1, csv.quest.GetData(1).nMapID);
        Assert.Equal(10001, csv.quest.GetData(8).nMapID);
        Assert.Equal(RPCSVQuest.E_TYPE.StageClear, csv.quest.GetData(8).eType);
        Assert.Equal(200, csv.item.GetData(RPCSVItem.E_ITEM.Sword).nPrice);
        Assert.Equal(18, csv.stageLock.GetData(2).nStar);
    }

    [Fact]
    public void MapsLoadStageRewardAndLinkedForms()
    {
        List<RPMapData> listStage1 = RPMapData.LoadMap(1, false);
        Assert.Single(listStage1);
        RPMapData map = listStage1[0];
        Assert.Equal(6, (int)map.m_ptBlockCount.x);
        Assert.Equal(15, map.limitMove);
        Assert.Equal(RPMapData.E_BLOCK_TYPE.Knight, map.m_blocks[2, 5]);
        Assert.Equal(RPMapData.E_BLOCK_TYPE.Princess, map.m_blocks[2, 0]);
        Assert.True(map.m_IsPrincess);

        // Passing true selects the reward form of stage 1, which is expected to have its own move
        // limit and layout.
        RPMapData reward = RPMapData.LoadMap(1, true)[0];
        Assert.Equal(20, reward.limitMove);
        Assert.Equal(RPMapData.E_BLOCK_TYPE.Princess, reward.m_blocks[0, 0]);

        // Stage 3 is expected to come back as two linked maps: the first holds a checkpoint and
        // the second holds the princess.
        List<RPMapData> listLinked = RPMapData.LoadMap(3, false);
        Assert.Equal(2, listLinked.Count);
        Assert.Equal(RPMapData.E_BLOCK_TYPE.CheckPoint, listLinked[0].m_blocks[2, 0]);
        Assert.Equal(RPMapData.E_BLOCK_TYPE.Princess, listLinked[1].m_blocks[4, 0]);
    }
}
