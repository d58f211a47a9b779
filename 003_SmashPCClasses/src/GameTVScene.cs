/*
 * Scene that, on each entry, adds a freshly built GameTVLayer as its child.
 */
using cocos2d;

namespace SmashPC.Classes
{
    class GameTVScene : CCScene
    {
        public override void onEnter()
        {
            base.onEnter();
            this.addChild(GameTVLayer.node());
        }
    }
}
