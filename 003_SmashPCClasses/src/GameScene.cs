using cocos2d;

namespace SmashPC.Classes
{
    /// <summary>
    /// Scene for the computer game.
    /// </summary>
    class GameScene : CCScene
    {
        public override void onEnter()
        {
            base.onEnter();
            this.addChild(GameLayer.node());
        }
    }
}
