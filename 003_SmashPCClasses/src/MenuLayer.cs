/*
 * Builds the landscape main menu and, on a smash choice, swaps the texture cache over to one of
 * two game modes before pushing that mode's scene. MenuLayer.node runs init, which resets the
 * static lists on MenuScene and lays out five font menu items over a black background. The two
 * smash callbacks work as a pair: each first evicts from CCTextureCache a set of textures
 * belonging to the other mode, then loads its own set, and only then pushes its scene. The
 * computer path also records textures, in a fixed order, in MenuScene.sptMonitorTextureArray and
 * MenuScene.sptTextureArray, and the TV path empties only the monitor list. The other callbacks
 * play the same button sound and hand off to phone launchers for a review, a search or an e-mail.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using cocos2d;
using Microsoft.Phone.Tasks;

using CocosDenshion;
namespace SmashPC.Classes
{
    class MenuLayer : CCLayer
    {
      /// <summary>
      /// Factory that runs init and returns the layer, or null when init fails, so a caller must
      /// check for null before adding it.
      /// </summary>
      public static CCLayer node()
		{
            MenuLayer node = new  MenuLayer();
            if (node.init()){
                return node;
            }

            node = null;
            return node;
        }
        public override bool init()
        {
            // Forces landscape-left before the base layer initialises; the same value is assigned
            // again after the static lists are created.
            CCDirector.sharedDirector().deviceOrientation = ccDeviceOrientation.CCDeviceOrientationLandscapeLeft;
            // If the base layer fails to initialise, init returns false and node turns that into a
            // null result.
            if (!base.init())
            {
                return false;
            }

            // Opaque black background (alpha 0xff), added first at the default z-order.
            CCLayerColor backgroundLayer = CCLayerColor.layerWithColor(new ccColor4B(0x00, 0x00, 0x00, 0xff));
                    this.addChild(backgroundLayer);
            // Every init replaces the four static lists on MenuScene with new empty ones, so
            // nothing gathered earlier is still referenced from them. SmashComputerFunc fills two
            // of these lists later.
            MenuScene.sptTextureArray = new List<CCTexture2D>();
            MenuScene.sptMonitorTextureArray = new List<CCTexture2D>();
            MenuScene.sptTVTextureArray = new List<CCTexture2D>();
            MenuScene.gameSpriteArray = new List<CCSprite>();

            CCDirector.sharedDirector().deviceOrientation = ccDeviceOrientation.CCDeviceOrientationLandscapeLeft;
            this.m_bIsTouchEnabled = true;

            // The window size is used only to place the menu.
            float width = CCDirector.sharedDirector().getWinSize().width;
            float height = CCDirector.sharedDirector().getWinSize().height;

            // Preloading the button sound here means each callback's playEffect on the same key
            // finds it already loaded.
            CocosDenshion.SimpleAudioEngine.sharedEngine().preloadEffect("resource/anjian");

            // Each item pairs its label with a method on this layer, and a tap calls that method.
            CCMenuItemFont item1 = CCMenuItemFont.itemFromString("Smashing Computer", this, SmashComputerFunc);
            CCMenuItemFont item2 = CCMenuItemFont.itemFromString("Smashing TV", this, SmashTVFunc);
            CCMenuItemFont item3 = CCMenuItemFont.itemFromString("Review It", this, reviewCallback);
            CCMenuItemFont item4 = CCMenuItemFont.itemFromString("E-Mail Us", this, mailCallback);
            CCMenuItemFont item5 = CCMenuItemFont.itemFromString("More Games", this, moreCallback);

            // Items stack top to bottom in the order listed, 10 units apart. The menu is centred
            // horizontally and sits 25 units below the vertical centre, so on an 800x480 window
            // its position is (400, 215).
            CCMenu menus = CCMenu.menuWithItems(item1, item2, item3, item4, item5);
            menus.alignItemsVerticallyWithPadding(10);
            menus.position = new CCPoint(width / 2, height / 2 - 25);
            // Z-order 1 keeps the menu drawn above the background layer added at the default
            // z-order.
            this.addChild(menus, 1);
            return true;
        }



       /// <summary>
       /// Prepares the computer mode: it plays the button sound, evicts TV textures, loads and
       /// records the computer textures in a fixed order, then pushes GameScene.
       /// </summary>
       private void SmashComputerFunc(object sender)
       {
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/anjian");

            // Evicts the pingmu, tvsui, chuizi and tvsuipian textures by key. The keys must match
            // the strings used when the textures were added, as SmashTVFunc does for
            // pingmu1-pingmu11 and tvsui.
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu1");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu2");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu3");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu4");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu5");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu6");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu7");
           CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu8");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu9");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu10");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/pingmu11");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/tvsui");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/chuizi");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/tvsuipian1");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/tvsuipian2");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/tvsuipian3");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/tvsuipian4");
            
            // Each entry's position in sptMonitorTextureArray is set by the order of these lines:
            // xq0-xq10 at 0-10, xxq0-xxq10 at 11-21, xsup0-xsup7 at 22-29, enter1-enter8 at 30-37
            // and mouse0-mouse5 at 38-43, 44 entries in all. Inserting or reordering a line shifts
            // every later index. Nothing in this method clears the list first, so a second press
            // appends another 44 entries after the first set.
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq0"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq1"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq2"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq3"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq4"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq5"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq6"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq7"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq8"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq9"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xq10"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq0"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq1"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq2"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq3"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq4"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq5"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq6"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq7"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq8"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq9"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xxq10"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup0"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup1"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup2"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup3"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup4"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup5"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup6"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsup7"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter1"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter2"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter3"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter4"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter5"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter6"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter7"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/enter8"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse0"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse1"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse2"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse3"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse4"));
            MenuScene.sptMonitorTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/mouse5"));

            // sptTextureArray is filled the same way: q1-q7 at 0-6, r1-r11 at 7-17, s0-s8 at
            // 18-26, zj1 and zj2 at 27-28, then q, xs, xsfrontup and dizuo at 29-32, 33 entries in
            // all.
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q1"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q2"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q3"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q4"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q5"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q6"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q7"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r1"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r2"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r3"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r4"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r5"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r6"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r7"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r8"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r9"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r10"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/r11"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s0"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s1"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s2"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s3"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s4"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s5"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s6"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s7"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/s8"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/zj1"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/zj2"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/q"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xs"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/xsfrontup"));
            MenuScene.sptTextureArray.Add(CCTextureCache.sharedTextureCache().addImage("images/dizuo"));

            // These eight textures are only put into the cache and are not recorded in any list.
            // SmashTVFunc evicts exactly these eight keys.
            CCTextureCache.sharedTextureCache().addImage("images/xsbg2");
            CCTextureCache.sharedTextureCache().addImage("images/sui1");
            CCTextureCache.sharedTextureCache().addImage("images/sui2");
            CCTextureCache.sharedTextureCache().addImage("images/sui3");
            CCTextureCache.sharedTextureCache().addImage("images/sui4");
            CCTextureCache.sharedTextureCache().addImage("images/qx1");
            CCTextureCache.sharedTextureCache().addImage("images/qx2");
            CCTextureCache.sharedTextureCache().addImage("images/qx3");
            // The scene is pushed rather than replaced, so the menu stays on the director's stack
            // beneath it.
            GameScene gameTVScene = new GameScene();
            CCDirector.sharedDirector().pushScene(gameTVScene);
       }

       /// <summary>
       /// Counterpart of SmashComputerFunc for the TV mode: it evicts the computer-mode textures,
       /// empties the monitor list, caches the TV textures and pushes GameTVScene.
       /// </summary>
       private void SmashTVFunc(object sender)
       {
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/anjian");
            // Removes the eight textures that SmashComputerFunc caches without recording them in a
            // list.
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/qx1");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/qx2");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/qx3");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/sui1");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/sui2");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/sui3");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/sui4");
            CCTextureCache.sharedTextureCache().removeTextureForKey("images/xsbg2");
            // With i running from 0 to 10, this removes xq0-xq10 and xxq0-xxq10. While i is 7 or
            // less it also removes xsup0-xsup7 and enter1-enter8, because enter is offset by one,
            // and while i is 5 or less mouse0-mouse5. These keys match the names that
            // SmashComputerFunc adds.
            for (int i = 0; i < 11; i++)
            {
                if (i <= 5)
                {
                    CCTextureCache.sharedTextureCache().removeTextureForKey("images/mouse" + i);
                }
                if (i <= 7)
                {
                    // At i = 0 this yields images/xsup0 and images/enter1, and at i = 7 it yields
                    // images/xsup7 and images/enter8.
                    StringBuilder builder1 = new StringBuilder();
                    builder1.AppendFormat("images/xsup{0}", i);
                    CCTextureCache.sharedTextureCache().removeTextureForKey(builder1.ToString());

                    StringBuilder builder2 = new StringBuilder();
                    builder2.AppendFormat("images/enter{0}", i + 1);
                    CCTextureCache.sharedTextureCache().removeTextureForKey(builder2.ToString());
                }

                StringBuilder builder5 = new StringBuilder();
                builder5.AppendFormat("images/xq{0}", i);
                CCTextureCache.sharedTextureCache().removeTextureForKey(builder5.ToString());

                StringBuilder builder6 = new StringBuilder();
                builder6.AppendFormat("images/xxq{0}", i);
                CCTextureCache.sharedTextureCache().removeTextureForKey(builder6.ToString());
            }
            // The null check only matters if init has not run. Clear drops every reference that
            // SmashComputerFunc appended, 44 per press. sptTextureArray and the textures listed in
            // it are left as they are.
            if (MenuScene.sptMonitorTextureArray != null)
            {
                MenuScene.sptMonitorTextureArray.Clear();
            }

            // Caches pingmu1-pingmu11 and tvsui without recording them in any list.
            // SmashComputerFunc evicts these keys, along with chuizi and tvsuipian1-tvsuipian4,
            // which are not loaded here.
            CCTextureCache.sharedTextureCache().addImage("images/pingmu1");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu2");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu3");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu4");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu5");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu6");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu7");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu8");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu9");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu10");
            CCTextureCache.sharedTextureCache().addImage("images/pingmu11");
            CCTextureCache.sharedTextureCache().addImage("images/tvsui");
            // Pushing keeps the menu underneath, and GameTVScene adds a new GameTVLayer each time
            // it is entered.
            GameTVScene gameTVScene = new GameTVScene();
            CCDirector.sharedDirector().pushScene(gameTVScene);
         }

        /// <summary>
        /// After the button sound, opens the phone marketplace's review page for this app.
        /// </summary>
        private void reviewCallback(object sender)
       {
           CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/anjian");
            MarketplaceReviewTask marketplaceReviewTask=new MarketplaceReviewTask();
            marketplaceReviewTask.Show();
	    }
        /// <summary>
        /// After the button sound, launches a marketplace search limited to applications, using a
        /// fixed search term.
        /// </summary>
        private void moreCallback(object sender)
       {
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/anjian");
            MarketplaceSearchTask marketplaceSearchTask = new MarketplaceSearchTask();
            // Set the content type of the marketplace hub you want to launch
            marketplaceSearchTask.ContentType = MarketplaceContentType.Applications;
            // Set the search terms for the current search request
            marketplaceSearchTask.SearchTerms = "DorvaLor";
            marketplaceSearchTask.Show();
        }
        /// <summary>
        /// After the button sound, opens the phone's e-mail composer with the recipient, subject
        /// and body filled in; the user still edits and sends the message there.
        /// </summary>
        private void mailCallback(object sender)
       {
           CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/anjian");
            EmailComposeTask emailComposeTask = new EmailComposeTask();

            // You can preset the To, Cc, Bcc, Subject, and Body properties.
            emailComposeTask.To = "feedback@example.com";
            emailComposeTask.Subject = "Crazy Smashing Computer Feedback";
            emailComposeTask.Body = "Type here what you want to say to us.";
            emailComposeTask.Show();
        }

        // Method to launch WebBrowserTask.
        private void urlBrowser(object sender)
        {
            // Opens the phone browser at a fixed absolute URI. Unlike the menu callbacks, it plays
            // no sound.
            WebBrowserTask webBrowserTask = new WebBrowserTask();

            webBrowserTask.Uri = new Uri("http://msdn.microsoft.com", UriKind.Absolute);
            webBrowserTask.Show();
        }
    }
}
