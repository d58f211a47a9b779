using System.Collections.Generic;
using cocos2d;

namespace SmashPC.Classes
{
    /// <summary>
    /// Scene for the start menu. It also holds the textures that MenuLayer loads for the game it
    /// starts, which GameLayer reads by index.
    /// </summary>
    class MenuScene : CCScene
    {
        public static List<CCTexture2D> sptTextureArray;
        public static List<CCTexture2D> sptMonitorTextureArray;
        public static List<CCTexture2D> sptTVTextureArray;
        public static List<CCSprite> gameSpriteArray;

        public override void onEnter()
        {
            base.onEnter();
            this.addChild(MenuLayer.node());
        }
    }
}
