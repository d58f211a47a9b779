/*
 * Bridges XNA and cocos2d. Created as a game component, it registers itself as the shared cocos2d
 * application and builds the first scene at launch. It keeps that scene's layer so that input
 * calls from the game loop can be forwarded to it. The director is paused and resumed as the app
 * goes to the background and returns, and returning also re-checks trial state.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
/* COCOS2D*/
using cocos2d;
using HelloCocos2d;


namespace HelloCocos2d
{
    public class AppDelegate : CCApplication
    {
        public HelloCocos2dScene candy;
        public PlayerIndex currplayer;
        public AppDelegate(Game game, GraphicsDeviceManager graphics)
            : base(game, graphics)
        {
           
            // Registering here lets cocos2d code reach this instance through the static
            // shared-application field.
            CCApplication.sm_pSharedApplication = this;
       
        }
        public override bool initInstance()
        {
            return base.initInstance();
        }

        public void keypressed(int x,int y){
            candy.keypressed(x, y);
        } 
        public override bool applicationDidFinishLaunching()
        {
            CCDirector pDirector = CCDirector.sharedDirector();
            pDirector.setOpenGLView();
            pDirector.DisplayFPS = false;
            double fps = 60.0;
            // animationInterval is the time per frame, so 1.0 / 60.0 gives about 0.0167 seconds.
            pDirector.animationInterval = (1.0f / fps);
            CCScene pScene = HelloCocos2dScene.scene();
            // The layer is the scene's first child, cast to the scene class; keypressed, keyput,
            // backbutton and checkTrial all call through candy, so they rely on launch having set
            // it.
            candy=(HelloCocos2dScene)pScene.children.ElementAt(0);
            pDirector.runWithScene(pScene);

            return true;
        }
        public override void applicationDidEnterBackground()
        {
            CCDirector.sharedDirector().pause();
        }
        public void checkTrial() {
            // When the scene reports false, simulated trial mode is switched off both in the
            // platform Guide and in the scene's own flag.
            if (!(candy.checkTrial()))
            {
                Guide.SimulateTrialMode = false;
                candy.trialmode = false;
            } 
            
        }
        public override void applicationWillEnterForeground()
        {
            // Skips resume and the trial check if the app returns to the foreground before launch
            // has set candy.
            if (this.candy != null)
            {
                CCDirector.sharedDirector().resume();
                checkTrial();

            }
            
        }
        public void keyput()
        {
            candy.keyput();
        }
        internal void backbutton()
        {
            candy.backbutton();
        }
    }
}
