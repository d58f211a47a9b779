using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using cocos2d;
using HelloCocos2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using AppData = HelloCocos2d.HelloCocos2dScene.appData;

/// <summary>
/// 002 started as Program does (Game1, its AppDelegate, HelloCocos2dScene), from a given saved
/// game or none, with a virtual pad; ended and unpaid again after each test.
/// </summary>
sealed class Hello : IDisposable
{
    public readonly Game1 Game = new Game1();
    public readonly AppDelegate App;
    readonly Pad pad;

    public HelloCocos2dScene Scene => App.candy;

    static IsolatedStorageFile Store => IsolatedStorageFile.GetUserStoreForApplication();

    public Hello(AppData save = null, bool paid = false, int width = 0, int height = 0)
    {
        if (Store.FileExists("x"))
        {
            Store.DeleteFile("x");
        }
        if (save != null)
        {
            using IsolatedStorageFileStream file = Store.CreateFile("x");
            new XmlSerializer(typeof(AppData)).Serialize(file, save);
        }
        Guide.IsTrialMode = !paid;
        if (width > 0)
        {
            // A window of another size; under a virtual display only a window, not full screen, takes it.
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.IsFullScreen = false;
            graphics.PreferredBackBufferWidth = width;
            graphics.PreferredBackBufferHeight = height;
            graphics.ApplyChanges();
        }
        Game.RunOneFrame();
        App = (AppDelegate)Cocos.App(Game);
        pad = new Pad(Game);
    }

    public void Dispose()
    {
        pad.Dispose();
        CCDirector.sharedDirector().end();
        Game.Dispose();
        // What the game left to finalizers goes now, before SDL starts again for the next game:
        // a late finalizer would close SDL objects of the next one.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Guide.IsTrialMode = true;
    }

    /// <summary>A saved game: every cell empty but those given as (x, y, value).</summary>
    public static AppData Save(int points = 0, int cash = 0, int storage = -1, int current = 0, int next = 0, int best = 0,
        params (int x, int y, int value)[] cells)
    {
        int[] board = Enumerable.Repeat(-1, 36).ToArray();
        foreach ((int x, int y, int value) in cells)
        {
            board[x * 6 + y] = value;
        }
        return new AppData(points, cash, storage, current, next, best, board, cash, false);
    }

    /// <summary>A board of 2s and 3s, where no piece joins another, but for the given empty cells.</summary>
    public static (int, int, int)[] Checkerboard(params (int x, int y)[] empty) =>
        Enumerable.Range(0, 36).Select(i => (i / 6, i % 6, (i / 6 + i % 6) % 2 == 0 ? 2 : 3))
            .Where(c => !empty.Contains((c.Item1, c.Item2))).ToArray();

    public static AppData Saved()
    {
        using IsolatedStorageFileStream file = Store.OpenFile("x", FileMode.Open);
        return (AppData)new XmlSerializer(typeof(AppData)).Deserialize(file);
    }

    public static int Cell(AppData save, int x, int y) => save.objectsN[x * 6 + y];

    /// <summary>One frame of Game1: reads the pad and the keyboard, then runs the components.</summary>
    public void Frame()
    {
        typeof(Game1).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Game, new object[] { new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(Cocos.Frame)) });
    }

    /// <summary>Presses and releases a pad button, a frame each.</summary>
    public void Press(int button)
    {
        pad.Set(button, true);
        Frame();
        pad.Set(button, false);
        Frame();
    }

    /// <summary>Pushes the left stick and lets it go, a frame each.</summary>
    public void Push(float x, float y)
    {
        pad.Stick(x, y);
        Frame();
        pad.Stick(0, 0);
        Frame();
    }

    /// <summary>Start on the pad passes the splash to the menu.</summary>
    public Hello Menu()
    {
        Press(Pad.Start);
        return this;
    }

    /// <summary>Play from the menu, by keys.</summary>
    public Hello Play()
    {
        Menu();
        App.keyput();
        return this;
    }

    public void Tick(float seconds) => Cocos.Tick(Game, seconds);

    /// <summary>Moves the cursor to a board cell by keys: to the top, out to the slot, then right and down.</summary>
    public void GoTo(int x, int y)
    {
        for (int i = 0; i < 6; i++) App.keypressed(0, 1);
        for (int i = 0; i < 7; i++) App.keypressed(-1, 0);
        for (int i = 0; i <= x; i++) App.keypressed(1, 0);
        for (int i = 0; i < y; i++) App.keypressed(0, -1);
    }

    /// <summary>Places the current piece on a cell by keys.</summary>
    public void Put(int x, int y)
    {
        GoTo(x, y);
        App.keyput();
    }

    public T Field<T>(string name) => Cocos.Field<T>(Scene, name);

    public string Label(string name) => Cocos.Text(Field<CCNode>(name));

    /// <summary>Taps a board tile inside the part of it that takes a touch.</summary>
    public void TapTile(int x, int y)
    {
        CCSprite tile = Field<CCSprite[,]>("tiles")[x, y];
        Cocos.Tap(tile.position.x - tile.contentSize.width * 0.55f, tile.position.y - tile.contentSize.height * 0.46f);
    }

    public CCPoint Slot
    {
        get
        {
            CCPoint storage = Field<CCPoint>("storage");
            return new CCPoint(storage.x + 10, storage.y - 10);
        }
    }

    public void TapSlot() => Cocos.Tap(Slot.x, Slot.y);

    public int Cash => int.Parse(Label("cLabel"));

    public int Points => int.Parse(Label("pLabel"));

    public string Current => Cocos.Texture(Field<CCNode>("current"));
}
