// Stand-in for the cocos2d engine for XNA: actions, advanced by the game's elapsed seconds.
// Running an instance again restarts it; copy() gives an independent action.
using System;
using System.Collections.Generic;
using System.Linq;

namespace cocos2d
{
    public abstract class CCAction : CCObject
    {
        protected CCNode target;

        public virtual void startWithTarget(CCNode node)
        {
            target = node;
        }

        public abstract void step(float dt);

        public abstract bool isDone();

        /// <summary>
        /// Stop leaves the target set in this stub, while cocos2d's stop clears the action's
        /// target.
        /// </summary>
        public virtual void stop() { }
    }

    public abstract class CCFiniteTimeAction : CCAction
    {
        internal float duration;

        /// <summary>Moves the action to progress t, from 0 at its start to 1 at its end.</summary>
        public abstract void update(float t);
    }

    public abstract class CCActionInstant : CCFiniteTimeAction
    {
        bool done;

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            done = false;
        }

        public override void step(float dt)
        {
            done = true;
            update(1);
        }

        public override bool isDone()
        {
            return done;
        }
    }

    public abstract class CCActionInterval : CCFiniteTimeAction
    {
        internal float elapsed;

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            elapsed = 0;
        }

        public override void step(float dt)
        {
            elapsed += dt;
            update(duration <= 0 ? 1 : Math.Min(1, elapsed / duration));
        }

        public override bool isDone()
        {
            return elapsed >= duration;
        }
    }

    public class CCCallFuncN : CCActionInstant
    {
        SEL_CallFuncN selector;

        /// <summary>
        /// The selector target argument is ignored in this stub: only the delegate is kept and
        /// called with the node, while cocos2d stores the target alongside the selector.
        /// </summary>
        public static CCCallFuncN actionWithTarget(CCObject selectorTarget, SEL_CallFuncN selector)
        {
            return new CCCallFuncN { selector = selector };
        }

        public override void update(float t)
        {
            selector(target);
        }
    }

    public class CCMoveTo : CCActionInterval
    {
        CCPoint start, end;
        protected CCPoint delta;

        public static CCMoveTo actionWithDuration(float duration, CCPoint position)
        {
            return new CCMoveTo { duration = duration, end = new CCPoint(position.x, position.y) };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.position;
            if (end != null)
            {
                delta = new CCPoint(end.x - start.x, end.y - start.y);
            }
        }

        public override void update(float t)
        {
            target.position = new CCPoint(start.x + delta.x * t, start.y + delta.y * t);
        }
    }

    public class CCMoveBy : CCMoveTo
    {
        public new static CCMoveBy actionWithDuration(float duration, CCPoint position)
        {
            return new CCMoveBy { duration = duration, delta = new CCPoint(position.x, position.y) };
        }
    }

    public class CCBezierTo : CCActionInterval
    {
        CCPoint start;
        ccBezierConfig config;

        public static CCBezierTo actionWithDuration(float duration, ccBezierConfig c)
        {
            return new CCBezierTo { duration = duration, config = c };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.position;
        }

        static float at(float a, float b, float c, float d, float t)
        {
            float u = 1 - t;
            return u * u * u * a + 3 * u * u * t * b + 3 * u * t * t * c + t * t * t * d;
        }

        public override void update(float t)
        {
            target.position = new CCPoint(
                at(start.x, config.controlPoint_1.x, config.controlPoint_2.x, config.endPosition.x, t),
                at(start.y, config.controlPoint_1.y, config.controlPoint_2.y, config.endPosition.y, t));
        }
    }

    public class CCScaleTo : CCActionInterval
    {
        float start, end;

        public static CCScaleTo actionWithDuration(float duration, float s)
        {
            return new CCScaleTo { duration = duration, end = s };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.scale;
        }

        public override void update(float t)
        {
            target.scale = start + (end - start) * t;
        }
    }

    public class CCRotateBy : CCActionInterval
    {
        float start, angle;

        public static CCRotateBy actionWithDuration(float duration, float deltaAngle)
        {
            return new CCRotateBy { duration = duration, angle = deltaAngle };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            start = node.rotation;
        }

        public override void update(float t)
        {
            target.rotation = start + angle * t;
        }
    }

    /// <summary>Fades sprites and labels from their opacity at the start to the given one.</summary>
    public class CCFadeTo : CCActionInterval
    {
        internal float from, to;
        internal bool fromCurrent = true;

        public static CCFadeTo actionWithDuration(float duration, byte opacity)
        {
            return new CCFadeTo { duration = duration, to = opacity };
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            if (fromCurrent)
            {
                from = (node as ICCRGBAProtocol)?.Opacity ?? 0;
            }
        }

        public override void update(float t)
        {
            if (target is ICCRGBAProtocol rgba)
            {
                rgba.Opacity = (byte)(from + (to - from) * t);
            }
        }
    }

    public class CCFadeIn : CCFadeTo
    {
        public static CCFadeIn actionWithDuration(float duration)
        {
            return new CCFadeIn { duration = duration, from = 0, to = 255, fromCurrent = false };
        }
    }

    public class CCFadeOut : CCFadeTo
    {
        public static CCFadeOut actionWithDuration(float duration)
        {
            return new CCFadeOut { duration = duration, from = 255, to = 0, fromCurrent = false };
        }
    }

    /// <summary>Runs its actions one after another; a call in the list runs when its turn comes.</summary>
    public class CCSequence : CCActionInterval
    {
        CCFiniteTimeAction[] list;
        int current;
        bool started;

        public static CCSequence actions(params CCFiniteTimeAction[] actionList)
        {
            return new CCSequence { list = actionList, duration = actionList.Sum(a => a.duration) };
        }

        public override CCObject copy()
        {
            CCSequence c = (CCSequence)base.copy();
            c.list = list.Select(a => (CCFiniteTimeAction)a.copy()).ToArray();
            return c;
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            current = 0;
            started = false;
        }

        public override void update(float t)
        {
            // At the end every action in the list completes, whatever the rounding of the sums.
            float time = t >= 1 ? float.PositiveInfinity : t * duration;
            float start = list.Take(current).Sum(a => a.duration);
            while (current < list.Length)
            {
                CCFiniteTimeAction action = list[current];
                if (!started)
                {
                    action.startWithTarget(target);
                    started = true;
                }
                float end = start + action.duration;
                if (time < end)
                {
                    action.update((time - start) / action.duration);
                    return;
                }
                action.update(1);
                action.stop();
                current++;
                started = false;
                start = end;
            }
        }
    }

    /// <summary>Runs its actions side by side.</summary>
    public class CCSpawn : CCActionInterval
    {
        CCFiniteTimeAction[] list;

        public static CCSpawn actions(params CCFiniteTimeAction[] actionList)
        {
            return new CCSpawn { list = actionList, duration = actionList.Max(a => a.duration) };
        }

        public override CCObject copy()
        {
            CCSpawn c = (CCSpawn)base.copy();
            c.list = list.Select(a => (CCFiniteTimeAction)a.copy()).ToArray();
            return c;
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            foreach (CCFiniteTimeAction action in list)
            {
                action.startWithTarget(node);
            }
        }

        public override void update(float t)
        {
            foreach (CCFiniteTimeAction action in list)
            {
                action.update(action.duration <= 0 ? 1 : Math.Min(1, t * duration / action.duration));
            }
        }
    }

    public class CCRepeatForever : CCActionInterval
    {
        CCActionInterval inner;

        public static CCRepeatForever actionWithAction(CCActionInterval action)
        {
            return new CCRepeatForever { inner = action };
        }

        public override CCObject copy()
        {
            CCRepeatForever c = (CCRepeatForever)base.copy();
            c.inner = (CCActionInterval)inner.copy();
            return c;
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            inner.startWithTarget(node);
        }

        public override void step(float dt)
        {
            inner.step(dt);
            while (inner.isDone() && inner.duration > 0)
            {
                float over = inner.elapsed - inner.duration;
                inner.startWithTarget(target);
                inner.step(over);
            }
        }

        public override void update(float t) { }

        public override bool isDone()
        {
            return false;
        }
    }

    /// <summary>Runs the inner action with the same end and an eased timing.</summary>
    public class CCActionEase : CCActionInterval
    {
        CCActionInterval inner;
        Func<float, float> easing;

        internal static CCActionInterval make(CCActionInterval action, Func<float, float> easing)
        {
            return new CCActionEase { inner = action, easing = easing, duration = action.duration };
        }

        public override CCObject copy()
        {
            CCActionEase c = (CCActionEase)base.copy();
            c.inner = (CCActionInterval)inner.copy();
            return c;
        }

        public override void startWithTarget(CCNode node)
        {
            base.startWithTarget(node);
            inner.startWithTarget(node);
        }

        public override void update(float t)
        {
            inner.update(t >= 1 ? 1 : easing(t));
        }
    }

    public static class CCEaseBackOut
    {
        public static CCActionInterval actionWithAction(CCActionInterval action)
        {
            return CCActionEase.make(action, t => { t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1; });
        }
    }

    public static class CCEaseBackIn
    {
        public static CCActionInterval actionWithAction(CCActionInterval action)
        {
            return CCActionEase.make(action, t => t * t * (2.70158f * t - 1.70158f));
        }
    }

    public static class CCEaseExponentialOut
    {
        public static CCActionInterval actionWithAction(CCActionInterval action)
        {
            return CCActionEase.make(action, t => 1 - (float)Math.Pow(2, -10 * t));
        }
    }

    public class CCAnimation
    {
        internal float delay;
        internal readonly List<CCTexture2D> frames = new List<CCTexture2D>();

        public static CCAnimation animation()
        {
            return new CCAnimation();
        }

        public void setDelay(float delay)
        {
            this.delay = delay;
        }

        public void addFrameWithFileName(string fileName)
        {
            frames.Add(CCTextureCache.sharedTextureCache().addImage(fileName));
        }
    }

    /// <summary>Swaps the sprite's texture to each frame of the animation in turn.</summary>
    public class CCAnimate : CCActionInterval
    {
        CCAnimation animation;

        /// <summary>
        /// This stub sets the sprite's whole texture for each frame and never puts the first
        /// texture back when the animation ends, unlike cocos2d's actionWithAnimation, which
        /// restores the original frame when it stops.
        /// </summary>
        public static CCAnimate actionWithAnimation(CCAnimation animation)
        {
            return new CCAnimate { animation = animation, duration = animation.delay * animation.frames.Count };
        }

        public override void update(float t)
        {
            int count = animation.frames.Count;
            if (count > 0 && target is CCSprite sprite)
            {
                sprite.Texture = animation.frames[Math.Min(count - 1, (int)(t * count))];
            }
        }
    }

    /// <summary>Keeps the running actions, one instance on one node at a time.</summary>
    internal class CCActionManager : CCNodeEntries<CCActionManager.Entry>
    {
        internal class Entry : NodeEntry
        {
            public CCAction action;
        }

        public void add(CCAction action, CCNode target)
        {
            remove(e => e.action == action);
            action.startWithTarget(target);
            entries.Add(new Entry { target = target, action = action });
        }

        public int count(CCNode target)
        {
            return entries.Count(e => e.target == target);
        }

        public void update(float dt)
        {
            foreach (Entry e in live())
            {
                e.action.step(dt);
                if (!e.removed && e.action.isDone())
                {
                    remove(x => x == e);
                    e.action.stop();
                }
            }
        }
    }
}
