/*
 * Runs the XNA game loop and turns raw gamepad and keyboard input into calls on the AppDelegate,
 * which passes them to the scene. While the scene shows its splash, the first connected pad that
 * presses Start becomes the current player, and no other input is read. After that, each frame
 * compares the current pad and keyboard state with the previous frame's, so a button acts once per
 * press. Directions map to unit steps for keypressed, and action buttons map to keyput. Back or B
 * exits from the front menu unless a market popup is dismissed; otherwise it is passed on as a
 * back action.
 */
using System;
using cocos2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using HelloCocos2d;

namespace HelloCocos2d
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Previous frame's keyboard state; it starts as the default with no keys down, so a key
        /// already held on the first frame counts as a new press.
        /// </summary>
        KeyboardState oldState;
        /// <summary>
        /// Previous frame's state of the current player's pad, used to detect the frame on which a
        /// button goes down.
        /// </summary>
        GamePadState oldPadState;
        GraphicsDeviceManager graphics;
        AppDelegate app;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            graphics.ApplyChanges();

            // Frame rate is 30 fps
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            // The delegate must be added as a component so XNA calls it each frame.
            app = new AppDelegate(this, graphics);
            // Gamer services back the Guide calls that AppDelegate makes when it checks trial
            // state.
            Components.Add(new GamerServicesComponent(this));
            Components.Add(app);
            Keyboard.GetState();
            // app.currplayer still holds its default, PlayerIndex.One, at this point.
            oldPadState = GamePad.GetState(app.currplayer);
        }

        /// <summary>
        /// Hysteresis flag for the left stick: it turns on above a length of 0.35 and off below
        /// 0.25, so wobble near one threshold does not fire repeated moves.
        /// </summary>
        private bool padLeftPushActive;
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // During the splash every path returns before base.Update, so the components, the
            // delegate included, get no Update call until a player is chosen.
            if (app.candy.splash)
            {
                // Pads are scanned from One to Four, so if several press Start in the same frame,
                // the lowest index wins.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                { 
                GamePadState pad = GamePad.GetState(i);
                if (pad.IsConnected)
                {
                    GamePadButtons bt = pad.Buttons;
                    if (bt.Start == ButtonState.Pressed)
                    {
                        // The chosen index is stored in both the delegate and the scene, because
                        // later reads and the market call use it.
                        app.currplayer = i;
                        app.candy.currplayer = i;
                        app.candy.splash = false;
                        app.candy.removeSplash();
                        return;
                    }
                }
                }
                return;
            }
            // Only the chosen player's pad is read from here on. Comparing against oldPadState turns
            // held buttons into single presses.
            GamePadState padState = GamePad.GetState(app.currplayer);
            GamePadButtons buttons = padState.Buttons;
            // Either Back or B counts as the back action on the frame it goes from released to
            // pressed.
            if ((buttons.Back == ButtonState.Pressed && oldPadState.Buttons.Back == ButtonState.Released) 
                || (buttons.B == ButtonState.Pressed && oldPadState.Buttons.B == ButtonState.Released))
            {
                if (app.candy.menufront)
                {
                    // A false result from dismissMarketPopup leads to Exit; a true result keeps
                    // the game running.
                    if (!app.candy.dismissMarketPopup())
                    {
                        Exit();
                    }
                }
                else
                {
                    app.backbutton();
                }
            }
            if (padState.IsConnected)
            {
                // D-pad steps are left (-1,0), right (1,0), up (0,1) and down (0,-1), so up is
                // positive y.
                if (padState.DPad.Left == ButtonState.Pressed)
                {
                    if (oldPadState.DPad.Left == ButtonState.Released)
                    {
                        app.keypressed(-1, 0);
                    }
                }
                if (padState.DPad.Right == ButtonState.Pressed)
                {
                    if (oldPadState.DPad.Right == ButtonState.Released)
                    {
                        app.keypressed(1, 0);
                    }
                }
                if (padState.DPad.Up == ButtonState.Pressed)
                {
                    if (oldPadState.DPad.Up == ButtonState.Released)
                    {
                        app.keypressed(0, 1);
                    }
                }
                if (padState.DPad.Down == ButtonState.Pressed)
                {
                    if (oldPadState.DPad.Down == ButtonState.Released)
                    {
                        app.keypressed(0, -1);
                    }
                }
                // X and A both trigger keyput, so pressing both in the same frame calls it twice.
                if (padState.Buttons.X == ButtonState.Pressed)
                {
                    if (oldPadState.Buttons.X == ButtonState.Released)
                    {
                        app.keyput();
                    }
                }
                if (padState.Buttons.A == ButtonState.Pressed)
                {
                    if (oldPadState.Buttons.A == ButtonState.Released)
                    {
                        app.keyput();
                    }
                }
                // Example: a stick at (0.3, 0.3) has length about 0.42, which turns the flag on,
                // and normalizes to (0.707, 0.707), which rounds to a diagonal step (1, 1); a
                // stick at (0.4, 0.1) normalizes to about (0.97, 0.24), which rounds to (1, 0).
                Vector2 stick = padState.ThumbSticks.Left;
                bool old = padLeftPushActive;
                var t = stick.Length();
                if (t > 0.35f)
                    padLeftPushActive = true;
                else if (t < 0.25f)
                    padLeftPushActive = false;
                // A move fires only on the frame the flag turns on; the stick must drop below 0.25
                // before it can fire again.
                if (!old && padLeftPushActive)
                    app.keypressed((int)Math.Round(Vector2.Normalize(stick).X), (int)Math.Round(Vector2.Normalize(stick).Y));
            }

            // Keyboard arrows mirror the D-pad steps and Space mirrors keyput; the keyboard is
            // read whether or not a pad is connected.
            KeyboardState state = Keyboard.GetState();

            if (state.IsKeyDown(Keys.Left) && !oldState.IsKeyDown(Keys.Left))
            {
                app.keypressed(-1, 0);
            }
            if (state.IsKeyDown(Keys.Right) && !oldState.IsKeyDown(Keys.Right))
            {
                app.keypressed(1, 0);
            }
            if (state.IsKeyDown(Keys.Up) && !oldState.IsKeyDown(Keys.Up))
            {
                app.keypressed(0, 1);
            }
            if (state.IsKeyDown(Keys.Down) && !oldState.IsKeyDown(Keys.Down))
            {
                app.keypressed(0, -1);
            }
            if (state.IsKeyDown(Keys.Space) && !oldState.IsKeyDown(Keys.Space))
            {
                app.keyput();
            }
            // Both states are saved last so that the next frame's comparisons see this frame's
            // input.
            oldPadState = padState;
            oldState = state;

            base.Update(gameTime);
        }

        protected override void OnExiting(Object sender, EventArgs args)
        {
            base.OnExiting(sender, args);
        }

        protected override void OnActivated(Object sender, EventArgs args)
        {
            base.OnActivated(sender, args);
        }
        /// <summary>
        /// Opens the market for the current player; the asynchronous result passed in is not read.
        /// </summary>
        protected void GetMBResult(IAsyncResult userResult)
        {
            app.candy.openMarketNow(app.currplayer);
        }
    }
}
