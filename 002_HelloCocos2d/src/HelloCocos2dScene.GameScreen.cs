/*
 * Builds and rebuilds the main screen of a grid-based game layer. onEnter restores a saved 6×6
 * board from isolated storage, or starts a fresh one, and then makeUI adds the storage slot,
 * scrolling clouds, logo, letterbox bars and side menu. The shop and high-score buttons share
 * Enabled flags that the high-score panels switch off while open and that later steps switch back
 * on. displayScores turns an '&'-separated list of name/picture/score triples into rows on a
 * panel, and highLeft and highRight page through it in steps of six via highOffset. closeGameOver
 * tears the layer down and rebuilds it in the same order onEnter uses, then saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using cocos2d;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework;
using CocosDenshion;
using Microsoft.Xna.Framework.GamerServices;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : cocos2d.CCLayer
    {
        private void makeUI(int current, int next)
        {
            // The slot marker and any held item both sit 0.0916 of the screen height right of
            // storage; the item is 0.021 of the height higher (−0.05 versus −0.071), so it rests
            // on the marker.
            chocoSpot = cocos2d.CCSprite.spriteWithFile(resources + "choco-spot");
            chocoSpot.position = makePoint(storage.x + (size.height * 0.0916), storage.y - (size.height * 0.071));
            this.addChild(chocoSpot);
            // -1 marks an empty slot; any other value is concatenated into the image name, so item
            // 3 loads resources + "3".
            if (onStorage != -1)
            {
                chocolate = cocos2d.CCSprite.spriteWithFile(resources + onStorage);
                chocolate.position = makePoint(storage.x + (size.height * 0.0916), storage.y - (size.height * 0.05));
                this.addChild(chocolate);
            }
            // nextInt is zeroed here, but the caller's value already arrived as next, so when
            // onEnter passes nextInt the saved value still reaches getNewCurrent.
            nextInt = 0;
            getNewCurrent(true, true, current, next);
            makemainmenu(soundsEnabled);
            // Two copies of the same strip start one screen width apart, so the second fills the
            // view as the first slides off to the left.
            clouds1 = cocos2d.CCSprite.spriteWithFile(resources + expanded + "clouds");
            clouds2 = cocos2d.CCSprite.spriteWithFile(resources + expanded + "clouds");
            // The strip's top edge sits one pixel above the top of the play area; clouds2 uses
            // clouds1's height, which matches because both load the same image.
            clouds1.position = new cocos2d.CCPoint(trans.x + (size.width / 2), 1 + trans.y + size.height - clouds1.contentSize.height / 2);
            clouds2.position = new cocos2d.CCPoint(trans.x + (size.width / 2) + size.width, 1 + trans.y + size.height - clouds1.contentSize.height / 2);
            this.addChild(clouds1);
            this.addChild(clouds2);
            // Each strip moves one screen width left over 100 seconds, then its callback runs and
            // CCRepeatForever starts the pass again; every sprite gets its own action instances
            // because each runs its own sequence.
            CCActionInterval actionTo_1 = cocos2d.CCMoveBy.actionWithDuration(100, new cocos2d.CCPoint(-size.width, 0));
            CCActionInterval actionTo_2 = cocos2d.CCMoveBy.actionWithDuration(100, new cocos2d.CCPoint(-size.width, 0));
            CCFiniteTimeAction actionMoveDone1 = cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(moveC1));
            CCFiniteTimeAction actionMoveDone2 = cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(moveC2));
            clouds1.runAction(cocos2d.CCRepeatForever.actionWithAction((cocos2d.CCActionInterval)cocos2d.CCSequence.actions(actionTo_1, actionMoveDone1)));
            clouds2.runAction(cocos2d.CCRepeatForever.actionWithAction((cocos2d.CCActionInterval)cocos2d.CCSequence.actions(actionTo_2, actionMoveDone2)));
            // The optional second layer uses the same two-copy scroll, but is aligned to the
            // bottom edge of the play area instead of the top.
            if (additionalClouds)
            {
                clouds3 = cocos2d.CCSprite.spriteWithFile(resources + expanded + "clouds1");
                clouds4 = cocos2d.CCSprite.spriteWithFile(resources + expanded + "clouds1");

                clouds3.position = new cocos2d.CCPoint(trans.x + (size.width / 2), trans.y + clouds3.contentSize.height / 2);
                clouds4.position = new cocos2d.CCPoint(trans.x + (size.width / 2) + size.width, trans.y + clouds4.contentSize.height / 2);
                this.addChild(clouds3);
                this.addChild(clouds4);
                CCActionInterval actionTo_1dot1 = cocos2d.CCMoveBy.actionWithDuration(100, new cocos2d.CCPoint(-size.width, 0));
                CCActionInterval actionTo_2dot1 = cocos2d.CCMoveBy.actionWithDuration(100, new cocos2d.CCPoint(-size.width, 0));
                CCFiniteTimeAction actionMoveDone3 = cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(moveC3));
                CCFiniteTimeAction actionMoveDone4 = cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(moveC4));
                clouds3.runAction(cocos2d.CCRepeatForever.actionWithAction((cocos2d.CCActionInterval)cocos2d.CCSequence.actions(actionTo_1dot1, actionMoveDone3)));
                clouds4.runAction(cocos2d.CCRepeatForever.actionWithAction((cocos2d.CCActionInterval)cocos2d.CCSequence.actions(actionTo_2dot1, actionMoveDone4)));
            }
            cocos2d.CCSprite logo = cocos2d.CCSprite.spriteWithFile(resources + "game_logo");
            logo.position = new CCPoint(trans.x + logoPos.x, trans.y + logoPos.y);
            this.addChild(logo);

            // makemainmenu has just created these items; the high-score panels switch the flags
            // off again while they are open.
            shopbutton.Enabled = true;
            highbutton.Enabled = true;
            soundbutton.Enabled = true;
            // A nonzero trans.y means the play area is shifted vertically inside the window; one
            // bar is centred in the top band (window height − trans.y/2) and one in the bottom
            // band (trans.y/2).
            if (trans.y != 0)
            {
                cocos2d.CCSprite black = cocos2d.CCSprite.spriteWithFile(resources + "black");
                cocos2d.CCSprite black1 = cocos2d.CCSprite.spriteWithFile(resources + "black");
                black.position = new CCPoint(size.width / 2, cocos2d.CCDirector.sharedDirector().getWinSize().height - trans.y / 2);
                black1.position = new CCPoint(size.width / 2, trans.y / 2);
                this.addChild(black);
                this.addChild(black1);

            }

            int i;
            // Pool of high-score labels, 19 for names and scores and 9 for ranks, parked
            // off-screen at (-300,-300) with placeholder text and not added to the layer;
            // displayScores clears them with setString before it builds new ones.
            for (i = 0; i < 19; i++)
            {
                labelsH[i] = cocos2d.CCLabelBMFont.labelWithString("a", resources + "deb");
                labelsH[i].position = new CCPoint(-300, -300);
                if ( i < 9){
                    labelsHO[i] = cocos2d.CCLabelBMFont.labelWithString("a", resources + "deb");
                    labelsHO[i].position = new CCPoint(-300, -300);
                }
            }
        }

        private void makemainmenu(bool sounds)
        {
            cocos2d.CCMenuItemImage pCloseItem = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "CloseNormal",
                    resources + "CloseSelected",
                    this,
                    menuCloseCallback);
            shopbutton = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "shopb",
                    resources + "shop_focused",
                    this,
                    this.openShop);

            highbutton = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "highscores",
                    resources + "highscores_focused",
                    this,
                    this.openHigh);

            // The sound button's image is fixed when the item is created, which is why turnsounds
            // rebuilds the whole menu to flip it.
            if (sounds)
            {
                soundbutton = cocos2d.CCMenuItemImage.itemFromNormalImage(
                      resources + "sounds_on",
                        resources + "sounds_on_focused",
                    this,
                    this.turnsounds);
            }
            else
            {
                soundbutton = cocos2d.CCMenuItemImage.itemFromNormalImage(
                      resources + "sounds_off",
                      resources + "sounds_off_focused",
                    this,
                    this.turnsounds);
            }
            this.pMenu = cocos2d.CCMenu.menuWithItems(shopbutton, highbutton, soundbutton);
            // X comes from a per-resolution table indexed by resolution, Y from each button's own
            // stored position; these are relative to the menu, which is placed next.
            shopbutton.position = new CCPoint(mbuttons[resolution], shopbPos.y);
            highbutton.position = new CCPoint(mbuttons[resolution], highbPos.y);
            soundbutton.position = new CCPoint(mbuttons[resolution], soundbPos.y);
            pCloseItem.position = makePoint(0, -size.height * 0.41666);
            // The menu origin sits 0.38166 of the screen height in from the right edge and
            // slightly below the vertical centre, both offset by trans.
            this.pMenu.position = makePoint(trans.x + size.width - size.height * 0.38166, trans.y + (size.height / 2) - size.height * 0.01666);
            this.addChild(this.pMenu);
        }

        /// <summary>
        /// makeBackUI runs first, then either makeGrid builds a new board or the saved one is
        /// restored, and makeUI always comes last.
        /// </summary>
        private void onEnter()
        {
            makeBackUI();
            // Stays -1 when there is no save, and makeUI passes that on to getNewCurrent.
            int savedCurrent = -1;
            // "x" is the save file in isolated storage; its absence means a fresh game.
            if (!storage1.FileExists("x"))
            {
                makeGrid();
            }
            else
            {
                // A restored game skips the tutorial and builds the grid node by hand instead of
                // calling makeGrid.
                showtut = false;
                grid = cocos2d.CCNode.node();
                appData saved = new appData();
                using IsolatedStorageFileStream stream = storage1.OpenFile("x", FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(saved.GetType());
                saved = serializer.Deserialize(stream) as appData;
                stream.Close();
                stream.Dispose();
                points = saved.points;
                pLabel.setString(points.ToString());
                cash = saved.cash;
                cLabel.setString(cash.ToString());
                addCash(0);
                addPoints(0);
                startcash = saved.startcash;
                onStorage = saved.onStorage;
                // trialmode is only ever cleared here; if checkTrial returns true, the current
                // value is kept.
                if (!checkTrial())
                {
                    trialmode = false;
                }
                personalBest = saved.personalBest;
                nextInt = saved.nextInt;
                savedCurrent = saved.currentInt;
                currentInt = savedCurrent;
                // All 36 tiles are created fully transparent; only the cells the saved board marks
                // as occupied are made visible below.
                for (int x = 0; x < 6; x++)
                {
                    for (int y = 0; y < 6; y++)
                    {
                        tiles[x, y] = cocos2d.CCSprite.spriteWithFile(resources + "tile");
                        tiles[x, y].position = getTilePos(x, y, (int)tiles[x, y].contentSize.width);
                        tiles[x, y].Opacity = 0;
                        grid.addChild(tiles[x, y]);
                    }
                }
                // objectsN is saved as a flat row-major array, index y + x*6, so cell (2,3) reads
                // element 15.
                int[,] loaded = new int[6, 6];
                for (int x = 0; x < 6; x++)
                {
                    for (int y = 0; y < 6; y++)
                    {
                        loaded[x, y] = saved.objectsN[y + x * 6];
                    }
                }
                // Called once the tiles exist and before any object sprites are added to the grid.
                addhighlight();
                for (int x = 0; x < 6; x++)
                {
                    for (int y = 0; y < 6; y++)
                    {
                        objectsN[x, y] = loaded[x, y];
                        int kind = objectsN[x, y];
                        // -1 is an empty cell; kinds below 10 also make their tile visible; kind 9
                        // becomes a sleeping deer, and every other kind loads the image named by
                        // its number.
                        if (kind != -1)
                        {
                            if (kind < 10)
                            {
                                tiles[x, y].Opacity = 255;
                            }
                            if (kind == 9)
                            {
                                addSleepingDeer(x, y);
                            }
                            else
                            {
                                objects[x, y] = cocos2d.CCSprite.spriteWithFile(resources + kind);
                                objects[x, y].position = new CCPoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset);
                                grid.addChild(objects[x, y]);
                            }
                        }
                    }
                }
                // Shifts the grid by half a tile down and to the left, using tile (0,0) as the
                // size for all tiles.
                grid.position = new CCPoint(-tiles[0, 0].contentSize.width / 2, -tiles[0, 0].contentSize.height / 2);
                this.addChild(grid);
            }
            // Rounds points up to the next multiple of 1000, for example 2350 → 3000; an exact
            // multiple stays as it is (2000 → 2000), and 0 gives 0.
            nextP = (int)Math.Ceiling(points / 1000d) * 1000;
            addPoints(0);
            addCash(0);
            makeUI(savedCurrent, nextInt);
        }

        /// <summary>
        /// Turns a centre-positioned node into a bottom-left rectangle, for example position
        /// (100,50) and size (40,20) give origin (80,40) and size (40,20).
        /// </summary>
        private static cocos2d.CCRect getRect(cocos2d.CCNode pNode)
        {
            cocos2d.CCRect rect = new cocos2d.CCRect();
            rect.origin = pNode.position;
            rect.size = pNode.contentSize;
            rect.origin.x -= rect.size.width / 2;
            rect.origin.y -= rect.size.height / 2;
            return rect;
        }

        /// <summary>
        /// Appends to results without clearing it; empty pieces are skipped and one leading '\0' is
        /// stripped from each piece, so "a&amp;&amp;b&amp;" adds "a" and "b".
        /// </summary>
        private void StringExplode(string str, char separator, List<string> results)
        {
            int index = str.IndexOf(separator);
            while (index != -1)
            {
                if (index > 0)
                {
                    string part = str.Substring(0, index);
                    if (part[0] == '\0')
                    {
                        part = part.Substring(1, part.Length - 1);
                    }
                    results.Add(part);
                }
                str = str.Substring(index + 1);
                index = str.IndexOf(separator);
            }
            if (str.Length > 0)
            {
                if (str[0] == '\0')
                {
                    str = str.Substring(1, str.Length - 1);
                }
                results.Add(str);
            }
        }

        private void DoHTTPPost(List<string> stuffToPost)
        {
        }

        private void DoHTTPPostRequestReady(IAsyncResult asyncResult)
        {
        }

        private void DoHTTPPostResponseCallback(IAsyncResult ar)
        {
        }

        private void DoHTTPPostExtractResponse(object state)
        {
        }

        private void DoHTTPPostLeft(List<string> stuffToPost)
        {
        }

        private void DoHTTPPostResponseCallbackLeft(IAsyncResult ar)
        {
        }

        private void DoHTTPPostExtractResponseLeft(object state)
        {
        }

        private void DoHTTPPostRight(List<string> stuffToPost)
        {
        }

        private void DoHTTPPostRequestReadyRight(IAsyncResult asyncResult)
        {
        }

        private void DoHTTPPostResponseCallbackRight(IAsyncResult ar)
        {
        }

        private void DoHTTPPostExtractResponseRight(object state)
        {
        }

        private void DoHTTPPosts(List<string> stuffToPost)
        {
        }

        private void DoHTTPPostRequestReadys(IAsyncResult asyncResult)
        {
        }

        private void DoHTTPPostResponseCallbacks(IAsyncResult ar)
        {
        }

        private void DoHTTPPostExtractResponses(object state)
        {
        }

        /// <summary>
        /// Removes every "\r\n" pair first and then every lone "\n"; a stray "\r" stays. The search
        /// resumes at the same index because each removal shifts the text left, so "1\r\n2\n"
        /// becomes "12".
        /// </summary>
        private string parseScores(string s)
        {
            int index = 0;
            while ((index = s.IndexOf("\r\n", index)) != -1)
            {
                s = s.Remove(index, 2);
            }
            index = 0;
            while ((index = s.IndexOf("\n", index)) != -1)
            {
                s = s.Remove(index, 1);
            }
            return s;
        }

        /// <summary>
        /// Posts only the current page offset and always returns an empty string; the scores are
        /// not taken from this return value.
        /// </summary>
        private string getScores()
        {
            List<string> postData = new List<string>();
            postData.Add(highOffset.ToString());
            showloading();
            DoHTTPPost(postData);
            return "";
        }

        /// <summary>
        /// Expects entries as repeating triples of name, picture index and score, one row per
        /// triple, laid out on a freshly built panel.
        /// </summary>
        private void displayScores(string scores)
        {
            List<string> entries = new List<string>();
            StringExplode(scores, '&', entries);
            bool firstOpen = false;
            // If the panel isn't showing, this is the first open: the menu buttons are locked and
            // the panel fades in. Otherwise it is a page change, so the old panel is torn down and
            // rebuilt without a fade.
            if (highbg == null || !this.children.Contains(highbg))
            {
                highbutton.Enabled = false;
                shopbutton.Enabled = false;
                firstOpen = true;
            }
            else
            {
                highbg.removeAllChildrenWithCleanup(true);
                this.removeChild(highbg, true);
            }
            highbg = cocos2d.CCSprite.spriteWithFile(resources + "highbg");
            okItemhighB = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "close_shop",
                    resources + "close_shop_focused",
                    this,
                    this.cleanUpHighScores);
            lefthighB = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "hsbuttonprev",
                    resources + "hsbuttonprev-focused",
                    this,
                    this.highLeft);
            righthighB = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "hsbuttonnext",
                    resources + "hsbuttonnext-focused",
                    this,
                    this.highRight);
            okItemhighB.position = makePoint(highbg.contentSize.width * 0.1491 - 0.00488 * size.width, highbg.contentSize.height * 0.199 + 0.0068359 * size.height);
            lefthighB.position = makePoint(-lefthighB.contentSize.width - highbg.contentSize.width * 0.319, -highbg.contentSize.height * 0.625);
            righthighB.position = makePoint(righthighB.contentSize.width - highbg.contentSize.width * 0.319, -highbg.contentSize.height * 0.625);
            cocos2d.CCMenu highMenu = cocos2d.CCMenu.menuWithItems(okItemhighB, lefthighB, righthighB);
            highMenu.position = makePoint(highbg.contentSize.width * 0.51 + movemenu2.x, highbg.contentSize.height / 2 + movemenu2.y);
            highbg.addChild(highMenu);
            this.addChild(highbg);
            highbg.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);

            int clearIndex = 0;
            // Drops one trailing entry when the count isn't a multiple of three, for example 7
            // entries leave 6, which is two full rows.
            if (entries.Count % 3 != 0)
            {
                entries.RemoveAt(entries.Count - 1);
            }
            // Clears labelsH[0..11], while labelsHO advances every other step and clears indices 0
            // to 6 (i=0 clears 0, i=1 and 2 clear 1, i=3 and 4 clear 2, and so on).
            for (int i = 0; i < 12; i++)
            {
                labelsHO[clearIndex].setString("");
                if (i % 2 == 0)
                {
                    clearIndex++;
                }
                labelsH[i].setString("");
            }

            // rank advances on each name field and row on each score field, so one triple fills
            // exactly one row.
            int rank = 1;
            int row = 0;
            for (int i = 0; i < entries.Count; i++)
            {
                int index = 0;
                // The same newline stripping as parseScores, done in place on each entry.
                while ((index = entries[i].IndexOf("\r\n", index)) != -1)
                {
                    entries[i] = entries[i].Remove(index, 2);
                }
                index = 0;
                while ((index = entries[i].IndexOf("\n", index)) != -1)
                {
                    entries[i] = entries[i].Remove(index, 1);
                }

                int rowOffset = 0;
                // Per-row pixel nudges for specific screen widths; rows not listed keep an offset
                // of 0.
                if (size.width == 400 || size.width == 432)
                {
                    if (row == 5)
                    {
                        rowOffset = -2;
                    }
                }
                if (size.width == 800 || size.width == 854)
                {
                    if (row == 0)
                    {
                        rowOffset = 2;
                    }
                    if (row == 2)
                    {
                        rowOffset = 0;
                    }
                    if (row == 3)
                    {
                        rowOffset = 1;
                    }
                    if (row == 4)
                    {
                        rowOffset = 1;
                    }
                    if (row == 5)
                    {
                        rowOffset = 0;
                    }
                    if (row == 6)
                    {
                        rowOffset = -4;
                    }
                }

                // The field type comes from the position in the triple: 0 is the name plus a rank
                // label, 1 is the picture, 2 is the score.
                if (i % 3 == 0)
                {
                    // The shown rank is highOffset + rank, so the page with highOffset 6 numbers
                    // its rows 7 to 12.
                    labelsHO[rank] = cocos2d.CCLabelBMFont.labelWithString((highOffset + rank).ToString(), resources + "deb");
                    labelsHO[rank].setString((highOffset + rank).ToString());
                    labelsHO[rank].position = makePoint(highbg.contentSize.width * 0.031 + labelsHO[rank].contentSize.width / 2, rowOffset + highbg.contentSize.height * 0.7 + -highlist[resolution] * row * 2);
                    highbg.addChild(labelsHO[rank]);
                    labelsH[i] = cocos2d.CCLabelBMFont.labelWithString(entries[i], resources + "deb");
                    labelsH[i].setString(entries[i]);
                    float labelWidth = labelsH[i].contentSize.width;
                    // Names wider than 180 are scaled to fit, for example a 240-wide name gets
                    // scale 0.75, and labelWidth becomes 180 so the left-aligned placement still
                    // holds.
                    if (labelsH[i].contentSize.width > 180)
                    {
                        float scale = 180 / labelsH[i].contentSize.width;
                        labelsH[i].scale = scale;
                        labelWidth *= scale;
                    }
                    labelsH[i].position = makePoint(highbg.contentSize.width * 0.2499 + labelWidth / 2, highbg.contentSize.height * 0.7 + rowOffset + -highlist[resolution] * row * 2);
                    rank++;
                }
                else if (i % 3 == 1)
                {
                    // Indices above 4 fall back to 0, so only images p0 to p4 are loaded;
                    // Convert.ToInt16 throws on text that isn't a number.
                    int picture = Convert.ToInt16(entries[i]);
                    if (picture > 4)
                    {
                        picture = 0;
                    }
                    cocos2d.CCSprite pictureSprite = cocos2d.CCSprite.spriteWithFile(resources + "p" + Convert.ToString(picture));
                    pictureSprite.position = makePoint(highbg.contentSize.width * 0.693, highbg.contentSize.height * 0.705 + rowOffset + -highlist[resolution] * (row * 2));
                    highbg.addChild(pictureSprite);
                }
                else
                {
                    // The score is right-aligned, with its right edge at 0.9595 of the panel
                    // width; this field ends the row.
                    labelsH[i] = cocos2d.CCLabelBMFont.labelWithString(entries[i], resources + "deb");
                    labelsH[i].setString(entries[i]);
                    labelsH[i].position = makePoint(highbg.contentSize.width * 0.9595 - labelsH[i].contentSize.width / 2, highbg.contentSize.height * 0.7 + rowOffset + -highlist[resolution] * (row * 2));
                    row++;
                }
                highbg.addChild(labelsH[i]);
            }
            // Only a first open fades in, over 0.1 seconds from fully transparent.
            if (firstOpen)
            {
                highbg.Opacity = 0;
                highbg.runAction(cocos2d.CCFadeTo.actionWithDuration(0.1f, 255));
            }
        }

        private void openHighThreadLeft(object u)
        {
        }

        private void openHighThreadRight(object u)
        {
        }

        /// <summary>
        /// Moves one page of six forward with no upper bound and requests that page.
        /// </summary>
        private void highRight(cocos2d.CCObject sender)
        {
            playButton();
            highOffset += 6;
            List<string> postData = new List<string>();
            postData.Add(highOffset.ToString());
            DoHTTPPostRight(postData);
        }

        private void highLeft(cocos2d.CCObject sender)
        {
            playButton();
            // Steps back only from offset 6 or more, so page 0 never goes negative: 6 → 0.
            if (highOffset > 4)
            {
                highOffset -= 6;
                List<string> postData = new List<string>();
                postData.Add(highOffset.ToString());
                DoHTTPPostLeft(postData);
            }
        }

        /// <summary>
        /// Removes the panel's contents and the panel itself, and unlocks the buttons that
        /// displayScores or openHigh disabled.
        /// </summary>
        private void cleanUpHighScores(cocos2d.CCObject sender)
        {
            playButton();
            highbg.removeAllChildrenWithCleanup(true);
            highbutton.Enabled = true;
            shopbutton.Enabled = true;
            this.removeChild(highbg, true);
        }

        /// <summary>
        /// Shows the personal-best panel, which has only a close button and no paging.
        /// </summary>
        private void openHigh(cocos2d.CCObject pSender)
        {
            // As in displayScores, the buttons stay off until cleanUpHighScores closes the panel.
            highbutton.Enabled = false;
            shopbutton.Enabled = false;
            highbg = cocos2d.CCSprite.spriteWithFile(resources + "highbg");
            okItemhighB = cocos2d.CCMenuItemImage.itemFromNormalImage(
                    resources + "close_shop",
                    resources + "close_shop_focused",
                    this,
                    this.cleanUpHighScores);
            okItemhighB.position = makePoint(highbg.contentSize.width * 0.391 - 200 + 25, highbg.contentSize.height * 0.199 + 10);
            cocos2d.CCMenu highMenu = cocos2d.CCMenu.menuWithItems(okItemhighB);
            highMenu.position = makePoint(highbg.contentSize.width * 0.51 + movemenu2.x, highbg.contentSize.height / 2 + movemenu2.y);
            highbg.addChild(highMenu);
            this.addChild(highbg);
            highbg.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);
            cocos2d.CCLabelBMFont bestLabel = cocos2d.CCLabelBMFont.labelWithString(personalBest.ToString(), resources + "deb");
            // Bests below 10 show as " - "; the label is positioned after setString so its width
            // reflects the final text.
            if (personalBest < 10)
            {
                bestLabel.setString(" - ");
            }
            bestLabel.position = makePoint(highbg.contentSize.width * 0.7 + 8 + bestLabel.contentSize.width / 2, 33 + highbg.contentSize.height * 0.8 + 31);
            highbg.addChild(bestLabel);
        }

        /// <summary>
        /// Appends "61" to the decimal value, parses the result as an Int32, writes it in hex, and
        /// Base64-encodes the UTF-8 bytes. Negative input gives two's-complement hex, and values of
        /// 21474837 or more overflow Convert.ToInt32.
        /// </summary>
        private string gettoken(int val)
        {
            string token = val.ToString() + "61";
            token = Convert.ToInt32(token).ToString("X");
            byte[] bytes = Encoding.UTF8.GetBytes(token);
            return Convert.ToBase64String(bytes);
        }

        private void openGameOver(cocos2d.CCObject pSender)
        {
            gameover();
        }

        /// <summary>
        /// Records the two button states first, because makemainmenu replaces the buttons with new
        /// items; the saved states are then restored so a panel that is still open keeps them
        /// locked.
        /// </summary>
        private void turnsounds(cocos2d.CCObject pSender)
        {
            bool shopEnabled = shopbutton.Enabled;
            bool highEnabled = highbutton.Enabled;
            // The menu is rebuilt showing the new state (the opposite of soundsEnabled), and
            // soundsEnabled flips only afterwards; music pauses before the rebuild when turning
            // off and resumes after it when turning on.
            if (soundsEnabled)
            {
                CocosDenshion.SimpleAudioEngine.sharedEngine().pauseBackgroundMusic();
                pMenu.removeAllChildrenWithCleanup(true);
                this.removeChild(pMenu, true);
                makemainmenu(false);
            }
            else
            {
                pMenu.removeAllChildrenWithCleanup(true);
                this.removeChild(pMenu, true);
                makemainmenu(true);
                CocosDenshion.SimpleAudioEngine.sharedEngine().resumeBackgroundMusic();
            }
            soundsEnabled = !soundsEnabled;
            shopbutton.Enabled = shopEnabled;
            highbutton.Enabled = highEnabled;
        }

        /// <summary>
        /// Returns false when no gamer is signed in at that index or the gamer isn't signed in to
        /// Live; otherwise returns the purchase-content privilege.
        /// </summary>
        public static bool CanBuyGame(PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
            {
                return false;
            }
            if (!gamer.IsSignedInToLive)
            {
                return false;
            }
            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Clears the whole layer, records the new best, rebuilds in onEnter's order with -1 for
        /// current and next, and only then saves, so the updated personalBest is present when save
        /// runs.
        /// </summary>
        private void closeGameOver(cocos2d.CCObject pSender)
        {
            playButton();
            this.removeChild(gameoverbg, true);
            this.removeAllChildrenWithCleanup(true);
            if (points > personalBest)
            {
                personalBest = points;
            }
            makeBackUI();
            makeGrid();
            makeUI(-1, -1);
            save();
        }

        private void cleanUpConnectionProblem(cocos2d.CCObject sender)
        {
            this.removeChild(connectionproblem, true);
            connectionproblem = null;
            // The shop button is unlocked only when no game-over panel is showing.
            if (gameoverbg == null || !this.children.Contains(gameoverbg))
            {
                shopbutton.Enabled = true;
            }
            playButton();
        }

        /// <summary>
        /// Each finished fade calls this again. Counter values 0–2 fade in dots tagged 0–2 and
        /// values 3–5 fade them out in the same order, 0.5 s per step. At 5 the counter resets to
        /// -1, so the callback from that last fade-out starts the cycle again at 0.
        /// </summary>
        private void updateloading(cocos2d.CCNode sender)
        {
            loadcounter++;
            if (loadcounter > 2)
            {
                CCActionInterval fadeOut = cocos2d.CCFadeOut.actionWithDuration(0.5f);
                cocos2d.CCNode dot = loading.getChildByTag(loadcounter - 3);
                dot.runAction(cocos2d.CCSequence.actions(fadeOut, cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(updateloading))));
                if (loadcounter == 5)
                {
                    loadcounter = -1;
                    return;
                }
            }
            else
            {
                CCActionInterval fadeIn = cocos2d.CCFadeIn.actionWithDuration(0.5f);
                cocos2d.CCNode dot = loading.getChildByTag(loadcounter);
                dot.runAction(cocos2d.CCSequence.actions(fadeIn, cocos2d.CCCallFuncN.actionWithTarget(this, new cocos2d.SEL_CallFuncN(updateloading))));
            }
        }
    }
}
