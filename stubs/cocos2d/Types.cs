// Stand-in for the cocos2d engine for XNA: points, sizes, rectangles, colours and the delegate
// types the games use. Nothing here draws.
using System;

namespace cocos2d
{
    public class CCObject
    {
        public virtual CCObject copy()
        {
            return (CCObject)MemberwiseClone();
        }
    }

    public delegate void SEL_CallFuncN(CCNode sender);
    public delegate void SEL_MenuHandler(CCObject sender);
    public delegate void SEL_SCHEDULE(float dt);

    /// <summary>A mutable point that compares by value.</summary>
    public class CCPoint
    {
        public float x;
        public float y;

        public CCPoint() { }

        public CCPoint(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static bool CCPointEqualToPoint(CCPoint a, CCPoint b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public override bool Equals(object obj)
        {
            return obj is CCPoint p && p.x == x && p.y == y;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }
    }

    public class CCSize
    {
        public float width;
        public float height;

        public CCSize() { }

        public CCSize(float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class CCRect
    {
        public CCPoint origin = new CCPoint();
        public CCSize size = new CCSize();

        public CCRect() { }

        public CCRect(float x, float y, float width, float height)
        {
            origin = new CCPoint(x, y);
            size = new CCSize(width, height);
        }

        public static bool CCRectContainsPoint(CCRect rect, CCPoint point)
        {
            return point.x >= rect.origin.x && point.x <= rect.origin.x + rect.size.width
                && point.y >= rect.origin.y && point.y <= rect.origin.y + rect.size.height;
        }

        public static bool CCRectIntersetsRect(CCRect a, CCRect b)
        {
            return !(a.origin.x + a.size.width < b.origin.x || b.origin.x + b.size.width < a.origin.x
                || a.origin.y + a.size.height < b.origin.y || b.origin.y + b.size.height < a.origin.y);
        }
    }

    public struct ccColor3B
    {
        public byte r, g, b;

        public ccColor3B(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct ccColor4B
    {
        public byte r, g, b, a;

        public ccColor4B(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct ccColor4F
    {
        public float r, g, b, a;

        public ccColor4F(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct ccBlendFunc
    {
        public int src;
        public int dst;
    }

    public class ccBezierConfig
    {
        public CCPoint endPosition;
        public CCPoint controlPoint_1;
        public CCPoint controlPoint_2;
    }

    public enum ccDeviceOrientation
    {
        /// <summary>
        /// Only landscape left is defined here, under two spellings; the cocos2d enum also has
        /// portrait, portrait upside down and landscape right.
        /// </summary>
        CCDeviceOrientationLandscapeLeft,
        ccDeviceOrientationLandscapeLeft = CCDeviceOrientationLandscapeLeft
    }

    public class CCEvent { }

    /// <summary>A finger (or the mouse) on the screen, in window coordinates with the origin top-left.</summary>
    public class CCTouch
    {
        CCPoint location;

        public CCTouch(float x, float y)
        {
            location = new CCPoint(x, y);
        }

        internal void SetLocation(float x, float y)
        {
            location = new CCPoint(x, y);
        }

        public object view()
        {
            return null;
        }

        public CCPoint locationInView(object view)
        {
            return new CCPoint(location.x, location.y);
        }
    }
}
