/*
 * Lays out the game screen for the current window size and sends the back action to whichever
 * screen is open. makeBackUI reads the window size, sets default positions, then replaces or
 * adjusts some of them in a branch picked by exact width and height. After the branches it fills
 * ten entries of several offset arrays from the final size, and builds the score and cash labels
 * and the background sprite. Default positions are written before the branches because some
 * branches move them relative to those defaults. backbutton closes the first open popup it finds,
 * in a fixed order, and only rebuilds the menu when none is open.
 */
using System;
using HelloCocos2d;
using Microsoft.Xna.Framework;
using cocos2d;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : CCLayer
    {
        /// <summary>
        /// Builds the base layer: resets counters, picks an asset folder and layout for the window,
        /// then adds the background and two labels as children. It reads trans before any branch
        /// assigns it, so the default storage point uses whatever trans held on entry. Only the
        /// 320x240, 640x480 and 1024x768 branches reassign size and trans, and every calculation
        /// after those lines, including the shared array block, uses the reduced size.
        /// </summary>
        private void makeBackUI() { 
        
            // Points must be zero before the point label is created below, since that label's
            // first text comes from this value.
            nextP = 0;
            points = 0;

            onStorage = -1;

            // Empty by default, so the background path only gains a subfolder in the 854-wide,
            // 432-wide and 1280x800 cases.
            expanded = "";
            size = CCDirector.sharedDirector().getWinSize();

            // These defaults stay in effect for a window size that matches no branch below:
            // "480x800/" assets and resolution 2. Fields assigned only inside branches, such as
            // movemenu and objectXOffset, keep whatever values they had before the call.
            resolution = 2;
            resources = "480x800/";
            // FONT_SIZE is derived from the real window width before any branch changes size. At
            // 1280 wide 51.2 truncates to 51 instead of 64; at 800 wide it is 40; at 480 wide it
            // is 24.
            FONT_SIZE = (int) ((size.width == 1280) ? 51.2 : (size.width * 0.05));

            // At 854 wide the formula would give 42.7, which truncates to 42, so it is pinned to
            // 40, the same as at 800 wide.
            if (size.width == 854)
            {
                FONT_SIZE = 40;
            }

            // Default points scale with the window; casting to int truncates. At 800x480 this
            // gives x = 734.375, so 734, and y = 125.76, so 125.
            currentItemPoint = makePoint((int) (size.width * 0.91796875), (int) (size.height * 0.262));
            storage = makePoint((int) (trans.x + size.width * 0.02), (int) (trans.y + size.height * 0.71));
            // Both axes use height, so the offset is square. At 480 high each part is 79.968, so
            // 79.
            storageoffset = new CCPoint((int) (size.height * 0.1666), (int) (size.height * 0.1666));
            // At 800x480 this is (760, 48).
            nextItemPoint = new CCPoint((int) (size.width * 0.95), (int) (size.height / 10f));

            // Score and cash are placed back from the right and top edges by amounts scaled by
            // height. At 800x480 the score point is 800 - 84 = 716 across and 480 - 199.68 =
            // 280.32, so 280, up.
            scorePos = makePoint((int) (size.width - size.height * 0.175), (int) (size.height - size.height * 0.416));
            cashPos = new CCPoint((int) (size.width - size.height * 0.1166), (int) (size.height - size.height * 0.5366));
            logoPos = new CCPoint((int) (size.width * 0.8496), (int) (size.height * 0.816));
            // These three button points have x = 0 and negative y values, so they are offsets, not
            // screen positions. The int cast truncates toward zero: at 480 high the sound value
            // -135.84 becomes -135.
            shopbPos = makePoint(0, (int) (-size.height * 0.01666));
            highbPos = makePoint(0, (int) (-size.height * 0.15));
            soundbPos = makePoint(0, (int) (-size.height * 0.283));
            helpPos = makePoint(size.width * 0.814453125, size.height * 0.098333);
    
            // Branches match exact window sizes only. A size one pixel off falls through every
            // branch and keeps the defaults.
            if (size.width == 1280 && size.height == 720)
            {
                resources = "1280x720/";
                additionalClouds = true;
                // Both coordinates scale with width: 1280 * 0.168 = 215.04 and 1280 * 0.174 =
                // 222.72.
                movemenu = makePoint(size.width * 0.168, size.width * 0.174);
                movemenu2 = makePoint(size.width * 0.168, size.width * 0.175 - size.height * 0.2 + 42);
                resolution = 10;

                storage = makePoint((trans.x + size.width * 0.02), (trans.y + size.height * 0.71));
                // The 1280-wide layouts start from the default formulas and subtract width-scaled
                // corrections. This 720-high variant also applies extra fixed pixel shifts that
                // the 1280x768 branch does not.
                currentItemPoint = makePoint(size.width * 0.91796875 - size.width * 0.03052 - 5, size.height * 0.262 + size.width * 0.03473 - size.width * 0.00526 * 2 - 5 - 5);
                storage = makePoint((trans.x + size.width * 0.02 + size.width * 0.083157), trans.y + size.height * 0.71 - size.width * 0.02);
                storageoffset = makePoint(size.height * 0.1666, size.height * 0.1666);
                nextItemPoint = makePoint(size.width * 0.95 - size.width * 0.036842, size.height / 10f + size.width * 0.0421 + size.width * 0.00526 - 20);

                scorePos = makePoint(size.width - size.height * 0.175 - 0.0221 * size.width - 5, size.height - size.height * 0.416 - 0.01894 * size.width + 5);
                cashPos = makePoint(size.width - size.height * 0.1166 - 0.0221 * size.width - size.width * 0.004 - 5, size.height - size.height * 0.5366 - 0.0042 * size.width);
                logoPos = makePoint(size.width * 0.8496 - 0.02 * size.width, size.height * 0.816 - 0.0231 * size.width+17);
                shopbPos = makePoint(0.0, -size.height * 0.01666 - 0.00315 * size.width);
                highbPos = makePoint(0.0, -size.height * 0.15 + 0.0157 * size.width - 8);
                soundbPos = makePoint(0.0, -size.height * 0.283 + size.width * 0.03263 - 14);
                helpPos = makePoint(size.width * 0.814453125 - 0.0221 * size.width + size.width * 0.01157 + 2, 
                                    size.height * 0.098333 - 0.0221 * size.width + size.width * 0.06631-18);
            }
            else if (size.width == 480 && size.height == 320)
            {
                resources = "320x480/";

                // At 320 high this is -9.33 + 4 = -5.33, truncated to -5, and the y offset is 2.
                objectXOffset = (int) (-0.02916 * size.height + 4);
                objectYOffset = (int) (0.00625 * size.height);
                storageAnim = true;
                resolution = 3;

                // Raises storage by a further 0.203125 of the height (65 pixels at 320 high) and
                // uses 0.01 of the width instead of 0.02.
                storage = makePoint(trans.x + size.width * 0.01, trans.y + size.height * 0.71 + size.height * 0.203125);
                nextItemPoint = makePoint(size.width * 0.95, size.height / 10 + size.height * 0.036875 * 0.8);
                currentItemPoint = makePoint(size.width * 0.91796875, size.height * 0.262 + size.height * 0.003125);

                // These lines adjust the defaults computed above, so the default block must run
                // first. For example, highbPos y starts at -48 at 320 high and becomes -45.
                highbPos = makePoint(highbPos.x, highbPos.y + 3);
                soundbPos = makePoint(soundbPos.x, soundbPos.y + 6);
                helpPos = makePoint(helpPos.x - 13, helpPos.y + 8);
                scorePos = makePoint(scorePos.x + 10 - 3, scorePos.y + 2);
                cashPos = makePoint(cashPos.x + 5, cashPos.y + 1);
                movemenu = makePoint(120, 120);
                movemenu2 = makePoint(105, 65);
            }

            else if ((size.width == 800 || size.width == 854) && size.height == 480)
            {
                resources = "480x800/";
                resolution = 2;

                cashPos = makePoint(cashPos.x + 4, cashPos.y + 1);
                scorePos = makePoint(scorePos.x + 4, scorePos.y);

                // The 854-wide check is nested, so its cash shift adds to the one above: +2 across
                // and +2 up from the default in total. It also gives a different resolution value
                // and the expanded background.
                if (size.width == 854)
                {
                    cashPos = makePoint(cashPos.x - 2, cashPos.y + 1);
                    expanded = "expanded/";
                    resolution = 6;
                }

                // Unlike the 480x320 branch, no +4 is added to the x offset here. At 480 high it
                // is -13.99, truncated to -13, and y is 3.
                objectXOffset = (int) (-0.02916 * size.height);
                objectYOffset = (int) (0.00625 * size.height);
          
                // Relative to the default, so at 800x480 the y of 125 becomes 122.
                currentItemPoint = makePoint(currentItemPoint.x, currentItemPoint.y - 3);
                movemenu = makePoint(164, 167);
                movemenu2 = makePoint(168, 102);
            }

            else if (size.width == 320 && size.height == 240)
            {
                resources = "240x320/";
                resolution = 7;
                objectXOffset = (int) (-0.02916 * size.height);
                objectYOffset = (int) (0.00625 * size.height);
                // Later calculations use a 320x187 area, and trans lifts them 26 pixels. That is
                // why the default formulas are repeated here with the new size instead of being
                // inherited.
                size = new CCSize(320, 187);
                trans = new CCPoint(0, 26);
                // This is assigned again two lines below with the same value.
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);
                currentItemPoint = makePoint(size.width * 0.91796875, size.height * 0.262);
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);
                storageoffset = makePoint(size.height * 0.1666, size.height * 0.1666);
                nextItemPoint = makePoint(size.width * 0.95, size.height / 10);

                scorePos = makePoint(size.width - size.height * 0.175, size.height - size.height * 0.416 + 1);
                cashPos = makePoint(size.width - size.height * 0.1166, size.height - size.height * 0.5366 + 1);
                logoPos = makePoint(size.width * 0.8496, size.height * 0.816);
                shopbPos = makePoint(0.0, -size.height * 0.01666);
                highbPos = makePoint(0.0, -size.height * 0.15);
                soundbPos = makePoint(0.0, -size.height * 0.283);
                helpPos = makePoint(size.width * 0.814453125, size.height * 0.098333);

                movemenu = makePoint(68, 68);
                movemenu2 = makePoint(67, 39);
            }

            else if ((size.width == 400 || size.width == 432) && size.height == 240)
            {
                resources = "240x400/";
                resolution = 5;

                // 432 wide shares the "240x400/" fonts but gets the expanded background and its
                // own resolution value.
                if (size.width == 432)
                {
                    expanded = "expanded/";
                    resolution = 4;
                }

                movemenu = makePoint(89, 89);
                movemenu2 = makePoint(88, 55);

                objectXOffset = (int) (-0.02916 * size.height);
                objectYOffset = (int) (0.00625 * size.height);
            }

            else if (size.width == 640 && size.height == 480)
            {
                resources = "480x640/";
                resolution = 7;

                // 376 + 2 * 52 = 480, so the 376-high layout area sits in the vertical middle of
                // the 480-high window.
                size = new CCSize(640, 376);
                trans = new CCPoint(0, 52);
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);

                objectXOffset = (int) (-0.02916 * size.height);
                objectYOffset = (int) (0.00625 * size.height);
                currentItemPoint = makePoint(size.width * 0.91796875, size.height * 0.262 - 1);
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);
                storageoffset = makePoint(size.height * 0.1666, size.height * 0.1666);
                nextItemPoint = makePoint(size.width * 0.95, size.height / 10);

                scorePos = makePoint(size.width - size.height * 0.175, size.height - size.height * 0.416);
                cashPos = makePoint(size.width - size.height * 0.1166, size.height - size.height * 0.5366);
                logoPos = makePoint(size.width * 0.8496, size.height * 0.816);
                shopbPos = makePoint(0.0, -size.height * 0.01666);
                highbPos = makePoint(0.0, -size.height * 0.15);
                soundbPos = makePoint(0.0, -size.height * 0.283);
                helpPos = makePoint(size.width * 0.814453125-1, size.height * 0.098333);
                movemenu = makePoint(139, 139);
                movemenu2 = makePoint(134, 81);
            }

            else if (size.width == 960 && size.height == 640)
            {
                // Along with 480x320, this is one of the two branches that set storageAnim, and it
                // uses the same raised storage formula.
                storageAnim = true;
                resources = "640x960/";
                resolution = 8;

                storage = makePoint(trans.x + size.width * 0.01, trans.y + size.height * 0.71 + size.height * 0.203125);
                nextItemPoint = makePoint(size.width * 0.95, size.height / 10 + size.height * 0.036875 * 0.8);
                currentItemPoint = makePoint(size.width * 0.91796875, size.height * 0.262 + size.height * 0.003125);
                // Score and cash get width-scaled nudges on top of the default formulas. At
                // 960x640 the score x is 960 - 112 + 16.84 = 864.84.
                scorePos = makePoint(size.width - size.height * 0.175 + size.width * 0.01754, size.height - 2 - size.height * 0.416 - 2);
                cashPos = makePoint(size.width - size.height * 0.1166 + size.width * 0.014035 - 1, size.height - size.height * 0.5366);

                logoPos = makePoint(size.width * 0.8496, size.height * 0.816);
                shopbPos = makePoint(0.0, -size.height * 0.01666);
                highbPos = makePoint(0.0, -size.height * 0.15 + size.width * 0.00877);
                soundbPos = makePoint(0.0, -size.height * 0.283 + size.width * 0.01228);
                helpPos = makePoint(size.width * 0.814453125-1, size.height * 0.098333 + 16);
                movemenu = makePoint(132 + size.width * 0.10526 - 5, 132 + size.width * 0.096 - 2);
                movemenu2 = makePoint(125 + size.width * 0.093-1, 79 + size.width * 0.0614 - size.width * 0.015789);
            }

            else if (size.width == 1024 && size.height == 600)
            {
                // Apart from the asset folder, resolution and menu points, this size keeps the
                // default positions computed from 1024x600.
                resources = "600x1024/";
                resolution = 1;

                movemenu = makePoint(size.width * 0.219, size.width * 0.21);
                movemenu2 = makePoint(size.width * 0.203, size.width * 0.12);
            }

            else if (size.width == 1024 && size.height == 768)
            {
                // Uses the same assets and resolution as 1024x600, but shrinks size to 1024x600
                // and shifts by 84 (600 + 2 * 84 = 768). The repeated formulas then reproduce the
                // 1024x600 layout in a centred band.
                resources = "600x1024/";
                resolution = 1;

                size = new CCSize(1024, 600);
                movemenu = makePoint(size.width * 0.219, size.width * 0.21);
                movemenu2 = makePoint(size.width * 0.203, size.width * 0.12);
                trans = new CCPoint(0, 84);
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);
                currentItemPoint = makePoint(size.width * 0.91796875, size.height * 0.262);
                storage = makePoint(trans.x + size.width * 0.02, trans.y + size.height * 0.71);
                storageoffset = makePoint(size.height * 0.1666, size.height * 0.1666);
                nextItemPoint = makePoint(size.width * 0.95, size.height / 10);

                scorePos = makePoint(size.width - size.height * 0.175, size.height - size.height * 0.416);
                cashPos = makePoint(size.width - size.height * 0.1166, size.height - size.height * 0.5366);
                logoPos = makePoint(size.width * 0.8496, size.height * 0.816);
                shopbPos = makePoint(0.0, -size.height * 0.01666);
                highbPos = makePoint(0.0, -size.height * 0.15);
                soundbPos = makePoint(0.0, -size.height * 0.283);
                helpPos = makePoint(size.width * 0.814453125, size.height * 0.098333);
            }
            else if (size.width == 1280 && (size.height == 768 || size.height == 800))
            {
                // One folder serves both 768 and 800 high. The formulas use the real height, so
                // positions differ slightly between the two.
                resources = "1280x768/";
                additionalClouds = true;
                movemenu = makePoint(size.width * 0.168, size.width * 0.174);
                movemenu2 = makePoint(size.width * 0.168, size.width * 0.175 - size.height * 0.2 + 52);
                resolution = 9;
                
                storage = makePoint((trans.x + size.width * 0.02), (trans.y + size.height * 0.71));
                currentItemPoint = makePoint(size.width * 0.91796875 - size.width * 0.03052, size.height * 0.262 + size.width * 0.03473 - size.width * 0.00526 * 2);
                storage = makePoint((trans.x + size.width * 0.02 + size.width * 0.083157), trans.y + size.height * 0.71 - size.width * 0.02);
                storageoffset = makePoint(size.height * 0.1666, size.height * 0.1666);
                nextItemPoint = makePoint(size.width * 0.95 - size.width * 0.036842, size.height / 10f + size.width * 0.0421 + size.width * 0.00526);

                scorePos = makePoint(size.width - size.height * 0.175 - 0.0221 * size.width, size.height - size.height * 0.416 - 0.01894 * size.width);
                cashPos = makePoint(size.width - size.height * 0.1166 - 0.0221 * size.width - size.width * 0.004, size.height - size.height * 0.5366 - 0.0042 * size.width);
                logoPos = makePoint(size.width * 0.8496 - 0.02 * size.width, size.height * 0.816 - 0.0231 * size.width);
                shopbPos = makePoint(0.0, -size.height * 0.01666 - 0.00315 * size.width);
                highbPos = makePoint(0.0, -size.height * 0.15 + 0.0157 * size.width);
                soundbPos = makePoint(0.0, -size.height * 0.283 + size.width * 0.03263);
                helpPos = makePoint(size.width * 0.814453125 - 0.0221 * size.width + size.width * 0.01157 + 2, 
                                    size.height * 0.098333 - 0.0221 * size.width + size.width * 0.06631);
                
                // Only the 800-high window gets the expanded background.
                if (size.height == 800)
                {
                    expanded = "expanded/";
                    resolution = 9;
                }
            }

        
            // Each array is filled at indices 1 through 10, which covers the resolution values set
            // above. Index 0 is not written here, and all entries use the final size. At 800x480
            // shopbut1[1] = -225.6 + 6 = -219.6, truncated to -219.
            shopbut1[1] = (int) (-size.height * 0.47 + size.height * 0.0125);
            shopbut2[1] = (int) (-size.height * 0.18 + size.height * 0.01875);
            shopbut3[1] = (int) (size.height * 0.11666 + size.height * 0.025);
            closeshop[1] = (int) (size.height * 0.15625 + size.height * 0.04375);
            highleft[1] = (int) (-size.height * 0.275 + size.height * 0.078125);
            highright[1] = (int) (-size.height * 0.0395 + size.height * 0.084375);
            closehigh[1] = (int) (size.height * 0.04);
            highlist[1] = 22;
            mbuttons[1] = 3;
            windowspos[1] = (int) (size.height * 0.6);
            highlistY[1] = 16;
            goPointLabel[1] = (int) (size.height * 0.01666 + 3);

            shopbut1[2] = (int) (-size.height * 0.47 + 2);
            shopbut2[2] = (int) (-size.height * 0.18 + size.height * 0.01875);
            shopbut3[2] = (int) (size.height * 0.11666 + size.height * 0.025);
            closeshop[2] = (int) (size.height * 0.1735 + size.height * 0.025);
            highleft[2] = (int) (-size.height * 0.275);
            highright[2] = (int) (-size.height * 0.0395);
            closehigh[2] = (int) (size.height * 0.065);
            highlist[2] = (int) (size.height * 0.04 - 1);
            mbuttons[2] = 8;
            windowspos[2] = (int) (size.height * 0.62);
            highlistY[2] = 0;
            goPointLabel[2] = (int) (size.height * 0.01666 + 3);

            // Entries 3 and 7 to 10 mix width-scaled terms into the height-scaled base, unlike
            // entries 1, 2 and 4 to 6, which use height or fixed pixels.
            shopbut1[3] = (int) (-size.height * 0.47 + size.width * 0.00625);
            shopbut2[3] = (int) (-size.height * 0.18 + size.width * 0.0125);
            shopbut3[3] = (int) (size.height * 0.11666 + size.width * 0.0125);
            closeshop[3] = (int) (size.height * 0.15625 + size.width * 0.0234375);
            highleft[3] = (int) (-size.height * 0.275 - size.width * 0.0078125);
            highright[3] = (int) (-size.height * 0.0395 - size.width * 0.0078125);
            closehigh[3] = (int) (size.height * 0.1286 - size.width * 0.0390625);
            highlist[3] = (int) (size.width * 0.0234375 + 1);
            mbuttons[3] = (int) (size.width * 0.0046875 * 2 + 7);
            windowspos[3] = (int) (size.height * 0.555);
            highlistY[3] = 0;
            goPointLabel[3] = (int) (size.height * 0.01666);

            shopbut1[4] = (int) (-size.height * 0.47 + 2);
            shopbut2[4] = (int) (-size.height * 0.18 + size.height * 0.01875 + 1);
            shopbut3[4] = (int) (size.height * 0.11666 + size.height * 0.025 + 2);
            closeshop[4] = (int) (size.height * 0.1735 + size.height * 0.025);
            highleft[4] = (int) (-size.height * 0.275 - 8 - 5);
            highright[4] = (int) (-size.height * 0.0395 - 8 - 5);
            closehigh[4] = (int) (size.height * 0.065 - 10 - 4);
            highlist[4] = (int) (size.height * 0.04);
            mbuttons[4] = (int) (-size.height * 0.0208 - 1);
            windowspos[4] = (int) (size.height * 0.62);
            highlistY[4] = 0;
            goPointLabel[4] = (int) (size.height * 0.01666 + 2);

            shopbut1[5] = (int) (-size.height * 0.47 + 2);
            shopbut2[5] = (int) (-size.height * 0.18 + size.height * 0.01875 + 1);
            shopbut3[5] = (int) (size.height * 0.11666 + size.height * 0.025 + 2);
            closeshop[5] = (int) (size.height * 0.1735 + size.height * 0.025);
            highleft[5] = (int) (-size.height * 0.275);
            highright[5] = (int) (-size.height * 0.0395);
            closehigh[5] = (int) (size.height * 0.065);
            highlist[5] = (int) (size.height * 0.04);
            mbuttons[5] = (int) (-size.height * 0.0208 + 8);
            windowspos[5] = (int) (size.height * 0.62);
            highlistY[5] = 0;
            goPointLabel[5] = (int) (size.height * 0.01666 + 2);

            shopbut1[6] = (int) (-size.height * 0.47 + 2);
            shopbut2[6] = (int) (-size.height * 0.18 + size.height * 0.01875 + 1);
            shopbut3[6] = (int) (size.height * 0.11666 + size.height * 0.025 + 2);
            closeshop[6] = (int) (size.height * 0.1735 + size.height * 0.025);
            highleft[6] = (int) (-size.height * 0.275 - 17 - 5 + 2);
            highright[6] = (int) (-size.height * 0.0395 - 17 - 5 + 2);
            closehigh[6] = (int) (size.height * 0.065 - 17 - 5 - 3);
            highlist[6] = (int) (size.height * 0.04 - 1);
            mbuttons[6] = (int) (-size.height * 0.0208 + 2);
            windowspos[6] = (int) (size.height * 0.62 + 5);
            highlistY[6] = 0;
            goPointLabel[6] = (int) (size.height * 0.01666 + 3);

            shopbut1[7] = (int) (-size.height * 0.47 + size.width * 0.00625);
            shopbut2[7] = (int) (-size.height * 0.18 + size.width * 0.0125);
            shopbut3[7] = (int) (size.height * 0.11666 + size.width * 0.0125);
            closeshop[7] = (int) (size.height * 0.15625 + size.width * 0.0234375);
            highleft[7] = (int) (-size.height * 0.275 - size.width * 0.0078125);
            highright[7] = (int) (-size.height * 0.0395 - size.width * 0.0078125);
            closehigh[7] = (int) (size.height * 0.1286 - size.width * 0.0390625);
            highlist[7] = (int) (size.width * 0.0234375);
            mbuttons[7] = (int) (size.width * 0.0046875);
            windowspos[7] = (int) (size.height * 0.555 + 17);
            highlistY[7] = (int) (size.width * 0.0234375 * 0.4 + 3);
            goPointLabel[7] = (int) (size.height * 0.01666 + 1);

            shopbut1[8] = (int) (-size.height * 0.47 + size.width * 0.00625);
            shopbut2[8] = (int) (-size.height * 0.18 + size.width * 0.0125);
            shopbut3[8] = (int) (size.height * 0.11666 + size.width * 0.0125);
            closeshop[8] = (int) (size.height * 0.15625 + size.width * 0.0234375);
            highleft[8] = (int) (-size.height * 0.275 - size.width * 0.0078125);
            highright[8] = (int) (-size.height * 0.0395 - size.width * 0.0078125);
            closehigh[8] = (int) (size.height * 0.1286 - size.width * 0.0390625);
            highlist[8] = (int) (size.width * 0.0234375);
            mbuttons[8] = (int) (size.width * 0.0046875 * 2 + size.width * 0.014035);
            windowspos[8] = (int) (size.height * 0.555);
            highlistY[8] = 0;
            goPointLabel[8] = (int) (size.height * 0.01666 + 2);

            shopbut1[9] = (int) (-size.height * 0.47 + size.width * 0.00625);
            shopbut2[9] = (int) (-size.height * 0.18 + size.width * 0.0125);
            shopbut3[9] = (int) (size.height * 0.11666 + size.width * 0.0125);
            closeshop[9] = (int) (size.height * 0.15625 + size.width * 0.0234375);
            highleft[9] = (int) (-size.height * 0.275 - size.width * 0.0078125);
            highright[9] = (int) (-size.height * 0.0395 - size.width * 0.0078125);
            closehigh[9] = (int) (size.height * 0.1286 - size.width * 0.0390625);
            highlist[9] = 23;
            mbuttons[9] = (int) (size.width * 0.0046875 * 2 - 1);
            windowspos[9] = (int) (size.height * 0.555);
            highlistY[9] = 0;
            goPointLabel[9] = (int) (size.height * 0.01666);

            // This entry is a fixed -6 instead of the height-based formula used at every other
            // index.
            shopbut1[10] = -6;
            shopbut2[10] = (int) (-size.height * 0.18 + size.width * 0.0125);
            shopbut3[10] = (int) (size.height * 0.11666 + size.width * 0.0125);
            closeshop[10] = (int) (size.height * 0.15625 + size.width * 0.0234375);
            highleft[10] = (int) (-size.height * 0.275 - size.width * 0.0078125);
            highright[10] = (int) (-size.height * 0.0395 - size.width * 0.0078125);
            closehigh[10] = (int) (size.height * 0.1286 - size.width * 0.0390625);
            highlist[10] = 23;
            mbuttons[10] = (int) (size.width * 0.0046875 * 2 - 1 - 20);
            windowspos[10] = (int) (size.height * 0.555 + 50);
            highlistY[10] = 0;
            goPointLabel[10] = (int) (size.height * 0.01666);

            // Both labels use the font under the chosen resources folder, without the expanded
            // subfolder. cash is not reset in this method, so its label shows the value it held on
            // entry.
            pLabel = CCLabelBMFont.labelWithString(Convert.ToString(points), resources + "deb");
            cLabel = CCLabelBMFont.labelWithString(Convert.ToString(cash), resources + "deb");
            // trans is added here when placing the labels, so on the reduced-size layouts they
            // move into the band. On other layouts trans is whatever it held on entry.
            pLabel.position = new CCPoint(trans.x + scorePos.x, trans.y + scorePos.y);
            cLabel.position = new CCPoint(trans.x + cashPos.x, trans.y + cashPos.y);
            // The expanded prefix goes between the folder and the file name, for example
            // "480x800/expanded/bg" at 854x480.
            CCSprite background = CCSprite.spriteWithFile(resources + expanded + "bg");
            background.tag = 634;
            // The background is centred on the real window size from the director, not on size, so
            // on the reduced layouts it still fills the full window. At 640x480 it is placed at
            // (320, 240) although size is 640x376.
            background.position = new CCPoint(CCDirector.sharedDirector().getWinSize().width / 2, CCDirector.sharedDirector().getWinSize().height / 2);
            // The background is added first at z 0, so the labels added after it draw on top.
            this.addChild(background, 0);

            this.addChild(pLabel);
            this.addChild(cLabel);
            actionRunned = makePoint(-10, -10);
    }
        /// <summary>
        /// Removes the market popup when it is showing and turns the main buttons back on. It
        /// returns true only if a popup was removed.
        /// </summary>
        public Boolean dismissMarketPopup()
        {
            // Both checks are needed: a marketpr that is set but no longer a child is not removed,
            // and main buttons are not changed.
            if (marketpr != null && this.children.Contains(marketpr))
            {
                marketpr.removeFromParentAndCleanup(true);
                setMainButtons(true);
                // Clearing the reference makes a repeat call return false instead of trying to
                // remove the same node again.
                marketpr = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the back action by closing at most one thing per call. An open tutorial comes
        /// first, then popups in a fixed order. The game is torn down and the menu reopened only
        /// when nothing else is open.
        /// </summary>
        public void backbutton()
        {
        if (tutopen)
        {
        // Below 2 the first tutorial closes. Otherwise tutcount drops by 2 before nextTutorialPage runs,
        // which leaves that method to work from the reduced count.
        if (tutcount < 2)
        closeTutorial(null);
        else
        {
        // For example, a count of 5 becomes 3 before nextTutorialPage is called.
        tutcount -= 2;
        nextTutorialPage(null);
        }
        }
        else if (marketpr != null && this.children.Contains(marketpr))
        cleanmarketpopup(null);
        else if (gameoverbg != null && this.children.Contains(gameoverbg))
        closeGameOver(null);
        else if (nocashbg != null && this.children.Contains(nocashbg))
        closeNoCash(null);
        else if (highbg != null && this.children.Contains(highbg))
        cleanUpHighScores(null);
        else if (shopproblem != null && this.children.Contains(shopproblem))
        closeShopProblem(null);
        else if (shopbg != null && this.children.Contains(shopbg))
        closeShop(null);
        else
        {
        // With no tutorial or popup open, all children are removed with cleanup, the game is
        // marked not loaded, and openMenu rebuilds the screen.
        aboutopen = false;
        this.removeAllChildrenWithCleanup(true);
        gameLoaded = false;
        this.openMenu();
        }
        }
    }
}
