/*
 * Starts the cocos2d app: the constructor registers this instance as the shared application, and
 * launching binds the director's view and runs the start menu scene.
 */
using cocos2d;
using Microsoft.Xna.Framework;
using SmashPC.Classes;

namespace SmashPC
{
    public class AppDelegate : CCApplication
    {
        public AppDelegate(Game game, GraphicsDeviceManager graphics)
            : base(game, graphics)
        {
            CCApplication.sm_pSharedApplication = this;
        }

        public override bool applicationDidFinishLaunching()
        {
            CCDirector pDirector = CCDirector.sharedDirector();
            pDirector.setOpenGLView();
            pDirector.runWithScene(new MenuScene());
            return true;
        }
    }
}
