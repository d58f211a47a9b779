using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// A game pad for a machine without one: an SDL virtual game controller in this process, which
/// MonoGame's GamePad sees as a real pad once the game's platform has read SDL's events.
/// </summary>
sealed class Pad : IDisposable
{
    const string Sdl = "libSDL2-2.0.so.0";
    [DllImport(Sdl)] static extern bool SDL_SetHint(string name, string value);
    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Sdl)] static extern byte SDL_JoystickGetButton(IntPtr joystick, int button);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(Sdl)] static extern short SDL_JoystickGetAxis(IntPtr joystick, int axis);

    public const int B = 1, Back = 4, Start = 6;
    readonly Game game;
    readonly int index;
    readonly IntPtr joystick;

    public Pad(Game game)
    {
        this.game = game;
        // The game's window is never shown here, and SDL drops pad presses for a window without focus.
        SDL_SetHint("SDL_JOYSTICK_ALLOW_BACKGROUND_EVENTS", "1");
        index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
        joystick = SDL_JoystickOpen(index);
        PumpUntil(() => GamePad.GetState(PlayerIndex.One).IsConnected);
    }

    /// <summary>Lets the game's platform read SDL's events, as its run loop does each frame, until SDL and MonoGame have caught up.</summary>
    void PumpUntil(Func<bool> done)
    {
        object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        MethodInfo runLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int tries = 0; tries < 100; tries++)
        {
            runLoop.Invoke(platform, null);
            if (done())
            {
                return;
            }
            Thread.Sleep(5);
        }
        throw new TimeoutException("the virtual pad did not come through");
    }

    public void Set(int button, bool down)
    {
        byte value = (byte)(down ? 1 : 0);
        SDL_JoystickSetVirtualButton(joystick, button, value);
        PumpUntil(() => SDL_JoystickGetButton(joystick, button) == value);
    }

    /// <summary>Holds the left stick at (x, y), right and up from -1 to 1; SDL's y axis points down.</summary>
    public void Stick(float x, float y)
    {
        short sx = (short)(x * short.MaxValue), sy = (short)(-y * short.MaxValue);
        SDL_JoystickSetVirtualAxis(joystick, 0, sx);
        SDL_JoystickSetVirtualAxis(joystick, 1, sy);
        PumpUntil(() => SDL_JoystickGetAxis(joystick, 0) == sx && SDL_JoystickGetAxis(joystick, 1) == sy);
    }

    /// <summary>Unplugs the pad and waits until MonoGame has let it go.</summary>
    public void Dispose()
    {
        SDL_JoystickClose(joystick);
        SDL_JoystickDetachVirtual(index);
        PumpUntil(() => !GamePad.GetState(PlayerIndex.One).IsConnected);
    }
}
