/*
 * Checks the way from the splash to the menu and the menu's three buttons: focus by stick and keys
 * with wrapping, the tutorial pages and the about panel. The assembly attribute below runs all
 * tests one at a time, since every Hello shares the save file, the cocos2d director and
 * dispatcher, and player one's pad.
 */
using System.Linq;
using cocos2d;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartAndMenuTests
{
    [Fact]
    public void H1_TheSplashShowsAndTheFirstPadToPressStartPlaysAndOpensTheMenu()
    {
        using Hello hello = new Hello();
        Assert.True(hello.Scene.splash);
        // Only the splash is on the scene, drawn from the 1280x720 art; a frame with no press
        // keeps it.
        Assert.Equal("1280x720/splash1", Cocos.Texture(hello.Scene.children.Single()));
        hello.Frame();
        Assert.True(hello.Scene.splash);

        hello.Menu();
        Assert.False(hello.Scene.splash);
        // The pad that pressed Start becomes the current player.
        Assert.Equal(PlayerIndex.One, hello.App.currplayer);
        Assert.NotNull(hello.Scene.getChildByTag(309));
        Assert.True(hello.Field<CCMenuItem>("startbutton").Selected);
    }

    [Fact]
    public void H2_LeftAndRightMoveTheFocusWrappingAndAOpensIt_ATouchOpensAButton()
    {
        using Hello hello = new Hello().Menu();
        CCMenuItem play = hello.Field<CCMenuItem>("startbutton"), tutorial = hello.Field<CCMenuItem>("tutbutton"), about = hello.Field<CCMenuItem>("aboutbutton");
        // The stick pushed up and right moves focus from play to tutorial; two rights wrap past
        // about back to play, and left from play wraps to about.
        hello.Push(0.7f, 0.7f);
        Assert.True(tutorial.Selected && !play.Selected);
        hello.App.keypressed(1, 0);
        hello.App.keypressed(1, 0);
        Assert.True(play.Selected && !about.Selected);
        hello.App.keypressed(-1, 0);
        Assert.True(about.Selected && !play.Selected);
        // A opens the about panel, tag 745, and A again closes it; a tap on tutorial opens its
        // first page under tag 6.
        hello.App.keyput();
        Assert.NotNull(hello.Scene.getChildByTag(745));

        hello.App.keyput();
        Assert.Null(hello.Scene.getChildByTag(745));
        Cocos.Tap(tutorial);
        Assert.Equal("1280x720/tut/tut1", Cocos.Texture(hello.Scene.getChildByTag(6)));
    }

    [Fact]
    public void H3_TheTutorialTurnsSixPagesBackGoesOneBackAndTheLastReturnsToTheMenu()
    {
        using Hello hello = new Hello().Menu();
        hello.App.keypressed(1, 0);
        hello.App.keyput();
        string Page() => Cocos.Texture(hello.Scene.getChildByTag(6));
        Assert.Equal("1280x720/tut/tut1", Page());
        // Next by tap and by A each turn one page and back turns one page back; four more A reach
        // page 6 with its play button, where A closes the tutorial with play focused.
        Cocos.Tap(Cocos.Item(hello.Scene.getChildByTag(6), "tut/tut_next"));
        Assert.Equal("1280x720/tut/tut2", Page());
        hello.App.keyput();
        Assert.Equal("1280x720/tut/tut3", Page());
        hello.App.backbutton();
        Assert.Equal("1280x720/tut/tut2", Page());
        for (int i = 0; i < 4; i++) hello.App.keyput();
        Assert.Equal("1280x720/tut/tut6", Page());
        Assert.NotNull(Cocos.Item(hello.Scene.getChildByTag(6), "tut/tut_play"));
        hello.App.keyput();
        Assert.Null(hello.Scene.getChildByTag(6));
        Assert.True(hello.Scene.menufront);
        Assert.True(hello.Field<CCMenuItem>("startbutton").Enabled && hello.Field<CCMenuItem>("startbutton").Selected);
    }

    [Fact]
    public void H4_AboutOpensAndClosesWithAOrBack()
    {
        using Hello hello = new Hello().Menu();
        hello.App.keypressed(-1, 0);
        hello.App.keyput();
        Assert.Equal("1280x720/background_about", Cocos.Texture(hello.Scene.getChildByTag(745)));
        hello.App.keyput();
        Assert.Null(hello.Scene.getChildByTag(745));
        Assert.True(hello.Scene.menufront);

        // Focus stays on about, so A reopens it; back closes it and leaves the menu up.
        hello.App.keyput();
        Assert.NotNull(hello.Scene.getChildByTag(745));
        hello.App.backbutton();
        Assert.Null(hello.Scene.getChildByTag(745));
        Assert.NotNull(hello.Scene.getChildByTag(309));
    }
}
