/*
 * Runs the player's moves on a board whose tiles are indexed 0 to 5 on each axis. The grid is held
 * in objectsN (a piece value per tile, -1 when empty), objects (the sprites) and tiles (the
 * backgrounds). putcandy puts the held piece (currentInt, drawn as current) on a tile and settles
 * diamond blasts, tryMatch merges and deer groups. It then draws the next piece with getNewCurrent
 * and moves it next to the move just made. checkStorage and checkStorage1 swap the held piece with
 * the storage slot (onStorage, -1 when empty) and rebuild the storage, held, preview and help
 * sprites. ccTouchEnded turns a short tap into putcandy and then checkStorage, and sends taps on
 * the game-over panel to name entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using cocos2d;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

using System.Xml.Serialization;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene : CCLayer
    {
        /* Checks if the user wants to put the recently picked up candy in (x,y) */
        public void putcandy(CCPoint end, CCPoint place)
        {
            // shuffle records that simulateMerging ran on the tile the next piece went to, so the
            // running actions are kept. placed and merged pick which sounds play at the end.
            bool shuffle = false;
            bool placed = false;
            bool merged = false;
            // Upper bounds are exclusive, so by default x and y each run from 0 to 5.
            int lowerxbound = 0;                                        /* Default bounds check the whole tile index range */
            int upperxbound = 6;
            int lowerybound = 0;
            int upperybound = 6;
            // A given place narrows both loops to one iteration on that tile, and the hit test
            // below is skipped.
            if (place != null)      /* but if a place is specified then boundaries must only check that tile */
            {
                lowerxbound = (int)place.x;
                upperxbound = (int)place.x+1;
                lowerybound = (int)place.y;
                upperybound = (int)place.y+1;
            }
            for (int x = lowerxbound; x < upperxbound; x++)
            {
                for (int y = lowerybound; y < upperybound; y++)
                {
                    // The hit zone is a box offset left of and below the tile position. For a tile
                    // 100 wide at x 500, a touch counts when its x lies from 420.6 to 468.65. Only
                    // the first tile hit is handled, because every path through this block
                    // returns.
                    if (place != null || ((end.x >= tiles[x, y].position.x - tiles[x, y].contentSize.width*0.794) && ((end.x <= tiles[x, y].position.x - tiles[x, y].contentSize.width*0.3135)) && (end.y <= tiles[x, y].position.y - tiles[x, y].contentSize.height * 0.16) && (end.y >= tiles[x, y].position.y - tiles[x, y].contentSize.height * 0.7628)))
                    {
                        // Set before any branch, so it names this tile even if nothing ends up
                        // placed here.
                        currentPoint = new CCPoint(x, y);

                        // Piece 13 only acts on an occupied tile. On an empty tile neither branch
                        // runs and the method returns doing nothing.
                        if (currentInt == 13 && objectsN[x, y] != -1)       /* dimond candy put it in an occupied tile  */
                        {
                            /* candy explodes, empty tile, normal new candy regeneration check */
                            placed = true;

                            // Opacity 0 hides the tile background, the same way every other
                            // emptied tile here is shown.
                            tiles[x, y].Opacity = 0;

                            // The value is cleared at once so the grid reads as empty while the
                            // old sprite is still fading out over 0.5 seconds.
                            objectsN[x, y] = -1;
                            objects[x, y].runAction(CCFadeTo.actionWithDuration(0.5F, 0));
                            objects[x, y].removeAllChildrenWithCleanup(true);
                            // moveReindeers runs after the tile is emptied, so it sees the freed
                            // space.
                            moveReindeers();
                            // Pick a new candy and place it in a free tile
                            
                            getNewCurrent(false, false, -1, -1);
                            // The next piece is drawn over the blasted tile, offset by its own
                            // size and raised by 2.5% of the screen height. The code below checks
                            // whether it merges there.
                            current.position = makePoint(tiles[x, y].position.x + objectXOffset - current.contentSize.width, tiles[x, y].position.y + objectYOffset - current.contentSize.height + size.height * 0.025);
                            currentPoint = makePoint(x, y);

                            // Explode this singular candy
                            explodelete((int)tiles[x, y].position.x + objectXOffset, (int)tiles[x, y].position.y + objectYOffset);

                            highlight.position = tiles[x, y].position;
                            
                            // Concatenate candies
                            if (objectsN[x, y] == -1)
                            {
                                // Runs only when the tile is still empty after getNewCurrent and
                                // explodelete.
                                simulateMerging(x, y, currentInt);
                            }
                            shuffle = true;

                            // Returns early, so the game-over check, sounds and nearest-free-tile
                            // search below are skipped for a diamond blast.
                            return;
                        }
                        // The normal placement path. It needs an empty tile and any piece except
                        // 13.
                        if (objectsN[x, y] == -1 && currentInt != 13)
                        {
                            /* IF CRISTAL */
                            bool cristalCond = false;
                            int cristalNumber = -1;
                            // For piece 12, checkCristal decides which value it takes on here. -1
                            // leaves the piece as is.
                            if (currentInt == 12)  /* if last candy is cristal */
                            {
                                cristalCond = true;
                                // cristalCond is later passed to explo, and a cristal that finds
                                // no value is placed as value 0 further down.
                                cristalNumber = checkCristal(x, y);
                            }
                            /* END IF CRISTAL */

                            int retValue = -1;

                            int currInt = currentInt;

                            // When checkCristal gives a value, that value is matched in place of
                            // 12.
                            if (cristalNumber != -1)
                            {
                                currInt = cristalNumber;
                            }
                            else
                            {
                                objectsN[x, y] = -1;    /* temporary remove in case merge(in case stormy not remove because can be merged */
                            }

                            // A non-negative result counts as a match. The tiles that join in are
                            // then read from toMerge, and the new value is currInt + 1 + retValue.
                            retValue = tryMatch(x, y, currInt);

                            int totalpoints = 0;
                            if (retValue >= 0)
                            {
                                // The placed piece scores (currInt² + 1) × 5 × group size. With
                                // currInt 2 and three matched tiles this is (4 + 1) × 5 × 3 = 75,
                                // added once to the total shown and once to the score.
                                totalpoints += (currInt * currInt + 1) * 5 * toMerge.Count();
                                addPoints((currInt * currInt + 1) * 5 * toMerge.Count());
                                // Do merging animation
                                for (int i = 0; i < toMerge.Count(); i++)
                                {
                                    int xx = (int)toMerge.ElementAt(i).x;
                                    int yy = (int)toMerge.ElementAt(i).y;
                                    // Each matched tile scores by its own value. It must be read
                                    // here, before the line below sets it to -1, or every tile
                                    // would score as (1 + 1) × 5.
                                    totalpoints += (objectsN[xx, yy] * objectsN[xx, yy] + 1) * 5 * toMerge.Count();

                                    tiles[xx, yy].Opacity = 0;
                                    addPoints((objectsN[xx, yy] * objectsN[xx, yy] + 1) * 5 * toMerge.Count());
                                    // Each matched sprite slides to this tile and fades out over
                                    // 0.5 seconds. Its grid slot is emptied at once, but the
                                    // sprite is not removed from grid here.
                                    objectsN[xx, yy] = -1;
                                    // Move the candy of the tile to this one
                                    objects[xx, yy].runAction(CCMoveTo.actionWithDuration(0.5F, new CCPoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset)));
                                    objects[xx, yy].runAction(CCFadeTo.actionWithDuration(0.5F, 0));
                                    merged = true;
                                }
                                // A merge that would reach value 8 pays 10000 points and 500 cash
                                // and leaves the tile empty. For example, currInt 6 with retValue
                                // 1 gives 8.
                                if ((currInt + 1 + retValue) == 8)
                                {
                                    showpoints(tiles[x, y].position.x - current.contentSize.width, tiles[x, y].position.y, 10000 + totalpoints, 0);
                                    addCash(500);
                                    addPoints(10000);
                                    // No sprite is made for value 8, so the tile stays empty and
                                    // free for the next piece.
                                    objectsN[x, y] = -1;
                                }
                                else
                                {
                                    showpoints(tiles[x, y].position.x-current.contentSize.width, tiles[x, y].position.y, totalpoints, 0);
                                    // Sprite files are named by resources followed by the piece
                                    // number.
                                    string tempresource = resources + (currInt + 1 + retValue).ToString();
                                    tiles[x, y].Opacity = 255;
                                    objectsN[x, y] = currInt + 1 + retValue;
                                    objects[x, y] = CCSprite.spriteWithFile(tempresource);
                                    objects[x, y].position = new CCPoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset);
                                    grid.addChild(objects[x, y]);
                                }      
                                // The burst effect is sized by how many tiles merged.
                                explo((int)tiles[x, y].position.x + objectXOffset, (int)tiles[x, y].position.y + objectYOffset, toMerge.Count(),cristalCond);
                            }
                            else
                            {
                                // An unmatched cristal falls back to value 0. currentInt stays 12,
                                // so the deer tests below do not treat it as 10.
                                if (currentInt == 12)
                                {
                                    currInt = 0;
                                }

                                /* case cristal put and is red check if last color is one of the two rasta colors of the deer, if so aswell remove Deer*/
                                if (currentInt != 10 || !(stuck(x, y, 10) && stuck(x, y, 11)))
                                {
                                    // Any piece except 10 is always placed. Piece 10 is placed
                                    // unless stuck holds for both 10 and 11 at this tile, and then
                                    // it becomes a sleeping deer.
                                    objectsN[x, y] = currInt;
                                    // Values 10 and up show no tile background and give no points.
                                    // Below 10, placing scores (value + 1) × 10, so value 3 gives
                                    // 40.
                                    if (currInt < 10)
                                    {
                                        tiles[x, y].Opacity = 255;
                                        addPoints((objectsN[x, y] + 1) * 10);
                                        showpoints(tiles[x, y].position.x - current.contentSize.width, tiles[x, y].position.y, (objectsN[x, y] + 1) * 10, 0);
                                    }
                                    string tempresource = resources + currInt;
                                    objects[x, y] = CCSprite.spriteWithFile(tempresource);
                                    objects[x, y].position = new CCPoint(tiles[x, y].position.x + objectXOffset, tiles[x, y].position.y + objectYOffset);
                                    placed = true;
                                    grid.addChild(objects[x, y]);
                                }
                                else
                                {
                                    addSleepingDeer(x, y);
                                }
                            }
                            // After the move, toMerge is reused to collect the value-10 pieces
                            // that findObjects finds from this tile.
                            moveReindeers();
                            toMerge.Clear();
                            findObjects(x, y, 10, toMerge);
                            if (toMerge.Count() > 0)
                            {
                                // A lone value-10 piece found this way that is stuck with 11 turns
                                // into a sleeping deer.
                                if (toMerge.Count() == 1 && stuck((int)toMerge.ElementAt(0).x, (int)toMerge.ElementAt(0).y, 11))
                                {
                                    int tx = (int)toMerge.ElementAt(0).x;
                                    int ty = (int)toMerge.ElementAt(0).y;
                                    addSleepingDeer(tx, ty);
                                    placed = true;
                                }
                                else
                                {
                                    // The flag is set true again for each value-10 piece. It stays
                                    // true only if every piece in that piece's group passes
                                    // stuck(…, 11).
                                    bool mergedasleepingdeer = true;
                                    for (int z = 0; z < toMerge.Count(); z++)
                                    {
                                        if (objectsN[(int)toMerge.ElementAt(z).x, (int)toMerge.ElementAt(z).y] == 10)
                                        {
                                            List<CCPoint> elementstomerge = new List<CCPoint>();
                                            // Each value-10 entry is checked with its own group,
                                            // collected into a fresh list so toMerge is not
                                            // changed.
                                            findObjects((int)toMerge.ElementAt(z).x, (int)toMerge.ElementAt(z).y, 10, elementstomerge);
                                            mergedasleepingdeer = true;
                                            for (int a = 0; a < elementstomerge.Count(); a++)
                                            {
                                                if (!stuck((int)elementstomerge.ElementAt(a).x, (int)elementstomerge.ElementAt(a).y, 11))
                                                {
                                                    mergedasleepingdeer = false;
                                                }
                                            }
                                            
                                            // An empty group means the piece stands alone. It
                                            // sleeps only if it is itself stuck with 11.
                                            if (elementstomerge.Count() < 1)    /* singular merge */
                                            {
                                                if (stuck((int)toMerge.ElementAt(z).x, (int)toMerge.ElementAt(z).y, 11))
                                                {
                                                    int tx = (int)toMerge.ElementAt(z).x;
                                                    int ty = (int)toMerge.ElementAt(z).y;
                                                    addSleepingDeer(tx, ty);
                                                    placed = true;
                                                }
                                            }
                                            else if(mergedasleepingdeer)
                                            {
                                                // Groups of one or two pieces, all stuck, each
                                                // become a sleeping deer.
                                                if (elementstomerge.Count() < 3)
                                                {
                                                    for (int i = 0; i < elementstomerge.Count(); i++)
                                                    {
                                                        int tx = (int)elementstomerge.ElementAt(i).x;
                                                        int ty = (int)elementstomerge.ElementAt(i).y;
                                                        addSleepingDeer(tx, ty);
                                                        placed = true;
                                                    }
                                                }
                                                else    /* do colored candy fusion algorithm */
                                                {
                                                    // With three or more stuck pieces the group fuses
                                                    // into one value-5 piece. It lands on the tile just
                                                    // played when the held piece was 10, or else on the
                                                    // value-10 entry being checked.
                                                    int targetx = -9;
                                                    int targety = -9;
                                                    if (currentInt == 10)
                                                    {
                                                        targetx = x;
                                                        targety = y;
                                                    }
                                                    else
                                                    {
                                                        targetx = (int)toMerge.ElementAt(z).x;
                                                        targety = (int)toMerge.ElementAt(z).y;
                                                    }
                                                    // The target's old sprite is removed from grid and
                                                    // replaced with a fresh value-5 sprite.
                                                    objectsN[targetx, targety] = 5;
                                                    objects[targetx, targety].removeAllChildrenWithCleanup(true);
                                                    grid.removeChild(objects[targetx, targety], true);
                                                    tiles[targetx, targety].Opacity = 255;
                                                    objects[targetx, targety] = CCSprite.spriteWithFile(resources + "5");
                                                    objects[targetx, targety].position = new CCPoint(tiles[targetx, targety].position.x + objectXOffset, tiles[targetx, targety].position.y + objectYOffset);
                                                    grid.addChild(objects[targetx, targety]);

                                                    int scorefortile = 0;

                                                    for (int i = 0; i < elementstomerge.Count(); i++)
                                                    {
                                                        // Every group tile except the target is emptied and
                                                        // its sprite slides to the target while fading. Each
                                                        // one scores 50 × the size of toMerge, so three
                                                        // entries give 150 per tile.
                                                        if (elementstomerge.ElementAt(i).x != targetx || elementstomerge.ElementAt(i).y != targety)
                                                        {
                                                            int tx = (int)elementstomerge.ElementAt(i).x;
                                                            int ty = (int)elementstomerge.ElementAt(i).y;
                                                            tiles[tx, ty].Opacity = 0;

                                                            objectsN[tx, ty] = -1;
                                                            objects[tx, ty].removeAllChildrenWithCleanup(true);
                                                            objects[tx, ty].runAction(CCMoveTo.actionWithDuration(0.5F, new CCPoint(tiles[targetx, targety].position.x, tiles[targetx, targety].position.y)));
                                                            objects[tx, ty].runAction(CCFadeTo.actionWithDuration(0.5F, 0));
                                                            addPoints(50 * toMerge.Count());
                                                            scorefortile += 50 * toMerge.Count();

                                                            merged = true;
                                                        }
                                                    }
                                                    // The points shown add the fusion score to what
                                                    // mergeObjectsAt returns for the new value-5 piece.
                                                    showpoints(tiles[targetx, targety].position.x - current.contentSize.width, tiles[targetx, targety].position.y, scorefortile + mergeObjectsAt(targetx,targety,5), 0);
                                                }
                                            }
                                        }
                                    }

                                }
                            }

                            /* Put Into The Freshly Emptied Tile a new One Or do merge freaks like LMAO or Sleepers */


                            if (isGameOver())
                            {
                                // On game over no next piece is drawn, and no sounds or highlight
                                // update happen.
                                gameover();
                                return;
                            }
                            // Draws the next held piece. The code below decides which tile it sits
                            // on.
                            getNewCurrent(false, false, -1, -1);
                            int checkX = -1;
                            int checkY = -1;

                            // Cleared just before the nearest-free-tile search.
                            pointsChecked = new List<CCPoint>();    /* reset checked points */

                            // The new candy goes to the nearest free tile around the one just
                            // played. Failing that, it goes to the first free tile.
                            CCPoint target = findClosest(x, y);

                            // findClosest returns null when no free tile is found near (x, y), and
                            // then getfree supplies one.
                            if (target != null)
                            {
                                checkX = (int)target.x;
                                checkY = (int)target.y;
                            }
                            else
                            {
                                target = getfree();
                                // getfree reports a full board with x = -1. The next piece then
                                // stays on the tile just played and simulateMerging is not called.
                                if (target.x != -1)
                                {
                                    checkX = (int)target.x;
                                    checkY = (int)target.y;
                                }
                            }

                            // -1 means neither search found a tile.
                            if (checkX == -1)
                            {
                                checkX = x;
                                checkY = y;
                            }
                            else
                            {
                                // actionRunned equal to (-1, -1) means no action is marked as
                                // running. Anything else is stopped before a new merge preview
                                // starts.
                                if (!CCPoint.CCPointEqualToPoint(actionRunned, makePoint(-1, -1)))
                                {
                                    stopActions();
                                }
                                // Previews the merge the new piece would make there. shuffle is
                                // set so the stop below does not cancel it.
                                simulateMerging(checkX, checkY, currentInt);
                                shuffle = true;
                            }


                            /* Move current to the regenerated tile */
                            current.position = makePoint(tiles[checkX, checkY].position.x + objectXOffset - current.contentSize.width, tiles[checkX, checkY].position.y + objectYOffset - current.contentSize.height + size.height * 0.025);
                            // Highlight and currentPoint follow the tile where the next piece now
                            // sits, not the tile just played.
                            highlight.position = tiles[checkX, checkY].position;
                            currentPoint = makePoint(checkX, checkY);

                            // Play sound
                            if (placed)
                            {
                                // Both sounds can play on one move, when a deer was placed and
                                // tiles merged.
                                playPut();
                            }
                            if (merged)
                            {
                                playMerge();
                            }

                            // Any running action is stopped when no new merge preview replaced it.
                            if (!shuffle && !CCPoint.CCPointEqualToPoint(actionRunned, makePoint(-1, -1)))
                            {
                                stopActions();
                            }
                        }
                        // Reached for the first tile hit whether or not anything was placed, so an
                        // occupied tile hit with a non-diamond does nothing and ends the scan.
                        return;
                    }
                }
            }
        }
        public void checkStorage1()
        {
            // With storage filled, the held and stored pieces swap. With storage empty, the held
            // piece is stored and a new one is drawn.
            if (onStorage != -1)
            {
                playPut();
                stopActions();
                // The swap happens on the numbers first, and then every sprite is rebuilt from the
                // new values.
                int temp = onStorage;
                onStorage = currentInt;
                currentInt = temp;
                string resource = resources + onStorage;
                // The old storage sprite is removed before a new one is made, so only one stays on
                // the layer.
                if (this.children.Contains(chocolate))
                {
                    this.removeChild(chocolate, true);
                }
                chocolate = CCSprite.spriteWithFile(resource);
                bool there = false;
                // The storage sprite slides into the slot only when the held sprite is not already
                // at the slot position. The slot's x moves by storageoffset.x when storageAnim is
                // set.
                if ((!storageAnim && current.position.x != storage.x + (size.height*0.0916)) || (storageAnim && current.position.x != storageoffset.x + storage.x + (size.height*0.0916)))
                {
                    if (storageAnim)
                    {
                        // Starting point of the slide. It depends on whether the storage panel is
                        // shown through storageAnim.
                        chocolate.position = makePoint(storage.x + storageoffset.x * 0.7 + (size.height * 0.0916), storage.y - size.height * 0.05);
                    }
                    else
                    {
                        chocolate.position = makePoint(storage.x + current.contentSize.width / 2.0F, storage.y + current.contentSize.height);
                    }
                    chocolate.runAction(CCEaseExponentialOut.actionWithAction(CCMoveTo.actionWithDuration(1, makePoint(storage.x + (size.height * 0.0916), storage.y - size.height * 0.05))));
                }
                else
                {
                    // there marks that the held sprite already sat in the storage slot. That picks
                    // a straight move out below, instead of a curve.
                    there = true;
                    chocolate.position = makePoint(storage.x + (size.height * 0.0916), storage.y - size.height * 0.05);
                }
                this.addChild(chocolate);
                string resource1 = resources + currentInt;
                this.removeChild(current, true);
                current = CCSprite.spriteWithFile(resource1);
                // The new held sprite starts at the storage slot and animates out to its waiting
                // spot.
                current.position = makePoint(storage.x + (size.height * 0.09166), storage.y - size.height * 0.05);
                // (-300, -300) moves the highlight off screen, since the held piece is no longer
                // on a board tile.
                highlight.position = new CCPoint(-300, -300);
                CCActionInterval action;
                // A straight move when the held sprite had been in the slot. Otherwise a Bezier
                // curve whose control points depend on storageAnim.
                if (there)
                {
                    if (storageAnim)
                    {
                        action = CCMoveTo.actionWithDuration(1, makePoint(storage.x + storageoffset.x*0.7 + (size.height * 0.0916), storage.y - size.height * 0.05));
                    }
                    else
                    {
                        action = CCMoveTo.actionWithDuration(1, makePoint(storage.x + current.contentSize.width / 2.0F, storage.y + current.contentSize.height));
                    }
                }
                else
                {
                    // Both control points dip 0.234375 × screen height under the slot, so the
                    // piece arcs down and back up to the offset end point.
                    if (storageAnim)
                    {
                        ccBezierConfig bezier = new ccBezierConfig();
                        bezier.controlPoint_1 = makePoint(storage.x + (storageoffset.x * 0.7 + current.contentSize.width) * 0.333, storage.y - 0.234375f * size.height - size.height * 0.05);
                        bezier.controlPoint_2 = makePoint(storage.x + (storageoffset.x * 0.7 + current.contentSize.width) * 0.666, (storage.y) - 0.234375f * size.height - size.height * 0.05);
                        bezier.endPosition = makePoint(storage.x + (storageoffset.x*0.7 + current.contentSize.width), storage.y - size.height * 0.05);
                        action = CCBezierTo.actionWithDuration(1, bezier);
                    }
                    else
                    {
                        ccBezierConfig bezier = new ccBezierConfig();
                        bezier.controlPoint_1 = makePoint(size.width * 0.1367, size.height * 0.7250);
                        bezier.controlPoint_2 = makePoint(size.width * 0.1367, size.height * 0.7750);
                        bezier.endPosition = makePoint(storage.x + current.contentSize.width / 2.0F, storage.y + current.contentSize.height);
                        action = CCBezierTo.actionWithDuration(1, bezier);
                    }
                }
                // Every path gets the same exponential ease-out, so each move starts fast and
                // slows into place.
                action = CCEaseExponentialOut.actionWithAction(action);
                current.runAction(action);
                this.addChild(current);

                // currentItem is the preview of the held piece at trans plus currentItemPoint. It
                // is rebuilt from the same file as current.
                this.removeChild(currentItem, true);
                currentItem = CCSprite.spriteWithFile(resource1);
                currentItem.position = makePoint(trans.x + currentItemPoint.x, trans.y + currentItemPoint.y);
                this.addChild(currentItem);
                // Pieces 7 to 11 get no help image. Other values load help file currentInt + 1.
                if (currentInt >= 7 && currentInt <= 11)
                {
                    if (this.children.Contains(help))
                    {
                        this.removeChild(help, true);
                    }
                }
                else
                {
                    if (this.children.Contains(help))
                    {
                        this.removeChild(help, true);
                    }
                    help = CCSprite.spriteWithFile(resources + "helps/" + (currentInt+1).ToString());
                    help.position = new CCPoint(trans.x + helpPos.x, trans.y + helpPos.y);
                    this.addChild(help);
                    // save is called only on this branch, so a swap that brings a piece 7 to 11
                    // into hand saves nothing here.
                    save();
                }
            }
            else
            {
                playPut();
                // The empty branch does not swap. The held piece goes straight to storage and
                // getNewCurrent draws the next one.
                onStorage = currentInt;
                stopActions();
                string resource = resources + onStorage;
                chocolate = CCSprite.spriteWithFile(resource);
                chocolate.position = makePoint(storage.x + (size.height * 0.0916), storage.y - size.height * 0.05);
                this.addChild(chocolate);
                // The second argument true differs from the call in putcandy. Its meaning lies
                // inside getNewCurrent.
                getNewCurrent(false, true, -1, -1);

                moveReindeers();
            }
        }
        public void checkStorage()
        {
            // In trial mode the storage tap usually opens the market popup. It goes on to a swap
            // only when checkIf is set and checkTrial returns false, and that also turns trial
            // mode off.
            if (trialmode)
            {
                bool put = true;
                if (checkIf)
                {
                    bool inLimits = checkTrial();
                    if (!inLimits)
                    {
                        put = false;
                        trialmode = false;
                    }
                }
                // checkIf is cleared on every trial-mode call, so checkTrial runs at most once
                // until it is set again.
                checkIf = false;
                if (put)
                {
                    marketPopup(true);
                    return;
                }
            }
            // Same swap as checkStorage1 with null checks added. The storage sprite always slides
            // in, and the held sprite always takes the fixed Bezier path.
            if (onStorage != -1)
            {
                playPut();
                stopActions();
                int temp = onStorage;
                onStorage = currentInt;
                currentInt = temp;
                string resource = resources + onStorage;
                // chocolate, current, currentItem and help may still be null here, so each is
                // checked before it is removed.
                if ((chocolate != null) && this.children.Contains(chocolate))
                {
                    this.removeChild(chocolate, true);
                }
                chocolate = CCSprite.spriteWithFile(resource);
                // The storage sprite starts at the held piece's waiting spot and slides to the
                // slot over one second.
                chocolate.position = makePoint(storage.x + current.contentSize.width / 2.0F, storage.y + current.contentSize.height);
                this.addChild(chocolate);
                chocolate.runAction(CCEaseExponentialOut.actionWithAction(CCMoveTo.actionWithDuration(1, makePoint(storage.x + (size.height * 0.0916), storage.y - size.height * 0.05))));
                if ((current != null) && this.children.Contains(current))
                {
                    this.removeChild(current, true);
                }
                current = CCSprite.spriteWithFile(resources+currentInt);
                current.position = makePoint(storage.x + (size.height * 0.09166), storage.y - size.height * 0.05); 
                highlight.position = new CCPoint(-300, -300); 
                CCActionInterval action;
                
                // Control points are fixed fractions of the screen, about 13.7% across and 72.5%
                // and 77.5% up. The curve ends at the waiting spot above the slot.
                ccBezierConfig bezier = new ccBezierConfig();
                bezier.controlPoint_1 = makePoint(size.width * 0.1367, size.height * 0.7250);
                bezier.controlPoint_2 = makePoint(size.width * 0.1367, size.height * 0.7750); 
                bezier.endPosition = makePoint(storage.x + current.contentSize.width / 2.0F, storage.y + current.contentSize.height);
                action = CCBezierTo.actionWithDuration(1, bezier);
                
                action = CCEaseExponentialOut.actionWithAction(action);
                current.runAction(action);
                this.addChild(current);

                if ((currentItem != null) && this.children.Contains(currentItem))
                {
                    this.removeChild(currentItem, true);
                }
                currentItem = CCSprite.spriteWithFile(resources + currentInt);
                currentItem.position = makePoint(trans.x + currentItemPoint.x, trans.y + currentItemPoint.y);
                this.addChild(currentItem);
                // Pieces 7 to 11 show no help image, matching checkStorage1.
                if (currentInt >= 7 && currentInt <= 11)
                {
                    if ((help != null) && this.children.Contains(help))
                    {
                        this.removeChild(help, true);
                    }
                }
                else
                {
                    if ((help != null) && this.children.Contains(help))
                    {
                        this.removeChild(help, true);
                    }
                    // Help files are numbered from 1, so piece 0 loads help image 1.
                    help = CCSprite.spriteWithFile(resources + "helps/" + (currentInt+1).ToString());
                    help.position = new CCPoint(trans.x + helpPos.x, trans.y + helpPos.y);
                    this.addChild(help);
                    save();
                }
            }
            else
            {
                playPut();
                // The first use of storage stores the held piece and draws a fresh one.
                onStorage = currentInt;
                stopActions();
                string resource = resources + onStorage;
                chocolate = CCSprite.spriteWithFile(resource);
                chocolate.position = makePoint(storage.x + (size.height * 0.0916), storage.y - size.height * 0.05);
                this.addChild(chocolate);
                getNewCurrent(false, true, -1, -1);
                
                moveReindeers();
            }
        }
        public override void ccTouchEnded(CCTouch touch, CCEvent eventt)
        {
            /* Check end touch */
            CCPoint final = CCDirector.sharedDirector().convertToGL(touch.locationInView(touch.view()));
            // A child with tag 309 on screen blocks all touch handling, including taps and
            // storage.
            if (getChildByTag(309) != null)
            {
                return;
            }
            /* Check if game over gamecenter @ */
            if (shopbutton.Enabled == false && children.Contains(gameoverbg) && CCRect.CCRectIntersetsRect(gameoverbg.boundingBox(), new CCRect(final.x - 2, final.y - 2, 2, 2)) && final.y > gameoverbg.position.y - gameoverbg.getChildByTag(114).contentSize.height / 2 && final.y < gameoverbg.position.y + gameoverbg.getChildByTag(114).contentSize.height / 2)
            {

                // Name entry opens only if the system keyboard dialog is not already showing.
                // OnEndShowKeyboardInput receives the result.
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowKeyboardInput(currplayer, "Congratulations!", "Enter your name", "", OnEndShowKeyboardInput, null);
                }
                // The shop button stays disabled, so the tap test below does not also place a
                // piece.
                shopbutton.Enabled = false;
            }
            /* check by drag difference whether or not it has been dragged */
            CCPoint difference = new CCPoint(final.x - startPoint.x, final.y - startPoint.y);
            // A tap moves under 20 points on each axis from startPoint, with the shop button
            // enabled and no drag marked. Anything else only clears dragged.
            if (Math.Abs(difference.x) < 20 && Math.Abs(difference.y) < 20 && shopbutton.Enabled && !dragged)
            {
                // putcandy gets no place and finds the tile by hit test. A tap outside every tile
                // zone changes nothing.
                putcandy(final, null);
                // The storage zone runs from storage.x to storage.x + storageoffset.x + 5% of
                // screen height, and from 12% of screen height below storage.y up to storage.y +
                // storageoffset.y − 8.33% of it.
                if ((final.x >= storage.x && final.x <= storage.x + (storageoffset.x + size.height * 0.05) && final.y >= storage.y-size.height*0.12 && final.y <= storage.y + storageoffset.y - size.height * 0.0833))
                {
                    // Resetting actionRunned marks that no action is running before the swap.
                    actionRunned = makePoint(-1,-1);
                    checkStorage();
                }
            }
            // Cleared on every touch end, so each touch starts undragged.
            dragged = false;
        }
    }
}
