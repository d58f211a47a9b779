/*
 * Handles the piece the player is placing on a 6x6 board. It rolls the next value with weighted
 * odds, previews merges while the piece is dragged, hit-tests touches against tiles and the
 * storage area, and shows floating score labels. The methods share state. objectsN holds cell
 * values, with -1 for empty. objects and tiles hold the sprites. toMerge and toMerge1 collect
 * match groups, and actionRunned records the cell whose merge preview is animating.
 * simulateMerging starts wobbles that only stopActions ends, so callers stop an old preview before
 * starting one elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using cocos2d;
using System.Timers;
using System.Xml.Serialization;
using CocosDenshion;

namespace HelloCocos2d
{
    public partial class HelloCocos2dScene:CCLayer{

        /// <summary>
        /// Swaps the held piece for value i while keeping the dragged sprite where it is. The side
        /// sprite (currentItem) and the dragged sprite (current) are both rebuilt from resources +
        /// i. The dragged copy reuses the old position. stopActions runs first so no merge preview
        /// is left running on board pieces.
        /// </summary>
        private void changeCurrent(int i){
            stopActions();

            currentInt = i;
            // Read before removeChild so the new sprite can take the old sprite's place.
            CCPoint pos = current.position;

            removeChild(currentItem,true);
            removeChild(current, true);

            string fileName;
            
            
            fileName = resources + currentInt;


            currentItem = CCSprite.spriteWithFile(fileName);
            currentItem.position = makePoint(size.width * 0.91796875 - size.width * 0.03052 - 1, size.height * 0.262 + size.width * 0.03473 - size.width * 0.00526 * 2 - 5 - 8);
            this.addChild(currentItem);
            current = CCSprite.spriteWithFile(fileName);
            current.position = new CCPoint(pos.x,pos.y);

            // Same storage rectangle test as at the end of ccTouchMoved; when the piece sits in
            // storage, the highlight is moved to fit the new sprite's size.
            if(current.position.x >= storage.x && current.position.x <= storage.x + storageoffset.x + size.height * 0.05 && current.position.y >= storage.y - size.height * 0.12	 && current.position.y <= storage.y + storageoffset.y - size.height * 0.0833){
                highlight.position = makePoint(current.position.x-objectXOffset+current.contentSize.width,current.position.y-objectYOffset+current.contentSize.height-size.height * 0.025);
			}
			addChild(current);


            // Loops rather than removing once, so shopbg is cleared even if it was added more than
            // once.
            while(children.Contains(shopbg)){
                removeChild(shopbg, true);
            }

            // Both buttons are enabled again once the shop background is gone.
            shopbutton.Enabled = true;
            highbutton.Enabled = true;
        }

        /// <summary>
        /// True as soon as any of the 36 cells holds a value other than -1.
        /// </summary>
        private bool hasAnyPiece()
        {
            for(int i = 0; i < 6; i++){
                for (int j = 0; j < 6; j++){
                    if (objectsN[i,j] != -1)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// keepSprites true keeps the old sprites. newCurrent or next set to -1 means take the
        /// queued next value or roll a new one.
        /// </summary>
        private void getNewCurrent(bool keepSprites, bool randompos, int newCurrent, int next)
        {
			// Moves the highlight off screen; it returns only if randompos places the piece on a
			// tile.
			highlight.position = new CCPoint(-300,-300);
            // With keepSprites true, the old sprites stay in the scene and only the fields below
            // are replaced.
            if(!keepSprites){
                removeChild(currentItem,true);
                removeChild(nextItem,true);
                removeChild(current,true);

                if (help != null && children.Contains(help)){
                    removeChild(help, true);
                }
            }

            // Shifts the queue: the previous next value becomes current unless a value is forced.
            if(newCurrent == -1){
                currentInt = nextInt;
            }
            else{
                currentInt = newCurrent;
            }

            if(next == -1){
                // random.Next() is non-negative, so i ranges over 1..100 and each test below takes
                // a band. 1-42 gives 0, 43-63 gives 1, 64-67 gives 10, 68-69 gives 11 and 70-71
                // gives 13. 72-74 gives 12, 75-89 gives 2, 90-94 gives 3 and 95-100 gives 4.
                int i = random.Next() % 100 + 1;

                if(i < 43)
                    nextInt = 0;


                if(i >= 43 && i < 64)
                    nextInt = 1;

                if(i >= 64 && i < 68)
                    nextInt = 10;

                if(i >= 68 && i < 70){
                    // When a value 11 is already on the board, r in 1..10 gives 11 only for r 1-4,
                    // which is 40% of this band; otherwise 0.
                    if(hasFlyingReindeer()){
                        int r = random.Next() % 10 + 1;

                        if(r < 5){
                            nextInt = 11;
                        }
                        else{
                            nextInt = 0;
                        }
                    }
                    else{
                        nextInt = 11;
                    }
                }

                if (i >= 70 && i < 72)
                {
                    nextInt = 13;
                    // On an empty board 13 becomes 0, as it does again in the hasAnyPiece check
                    // below.
                    if(!filled())
                        nextInt = 0;
                }
                    

                if(i >= 72 && i < 75)
                    nextInt = 12;

                if(i >= 75 && i < 90)
                    nextInt = 2;

                if(i >= 90 && i < 95)
                    nextInt = 3;

                if(i >= 95)
                    nextInt = 4;

                if(nextInt == 13 && !hasAnyPiece()){
                    nextInt = 0;
                }
            }
            else{
                nextInt = next;
            }

            // save runs once both values are settled and before any sprite is built.
            save();

			string fileName;
			
			fileName = resources + nextInt;
            nextItem = CCSprite.spriteWithFile(fileName);
            nextItem.position = new CCPoint(trans.x + nextItemPoint.x, trans.y + nextItemPoint.y);
            nextItem.scale = 0.5f;
            this.addChild (nextItem);
			
			
			
			fileName = resources + currentInt;
            // The current piece starts where the next one is shown. It slides to currentItemPoint
            // in 0.5 s while growing to 0.9 scale with an ease-back over 0.7 s; the two actions
            // run together.
            currentItem = CCSprite.spriteWithFile(fileName);
            currentItem.position = new CCPoint(trans.x + nextItemPoint.x, trans.y + nextItemPoint.y);
            currentItem.scale = 0.5f;
            this.addChild (currentItem);
			
			
			CCActionInterval ac = CCMoveTo.actionWithDuration(0.5f,makePoint(trans.x + currentItemPoint.x, trans.y + currentItemPoint.y));
            CCActionInterval ascale = CCScaleTo.actionWithDuration(0.7f,0.9f);
            currentItem.runAction(ac);
            CCActionInterval eb = CCEaseBackOut.actionWithAction(ascale);
            currentItem.runAction(eb);

			
			
			
            // Without randompos, this method adds the dragged sprite without setting its position.
            current = CCSprite.spriteWithFile(fileName);
			
			// hasEmptyCell is true when at least one empty cell exists. The do-while below ends
			// only because of that; with no empty cell the item goes to (0,0) instead, with no
			// merge preview, since that cell is occupied.
			if(randompos){
				bool hasEmptyCell = false;
				for(int i = 0; i < 6; i++){
					for(int j = 0; j < 6; j++){
						if(objectsN[i,j] == -1){
							hasEmptyCell = true;
							break;
						}
					}
				}
				
				int x;
				int y;
				if(!hasEmptyCell){
					x = 0;
					y = 0;
				}
				else{
					do{
					x = random.Next() % 6;
					y = random.Next() % 6;
					}while(objectsN[x,y] != -1);
				}
				
				
				// Tile position plus object offset minus sprite size, raised by 2.5% of screen
				// height; ccTouchMoved uses the same formula to snap onto a tile.
				current.position = makePoint(tiles[x,y].position.x +objectXOffset - current.contentSize.width,tiles[x,y].position.y+objectYOffset-current.contentSize.height+size.height * 0.025);
				highlight.position = new CCPoint(tiles[x,y].position.x, tiles[x,y].position.y);
				// currentPoint holds grid indices (column, row), not screen coordinates.
				currentPoint = makePoint(x,y);
				
				 if(hasEmptyCell)
					 simulateMerging(x, y,currentInt);
			}
			
            this.addChild(current);
			
			
			
			
            // A help sprite is shown for values below 7 or above 11. Its file is numbered
            // currentInt + 1, so value 0 uses helps/1.
            if(currentInt <7 || currentInt > 11){
                help = CCSprite.spriteWithFile(resources + "helps/" +(currentInt + 1));
                help.position = new CCPoint(trans.x + helpPos.x, trans.y + helpPos.y);
                this.addChild(help);
            }
			
        }


        /// <summary>
        /// Looks for an empty cell near (i,j). It checks the four orthogonal neighbours, then the
        /// four diagonals. If all are full, it walks into an occupied neighbour not yet visited,
        /// diagonals first, and repeats from there, trying the next neighbour when a walk finds
        /// nothing. It returns null when nothing is reachable.
        /// </summary>
        public CCPoint findClosest(int i, int j){
            // Neighbours are tried in a fixed order: (i-1,j), (i+1,j), (i,j-1), (i,j+1), then the
            // diagonals. The first empty one is returned as grid indices. At (0,0) with (1,0) full
            // and (0,1) empty, the result is (0,1).
            if(i > 0 && objectsN[i - 1,j] == -1){
                return new CCPoint(i-1,j);
            }

            if (i < 5 && objectsN[i + 1, j] == -1){
                return new CCPoint(i + 1, j);
            }

            if (j > 0 && objectsN[i, j - 1] == -1){
                return new CCPoint(i, j-1);
            }

            if(j < 5 && objectsN[i,j+1] == -1){
                return new CCPoint(i,j+1);
            }

            if(i > 0 && j > 0 && objectsN[i-1,j-1] == -1){
                return new CCPoint(i-1,j-1);
            }

            if(i < 5 && j < 5 && objectsN[i + 1, j + 1] == -1){
                return new CCPoint(i + 1, j + 1);
            }

            if(i > 0 && j < 5 && objectsN[i - 1, j + 1] == -1)
            {
                return new CCPoint(i - 1, j + 1);
            }

            if(i < 5 && j > 0 && objectsN[i + 1, j - 1] == -1)
            {
                return new CCPoint(i + 1, j - 1);
            }

            // pointsChecked is only added to, never cleared here, so it must be emptied before
            // each new search. Otherwise cells from an earlier search are skipped.
            pointsChecked.Add(new CCPoint(i,j));
            CCPoint found;

            // Each step below recurses only into a neighbour that is not in pointsChecked, is in
            // bounds and is occupied. The first non-null result ends the search, and a null result
            // moves on to the next neighbour.
            if (!pointsChecked.Contains(new CCPoint(i - 1, j - 1)) && i > 0 && j > 0 && objectsN[i - 1, j - 1] != -1 && (found = findClosest(i - 1, j - 1)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i + 1, j + 1)) && i < 5 && j < 5 && objectsN[i + 1, j + 1] != -1 && (found = findClosest(i + 1, j + 1)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i - 1, j + 1)) && i > 0 && j < 5 && objectsN[i - 1, j + 1] != -1 && (found = findClosest(i - 1, j + 1)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i + 1, j - 1)) && i < 5 && j > 0 && objectsN[i + 1, j - 1] != -1 && (found = findClosest(i + 1, j - 1)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i - 1, j)) && i > 0 && objectsN[i - 1, j] != -1 && (found = findClosest(i - 1, j)) != null)
            {
                return found;
            }

            if (!pointsChecked.Contains(new CCPoint(i + 1, j)) && i < 5 && objectsN[i + 1, j] != -1 && (found = findClosest(i + 1, j)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i, j - 1)) && j > 0 && objectsN[i, j - 1] != -1 && (found = findClosest(i, j - 1)) != null)
            {
                return found;
            }
            if (!pointsChecked.Contains(new CCPoint(i, j + 1)) && j < 5 && objectsN[i, j + 1] != -1 && (found = findClosest(i, j + 1)) != null)
            {
                return found;
            }
            return null;
        }
        
        


        /// <summary>
        /// Scores placing value number at (i,j). The shared toMerge list is filled with what
        /// findObjects reports for number. If that holds more than one point, groups for number+1,
        /// number+2 and number+3 are appended, as long as each also holds more than one point.
        /// Returns -1 when the base group is too small.
        /// </summary>
        private int tryMatchC(int i, int j, int number){
            int ret = -1;

            toMerge.Clear();

            // Values 8 and above never fill toMerge, so they reach the else branch and return -1.
            if(number < 8){
                findObjects(i,j,number,toMerge);
            }
            
            int count = -1;
            if(number < 10 && toMerge.Count() > 1){
                List<CCPoint> toMerge1 = new List<CCPoint>();
                findObjects(i, j, number + 1, toMerge1);

                count = 0;
                if (toMerge1.Count() > 1){
                    for (int k = 0; k < toMerge1.Count(); k++){
                        toMerge.Add(toMerge1.ElementAt(k));
                    }
                    count++;
                    List<CCPoint> toMerge2 = new List<CCPoint>();
                    findObjects(i, j, number + 2, toMerge2);
                    if (toMerge2.Count() > 1){
                        for (int k = 0; k < toMerge2.Count(); k++){
                            toMerge.Add(toMerge2.ElementAt(k));
                        }
                        count++;
                        List<CCPoint> toMerge3 = new List<CCPoint>();
                        findObjects(i, j, number + 3, toMerge3);
                        if (toMerge3.Count() > 1){
                            for (int k = 0; k < toMerge3.Count(); k++){
                                toMerge.Add(toMerge3.ElementAt(k));
                            }
                            count++;
                        }
                    }
                }
            }
            else{
                return ret;
            }


            // The loop adds the same amount once per collected point, so the score is -1 +
            // n·n·(number²+1)·5. Number 2 with n = 3 gives -1 + 9·5·5 = 224.
            for (int k = 0; k < toMerge.Count(); k++){
                ret += (number * number + 1) * 5 * toMerge.Count();
            }

            return ret;
        }
        
        /// <summary>
        /// Picks which neighbouring value a value-12 piece stands for at (i,j). Each orthogonal
        /// neighbour holding 0 to 7 is scored with tryMatchC, in the order (i-1,j), (i+1,j),
        /// (i,j-1), (i,j+1). Only a strictly higher score replaces the best, so on a tie the
        /// earlier neighbour wins. A neighbour with no group scores -1 and never beats the start
        /// value, so -1 means none matched.
        /// </summary>
        private int checkCristal(int i, int j)
        {

            int bestValue = -1;

            int bestScore = -1;
            int score = -1;
            if (i > 0 && objectsN[i - 1, j] < 8 && objectsN[i - 1, j] != -1)
            {
                score = tryMatchC(i, j, objectsN[i - 1, j]);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestValue = objectsN[i - 1, j];
                }
            }

            if (i < 5 && objectsN[i + 1, j] < 8 && objectsN[i + 1, j] != -1)
            {
                score = tryMatchC(i, j, objectsN[i + 1, j]);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestValue = objectsN[i + 1, j];
                }
            }

            if (j > 0 && objectsN[i, j - 1] < 8 && objectsN[i, j - 1] != -1)
            {
                score = tryMatchC(i, j, objectsN[i, j - 1]);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestValue = objectsN[i, j - 1];
                }
            }

            if (j < 5 && objectsN[i, j + 1] < 8 && objectsN[i, j + 1] != -1)
            {
                score = tryMatchC(i, j, objectsN[i, j + 1]);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestValue = objectsN[i, j + 1];
                }
            }

            // Empties the shared list so no trial group from tryMatchC remains after this returns.
            toMerge.Clear();

            return bestValue;
        }

        

        /// <summary>
        /// Same search as tryMatch, but it collects into the toMerge1 field and leaves toMerge
        /// untouched. It returns -1 when the base group has at most one point, and 0 for the base
        /// group alone. Each chained level adds 1, up to 3. A group of 1s followed by a group of 2s
        /// gives 1.
        /// </summary>
        private int tryMatch1(int i, int j, int number)
        {
            toMerge1.Clear();

            if (number < 8)
            {
                findObjects(i, j, number, toMerge1);
            }

            int count = -1;
            if (number < 10 && toMerge1.Count() > 1)
            {
                List<CCPoint> merge1 = new List<CCPoint>();
                findObjects(i, j, number + 1, merge1);



                count = 0;
                if (merge1.Count() > 1)
                {
                    for (int k = 0; k < merge1.Count(); k++)
                    {
                        toMerge1.Add(merge1.ElementAt(k));
                    }
                    count++;
                    List<CCPoint> toMerge2 = new List<CCPoint>();
                    findObjects(i, j, number + 2, toMerge2);
                    if (toMerge2.Count() > 1)
                    {
                        for (int k = 0; k < toMerge2.Count(); k++)
                        {
                            toMerge1.Add(toMerge2.ElementAt(k));
                        }
                        count++;
                        List<CCPoint> toMerge3 = new List<CCPoint>();
                        findObjects(i, j, number + 3, toMerge3);
                        if (toMerge3.Count() > 1)
                        {
                            for (int k = 0; k < toMerge3.Count(); k++)
                            {
                                toMerge1.Add(toMerge3.ElementAt(k));
                            }
                            count++;
                        }
                    }
                }
            }
            else
            {
                return -1;
            }

            return count;
        }
        /// <summary>
        /// Fills the shared toMerge list that simulateMerging reads right after, and returns the
        /// level count as tryMatch1 does.
        /// </summary>
        private int tryMatch(int i, int j, int number)
        {
            toMerge.Clear();

            if (number < 8)
            {
                findObjects(i, j, number, toMerge);
            }

            int count = -1;
            if (number < 10 && toMerge.Count() > 1)
            {
                // This local toMerge1 shadows the field of the same name that tryMatch1 fills.
                List<CCPoint> toMerge1 = new List<CCPoint>();
                findObjects(i, j, number + 1, toMerge1);

                

                count = 0;
                if (toMerge1.Count() > 1)
                {
                    for (int k = 0; k < toMerge1.Count(); k++)
                    {
                        toMerge.Add(toMerge1.ElementAt(k));
                    }
                    count++;
                    List<CCPoint> toMerge2 = new List<CCPoint>();
                    findObjects(i, j, number + 2, toMerge2);
                    if (toMerge2.Count() > 1)
                    {
                        for (int k = 0; k < toMerge2.Count(); k++)
                        {
                            toMerge.Add(toMerge2.ElementAt(k));
                        }
                        count++;
                        List<CCPoint> toMerge3 = new List<CCPoint>();
                        findObjects(i, j, number + 3, toMerge3);
                        if (toMerge3.Count() > 1)
                        {
                            for (int k = 0; k < toMerge3.Count(); k++)
                            {
                                toMerge.Add(toMerge3.ElementAt(k));
                            }
                            count++;
                        }
                    }
                }
            }
            else{
                return -1;
            }

            return count;
        }


        /// <summary>
        /// Ends every merge preview and resets actionRunned to (-1,-1). For each board piece with
        /// value 0 to 9, it stops its actions and snaps it back to its tile position plus the
        /// object offset. Pieces of 10 and above are left alone.
        /// </summary>
        private void stopActions(){
			actionRunned = makePoint(-1,-1);
			if(current != null)
				current.stopAllActions();
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (objectsN[i, j] != -1 && objectsN[i, j] < 10)
                    {
						objects[i,j].stopAllActions();
						objects[i,j].position = new CCPoint(tiles[i,j].position.x + objectXOffset,tiles[i,j].position.y + objectYOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Previews dropping currentInt at (i,j) by making each piece in toMerge wobble toward that
        /// cell. The parameter shadows the field of the same name. Earlier wobbles are not stopped
        /// here; ccTouchMoved calls stopActions when the preview moves to another cell.
        /// </summary>
        private void simulateMerging(int i, int j,int currentInt){
                int cristalValue = -1;

                // For value 12, the matching value comes from checkCristal, and a qualifying
                // neighbour's value replaces currentInt.
                if (currentInt == 12)
                {
                    cristalValue = checkCristal(i, j);
                }

                int matchValue = currentInt;

                if (cristalValue != -1)
                {
                    matchValue = cristalValue;
                }
                else
                {
                    // Without a substitute value, the cell is set empty before the search.
                    objectsN[i, j] = -1;
                }
			
			
			
            int mergeCount = tryMatch(i,j,matchValue);
            if(mergeCount >= 0){
                for(int k=0; k < toMerge.Count();k++){
                    int x = (int)toMerge.ElementAt(k).x;
                    int y = (int)toMerge.ElementAt(k).y;



                    // Direction from piece (x,y) toward (i,j). midx is -1 when the piece lies at a
                    // larger column, midy follows the row difference, and midl adds 2 horizontal
                    // units whenever the rows differ.
                    int midx = 0;
                    int midy = 0;
                    int midl = 0;

                    if(i < x)
                        midx = -1;
                    if (i > x)
                        midx = 1;
                    if (j < y){
                        midy = 1;
                        midl = 2;
                    }
                    if (j > y){
                        midy = -1;
                        midl = -2;
                    }

                    // Diagonal offsets are divided by 2 and straight ones by 1.2. midx*93/12
                    // truncates to ±7, so a piece at (i+1,j+1) moves ((-7+2)/2, 7/2) = (-2.5,
                    // 3.5).
                    float shift = midx != 0 && midy != 0 ? 2 : 1.2f;

					// Skips a piece that is already animating, so a repeated preview does not
					// stack a second wobble on it.
					if(objects[x,y].numberOfRunningActions() == 0){
						CCActionInterval ms = CCMoveBy.actionWithDuration(0.25f,makePoint((midx* 93 /12+ midl) / shift, (midy* 93/12) / shift));
						CCActionInterval ms1 = CCMoveBy.actionWithDuration(0.25f, makePoint((-midx * 93 / 12 - midl) / shift, (-midy * 93 / 12) / shift));
						// The move out and the equal move back repeat until stopActions stops them
						// and resets the position.
						objects[x, y].runAction(CCRepeatForever.actionWithAction(CCSequence.actions(ms, ms1)));
						
						// Records which cell's preview is running so ccTouchMoved can tell when
						// the preview moves elsewhere.
						actionRunned = makePoint(i,j);
					}


                }
            }
            // Both shown callers pass only an empty cell, so this leaves (i,j) empty again after
            // the preview.
            objectsN[i, j] = -1;
        }
		
		
		 /// <summary>
		 /// Drags the current piece. A move within 20 points of startPoint on both axes is ignored
		 /// and clears dragged. Over an empty tile the piece snaps there and previews merges. Over
		 /// an occupied tile it follows the finger, though value 13 snaps onto the tile instead.
		 /// Elsewhere on the left 60% of the screen it follows the finger, and over the storage
		 /// area it snaps into storage.
		 /// </summary>
		 public override void ccTouchMoved(CCTouch touch, CCEvent eventt)
		{
			// Nothing is dragged while a child with tag 309 is present.
			if(getChildByTag(309) != null)
				return;
			CCPoint point = touch.locationInView(touch.view());
			// Converted to GL space so the point compares directly with node positions.
			point = CCDirector.sharedDirector().convertToGL(point);
			
			CCPoint direction = new CCPoint(point.x - startPoint.x, point.y - startPoint.y);
			
			if (Math.Abs(direction.x) < 20 && Math.Abs(direction.y) < 20){
                    dragged = false;
                    return;
			}
			
			CCPoint p = point;
			bool but = false;
			
			if(shopbutton.Enabled == true){
				for(int i = 0; i < 6; i++){
					for(int j = 0; j < 6; j++){
						// Each tile's hit box lies left of and below its position. It spans x from
						// 0.794 to 0.3135 of the tile width back, and y from 0.7628 to 0.16 of its
						// height down.
						if(p.x >=  tiles[i,j].position.x -  tiles[i,j].contentSize.width*0.794-0
							&&  p.x <=  tiles[i,j].position.x - tiles[i,j].contentSize.width*0.3135-0
							&&  p.y <=  tiles[i,j].position.y -  tiles[i,j].contentSize.height*0.16
							&&  p.y >=  tiles[i,j].position.y -  tiles[i,j].contentSize.height*0.7628){
								but = true;
								dragged = true;
							if(current != null)
								current.stopAllActions();
							if(objectsN[i,j] == -1){
								currentPoint = new CCPoint(i,j);
								// A preview running on another cell is stopped before the new one
								// starts. One on this same cell is kept, so repeated move events
								// do not restart it.
								if(!CCPoint.CCPointEqualToPoint(actionRunned,makePoint(-1,-1)) && !CCPoint.CCPointEqualToPoint(actionRunned,makePoint(i,j))){
									stopActions();
								}
								simulateMerging(i,j,currentInt);
							
								// Value 13 does not snap to an empty tile; it keeps following the
								// finger with no highlight.
								if(currentInt == 13){
									current.position = new CCPoint(p.x,p.y);
									
									highlight.position = new CCPoint(-300,-300);
									return;
								}
							
								current.position = makePoint(tiles[i,j].position.x +objectXOffset - current.contentSize.width,tiles[i,j].position.y+objectYOffset-current.contentSize.height + size.height * 0.025);
								highlight.position = new CCPoint(tiles[i,j].position.x, tiles[i,j].position.y);
								return;
							}else{
								// Over an occupied tile any running preview is stopped.
								// currentPoint is updated here only for value 13, so for other
								// values it still holds the last empty tile.
								if(actionRunned.x != -1){
									actionRunned = makePoint(-1,-1);
									stopActions();
								}
								if(!CCPoint.CCPointEqualToPoint(actionRunned,makePoint(-1,-1))){
									stopActions();
								}
								if(currentInt == 13){
									currentPoint = new CCPoint(i,j);
									current.position = makePoint(tiles[i,j].position.x +objectXOffset - current.contentSize.width,tiles[i,j].position.y+objectYOffset-current.contentSize.height + size.height * 0.025);
									highlight.position = new CCPoint(tiles[i,j].position.x, tiles[i,j].position.y);
								}else{
									current.position = new CCPoint(p.x,p.y);
									highlight.position = new CCPoint(-300,-300);
								}
								
								return;
								
							}
						}
					}
				}
			}
			
			// Off the tiles, the piece follows the finger only in the left 60% of the screen. When
			// trans.y is not 0, it must also stay within a vertical band inset by trans.y from the
			// screen edges.
			if(shopbutton.Enabled == true && !but && p.x <	size.width * 0.6){
				if (trans.y == 0 || p.y > trans.y + current.contentSize.height / 2 && p.y < CCDirector.sharedDirector().getWinSize().height - trans.y + current.contentSize.height / 2){
					
					if(!CCPoint.CCPointEqualToPoint(actionRunned,makePoint(-1,-1))){
						stopActions();
					}
						
					current.position = new CCPoint(p.x, p.y);

					highlight.position = new CCPoint(-300,-300);
					dragged = true;
				}
            }

            // This storage test runs whether or not shopbutton is enabled. It replaces any
            // finger-following position set just above with a fixed spot inside storage.
            if(p.x >= storage.x && p.x <= storage.x + storageoffset.x + size.height * 0.05 &&
			   p.y >= storage.y - size.height * 0.12	&& p.y <= storage.y + storageoffset.y - size.height * 0.0833){
				stopActions();
				dragged = true;
				current.position = makePoint(storage.x + size.height * 0.0916,storage.y - size.height * 0.05);
				highlight.position = new CCPoint(-300,-300);
            }
		}
		
		/// <summary>
		/// Same test as hasAnyPiece: true once any cell is not -1.
		/// </summary>
		private bool filled(){
			for(int i = 0; i < 6; i++){
				for(int j = 0; j < 6; j++){
					if(objectsN[i,j] != -1)
						return true;
				}
			}
			return false;
		}
        /// <summary>
        /// True when some cell holds 11; getNewCurrent then lowers the chance of rolling another
        /// 11.
        /// </summary>
        private bool hasFlyingReindeer()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (objectsN[i, j] == 11)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when some cell holds 10 or 11.
        /// </summary>
        private bool isReindeer()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (objectsN[i, j] == 10 || objectsN[i, j] == 11)
                        return true;
                }
            }
            return false;
        }
		
		
		/// <summary>
		/// Takes the single CCNode parameter that a SEL_CallFuncN callback receives, as cleanLabel
		/// does.
		/// </summary>
		private void addlabel(CCNode sender)
		{
			addChild(sender);
		}
		/// <summary>
		/// Last step of the showpoints sequence: removes the label and, with cleanup true, stops
		/// its actions.
		/// </summary>
		private void cleanLabel(CCNode sender)
		{
			sender.removeFromParentAndCleanup (true);	
		}
		
		
		
		
		/// <summary>
		/// Shows points as a floating bitmap-font label at (x, y) shifted by trans and lowered by
		/// 1.66% of screen height. It fades in over 0.5 s. For the next 1 s it moves to 70 points
		/// above y with an ease-back-in while fading out, then removes itself through cleanLabel,
		/// for about 1.5 s in all.
		/// </summary>
		private void showpoints(float x, float y, int points, float time){
        x+=trans.x;
        y+=trans.y;
        CCLabelBMFont label =CCLabelBMFont.labelWithString(points.ToString(), resources + "debsh");
        label.position = makePoint(x,y-size.height * 0.0166);

				if (current != null && children.Contains(current)){
                // When current is in the scene, the label's z-order is set to current's index in
                // the children list; otherwise it gets the default z-order.
                this.addChild(label, this.children.IndexOf(current));
            }else{
                this.addChild(label);
            }

        CCActionInterval fadeIn = CCFadeTo.actionWithDuration(0.5f, 255);
        CCActionInterval rise = CCEaseBackIn.actionWithAction(CCMoveTo.actionWithDuration(1, new CCPoint(x , y+70)));
        CCActionInterval fadeOut = CCFadeTo.actionWithDuration(1, 0);
        CCFiniteTimeAction remove = CCCallFuncN.actionWithTarget(this, new SEL_CallFuncN(cleanLabel));
			 CCFiniteTimeAction spawn = CCSpawn.actions(rise,
                                            CCSequence.actions(fadeOut, remove));
        label.runAction(CCSequence.actions(fadeIn, spawn));
    }
	}
}
