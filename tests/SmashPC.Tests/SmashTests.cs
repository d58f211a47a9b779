/*
 * Tests drive the game through the shared director the way a player would. Each test builds a
 * Game1 and runs one frame so the menu scene is up. It then taps menu items or window points
 * through the Cocos helpers and advances time with Cocos.Tick. Sprite textures, visibility,
 * positions, child counts and score labels are read back through Cocos.Field. Tests run one at a
 * time because they all go through the director singleton and the static texture lists on
 * MenuScene.
 */
using System;
using System.IO;
using System.Linq;
using cocos2d;
using SmashPC;
using SmashPC.Classes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts 003 as Program does (Game1, its AppDelegate, MenuScene) and ends it after each test.</summary>
public sealed class SmashTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own Game1 that is
    /// created, started and ended around it.
    /// </summary>
    readonly Game1 game = new Game1();

    public SmashTests()
    {
        // One frame is enough for startup to put MenuScene in as the running scene, which S1
        // checks.
        game.RunOneFrame();
    }

    public void Dispose()
    {
        // The director is reached through a static accessor rather than through the game, so it is
        // ended first and the next test's game does not find this one's scenes still running.
        CCDirector.sharedDirector().end();
        game.Dispose();
        // A late finalizer of this game would close SDL objects of the next one.
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// This is read again on every access, so after a tap that changes scenes it returns the new
    /// scene.
    /// </summary>
    static CCScene Scene => CCDirector.sharedDirector().runningScene;

    [Fact]
    public void S1_StartShowsTheMenu()
    {
        Assert.IsType<MenuScene>(Scene);
        // Menu items are taken in tree order, each labelled by the text of its first child, so the
        // assert also fixes their order.
        string[] items = Cocos.Tree(Scene).OfType<CCMenuItemFont>().Select(i => Cocos.Text(i.children[0])).ToArray();
        Assert.Equal(new[] { "Smashing Computer", "Smashing TV", "Review It", "E-Mail Us", "More Games" }, items);
    }

    static CCLabelTTF Label(CCLayer layer, string name) => Cocos.Field<CCLabelTTF>(layer, name);

    GameLayer OpenComputer()
    {
        Cocos.Tap(Cocos.Item(Scene, "Smashing Computer"));
        // Single fails unless the game scene holds exactly one child, the layer that takes the
        // taps.
        return Assert.IsType<GameLayer>(Assert.IsType<GameScene>(Scene).children.Single());
    }

    // Points on the parts, in GL coordinates of the 800x480 window.
    const float FrontX = 40, FrontY = 100, TopX = 120, TopY = 380, RightX = 200, RightY = 200;
    const float MonitorX = 450, MonitorY = 250, MonitorTopX = 450, MonitorTopY = 380;
    const float KeyboardX = 400, KeyboardY = 50, MouseX = 620, MouseY = 60, LeftSquareX = 60, LeftSquareY = 120;

    /// <summary>Taps a point the given times, letting each hand motion end.</summary>
    void Smash(float x, float y, int taps)
    {
        // Each tap is followed by a 0.25 s tick. The first test shows that a tap updates the count
        // at once but the part's new image only appears after this time.
        for (int i = 0; i < taps; i++)
        {
            Cocos.Tap(x, y);
            Cocos.Tick(game, 0.25f);
        }
    }

    /// <summary>
    /// Gives the texture name of a sprite field, for example "images/q1", so parts are compared by
    /// image name.
    /// </summary>
    string Part(GameLayer layer, string field) => Cocos.Texture(Cocos.Field<CCSprite>(layer, field));

    [Fact]
    public void S2_SmashingComputerCountsTapsShowsDamageReplaysAndGoesBack()
    {
        GameLayer layer = OpenComputer();
        // These static lists on MenuScene are filled by the time the game screen is open.
        Assert.Equal(33, MenuScene.sptTextureArray.Count);
        Assert.Equal(44, MenuScene.sptMonitorTextureArray.Count);

        Cocos.Tap(FrontX, FrontY);
        Assert.Equal("1", Label(layer, "label_curcount").getString());
        Assert.Equal("images/q", Part(layer, "sptBoxfront"));
        Cocos.Tick(game, 0.25f);
        Assert.Equal("images/q1", Part(layer, "sptBoxfront"));

        Smash(TopX, TopY, 1);
        Smash(RightX, RightY, 3);
        Smash(MonitorX, MonitorY, 5);
        Smash(MonitorTopX, MonitorTopY, 2);
        Smash(KeyboardX, KeyboardY, 2);
        Smash(MouseX, MouseY, 3);
        // The counts add up as 1 front, 1 top, 3 right, 5 monitor, 2 monitor top, 2 keyboard and 3
        // mouse taps, giving 17.
        Assert.Equal("images/s1", Part(layer, "sptBoxup"));
        Assert.Equal("images/r2", Part(layer, "sptBoxright"));
        Assert.Equal("images/xq1", Part(layer, "sptMonitor_Front"));
        Assert.Equal("images/xsup1", Part(layer, "sptMonitor_up"));
        Assert.Equal("images/enter2", Part(layer, "sptKeyBoard"));
        Assert.Equal("images/mouse1", Part(layer, "sptMouse"));
        Assert.Equal("17", Label(layer, "label_curcount").getString());
        Assert.Equal("17", Label(layer, "label_totalcount").getString());

        // Replay sets the current count back to 0 and the parts back to their first images, but
        // the total of 17 stays.
        Cocos.Tap(Cocos.Item(layer, "images/play1"));
        Assert.Equal("0", Label(layer, "label_curcount").getString());
        Assert.Equal("17", Label(layer, "label_totalcount").getString());
        Assert.Equal("images/q", Part(layer, "sptBoxfront"));
        Assert.Equal("images/s0", Part(layer, "sptBoxup"));
        Assert.Equal("images/xq0", Part(layer, "sptMonitor_Front"));

        Cocos.Tap(Cocos.Item(layer, "images/back2"));
        Assert.IsType<MenuScene>(Scene);
    }

    [Fact]
    public void S2_CasePartsStepThroughTheirImagesAndFlyOffAtTheirCountsThenTheCatSmokes()
    {
        GameLayer layer = OpenComputer();
        CCSprite front = Cocos.Field<CCSprite>(layer, "sptBoxfront"), up = Cocos.Field<CCSprite>(layer, "sptBoxup");
        CCSprite right = Cocos.Field<CCSprite>(layer, "sptBoxright"), mid = Cocos.Field<CCSprite>(layer, "sptBoxmid");

        // After 8 taps the front shows q3 and the side panel is still hidden; the ninth tap plus
        // 0.21 s brings it up.
        Smash(FrontX, FrontY, 8);
        Assert.Equal("images/q3", Cocos.Texture(front));
        Assert.False(Cocos.Field<CCSprite>(layer, "sptBoxBan").visible);
        Cocos.Tap(FrontX, FrontY);
        Cocos.Tick(game, 0.21f);
        Assert.True(Cocos.Field<CCSprite>(layer, "sptBoxBan").visible);
        Smash(FrontX, FrontY, 11);
        Assert.Equal("images/q7", Cocos.Texture(front));
        Assert.True(front.position.y > 0);
        // The 21st front tap sends the front off screen to y -160, which stands for flying off.
        Smash(FrontX, FrontY, 1);
        Assert.Equal(-160, front.position.y);

        Smash(TopX, TopY, 3);
        Assert.Equal("images/s1", Cocos.Texture(up));
        Smash(TopX, TopY, 1);
        Assert.Equal("images/s2", Cocos.Texture(up));
        Smash(TopX, TopY, 20);
        Assert.Equal("images/s8", Cocos.Texture(up));
        Assert.True(up.visible);
        // The 25th top tap hides the top and uncovers the middle, showing zj1.
        Smash(TopX, TopY, 1);
        Assert.False(up.visible);
        Assert.Equal("images/zj1", Cocos.Texture(mid));

        Smash(RightX, RightY, 22);
        Assert.Equal("images/r11", Cocos.Texture(right));
        // The 23rd right tap sends the right panel to y -180.
        Smash(RightX, RightY, 1);
        Assert.Equal(-180, right.position.y);

        CCSprite cat = Cocos.Field<CCSprite>(layer, "sptMaoYan");
        Assert.False(cat.visible);
        // With the top gone, a tap at the top point shows the cat and hides the middle part; 0.35
        // s later the cat is somewhere in its smoke frames.
        Cocos.Tap(TopX, TopY);
        Assert.True(cat.visible);
        Assert.False(mid.visible);
        Cocos.Tick(game, 0.35f);
        Assert.Matches("^images/yan([3-9]|1[0-5])$", Cocos.Texture(cat));

        // The pian1 sprite stays null until the left square is first tapped.
        Assert.Null(Cocos.Field<CCSprite>(layer, "sptpian1"));
        Cocos.Tap(LeftSquareX, LeftSquareY);
        Assert.True(Cocos.Field<CCSprite>(layer, "sptpian1").visible);
        Assert.Equal("72", Label(layer, "label_curcount").getString());

        Cocos.Tap(Cocos.Item(layer, "images/play1"));
        Assert.True(front.visible && up.visible && mid.visible);
        Assert.False(cat.visible);
        // After replay the middle part shows zj2, not zj1.
        Assert.Equal("images/zj2", Cocos.Texture(mid));
        Assert.Equal("72", Label(layer, "label_totalcount").getString());
    }

    [Fact]
    public void S2_MonitorFrontShattersAt45AndTheTopBreaksTheMonitorApart()
    {
        GameLayer layer = OpenComputer();
        CCSprite monitorFront = Cocos.Field<CCSprite>(layer, "sptMonitor_Front");
        // At 44 taps the front shows xq9. The 45th tap switches it to xq10 and adds 12 children,
        // the fragments.
        Smash(MonitorX, MonitorY, 44);
        Assert.Equal("images/xq9", Cocos.Texture(monitorFront));
        int before = layer.children.Count;
        Smash(MonitorX, MonitorY, 1);
        Assert.Equal("images/xq10", Cocos.Texture(monitorFront));
        Assert.Equal(before + 12, layer.children.Count);

        // With the front shattered, the first top tap switches the front to sui1. The sixth shows
        // up2, the seventh hides it, and the eighth hides the monitor.
        Smash(MonitorTopX, MonitorTopY, 1);
        Assert.Equal("images/sui1", Cocos.Texture(monitorFront));
        Smash(MonitorTopX, MonitorTopY, 5);
        Assert.True(Cocos.Field<CCSprite>(layer, "sptMonitor_up2").visible);
        Smash(MonitorTopX, MonitorTopY, 1);
        Assert.False(Cocos.Field<CCSprite>(layer, "sptMonitor_up2").visible);
        Assert.True(Cocos.Field<CCSprite>(layer, "sptMonitor").visible);
        Smash(MonitorTopX, MonitorTopY, 1);
        Assert.False(Cocos.Field<CCSprite>(layer, "sptMonitor").visible);
        Assert.Equal("images/xsup7", Cocos.Texture(Cocos.Field<CCSprite>(layer, "sptMonitor_up")));

        // Replay clears the fragments away: none is left on screen, and no new ones pile up.
        Cocos.Tap(Cocos.Item(layer, "images/play1"));
        // Replay brings the child count back to what it was before the shatter.
        Assert.Equal(before, layer.children.Count);
        // Texture may be null, so the name check is null-conditional and compared with true.
        Assert.DoesNotContain(layer.children, c => c.visible && c is CCSprite s && s.Texture?.Name.StartsWith("images/suipian") == true);

        // The 46th tap comes before the 45th's hand motion ends; the front shatters all the same.
        Smash(MonitorX, MonitorY, 44);
        Cocos.Tap(MonitorX, MonitorY);
        // A 0.1 s tick is shorter than Smash's 0.25 s, so the next tap lands while the 45th tap's
        // motion is still running.
        Cocos.Tick(game, 0.1f);
        Smash(MonitorX, MonitorY, 1);
        Assert.Equal("images/xq10", Cocos.Texture(monitorFront));
        // Exactly 12 more children, not 24, so the fragments added before replay are not left
        // behind.
        Assert.Equal(before + 12, layer.children.Count);
    }

    [Fact]
    public void S3_SmashingTvShowsDamageEveryFiveHitsShattersAtFiftyAndReplays()
    {
        Cocos.Tap(Cocos.Item(Scene, "Smashing TV"));
        GameTVLayer layer = Assert.IsType<GameTVLayer>(Assert.IsType<GameTVScene>(Scene).children.Single());
        CCSprite tv = Cocos.Field<CCSprite>(layer, "sptTV");
        Smash(300, 250, 1);
        // The expected images fit number 2 plus hits divided by five, rounded down: 1 hit gives 2,
        // 5 give 3, 49 give 11.
        Assert.Equal("images/pingmu2", Cocos.Texture(tv));
        Smash(300, 250, 4);
        Assert.Equal("images/pingmu3", Cocos.Texture(tv));
        Smash(300, 250, 44);
        Assert.Equal("images/pingmu11", Cocos.Texture(tv));
        Assert.False(Cocos.Field<CCSprite>(layer, "sptTVSui1").visible);
        Smash(300, 250, 1);
        Assert.Equal("images/tvsui", Cocos.Texture(tv));
        Assert.True(Cocos.Field<CCSprite>(layer, "sptTVSui1").visible);
        // The 50th hit shatters the set, and further hits still raise the total, as the 51 on the
        // next label shows.
        Assert.Equal("50", Label(layer, "label_curcount2").getString());
        Smash(300, 250, 1);
        Assert.Equal("51", Label(layer, "label_totalcount2").getString());

        Cocos.Tap(Cocos.Item(layer, "images/play1"));
        Assert.Equal("images/pingmu1", Cocos.Texture(tv));
        Assert.Equal("0", Label(layer, "label_curcount2").getString());
        Assert.False(Cocos.Field<CCSprite>(layer, "sptTVSui1").visible);
        Assert.Equal("51", Label(layer, "label_totalcount2").getString());

        // The 51st hit comes before the 50th's shake ends; the set shatters all the same.
        Smash(300, 250, 49);
        // This is the 50th hit with no tick after it, so Smash's 51st tap arrives during its
        // shake.
        Cocos.Tap(300, 250);
        Smash(300, 250, 1);
        Assert.Equal("images/tvsui", Cocos.Texture(tv));
        Assert.True(Cocos.Field<CCSprite>(layer, "sptTVSui1").visible);

        Cocos.Tap(Cocos.Item(layer, "images/back2"));
        Assert.IsType<MenuScene>(Scene);
    }

    [Fact]
    public void S4_ReviewMailAndMoreGamesOpenThePhoneScreens()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured because the three menu items report what they open as text
        // lines. The finally block puts the old writer back even if a tap throws.
        Console.SetOut(output);
        try
        {
            Cocos.Tap(Cocos.Item(Scene, "Review It"));
            Cocos.Tap(Cocos.Item(Scene, "E-Mail Us"));
            Cocos.Tap(Cocos.Item(Scene, "More Games"));
        }
        finally
        {
            Console.SetOut(console);
        }
        // RemoveEmptyEntries drops the empty piece after the last newline, so exactly three lines
        // are compared in tap order.
        Assert.Equal(new[]
        {
            "MarketplaceReviewTask: the store's review page of this app",
            "EmailComposeTask: To=feedback@example.com, Subject=Crazy Smashing Computer Feedback, Body=Type here what you want to say to us.",
            "MarketplaceSearchTask: ContentType=Applications, SearchTerms=DorvaLor",
        }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        // None of the three taps leaves the menu scene.
        Assert.IsType<MenuScene>(Scene);
    }
}
