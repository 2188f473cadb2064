using System.Collections.Generic;
using Assets.Scripts.Pathfinding;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PartsTests
{
    [Fact]
    public void AStarFindsTheShortestPathOrNull()
    {
        var aStar = new AStar();
        aStar.AddConnection(new Vector2(0, 0), new Vector2(1, 0), true);
        aStar.AddConnection(new Vector2(1, 0), new Vector2(2, 0), true);
        aStar.AddConnection(new Vector2(0, 0), new Vector2(0, 5), true);
        aStar.AddConnection(new Vector2(0, 5), new Vector2(2, 0), true);
        aStar.AddConnection(new Vector2(3, 3), new Vector2(2, 0), false);
        var nodes = new List<AStar.Node>(aStar.Nodes);
        AStar.Node At(float x, float y) => nodes.Find(n => n.Position == new Vector2(x, y));

        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0) }, aStar.SeekPath(At(0, 0), At(2, 0)));
        Assert.Equal(new[] { new Vector2(3, 3), new Vector2(2, 0) }, aStar.SeekPath(At(3, 3), At(2, 0)));
        Assert.Null(aStar.SeekPath(At(2, 0), At(3, 3)));
    }
}
