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
        KeyboardState oldState;
        GamePadState oldX;
        GraphicsDeviceManager graphics;
        AppDelegate candy;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Full screen is set and applied before the first frame is shown.
            graphics.IsFullScreen = true;
            graphics.ApplyChanges();

            // Frame rate is 30 fps
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            // The delegate must be added as a component so XNA calls it each frame; candy keeps a
            // typed reference to it.
            cocos2d.CCApplication ad = new AppDelegate(this, graphics);
            candy = (AppDelegate)ad;
            Components.Add(new GamerServicesComponent(this));
            Components.Add(ad);
            Keyboard.GetState();
            // Seeds the previous pad state so a button held at launch does not count as a press on
            // the first frame.
            oldX = GamePad.GetState(candy.currplayer);
        }

        private bool padLeftPushActive;
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // While the splash is up, the first connected pad to press Start becomes the
            // controlling player, and no other input is read that frame.
            if (candy.candy.splash)
            {
                // Loops by enum value, which works because PlayerIndex.One through Four are
                // consecutive.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                { 
                GamePadState xx = GamePad.GetState(i);
                if (xx.IsConnected)
                {
                    GamePadButtons bt = xx.Buttons;
                    if (bt.Start == ButtonState.Pressed)
                    {
                        candy.currplayer = i;
                        candy.candy.currplayer = i;
                        candy.candy.splash = false;
                        candy.candy.removeSplash();
                        // Returning here skips base.Update for this frame, like the return below.
                        return;
                    }
                }
                }
                return;
            }
            // Only the chosen player's pad is read from here on. Comparing against oldX turns held
            // buttons into single presses.
            GamePadState keyboardState = GamePad.GetState(candy.currplayer);
            GamePadButtons buttons = keyboardState.Buttons;
            // Back or B closes the game only from the front menu with no market popup open;
            // anywhere else it steps back a screen.
            if ((buttons.Back == ButtonState.Pressed && oldX.Buttons.Back == ButtonState.Released) 
                || (buttons.B == ButtonState.Pressed && oldX.Buttons.B == ButtonState.Released))
            {
                if (candy.candy.menufront)
                {
                    if (!candy.candy.marketpopupvisible())
                    {
                        Exit();
                    }
                }
                else
                {
                    candy.backbutton();
                }
            }
            if (keyboardState.IsConnected)
            {
                if (keyboardState.DPad.Left == ButtonState.Pressed)
                {
                    if (oldX.DPad.Left == ButtonState.Released)
                    {
                        candy.keypressed(-1, 0);
                    }
                }
                if (keyboardState.DPad.Right == ButtonState.Pressed)
                {
                    if (oldX.DPad.Right == ButtonState.Released)
                    {
                        candy.keypressed(1, 0);
                    }
                }
                if (keyboardState.DPad.Up == ButtonState.Pressed)
                {
                    if (oldX.DPad.Up == ButtonState.Released)
                    {
                        candy.keypressed(0, 1);
                    }
                }
                if (keyboardState.DPad.Down == ButtonState.Pressed)
                {
                    if (oldX.DPad.Down == ButtonState.Released)
                    {
                        candy.keypressed(0, -1);
                    }
                }
                if (keyboardState.Buttons.X == ButtonState.Pressed)
                {
                    if (oldX.Buttons.X == ButtonState.Released)
                    {
                        candy.keyput();
                    }
                }
                if (keyboardState.Buttons.A == ButtonState.Pressed)
                {
                    if (oldX.Buttons.A == ButtonState.Released)
                    {
                        candy.keyput();
                    }
                }
                // Hysteresis: a push starts above 0.35 and ends below 0.25, so a stick resting
                // near one threshold does not fire repeated moves.
                Vector2 sticker = keyboardState.ThumbSticks.Left;
                bool old = padLeftPushActive;
                var t = sticker.Length();
                if (t > 0.35f)
                    padLeftPushActive = true;
                else if (t < 0.25f)
                    padLeftPushActive = false;
                if (!old && padLeftPushActive)
                    candy.keypressed((int)Math.Round(Vector2.Normalize(sticker).X), (int)Math.Round(Vector2.Normalize(sticker).Y));
            }

            // The keyboard is read even with a pad connected, so both can drive the same moves in
            // one frame.
            KeyboardState state = Keyboard.GetState();

            if (state.IsKeyDown(Keys.Left) && !oldState.IsKeyDown(Keys.Left))
            {
                candy.keypressed(-1, 0);
            }
            if (state.IsKeyDown(Keys.Right) && !oldState.IsKeyDown(Keys.Right))
            {
                candy.keypressed(1, 0);
            }
            if (state.IsKeyDown(Keys.Up) && !oldState.IsKeyDown(Keys.Up))
            {
                candy.keypressed(0, 1);
            }
            if (state.IsKeyDown(Keys.Down) && !oldState.IsKeyDown(Keys.Down))
            {
                candy.keypressed(0, -1);
            }
            if (state.IsKeyDown(Keys.Space) && !oldState.IsKeyDown(Keys.Space))
            {
                candy.keyput();
            }
            // Saved last so the next frame can detect fresh presses; skipping this would repeat a
            // move every frame while held.
            oldX = keyboardState;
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
        protected void GetMBResult(IAsyncResult userResult)
        {
            candy.candy.openMarketNow(candy.currplayer);
        }
    }
}
