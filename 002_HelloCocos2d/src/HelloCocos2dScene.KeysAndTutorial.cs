/*
 * Handles keyboard navigation and the confirm key for a cocos2d layer: the main menu, tutorial
 * pages, shop, high score, game over and market panels, and a 6x6 board. It also merges matching
 * board objects and plays sounds and particle effects. keypressed only moves a selection. keyput
 * acts on whatever is selected. Both decide which screen is active by checking which panel node is
 * currently a child of the layer, in a fixed priority order. Three pieces of state are shared:
 * menuPoint is the cursor for menus and panels, currentPoint is the board cursor (x of -1 means
 * the storage slot, 6 means the side buttons), and objectsN holds the board values, with -1
 * meaning an empty cell.
 */
using System;
using System.Linq;
using HelloCocos2d;
using cocos2d;
using System.Xml.Serialization;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : CCLayer
    {
        /// <summary>
        /// Walks from point in steps of (dx, dy) until it reaches an empty cell, returning that
        /// cell or null once the walk leaves columns and rows 0..5. For example, from (2,3) with
        /// dx=1 and dy=0, if (3,3) is filled and (4,3) is empty, the result is (4,3). The starting
        /// cell itself is never tested.
        /// </summary>
        public CCPoint getAvailableSpot(CCPoint point, int dx, int dy)
        {
            // A new CCPoint is built here, so the caller's point object is not moved by the walk.
            point = new CCPoint(point.x + dx, point.y + dy);

            // With unit steps, -1 and 6 are the first values past either edge of the 6x6 grid, so
            // these exact tests end the walk there.
            if (point.x == 6)
                return null;
            if (point.y == 6)
                return null;

            if (point.x == -1)
                return null;
            if (point.y == -1)
                return null;

            if (objectsN[(int)(point.x), (int)(point.y)] == -1)
                return point;
            else
                return getAvailableSpot(point, dx, dy);
        }

        public void unselectbuttonsH()
        {
            okItemhighB.unselected();
        }

        public void unselectbuttons()
        {
            highbutton.unselected();
            soundbutton.unselected();
            shopbutton.unselected();
        }

        /// <summary>
        /// Clears the game over panel's selection, including the endless pulse started by
        /// runLabelselected, and restores the label to full size.
        /// </summary>
        public void unselectbuttonsG()
        {
            pCloseItemG.unselected();
            okItemG.unselected();
            nameLabel.stopAllActions();
            nameLabel.scale = 1f;
        }

        /// <summary>
        /// The shop has a 3 by 2 grid of item buttons plus a close item, and all seven are cleared
        /// here.
        /// </summary>
        public void unselectbuttonsS()
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 2; j++)
                    buttons[i, j].unselected();
            pCloseItemShop.unselected();
        }

        /// <summary>
        /// Removes the splash menu and sets gameLoaded, which sends keypressed and keyput into
        /// their in-game branches from then on.
        /// </summary>
        void removeSplash1(CCNode sender)
        {
            this.removeChild(pMenuSplash, true);
            gameLoaded = true;
        }

        void setCanSplash(CCNode sender)
        {
            cansplash = true;
        }

        /// <summary>
        /// Puts the main menu back in control. menuPoint x of -1 maps to the start button in
        /// keypressed and keyput, so the start button is both selected and targeted here.
        /// </summary>
        public void closeTutorial(CCObject sender)
        {
            tutopen = false;
            tutimage.removeFromParentAndCleanup(true);
            menufront = true;
            setMainButtons(true);
            menuPoint = makePoint(-1, 0);
            startbutton.selected();
        }

        /// <summary>
        /// On page 6 the current page is not removed here, because loadtut then calls
        /// closeTutorial, which removes tutimage itself.
        /// </summary>
        public void nextTutorialPage(CCObject sender)
        {
            if (tutcount < 6)
                tutimage.removeFromParentAndCleanup(true);
            loadtut();
        }

        /// <summary>
        /// Plays the button sound, then either closes the tutorial after the last page or loads
        /// page tutcount+1 from "tut/tut" plus the number. The page is centred and carries its own
        /// one-button menu, which is wired back to nextTutorialPage.
        /// </summary>
        private void loadtut()
        {
            playButton();
            // On page 6 the button on the page ends the tutorial and returns focus to the start
            // button through closeTutorial.
            if (tutcount == 6)
            {
                closeTutorial(null);
                return;
            }

            tutcount += 1;

            tutimage = CCSprite.spriteWithFile(resources + "tut/tut" + tutcount);
            tutimage.position = makePoint(size.width / 2, size.height / 2);

            CCMenuItemImage nextbutton;
            // The last page shows a play button instead of next. Either button leads back into
            // nextTutorialPage.
            if (tutcount == 6)
                nextbutton = CCMenuItemImage.itemFromNormalImage(resources + "tut/tut_play", resources + "tut/tut_play_focus", this, nextTutorialPage);
            else
                nextbutton = CCMenuItemImage.itemFromNormalImage(resources + "tut/tut_next", resources + "tut/tut_next_focus", this, nextTutorialPage);
            CCMenu pMenu = CCMenu.menuWithItems(nextbutton);

            pMenu.position = makePoint(size.width * 0.78125, size.height * 0.08984375);
            // This assignment replaces the one before it, so the menu sits at 1.1 times the x and
            // 1.8 times the y of the base fractions.
            pMenu.position = makePoint(size.width * 0.78125 * 1.1, size.height * 0.08984375 * 1.8);

            tutimage.tag = 6;
            tutimage.addChild(pMenu);
            this.addChild(tutimage);
        }

        /// <summary>
        /// Clears every child of the layer, then rebuilds the scene through initAfterSplash.
        /// </summary>
        public void removeSplash()
        {
            this.removeAllChildrenWithCleanup(true);
            splash = false;
            initAfterSplash();
        }

        /// <summary>
        /// Pulses the name label between scale 0.95 and 1 with a back-out ease, 0.33 s each way. It
        /// repeats forever until unselectbuttonsG stops it.
        /// </summary>
        public void runLabelselected()
        {
            CCActionInterval scaleDown = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 0.95f));
            CCActionInterval scaleUp = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 1));
            nameLabel.runAction(CCRepeatForever.actionWithAction((CCActionInterval)CCSequence.actions(scaleDown, scaleUp)));
        }

        /// <summary>
        /// Moves the current selection by one step on the active screen and never triggers an
        /// action; keyput does that.
        /// </summary>
        public void keypressed(int dx, int dy)
        {
            
            if (!gameLoaded)
            {
                // The main menu has three buttons at x -1, 0 and 1, and movement wraps. At x=1,
                // dx=1 gives 2, which wraps to -1 (start); at x=-1, dx=-1 gives -2, which wraps to
                // 1.
                int newx = (int)menuPoint.x + dx;
                if (newx < -1)
                    newx = 1;
                if (newx > 1)
                    newx = -1;
                menuPoint = makePoint(newx, 0);
                unselectmain();
                if (menuPoint.x == -1)
                {
                    startbutton.selected();
                }
                else if (menuPoint.x == 0)
                {
                    tutbutton.selected();
                }
                else if (menuPoint.x == 1)
                {
                    aboutbutton.selected();
                }
            

            }
            if (gameLoaded)
            {
                // In the market popup, left selects the OK item and any other key selects the
                // second item.
                if (this.children.Contains(marketpr))
                {
                    if (dx == -1)
                    {
                        marketokitem.selected();
                        marketmitem.unselected();
                    }
                    else
                    {
                        marketokitem.unselected();
                        marketmitem.selected();
                    }

                    return;
                }

                if (this.children.Contains(shopbg))
                {
                    // Shop buttons span x 0..2 and y 0..1. Moving above row 0 parks the cursor at
                    // y=-1 on the close item. From there, pressing down (dy=-1) gives y=0 again.
                    int newx = (int)menuPoint.x + dx;
                    int newy = (int)menuPoint.y - dy;
                    if (newx < 0)
                        return;
                    if (newy < 0)
                    {
                        menuPoint = makePoint(newx, -1);
                        unselectbuttonsS();
                        pCloseItemShop.selected();
                        return;
                    }
                    if (newx > 2)
                        return;
                    if (newy > 1)
                        return;
                    menuPoint = makePoint(newx, newy);
                    unselectbuttonsS();
                    buttons[newx, newy].selected();
                    return;
                }

                if (this.children.Contains(highbg))
                {
                    // The high score screen only reacts to dy == 1, which selects OK. Any other
                    // key is ignored.
                    if (dy == 1)
                        okItemhighB.selected();

                    return;
                }

                if (this.children.Contains(gameoverbg))
                {
                    // The game over panel has three rows: 0 is the close item, 1 is the name label
                    // (shown by pulsing), and 2 is the OK item.
                    int newy = (int)menuPoint.y - dy;
                    if (newy < 0)
                        return;
                    if (newy > 2)
                        return;
                    menuPoint = makePoint(0, newy);
                    unselectbuttonsG();
                    if (menuPoint.y == 0)
                    {
                        pCloseItemG.selected();
                    }
                    if (menuPoint.y == 1)
                    {
                        runLabelselected();
                    }
                    if (menuPoint.y == 2)
                    {
                        okItemG.selected();
                    }
                    return;
                }

                // Board navigation is live only while the shop button is enabled.
                if (shopbutton.Enabled)
                {
                    unselectbuttons();
                    // The y axis is inverted because the key's dy is subtracted, so pressing up
                    // lowers the row index.
                    CCPoint newpoint = new CCPoint(currentPoint.x + dx, currentPoint.y - dy);
                    if (newpoint.x < 0)
                    {
                        // Stepping left of column 0 moves the held object sprite next to the
                        // storage slot and hides the highlight off-screen. The x<0 check below
                        // then returns before the board cursor is moved.
                        stopActions();
                        currentPoint.x = -1;
                        current.position = makePoint(storage.x + size.height * 0.0916, storage.y - size.height * 0.05);
                        highlight.position = new CCPoint(-300, -300);
                    }
                    if (newpoint.y > 5)
                        return;
                    // Stepping right of column 5 moves to the side buttons. Row 5 is sound, row 4
                    // is high scores, and any lower row is the shop, with y pinned to 3. For
                    // example, (5,2) with dx=1 becomes (6,3) with the shop selected. The x>5 check
                    // below then returns.
                    if (newpoint.x > 5)
                    {
                        currentPoint = new CCPoint(6, newpoint.y);

                        if (newpoint.y == 5)
                            soundbutton.selected();
                        if (newpoint.y == 4)
                            highbutton.selected();
                        if (newpoint.y < 4)
                        {
                            shopbutton.selected();

                            
                            currentPoint.y = 3;
                        }
                    }
                    if (newpoint.x < 0)
                        return;
                    if (newpoint.y < 0)
                        return;
                    if (newpoint.x > 5)
                        return;
                    if (newpoint.y > 5)
                        return;
                    
                    // Places the held object sprite above tile (i, j) and the highlight on it. If
                    // the cell is empty, simulateMerging previews what placing currentInt there
                    // would do.
                    stopActions();
                    currentPoint = newpoint;
                    int i = (int)currentPoint.x;
                    int j = (int)currentPoint.y;
                    current.position = makePoint(tiles[i, j].position.x + objectXOffset - current.contentSize.width, tiles[i, j].position.y + objectYOffset - current.contentSize.height + size.height * 0.025);
                    highlight.position = new CCPoint(tiles[i, j].position.x, tiles[i, j].position.y);
                    if (objectsN[(int)currentPoint.x, (int)currentPoint.y] == -1)
                        simulateMerging(i, j, currentInt);
                }
            }
        }

        /// <summary>
        /// Returns the first selected shop button, scanning i then j, or null when none is
        /// selected.
        /// </summary>
        public CCMenuItem getmenuitem()
        {
            int i = 0;
            int j = 0;
            for (i = 0; i < 3; i++)
                for (j = 0; j < 2; j++)
                    if (buttons[i, j].Selected == true)
                        return buttons[i, j];

            return null;
        }

        /// <summary>
        /// Asks tryMatch1 for a match at (i, j); a negative result means no merge, and 0 is
        /// returned. Otherwise each cell in toMerge1 is scored as (v*v+1)*5*count. For example,
        /// three cells of value 2 give 25*3 = 75 each, 225 in total. Each cell's score is also
        /// added through addPoints.
        /// </summary>
        public int mergeObjectsAt(int i, int j, int number)
        {
            int merged = 0;

            int mergeNum = tryMatch1(i, j, number);

            if (mergeNum >= 0)
            {
                for (int n = 0; n < toMerge1.Count(); n++)
                {
                    int x = (int)toMerge1.ElementAt(n).x;
                    int y = (int)toMerge1.ElementAt(n).y;

                    // The score has to be read before the cell is cleared to -1 a few lines below,
                    // or it would be computed from the empty value.
                    merged += (objectsN[x, y] * objectsN[x, y] + 1) * 5 * toMerge1.Count();

                    tiles[x, y].Opacity = 0;

                    addPoints((objectsN[x, y] * objectsN[x, y] + 1) * 5 * toMerge1.Count());
                    
                    objectsN[x, y] = -1;
                    // Matched sprites slide to the merge cell and fade out over 0.5 s. Only their
                    // grid values are cleared; the sprites stay in the grid.
                    objects[x, y].runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(tiles[i, j].position.x + objectXOffset, tiles[i, j].position.y + objectYOffset)));
                    objects[x, y].runAction(CCFadeTo.actionWithDuration(0.5f, 0));
                }

                // The merged object's value is number+1+mergeNum. Its sprite file is the resources
                // prefix followed by that value, so each value needs a matching image.
                String path = this.resources + (number + 1 + mergeNum);
                tiles[i, j].Opacity = 255;
                objectsN[i, j] = number + 1 + mergeNum;
                objects[i, j] = CCSprite.spriteWithFile(path);
                objects[i, j].position = new CCPoint(tiles[i, j].position.x + objectXOffset, tiles[i, j].position.y + objectYOffset);
                grid.addChild(objects[i, j]);

                return merged;
            }

            return 0;
        }

        /// <summary>
        /// Acts on the current selection. Checks run in a fixed order (tutorial, about, market
        /// popup, main menu, then the in-game panels and board), and only the first match is
        /// handled.
        /// </summary>
        public void keyput()
        {
            
            if (tutimage != null && this.children.Contains(tutimage))
            {
                nextTutorialPage(null);
                return;
            }

            if (aboutopen)
            {
                closeabout(null);
                return;
            }

            if (marketpr != null)
            {
                // OK only closes the popup. The other item closes it and then calls checkifcanbuy.
                if (marketokitem.Selected)
                    cleanmarketpopup(null);
                else
                {
                    cleanmarketpopup(null);
                    checkifcanbuy();
                }
                   
                return;
            }

            if (!gameLoaded)
            {
                if (menuPoint.x == -1)
                {
                    loadg(null);
                    return;
                }
                else 
                if (menuPoint.x == 0)
                {
                    opentut(null);
                    return;
                }
                else 
                if (menuPoint.x == 1)
                {
                    openabout(null);
                    return;
                }
            }
            if (gameLoaded)
            {
                // Closing the game over panel starts a new board; the key press ends there.
                if (this.children.Contains(gameoverbg))
                {
                    closeGameOver(null);
                    return;
                }

                if (this.children.Contains(nocashbg))
                {
                    closeNoCash(null);
                    return;
                }

                if (this.children.Contains(connectionproblem))
                {
                    cleanUpConnectionProblem(null);
                    return;
                }

                if (this.children.Contains(shopproblem))
                {
                    closeShopProblem(null);
                    return;
                }

                if (this.children.Contains(shopbg))
                {
                    if (pCloseItemShop.Selected)
                    {
                        closeShop(null);
                        return;
                    } else
                    if (checkTrial())
                    {
                        marketPopup(false);
                        return;
                    }

                    CCMenuItem menuitem = getmenuitem();
                    if (menuitem == null)
                        return;

                    int tag = menuitem.tag;
                    // Each shop tag has a fixed price, and the cash check comes first. Tags 0 to 3
                    // cost 10, 35, 125 and 450 and pass the same number to changeCurrent. Tags 4
                    // and 5 cost 2200 and 4800 and pass 12 and 13. Too little cash calls nocash
                    // and spends nothing.
                    switch (tag)
                    {
                        case 0:
                            if (cash >= 10)
                            {
                                decCash(10);
                                changeCurrent(0);
                            }
                            else
                                nocash();
                            break;
                        case 1:
                            if (cash >= 35)
                            {
                                decCash(35);
                                changeCurrent(1);
                            }
                            else
                                nocash();
                            break;
                        case 2:
                            if (cash >= 125)
                            {
                                decCash(125);
                                changeCurrent(2);
                            }
                            else
                                nocash();
                            break;
                        case 3:
                            if (cash >= 450)
                            {
                                decCash(450);
                                changeCurrent(3);
                            }
                            else
                                nocash();
                            break;
                        case 4:
                            if (cash >= 2200)
                            {
                                decCash(2200);
                                changeCurrent(12);
                            }
                            else
                                nocash();
                            break;
                        case 5:
                            if (cash >= 4800)
                            {
                                decCash(4800);
                                changeCurrent(13);
                            }
                            else
                                nocash();
                            break;
                        default:
                            break;
                    }
                    unselectbuttons();
                    return;
                }

                if (this.children.Contains(highbg))
                {
                    cleanUpHighScores(null);
                    return;
                }

                if (shopbutton.Enabled)
                {
                    // The confirm key acts on the cursor's zone: the storage slot at x<0, the side
                    // buttons at x>5, otherwise the board cell.
                    if (currentPoint.x < 0)
                    {
                        checkStorage();
                        return;
                    }
                    if (currentPoint.x > 5)
                    {
                        menuPoint = new CCPoint(0, 0);
                        if (currentPoint.y == 5)
                        {
                            turnsounds(null);
                            soundbutton.selected();
                        }
                        if (currentPoint.y == 4)
                        {
                            openHigh(null);
                        }
                        if (currentPoint.y < 4)
                        {
                            openShop(null);

                            // After opening the shop, the first item is selected if the buttons
                            // exist. Setting currentPoint.y to 3 keeps the board cursor on the
                            // shop row for when the shop closes.
                            if (buttons[0, 0] != null)
                            {
                                buttons[0, 0].selected();
                                currentPoint.y = 3;
                            }
                        }
                        return;
                    }
                    // Placement rule: an object with currentInt 13 needs an occupied cell, and any
                    // other object needs an empty one.
                    if ((currentInt != 13 && objectsN[(int)currentPoint.x, (int)currentPoint.y] == -1) || (currentInt == 13 && objectsN[(int)currentPoint.x, (int)currentPoint.y] != -1))
                        putcandy(null, new CCPoint(currentPoint.x, currentPoint.y));
                }
            }
        }

        /// <summary>
        /// Each play method plays its named effect only while soundsEnabled is true.
        /// </summary>
        public void playPut()
        {
            if (soundsEnabled)
                CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect(CCFileUtils.fullPathFromRelativePath("stawianie"));
        }

        public void playMerge()
        {
            if (soundsEnabled)
                CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect(CCFileUtils.fullPathFromRelativePath("zlaczanie"));
        }

        public void playButton()
        {
            if (soundsEnabled)
                CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect(CCFileUtils.fullPathFromRelativePath("przycisk"));
        }

        /// <summary>
        /// The splash is removed only after both setCanSplash has run and splash is still set. This
        /// keeps removeSplash from running before it is allowed, or a second time.
        /// </summary>
        public void initaftersplash(CCObject sender)
        {
            if (cansplash && splash)
                removeSplash();
        }

        /// <summary>
        /// A white particle burst that fades to alpha 0.2 and lasts hypnoFlight/7.
        /// </summary>
        private void explodelete(int x, int y)
        {
            // Like the one in explo, this emitter removes itself from the layer once it finishes.
            CCParticleSystem emitter = new CCParticleSystemQuad();
            emitter.initWithFile("lavaflow");
            emitter.IsBlendAdditive = true;
            emitter.Duration = hypnoFlight / 7;
            emitter.IsAutoRemoveOnFinish = true;
            emitter.StartColor = new ccColor4F(1, 1, 1, 1);
            emitter.EndColor = new ccColor4F(1, 1, 1, 0.2f);
            this.addChild(emitter);
            CCPoint offset = makePoint(-tiles[0, 0].contentSize.width / 2, -tiles[0, 0].contentSize.height / 2);

            // Both emitters offset by +25 minus half of tile (0,0)'s size. For a 50 by 50 tile
            // this cancels out and the burst sits exactly at (x, y).
            emitter.position = makePoint(x + 25 + offset.x, y + 25 + offset.y);
        }

        /// <summary>
        /// Particle lifetime grows with num: for example, num 3 gives 0.6 s. A cristal burst keeps
        /// the effect file's own end colour, while any other gets a cyan-tinted end colour.
        /// </summary>
        private void explo(int x, int y, int num, bool cristal)
        {
            CCParticleSystem emitter = new CCParticleSystemQuad();
            emitter.initWithFile("lavaflow");
            emitter.IsBlendAdditive = true;
            emitter.Duration = hypnoFlight / 7;
            emitter.IsAutoRemoveOnFinish = true;
            if (!cristal)
                emitter.EndColor = new ccColor4F(0.5f, 1, 1, 1);
            emitter.Life = 0.2f * num;

            CCPoint offset = makePoint(-tiles[0, 0].contentSize.width / 2, -tiles[0, 0].contentSize.height / 2);
            this.addChild(emitter);
            emitter.position = makePoint(x + 25 + offset.x, y + 25 + offset.y);
        }
    }
}
