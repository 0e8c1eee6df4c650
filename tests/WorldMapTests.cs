/*
 * Checks that a fairy marker set to hide deactivates its object, and that
 * RPWorldMap.FaceBookLevelCheck accepts level 5 but not level 61 in world 1.
 */
using UnityEngine;
using Xunit;

public class WorldMapTests : TestEngine
{
    [Fact]
    public void FairyAndFriendMarkersFollowTheWorld()
    {
        RPUIWorldMapFairy fairy = new GameObject("Fairy-1").AddComponent<RPUIWorldMapFairy>();
        fairy.state = RPUIWorldMapFairy.E_STATE.hide;
        Assert.False(fairy.gameObject.activeSelf);

        GameObject go = new GameObject("WorldMap");
        go.SetActive(false);
        RPWorldMap worldMap = go.AddComponent<RPWorldMap>();
        worldMap.WorldNumber = RPWorldMap.WorldMap.WorldMap1;
        Assert.True(worldMap.FaceBookLevelCheck(5, 1));
        Assert.False(worldMap.FaceBookLevelCheck(61, 1));
    }
}
