using Microsoft.Xna.Framework;

namespace SmashPC
{
    /// <summary>
    /// The game: cocos2d runs as its AppDelegate component. On a desktop the mouse stands in for
    /// touch, so the pointer is shown.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
            Components.Add(new AppDelegate(this, graphics));
        }
    }
}
