/*
 * Holds the scene layer's state. It keeps a 6 by 6 board both as sprites and nodes and as integer
 * codes, along with a storage slot, menu and cursor points, layout offsets and several 12-entry
 * integer tables. It also holds flags that Game1 reads to route input. appData is a flat record of
 * game values with a parameterless constructor so that XML serialization can create it. The nested
 * event argument types carry either an exception or a typed value along with an event.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using cocos2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using HelloCocos2d;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : CCLayer
    {
        
        private CCPoint menuPoint = new CCPoint(0, 0);
        private CCPoint currentPoint = new CCPoint(0, 0);
        /// <summary>
        /// Starts true; Game1 limits input to Start presses while it is set, and clears it once a
        /// player is chosen.
        /// </summary>
        public bool splash = true;
        private bool showtut = true;
        /// <summary>
        /// Game1 reads this to decide whether back exits the game (front menu) or goes to the
        /// scene's backbutton.
        /// </summary>
        public bool menufront = true;
        /// <summary>
        /// tiles, objects and objectsN describe the same 6 by 6 board as cell sprites, placed nodes
        /// and integer codes, with indexes 0 to 5 on each axis.
        /// </summary>
        private CCSprite[,] tiles = new CCSprite[6, 6];
        private CCLabelBMFont[] labelsH = new CCLabelBMFont[20];
        private CCLabelBMFont[] labelsHO = new CCLabelBMFont[10];
        private CCNode[,] objects = new CCNode[6, 6];
        private int[,] objectsN = new int[6, 6];
        /// <summary>
        /// Starts at -1; appData carries this value along with the board codes.
        /// </summary>
        private int onStorage = -1;
        private CCPoint movemenu = new CCPoint(0, 0);
        private CCPoint movemenu2 = new CCPoint(0, 0);
        private List<CCPoint> toMerge = new List<CCPoint>();
        private List<CCPoint> reindeersMoved = new List<CCPoint>();
        private CCPoint storage = new CCPoint(20f, 426);
        private CCPoint storageoffset = new CCPoint(100, 100);
        private int objectXOffset = -14;
        private int objectYOffset = 3;
        private float hypnoFlight = 2f;
        private int[] shopbut1 = new int[12];
        private int[] shopbut2 = new int[12];
        private int[] shopbut3 = new int[12];
        private int[] highleft = new int[12];
        private int[] highright = new int[12];
        private int[] closeshop = new int[12];
        private int[] closehigh = new int[12];
        private int[] highlist = new int[12];
        private int[] mbuttons = new int[12];
        private int[] highlistY = new int[12];
        private int[] windowspos = new int[12];
        private int[] font = new int[12];
        private int[] goPointLabel = new int[12];
        private CCPoint trans = new CCPoint(0, 0);
        /// <summary>
        /// One Random per layer; creating many instances in quick succession can give them the same
        /// time-based seed.
        /// </summary>
        private Random random = new Random();

        private CCMenuItemImage[,] buttons = new CCMenuItemImage[3, 3];
        private List<CCPoint> toMerge1 = new List<CCPoint>();
        /// <summary>
        /// Public properties with getters and setters, plus a public parameterless constructor, are
        /// what XmlSerializer needs to read and write this type.
        /// </summary>
        public class appData
        {
            public int points { get; set; }
            public int cash { get; set; }
            public int onStorage { get; set; }
            public int currentInt { get; set; }
            public int nextInt { get; set; }
            public int personalBest { get; set; }
            /// <summary>
            /// XmlSerializer handles one-dimensional arrays but not int[,], so the board codes fit
            /// here only as a flat array; a full 6 by 6 board is 36 entries.
            /// </summary>
            public int[] objectsN { get; set; }
            public int startcash { get; set; }
            public bool trialend { get; set; }



            public appData()
            {
                //Constructor needed for XML serialization
            }

            /// <summary>
            /// The argument order differs from the assignment order, but each argument goes to the
            /// property of the same name.
            /// </summary>
            public appData(int points, int cash, int onStorage, int currentInt, int nextInt, int personalBest,
            int[] objectsN, int startcash, bool trialend)
            {
                this.points = points;
                this.cash = cash;
                this.onStorage = onStorage;
                this.currentInt = currentInt;
                this.objectsN = objectsN;
                this.startcash = startcash;
                this.nextInt = nextInt;
                this.personalBest = personalBest;
                this.trialend = trialend;
            }
        }
        public class HttpWebResponseData<T>
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public HttpWebResponseData() { }
        }

        public class HttpWebRequestData<T>
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public HttpWebRequestData() { }
        }
        /// <summary>
        /// Exception events args which is passed along with the event when required.
        /// </summary>
        public class ExceptionEventArgs : EventArgs
        {
            /// <summary>
            /// Assigns the exception info to the property.
            /// </summary>
            /// <param name="ex">Any Exception.</param>
            public ExceptionEventArgs(Exception ex)
            {
                this.ExceptionInfo = ex;
            }

            /// <summary>
            /// An exception related to the current event.
            /// </summary>
            public Exception ExceptionInfo { get; set; }
        }
        /// <summary>
        /// Generic event args to support typed data being sent with an event
        /// </summary>
        /// <typeparam name="T">Type of event data to be passed when the event is raised</typeparam>
        public class EventArgs<T> : EventArgs
        {
            /// <summary>
            /// Set only in the constructor and exposed read-only through EventData.
            /// </summary>
            private T eventData;

            /// <summary>
            /// Constructor for our generic EventArgs class
            /// </summary>
            /// <param name="eventData">Event data to pass along with this event</param>
            public EventArgs(T eventData)
            {
                this.eventData = eventData;
            }

            /// <summary>
            /// Returns event's data.
            /// </summary>
            public T EventData
            {
                get
                {
                    return this.eventData;
                }
            }
        }


    }
}
