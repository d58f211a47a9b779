/*
 * A partial cocos2d layer drives a puzzle game played on a 6x6 board: it shows a splash, then a
 * main menu, builds the board of tiles and randomly placed pieces, and keeps the points and cash
 * counters and their labels up to date. Control starts in node() and init(), which open the
 * application's isolated store and show the splash; initAfterSplash fixes the 1280x720 resource
 * prefix and builds the menu, whose play button runs loadg to clear the layer and re-enter it with
 * gameLoaded set. The board lives in the grid node, with sprites in tiles/objects and cell values
 * in objectsN, which findObjects searches and save writes as XML to the file "x". Popups for trial
 * unlock, the about screen and error notices enable and disable the shared menu buttons while they
 * are on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using cocos2d;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;
namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : CCLayer
    {
        /// <summary>
        /// Written into the save file alongside points and cash.
        /// </summary>
        int personalBest;
        CCSprite tutimage;
        int tutcount;
        CCMenuItemImage splashItem;
        CCMenu pMenuSplash;
        bool cansplash;
        /// <summary>
        /// Holds board cells as CCPoint values whose x and y are grid indices, not screen
        /// coordinates.
        /// </summary>
        List<CCPoint> pointsChecked;
        CCMenuItemImage highbutton;
        CCMenuItemImage pCloseItemShop, okItemhighB, lefthighB, righthighB, okItemG;
        CCMenuItemImage pCloseItemG;
        int FONT_SIZE;
        CCMenuItemImage shopbutton, soundbutton;
        int msec;
        /// <summary>
        /// Cash held when the current board was built by makeGrid; it is saved with the game.
        /// </summary>
        int startcash;
        CCSprite clouds2, clouds1, clouds3, clouds4;
        /// <summary>
        /// Logical screen size; initAfterSplash sets it to 1280x720, and getTilePos and the cloud
        /// wrapping read it.
        /// </summary>
        CCSize size;
        CCPoint scorePos;
        CCPoint cashPos, logoPos, shopbPos, highbPos, soundbPos, helpPos;
        CCSprite shopproblem;
        bool gameLoaded;
        public bool soundsEnabled;
        CCPoint actionRunned;
        int points;
        int cash;
        int currentInt, nextInt;
        CCNode grid, highlightPanel;
        CCLabelBMFont nameLabel;
        CCLabelBMFont pLabel;
        CCLabelBMFont cLabel;
        bool additionalClouds;
        CCSprite current;
        public bool trialmode;
        CCSprite highlight;
        CCSprite chocoSpot;
        CCSprite currentItem;
        CCSprite help;
        bool scoresSent;
        CCSprite nextItem;
        CCSprite shopbg;
        CCSprite highbg, gameoverbg, nocashbg, connectionproblem;
        /// <summary>
        /// Next points total that pays a cash bonus in addPoints.
        /// </summary>
        int nextP;
        bool dragged;
        CCSprite chocolate;
        CCPoint nextItemPoint;
        CCPoint currentItemPoint;
        int highOffset;
        bool storageAnim;
        string expanded;
        /// <summary>
        /// Folder prefix joined to each sprite name, so "tile" loads "1280x720/tile".
        /// </summary>
        string resources;
        int resolution;
        CCMenuItemImage okItem;
        public PlayerIndex currplayer;
        CCMenu pMenu;
        /// <summary>
        /// Per-application isolated store, opened in init; save and loadg need it to be set first.
        /// </summary>
        IsolatedStorageFile storage1;
        bool checkIf;
        CCSprite marketpr;
        CCMenuItemImage marketokitem, marketmitem;
        /// <summary>
        /// tutopen and aboutopen record which full-screen panel is open.
        /// </summary>
        bool tutopen;
        bool aboutopen;
        CCMenuItemImage startbutton, tutbutton, aboutbutton;
        CCSprite pSprite, charproblem;
        /// <summary>
        /// At most one trial popup exists at a time; marketpr is null whenever none is shown.
        /// </summary>
        SynchronizationContext syncContext;
        CCNode loading;
        int loadcounter;
        CCPoint startPoint;
        /// <summary>
        /// Saves the board, counters and next items by rebuilding the file "x" from scratch.
        /// </summary>
        void save()
        {
            int[] g = new int[6 * 6];
            // BlockCopy counts bytes, so 6*6*sizeof(int) = 144 bytes moves all 36 cells; .NET lays
            // out the 2D array row-major, so objectsN[i,j] lands in g[i*6+j].
            Buffer.BlockCopy(objectsN, 0, g, 0, 6 * 6 * sizeof(int));
            appData a1 = new appData(points, cash, onStorage, currentInt, nextInt, personalBest, g, startcash, false);
            // The old save is deleted before a new file with the same name is created.
            if (storage1.FileExists("x"))
            {
                storage1.DeleteFile("x");
            }
            IsolatedStorageFileStream storageFile = storage1.CreateFile("x");
            XmlSerializer mySerializer1 = new XmlSerializer(a1.GetType());
            mySerializer1.Serialize(storageFile, a1);
            // Closing the stream releases the file handle, so a later save or loadg can open "x"
            // again.
            storageFile.Close();
            storageFile.Dispose();
        }
        void decCash(int p)
        {
            cash -= p;
            cLabel.setString(cash.ToString());
        }
        /// <summary>
        /// Adds cash and refreshes the label, shrinking it when it grows wider than 90 units.
        /// </summary>
        void addCash(int p)
        {
            cash += p;
            cLabel.setString(cash.ToString());
            if (cLabel.contentSize.width > 90)
            {
                // For example, a label 120 wide gets scale 90/120 = 0.75.
                float f = 90 / cLabel.contentSize.width;
                cLabel.scale = f;
            }
        }
        void addPoints(int p)
        {
            points += p;
            if (points >= nextP)
            {
                // Moves the threshold to the next multiple of 1000 above points, so one call pays
                // at most 30 cash however many thresholds it crosses. For example, going from 990
                // to 2340 points sets nextP to 3000, and landing exactly on 2000 sets it to 3000.
                nextP = (points / 1000 + 1) * 1000;
                addCash(30);
            }
            pLabel.setString(points.ToString());
            // Same fit rule as the cash label with a 150-unit limit; a 200-wide label gets scale
            // 0.75.
            if (pLabel.contentSize.width > 150)
            {
                float f = 150 / pLabel.contentSize.width;
                pLabel.scale = f;
            }
        }
        /// <summary>
        /// Linear search by exact x and y equality, returning the index or -1 when absent;
        /// findObjects uses it as its visited check, which stays small because a board has at most
        /// 36 cells.
        /// </summary>
        int indexOfPoint(List<CCPoint> v, CCPoint p)
        {
            for (int i = 0; i < v.Count; i++)
            {
                if (v.ElementAt(i).x == p.x && v.ElementAt(i).y == p.y)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Flood fill over the 6x6 board that collects into v every orthogonally connected cell
        /// whose objectsN value equals val. The start cell is added only when a neighbour links
        /// back to it, so the caller must seed v itself if it wants the start counted. Recursion
        /// depth is bounded by the 36 cells, and indexOfPoint stops a cell from being visited twice.
        /// </summary>
        void findObjects(int x, int y, int val, List<CCPoint> v)
        {
            // The bounds test runs before indexing, so x-1 is never negative; neighbours are tried
            // left, right, y+1, then y-1.
            if (x > 0 && indexOfPoint(v, new CCPoint(x - 1, y)) == -1)
            {
                if (objectsN[x - 1, y] == val)
                {
                    v.Add(new CCPoint(x - 1, y));
                    findObjects(x - 1, y, val, v);
                }
            }
            if (x < 5 && indexOfPoint(v, new CCPoint(x + 1, y)) == -1)
            {
                if (objectsN[x + 1, y] == val)
                {
                    v.Add(new CCPoint(x + 1, y));
                    findObjects(x + 1, y, val, v);
                }
            }
            if (y < 5 && indexOfPoint(v, new CCPoint(x, y + 1)) == -1)
            {
                if (objectsN[x, y + 1] == val)
                {
                    v.Add(new CCPoint(x, y + 1));
                    findObjects(x, y + 1, val, v);
                }
            }
            if (y > 0 && indexOfPoint(v, new CCPoint(x, y - 1)) == -1)
            {
                if (objectsN[x, y - 1] == val)
                {
                    v.Add(new CCPoint(x, y - 1));
                    findObjects(x, y - 1, val, v);
                }
            }
        }

        /// <summary>
        /// Puts the highlight sprite (tag 33) inside its own panel under grid and parks it at
        /// (-200,-200), off the board, until it is moved; grid must already exist.
        /// </summary>
        void addhighlight()
        {
            highlight = CCSprite.spriteWithFile(resources + "highlight");
            highlight.position = new CCPoint(highlight.contentSize.width / 2, highlight.contentSize.height / 2);
            highlight.tag = 33;
            highlightPanel = CCNode.node();
            highlightPanel.addChild(highlight);
            highlight.position =new CCPoint( -200, -200);
            grid.addChild(highlightPanel);
        }
        /// <summary>
        /// If buying is possible, re-enables the shop button unless the shop background is on
        /// screen and opens the marketplace when in trial mode; otherwise it asks for a sign-in
        /// with one pane, online profiles only.
        /// </summary>
        public void checkifcanbuy()
        {
            if (CanBuyGame(currplayer))
            {
                if (shopbutton != null)
                {
                    if (shopbg == null || !this.children.Contains(shopbg))
                    {
                        shopbutton.Enabled = true;
                    }
                }
                if (checkTrial())
                {
                    openMarketNow(currplayer);
                }
                return;

            }
            else
            {
                Guide.ShowSignIn(1, true);
            }
        }
        /// <summary>
        /// Play button callback: when a save exists it is read and trial mode is checked again,
        /// then every child is removed and onEnter runs again.
        /// </summary>
        public void loadg(CCObject c)
        {
            if (storage1.FileExists("x"))
            {
                IsolatedStorageFile storage = storage1;
                appData a1=new appData();
                using IsolatedStorageFileStream storageFile = storage.OpenFile("x", FileMode.Open);
                    XmlSerializer mySerializer1 = new XmlSerializer(a1.GetType());
                    a1 = mySerializer1.Deserialize(storageFile) as appData;
                storageFile.Close();
                storageFile.Dispose();
                trialmode = checkTrial();
            }
            menufront = false;
            this.removeAllChildrenWithCleanup(true);
            // Set before onEnter so that the call sees the game as loaded.
            gameLoaded = true;
            onEnter();
            // Starts the looping music only when none is already playing and sound is on, so
            // pressing play again does not restart the track.
            if (!CocosDenshion.SimpleAudioEngine.sharedEngine().isBackgroundMusicPlaying()&&soundsEnabled)
            {
                CocosDenshion.SimpleAudioEngine.sharedEngine().playBackgroundMusic(CCFileUtils.fullPathFromRelativePath("muzyka"),true);
            }
        }
        public bool checkTrial()
        {
            if (Guide.IsTrialMode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// OK callback of the trial popup; nulling marketpr lets marketPopup show a popup again
        /// later.
        /// </summary>
        public void cleanmarketpopup(CCObject o)
        {
            playButton();
            this.removeChild(marketpr, true);
            marketpr = null;
            // The shop and high-score buttons stay disabled while the shop screen is still open.
            if (shopbg == null || !this.children.Contains(shopbg))
            {
                shopbutton.Enabled = true;
                highbutton.Enabled = true;
            }
        }
        public void marketPopup(bool spot)
        {
            // Returns at once if a popup is already showing, so repeated calls never stack popups.
            if (marketpr != null) return;
            if (spot)
            {
                marketpr = CCSprite.spriteWithFile(resources + "trialspot");
            }
            else
            {
                marketpr = CCSprite.spriteWithFile(resources + "trialshop");
            }
            marketokitem = CCMenuItemImage.itemFromNormalImage(resources + "trialok",
                    resources + "trialok_focus", this, cleanmarketpopup);
            marketmitem = CCMenuItemImage.itemFromNormalImage(resources + "trialunlock",
                    resources + "trialunlock_focus", this, openMarket);
            // Tag 309 is the menu background added by openMenu; while it is present the popup
            // keeps its default position.
            if (this.getChildByTag(309) == null)
            {
                marketpr.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);
            }
            // Both buttons are placed from the unlock button's size and truncated to whole units;
            // with a 200x80 button, OK sits at (-109,30) and unlock at (112,30) from the menu
            // centre.
            marketokitem.position =makePoint(-marketmitem.contentSize.width / 2 - 9, marketmitem.contentSize.height / 2 - 10);
            marketmitem.position = makePoint(marketmitem.contentSize.width / 2 + 12, marketmitem.contentSize.height / 2 - 10);
            CCMenu pCloseMenu = CCMenu.menuWithItems(marketokitem, marketmitem);
            pCloseMenu.position = makePoint(marketpr.contentSize.width/2 , 137);
            marketpr.addChild(pCloseMenu);
            marketokitem.selected();
            // Re-ordering to the child count puts the popup above everything else on the layer.
            this.addChild(marketpr);
            this.reorderChild(marketpr, base.children.Count);
        }
        /// <summary>
        /// Unlock callback: closes the popup, re-enables the main menu buttons, then opens the
        /// marketplace.
        /// </summary>
        public void openMarket(CCObject o)
        {
            this.removeChild(marketpr, true);
            marketpr = null;
            setMainButtons(true);
            openMarketNow(currplayer);
        }
        public void openMarketNow(PlayerIndex player)
        {
            // The marketplace is skipped while the Guide is already on screen, but checkIf is set
            // either way.
            if (!Guide.IsVisible)
            {
                Guide.ShowMarketplace(player);
            }
            checkIf = true;
        }
        /// <summary>
        /// Disables the main buttons and resets the page counter to zero before loadtut runs.
        /// </summary>
        public void opentut(CCObject sender)
        {
            tutopen = true;
            menufront = false;
            setMainButtons(false);
            tutcount = 0;
            loadtut();
        }
        public void closeabout(CCObject sender)
        {
            menufront = true;
            aboutopen = false;
            playButton();
            // Removing the tag-745 sprite also removes the back-button menu attached to it.
            this.removeChildByTag(745, true);
        }
        public void openabout(CCObject sender)
        {
            menufront = false;
            aboutopen = true;
            playButton();
            var about = CCSprite.spriteWithFile(resources + "background_about");
            about.position = makePoint(size.width / 2, size.height / 2);
            // Tag 745 is how closeabout finds this sprite again.
            about.tag = 745;
            var tutorialOK = CCMenuItemImage.itemFromNormalImage(resources + "back_button",
                    resources + "back_focus", this, closeabout);
            CCMenu pMenu = CCMenu.menuWithItems(tutorialOK);
            this.addChild(about);
            // In the about sprite's own coordinates, so it moves with the sprite.
            pMenu.position = makePoint(976, 107.2);
            about.addChild(pMenu);

        }
        /// <summary>
        /// Needs openMenu to have created all three buttons first.
        /// </summary>
        void setMainButtons(bool active)
        {
            startbutton.Enabled = active;
            tutbutton.Enabled = active;
            aboutbutton.Enabled = active;
        }
        public void unselectmain()
        {
            startbutton.unselected();
            tutbutton.unselected();
            aboutbutton.unselected();
        }
        /// <summary>
        /// Builds the main menu on top of the splash image, with play, tutorial and about buttons.
        /// </summary>
        public void openMenu()
        {
            var menueffects = CCSprite.spriteWithFile(resources + "splash");
            startbutton = CCMenuItemImage.itemFromNormalImage(resources + "play_button",
                 resources + "play_focus", this, loadg);
            tutbutton = CCMenuItemImage.itemFromNormalImage(resources + "tutorial_button",
                    resources + "tutorial_focus", this, opentut);
            aboutbutton = CCMenuItemImage.itemFromNormalImage(resources + "about_button",
                resources + "about_focus", this, openabout);

            CCMenu menu = CCMenu.menuWithItems(startbutton, tutbutton, aboutbutton);

            // CCMenu starts at the window centre, so on 1280x720 the buttons land at x = 304, 640
            // and 976 and y = 107.
            startbutton.position = makePoint(-336, -253);
            tutbutton.position = makePoint(0, -253);
            aboutbutton.position = makePoint(336, -253);
            menueffects.position = makePoint(size.width / 2, size.height / 2);
            // marketPopup checks for this tag to tell whether the menu is showing.
            menueffects.tag = 309;
            this.addChild(menueffects);
            this.addChild(menu);
            menufront = true;
            menuPoint = makePoint(-1, 0);
            // Shows play in its focused image when the menu first appears.
            startbutton.selected();
        }
        
        /// <summary>
        /// Fixes the 1280x720 art set, builds the menu and turns sound on.
        /// </summary>
        public void initAfterSplash()
        {
            if (checkTrial())
            {
                trialmode = true;
            }
                resources = "1280x720/";
                size = new CCSize(1280, 720);
                openMenu();
                 soundsEnabled=true;
        }

        // on "init" you need to initialize your instance
        public override bool init()
        {
            //////////////////////////////
            // 1. super init first

            if (!base.init())
            {
                return false;
            }
            // Opened before anything else here, because save and loadg depend on it.
            storage1 = IsolatedStorageFile.GetUserStoreForApplication();
            // Register Touch Event
            m_bIsTouchEnabled = true;
            CCDirector.sharedDirector().deviceOrientation = ccDeviceOrientation.ccDeviceOrientationLandscapeLeft;
            CocosDenshion.SimpleAudioEngine.sharedEngine().setEffectsVolume(0.9f);
            CocosDenshion.SimpleAudioEngine.sharedEngine().setBackgroundMusicVolume(0.3f);
            
            resources = "1280x720/";
            var splash = CCSprite.spriteWithFile(resources + "splash1");
            // The centre of the 1280x720 screen.
            splash.position = makePoint(640, 360);
            this.addChild(splash);
            return true;
        }

        public static CCScene scene()
        {
            // 'scene' is an autorelease object
            CCScene scene = CCScene.node();
            
            // 'layer' is an autorelease object
            CCLayer layer = node();
            
            // add layer as a child to scene
            scene.addChild(layer);
            
            // return the scene
            return scene;
        }
        /// <summary>
        /// Removes the notice from gameoverbg; the shop and high-score buttons showcharproblem
        /// disabled are not re-enabled here.
        /// </summary>
        void closeCharProblem(CCObject sender)
        {
            gameoverbg.removeChild(charproblem, true);
            playButton();
        }
        /// <summary>
        /// Closes the shop notice and re-enables the buttons showshopproblem disabled.
        /// </summary>
        void closeShopProblem(CCObject sender)
        {
            shopbutton.Enabled = true;
            highbutton.Enabled = true;
            this.removeChild(shopproblem, true);

            playButton();
        }
        /// <summary>
        /// Disables the shop and high-score buttons while the notice is up, then fades it in from
        /// opacity 0 to 255 over 0.2 s.
        /// </summary>
        void showshopproblem()
        {
            playButton();
            shopbutton.Enabled = false;
            highbutton.Enabled = false;
            shopbutton.Enabled = false;
            shopproblem = CCSprite.spriteWithFile(resources + "block");
            okItem = CCMenuItemImage.itemFromNormalImage(resources + "ok_button",
                    resources + "ok_button_focused", this, closeShopProblem);

            shopproblem.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);



            CCMenu pCloseMenu = CCMenu.menuWithItems(okItem);
            // The OK menu sits at 34.1% of the popup height less a sixth of the button height; a
            // 400-high popup and 60-high button give 136.4 - 10 = 126.4, truncated to 126.
            pCloseMenu.position = makePoint(shopproblem.contentSize.width / 2, shopproblem.contentSize.height * 0.341 - okItem.contentSize.height / 6);
            shopproblem.addChild(pCloseMenu);
            shopproblem.Opacity=0;
            this.addChild(shopproblem);
            shopproblem.runAction(CCFadeTo.actionWithDuration(0.2f, 255));
        }
        void showcharproblem()
        {
            playButton();
            shopbutton.Enabled = false;
            highbutton.Enabled = false;
            shopbutton.Enabled = false;
            charproblem = CCSprite.spriteWithFile(resources + "nospecial");
            CCMenuItemImage okItem = CCMenuItemImage.itemFromNormalImage(resources + "ok_button",
                resources + "ok_button_focused", this, closeCharProblem);
            // The notice is a child of gameoverbg and centred on it, so gameoverbg must exist.
            charproblem.position = new CCPoint(gameoverbg.contentSize.width / 2, gameoverbg.contentSize.height / 2);
            CCMenu pCloseMenu = CCMenu.menuWithItems(okItem);
            pCloseMenu.position = makePoint(charproblem.contentSize.width / 2, charproblem.contentSize.height * 0.341 - okItem.contentSize.height / 6);
            charproblem.addChild(pCloseMenu);
            
            charproblem.Opacity=0;
            gameoverbg.addChild(charproblem);
            charproblem.runAction(CCFadeTo.actionWithDuration(0.2f, 255));
            
        }


        // implement the "static node()" method manually
        public static CCLayer node()
        {
            // Returns null when init fails, for example if the base layer does not initialise.
            HelloCocos2dScene layer = new HelloCocos2dScene();

            if (layer.init())
            {
                return layer;
            }
            else
            {
                layer = null;
                return null;
            }
            
        }

        public virtual void menuCloseCallback(CCObject pSender)
        {
            // Stops the director, then exits the XNA game.
            CCDirector.sharedDirector().end();
            CCApplication.sharedApplication().Game.Exit();
        }

        /// <summary>
        /// Maps grid indices to screen positions on a slanted board: each step in i moves 0.48 tile
        /// right, and each step in j moves 0.1198 tile left and 0.48 tile down.
        /// </summary>
        CCPoint getTilePos(int i, int j, int tileSize)
        {
            int xoff = 0, zoff = 0;
            // With extra clouds the board shifts by one cell on both axes.
            if (additionalClouds)
            {
                i++;
                j++;
                xoff = -15;
                zoff = 0;
            }
            // The 480-high branch replaces xoff rather than adding to it.
            if (this.size.height == 480)
            {
                if (this.size.width == 800 || this.size.width == 854)
                {
                    xoff = -2;
                    zoff = -3;
                }
            }
            if (this.size.height == 720)
            {
                xoff -= 8;
                zoff += 22;
            }
            // Example on 1280x720 with tileSize 100, no extra clouds and a zero trans: cell (0,0)
            // gets x = -8 + 406.1 = 398.1 and y = 22 + 708.0 = 730.0; cell (1,0) is 48 further
            // right, and cell (0,1) is 12.0 left and 48 lower.
            return new CCPoint((float)(xoff + this.size.width * 0.3173 + i * (tileSize * 0.48) - j * (tileSize * 0.1198) + trans.x), (float)(zoff + this.size.height * 0.98333 - j * (tileSize * 0.48) + trans.y));
        }

        /// <summary>
        /// Rebuilds the board: the old grid and its sprites are dropped, all 36 cells are reset to
        /// -1, and about one cell in five gets a random piece.
        /// </summary>
        void makeGrid()
        {
            // Keeps the cash held at the moment this board is built.
            startcash = cash;

            if (grid != null)
            {
                if (this.children.Contains(grid))
                {
                    if (grid.children != null)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            for (int j = 0; j < 6; j++)
                            {
                                if (grid.children.Contains(tiles[i, j]))
                                {
                                    grid.removeChild(tiles[i, j], true);
                                }
                                if (grid.children.Contains(objects[i, j]))
                                {
                                    grid.removeChild(objects[i, j], true);
                                }
                            }
                        }
                    }
                    grid.removeAllChildrenWithCleanup(true);
                    this.removeChild(grid, true);
                }
            }
            grid = CCNode.node();
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    tiles[i, j] = CCSprite.spriteWithFile(resources + "tile");
                    grid.addChild(tiles[i, j]);
                    tiles[i, j].position = getTilePos(i, j, (int)(tiles[i, j].contentSize.width));
                    tiles[i, j].Opacity = 0;
                    // -1 marks an empty cell, and its tile stays invisible until something is
                    // placed there.
                    objectsN[i, j] = -1;
                }
            }
            // Runs after the new grid node exists, because the highlight panel is added to it.
            addhighlight();
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Next() % 5 == 3 holds for about one cell in five.
                    if (random.Next() % 5 == 3)
                    {
                        // Roll 0-4 gives type 0, 5-7 type 1 and 8-9 type 2, about 50%, 30% and
                        // 20%.
                        int stype = random.Next() % 10;
                        int type = 0;
                        if (stype < 5) type = 0;
                        if (stype >= 5 && stype < 8) type = 1;
                        if (stype >= 8) type = 2;
                        objectsN[i, j] = type;
                        tiles[i, j].Opacity = 255;
                        // The sprite file is named after the type number, such as "1280x720/1".
                        var spr = resources + type;
                        objects[i, j] = CCSprite.spriteWithFile(spr);
                        objects[i, j].position = new CCPoint(tiles[i, j].position.x + objectXOffset, tiles[i, j].position.y + objectYOffset);
                        grid.addChild(objects[i, j]);
                    }
                }
            }
            // Shifts the whole grid back by half a tile so positions computed as tile centres line
            // up.
            grid.position = new CCPoint( -tiles[0, 0].contentSize.width / 2,  -tiles[0, 0].contentSize.height / 2);
            this.addChild(grid);
           
        }
        public override void registerWithTouchDispatcher()
        {
            // Priority 0 and swallowing touches mean that touches this layer claims are not passed
            // on to lower delegates.
            CCTouchDispatcher.sharedDispatcher().addTargetedDelegate(this, 0, true);
        }
//CLOUDS
        void moveC1(CCNode sender)
        {
            // Once a cloud reaches half a screen past the left edge (-640 on a 1280-wide screen,
            // plus trans), it jumps to 1920 on the right and scrolls in again.
            if (clouds1.position.x <= size.width / 2 - size.width+trans.x)
            {
                clouds1.position = new CCPoint(size.width / 2 + this.size.width+trans.x, 1 + this.size.height - clouds1.contentSize.height / 2+trans.y);
            }
        }
        void moveC2(CCNode sender)
        {
            if (clouds2.position.x <= size.width / 2 - size.width+trans.x)
            {
                clouds2.position = new CCPoint(size.width / 2 + this.size.width+trans.x,  1 + this.size.height - clouds1.contentSize.height / 2+trans.y);
            }
        }
        void moveC3(CCNode sender)
        {
            if (clouds3.position.x <= size.width / 2 - size.width+trans.x)
            {
                // clouds3 and clouds4 wrap along the bottom edge; clouds1 and clouds2 wrap along
                // the top.
                clouds3.position = new CCPoint(size.width / 2 + this.size.width+trans.x,  clouds3.contentSize.height / 2+trans.y);
            }
        }
        void moveC4(CCNode sender)
        {
            if (clouds4.position.x <= size.width / 2 - size.width+trans.x)
            {
                clouds4.position = new CCPoint(size.width / 2 + this.size.width+trans.x, clouds4.contentSize.height / 2+trans.y);
            }
        }

        /// <summary>
        /// Puts the sleeping piece in a cell: the value 9 keeps it apart from the 0-2 piece types
        /// in findObjects, and any older sprite in the cell is removed first.
        /// </summary>
        void addSleepingDeer(int x, int y)
        {
            tiles[x, y].Opacity = 255;
            objectsN[x, y] = 9;
            if (grid.children != null)
            {
                if (grid.children.Contains(objects[x, y]))
                {
                    grid.removeChild(objects[x, y], true);
                }
            }
            
            objects[x, y] = CCSprite.spriteWithFile(resources + "monster_sleep1");
            objects[x, y].position = new CCPoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset);
            CCSprite s2 = CCSprite.spriteWithFile(resources + "monster_sleep2");
            CCSprite s3 = CCSprite.spriteWithFile(resources + "monster_sleep3");
            objects[x, y].addChild(s2);
            objects[x, y].addChild(s3);

            // The two overlay frames start hidden and fade in and out forever in steps of half
            // hypnoFlight.
            s2.Opacity = 0;
            s3.Opacity = 0;

            s2.position = new CCPoint(s2.contentSize.width / 2, s2.contentSize.height / 2);
            s3.position = new CCPoint(s3.contentSize.width / 2, s3.contentSize.height / 2);

            CCActionInterval t1 = CCFadeTo.actionWithDuration(hypnoFlight / 2, 0);
            CCActionInterval t2 = CCFadeTo.actionWithDuration(hypnoFlight / 2, 255);
            CCActionInterval t3 = CCFadeTo.actionWithDuration(hypnoFlight / 2, 0);
            CCActionInterval t4 = CCFadeTo.actionWithDuration(hypnoFlight / 2, 255);

            s2.runAction(CCRepeatForever.actionWithAction((CCActionInterval)CCSequence.actions(t2, t2, t1)));
            s3.runAction(CCRepeatForever.actionWithAction((CCActionInterval)CCSequence.actions(t3, t4, t3)));
                grid.addChild(objects[x, y]);
        }
        /// <summary>
        /// Truncates toward zero to whole units, so 107.2 becomes 107 and -1.5 becomes -1.
        /// </summary>
        CCPoint makePoint(float x, float y)
        {
            return new CCPoint((int)x, (int)y);
        }
        /// <summary>
        /// Separate float, double and int overloads let every caller pass its own numeric type
        /// without a cast.
        /// </summary>
        CCPoint makePoint(double x, double y)
        {
            return new CCPoint((int)x, (int)y);
        }
        CCPoint makePoint(int x, int y)
        {
            return new CCPoint(x, y);
        }
    }
}
