// Stand-in for the cocos2d engine for XNA: menus and their items. A menu takes touches before
// layers and calls an item's handler when a touch that began on it ends on it.
using System.Collections.Generic;
using System.Linq;

namespace cocos2d
{
    public class CCMenuItem : CCNode
    {
        CCObject target;
        SEL_MenuHandler handler;

        public bool Enabled { get; set; } = true;
        public bool Selected { get; private set; }

        internal override bool centred => true;

        internal void initWithTarget(CCObject target, SEL_MenuHandler handler)
        {
            this.target = target;
            this.handler = handler;
        }

        public virtual void selected()
        {
            Selected = true;
        }

        public virtual void unselected()
        {
            Selected = false;
        }

        internal void activate()
        {
            if (Enabled)
            {
                handler?.Invoke(this);
            }
        }
    }

    public class CCMenuItemImage : CCMenuItem
    {
        CCSprite normalImage, selectedImage;

        public static CCMenuItemImage itemFromNormalImage(string normalImage, string selectedImage, CCObject target, SEL_MenuHandler selector)
        {
            CCMenuItemImage item = new CCMenuItemImage();
            item.initWithTarget(target, selector);
            item.normalImage = CCSprite.spriteWithFile(normalImage);
            item.selectedImage = CCSprite.spriteWithFile(selectedImage);
            item.contentSize = item.normalImage.contentSize;
            foreach (CCSprite image in new[] { item.normalImage, item.selectedImage })
            {
                image.position = new CCPoint(image.contentSize.width / 2, image.contentSize.height / 2);
                item.addChild(image);
            }
            item.selectedImage.visible = false;
            return item;
        }

        public override void selected()
        {
            base.selected();
            normalImage.visible = false;
            selectedImage.visible = true;
        }

        public override void unselected()
        {
            base.unselected();
            normalImage.visible = true;
            selectedImage.visible = false;
        }
    }

    public class CCMenuItemFont : CCMenuItem
    {
        public static CCMenuItemFont itemFromString(string value, CCObject target, SEL_MenuHandler selector)
        {
            CCMenuItemFont item = new CCMenuItemFont();
            item.initWithTarget(target, selector);
            CCLabelTTF label = CCLabelTTF.labelWithString(value, "Marker Felt", 32);
            item.contentSize = label.contentSize;
            label.position = new CCPoint(label.contentSize.width / 2, label.contentSize.height / 2);
            item.addChild(label);
            return item;
        }
    }

    public class CCMenu : CCLayer
    {
        CCMenuItem selectedItem;

        public static CCMenu menuWithItems(params CCMenuItem[] items)
        {
            CCMenu menu = new CCMenu();
            menu.init();
            menu.m_bIsTouchEnabled = true;
            CCSize win = CCDirector.sharedDirector().getWinSize();
            menu.position = new CCPoint(win.width / 2, win.height / 2);
            foreach (CCMenuItem item in items)
            {
                menu.addChild(item);
            }
            return menu;
        }

        public void alignItemsVerticallyWithPadding(float padding)
        {
            List<CCMenuItem> items = children.OfType<CCMenuItem>().ToList();
            float height = items.Sum(i => i.contentSize.height * i.scale) + padding * (items.Count - 1);
            float y = height / 2;
            foreach (CCMenuItem item in items)
            {
                float h = item.contentSize.height * item.scale;
                item.position = new CCPoint(0, y - h / 2);
                y -= h + padding;
            }
        }

        public override void registerWithTouchDispatcher()
        {
            CCTouchDispatcher.sharedDispatcher().addTargetedDelegate(this, CCTouchDispatcher.MenuPriority, true);
        }

        CCMenuItem itemForTouch(CCTouch touch)
        {
            // Only offsets are subtracted here, so scale and rotation of the menu and its
            // ancestors are ignored. cocos2d instead maps the touch into each item's own space
            // through the full node transform.
            CCPoint gl = CCDirector.sharedDirector().convertToGL(touch.locationInView(touch.view()));
            CCPoint origin = worldOrigin();
            CCPoint local = new CCPoint(gl.x - origin.x, gl.y - origin.y);
            return children.OfType<CCMenuItem>().FirstOrDefault(
                i => i.visible && i.Enabled && CCRect.CCRectContainsPoint(i.boundingBox(), local));
        }

        public override bool ccTouchBegan(CCTouch touch, CCEvent eventt)
        {
            if (!visibleInTree())
            {
                return false;
            }
            selectedItem = itemForTouch(touch);
            selectedItem?.selected();
            return selectedItem != null;
        }

        public override void ccTouchMoved(CCTouch touch, CCEvent eventt)
        {
            CCMenuItem item = itemForTouch(touch);
            if (item != selectedItem)
            {
                selectedItem?.unselected();
                selectedItem = item;
                selectedItem?.selected();
            }
        }

        public override void ccTouchEnded(CCTouch touch, CCEvent eventt)
        {
            CCMenuItem item = selectedItem;
            selectedItem = null;
            if (item != null)
            {
                item.unselected();
                item.activate();
            }
        }
    }
}
