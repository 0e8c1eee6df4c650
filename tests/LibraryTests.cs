/*
 * Tests three general-purpose pieces on their own: CSV parsing into the item table, the GPool
 * object pool and the GAStar path search.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests : TestEngine
{
    [Fact]
    public void ItemTableParsesRowsWithBlankCells()
    {
        RPCSVItem csv = new RPCSVItem();
        // The quoted description contains a comma, so the expected text shows quoted cells are not
        // split. Row 2 has an empty price and description, which should read back as 0 and an
        // empty string.
        csv.LoadString("id,price,nameEn,descEn\n1,100,Hammer,\"Breaks one block, any colour\"\n2,,Summon,\n");

        Assert.True(csv.isLoaded);
        Assert.Equal(2, csv.hashData.Count);
        Assert.Equal(100, csv.GetData(RPCSVItem.E_ITEM.Hammer).nPrice);
        Assert.Equal("Breaks one block, any colour", csv.GetData(RPCSVItem.E_ITEM.Hammer).strDescEn);
        Assert.Equal(0, csv.GetData(RPCSVItem.E_ITEM.Summon).nPrice);
        Assert.Equal(string.Empty, csv.GetData(RPCSVItem.E_ITEM.Summon).strDescEn);

        // A second LoadString is expected to replace the rows from the first load, not add to
        // them.
        csv.LoadString("id,price\n3,50\n");
        Assert.Single(csv.hashData);
    }

    [Fact]
    public void PoolHandsBackPreloadedAndDeletedObjects()
    {
        GPool pool = new GPool();
        Transform tmParent = new GameObject("Blocks").transform;

        pool.PreLoad("Prefabs_v2/Blocks/Block", tmParent);
        GameObject goPreloaded = tmParent.GetChild(0).gameObject;

        GameObject goFirst = pool.Add("Prefabs_v2/Blocks/Block", tmParent);
        GameObject goSecond = pool.Add("Prefabs_v2/Blocks/Block", tmParent);
        // The first Add is expected to hand back the object PreLoad made under the parent. The
        // second should make a new object tagged with its resource path.
        Assert.Same(goPreloaded, goFirst);
        Assert.NotSame(goFirst, goSecond);
        Assert.Equal("Prefabs_v2/Blocks/Block", goSecond.GetComponent<GPoolResID>().id);

        pool.Delete(goSecond, tmParent);
        Assert.Same(goSecond, pool.Add("Prefabs_v2/Blocks/Block", tmParent));
    }

    [Fact]
    public void AStarGoesRoundAWallAndFailsWhenWalledIn()
    {
        // 5x5, 세로 벽 x == 2 (y 0..3), 위쪽 y == 4 만 열림.
        HashSet<(int, int)> walls = new HashSet<(int, int)>();
        for (int y = 0; y < 4; ++y)
            walls.Add((2, y));

        GAStar aStar = new GAStar((x, y) => 0 <= x && x < 5 && 0 <= y && y < 5 && !walls.Contains((x, y)));
        aStar.SetRows(5, false);

        Assert.True(aStar.GeneratePath(0, 0, 4, 0));
        Stack<Vector2> path = aStar.GetPath();
        // A 4-connected detour round the wall is 4 moves right, 4 up and 4 down, 12 in all, which
        // is the count the test expects.
        Assert.Equal(12, path.Count);
        Assert.Contains(path, v => v.x == 2 && v.y == 4);

        // Closing (2,4) leaves no gap in column 2, so no path can exist.
        walls.Add((2, 4));
        Assert.False(aStar.GeneratePath(0, 0, 4, 0));
    }
}
