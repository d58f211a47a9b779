// Stand-in for the cocos2d engine for XNA: the node tree, scenes, layers, sprites, labels and
// particles. Nodes keep their state; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace cocos2d
{
    public interface ICCRGBAProtocol
    {
        byte Opacity { get; set; }
    }

    public class CCNode : CCObject
    {
        CCPoint m_position = new CCPoint();
        internal bool m_bIsRunning;
        internal CCNode parent;

        public CCSize contentSize = new CCSize();
        public float scale = 1;
        public float rotation;
        public bool visible = true;
        public int tag = -1;
        public int zOrder { get; private set; }
        public List<CCNode> children { get; } = new List<CCNode>();

        /// <summary>Stores a copy, so two nodes never share one point.</summary>
        public CCPoint position
        {
            get { return m_position; }
            set { m_position = new CCPoint(value.x, value.y); }
        }

        /// <summary>Sprites, labels and menu items are centred on their position; other nodes start there.</summary>
        internal virtual bool centred => false;

        public static CCNode node()
        {
            return new CCNode();
        }

        public virtual bool init()
        {
            return true;
        }

        public void addChild(CCNode child)
        {
            addChild(child, child.zOrder);
        }

        /// <summary>
        /// No check is made here for a null child or one that already has a parent, unlike cocos2d,
        /// which asserts on both.
        /// </summary>
        public void addChild(CCNode child, int z)
        {
            child.parent = this;
            insert(child, z);
            if (m_bIsRunning)
            {
                child.onEnter();
            }
        }

        public void addChild(CCNode child, int z, int tag)
        {
            child.tag = tag;
            addChild(child, z);
        }

        void insert(CCNode child, int z)
        {
            child.zOrder = z;
            int index = children.FindLastIndex(c => c.zOrder <= z);
            children.Insert(index + 1, child);
        }

        public void reorderChild(CCNode child, int z)
        {
            if (children.Remove(child))
            {
                insert(child, z);
            }
        }

        public void removeChild(CCNode child, bool cleanup)
        {
            if (child == null || !children.Contains(child))
            {
                return;
            }
            if (child.m_bIsRunning)
            {
                child.onExit();
            }
            if (cleanup)
            {
                child.cleanup();
            }
            child.parent = null;
            children.Remove(child);
        }

        public void removeChildByTag(int tag, bool cleanup)
        {
            removeChild(getChildByTag(tag), cleanup);
        }

        public void removeAllChildrenWithCleanup(bool cleanup)
        {
            foreach (CCNode child in children.ToList())
            {
                removeChild(child, cleanup);
            }
        }

        public void removeFromParentAndCleanup(bool cleanup)
        {
            parent?.removeChild(this, cleanup);
        }

        public CCNode getChildByTag(int tag)
        {
            return children.FirstOrDefault(c => c.tag == tag);
        }

        public virtual void onEnter()
        {
            foreach (CCNode child in children.ToList())
            {
                child.onEnter();
            }
            m_bIsRunning = true;
        }

        public virtual void onExit()
        {
            // cocos2d pauses the node's actions and schedules here and resumes them in onEnter;
            // this stub only clears the running flag and recurses.
            m_bIsRunning = false;
            foreach (CCNode child in children.ToList())
            {
                child.onExit();
            }
        }

        /// <summary>Stops the node's actions and schedules, and those of its children.</summary>
        public virtual void cleanup()
        {
            stopAllActions();
            CCDirector.sharedDirector().scheduler.removeAll(this);
            foreach (CCNode child in children.ToList())
            {
                child.cleanup();
            }
        }

        public CCAction runAction(CCAction action)
        {
            CCDirector.sharedDirector().actionManager.add(action, this);
            return action;
        }

        public void stopAllActions()
        {
            CCDirector.sharedDirector().actionManager.removeAll(this);
        }

        public int numberOfRunningActions()
        {
            return CCDirector.sharedDirector().actionManager.count(this);
        }

        public void schedule(SEL_SCHEDULE selector, float interval)
        {
            CCDirector.sharedDirector().scheduler.add(this, selector, interval);
        }

        public void unschedule(SEL_SCHEDULE selector)
        {
            CCDirector.sharedDirector().scheduler.remove(this, selector);
        }

        /// <summary>The node's rectangle in its parent's space.</summary>
        public CCRect boundingBox()
        {
            // Rotation and any other anchor point are ignored here: the box is either centred on
            // the position or starts at it. cocos2d transforms the content rectangle through the
            // node's full transform.
            float w = contentSize.width * scale, h = contentSize.height * scale;
            float f = centred ? 0.5f : 0;
            return new CCRect(position.x - w * f, position.y - h * f, w, h);
        }

        /// <summary>The node's lower-left corner in window (GL) coordinates.</summary>
        internal CCPoint worldOrigin()
        {
            CCPoint p = parent == null ? new CCPoint() : parent.worldOrigin();
            CCRect box = boundingBox();
            return new CCPoint(p.x + box.origin.x, p.y + box.origin.y);
        }

        internal bool visibleInTree()
        {
            for (CCNode n = this; n != null; n = n.parent)
            {
                if (!n.visible)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class CCScene : CCNode
    {
        public CCScene()
        {
            contentSize = CCDirector.sharedDirector().getWinSize();
        }

        public new static CCScene node()
        {
            return new CCScene();
        }
    }

    public class CCLayer : CCNode, ICCTargetedTouchDelegate, ICCStandardTouchDelegate
    {
        public bool m_bIsTouchEnabled;

        public override bool init()
        {
            contentSize = CCDirector.sharedDirector().getWinSize();
            return true;
        }

        public virtual void registerWithTouchDispatcher()
        {
            CCTouchDispatcher.sharedDispatcher().addStandardDelegate(this, 0);
        }

        public override void onEnter()
        {
            if (m_bIsTouchEnabled)
            {
                registerWithTouchDispatcher();
            }
            base.onEnter();
        }

        public override void onExit()
        {
            if (m_bIsTouchEnabled)
            {
                CCTouchDispatcher.sharedDispatcher().removeDelegate(this);
            }
            base.onExit();
        }

        public virtual bool ccTouchBegan(CCTouch touch, CCEvent eventt) { return false; }
        public virtual void ccTouchMoved(CCTouch touch, CCEvent eventt) { }
        public virtual void ccTouchEnded(CCTouch touch, CCEvent eventt) { }
        public virtual void ccTouchesBegan(List<CCTouch> touches, CCEvent eventt) { }
        public virtual void ccTouchesMoved(List<CCTouch> touches, CCEvent eventt) { }
        public virtual void ccTouchesEnded(List<CCTouch> touches, CCEvent eventt) { }
    }

    public class CCLayerColor : CCLayer
    {
        public ccColor4B Color;

        public static CCLayerColor layerWithColor(ccColor4B color)
        {
            CCLayerColor layer = new CCLayerColor();
            layer.init();
            layer.Color = color;
            return layer;
        }
    }

    public class CCTexture2D
    {
        /// <summary>Every texture is a blank placeholder of this size; the art is not in the repository.</summary>
        internal static readonly CCSize PlaceholderSize = new CCSize(100, 100);

        public CCTexture2D(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class CCTextureCache
    {
        static readonly CCTextureCache shared = new CCTextureCache();
        readonly Dictionary<string, CCTexture2D> textures = new Dictionary<string, CCTexture2D>();

        public static CCTextureCache sharedTextureCache()
        {
            return shared;
        }

        public CCTexture2D addImage(string name)
        {
            if (!textures.TryGetValue(name, out CCTexture2D texture))
            {
                texture = new CCTexture2D(name);
                textures[name] = texture;
            }
            return texture;
        }

        public void removeTextureForKey(string name)
        {
            textures.Remove(name);
        }
    }

    public static class CCFileUtils
    {
        public static string fullPathFromRelativePath(string relativePath)
        {
            return relativePath;
        }
    }

    public class CCSprite : CCNode, ICCRGBAProtocol
    {
        CCTexture2D texture;

        public byte Opacity { get; set; } = 255;
        public ccColor3B Color = new ccColor3B(255, 255, 255);

        internal override bool centred => true;

        public CCTexture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                contentSize = new CCSize(CCTexture2D.PlaceholderSize.width, CCTexture2D.PlaceholderSize.height);
            }
        }

        public static CCSprite spriteWithFile(string fileName)
        {
            return new CCSprite { Texture = CCTextureCache.sharedTextureCache().addImage(fileName) };
        }
    }

    /// <summary>A label whose size follows its text: one blank placeholder glyph a character.</summary>
    public class CCLabelTTF : CCSprite
    {
        string text;
        float glyphWidth, glyphHeight;

        internal static T make<T>(string text, float glyphWidth, float glyphHeight) where T : CCLabelTTF, new()
        {
            T label = new T { glyphWidth = glyphWidth, glyphHeight = glyphHeight };
            label.setString(text);
            return label;
        }

        public static CCLabelTTF labelWithString(string label, string fontName, float fontSize)
        {
            // fontName is ignored, and each character is half the font size wide, e.g. "Hi" at 32
            // gives a 32 by 32 label. cocos2d measures the text as rendered in that font.
            return make<CCLabelTTF>(label, fontSize / 2, fontSize);
        }

        public void setString(string label)
        {
            text = label;
            contentSize = new CCSize(label.Length * glyphWidth, glyphHeight);
        }

        public string getString()
        {
            return text;
        }
    }

    public class CCLabelBMFont : CCLabelTTF
    {
        public static CCLabelBMFont labelWithString(string label, string fntFile)
        {
            // fntFile is not read and every glyph is 24 by 32, whereas cocos2d takes glyph sizes
            // from the font file.
            return make<CCLabelBMFont>(label, 24, 32);
        }
    }

    public class CCParticleSystem : CCNode
    {
        float elapsed;

        public bool IsBlendAdditive;
        public float Duration = -1;
        public ccBlendFunc BlendFunc;
        public ccColor4F StartColor;
        public ccColor4F EndColor;
        public float Life;
        public bool IsAutoRemoveOnFinish;

        public bool initWithFile(string plistFile)
        {
            // Reads nothing and always succeeds, whereas cocos2d loads the emitter's settings from
            // the plist.
            return true;
        }

        public override void onEnter()
        {
            base.onEnter();
            schedule(tick, 0);
        }

        void tick(float dt)
        {
            elapsed += dt;
            // Removal comes as soon as Duration has elapsed. cocos2d waits until the emitter has
            // stopped and its last particles have died.
            if (IsAutoRemoveOnFinish && Duration >= 0 && elapsed >= Duration)
            {
                removeFromParentAndCleanup(true);
            }
        }
    }

    public class CCParticleSystemQuad : CCParticleSystem { }
}
