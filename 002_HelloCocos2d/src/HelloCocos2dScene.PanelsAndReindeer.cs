namespace HelloCocos2d
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using cocos2d;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using CocosDenshion;

    public partial class HelloCocos2dScene : CCLayer
    {
        /// <summary>
        /// Covers the screen with the animated loading panel and disables the highscore and shop
        /// buttons until removeloading() runs.
        /// </summary>
        private void showloading()
        {
            //disable
            highbutton.Enabled = false; //highscore
            shopbutton.Enabled = false; //shop
            CCSprite loading_bg = CCSprite.spriteWithFile(resources + "loading_bg");
            loading = CCNode.node();
            loading.addChild(loading_bg); //background sprite for "cosy"
            // Reset here so the frame-driven loading work starts its idle count from zero each
            // time the panel is shown.
            loadcounter = 0;//work around for CPU intensive code. Idle between CPU calculation and loading animation; once completed, trigger animation
            // Three dark sprites sit under three lit sprites at the same x offsets; the lit ones
            // are faded in one after another to make the animation.
            CCSprite cosyA = CCSprite.spriteWithFile(resources + "loading_0");
            CCSprite cosyB = CCSprite.spriteWithFile(resources + "loading_0");
            CCSprite cosyC = CCSprite.spriteWithFile(resources + "loading_0");
            CCSprite cosy_lightA = CCSprite.spriteWithFile(resources + "loading_1");
            CCSprite cosy_lightB = CCSprite.spriteWithFile(resources + "loading_1");
            CCSprite cosy_lightC = CCSprite.spriteWithFile(resources + "loading_1");
            cosyA.position = makePoint(-52, -8);
            cosyB.position = makePoint(-2, -8); //this is how i did my custom animation
            cosyC.position = makePoint(48, -8);
            cosy_lightA.position = makePoint(-52, -8); //i mean, there probably is a way so that only
            cosy_lightB.position = makePoint(-2, -8); //three sprites are used
            cosy_lightC.position = makePoint(48, -8);
            cosy_lightA.Opacity = 0;
            cosy_lightB.Opacity = 0;
            cosy_lightC.Opacity = 0;
            // The tag is the index of each lit sprite, so updateloading can find which one just
            // faded in and move on to the next.
            cosy_lightA.tag = 0;
            cosy_lightB.tag = 1;
            cosy_lightC.tag = 2;
            loading.addChild(cosyA);
            loading.addChild(cosyB);
            loading.addChild(cosyC);
            loading.addChild(cosy_lightA);
            loading.addChild(cosy_lightB);
            loading.addChild(cosy_lightC);
            CCActionInterval actionA = CCFadeIn.actionWithDuration(0.5f);
            // Only the first lit sprite is started here; updateloading is called when its fade
            // ends and drives the rest of the cycle.
            cosy_lightA.runAction(CCSequence.actions(actionA, CCCallFuncN.actionWithTarget(this, updateloading)));
            loading.position = makePoint(windowspos[resolution], size.height / 2);
            this.addChild(loading);
            // Puts the loading panel above every other child so it covers the board.
            this.reorderChild(loading, this.children.Count);
            // If the game-over panel is up, it is placed just under the loading panel so it stays
            // above the board but does not cover the animation.
            if (gameoverbg != null && children.Contains(gameoverbg))
            {
                this.reorderChild(gameoverbg, loading.zOrder - 1);
            }

        }
        /// <summary>
        /// Buttons are enabled again only when no game-over panel is showing, because that panel
        /// keeps both buttons disabled until it is closed.
        /// </summary>
        private void removeloading()
        {
            //enable buttons
            if (gameoverbg == null || !children.Contains(gameoverbg))
            {
                highbutton.Enabled = true;
                shopbutton.Enabled = true;
            }
            removeChild(loading, true);
        }
        private void showConnectionProblem()
        {
            // Builds the panel only when none exists yet, so repeated connection failures do not
            // stack panels. The Contains check only runs while the field is null.
            if (connectionproblem == null && !children.Contains(connectionproblem))
            {
                //disable
                shopbutton.Enabled = false; //shop

                connectionproblem = CCSprite.spriteWithFile(resources + "no_connection_bg");

                okItem = CCMenuItemImage.itemFromNormalImage(
                                            resources + "ok_button",
                                            resources + "ok_button_focused",
                                            this,
                                            cleanUpConnectionProblem);

                connectionproblem.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);

                CCMenu menu = CCMenu.menuWithItems(okItem);
                // The OK button goes at horizontal centre and about 34% up the panel, lowered by a
                // sixth of the button height.
                menu.position = makePoint(connectionproblem.contentSize.width / 2, (connectionproblem.contentSize.height * 0.341) - (okItem.contentSize.height / 6));
                
                connectionproblem.addChild(menu);
                connectionproblem.Opacity = 0;
                this.addChild(connectionproblem);
                connectionproblem.runAction(CCFadeTo.actionWithDuration(0.5f, 255));
                // Moved to the top so it draws above the shop and game-over panels.
                this.reorderChild(connectionproblem, this.children.Count);//set to top-most layer
            }
        }
        /// <summary>
        /// OK on the game-over panel. It turns the shop back on before closeGameOver runs. The
        /// highscore button is left to closeGameOver.
        /// </summary>
        private void updateGameOver(CCObject pSender)
        {
            playButton();
            shopbutton.Enabled = true; //enable the shop
            closeGameOver(null);
        }
        private void closeNoCash(CCObject pSender)
        {
            playButton();
            // All actions are stopped before removal so no fade or queued callback runs on a
            // sprite that has been removed.
            nocashbg.stopAllActions(); //was messing with CCFadeTo, CCSequence and CCCallFunc
            removeChild(nocashbg, true);
            // Cleared so buyItem can tell that no not-enough-cash panel is open.
            nocashbg = null;
        }
        /// <summary>
        /// Shown by buyItem when cash is too low. buyItem ignores further purchases while this
        /// panel is open.
        /// </summary>
        private void nocash()
        {
            nocashbg = CCSprite.spriteWithFile(resources + "not_enough_cash_bg");
            nocashbg.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);
            CCMenuItemImage pCloseItem = CCMenuItemImage.itemFromNormalImage(
                                            resources + "ok_button",
                                            resources + "ok_button_focused",
                                            this,
                                            closeNoCash);
            CCMenu menu = CCMenu.menuWithItems(pCloseItem);
            menu.position = makePoint(nocashbg.contentSize.width / 2, nocashbg.contentSize.height * 0.341);
            nocashbg.addChild(menu);
            this.addChild(nocashbg);
            nocashbg.Opacity = 0;
            nocashbg.runAction(CCFadeTo.actionWithDuration(0.1f, 255));
        }
        /// <summary>
        /// Builds the end-of-game panel with the cash earned this round and an editable name label,
        /// then disables shop and highscore.
        /// </summary>
        private void gameover()
        {
            if (soundsEnabled)
            {
                SimpleAudioEngine.sharedEngine().playEffect(CCFileUtils.fullPathFromRelativePath("victory"));
            }
            gameoverbg = CCSprite.spriteWithFile(resources + "game_complete_bg");
            gameoverbg.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);
            //create temporary close button
            pCloseItemG = CCMenuItemImage.itemFromNormalImage(
                                            resources + "close_shop",
                                            resources + "close_shop_focused",
                                            this,
                                            closeGameOver);
            // Puts the close button near the top-right corner of the panel, measured from the menu
            // origin at the panel centre.
            pCloseItemG.position = makePoint(gameoverbg.contentSize.width / 2 - (pCloseItemG.contentSize.width * 1.2), gameoverbg.contentSize.height / 2 - (pCloseItemG.contentSize.height * 0.8));
            okItemG = CCMenuItemImage.itemFromNormalImage(
                                         resources + "ok_button",
                                         resources + "ok_button_focused",//used to flicker like hell; what i have to do to solve the problem is add a different picture to the
                                         this,                            //activated position; because it will just load the normal picture but never change it to the activated or focused one
                                         updateGameOver);
            // Puts the OK button near the bottom edge, one and a half button heights above it.
            okItemG.position = makePoint(0, -(gameoverbg.contentSize.height / 2) + (okItemG.contentSize.height * 1.5));
            // Cash earned this game. Spending can leave cash below startcash, so the value is
            // clamped at zero. For example, startcash 500 and cash 420 shows 0.
            int cashex = cash - startcash;
            if (cashex < 0)
                cashex = 0;
            CCLabelBMFont lblGocash = CCLabelBMFont.labelWithString(cashex.ToString(), resources + "debbr");
            lblGocash.position = new CCPoint(gameoverbg.contentSize.width / 2 - size.width / 200, gameoverbg.contentSize.height / 3 + goPointLabel[resolution]);
            // The label starts with the token made from the score and is replaced by the typed
            // name once it passes validation.
            nameLabel = CCLabelBMFont.labelWithString(gettoken(points), resources + "deb");
            nameLabel.position = makePoint(gameoverbg.contentSize.width / 2, gameoverbg.contentSize.height / 2);
            // Tag 114 is how ccTouchEnded finds the name label that opens the text entry.
            nameLabel.tag = 114;
            CCMenu menu = CCMenu.menuWithItems(okItemG, pCloseItemG);
            menu.position = new CCPoint(gameoverbg.contentSize.width / 2, gameoverbg.contentSize.height / 2);
            gameoverbg.addChild(menu);
            gameoverbg.addChild(nameLabel);
            gameoverbg.addChild(lblGocash);
            this.addChild(gameoverbg);
            //if game on finsh disable both buttons ;)
            shopbutton.Enabled = false;
            highbutton.Enabled = false;

        }
        /// <summary>
        /// Accepts ASCII letters only. char.IsLetter would also let accented and other Unicode
        /// letters through.
        /// </summary>
        static bool IsAsciiLetter(char c)
        {
            return ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'));
        }
        /// <summary>
        /// Accepts ASCII digits only, for the same reason as IsAsciiLetter.
        /// </summary>
        static bool IsAsciiDigit(char c)
        {
            return (c >= '0' && c <= '9');
        }
        /// <summary>
        /// Callback for the on-screen keyboard. An empty or cancelled entry (null) leaves the name
        /// unchanged.
        /// </summary>
        private void OnEndShowKeyboardInput(IAsyncResult result)
        {
            String s = Guide.EndShowKeyboardInput(result);
            if (s != null && s.Length > 0)
            {
                bool show = false;
                //shop button disabled
                shopbutton.Enabled = false;
                

                int i = 0;
                // Any character that is not an ASCII letter or digit is removed everywhere it
                // occurs, and the error panel is flagged. For example, "ab c!" becomes "abc".
                foreach (char c in s)
                {
                    if (!IsAsciiLetter(c) && !IsAsciiDigit(c))
                    {
                        s = s.Replace(c.ToString(), string.Empty);
                        show = true;
                    }
                    i++;
                }
                i = 0;
                // Runs over the string after the first pass, so '|' and '&' have already been
                // removed above and this loop never finds them.
                foreach (char c in s)
                {
                    if (c == '|')
                    {
                        s = s.Remove(i, 1);
                        show = true;
                        
                    }
                    if (c == '&')
                    {
                        s = s.Remove(i, 1);
                        show = true;
                    }
                    i++;
                }
                // Names longer than 15 characters are rejected, but they are not shortened.
                if (s.Length > 15)
                {
                    show = true;
                }
                //call the unselectbuttonsG() function to highlight "okay" button on the game over sprite
                //call it before evaluating for errors; some nontrivial error handling (that i am somewhat to lazy to take care of)
                //requires that the okay button on the game over sprite be enabled
                unselectbuttonsG();
                // When anything was removed or the name is too long, the label keeps its old text
                // and the problem panel is shown instead.
                if (show)
                {
                    showcharproblem();
                }
                else
                {
                    nameLabel.setString(s);
                }
            }
        }
        private void closeShop(CCObject pSender)
        {
            playButton();
            shopbutton.Enabled = true; //enable the shop
            highbutton.Enabled = true;
            removeChild(shopbg, true);
        }
        private void cleanupSprite(CCNode sender)
        {
            removeChild(sender, true);
        }
        /// <summary>
        /// The button tag picks the item. Tags 0 to 3 cost 10, 35, 125 and 450. Tags 4 and 5 cost
        /// 2200 and 4800 and set item 12 or 13, not their own tag.
        /// </summary>
        private void buyItem(CCObject pSender)
        {
            playButton();
            // While the not-enough-cash panel is open, taps still play the click sound but buy
            // nothing.
            if (nocashbg == null || !children.Contains(nocashbg))
            {
                int item = ((CCMenuItemImage)pSender).tag;
                switch (item)
                {
                    // The cash check comes before decCash, so a purchase never leaves cash
                    // negative.
                    case 0: if (cash >= 10) { decCash(10); changeCurrent(0); } else { nocash(); } break;
                    case 1: if (cash >= 35) { decCash(35); changeCurrent(1); } else { nocash(); } break;
                    case 2: if (cash >= 125) { decCash(125); changeCurrent(2); } else { nocash(); } break;
                    case 3: if (cash >= 450) { decCash(450); changeCurrent(3); } else { nocash(); } break;

                    case 4: if (cash >= 2200) { decCash(2200); changeCurrent(12); } else { nocash(); } break; //both 2200 and 4800 are rerefereced to change 
                    case 5: if (cash >= 4800) { decCash(4800); changeCurrent(13); } else { nocash(); } break; //the object bg image
                }
            }
        }
        private void openShop(CCObject pSender)
        {
            playButton();
            // Items 10 and 11 are the two reindeer kinds. While one of them is the current item
            // the shop does not open and a warning is shown instead.
            if (currentInt == 11 || currentInt == 10)
            {
                showshopproblem();
                return;
            }
            shopbutton.Enabled = false; //disable the shop
            highbutton.Enabled = false; //disable the highscore menu
            shopbg = CCSprite.spriteWithFile(resources + "shop");
            shopbg.position = new CCPoint(trans.x + windowspos[resolution], trans.y + size.height / 2);
            //create temporary close button
            pCloseItemShop = CCMenuItemImage.itemFromNormalImage(
                                            resources + "close_shop",
                                            resources + "close_shop_focused",
                                            this,
                                            closeShop);
            pCloseItemShop.position = makePoint(pCloseItemShop.contentSize.width / 2, -1 * (pCloseItemShop.contentSize.height * 0.85)); //close button location

            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 2; j++)//i'd prefer to make a shop item class, but don't have enough time to learn what exactly i need to do it and how to get the list of members (or
                {                          //handles, however you call them) to work
                    buttons[i, j] = CCMenuItemImage.itemFromNormalImage(
                                            resources + "buy",
                                            resources + "buy_focused",
                                            this,
                                            buyItem);
                    // Tags run 0-2 on the top row (j=0) and 3-5 on the bottom row, which is what
                    // the switch in buyItem expects.
                    buttons[i, j].tag = i + j * 3;
                }

            // Offsets are taken from the menu origin. Columns sit at -62.5%, -31% and +0.1% of the
            // shop width, and rows at -50.9% and -92.4% of its height.
            buttons[0, 0].position = makePoint(-shopbg.contentSize.width * 0.625, -shopbg.contentSize.height * 0.509 - (size.width * 0.006));//big ol' mess for x,y positions
            buttons[0, 1].position = makePoint(-shopbg.contentSize.width * 0.625, -shopbg.contentSize.height * 0.924 - (size.width * 0.006));
            buttons[1, 0].position = makePoint(-shopbg.contentSize.width * 0.310, -shopbg.contentSize.height * 0.509 - (size.width * 0.006));
            buttons[1, 1].position = makePoint(-shopbg.contentSize.width * 0.310, -shopbg.contentSize.height * 0.924 - (size.width * 0.006));
            buttons[2, 0].position = makePoint(shopbg.contentSize.width * 0.001, -shopbg.contentSize.height * 0.509 - (size.width * 0.006));
            buttons[2, 1].position = makePoint(shopbg.contentSize.width * 0.001, -shopbg.contentSize.height * 0.924 - (size.width * 0.006));

            CCMenu menu = CCMenu.menuWithItems(
                                                    buttons[0, 0],
                                                    buttons[1, 0],
                                                    buttons[2, 0],
                                                    buttons[0, 1],
                                                    buttons[1, 1],
                                                    buttons[2, 1],
                                                    pCloseItemShop
                                                );
            // The menu is centred on the panel, then shifted by movemenu.
            menu.position = new CCPoint((shopbg.contentSize.width / 2) + movemenu.x, (shopbg.contentSize.height / 2) + movemenu.y);

            shopbg.addChild(menu);
            this.addChild(shopbg);
            shopbg.Opacity = 0;
            shopbg.runAction(CCFadeTo.actionWithDuration(0.1f, 255));
        }
        public override bool ccTouchBegan(CCTouch touch, CCEvent eventt)
        {
            // The touch is converted to GL coordinates so it can be compared with node positions
            // later.
            startPoint = CCDirector.sharedDirector().convertToGL(touch.locationInView(touch.view()));
            dragged = false;
            // Returning true claims the touch so that the move and end events are delivered to
            // this layer.
            return true;
        }
        /// <summary>
        /// A cell is free to move if any of its four neighbours is empty (-1) or holds val. Edge
        /// cells only check the neighbours that exist on the 6x6 grid.
        /// </summary>
        private bool stuck(int x, int y, int val)
        {
            if (x > 0) { if (objectsN[x - 1, y] == -1 || objectsN[x - 1, y] == val) { return false; } }
            if (x < 5) { if (objectsN[x + 1, y] == -1 || objectsN[x + 1, y] == val) { return false; } }
            if (y < 5) { if (objectsN[x, y + 1] == -1 || objectsN[x, y + 1] == val) { return false; } }
            if (y > 0) { if (objectsN[x, y - 1] == -1 || objectsN[x, y - 1] == val) { return false; } }
            return true;
        } //returns true if the chosen object on the grid cannot move horizontally or vertically, false if it can

        private void moveReindeer(int i, int j, int x, int y)
        {
            /*
			 <param name="i">current row in array</param>
			 <param name="j">current column in array</param>
			 <param name="x">destination row in array</param>
			 <param name="y">destination column in array</param>
             * update new array to store new reindeer position
             * remove reindeer sprite from grid
             * create new sprite for new position-stored reindeer
             * rotate new sprite when it has reached the new position
            */
            objectsN[x, y] = objectsN[i, j]; //update destination storage
            objectsN[i, j] = -1;//update origin
            grid.removeChild(objects[i, j], true); //get rid of the sprite at the source
            // The sprite starts at the source tile and slides to the destination, so the grid slot
            // is updated before the animation plays.
            objects[x, y] = CCSprite.spriteWithFile(resources + "10");//create new sprite
            objects[x, y].position = new CCPoint(tiles[i, j].position.x + objectXOffset, tiles[i, j].position.y + objectYOffset);
            // The four tilts of 27, -45, 45 and -27 degrees add up to zero, so the reindeer ends
            // upright. They take half of hypnoFlight in total, the same time as the move.
            float rotationX = (hypnoFlight / 8);
            CCActionInterval actionMove = CCMoveTo.actionWithDuration((hypnoFlight / 2), makePoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset));//x, y therefore the target;
            CCActionInterval action = CCRotateBy.actionWithDuration(rotationX, 27);
            CCActionInterval action1 = CCRotateBy.actionWithDuration(rotationX, -45);
            CCActionInterval action2 = CCRotateBy.actionWithDuration(rotationX, 45);
            CCActionInterval action3 = CCRotateBy.actionWithDuration(rotationX, -27);
            objects[x, y].runAction(CCSequence.actions(action, action1, action2, action3));
            objects[x, y].runAction(actionMove);
            grid.addChild(objects[x, y]);
        }
        /// <summary>
        /// Keeps bezier control points inside a fixed region, x from 250 to 570 and y from 0 to
        /// 470, so the flight arc stays on screen.
        /// </summary>
        private float checkBoundsX(float f)
        {
            if (f < 250)
                return 250;
            if (f > 570)
                return 570;
            return f;
        }
        private float checkBoundsY(float f)
        {
            if (f < 0)
                return 0;
            if (f > 470)
                return 470;
            return f;
        }
        private void moveHypnoReindeer(int i, int j, int x, int y)
        {
            /*
			 <param name="i">current row in array</param>
			 <param name="j">current column in array</param>
			 <param name="x">destination row in array</param>
			 <param name="y">destination column in array</param>
			 works the same as the moveReindeer() function with a few exceptions*/
            
            objectsN[x, y] = objectsN[i, j]; //update storage
            objectsN[i, j] = -1;
            grid.removeChild(objects[i, j], true);
            // A plain node is the container here, so the sprite and both exhaust emitters rotate
            // and move together.
            objects[x, y] = CCNode.node();
            CCSprite hyp = CCSprite.spriteWithFile(resources + "11");
            objects[x, y].position = new CCPoint(tiles[i, j].position.x + objectXOffset, tiles[i, j].position.y + objectYOffset);
            CCParticleSystem engine = new CCParticleSystemQuad();
            engine.initWithFile("Phoenix");
            engine.IsBlendAdditive = true;
            CCParticleSystem engine1 = new CCParticleSystemQuad();
            engine1.initWithFile("Phoenix");
            engine1.position = makePoint(-hyp.contentSize.width / 2 + hyp.contentSize.height * 0.16129 + (size.height * 0.0125), (-hyp.contentSize.height / 2 + hyp.contentSize.height * 0.08602 + (size.height * 0.0155)));//some calculation to position the jetpack engines
            engine.position = makePoint(hyp.contentSize.width / 2 - hyp.contentSize.height * 0.16129 + (size.height * 0.0125), (-hyp.contentSize.height / 2 + hyp.contentSize.height * 0.08602 + (size.height * 0.0155)));
            engine1.IsBlendAdditive = true;
            engine1.Duration = hypnoFlight;
            engine.Duration = hypnoFlight;
            // The source factor is GL_SRC_ALPHA and the destination factor is GL_ONE, which gives
            // additive blending.
            engine.BlendFunc.src = 0x0302;
            engine.BlendFunc.dst = 1;
            objects[x, y].addChild(engine1, 0);
            objects[x, y].addChild(engine, 0);
            objects[x, y].addChild(hyp);
            CCSprite landingSpot = CCSprite.spriteWithFile(resources + "jetpack_spot");
            landingSpot.Opacity = 0;
            landingSpot.runAction(CCFadeIn.actionWithDuration(0.25f));
            CCActionInterval scaleA = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 0.95f));
            CCActionInterval scaleB = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 1f));
            CCActionInterval scaleC = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 0.95f));
            CCActionInterval scaleD = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 1f));
            CCActionInterval scaleE = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 0.95f));
            CCActionInterval scaleF = CCEaseBackOut.actionWithAction(CCScaleTo.actionWithDuration(0.33f, 1f));
            landingSpot.runAction(
            CCSequence.actions(
            scaleA,
            scaleB,
            scaleC,
            scaleD,
            scaleE,
            scaleF,
            CCFadeOut.actionWithDuration(0.25f),
            CCCallFuncN.actionWithTarget(this, cleanLabel)));//animation for glow on the spot where the hypno reindeer is to land
            landingSpot.runAction(CCFadeIn.actionWithDuration(0.25f));
            landingSpot.position = makePoint(tiles[x, y].position.x, tiles[x, y].position.y);
            highlightPanel.addChild(landingSpot);

            // The source tile position, with its x and y cut to whole numbers.
            CCPoint start = new CCPoint((int)tiles[i, j].position.x, (int)tiles[i, j].position.y);
            // The y change bends the arc sideways and the absolute x change lifts it.
            int dx = (int)(tiles[x, y].position.x - tiles[i, j].position.x);
            int dy = (int)(tiles[x, y].position.y - tiles[i, j].position.y);

            ccBezierConfig bezier = new ccBezierConfig();
            bezier.controlPoint_1 = makePoint(checkBoundsX(start.x + dy / 2), checkBoundsY(start.y + Math.Abs(dx / 2)));
            bezier.controlPoint_2 = makePoint(checkBoundsX(start.x + dy / 2), checkBoundsY(start.y + Math.Abs(dx / 2)));
            bezier.endPosition = makePoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset);

            // The tilt grows with horizontal distance. A 570-pixel move tilts 60 degrees, and it
            // is undone over the second half of the flight.
            float rotationX = dx / 570f * 60;//calculates the angle from the horizontal delta
            CCActionInterval action = CCRotateBy.actionWithDuration((hypnoFlight / 2), rotationX);
            CCActionInterval action1 = CCRotateBy.actionWithDuration((hypnoFlight / 2), -rotationX);//reverses the original angle
            objects[x, y].runAction(CCSequence.actions(action, action1));

            CCActionInterval bezierForward = CCBezierTo.actionWithDuration(hypnoFlight, bezier);
            objects[x, y].runAction(bezierForward);

            grid.addChild(objects[x, y]); //to hold hypnoreindeer objects
        }
        /// <summary>
        /// Scans row by row from [0,0] and returns the first empty cell, or (-1,-1) when the board
        /// is full.
        /// </summary>
        private CCPoint getfree()
        {
            for (int i = 0; i < 6; i++) //the sequence starts with the topmost corner and goes to row, and moves on to colum, as in descending order from left to right
            {
                for (int j = 0; j < 6; j++)
                {
                    if (objectsN[i, j] == -1)
                        return new CCPoint(i, j);
                }
            }
            return new CCPoint(-1, -1);
        }
        /// <summary>
        /// The game is over only when no cell holds -1.
        /// </summary>
        private bool isGameOver()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (objectsN[i, j] == -1)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// One turn for the reindeer. Highlights not tagged 33 fade out and are removed. Each
        /// walking reindeer (10) takes one step to an empty neighbour, and each flying reindeer
        /// (11) jumps to a random empty cell.
        /// </summary>
        private void moveReindeers()
        {
            for (int i = 0; i < highlightPanel.children.Count; i++)
            {
                if (highlightPanel.children.ElementAt(i).tag != 33)
                {
                    CCActionInterval action = CCFadeOut.actionWithDuration(0.25f);
                    highlightPanel.children.ElementAt(i).runAction(CCSequence.actions(
                    action,
                    CCCallFuncN.actionWithTarget(this, cleanLabel))); //fade out and call method
                    
                }
            }
            bool moved = false;
            // Destinations are recorded so that a reindeer moved forward in the scan is not moved
            // a second time in the same turn.
            reindeersMoved.Clear();
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (indexOfPoint(reindeersMoved, new CCPoint(i, j)) == -1)  //skip reindeers that have already been moved in this cycle
                    {
                        if (objectsN[i, j] == 10)
                        {

                            // The retry loop below only ends after a move into an empty neighbour,
                            // so it must only be entered when such a neighbour exists. Otherwise
                            // it would never end.
                            if (stuck(i, j, -1) == false)
                            {
                                do
                                {
                                    moved = false;
                                    // A random direction is drawn again until it points at an
                                    // empty cell inside the grid. At most one of the four checks
                                    // can match a given v.
                                    int v = random.Next() % 4;
                                    //Determines where the reindeer can possibly move; while true, if the space is empty; if there are no empty spaces,
                                    //the reindeer will not move
                                    if (i > 0 && v == 0 && objectsN[i - 1, j] == -1) { reindeersMoved.Add(new CCPoint(i - 1, j)); moveReindeer(i, j, i - 1, j); moved = true; }
                                    if (i < 5 && v == 1 && objectsN[i + 1, j] == -1) { reindeersMoved.Add(new CCPoint(i + 1, j)); moveReindeer(i, j, i + 1, j); moved = true; }
                                    if (j < 5 && v == 2 && objectsN[i, j + 1] == -1) { reindeersMoved.Add(new CCPoint(i, j + 1)); moveReindeer(i, j, i, j + 1); moved = true; }
                                    if (j > 0 && v == 3 && objectsN[i, j - 1] == -1) { reindeersMoved.Add(new CCPoint(i, j - 1)); moveReindeer(i, j, i, j - 1); moved = true; }
                                } while (!moved);
                            }
                        }
                        else if (objectsN[i, j] == 11)
                        {
                            // A full board would make the random search below loop forever, so
                            // flying reindeer stay put then.
                            if (!isGameOver())
                            {
                                bool found = false;
                                int x;
                                int y;
                                do
                                {
                                    // Draws random cells until an empty one is found. This is
                                    // guaranteed to end because isGameOver showed at least one
                                    // cell is empty.
                                    x = random.Next() % 6;
                                    y = random.Next() % 6;
                                    
                                    if (objectsN[x, y] == -1)
                                    {
                                        found = true;
                                    }
                                } while (!found);
                                reindeersMoved.Add(new CCPoint(x, y));
                                moveHypnoReindeer(i, j, x, y);
                            }
                        }
                    }
                }
            }
        }
    }
}
