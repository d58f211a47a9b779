/*
 * Checks starting play and placing pieces: a fresh board with music, a restored save, the layout
 * each window size picks, and a placement that merges, scores, brings the next piece into hand and
 * is saved at once.
 */
using System;
using System.Linq;
using cocos2d;
using CocosDenshion;
using Xunit;

public class PlayTests
{
    static CCNode Cell(Hello hello, int x, int y) => hello.Field<CCNode[,]>("objects")[x, y];

    [Fact]
    public void H5_PlayStartsANewBoardWithMusic()
    {
        // The audio engine is shared between games, so the music is paused first to show that Play
        // itself starts it.
        SimpleAudioEngine.sharedEngine().pauseBackgroundMusic();
        using Hello hello = new Hello().Play();
        // The node tagged 309, present while the menu shows, is gone and the background tagged 634
        // shows; the new board is saved right away with 1 to 20 pieces.
        Assert.Null(hello.Scene.getChildByTag(309));
        Assert.Equal("480x800/bg", Cocos.Texture(hello.Scene.getChildByTag(634)));
        int filled = Hello.Saved().objectsN.Count(v => v != -1);
        Assert.InRange(filled, 1, 20);
        Assert.True(SimpleAudioEngine.sharedEngine().isBackgroundMusicPlaying());
    }

    [Fact]
    public void H5_PlayRestoresTheSavedGame()
    {
        using (Hello fullBoard = new Hello(Hello.Save(current: 0, next: 1, cells: Hello.Checkerboard())).Play())
        {
            Assert.DoesNotContain(-1, fullBoard.Field<int[,]>("objectsN").Cast<int>());
        }

        using Hello hello = new Hello(Hello.Save(points: 2340, cash: 500, storage: 3, current: 2, next: 4, cells: new[] { (0, 0, 1), (5, 5, 9), (2, 3, 6) })).Play();
        Assert.Equal("2340", hello.Label("pLabel"));
        // The cash read here may be up to 30 above the saved 500.
        Assert.InRange(hello.Cash, 500, 530);
        Assert.Equal("480x800/1", Cocos.Texture(Cell(hello, 0, 0)));
        Assert.Equal("480x800/6", Cocos.Texture(Cell(hello, 2, 3)));
        // Value 9 shows as a sprite of its own rather than texture 9.
        Assert.Equal("480x800/monster_sleep1", Cocos.Texture(Cell(hello, 5, 5)));
        Assert.Equal("480x800/3", Cocos.Texture(hello.Field<CCNode>("chocolate")));
        Assert.Equal("480x800/2", hello.Current);
        Assert.Equal("480x800/4", Cocos.Texture(hello.Field<CCNode>("nextItem")));
        // Play rewrites the save with the same three pieces.
        Assert.Equal(new[] { 1, 6, 9 }, Hello.Saved().objectsN.Where(v => v != -1).OrderBy(v => v));
    }

    [Theory]
    [InlineData(854, 480, "480x800/expanded/bg")]
    [InlineData(1280, 720, "1280x720/bg")]
    public void H5_EachWindowSizeGetsItsOwnLayout(int width, int height, string background)
    {
        using Hello hello = new Hello(width: width, height: height).Play();
        Assert.Equal(background, Cocos.Texture(hello.Scene.getChildByTag(634)));
    }

    [Fact]
    public void H6_APlacedPieceMergesScoresAndTheNextComesNearAndIsSaved()
    {
        using Hello hello = new Hello(Hello.Save(current: 0, next: 3, cells: new[] { (0, 1, 0), (0, 2, 0) })).Play();
        // The current 0 at (0, 0) joins the 0s at (0, 1) and (0, 2) into a 1 at (0, 0) and clears
        // the two. It scores 30, and the next 3 comes into hand with the cursor one to the right,
        // at (1, 0).
        hello.Put(0, 0);
        var saved = Hello.Saved();
        Assert.Equal((30, 3), (saved.points, saved.currentInt));
        Assert.Equal((1, -1, -1), (Hello.Cell(saved, 0, 0), Hello.Cell(saved, 0, 1), Hello.Cell(saved, 0, 2)));
        Assert.Equal("30", hello.Label("pLabel"));
        Assert.Contains(hello.Scene.children.OfType<CCLabelBMFont>(), l => l.getString() == "30");
        Assert.Equal(new CCPoint(1, 0), hello.Field<CCPoint>("currentPoint"));
        Assert.Equal("480x800/3", hello.Current);

        // A 3 tapped onto (3, 3) joins nothing and adds 40, taking the points from 30 to 70.
        hello.TapTile(3, 3);
        Assert.Equal(3, Hello.Cell(Hello.Saved(), 3, 3));
        Assert.Equal(70, Hello.Saved().points);

        // Right of the board is the side menu, however often it is pressed; one left comes back.
        hello.GoTo(5, 3);
        hello.App.keypressed(1, 0);
        hello.App.keypressed(1, 0);
        hello.App.keypressed(-1, 0);
        Assert.Equal(new CCPoint(5, 3), hello.Field<CCPoint>("currentPoint"));
    }
}
