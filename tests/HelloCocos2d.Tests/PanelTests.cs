/*
 * Checks the panels laid over play: the drag preview, the storage slot, the shop, high scores, the
 * sound button, the game-over name entry, Back and B, the unlock popup and window deactivation.
 * Each test builds a Hello from a save made by Hello.Save and drives it by taps through Cocos, by
 * AppDelegate key calls or by pad presses. It then judges the game by the scene's fields, read by
 * reflection, and by the save read back with Hello.Saved. A test that needs two games disposes the
 * first before building the second, because both use the same save file and the shared director.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using cocos2d;
using CocosDenshion;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Reads the scene's menu item field of that name by reflection.
    /// </summary>
    static CCMenuItem Item(Hello hello, string name) => hello.Field<CCMenuItem>(name);

    /// <summary>
    /// True only while the field holds a node that is a direct child of the scene; a null field, or
    /// a panel the scene no longer holds as a child while the field still points to it, gives
    /// false.
    /// </summary>
    static bool Shown(Hello hello, string field) => hello.Field<CCNode>(field) is CCNode node && hello.Scene.children.Contains(node);

    /// <summary>
    /// Runs the action with Console.Out sent to a string and returns what it wrote; the finally
    /// puts the console back even when the action throws, so later output does not go into this
    /// writer.
    /// </summary>
    static string Captured(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void H8_DraggingPreviewsTheMergeOverEmptyTilesFollowsTheFingerAndSnapsToTheSlot()
    {
        using Hello hello = new Hello(Hello.Save(current: 0, next: 1, cells: new[] { (0, 1, 0), (0, 2, 0) })).Play();
        CCNode[,] objects = hello.Field<CCNode[,]>("objects");
        CCSprite tile = hello.Field<CCSprite[,]>("tiles")[0, 0];
        CCTouch finger = Cocos.Touch(300, 100);
        Cocos.Began(finger);
        // Moving onto tile (0, 0) with the current 0 would join the 0s at (0, 1) and (0, 2), so
        // each of those runs one preview action and the highlight sits on the tile.
        Cocos.Moved(finger, tile.position.x - 55, tile.position.y - 46);
        Assert.Equal(1, objects[0, 1].numberOfRunningActions());
        Assert.Equal(1, objects[0, 2].numberOfRunningActions());
        Assert.Equal(tile.position, hello.Field<CCSprite>("highlight").position);

        // Off the board the dragged piece sits exactly under the finger and the previews stop.
        Cocos.Moved(finger, 100, 100);
        Assert.Equal(new CCPoint(100, 100), hello.Field<CCNode>("current").position);
        Assert.Equal(0, objects[0, 1].numberOfRunningActions());

        CCPoint storage = hello.Field<CCPoint>("storage");
        // Over the slot the piece snaps to a point set from the storage point by fractions of 480:
        // x + 43.968 and y - 24, each truncated, so a storage point of (100, 500) gives (143,
        // 476).
        Cocos.Moved(finger, hello.Slot.x, hello.Slot.y);
        Assert.Equal(new CCPoint((int)(storage.x + 480 * 0.0916), (int)(storage.y - 480 * 0.05)), hello.Field<CCNode>("current").position);
        // Letting go there puts no piece on the board: the save still holds just the two 0s.
        Cocos.Ended(finger);
        Assert.Equal(2, Hello.Saved().objectsN.Count(v => v == 0));
    }

    [Fact]
    public void H9_TheSlotStoresOrSwapsThePiece_UnpaidItShowsTheUnlockPopup()
    {
        // Unpaid, a tap on the slot shows the trial popup and the slot stays empty, -1 as
        // Hello.Save leaves it.
        using (Hello unpaid = new Hello(Hello.Save(current: 2, next: 4)).Play())
        {
            unpaid.TapSlot();
            Assert.Equal("480x800/trialspot", Cocos.Texture(unpaid.Field<CCNode>("marketpr")));
            Assert.Equal(-1, Hello.Saved().onStorage);
        }

        using Hello hello = new Hello(Hello.Save(current: 2, next: 4), paid: true).Play();
        // Paid, the first tap stores the current 2 and brings the next 4 into the hand; the second
        // tap swaps them back.
        hello.TapSlot();
        Assert.Equal("480x800/2", Cocos.Texture(hello.Field<CCNode>("chocolate")));
        Assert.Equal("480x800/4", hello.Current);
        Assert.Equal(2, Hello.Saved().onStorage);

        hello.TapSlot();
        Assert.Equal("480x800/4", Cocos.Texture(hello.Field<CCNode>("chocolate")));
        Assert.Equal("480x800/2", hello.Current);
        Assert.Equal((4, 2), (Hello.Saved().onStorage, Hello.Saved().currentInt));

        // Seven lefts take the cursor out to the slot, as GoTo does, and A there swaps by keys as
        // the tap did.
        for (int i = 0; i < 7; i++) hello.App.keypressed(-1, 0);
        hello.App.keyput();
        Assert.Equal((2, 4), (Hello.Saved().onStorage, Hello.Saved().currentInt));
    }

    [Fact]
    public void H10_TheShopSellsEachPieceAtItsPriceIntoTheHand()
    {
        using Hello hello = new Hello(Hello.Save(cash: 10000, current: 0, next: 1)).Play();
        // Prices and pieces are indexed by button tag; all six together cost 7620, so 10000 cash
        // covers the loop and leaves 2380.
        int[] prices = { 10, 35, 125, 450, 2200, 4800 }, pieces = { 0, 1, 2, 3, 12, 13 };
        for (int tag = 5; tag >= 0; tag--)
        {
            int cash = hello.Cash;
            Cocos.Tap(Item(hello, "shopbutton"));
            Assert.True(Shown(hello, "shopbg"));
            // The button grid has empty entries, so each button is found by its tag rather than
            // its position.
            Cocos.Tap(hello.Field<CCMenuItemImage[,]>("buttons").Cast<CCMenuItemImage>().First(b => b != null && b.tag == tag));
            Assert.Equal(cash - prices[tag], hello.Cash);
            Assert.Equal("480x800/" + pieces[tag], hello.Current);
            Assert.False(Shown(hello, "shopbg"));
        }

        // With 2380 left, button [2, 1] is refused: the no-cash popup shows and the hand keeps the
        // 0 bought last.
        Cocos.Tap(Item(hello, "shopbutton"));
        Cocos.Tap(hello.Field<CCMenuItemImage[,]>("buttons")[2, 1]);
        Assert.Equal("480x800/not_enough_cash_bg", Cocos.Texture(hello.Field<CCNode>("nocashbg")));
        Assert.Equal("480x800/0", hello.Current);
        // Ok closes only the popup; the shop then closes by its own close item and its button is
        // enabled again.
        Cocos.Tap(Cocos.Item(hello.Field<CCNode>("nocashbg"), "ok_button"));
        Assert.False(Shown(hello, "nocashbg"));
        Cocos.Tap(Item(hello, "pCloseItemShop"));
        Assert.False(Shown(hello, "shopbg"));
        Assert.True(Item(hello, "shopbutton").Enabled);
    }

    [Fact]
    public void H10_AReindeerInHandOrAnUnpaidGameByKeysIsRefused_PaidKeysBuy()
    {
        // With piece 10 in hand, the shop button shows the block popup and no shop.
        using (Hello reindeer = new Hello(Hello.Save(cash: 1000, current: 10, next: 1)).Play())
        {
            Cocos.Tap(Item(reindeer, "shopbutton"));
            Assert.Equal("480x800/block", Cocos.Texture(reindeer.Field<CCNode>("shopproblem")));
            Assert.False(Shown(reindeer, "shopbg"));
        }

        // Each pass disposes its game at the end of the loop body, before the next pass builds a
        // new one.
        foreach (bool paid in new[] { false, true })
        {
            using Hello hello = new Hello(Hello.Save(cash: 1000, current: 3, next: 1), paid).Play();
            int cash = hello.Cash;
            // From (5, 0) one more right leaves the board for the side menu, where the shop button
            // takes focus.
            hello.GoTo(5, 0);
            hello.App.keypressed(1, 0);
            Assert.True(Item(hello, "shopbutton").Selected);
            hello.App.keyput();
            Assert.True(Shown(hello, "shopbg"));
            // The second A acts on the shop's first focus: paid, it buys the 10-cash piece 0;
            // unpaid, the trial popup shows and cash and hand stay as they were.
            hello.App.keyput();
            if (paid)
            {
                Assert.Equal((cash - 10, "480x800/0"), (hello.Cash, hello.Current));
            }
            else
            {
                Assert.Equal("480x800/trialshop", Cocos.Texture(hello.Field<CCNode>("marketpr")));
                Assert.Equal((cash, "480x800/3"), (hello.Cash, hello.Current));
            }
        }
    }

    [Theory]
    [InlineData(5, " - ")]
    [InlineData(1234, "1234")]
    public void H11_HighScoresShowThePersonalBest(int best, string shown)
    {
        using Hello hello = new Hello(Hello.Save(best: best)).Play();
        Cocos.Tap(Item(hello, "highbutton"));
        Cocos.Tap(Item(hello, "highbutton"));
        CCNode panel = hello.Field<CCNode>("highbg");
        // The panel holds one bitmap label: " - " for a best of 5, the number itself for 1234.
        Assert.Equal(shown, Cocos.Text(panel.children.OfType<CCLabelBMFont>().Single()));
        Cocos.Tap(Item(hello, "okItemhighB"));
        // Checked among the scene's children by texture rather than through the field.
        Assert.DoesNotContain(hello.Scene.children, c => c is CCSprite s && s.Texture?.Name.EndsWith("highbg") == true);
    }

    [Fact]
    public void H12_TheSoundButtonPausesAndResumesTheMusic()
    {
        using Hello hello = new Hello().Play();
        Assert.True(SimpleAudioEngine.sharedEngine().isBackgroundMusicPlaying());
        // One tap pauses the music, clears soundsEnabled and shows the off icon; a second tap
        // resumes the music and shows the on icon.
        Cocos.Tap(Item(hello, "soundbutton"));
        Assert.False(SimpleAudioEngine.sharedEngine().isBackgroundMusicPlaying());
        Assert.False(hello.Scene.soundsEnabled);
        Assert.NotNull(Cocos.Item(hello.Scene, "sounds_off"));
        Cocos.Tap(Item(hello, "soundbutton"));
        Assert.True(SimpleAudioEngine.sharedEngine().isBackgroundMusicPlaying());
        Assert.NotNull(Cocos.Item(hello.Scene, "sounds_on"));
    }

    /// <summary>A full board but for (5, 5), where no piece joins another.</summary>
    static Hello OneCellLeft()
    {
        // Checkerboard leaves (5, 5) empty; it would hold 2 there, beside 3s at (4, 5) and (5, 4),
        // so the current 0 placed there joins nothing and fills the board. The 100 cash is the
        // starting point the game-over panel measures earnings from.
        return new Hello(Hello.Save(cash: 100, current: 0, next: 1, cells: Hello.Checkerboard((5, 5)))).Play();
    }

    /// <summary>Types a line into the on-screen keyboard that a touch on the name opens, and waits for the game to take it.</summary>
    static void EnterName(Hello hello, string line, Func<bool> taken)
    {
        // The keyboard reads the line from Console.In, so it is set before the tap that opens the
        // keyboard.
        Console.SetIn(new StringReader(line + "\n"));
        CCNode panel = hello.Field<CCNode>("gameoverbg");
        Cocos.Tap(panel.position.x, panel.position.y);
        // The game takes the line in its own time, so this polls up to 500 times at 10 ms, about 5
        // seconds, before the assert fails.
        for (int i = 0; i < 500 && !taken(); i++)
        {
            Thread.Sleep(10);
        }
        Assert.True(taken());
    }

    [Fact]
    public void H13_AFullBoardEndsTheGame_TheNameIsEnteredAndCheckedAndOkStartsANewBoard()
    {
        using Hello hello = OneCellLeft();
        // Placing the last piece fills the board and shows the game-over panel; its last label is
        // the cash earned, the current cash less the saved 100.
        hello.TapTile(5, 5);
        CCNode panel = hello.Field<CCNode>("gameoverbg");
        Assert.Equal("480x800/game_complete_bg", Cocos.Texture(panel));
        Assert.Equal((hello.Cash - 100).ToString(), Cocos.Text(panel.children.OfType<CCLabelBMFont>().Last()));
        CCLabelBMFont name = hello.Field<CCLabelBMFont>("nameLabel");
        Assert.Equal("NDI1", name.getString());

        EnterName(hello, "Bob12", () => name.getString() == "Bob12");
        Func<bool> problem = () => panel.children.Any(c => c is CCSprite s && s.Texture?.Name.EndsWith("nospecial") == true);
        // A name of letters and digits is accepted; one with a space and a '!', and one of sixteen
        // letters, each bring the no-special popup and leave Bob12.
        EnterName(hello, "Bad name!", problem);
        Assert.Equal("Bob12", name.getString());
        // Ok on that popup, the panel's last child, removes it before the next try.
        Cocos.Tap(Cocos.Item(panel.children.Last(), "ok_button"));
        Assert.False(problem());
        EnterName(hello, "ABCDEFGHIJKLMNOP", problem);
        Assert.Equal("Bob12", name.getString());

        // Ok closes the panel and starts a new board: points go back to 0, the personal best is 10
        // from the one piece this game placed, and 1 to 20 pieces are placed as in a fresh game.
        Cocos.Tap(Item(hello, "okItemG"));
        Assert.DoesNotContain(panel, hello.Scene.children);
        Assert.Equal((0, 10), (Hello.Saved().points, Hello.Saved().personalBest));
        Assert.InRange(Hello.Saved().objectsN.Count(v => v != -1), 1, 20);
    }

    [Fact]
    public void H13_ByKeysTheGameOverPanelClosesWithoutPlacingANewPiece()
    {
        using Hello hello = OneCellLeft();
        hello.Put(5, 5);
        Assert.True(Shown(hello, "gameoverbg"));
        // By keys, A closes the panel, and the points label reads 0, so A did not also place a
        // piece on the new board.
        hello.App.keyput();
        Assert.False(Shown(hello, "gameoverbg"));
        Assert.Equal(0, hello.Points);
        Assert.Equal((0, 10), (Hello.Saved().points, Hello.Saved().personalBest));
    }

    [Fact]
    public void H14_BackClosesTheTopmostPanelThenReturnsToTheMenuWhereItQuits()
    {
        using Hello hello = new Hello(Hello.Save(cash: 5, current: 0, next: 1)).Play();
        // With 5 cash and unpaid, the slot tap opens the trial popup, which Back closes.
        hello.TapSlot();
        Assert.True(Shown(hello, "marketpr"));
        hello.Press(Pad.Back);
        Assert.False(Shown(hello, "marketpr"));

        Cocos.Tap(Item(hello, "shopbutton"));
        // Button [2, 0] costs more than 5, so the no-cash popup opens over the shop; Back closes
        // only the top popup, then B closes the shop.
        Cocos.Tap(hello.Field<CCMenuItemImage[,]>("buttons")[2, 0]);
        Assert.True(Shown(hello, "nocashbg") && Shown(hello, "shopbg"));
        hello.Press(Pad.Back);
        Assert.False(Shown(hello, "nocashbg"));
        Assert.True(Shown(hello, "shopbg"));
        hello.Press(Pad.B);
        Assert.False(Shown(hello, "shopbg"));

        Cocos.Tap(Item(hello, "highbutton"));
        hello.Press(Pad.Back);
        Assert.False(Shown(hello, "highbg"));

        // With no panel left, Back returns to the menu, tag 309 as in StartAndMenuTests; Back on
        // the menu then sets Game's private _shouldExit, read by reflection.
        hello.Press(Pad.Back);
        Assert.NotNull(hello.Scene.getChildByTag(309));
        bool Exiting() => (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hello.Game);
        Assert.False(Exiting());
        hello.Press(Pad.Back);
        Assert.True(Exiting());
    }

    [Fact]
    public void H15_UnlockOpensTheMarketplaceAndTheGameStaysUnpaid_ByKeysItAsksForSignIn()
    {
        using Hello hello = new Hello(Hello.Save(current: 2, next: 4)).Play();
        hello.TapSlot();
        // The Guide call shows up by name in the console output that Captured collects; the popup
        // closes, yet the game stays in trial.
        string output = Captured(() => Cocos.Tap(Item(hello, "marketmitem")));
        Assert.Contains("Guide.ShowMarketplace", output);
        Assert.False(Shown(hello, "marketpr"));
        Assert.True(Guide.IsTrialMode);

        hello.TapSlot();
        Assert.True(Shown(hello, "marketpr"));
        // By keys, right focuses the unlock item and A asks for sign-in instead; the popup closes
        // and the slot stays empty.
        hello.App.keypressed(1, 0);
        Assert.True(Item(hello, "marketmitem").Selected);
        output = Captured(() => hello.App.keyput());
        Assert.Contains("Guide.ShowSignIn", output);
        Assert.False(Shown(hello, "marketpr"));
        Assert.Equal(-1, Hello.Saved().onStorage);
    }

    [Fact]
    public void H16_LeavingPausesTheDirector_ComingBackResumesItEvenWithSoundsOffAndChecksTheTrial()
    {
        using Hello hello = new Hello(Hello.Save(current: 2, next: 4)).Play();
        // Calls Game's protected OnDeactivated or OnActivated as the window would, with the game
        // as sender.
        void Window(string change) => typeof(Game).GetMethod(change, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(hello.Game, new object[] { hello.Game, EventArgs.Empty });
        CCNode clouds = hello.Field<CCNode>("clouds1");
        // Returns how far clouds1 drifts left over the given game time; 0 means the director is
        // paused.
        float Moved(float seconds)
        {
            float x = clouds.position.x;
            hello.Tick(seconds);
            return x - clouds.position.x;
        }
        Assert.True(Moved(1) > 0);

        Window("OnDeactivated");
        Assert.Equal(0, Moved(1));
        // Paid while away: activating clears the scene's trialmode, so the slot now stores the 2.
        Guide.IsTrialMode = false;
        Window("OnActivated");
        Assert.True(Moved(1) > 0);
        Assert.False(hello.Scene.trialmode);
        hello.TapSlot();
        Assert.Equal(2, Hello.Saved().onStorage);

        // With sounds off, leaving and coming back still resumes the director.
        Cocos.Tap(Item(hello, "soundbutton"));
        Window("OnDeactivated");
        Window("OnActivated");
        Assert.True(Moved(1) > 0);
    }
}
