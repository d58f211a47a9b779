using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// A game pad for a machine without one: an SDL virtual game controller in this process, which
/// MonoGame's GamePad sees as a real pad once the game's platform has read SDL's events.
/// </summary>
sealed class Pad : IDisposable
{
    const string Sdl = "libSDL2-2.0.so.0";
    [DllImport(Sdl)] static extern int SDL_NumJoysticks();
    [DllImport(Sdl)] static extern bool SDL_SetHint(string name, string value);
    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

    public const int A = 0, B = 1, Back = 4, Start = 6;
    readonly Game game;
    readonly int index;
    readonly IntPtr joystick;

    public Pad(Game game)
    {
        this.game = game;
        // The virtual display gives the window no keyboard focus, and SDL drops pad presses without it.
        SDL_SetHint("SDL_JOYSTICK_ALLOW_BACKGROUND_EVENTS", "1");
        index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
        joystick = SDL_JoystickOpen(index);
        Pump();

    }

    /// <summary>
    /// Lets the game's platform read SDL's events, as its run loop does each frame. A pad event
    /// left over from an earlier game in this process can make MonoGame drop the pad; it is then
    /// added again, as MonoGame does when a pad is plugged in.
    /// </summary>
    public void Pump()
    {
        object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
        if (!GamePad.GetState(PlayerIndex.One).IsConnected && SDL_NumJoysticks() > index)
        {
            typeof(GamePad).GetMethod("AddDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { index });
        }
    }

    public void Set(int button, bool down)
    {
        SDL_JoystickSetVirtualButton(joystick, button, (byte)(down ? 1 : 0));
        Pump();
    }

    public void Dispose()
    {
        SDL_JoystickClose(joystick);
        SDL_JoystickDetachVirtual(index);
        Pump();
    }
}
