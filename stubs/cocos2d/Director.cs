// Stand-in for the cocos2d engine for XNA: the director with its scene stack, the scheduler, the
// touch dispatcher and CCApplication, the game component that starts the app delegate and ticks
// the director with the game's time.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace cocos2d
{
    public class CCDirector
    {
        static readonly CCDirector shared = new CCDirector();
        readonly List<CCScene> scenes = new List<CCScene>();
        GraphicsDevice device;
        internal readonly CCActionManager actionManager = new CCActionManager();
        internal readonly CCScheduler scheduler = new CCScheduler();
        internal bool isPaused;

        public ccDeviceOrientation deviceOrientation;
        /// <summary>
        /// Stored only: this stub draws no frame-rate counter, while cocos2d shows one when this is
        /// true.
        /// </summary>
        public bool DisplayFPS;
        /// <summary>
        /// Never read by this stub: the director ticks with XNA's elapsed game time at whatever
        /// rate the Game runs, not at a pace cocos2d would set from the animation interval.
        /// </summary>
        public double animationInterval;

        public static CCDirector sharedDirector()
        {
            return shared;
        }

        internal CCScene runningScene => scenes.LastOrDefault();

        /// <summary>The window is the game's back buffer, read as it is now; 800x480 before there is one.</summary>
        public void setOpenGLView()
        {
            device = CCApplication.sharedApplication().Game.GraphicsDevice;
        }

        CCSize winSize => device == null ? new CCSize(800, 480)
            : new CCSize(device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);

        public CCSize getWinSize()
        {
            return winSize;
        }

        /// <summary>Flips y against the window height: view coordinates start top-left, GL ones bottom-left.</summary>
        public CCPoint convertToGL(CCPoint point)
        {
            return new CCPoint(point.x, winSize.height - point.y);
        }

        public void runWithScene(CCScene scene)
        {
            pushScene(scene);
        }

        /// <summary>The old scene leaves but stays underneath.</summary>
        public void pushScene(CCScene scene)
        {
            // The push takes effect at once, inside the caller, in this stub; cocos2d only records
            // the pushed scene and switches to it on its next frame.
            runningScene?.onExit();
            scenes.Add(scene);
            scene.onEnter();
        }

        public void replaceScene(CCScene scene)
        {
            // The old scene exits and is cleaned up at once, inside the caller, in this stub;
            // cocos2d only records the next scene and swaps on its next frame.
            CCScene old = runningScene;
            if (old != null)
            {
                old.onExit();
                old.cleanup();
                scenes.Remove(old);
            }
            scenes.Add(scene);
            scene.onEnter();
        }

        public void pause()
        {
            isPaused = true;
        }

        public void resume()
        {
            isPaused = false;
        }

        /// <summary>Ends every scene and forgets all actions, schedules and touch delegates.</summary>
        public void end()
        {
            // Everything is torn down at once here; cocos2d only marks the director for purging,
            // does the work on its next loop and also purges its cached data such as textures,
            // which this stub leaves alone.
            CCScene running = runningScene;
            running?.onExit();
            foreach (CCScene scene in scenes)
            {
                scene.cleanup();
            }
            scenes.Clear();
            actionManager.clear();
            scheduler.clear();
            CCTouchDispatcher.sharedDispatcher().removeAllDelegates();
            isPaused = false;
        }

        internal void mainLoop(float dt)
        {
            if (isPaused)
            {
                return;
            }
            actionManager.update(dt);
            scheduler.update(dt);
        }
    }

    internal class NodeEntry
    {
        public CCNode target;
        public bool removed;
    }

    /// <summary>Entries for nodes, walked each tick while the callbacks they make may remove any of them.</summary>
    internal class CCNodeEntries<T> where T : NodeEntry
    {
        protected readonly List<T> entries = new List<T>();

        protected void remove(System.Predicate<T> match)
        {
            foreach (T e in entries.FindAll(match))
            {
                e.removed = true;
            }
            entries.RemoveAll(match);
        }

        public void removeAll(CCNode target)
        {
            remove(e => e.target == target);
        }

        public void clear()
        {
            remove(e => true);
        }

        /// <summary>The entries of running nodes, each checked again when its turn comes.</summary>
        protected IEnumerable<T> live()
        {
            return entries.ToArray().Where(e => !e.removed && e.target.m_bIsRunning);
        }
    }

    /// <summary>Calls each scheduled method with the elapsed time once its interval has passed.</summary>
    internal class CCScheduler : CCNodeEntries<CCScheduler.Entry>
    {
        internal class Entry : NodeEntry
        {
            public SEL_SCHEDULE selector;
            public float interval, elapsed;
        }

        public void add(CCNode target, SEL_SCHEDULE selector, float interval)
        {
            Entry existing = entries.Find(e => e.target == target && e.selector == selector);
            if (existing != null)
            {
                existing.interval = interval;
                return;
            }
            entries.Add(new Entry { target = target, selector = selector, interval = interval });
        }

        public void remove(CCNode target, SEL_SCHEDULE selector)
        {
            remove(e => e.target == target && e.selector == selector);
        }

        public void update(float dt)
        {
            foreach (Entry e in live())
            {
                e.elapsed += dt;
                if (e.elapsed >= e.interval)
                {
                    float elapsed = e.elapsed;
                    e.elapsed = 0;
                    e.selector(elapsed);
                }
            }
        }
    }

    public interface ICCTargetedTouchDelegate
    {
        bool ccTouchBegan(CCTouch touch, CCEvent eventt);
        void ccTouchMoved(CCTouch touch, CCEvent eventt);
        void ccTouchEnded(CCTouch touch, CCEvent eventt);
    }

    public interface ICCStandardTouchDelegate
    {
        void ccTouchesBegan(List<CCTouch> touches, CCEvent eventt);
        void ccTouchesMoved(List<CCTouch> touches, CCEvent eventt);
        void ccTouchesEnded(List<CCTouch> touches, CCEvent eventt);
    }

    /// <summary>
    /// Hands touches to targeted delegates first, by priority (a claimer gets the rest of its
    /// touch; a swallowing one keeps it from the others), then to the standard ones.
    /// </summary>
    public class CCTouchDispatcher
    {
        internal const int MenuPriority = -128;
        static readonly CCTouchDispatcher shared = new CCTouchDispatcher();

        class Handler
        {
            public object del;
            public int priority;
            public bool swallows;
            public readonly HashSet<CCTouch> claimed = new HashSet<CCTouch>();
        }

        readonly List<Handler> targeted = new List<Handler>();
        readonly List<Handler> standard = new List<Handler>();

        public static CCTouchDispatcher sharedDispatcher()
        {
            return shared;
        }

        static void add(List<Handler> list, Handler h)
        {
            if (list.Any(x => x.del == h.del))
            {
                return;
            }
            int index = list.FindLastIndex(x => x.priority <= h.priority);
            list.Insert(index + 1, h);
        }

        public void addTargetedDelegate(ICCTargetedTouchDelegate pDelegate, int nPriority, bool bSwallowsTouches)
        {
            add(targeted, new Handler { del = pDelegate, priority = nPriority, swallows = bSwallowsTouches });
        }

        public void addStandardDelegate(ICCStandardTouchDelegate pDelegate, int nPriority)
        {
            add(standard, new Handler { del = pDelegate, priority = nPriority });
        }

        public void removeDelegate(object pDelegate)
        {
            targeted.RemoveAll(h => h.del == pDelegate);
            standard.RemoveAll(h => h.del == pDelegate);
        }

        internal void removeAllDelegates()
        {
            targeted.Clear();
            standard.Clear();
        }

        internal enum Phase { Began, Moved, Ended }

        internal void touches(List<CCTouch> touches, Phase phase)
        {
            CCEvent e = new CCEvent();
            List<CCTouch> rest = new List<CCTouch>(touches);
            foreach (CCTouch touch in touches)
            {
                foreach (Handler h in targeted.ToArray())
                {
                    if (!targeted.Contains(h))
                    {
                        continue;
                    }
                    ICCTargetedTouchDelegate d = (ICCTargetedTouchDelegate)h.del;
                    bool claimed = false;
                    if (phase == Phase.Began)
                    {
                        claimed = d.ccTouchBegan(touch, e);
                        if (claimed)
                        {
                            h.claimed.Add(touch);
                        }
                    }
                    else if (h.claimed.Contains(touch))
                    {
                        claimed = true;
                        if (phase == Phase.Moved)
                        {
                            d.ccTouchMoved(touch, e);
                        }
                        else
                        {
                            h.claimed.Remove(touch);
                            d.ccTouchEnded(touch, e);
                        }
                    }
                    if (claimed && h.swallows)
                    {
                        rest.Remove(touch);
                        break;
                    }
                }
            }
            if (rest.Count == 0)
            {
                return;
            }
            foreach (Handler h in standard.ToArray())
            {
                if (!standard.Contains(h))
                {
                    continue;
                }
                ICCStandardTouchDelegate d = (ICCStandardTouchDelegate)h.del;
                if (phase == Phase.Began)
                {
                    d.ccTouchesBegan(rest, e);
                }
                else if (phase == Phase.Moved)
                {
                    d.ccTouchesMoved(rest, e);
                }
                else
                {
                    d.ccTouchesEnded(rest, e);
                }
            }
        }
    }

    /// <summary>
    /// The game component that runs the app: Initialize starts the app delegate, Update turns the
    /// touch panel and the mouse's left button into touches, then ticks the director.
    /// </summary>
    public class CCApplication : DrawableGameComponent
    {
        public static CCApplication sm_pSharedApplication;
        readonly Dictionary<int, CCTouch> touchesById = new Dictionary<int, CCTouch>();
        bool mouseDown;
        const int MouseId = -1;

        public CCApplication(Game game, GraphicsDeviceManager graphics) : base(game)
        {
            game.Deactivated += (sender, args) => applicationDidEnterBackground();
            game.Activated += (sender, args) => applicationWillEnterForeground();
        }

        public static CCApplication sharedApplication()
        {
            return sm_pSharedApplication;
        }

        public virtual bool initInstance()
        {
            return true;
        }

        public virtual bool applicationDidFinishLaunching()
        {
            return true;
        }

        public virtual void applicationDidEnterBackground() { }

        public virtual void applicationWillEnterForeground() { }

        public override void Initialize()
        {
            base.Initialize();
            initInstance();
            applicationDidFinishLaunching();
        }

        public override void Update(GameTime gameTime)
        {
            List<CCTouch> began = new List<CCTouch>(), moved = new List<CCTouch>(), ended = new List<CCTouch>();
            foreach (TouchLocation t in TouchPanel.GetState())
            {
                track(t.Id, t.State == TouchLocationState.Pressed, t.State == TouchLocationState.Moved,
                    t.State == TouchLocationState.Released, t.Position.X, t.Position.Y, began, moved, ended);
            }
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            track(MouseId, down && !mouseDown, down && mouseDown, !down && mouseDown, mouse.X, mouse.Y, began, moved, ended);
            mouseDown = down;

            CCTouchDispatcher dispatcher = CCTouchDispatcher.sharedDispatcher();
            if (began.Count > 0) dispatcher.touches(began, CCTouchDispatcher.Phase.Began);
            if (moved.Count > 0) dispatcher.touches(moved, CCTouchDispatcher.Phase.Moved);
            if (ended.Count > 0) dispatcher.touches(ended, CCTouchDispatcher.Phase.Ended);

            CCDirector.sharedDirector().mainLoop((float)gameTime.ElapsedGameTime.TotalSeconds);
            base.Update(gameTime);
        }

        void track(int id, bool pressed, bool held, bool released, float x, float y,
            List<CCTouch> began, List<CCTouch> moved, List<CCTouch> ended)
        {
            if (pressed)
            {
                touchesById[id] = new CCTouch(x, y);
                began.Add(touchesById[id]);
            }
            else if ((held || released) && touchesById.TryGetValue(id, out CCTouch touch))
            {
                touch.SetLocation(x, y);
                (held ? moved : ended).Add(touch);
                if (released)
                {
                    touchesById.Remove(id);
                }
            }
        }

        /// <summary>Nothing is drawn: the window stays black.</summary>
        public override void Draw(GameTime gameTime)
        {
            // cocos2d's director draws the running scene each frame; this stub only clears the
            // back buffer.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
