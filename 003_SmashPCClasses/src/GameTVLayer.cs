/*
 * Runs a tap-to-smash screen. Each tap inside the set's hit box counts a hit, swings a hammer,
 * puffs smoke and shakes the set. When the shake ends, setTvImg picks a more damaged picture from
 * the round's hit count, and updateLabelTip shows that count and the running total. At 50 hits the
 * set breaks: four pieces drop, blnSui moves the hit box and hammer spot lower, and further taps
 * only jiggle the pieces. The play button starts a fresh round with the set whole, and the back
 * button swaps in the menu scene.
 */
using System.Collections.Generic;
using System.Linq;
using cocos2d;
using CocosDenshion;

namespace SmashPC.Classes
{
  class GameTVLayer: CCLayer
  {
    /// <summary>
    /// Added to the x and y of every placed sprite, label and button except the centred background,
    /// so together they shift the whole layout.
    /// </summary>
    private int iAddX = 100;
    private int iAddY = 80;
    /// <summary>
    /// Hits in the current round; replayGame sets it back to 0, and setTvImg maps it to a damage
    /// picture.
    /// </summary>
    private int iCurHit;
    /// <summary>
    /// Hits across all rounds on this layer; it starts at the default 0 and nothing resets it, not
    /// even replayGame.
    /// </summary>
    private int iTotalHit;
    /// <summary>
    /// Becomes true when the shake of the round's 50th hit, or of a later one that cut it short,
    /// ends, and is cleared only by replayGame; it selects the lower hit area and hammer spot in
    /// ccTouchesBegan.
    /// </summary>
    private bool blnSui; 
    /// <summary>
    /// The set itself; setTvImg and replayGame swap its texture, and tvMoveAction shakes it.
    /// </summary>
    private CCSprite sptTV;
    private CCSprite sptCuizi;
    private CCSprite sptHui2;
    /// <summary>
    /// Each of these three is built once and rerun on every hit; the sprite's actions are stopped
    /// first, so a new run replaces one still going.
    /// </summary>
    private CCAction cuiziAction;
    private CCAction huiAction2;
    private CCAction tvMoveAction;
    private CCLabelTTF label_totalcount2;
    private CCLabelTTF label_curcount2;
    /// <summary>
    /// Pieces of the broken set, hidden until the break in setTvImg.
    /// </summary>
    private CCSprite sptTVSui1;
    private CCSprite sptTVSui2;
    private CCSprite sptTVSui3;
    private CCSprite sptTVSui4;
    /// <summary>
    /// Factory in the usual cocos2d style: gives the new layer when init succeeds and null when it
    /// fails.
    /// </summary>
    public static CCLayer node()
    {
      GameTVLayer pRet = new GameTVLayer();
      if (pRet.init())
      {
        return pRet;
      }
      else
      {
        pRet = null;
        return null;
      }
    }

    public override bool init()
    {
      if (!base.init())
      {
        return false;
      }
      // Lets the layer receive touches, so ccTouchesBegan gets called.
      m_bIsTouchEnabled = true;
      blnSui = false;
      iCurHit = 0;
      float mWinWidth = CCDirector.sharedDirector().getWinSize().width;
      float mWinHeight = CCDirector.sharedDirector().getWinSize().height;
      var spbg = CCSprite.spriteWithFile("images/gamebg");
      spbg.position = new CCPoint(mWinWidth / 2, mWinHeight / 2);
      this.addChild(spbg);
      sptTV = CCSprite.spriteWithFile("images/pingmu1");
      sptTV.position = new CCPoint(iAddX + 206, 124 + iAddY);
      this.addChild(sptTV);
      // Must run before any touch, since ccTouchesBegan reruns huiAction2 and tvMoveAction, which
      // this builds.
      initTextureImg();
      //打人动作
      cuiziAction = CCSequence.actions(
        CCMoveBy.actionWithDuration(0.1f, new CCPoint(-46, 20)),
        CCMoveBy.actionWithDuration(0.1f, new CCPoint(46, -20)),
        CCCallFuncN.actionWithTarget(this, resetCuiziPosition)
      );
      //按钮
      var pPlay = CCMenuItemImage.itemFromNormalImage(
        "images/play1",
        "images/play2",
        this,
        replayGame
      );
      var pBack = CCMenuItemImage.itemFromNormalImage(
        "images/back2",
        "images/back1",
        this,
        backGame
      );
      // With the menu at the origin, the item positions are layer coordinates: both buttons sit at
      // x 681, play at y 320 and back at y 230.
      var menu = CCMenu.menuWithItems(pPlay, pBack);
      menu.position = new CCPoint(0, 0);
      var xMoveRight = 150;
      pPlay.position = new CCPoint(
        iAddX + 431 + xMoveRight,
        200 + iAddY + 20 + 20
      );
      pBack.position = new CCPoint(
        iAddX + 431 + xMoveRight,
        150 + iAddY - 20 + 20
      );
      this.addChild(menu);

      // The counter panel sits at (681, 100), the round label above it at y 130 and the total
      // label below it at y 43.
      var spheji = CCSprite.spriteWithFile("images/count");
      spheji.position = new CCPoint(
        iAddX + 431 + xMoveRight,
        70 + iAddY - 70 + 20
      );
      this.addChild(spheji);
      label_curcount2 = CCLabelTTF.labelWithString("0", "Arial", 20);
      label_curcount2.position = new CCPoint(
        iAddX + 430 + xMoveRight,
        90 + iAddY - 60 + 20
      );
      label_curcount2.Color = new ccColor3B(0, 0, 0);
      this.addChild(label_curcount2);
      label_totalcount2 = CCLabelTTF.labelWithString("0", "Arial", 20);
      label_totalcount2.position = new CCPoint(
        iAddX + 430 + xMoveRight,
        33 + iAddY - 90 + 20
      );
      label_totalcount2.Color = new ccColor3B(0, 0, 0);
      this.addChild(label_totalcount2);
      // Shows the starting counters; iTotalHit is still 0 here on a new layer.
      updateLabelTip();
      //电视碎片
      sptTVSui1 = CCSprite.spriteWithFile("images/tvsuipian1");
      // Each piece starts over its part of the set, and replayGame returns it to this same spot.
      // Because the pieces are added after the set, they draw on top of it.
      sptTVSui1.position = new CCPoint(iAddX + 329, 143 + iAddY);
      this.addChild(sptTVSui1);
      sptTVSui1.visible = false;
      sptTVSui2 = CCSprite.spriteWithFile("images/tvsuipian2");
      sptTVSui2.position = new CCPoint(iAddX + 231, 200 + iAddY);
      this.addChild(sptTVSui2);
      sptTVSui2.visible = false;
      sptTVSui3 = CCSprite.spriteWithFile("images/tvsuipian3");
      sptTVSui3.position = new CCPoint(iAddX + 188, 52 + iAddY);
      this.addChild(sptTVSui3);
      sptTVSui3.visible = false;
      sptTVSui4 = CCSprite.spriteWithFile("images/tvsuipian4");
      sptTVSui4.position = new CCPoint(iAddX + 55, 148 + iAddY);
      this.addChild(sptTVSui4);
      sptTVSui4.visible = false;
      //锤子和烟
      sptCuizi = CCSprite.spriteWithFile("images/chuizi");
      // The hammer is added after the pieces, so it draws over them. It stays hidden until a hit.
      sptCuizi.position = new CCPoint(iAddX + 200, 160 + iAddY);
      this.addChild(sptCuizi);
      sptCuizi.visible = false;
      sptHui2 = CCSprite.spriteWithFile("images/smoke");
      sptHui2.position = new CCPoint(iAddX + 68, 120 + iAddY);
      sptHui2.visible = false;
      this.addChild(sptHui2);
      return true;
    }
    public override void ccTouchesBegan(List<CCTouch> touches, CCEvent event_)
    {
      // Only the first touch of the event is used.
      var touch = touches.FirstOrDefault();

      var location = touch.locationInView(touch.view());

      // Turns view coordinates into GL ones, with the origin at the bottom left, matching the
      // rectangles below.
      location = CCDirector.sharedDirector().convertToGL(location);
      if (blnSui)
      {
        // Once broken, the hit box is 400 by 200 from (170, 100), 60 lower than the whole set's
        // box from (166, 160). A tap at (300, 120) hits only here.
        if (CCRect.CCRectContainsPoint(new CCRect(iAddX + 70, 20 + iAddY, 400, 200), location))
        {
          // Counts and labels change at once, but the picture changes only when the shake's
          // callback runs setTvImg, which reads iCurHit at that moment.
          SimpleAudioEngine.sharedEngine().playEffect("resource/motion");
          iCurHit++;
          iTotalHit++;
          updateLabelTip();
          // Stopping the hammer and placing it anew keeps a cut-short swing's partial move from
          // adding up across taps.
          sptCuizi.stopAllActions();
          sptCuizi.position = new CCPoint(iAddX + 230, 50 + iAddY);
          sptCuizi.visible = true;
          sptCuizi.runAction(cuiziAction);
          // The smoke puffs lower for the broken set, at (290, 150), than for the whole one at
          // (300, 210).
          sptHui2.position = new CCPoint(iAddX + 190, 70 + iAddY);
          yanDonghua();
          tvAction();
        }
      }
      else
      {
        if (CCRect.CCRectContainsPoint(new CCRect(iAddX + 66, 80 + iAddY, 400, 200), location))
        {
          SimpleAudioEngine.sharedEngine().playEffect("resource/motion");
          iCurHit++;
          iTotalHit++;
          updateLabelTip();
          sptCuizi.stopAllActions();
          sptCuizi.position = new CCPoint(iAddX + 230, 110 + iAddY);
          sptCuizi.visible = true;
          sptCuizi.runAction(cuiziAction);
          sptHui2.position = new CCPoint(iAddX + 200, 130 + iAddY);
          yanDonghua();
          tvAction();
        }
      }
    }
    /// <summary>
    /// Ends cuiziAction, so the hammer shows only during its 0.2 second swing.
    /// </summary>
    private void resetCuiziPosition(object pSender)
    {
      sptCuizi.visible = false;
    }
    //播放电视动画
    private void tvAction()
    {
      // Stopping first drops a shake still in progress together with its pending setTvImg call.
      // With rapid taps, only the shake that finishes updates the picture.
      sptTV.stopAllActions();
      sptTV.runAction(tvMoveAction);
    }
    private void setTvImg(object pSender)
    {
      // Undoes any offset left by a cut-short shake, and the 15 shift below, before a branch may
      // shift the set again.
      sptTV.position = new CCPoint(iAddX + 206, 124 + iAddY);
      // Each five hits step to the next picture: hits 1 to 4 show pingmu2, and so on up to 45 to
      // 49 with pingmu11. For example, the 23rd hit falls in 20 to 24 and shows pingmu6. At 0 hits
      // no branch runs.
      if (iCurHit > 0 && iCurHit < 5)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu2");
      }
      else if (iCurHit >= 5 && iCurHit < 10)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu3");
      }
      else if (iCurHit >= 10 && iCurHit < 15)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu4");
      }
      else if (iCurHit >= 15 && iCurHit < 20)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu5");
      }
      else if (iCurHit >= 20 && iCurHit < 25)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu6");
      }
      else if (iCurHit >= 25 && iCurHit < 30)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu7");
      }
      else if (iCurHit >= 30 && iCurHit < 35)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu8");
      }
      else if (iCurHit >= 35 && iCurHit < 40)
      {
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu9");
      }
      else if (iCurHit >= 40 && iCurHit < 45)
      {
        // The last two damage pictures are drawn 15 to the left of the home spot, at x 291 instead
        // of 306.
        sptTV.position = new CCPoint(iAddX + 206 - 15, 124 + iAddY);
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu10");
      }
      else if (iCurHit >= 45 && iCurHit < 50)
      {
        sptTV.position = new CCPoint(iAddX + 206 - 15, 124 + iAddY);
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu11");
      }
      else if (iCurHit >= 50)
      {
        //碎了一次
        if (!blnSui)
        {
          // The first time the count reaches 50 or more, the break sound plays, the pieces appear
          // and fall, and blnSui is set so later hits take the branch below.
          SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_over");
          sptTVSui1.visible = true;
          blnSui = true;
          sptTVSui1.runAction(
            CCSpawn.actions(
              CCMoveBy.actionWithDuration(0.25f, new CCPoint(0, -60)),
              CCRotateBy.actionWithDuration(0.25f, -80)
            )
          );
          sptTVSui2.visible = true;
          sptTVSui2.runAction(CCMoveBy.actionWithDuration(0.3f, new CCPoint(0, -110)));
          sptTVSui3.visible = true;
          sptTVSui3.runAction(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -8)));
          sptTVSui4.visible = true;
          sptTVSui4.runAction(
            CCSpawn.actions(
              CCMoveBy.actionWithDuration(0.2f, new CCPoint(0, -60)),
              CCRotateBy.actionWithDuration(0.2f, 60)
            )
          );
        }
        else
        {
          // Later hits jiggle each piece 2 out and back in 0.2 seconds, leaving it where it lay.
          sptTVSui1.runAction(CCSequence.actions(
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 2)),
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, -2))
            )
            );
          sptTVSui2.runAction(CCSequence.actions(
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 2)),
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, -2))
            )
            );
          sptTVSui3.runAction(CCSequence.actions(
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 2)),
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, -2))
            )
            );
          sptTVSui4.runAction(CCSequence.actions(
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 2)),
            CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, -2))
            )
            );
        }
        // The first break and every later hit both end on the broken picture.
        sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/tvsui");
      }
    }
    /// <summary>
    /// Builds the actions that yanDonghua and tvAction rerun. tvMoveAction shakes the set 5 up and
    /// right and back within 0.04 seconds, then calls setTvImg.
    /// </summary>
    private void initTextureImg()
    {
      //烟雾
      huiAction2 = CCSpawn.actions(
        CCMoveBy.actionWithDuration(0.5f, new CCPoint(0, 10)),
        CCScaleTo.actionWithDuration(0.5f, 3),
        CCFadeOut.actionWithDuration(0.5f)
      );
      //电视震动
      tvMoveAction = CCSequence.actions(
        CCMoveBy.actionWithDuration(0.02f, new CCPoint(5,5)),
        CCMoveBy.actionWithDuration(0.02f, new CCPoint(-5,-5)),
        CCCallFuncN.actionWithTarget(this, setTvImg)
      );
    }
    /// <summary>
    /// Restarts the smoke at normal size, wherever the touch handler placed it. huiAction2 then
    /// grows it to three times its size, raises it 10 and fades it over half a second.
    /// </summary>
    private void yanDonghua()
    {
      sptHui2.stopAllActions();
      sptHui2.scale = 1;
      sptHui2.visible = true;
      sptHui2.runAction(huiAction2);
    }
    /// <summary>
    /// Starts a new round: it hides and restores the pieces and puts the set back whole. It clears
    /// iCurHit and blnSui but keeps iTotalHit.
    /// </summary>
    private void replayGame(object pSender)
    {
      sptTVSui4.visible = false;
      sptTVSui3.visible = false;      
      sptTVSui2.visible = false;
      sptTVSui1.visible = false;
      // The pieces' falls and shakes stop, and the two that turned stand straight again.
      sptTVSui1.stopAllActions();
      sptTVSui2.stopAllActions();
      sptTVSui3.stopAllActions();
      sptTVSui4.stopAllActions();
      sptTVSui1.rotation = 0;
      sptTVSui4.rotation = 0;
      // The last damage images shift the set 15 left; the intact one stands at home.
      sptTV.position = new CCPoint(iAddX + 206, 124 + iAddY);
      sptTVSui1.position = new CCPoint(iAddX + 329, 143 + iAddY);
      sptTVSui2.position = new CCPoint(iAddX + 231, 200 + iAddY);
      sptTVSui3.position = new CCPoint(iAddX + 188, 52 + iAddY);
      sptTVSui4.position = new CCPoint(iAddX + 55, 148 + iAddY);
      // Cleared before updateLabelTip, so the round label reads 0 while the total keeps counting.
      iCurHit = 0;
      blnSui = false;
      updateLabelTip();
      sptTV.Texture = CCTextureCache.sharedTextureCache().addImage("images/pingmu1");
    }
    /// <summary>
    /// Writes both counters into their labels; it is called after every change to either counter.
    /// </summary>
    private void updateLabelTip()
    {
      label_curcount2.setString(iCurHit.ToString());
      label_totalcount2.setString(iTotalHit.ToString());
    }
    /// <summary>
    /// Stops the layer's own actions, drops the three shared actions and replaces the running scene
    /// with a new MenuScene.
    /// </summary>
    private void backGame(object pSender)
    {      
      stopAllActions();
      huiAction2 = null;
      cuiziAction = null;
      tvMoveAction = null;
      var pScene = new MenuScene();      
      CCDirector.sharedDirector().replaceScene(pScene);
    }
  }
}
