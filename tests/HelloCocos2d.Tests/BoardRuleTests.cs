using System.Linq;
using cocos2d;
using Xunit;

/// <summary>The rules a placed piece rests on: merging, chaining, the crystal and the diamond, the reindeer and pay.</summary>
public class BoardRuleTests
{
    /// <summary>Plays a saved board, places the current piece on (x, y) by keys and returns the saved game after it.</summary>
    static HelloCocos2d.HelloCocos2dScene.appData After(int current, int x, int y, params (int, int, int)[] cells)
    {
        using Hello hello = new Hello(Hello.Save(current: current, next: 4, cells: cells)).Play();
        hello.Put(x, y);
        return Hello.Saved();
    }

    static int Count(HelloCocos2d.HelloCocos2dScene.appData saved, int value) => saved.objectsN.Count(v => v == value);

    [Fact]
    public void ThreeOrMoreEqualPiecesMergeIntoTheNextValueAndChain()
    {
        var saved = After(0, 0, 0, (0, 1, 0), (0, 2, 0), (1, 0, 1), (2, 0, 1));
        Assert.Equal(2, Hello.Cell(saved, 0, 0));
        Assert.Equal(1, saved.objectsN.Count(v => v != -1));
        Assert.Equal(20 + 2 * 20 + 2 * 40, saved.points);

        saved = After(0, 0, 0, (0, 1, 0), (3, 3, 0));
        Assert.Equal((0, 0, 10), (Hello.Cell(saved, 0, 0), Hello.Cell(saved, 0, 1), saved.points));
    }

    [Fact]
    public void ValueEightLeavesTheTileEmptyAndPays10000PointsAnd500Cash()
    {
        using Hello hello = new Hello(Hello.Save(current: 7, next: 4, cells: new[] { (0, 1, 7), (0, 2, 7) })).Play();
        int cash = hello.Cash;
        hello.Put(0, 0);
        var saved = Hello.Saved();
        Assert.Equal(-1, Hello.Cell(saved, 0, 0));
        Assert.Equal(0, saved.objectsN.Count(v => v != -1));
        Assert.Equal(10000 + 3 * 500, saved.points);
        // 500 for the value, and 30 for each of the two additions of points that pass a new thousand.
        Assert.Equal(cash + 500 + 2 * 30, hello.Cash);
    }

    [Fact]
    public void EachThousandPointsPays30Cash()
    {
        using Hello hello = new Hello(Hello.Save(points: 995, current: 0, next: 0)).Play();
        int cash = hello.Cash;
        hello.Put(3, 3);
        Assert.Equal(1005, hello.Points);
        Assert.Equal(cash + 30, hello.Cash);
        hello.Put(5, 5);
        Assert.Equal(cash + 30, hello.Cash);
    }

    [Fact]
    public void TheCrystalJoinsTheBestNeighbouringGroupOrLiesAsTheLowestPiece()
    {
        var saved = After(12, 0, 0, (0, 1, 2), (0, 2, 2), (1, 0, 0), (2, 0, 0));
        Assert.Equal((3, -1, 0), (Hello.Cell(saved, 0, 0), Hello.Cell(saved, 0, 1), Hello.Cell(saved, 1, 0)));

        saved = After(12, 0, 0, (3, 3, 2));
        Assert.Equal(0, Hello.Cell(saved, 0, 0));
    }

    [Fact]
    public void TheDiamondClearsAnOccupiedTileOnly()
    {
        var saved = After(13, 3, 3, (3, 3, 5), (0, 0, 1));
        Assert.Equal((-1, 1), (Hello.Cell(saved, 3, 3), Hello.Cell(saved, 0, 0)));

        using Hello hello = new Hello(Hello.Save(current: 13, next: 4, cells: new[] { (0, 0, 1) })).Play();
        hello.Put(3, 3);
        Assert.Equal("480x800/13", hello.Current);
        Assert.Equal(-1, Hello.Cell(Hello.Saved(), 3, 3));
    }

    [Fact]
    public void H7_WalkingReindeerStepFlyingOnesJumpTrappedOnesSleepAndThreeTrappedFuse()
    {
        var saved = After(4, 5, 5, (0, 0, 10), (1, 0, 3));
        Assert.Equal((-1, 10), (Hello.Cell(saved, 0, 0), Hello.Cell(saved, 0, 1)));

        saved = After(4, 5, 5, (3, 3, 11));
        Assert.Equal(-1, Hello.Cell(saved, 3, 3));
        Assert.Equal(1, Count(saved, 11));

        saved = After(4, 0, 1, (0, 0, 10), (1, 0, 3));
        Assert.Equal(9, Hello.Cell(saved, 0, 0));

        saved = After(4, 0, 3, (0, 0, 10), (0, 1, 10), (0, 2, 10), (1, 0, 3), (1, 1, 4), (1, 2, 3));
        Assert.Equal((-1, -1, 5), (Hello.Cell(saved, 0, 0), Hello.Cell(saved, 0, 1), Hello.Cell(saved, 0, 2)));
        Assert.Equal(0, Count(saved, 10));
        Assert.Equal(50 + 2 * 150, saved.points);
    }

    /// <summary>Plays a checkerboard but for the given empty cells and places a 0 on the first.</summary>
    static (float, float) NextAfterPutting(params (int x, int y)[] empty)
    {
        using Hello hello = new Hello(Hello.Save(current: 0, next: 1, cells: Hello.Checkerboard(empty))).Play();
        hello.Put(empty[0].x, empty[0].y);
        CCPoint next = hello.Field<CCPoint>("currentPoint");
        return (next.x, next.y);
    }

    [Fact]
    public void TheNextPieceGoesToAFreeTileNearACrowdedCorner()
    {
        Assert.Contains(NextAfterPutting((0, 0), (5, 5), (4, 4)), new[] { (5f, 5f), (4f, 4f) });
        // The first walk from (3, 1) ends in a pocket; another reaches (5, 0), nearer than the board's first free tile (0, 5).
        Assert.Equal((5f, 0f), NextAfterPutting((3, 1), (0, 5), (5, 0)));
    }
}
