/*
 * Turns a scene of case, monitor, keyboard and mouse sprites into a tap game in which each part is
 * poked through a series of textures until it breaks or falls away. ccTouchesBegan hit-tests the
 * first touch against fixed rectangles, raises that part's tap index and both counters, and starts
 * a short hand motion. Each hand motion ends in a CCCallFuncN callback (resetBoxFront,
 * resetmonitorfront and the other reset methods) that hides the hand and then either swaps the
 * part's texture by index band or launches scheduled fly-off and fragment effects. Boolean part
 * flags decide which regions respond: the case front, top and right must all be cleared before the
 * whole case can go, and the monitor front must be knocked loose from the top before its broken
 * stages run. init builds the sprites and calls initAction so that the reusable actions exist
 * before any touch; resetGameStatus restores the round for replay.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using cocos2d;

namespace SmashPC.Classes
{
    /// <summary>
    /// All game state lives in instance fields. init sets it up for the first round and
    /// resetGameStatus restores it for a replay on the same layer, apart from totalcount, which
    /// neither of them clears.
    /// </summary>
    class GameLayer : CCLayer
    {
        //偏移 // 开发使用：调正位置偏移量
        private const int iBoxAddX = -80;
        private const int iBoxAddY = -15;
        /// <summary>
        /// Added both to every monitor sprite position and to the monitor hit rectangles in
        /// ccTouchesBegan, so changing it moves the art and its touch area together.
        /// </summary>
        private const int iMonitorAddX = 60;
        private const int iMonitorAddY = -5;
        /// <summary>
        /// Shifts the keyboard, its hand and the two flying key sprites. The keyboard hit rectangle
        /// follows by itself because it is computed from sptKeyBoard's position and size.
        /// jixiang_ban2_fly and the start points of the monitor top fragments also add this value.
        /// </summary>
        private const int iBoardAddX = 20;
        private const int iBoardAddY = -65;
        /// <summary>
        /// Shifts the mouse, its hand and the mouse hit rectangle together, so art and touch area
        /// stay aligned.
        /// </summary>
        private const int iMouseAddX = 108;
        private const int iMouseAddY = -54;

        /// <summary>
        /// The middle piece never moves. Its texture switches to entry 27 of
        /// MenuScene.sptTextureArray when the top is cleared, and it is hidden with the other case
        /// sprites when the top is tapped after the whole case has gone.
        /// </summary>
        private CCSprite sptBoxmid;//电脑机箱_中间
        private CCSprite sptBoxfront;//电脑机箱_前面
        private CCSprite sptBoxright;//电脑机箱_右边
        private CCSprite sptBoxup;//电脑机箱_上面

        /// <summary>
        /// The hand sprites start hidden. Each *_Hand_Action shows one and runs its poke, and the
        /// matching reset callback hides it again when the poke ends.
        /// </summary>
        private CCSprite sptHand_front;//手_前面
        private CCSprite sptHand_up;//手_上面  
        private CCSprite sptHand_right;//手_右面

        /// <summary>
        /// The monitor is built from separate body, top, second top layer, front and stand sprites,
        /// so that the front can fall and the top can break on their own while all of them shake
        /// together.
        /// </summary>
        private CCSprite sptMonitor;//显示器
        private CCSprite sptMonitor_Front;//显示器_前面
        private CCSprite sptMonitor_up;//显示器_上
        private CCSprite sptMonitor_up2;//显示器上层
        private CCSprite sptHand_monitorup;//显示器 上_手
        private CCSprite sptHand_monitorfront;//显示器_前面_手
        private CCSprite sptHand_monitorfrontNO;//显示器_前面没有_手
        private CCSprite sptmonitor_down;//显示器_底座

        private CCSprite sptKeyBoard;//键盘
        private CCSprite sptHand_keyboard;//键盘_手
        private CCSprite sptMouse;//鼠标
        private CCSprite sptHand_mouse;//鼠标_手


        /// <summary>
        /// Stays hidden until the case top is tapped after the whole case is cleared; then it is
        /// shown and runs yanAction, the endless 15-frame loop built in initAction.
        /// </summary>
        private CCSprite sptMaoYan;//猫烟效果
        /// <summary>
        /// A single shared puff sprite. Every poke moves it to the poked spot and restarts
        /// huiAction through yanDonghua, so only one puff is ever on screen.
        /// </summary>
        private CCSprite sptHui;//烟雾效果
        /// <summary>
        /// Shown and moved tick by tick by jixiang_ban1_fly when the front index reaches 9, and by
        /// jixiang_ban2_fly at 12.
        /// </summary>
        private CCSprite sptBoxBan;//机箱板子
        private CCSprite sptKeyBoardZi1;//键盘字母1
        private CCSprite sptKeyBoardZi2;//键盘字母2

        /// <summary>
        /// Created on the first left-square tap after the case is cleared, then repositioned and
        /// reused on every later tap; resetGameStatus only hides them and never removes them.
        /// </summary>
        private CCSprite sptpian1;//碎片1
        private CCSprite sptpian2;//碎片2
        private CCSprite sptpian3;//碎片3
        private CCSprite sptpian4;//碎片4
        private CCSprite sptpian5;//碎片5
        private CCSprite sptpian6;//碎片6
        /// <summary>
        /// Created lazily on the first left-square tap, like the pieces above, and hidden again by
        /// resetBoxMeileHand after each jab.
        /// </summary>
        private CCSprite sptboxMeileHand;//主机箱没了时的手
        /// <summary>
        /// Created the first time the cleared-case top effect runs; later rounds only show it
        /// again.
        /// </summary>
        private CCSprite sptYandi;//烟的底座

        /// <summary>
        /// Every action field is built once in initAction and run again on each tap instead of
        /// being recreated. Before the same instance is run again, the owning sprite's actions are
        /// stopped.
        /// </summary>
        private CCAction huiAction;//烟雾动作
        /// <summary>
        /// Only sptMonitor_up runs these instances directly; the other three monitor sprites get
        /// copies, because one action instance drives only one target at a time.
        /// </summary>
        private CCAction monitorAction1;//显示器抖动1
        private CCAction monitorAction2;//显示器抖动2
        private CCAction yanAction;//猫烟循环动作
        private CCAction monitorUpAction;//手-显示器上动作
        private CCAction monitorFrontAction;//手-显示器前没有动作
        private CCAction monitorFrontAction2;//手-显示器前动作
        /// <summary>
        /// Run once each on the twelve new fragments of the 45th front tap. Their destinations are
        /// absolute points fixed at the moment initAction runs.
        /// </summary>
        private CCAction suipianAction1;//碎片动作1
        private CCAction suipianAction2;//碎片动作2
        private CCAction suipianAction3;//碎片动作3
        private CCAction suipianAction4;//碎片动作4
        private CCAction suipianAction5;//碎片动作5
        private CCAction suipianAction6;//碎片动作6
        private CCAction suipianAction7;//碎片动作7
        private CCAction suipianAction8;//碎片动作8
        private CCAction suipianAction9;//碎片动作9
        private CCAction suipianAction10;//碎片动作10
        private CCAction suipianAction11;//碎片动作11
        private CCAction suipianAction12;//碎片动作12
        /// <summary>
        /// Hand pokes and part shakes for the three case faces; see initAction for their moves.
        /// </summary>
        private CCAction boxfrontAction;//电脑戳-前面
        private CCAction boxrightShakeAction;//电脑机箱右边抖动
        private CCAction boxupShakeAction;//电脑机箱上边抖动
        private CCAction boxfrontShakeAction;//电脑机箱前面抖动
        private CCAction boxrightAction;//电脑右戳
        private CCAction boxupAction;//电脑上戳

        /// <summary>
        /// The two hand motions for the mouse and keyboard; each one ends by calling resetmouse or
        /// resetkeyboard.
        /// </summary>
        private CCAction mouseAction;//鼠标
        private CCAction keyboardAction;//键盘

        /// <summary>
        /// Factory that returns a ready layer, or null when init fails, so a caller has to check
        /// the result before adding it to a scene.
        /// </summary>
        public static CCLayer node()
        {
            GameLayer pRet = new GameLayer();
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

        /// <summary>
        /// The loose piece that drops from the monitor front on the 33rd front tap. It is made on
        /// the first round and reused after that.
        /// </summary>
        private CCSprite sptfront;

        /// <summary>
        /// Updated only at the end of ccTouchesBegan and, for the current count, in
        /// resetGameStatus.
        /// </summary>
        private CCLabelTTF label_totalcount;
        private CCLabelTTF label_curcount;

        /// <summary>
        /// True while the whole case still stands. It is set false only by a tap on the case area
        /// after front, top and right are all gone; that closes the three case-part branches, opens
        /// the cleared-case branches and switches the monitor front to its second texture set.
        /// </summary>
        private bool blnisBoxHave = true;//主机箱是否已被点完
        /// <summary>
        /// Each of these three is true while that face of the case is attached, and set false on
        /// the tap that brings its index up to its count.
        /// </summary>
        private bool blnisBoxUpHave = true;//主机箱上半部是否已被点完
        private bool blnisBoxRightHave = true;//主机箱右边是否已被点完
        private bool blnisBoxFrontHave = true;//主机箱前边是否已被点完
        /// <summary>
        /// Set false by the monitor-area check in ccTouchesBegan; while it is false, each tap on
        /// the monitor area raises monitornohavecount.
        /// </summary>
        private bool blnisMonitorHave = true;//显示器是否已被点完
        private bool blnisMonitorUpHave = true;//显示器上半部是否已被点完
        /// <summary>
        /// True until a top tap finds monitorfrontindex at 45 or more. After that, front taps take
        /// the broken-front branch and shakeMonitor2 stops moving the front back to its home
        /// position.
        /// </summary>
        private bool blnisMonitorFrontHave = true;//显示器前部是否已被点完
        /// <summary>
        /// Latch that makes the cleared-case top effect run once per round; the three case-part
        /// branches set it false.
        /// </summary>
        private bool blnismaoyan = false;//猫烟效果是否已被点完
        /// <summary>
        /// Counts the broken-front stages from 0 up to monitornohavecount. Its value picks the
        /// images/sui texture and the drop distance in resetmonitornofront.
        /// </summary>
        private int monitornohaveindex;//显示器卡通没了的下标
        /// <summary>
        /// Per-part tap indexes. Each is raised by one per tap on its part and capped at its count
        /// below, and the reset callbacks map it to a texture band.
        /// </summary>
        private int boxfrontindex;//计数
        private int boxrightindex;//计数
        private int boxupindex;//计数
        private int monitorupindex;//计数
        private int monitorfrontindex;//计数
        private int keyboardindex;//指代键盘动作的下标
        private int mouseindex;//指代鼠标动作的下标
        /// <summary>
        /// Tick counters for the scheduled fly effects; each effect sets its counter back to 0 on
        /// its last tick.
        /// </summary>
        private int box_ban_fly_index;
        private int keyboardzi_fly_index;

        /// <summary>
        /// Taps in this round; set to 0 by init and by resetGameStatus.
        /// </summary>
        private int currentcount;//当前戳打开计数
        /// <summary>
        /// Taps over the layer's whole life. Neither init nor resetGameStatus sets it to 0, so it
        /// keeps counting across replays.
        /// </summary>
        private int totalcount;//总计戳打开计数
        /// <summary>
        /// Tap limits per part. init and resetGameStatus set them again because monitornohavecount
        /// grows during play. monitorfrontcount also marks the tap that sets off the front burst
        /// and lets the top knock the front loose.
        /// </summary>
        private int boxfrontcount = 21;
        private int boxrightcount = 23;
        private int boxupcount = 25;
        private int monitorupcount = 7;
        private int monitorfrontcount = 45;
        private int keyboardcount = 8;
        private int mousecount = 13;
        private int monitornohavecount = 4;
        /// <summary>
        /// Base position of the broken front, recorded at stage 1 so that stages 2 to 4 place it at
        /// fixed distances below that base instead of adding offset on offset.
        /// </summary>
        private float iMonitorFrontSuiX;
        private float iMonitorFrontSuiY;
        // 开发使用：正式场景调正位置偏移量 设置成0
        private int iPcAddX = 100;
        /// <summary>
        /// Every positioning call reads both offsets again, but initAction fixes the fragment
        /// destinations with the values it sees when it runs.
        /// </summary>
        private int iPcAddY = 80;

        /// <summary>
        /// Returns false if the base layer fails to initialise. Otherwise it enables touches,
        /// resets every flag, limit and index, and builds the scene. Children with equal z are
        /// drawn in the order they are added, so the background goes first, then the parts, then
        /// the hands and effect sprites, which keeps each hand drawn over the part it pokes.
        /// </summary>
        public override bool init()
        {
            if (!base.init())
            {
                return false;
            }
            // Without this the layer receives no ccTouchesBegan calls.
            m_bIsTouchEnabled = true;

            this.currentcount = 0;

            // This list matches the one in resetGameStatus; a new flag, limit or index has to be
            // added in both places or a replay will keep its old value.
            blnisBoxHave = true;
            blnisBoxUpHave = true;
            blnisBoxRightHave = true;
            blnisBoxFrontHave = true;
            blnisMonitorHave = true;
            blnisMonitorUpHave = true;
            blnisMonitorFrontHave = true;
            blnismaoyan = false;

            boxfrontcount = 21;
            boxrightcount = 23;
            boxupcount = 25;
            monitorupcount = 7;
            monitorfrontcount = 45;
            keyboardcount = 8;
            mousecount = 13;
            monitornohavecount = 4;

            monitornohaveindex = 0;
            boxfrontindex = 0;//计数
            boxrightindex = 0;//计数
            boxupindex = 0;//计数
            monitorupindex = 0;//计数
            monitorfrontindex = 0;//计数
            keyboardindex = 0;//指代键盘动作的下标
            mouseindex = 0;//指代鼠标动作的下标
            box_ban_fly_index = 0;
            keyboardzi_fly_index = 0;


            // Only the background uses the window size; every other position is a fixed number
            // plus the offset fields.
            CCSize winSize = CCDirector.sharedDirector().getWinSize();
            //设置背景
            CCSprite spt_bg = CCSprite.spriteWithFile("images/gamebg");
            // Centred, and added first so that everything else draws over it.
            spt_bg.position = new CCPoint(winSize.width / 2, winSize.height / 2);
            this.addChild(spt_bg);


            sptBoxmid = CCSprite.spriteWithFile("images/zj2");
            // With the default offsets this is (120, 204). The case faces use literal x
            // adjustments such as -78, -44 and -67.
            sptBoxmid.position = new CCPoint(this.iPcAddX + 90 - 70, 124 + this.iPcAddY);
            this.addChild(sptBoxmid);

            sptBoxfront = CCSprite.spriteWithFile("images/q");
            sptBoxfront.position = new CCPoint(this.iPcAddX + 72 - 78, 106 + this.iPcAddY);
            this.addChild(sptBoxfront);

            sptBoxright = CCSprite.spriteWithFile("images/r1");
            sptBoxright.position = new CCPoint(this.iPcAddX + 137 - 44, 132 + this.iPcAddY);
            this.addChild(sptBoxright);

            sptBoxup = CCSprite.spriteWithFile("images/s0");
            sptBoxup.position = new CCPoint(this.iPcAddX + 91 - 67, 286 + this.iPcAddY);
            this.addChild(sptBoxup);

            // Placed over the middle piece and hidden until the cleared-case top effect shows it.
            sptMaoYan = CCSprite.spriteWithFile("images/yan1");
            sptMaoYan.position = new CCPoint(this.iPcAddX + 95 - 65, 138 + this.iPcAddY);
            sptMaoYan.visible = false;
            this.addChild(sptMaoYan);

            sptMonitor = CCSprite.spriteWithFile("images/xs");
            // With the default offsets the monitor body sits at (100 + 290 + 60, 184 + 80 - 5) =
            // (450, 259).
            sptMonitor.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 184 + this.iPcAddY + iMonitorAddY);
            this.addChild(sptMonitor);

            sptMonitor_up = CCSprite.spriteWithFile("images/xsup0");
            sptMonitor_up.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 296 + this.iPcAddY + iMonitorAddY);
            this.addChild(sptMonitor_up);

            sptMonitor_up2 = CCSprite.spriteWithFile("images/xsfrontup");
            sptMonitor_up2.position = new CCPoint(this.iPcAddX + 300 + iMonitorAddX, 313 + this.iPcAddY + iMonitorAddY);
            this.addChild(sptMonitor_up2);

            sptmonitor_down = CCSprite.spriteWithFile("images/dizuo");
            sptmonitor_down.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 50 + this.iPcAddY + iMonitorAddY);
            this.addChild(sptmonitor_down);


            // Added after the body, top and stand, so the front is drawn over them.
            sptMonitor_Front = CCSprite.spriteWithFile("images/xq0");
            sptMonitor_Front.position = new CCPoint(this.iPcAddX + 287 + iMonitorAddX, 174 + this.iPcAddY + iMonitorAddY);
            this.addChild(sptMonitor_Front);

            sptKeyBoard = CCSprite.spriteWithFile("images/enter1");
            // With the default offsets this is (390, 55); the keyboard hit rectangle is built from
            // this position and the sprite's content size on every tap.
            sptKeyBoard.position = new CCPoint(this.iPcAddX + 270 + iBoardAddX, 40 + this.iPcAddY + iBoardAddY);
            this.addChild(sptKeyBoard);

            sptMouse = CCSprite.spriteWithFile("images/mouse0");
            // At (628, 61) with the default offsets, inside the mouse hit rectangle that runs from
            // x 598 to 658 and y 31 to 91.
            sptMouse.position = new CCPoint(this.iPcAddX + 420 + iMouseAddX, 35 + this.iPcAddY + iMouseAddY);
            this.addChild(sptMouse);


            // Each hand is placed at the start point of its poke; the *_Hand_Action and reset
            // methods put it back at these same coordinates.
            sptHand_front = CCSprite.spriteWithFile("images/qq");
            sptHand_front.position = new CCPoint(this.iPcAddX + 30 - 78, 6 + this.iPcAddY);
            sptHand_front.visible = false;
            this.addChild(sptHand_front);

            sptHand_up = CCSprite.spriteWithFile("images/SQ");
            sptHand_up.position = new CCPoint(this.iPcAddX + 30 - 67, 338 + this.iPcAddY);
            sptHand_up.visible = false;
            this.addChild(sptHand_up);

            sptHand_right = CCSprite.spriteWithFile("images/rs2");
            sptHand_right.position = new CCPoint(this.iPcAddX + 237 - 44, 15 + this.iPcAddY);
            sptHand_right.visible = false;
            this.addChild(sptHand_right);

            sptHand_mouse = CCSprite.spriteWithFile("images/mouse_hand");
            sptHand_mouse.position = new CCPoint(this.iPcAddX + 430 + iMouseAddX, 40 + this.iPcAddY + iMouseAddY);
            sptHand_mouse.visible = false;
            this.addChild(sptHand_mouse);

            sptHand_keyboard = CCSprite.spriteWithFile("images/key_hand");
            sptHand_keyboard.position = new CCPoint(this.iPcAddX + 268 + iBoardAddX, 13 + this.iPcAddY + iBoardAddY);
            sptHand_keyboard.visible = false;
            this.addChild(sptHand_keyboard);


            sptHand_monitorup = CCSprite.spriteWithFile("images/mup_hand");
            sptHand_monitorup.position = new CCPoint(this.iPcAddX + 340 + iMonitorAddX, 345 + this.iPcAddY + iMonitorAddY);
            sptHand_monitorup.visible = false;
            this.addChild(sptHand_monitorup);

            sptHand_monitorfront = CCSprite.spriteWithFile("images/mfront_hand");
            sptHand_monitorfront.position = new CCPoint(this.iPcAddX + 334 + iMonitorAddX, 50 + this.iPcAddY + iMonitorAddY);
            sptHand_monitorfront.visible = false;
            this.addChild(sptHand_monitorfront);

            // Uses the same image file as the mouse hand but is a separate sprite, so both can
            // animate at the same time.
            sptHand_monitorfrontNO = CCSprite.spriteWithFile("images/mouse_hand");
            sptHand_monitorfrontNO.position = new CCPoint(this.iPcAddX + 310 + iMonitorAddX, 45 + this.iPcAddY + iMonitorAddY);
            sptHand_monitorfrontNO.visible = false;
            this.addChild(sptHand_monitorfrontNO);

            // Hidden until the first poke; yanDonghua shows it.
            sptHui = CCSprite.spriteWithFile("images/smoke");
            sptHui.position = new CCPoint(this.iPcAddX + 30 + 38, 120 + iPcAddY);
            sptHui.visible = false;
            this.addChild(sptHui);
            // Starts at (192, 264) with the default offsets; jixiang_ban1_fly does not move it
            // before its second tick.
            sptBoxBan = CCSprite.spriteWithFile("images/qx1");
            sptBoxBan.position = new CCPoint(this.iPcAddX + 30 + 62, 184 + iPcAddY);
            sptBoxBan.visible = false;
            this.addChild(sptBoxBan);

            // Home position (366, 69) with the default offsets; the last tick of keyBoardZi_fly
            // puts the key back exactly here.
            sptKeyBoardZi1 = CCSprite.spriteWithFile("images/enter14");
            sptKeyBoardZi1.position = new CCPoint(this.iPcAddX + 246 + iBoardAddX, 54 + iPcAddY + iBoardAddY);
            sptKeyBoardZi1.visible = false;
            this.addChild(sptKeyBoardZi1);

            sptKeyBoardZi2 = CCSprite.spriteWithFile("images/enter18");
            sptKeyBoardZi2.position = new CCPoint(this.iPcAddX + 295 + iBoardAddX, 60 + iPcAddY + iBoardAddY);
            sptKeyBoardZi2.visible = false;
            this.addChild(sptKeyBoardZi2);



            //设置重玩按钮和更多游戏按钮
            CCMenuItemImage m_pItemPlay = CCMenuItemImage.itemFromNormalImage(
                "images/play1",
                "images/play2",
                this,
                replayGame);

            CCMenuItemImage m_pItemBack = CCMenuItemImage.itemFromNormalImage(
                "images/back2",
                "images/back1",
                this,
                moreGame);

            // Items are placed relative to the menu, and the menu itself sits at x = iPcAddX, so
            // each item's screen x is iPcAddX more than its own x: 100 + 631 = 731 with the
            // defaults.
            CCMenu pMenu = CCMenu.menuWithItems(m_pItemPlay, m_pItemBack);
            pMenu.position = new CCPoint(this.iPcAddX, 0);

            int mFontLength = 100;
            m_pItemPlay.position = new CCPoint(this.iPcAddX + 345 + 86 + mFontLength, 247 + iPcAddY + 5);
            m_pItemBack.position = new CCPoint(this.iPcAddX + 345 + 86 + mFontLength, 197 + iPcAddY - 30);

            this.addChild(pMenu);

            // Must run before any touch, because every *_Hand_Action runs the action fields it
            // fills.
            initAction();


            CCSprite spritecountbg = CCSprite.spriteWithFile("images/count");
            // Added straight to the layer, so it uses iPcAddX * 2 to reach the same screen x as
            // the menu items: 200 + 531 = 731.
            spritecountbg.position = new CCPoint(iPcAddX * 2 + 345 + 86 + mFontLength, 120 + iPcAddY - 10 - 70);
            this.addChild(spritecountbg);


            // Starts at "0"; ccTouchesBegan rewrites it after every touch.
            label_curcount = CCLabelTTF.labelWithString("0", "Arial", 20f);
            label_curcount.position = new CCPoint(iPcAddX * 2 + 345 + 85 + mFontLength, 140 + iPcAddY-10 - 60);
            label_curcount.Color = new ccColor3B(0, 0, 0);
            this.addChild(label_curcount);

            label_totalcount = CCLabelTTF.labelWithString("0", "Arial", 20f);
            label_totalcount.position = new CCPoint(iPcAddX * 2 + 345 + 85 + mFontLength, 83 + iPcAddY-10 - 90);
            label_totalcount.Color = new ccColor3B(0, 0, 0);
            this.addChild(label_totalcount);
            // Shows totalcount, which is 0 on a new layer because nothing sets it before this.
            label_totalcount.setString(this.totalcount + "");


            return true;
        }
        /// <summary>
        /// 戳的压力点击控制，触发对应的动作
        /// </summary>
        /// <param name="touches"></param>
        /// <param name="event_"></param>
        public override void ccTouchesBegan(List<CCTouch> touches, CCEvent event_)
        {

            // Only the first touch of the batch is handled; other fingers in the same event are
            // ignored.
            CCTouch touch = touches.FirstOrDefault();

            CCPoint touchpt = touch.locationInView(touch.view());
            // locationInView gives a point with a top-left origin; convertToGL turns it into
            // bottom-left-origin coordinates, the same ones the sprite positions and hit
            // rectangles below use.
            touchpt = CCDirector.sharedDirector().convertToGL(touchpt);

            //如果点击的是主机箱

            if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 70 - 67, 178 + iPcAddY, 162, 347), touchpt) && !blnisBoxFrontHave && !blnisBoxUpHave && !blnisBoxRightHave)
            {
                //您将机箱丢进了垃圾桶里哟，服了吗？
                blnisBoxHave = false;
                // The three checks that come before the part chain are standalone ifs, not links
                // of the else-if chain, so a tap can pass one of them and still go on into a
                // branch below; each pass adds to both counters.
                currentcount++;
                totalcount++;
                // While the front is still attached, it is redrawn at once from the images/xxq
                // files, chosen by four-tap bands of monitorfrontindex, rather than waiting for
                // the next front callback.
                if (blnisMonitorFrontHave)
                {
                    // An index of 0 is raised to 1 so that an untapped front still gets band 0;
                    // this also counts as one step toward the 45 taps the front needs.
                    if (monitorfrontindex == 0)
                    {
                        monitorfrontindex++;
                    }
                    // Example: monitorfrontindex 18 falls in 17 to 20, so index is 4 and
                    // images/xxq4 is loaded; 33 to 40 share index 8, and anything above 44 gives
                    // 10.
                    int index = 0;
                    if (monitorfrontindex > 0 && monitorfrontindex <= 4)
                    {
                        index = 0;
                    }
                    else if (monitorfrontindex > 4 && monitorfrontindex <= 8)
                    {
                        index = 1;
                    }
                    else if (monitorfrontindex > 8 && monitorfrontindex <= 12)
                    {
                        index = 2;
                    }
                    else if (monitorfrontindex > 12 && monitorfrontindex <= 16)
                    {
                        index = 3;
                    }
                    else if (monitorfrontindex > 16 && monitorfrontindex <= 20)
                    {
                        index = 4;
                    }
                    else if (monitorfrontindex > 20 && monitorfrontindex <= 24)
                    {
                        index = 5;
                    }
                    else if (monitorfrontindex > 24 && monitorfrontindex <= 28)
                    {
                        index = 6;
                    }
                    else if (monitorfrontindex > 28 && monitorfrontindex <= 32)
                    {
                        index = 7;
                    }
                    else if (monitorfrontindex > 32 && monitorfrontindex <= 40)
                    {
                        index = 8;
                    }
                    else if (monitorfrontindex > 40 && monitorfrontindex <= 44)
                    {
                        index = 9;
                    }
                    else if (monitorfrontindex > 44)
                    {
                        index = 10;
                    }

                    // The file name is formatted from the band number and loaded through the
                    // shared texture cache.
                    StringBuilder filePath = new StringBuilder();

                    filePath.AppendFormat("images/xxq{0}", index);
                    sptMonitor_Front.Texture = CCTextureCache.sharedTextureCache().addImage(filePath.ToString());
                }


            }

            //如果点击的是显示器

            if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 70, 140 + iPcAddY, 162, 347), touchpt) && !blnisMonitorUpHave
                && !blnisMonitorFrontHave)
            {
                // Needs both blnisMonitorUpHave and blnisMonitorFrontHave false. On the same tap
                // the next check also passes, since it tests the same rectangle against the flag
                // that was just set.
                blnisMonitorHave = false;
                currentcount++;
                totalcount++;
                //你可以丢向过去的时间，但别丢弃现在的自己。
            }


            if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 70, 140 + iPcAddY, 162, 347), touchpt) && !blnisMonitorHave)
            {

                // Each tap here raises monitornohavecount, the cap that the broken-front branch
                // compares monitornohaveindex against, by one.
                monitornohavecount++;
                currentcount++;

                totalcount++;

            }

            //如果点击的是主机箱前边

            if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 30 - 98, -4 + this.iPcAddY, 125, 250), touchpt) && blnisBoxHave)
            {
                // Reached only while the case stands. The index stops at 21; the tap that reaches
                // 21 clears the front flag and slides the front down to y -160 over 0.15 s. Later
                // taps still poke and shake, but change no texture, because resetBoxFront has no
                // band above 20.
                currentcount++;

                totalcount++;

                // A tap during the last hand motion first ends it, so that tap's image and panel
                // flight are not lost.
                if (sptHand_front.numberOfRunningActions() > 0)
                {
                    resetBoxFront(null);
                }
                if (boxfrontindex < boxfrontcount)
                {
                    boxfrontindex++;
                }

                if (boxfrontindex == boxfrontcount)
                {
                    //不是我不与你同行，是现实，不再让我梦想前进。//删除机箱前面
                    blnisBoxFrontHave = false;
                    blnismaoyan = false;
                    sptBoxfront.runAction(CCMoveTo.actionWithDuration(0.15f, new CCPoint(this.iPcAddX + 72 - 78, -160)));
                }

                boxFront_Hand_Action();

            }
            //如果点击的是主机箱上部
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 49 - 87, 273 + this.iPcAddY, 120, 55), touchpt) && blnisBoxHave)
            {

                // Top rectangle, x 62 to 182 and y 353 to 408 with the default offsets. At 25 the
                // top is hidden and the middle piece gets entry 27; the poke still runs, but
                // resetBoxUp finds no band for 25.
                currentcount++;
                totalcount++;

                if (boxupindex < boxupcount)
                {
                    boxupindex++;
                }
                if (boxupindex == boxupcount)
                {
                    blnisBoxUpHave = false;
                    blnismaoyan = false;
                    //消除了繁华，繁华在他看来也不过是：夜灯太晃，吹熄了吧。
                    sptBoxup.visible = false;
                    sptBoxmid.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(27);
                    //将电脑贴图修改为相应
                }

                boxUp_Hand_Action();
            }
            //如果点击主机箱右部
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 120 - 50, this.iPcAddY, 50, 230), touchpt) && blnisBoxHave)
            {
                // Strip from x 170 to 220 and y 80 to 310 with the default offsets. At 23 the
                // right side slides down to y -180 over 0.2 s; later taps still poke, and
                // resetBoxRight has no band for 23.
                currentcount++;
                totalcount++;

                if (boxrightindex < boxrightcount)
                {
                    boxrightindex++;
                }

                if (boxrightindex == boxrightcount)
                {
                    blnisBoxRightHave = false;
                    blnismaoyan = false;
                    sptBoxright.runAction(CCMoveTo.actionWithDuration(0.2f, new CCPoint(this.iPcAddX + 130 - 44, -180)));

                }
                boxRight_Hand_Action();
            }
            //如果点击的是主机箱上部
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 49 - 87, 273 + this.iPcAddY, 120, 55), touchpt) && !blnisBoxHave && !blnismaoyan)
            {
                // Uses the same rectangle as the top branch above. That branch needs the case
                // standing, so this one takes over after the case is cleared, and blnismaoyan lets
                // it run once per round.
                currentcount++;

                totalcount++;


                // All four case sprites are hidden here; only resetGameStatus shows them again.
                blnismaoyan = true;
                sptBoxup.visible = false;
                sptBoxmid.visible = false;
                sptBoxfront.visible = false;
                sptBoxright.visible = false;
                sptMaoYan.visible = true;
                //奸者，余我食也！ //猫有烟雾
                CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_over");
                maoyanAction();
                // Created on the first run and only shown again later, so repeated rounds add no
                // new children.
                if (sptYandi == null)
                {
                    sptYandi = CCSprite.spriteWithFile("images/yandi");
                    sptYandi.position = new CCPoint(this.iPcAddX + 80 - 65, this.iPcAddY);
                    this.addChild(sptYandi);
                }
                else
                {
                    sptYandi.visible = true;

                }
            }
            //如果点击的是主机箱左部正方形处
            else if (CCRect.CCRectContainsPoint(new CCRect(iPcAddX + 30 - 90, this.iPcAddY, 110, 110), touchpt) && !blnisBoxHave)
            {
                // Reached only after the case is cleared and when the tap missed the top. Every
                // tap puts the six pieces back at fixed start points and runs a 0.2 s hop up and
                // then down.
                currentcount++;

                totalcount++;

                CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_right");
                if (sptpian1 == null)
                {
                    sptpian1 = CCSprite.spriteWithFile("images/suipian1");
                    sptpian2 = CCSprite.spriteWithFile("images/suipian2");
                    sptpian3 = CCSprite.spriteWithFile("images/suipian3");
                    sptpian4 = CCSprite.spriteWithFile("images/suipian4");
                    sptpian5 = CCSprite.spriteWithFile("images/suipian2");
                    sptpian6 = CCSprite.spriteWithFile("images/suipian6");
                    this.addChild(sptpian1);
                    this.addChild(sptpian2);
                    this.addChild(sptpian3);
                    this.addChild(sptpian4);
                    this.addChild(sptpian5);
                    this.addChild(sptpian6);
                }
                else
                {
                    sptpian1.visible = true;
                    sptpian2.visible = true;
                    sptpian3.visible = true;
                    sptpian4.visible = true;
                    sptpian5.visible = true;
                    sptpian6.visible = true;
                }
                // Setting the start points on every tap means each hop begins from the same place,
                // whatever the last hop left behind.
                sptpian1.position = new CCPoint(this.iPcAddX + 9, 40 + this.iPcAddY);
                sptpian2.position = new CCPoint(this.iPcAddX + 37, 80 + this.iPcAddY);
                sptpian3.position = new CCPoint(this.iPcAddX + 70, 19 + this.iPcAddY);
                sptpian4.position = new CCPoint(this.iPcAddX + 90, 30 + this.iPcAddY);
                sptpian5.position = new CCPoint(this.iPcAddX + 134, 57 + this.iPcAddY);
                sptpian6.position = new CCPoint(this.iPcAddX + 55, 50 + this.iPcAddY);
                // The drops do not always match the rises, so a piece can end below where it
                // started: sptpian1 goes up 10 and down 90 and ends 80 lower, at y 40 with the
                // default offsets.
                sptpian1.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 10)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -90))));
                sptpian2.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 110)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -110))));
                sptpian3.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 90)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -90))));
                sptpian4.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 55)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -75))));
                sptpian5.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 70)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -70))));
                sptpian6.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 30)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -80))));

                if (sptboxMeileHand == null)
                {
                    sptboxMeileHand = CCSprite.spriteWithFile("images/key_hand");
                    sptboxMeileHand.position = new CCPoint(this.iPcAddX + 80, 60 + this.iPcAddY);
                    sptboxMeileHand.visible = false;
                    this.addChild(sptboxMeileHand);
                }
                // stopAllActions cancels a pending resetBoxMeileHand from an earlier tap, and
                // putting the hand back at its home position keeps the relative jab moves from
                // drifting when a jab is cut short.
                sptboxMeileHand.stopAllActions();
                sptboxMeileHand.position = new CCPoint(this.iPcAddX + 80, 60 + this.iPcAddY);
                sptboxMeileHand.visible = true;

                sptboxMeileHand.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, -25)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 25)), CCCallFuncN.actionWithTarget(this, resetBoxMeileHand)));

            }
            //如果点击鼠标
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 390 + iMouseAddX, 5 + this.iPcAddY + iMouseAddY, 60, 60), touchpt))
            {
                // Around the mouse at (628, 61) with the default offsets. The index stops at 13,
                // after which resetmouse only nudges the mouse.
                currentcount++;
                totalcount++;
                if (mouseindex < mousecount)
                {
                    mouseindex++;
                }
                mouse_Hand_Action();
            }
            //如果点击键盘
            else if (CCRect.CCRectContainsPoint(new CCRect((sptKeyBoard.position.x - sptKeyBoard.contentSize.width / 2) + 10, (sptKeyBoard.position.y - sptKeyBoard.contentSize.height / 2) + 10, sptKeyBoard.contentSize.width - 20, sptKeyBoard.contentSize.height - 20), touchpt))
            {
                // The rectangle is the keyboard's bounds inset by 10 on every side, so it follows
                // any change to the keyboard's position or image size. Example: a 200 by 60 image
                // centred at (390, 55) gives x 300 to 480 and y 35 to 65.
                currentcount++;
                totalcount++;
                if (keyboardindex < keyboardcount)
                {
                    keyboardindex++;
                }
                keyboard_Hand_Action();
            }
            //如果点击的是显示器 前部
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 221 + iMonitorAddX - 50, 124 + this.iPcAddY + iMonitorAddY - 50, 250, 200), touchpt) && blnisMonitorFrontHave)
            {
                // The index can reach 46 (monitorfrontcount + 1). At 45, resetmonitorfront sets
                // off the fragment burst, and a top tap knocks the front loose once the index is
                // 45 or more.
                currentcount++;
                totalcount++;
                // A tap during the last hand motion first ends it, so that tap's image and the
                // burst at 45 are not lost.
                if (sptHand_monitorfront.numberOfRunningActions() > 0)
                {
                    resetmonitorfront(null);
                }
                if (monitorfrontindex < monitorfrontcount + 1)
                {
                    monitorfrontindex++;
                }
                // The shake starts before the hand, so all four monitor sprites jolt at the moment
                // of the poke.
                shakeMonitor();

                monitorfront_Hand_Action();
            }
            //如果点击的是显示器 前没有输入
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 215 + iMonitorAddX - 80, 90 + this.iPcAddY + iMonitorAddY - 50, 250, 160), touchpt) && !blnisMonitorFrontHave)
            {
                // Runs after the top branch has knocked the front loose. When the index reaches
                // the cap, the monitor body switches to images/xsbg2 here and now, before the
                // callback swaps the front's own texture.
                currentcount++;
                totalcount++;
                if (monitornohaveindex < monitornohavecount)
                {
                    monitornohaveindex++;
                    if (monitornohaveindex == monitornohavecount)
                    {
                        sptMonitor.Texture = CCTextureCache.sharedTextureCache().addImage("images/xsbg2");
                    }
                }


                monitorfrontno_Hand_Action();
            }
            //如果点击的是显示器 上部
            else if (CCRect.CCRectContainsPoint(new CCRect(this.iPcAddX + 290 - 140 + iMonitorAddX, 296 + iPcAddY - 13 + iMonitorAddY, 280, 40), touchpt))
            {
                // Every tap on the top is counted, even one that changes nothing.
                currentcount++;
                totalcount++;
                // While the front is attached, top taps count up to 7 and shake the monitor. A top
                // tap that finds monitorfrontindex at 45 or more drops the front 40 px, gives it
                // images/sui1 and clears its flag, which hands later front taps to the
                // broken-front branch.
                if (blnisMonitorFrontHave)
                {

                    if (monitorupindex < monitorupcount)
                    {
                        monitorupindex++;
                    }

                    shakeMonitor2();

                    //显示前面的画面
                    if (monitorfrontindex >= monitorfrontcount)
                    {
                        //来不及说遗憾，人已经陨落。
                        blnisMonitorFrontHave = false;
                        sptMonitor_Front.position = new CCPoint(sptMonitor_Front.position.x, sptMonitor_Front.position.y - 40);
                        sptMonitor_Front.Texture = CCTextureCache.sharedTextureCache().addImage("images/sui1");  //当游戏按键分级操作完成时切换面板上的贴图
                    }
                }
                else
                {

                    // With the front gone the index can go one past the count, to 8, and shakes
                    // stop at 7. Example: seven top taps made before the front fell leave the
                    // index at 7 with up2 already hidden, so the first top tap afterwards reaches
                    // 8 and breaks the monitor.
                    if (monitorupindex < monitorupcount + 1)
                    {
                        monitorupindex++;

                        if (monitorupindex < monitorupcount)
                        {
                            shakeMonitor2();
                        }

                    }
                    // Hides the body and stand, lowers the top piece, and sends ten new sprites
                    // tagged 45 to absolute points over 0.5 s. The index stays at 8, so this runs
                    // again on each later top tap and adds ten more tagged sprites every time;
                    // resetGameStatus removes them all by tag.
                    if (monitorupindex == monitorupcount + 1)
                    {
                        sptMonitor.visible = false;
                        sptmonitor_down.visible = false;
                        sptMonitor_up.position = new CCPoint(this.iPcAddX + 335 + iMonitorAddX, 130 + iPcAddY + iMonitorAddY);
                        CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_over");

                        CCSprite pian1 = CCSprite.spriteWithFile("images/suipian1");
                        CCSprite pian2 = CCSprite.spriteWithFile("images/suipian2");
                        CCSprite pian3 = CCSprite.spriteWithFile("images/suipian3");
                        CCSprite pian4 = CCSprite.spriteWithFile("images/suipian4");
                        CCSprite pian5 = CCSprite.spriteWithFile("images/suipian6");
                        CCSprite pian6 = CCSprite.spriteWithFile("images/suipian1");
                        CCSprite pian7 = CCSprite.spriteWithFile("images/suipian2");
                        CCSprite pian8 = CCSprite.spriteWithFile("images/suipian3");
                        CCSprite pian9 = CCSprite.spriteWithFile("images/suipian4");
                        CCSprite pian10 = CCSprite.spriteWithFile("images/suipian6");
                        // Tag 45 is what resetGameStatus sweeps, so every fragment added this way
                        // has to carry it.
                        this.addChild(pian1, 0, 45);
                        this.addChild(pian2, 0, 45);
                        this.addChild(pian3, 0, 45);
                        this.addChild(pian4, 0, 45);
                        this.addChild(pian5, 0, 45);
                        this.addChild(pian6, 0, 45);
                        this.addChild(pian7, 0, 45);
                        this.addChild(pian8, 0, 45);
                        this.addChild(pian9, 0, 45);
                        this.addChild(pian10, 0, 45);
                        pian1.position = new CCPoint(this.iPcAddX + 225 + iBoardAddX, 257 + iPcAddY);
                        pian2.position = new CCPoint(this.iPcAddX + 221 + iBoardAddX, 215 + iPcAddY);
                        pian3.position = new CCPoint(this.iPcAddX + 248 + iBoardAddX, 188 + iPcAddY);
                        pian4.position = new CCPoint(this.iPcAddX + 338 + iBoardAddX, 209 + iPcAddY);
                        pian5.position = new CCPoint(this.iPcAddX + 344 + iBoardAddX, 230 + iPcAddY);
                        pian6.position = new CCPoint(this.iPcAddX + 294 + iBoardAddX, 249 + iPcAddY);
                        pian7.position = new CCPoint(this.iPcAddX + 255 + iBoardAddX, 280 + iPcAddY);
                        pian8.position = new CCPoint(this.iPcAddX + 281 + iBoardAddX, 240 + iPcAddY);
                        pian9.position = new CCPoint(this.iPcAddX + 278 + iBoardAddX, 280 + iPcAddY);
                        pian10.position = new CCPoint(this.iPcAddX + 328 + iBoardAddX, 266 + iPcAddY);

                        pian1.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 340, -120)));
                        pian2.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 170, 520)));
                        pian3.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 180, 560)));
                        pian4.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 820, 490)));
                        pian5.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 350, 490)));
                        pian6.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 820, 150)));
                        pian7.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 820, 200)));
                        pian8.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 400, 510)));
                        pian9.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 140, 510)));
                        pian10.runAction(CCMoveTo.actionWithDuration(0.5f, new CCPoint(this.iPcAddX + 820, 510)));


                    }
                }

                // Reached in both modes, so up2 disappears at the seventh top tap whether or not
                // the front is still attached.
                if (monitorupindex == monitorupcount)
                {
                    sptMonitor_up2.visible = false;
                }
                // resetmonitorup then sets the top's texture from the index as it stands after
                // this tap.
                monitorup_Hand_Action();
            }


            // Both labels are rewritten once per touch, after all branches, whether or not any
            // region was hit.
            label_curcount.setString(this.currentcount + "");

            label_totalcount.setString(this.totalcount + "");


        }

        /// <summary>
        /// 戳机箱手panding
        /// </summary>
        private void boxFront_Hand_Action()
        {
            // stopAllActions drops the running poke together with its pending resetBoxFront;
            // ccTouchesBegan has already run that callback itself when the hand was busy.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_front");
            sptHand_front.stopAllActions();
            // The puff is placed before yanDonghua runs, so its relative rise starts from this
            // spot.
            sptHui.position = new CCPoint(this.iPcAddX + 68 - 78, 96 + iPcAddY);

            yanDonghua();
            sptHand_front.position = new CCPoint(this.iPcAddX + 30 - 78, 6 + iPcAddY);
            sptHand_front.visible = false;
            sptHand_front.visible = true;
            // Up 80 and back over 0.2 s, then resetBoxFront.
            sptHand_front.runAction(boxfrontAction);
            // Neighbouring faces that are still attached go back to their home positions before
            // their shake, so a shake cut off halfway by stopAllActions leaves no drift.
            if (blnisBoxRightHave)
            {
                sptBoxright.stopAllActions();
                sptBoxright.position = new CCPoint(this.iPcAddX + 137 - 44, 132 + iPcAddY);
                sptBoxright.runAction(boxrightShakeAction);
            }
            if (blnisBoxUpHave)
            {
                sptBoxup.stopAllActions();
                sptBoxup.position = new CCPoint(this.iPcAddX + 91 - 67, 286 + iPcAddY);
                sptBoxup.runAction(boxupShakeAction);
            }
        }

        /// <summary>
        /// Called by boxfrontAction at the end of a poke, or directly from ccTouchesBegan with
        /// null; the argument is not read. Bands of three taps (two for the first band) pick
        /// entries 0 to 6 of MenuScene.sptTextureArray: tap 7 gives 2 and tap 20 gives 6.
        /// </summary>
        private void resetBoxFront(object sender)
        {
            sptHand_front.position = new CCPoint(this.iPcAddX + 30 - 78, 6 + iPcAddY);
            sptHand_front.visible = false;

            if (boxfrontindex > 0 && boxfrontindex <= 2)
            {

                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(0);
            }
            else if (boxfrontindex > 2 && boxfrontindex <= 5)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(1);
            }
            else if (boxfrontindex > 5 && boxfrontindex <= 8)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(2);
            }
            else if (boxfrontindex > 8 && boxfrontindex <= 11)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(3);
                // These exact-value checks start the panel effects at 9 and 12 only. Each effect
                // ticks every 0.05 s and unschedules itself when it ends.
                if (boxfrontindex == 9)
                {
                    sptBoxBan.visible = true;
                    schedule(jixiang_ban1_fly, 0.05f);
                }
            }
            else if (boxfrontindex > 11 && boxfrontindex <= 14)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(4);
                if (boxfrontindex == 12)
                {
                    // The panel is placed where jixiang_ban2_fly's first tick will also put it, so
                    // it shows at that spot from the start.
                    sptBoxBan.position = new CCPoint(this.iPcAddX + 20, 220 + iPcAddY);
                    sptBoxBan.visible = true;

                    schedule(jixiang_ban2_fly, 0.05f);
                }
            }
            else if (boxfrontindex > 14 && boxfrontindex <= 17)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(5);
            }
            else if (boxfrontindex > 17 && boxfrontindex <= 20)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(6);
            }
        }

        /// <summary>
        /// 戳机箱上部手panding
        /// </summary>

        private void boxUp_Hand_Action()
        {
            // The front gets boxupShakeAction, the same vertical 2 px shake the top gets when the
            // front or right is poked, and the right side gets its horizontal one.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_up");
            sptHui.position = new CCPoint(this.iPcAddX + 87 - 67, 298 + iPcAddY);
            yanDonghua();
            sptHand_up.stopAllActions();
            sptHand_up.position = new CCPoint(this.iPcAddX + 30 - 67, 338 + iPcAddY);
            sptHand_up.visible = true;
            // The two moves of boxupAction do not cancel, (30, -40) then (-40, -40), a net (-10,
            // -80); resetBoxUp and the next call both put the hand back at its start.
            sptHand_up.runAction(boxupAction);
            if (blnisBoxRightHave)
            {
                sptBoxright.stopAllActions();
                sptBoxright.position = new CCPoint(this.iPcAddX + 137 - 44, 132 + iPcAddY);
                sptBoxright.runAction(boxrightShakeAction);
            }
            if (blnisBoxFrontHave)
            {
                sptBoxfront.stopAllActions();
                sptBoxfront.position = new CCPoint(this.iPcAddX + 72 - 78, 106 + iPcAddY);
                sptBoxfront.runAction(boxupShakeAction);
            }
        }
        /// <summary>
        /// Runs 0.2 s after the poke. A new top tap inside that window cancels it, and the next
        /// callback draws the band of the newer index, so at most an in-between texture is skipped.
        /// </summary>
        private void resetBoxUp(object sender)
        {
            sptHand_up.position = new CCPoint(this.iPcAddX + 30 - 67, 338 + iPcAddY);
            sptHand_up.visible = false;
            // Three taps per texture: 1-3 give 19, then 4-6 give 20, up to 22-24 giving 26.
            // Example: tap 10 gives 22. At 25 the top is hidden, so nothing matches.
            if (boxupindex > 0 && boxupindex <= 3)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(19);

            }
            if (boxupindex > 3 && boxupindex <= 6)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(20);
            }
            if (boxupindex > 6 && boxupindex <= 9)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(21);
            }
            if (boxupindex > 9 && boxupindex <= 12)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(22);
            }
            if (boxupindex > 12 && boxupindex <= 15)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(23);
            }
            if (boxupindex > 15 && boxupindex <= 18)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(24);
            }
            if (boxupindex > 18 && boxupindex <= 21)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(25);
            }
            if (boxupindex > 21 && boxupindex <= 24)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(26);
            }
        }

        /// <summary>
        /// 戳机箱右部手panding
        /// </summary>
        private void boxRight_Hand_Action()
        {
            // The front gets boxfrontShakeAction, left then right, and the top the vertical shake;
            // each is first put back at its home position.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_right");
            sptHui.position = new CCPoint(this.iPcAddX + 145 - 44, 161 + iPcAddY);
            yanDonghua();
            sptHand_right.stopAllActions();
            sptHand_right.position = new CCPoint(this.iPcAddX + 237 - 44, 15 + iPcAddY);
            sptHand_right.visible = true;
            // Up and to the left by (-100, 110) and back over 0.2 s, then resetBoxRight.
            sptHand_right.runAction(boxrightAction);
            if (blnisBoxFrontHave)
            {
                sptBoxfront.stopAllActions();
                sptBoxfront.position = new CCPoint(this.iPcAddX + 72 - 78, 106 + iPcAddY);

                sptBoxfront.runAction(boxfrontShakeAction);
            }
            if (blnisBoxUpHave)
            {
                sptBoxup.stopAllActions();
                sptBoxup.position = new CCPoint(this.iPcAddX + 91 - 67, 286 + iPcAddY);
                sptBoxup.runAction(boxupShakeAction);
            }
        }
        /// <summary>
        /// Two taps per texture, entries 7 to 17: tap 1 or 2 gives 7, tap 15 gives 14 and tap 22
        /// gives 17. At 23 the side has slid away and no band matches.
        /// </summary>
        private void resetBoxRight(object pSender)
        {
            sptHand_right.position = new CCPoint(this.iPcAddX + 237 - 44, 15 + iPcAddY);
            sptHand_right.visible = false;
            if (boxrightindex > 0 && boxrightindex <= 2)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(7);
            }
            if (boxrightindex > 2 && boxrightindex <= 4)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(8);
            }
            if (boxrightindex > 4 && boxrightindex <= 6)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(9);
            }
            if (boxrightindex > 6 && boxrightindex <= 8)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(10);
            }
            if (boxrightindex > 8 && boxrightindex <= 10)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(11);
            }
            if (boxrightindex > 10 && boxrightindex <= 12)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(12);
            }
            if (boxrightindex > 12 && boxrightindex <= 14)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(13);
            }
            if (boxrightindex > 14 && boxrightindex <= 16)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(14);
            }
            if (boxrightindex > 16 && boxrightindex <= 18)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(15);
            }
            if (boxrightindex > 18 && boxrightindex <= 20)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(16);
            }
            if (boxrightindex > 20 && boxrightindex <= 22)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(17);
            }
        }

        /// <summary>
        /// 点击鼠标
        /// </summary>
        private void mouse_Hand_Action()
        {
            // The mouse has no shake of its own here; the hand poke is the only motion until
            // resetmouse runs.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_right");
            sptHand_mouse.stopAllActions();
            sptHand_mouse.position = new CCPoint(this.iPcAddX + 430 + iMouseAddX, 40 + iPcAddY + iMouseAddY);
            sptHand_mouse.visible = true;
            sptHand_mouse.runAction(mouseAction);

        }
        /// <summary>
        /// Two taps per texture, entries 38 to 43 of MenuScene.sptMonitorTextureArray; tap 7 gives
        /// 41. At 13, the cap, the else branch nudges the mouse 1 px and back instead. Index 0
        /// never reaches this method, because a tap raises the index before the poke starts.
        /// </summary>
        private void resetmouse(object sender)
        {
            sptHand_mouse.position = new CCPoint(this.iPcAddX + 430 + iMouseAddX, 40 + iPcAddY + iMouseAddY);
            sptHand_mouse.visible = false;
            // 切换不同的鼠标图片
            if (mouseindex > 0 && mouseindex <= 2)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(38);
            }
            else if (mouseindex > 2 && mouseindex <= 4)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(39);
            }
            else if (mouseindex > 4 && mouseindex <= 6)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(40);
            }
            else if (mouseindex > 6 && mouseindex <= 8)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(41);
            }
            else if (mouseindex > 8 && mouseindex <= 10)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(42);
            }
            else if (mouseindex > 10 && mouseindex <= 12)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(43);
            }
            else
            {
                sptMouse.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, 1)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, -1))));
            }
        }

        /// <summary>
        /// 点击键盘
        /// </summary>
        private void keyboard_Hand_Action()
        {
            // Restarting keyboardAction here cancels a pending resetkeyboard, so a press that
            // lands inside the 0.2 s window skips that press's key flight and puff.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jianpan");
            sptHand_keyboard.stopAllActions();
            sptHand_keyboard.position = new CCPoint(this.iPcAddX + 268 + iBoardAddX, 13 + iPcAddY + iBoardAddY);
            sptHand_keyboard.visible = true;
            sptHand_keyboard.runAction(keyboardAction);
        }
        /// <summary>
        /// Before the cap, each completed press starts keyBoardZi_fly on a 0.1 s schedule and puffs
        /// at the keyboard. The texture is entry 29 + keyboardindex, so press 3 gives 32 and press
        /// 8 gives 37; at 8 the keyboard is also nudged 1 px and back, and no key flies.
        /// </summary>
        private void resetkeyboard(object sender)
        {
            if (keyboardindex < keyboardcount)
            {
                schedule(keyBoardZi_fly, 0.1f);
            }
            sptHui.position = new CCPoint(this.iPcAddX + 261 + iBoardAddX, 47 + iPcAddY + iBoardAddY);
            yanDonghua();
            sptHand_keyboard.position = new CCPoint(this.iPcAddX + 268 + iBoardAddX, 13 + iPcAddY + iBoardAddY);
            sptHand_keyboard.visible = false;
            sptKeyBoard.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(29 + keyboardindex);
            // 切换不同的键盘图片
            if (keyboardindex == keyboardcount){
                sptKeyBoard.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, 1)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, -1))));
            }
            
        }

        /// <summary>
        /// 点击显示器 前部
        /// </summary>
        private void monitorfront_Hand_Action()
        {
            // stopAllActions cancels a pending resetmonitorfront; ccTouchesBegan has already run
            // it itself when the hand was still busy.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/motion");
            sptHand_monitorfront.stopAllActions();
            sptHand_monitorfront.position = new CCPoint(this.iPcAddX + 334 + iMonitorAddX, 50 + iPcAddY + iMonitorAddY);
            sptHand_monitorfront.visible = true;

            // Up and to the left by (-46, 138) and back over 0.2 s, then resetmonitorfront.
            sptHand_monitorfront.runAction(monitorFrontAction2);
        }
        /// <summary>
        /// Bands of four taps pick entries 0 to 10 of MenuScene.sptMonitorTextureArray while the
        /// case stands, and 11 to 21 once it is cleared. Example: index 18 gives 4 with the case
        /// standing and 15 without it.
        /// </summary>
        private void resetmonitorfront(object sender)
        {
            sptHui.position = new CCPoint(this.iPcAddX + 280 + iMonitorAddX, 178 + iPcAddY + iMonitorAddY);
            yanDonghua();
            sptHand_monitorfront.visible = false;
            if (monitorfrontindex > 0 && monitorfrontindex <= 4)
            {

                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(0);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(11);
                }
            }
            else if (monitorfrontindex > 4 && monitorfrontindex <= 8)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(1);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(12);
                }
            }
            else if (monitorfrontindex > 8 && monitorfrontindex <= 12)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(2);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(13);
                }
            }
            else if (monitorfrontindex > 12 && monitorfrontindex <= 16)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(3);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(14);
                }
            }
            else if (monitorfrontindex > 16 && monitorfrontindex <= 20)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(4);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(15);
                }
            }
            else if (monitorfrontindex > 20 && monitorfrontindex <= 24)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(5);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(16);
                }
            }
            else if (monitorfrontindex > 24 && monitorfrontindex <= 28)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(6);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(17);
                }
            }
            else if (monitorfrontindex > 32 && monitorfrontindex <= 36)
            {
                // At exactly 33 the sptfront piece starts at (iPcAddX + 240, 214 + iPcAddY) and
                // falls to y -70 over 0.4 s; it is created on the first round and reused after
                // that.
                if (monitorfrontindex == 33)
                {

                    if (sptfront == null)
                    {
                        sptfront = CCSprite.spriteWithFile("images/xq12");
                        addChild(sptfront);
                        sptfront.position = new CCPoint(this.iPcAddX + 240, 214 + iPcAddY);
                        sptfront.runAction(CCMoveTo.actionWithDuration(0.4f, new CCPoint(this.iPcAddX + 260, -70)));

                    }
                    else
                    {
                        sptfront.visible = true;
                        sptfront.position = new CCPoint(this.iPcAddX + 240, 214 + iPcAddY);
                        sptfront.runAction(CCMoveTo.actionWithDuration(0.4f, new CCPoint(this.iPcAddX + 260, -70)));


                    }
                }
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(7);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(18);
                }

            }
            else if (monitorfrontindex > 36 && monitorfrontindex <= 40)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(8);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(19);
                }
            }
            else if (monitorfrontindex > 40 && monitorfrontindex <= 44)
            {
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(9);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(20);
                }
            }
            else if (monitorfrontindex > 44 && monitorfrontindex <= 45)
            {
                // The burst needs the index at exactly monitorfrontcount (45): twelve new sprites
                // tagged 45 start around the front and run suipianAction1 to 12. Index 46 falls in
                // no band, so taps after the 45th leave the texture as it is.
                if (monitorfrontindex == monitorfrontcount)
                {
                    CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/jixiang_over");
                    CCSprite pian1 = CCSprite.spriteWithFile("images/suipian1");
                    CCSprite pian2 = CCSprite.spriteWithFile("images/suipian2");
                    CCSprite pian3 = CCSprite.spriteWithFile("images/suipian3");
                    CCSprite pian4 = CCSprite.spriteWithFile("images/suipian4");
                    CCSprite pian5 = CCSprite.spriteWithFile("images/suipian5");
                    CCSprite pian6 = CCSprite.spriteWithFile("images/suipian6");


                    CCSprite pian7 = CCSprite.spriteWithFile("images/suipian1");
                    CCSprite pian8 = CCSprite.spriteWithFile("images/suipian2");
                    CCSprite pian9 = CCSprite.spriteWithFile("images/suipian3");
                    CCSprite pian10 = CCSprite.spriteWithFile("images/suipian4");
                    CCSprite pian11 = CCSprite.spriteWithFile("images/suipian5");
                    CCSprite pian12 = CCSprite.spriteWithFile("images/suipian6");
                    this.addChild(pian1, 0, 45);
                    this.addChild(pian2, 0, 45);
                    this.addChild(pian3, 0, 45);
                    this.addChild(pian4, 0, 45);
                    this.addChild(pian5, 0, 45);
                    this.addChild(pian6, 0, 45);
                    this.addChild(pian7, 0, 45);
                    this.addChild(pian8, 0, 45);
                    this.addChild(pian9, 0, 45);
                    this.addChild(pian10, 0, 45);
                    this.addChild(pian11, 0, 45);
                    this.addChild(pian12, 0, 45);
                    pian1.position = new CCPoint(this.iPcAddX + 225, 227 + iPcAddY);
                    pian2.position = new CCPoint(this.iPcAddX + 221, 185 + iPcAddY);
                    pian3.position = new CCPoint(this.iPcAddX + 248, 138 + iPcAddY);
                    pian4.position = new CCPoint(this.iPcAddX + 338, 139+ iPcAddY);
                    pian5.position = new CCPoint(this.iPcAddX + 344, 190 + iPcAddY);
                    pian6.position = new CCPoint(this.iPcAddX + 294, 229 + iPcAddY);
                    pian7.position = new CCPoint(this.iPcAddX + 255, 200 + iPcAddY);
                    pian8.position = new CCPoint(this.iPcAddX + 281, 140 + iPcAddY);
                    pian9.position = new CCPoint(this.iPcAddX + 278, 220 + iPcAddY);
                    pian10.position = new CCPoint(this.iPcAddX + 328, 246 + iPcAddY);
                    pian11.position = new CCPoint(this.iPcAddX + 244, 270 + iPcAddY);
                    pian12.position = new CCPoint(this.iPcAddX + 254, 250 + iPcAddY);
                    pian1.runAction(suipianAction1);
                    pian2.runAction(suipianAction2);
                    pian3.runAction(suipianAction3);
                    pian4.runAction(suipianAction4);
                    pian5.runAction(suipianAction5);
                    pian6.runAction(suipianAction6);
                    pian7.runAction(suipianAction7);
                    pian8.runAction(suipianAction8);
                    pian9.runAction(suipianAction9);
                    pian10.runAction(suipianAction10);
                    pian11.runAction(suipianAction11);
                    pian12.runAction(suipianAction12);

                }
                // The texture is set on the burst tap too, so the front shows its last attached
                // stage until a top tap knocks it loose.
                if (blnisBoxHave)
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(10);
                }
                else
                {
                    sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(21);
                }

            }

        }

        /// <summary>
        /// 点击显示器 前面没有输入
        /// </summary>
        private void monitorfrontno_Hand_Action()
        {
            // stopAllActions cancels a pending resetmonitornofront before the hand is placed at
            // its start and poked again.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/motion");
            sptHand_monitorfrontNO.stopAllActions();
            sptHand_monitorfrontNO.position = new CCPoint(this.iPcAddX + 310 + iMonitorAddX, 180 + iPcAddY + iMonitorAddY);
            sptHand_monitorfrontNO.visible = true;

            sptHand_monitorfrontNO.runAction(monitorFrontAction);
        }
        /// <summary>
        /// Loads images/sui{monitornohaveindex} from the texture cache, so stage 2 uses
        /// images/sui2. The offsets below the base recorded at stage 1 are 2, 5, 8 and 30, and
        /// stage 4 also nudges the front 1 px and back. Values above 4 match no case, so only the
        /// texture changes.
        /// </summary>
        private void resetmonitornofront(object sender)
        {

            sptHand_monitorfrontNO.position = new CCPoint(this.iPcAddX + 310 + iMonitorAddX, 170 + iPcAddY + iMonitorAddY);
            sptHand_monitorfrontNO.visible = false;

            StringBuilder filePath = new StringBuilder();

            filePath.AppendFormat("images/sui{0}", monitornohaveindex);
            CCTexture2D texture2d_up = CCTextureCache.sharedTextureCache().addImage(filePath.ToString());

            sptMonitor_Front.Texture = texture2d_up;
            switch (monitornohaveindex)
            {
                case 1:
                    // The base is taken from the front's position as it is now, after the 40 px
                    // drop in ccTouchesBegan, and later stages measure from it.
                    iMonitorFrontSuiX = sptMonitor_Front.position.x;
                    iMonitorFrontSuiY = sptMonitor_Front.position.y;
                    sptMonitor_Front.position = new CCPoint(iMonitorFrontSuiX, iMonitorFrontSuiY - 2);
                    break;
                case 2:
                    sptMonitor_Front.position = new CCPoint(iMonitorFrontSuiX, iMonitorFrontSuiY - 5);
                    break;
                case 3:
                    sptMonitor_Front.position = new CCPoint(iMonitorFrontSuiX, iMonitorFrontSuiY - 8);
                    break;
                case 4:
                    sptMonitor_Front.position = new CCPoint(iMonitorFrontSuiX, iMonitorFrontSuiY - 30);
                    sptMonitor_Front.runAction(CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, 1)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, -1))));
                    break;

            }




        }

        /// <summary>
        /// 点击显示器 上部
        /// </summary>
        private void monitorup_Hand_Action()
        {
            // The hand always restarts from its fixed start point, so a poke cut short by a new
            // tap does not move it.
            CocosDenshion.SimpleAudioEngine.sharedEngine().playEffect("resource/motion");
            sptHand_monitorup.stopAllActions();
            sptHand_monitorup.position = new CCPoint(this.iPcAddX + 340 + iMonitorAddX, 345 + iPcAddY + iMonitorAddY);
            sptHand_monitorup.visible = true;

            sptHand_monitorup.runAction(monitorUpAction);
        }
        /// <summary>
        /// The texture entry is 21 + monitorupindex: 1 gives 22, 7 gives 28 and 8 gives 29.
        /// </summary>
        private void resetmonitorup(object sender)
        {

            sptHand_monitorup.position = new CCPoint(this.iPcAddX + 340 + iMonitorAddX, 345 + iPcAddY + iMonitorAddY);
            sptHand_monitorup.visible = false;

            sptMonitor_up.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(21 + monitorupindex);



        }

        /// <summary>
        /// 猫烟效果
        /// </summary>
        private void maoyanAction()
        {
            // stopAllActions comes first because yanAction repeats forever and the same instance
            // is reused in every round.
            sptMaoYan.stopAllActions();
            sptMaoYan.runAction(yanAction);
        }

        /// <summary>
        /// 烟雾缭绕
        /// </summary>
        private void yanDonghua()
        {
            // huiAction scales to an absolute 3, so the scale goes back to 1 or a rerun would not
            // grow. The puff also rises 10 px by a relative move, which is why every caller sets
            // its position before calling.
            sptHui.scale = 1;
            sptHui.visible = true;
            sptHui.stopAllActions();
            sptHui.runAction(huiAction);
        }

        /// <summary>
        /// 机箱背部板子弹出效果
        /// </summary>
        /// <param name="t"></param>
        private void jixiang_ban1_fly(float t)
        {
            // Five ticks at 0.05 s: a tilt, two texture and position steps, a 45 degree tilt, then
            // hide, set the counter to 0 and unschedule. box_ban_fly_index is shared with
            // jixiang_ban2_fly, and each of them sets it to 0 when it finishes.
            box_ban_fly_index++;
            if (box_ban_fly_index == 1)
            {
                sptBoxBan.rotation = 10;
            }
            else if (box_ban_fly_index == 2)
            {
                sptBoxBan.Texture = CCTextureCache.sharedTextureCache().addImage("images/qx2");
                sptBoxBan.position = new CCPoint(this.iPcAddX + 100, 200 + iPcAddY);
            }
            else if (box_ban_fly_index == 3)
            {
                sptBoxBan.Texture = CCTextureCache.sharedTextureCache().addImage("images/qx3");
                sptBoxBan.position = new CCPoint(this.iPcAddX + 126, 192 + iPcAddY);
                sptBoxBan.rotation = 10;
            }
            else if (box_ban_fly_index == 4)
            {

                sptBoxBan.rotation = 45;
                sptBoxBan.position = new CCPoint(this.iPcAddX + 195, 125 + iPcAddY);
            }
            else if (box_ban_fly_index == 5)
            {

                {
                    sptBoxBan.visible = false;
                    box_ban_fly_index = 0;
                    unschedule(jixiang_ban1_fly);
                }
            }
        }

        /// <summary>
        /// 机箱板子第二次弹出效果
        /// </summary>
        /// <param name="t"></param>
        private void jixiang_ban2_fly(float t)
        {
            // Four ticks. The first puts qx1 back, since jixiang_ban1_fly leaves qx3 on the
            // sprite; then the panel turns to -20, -50 and -80 degrees while dropping, and tick 4
            // hides it.
            box_ban_fly_index++;
            if (box_ban_fly_index == 1)
            {
                sptBoxBan.Texture = CCTextureCache.sharedTextureCache().addImage("images/qx1");
                sptBoxBan.rotation = -20;
                sptBoxBan.position = new CCPoint(this.iPcAddX + iBoardAddX, 220 + iPcAddY);
            }
            else if (box_ban_fly_index == 2)
            {

                sptBoxBan.rotation = -50;
                sptBoxBan.position = new CCPoint(this.iPcAddX + 10, 160 + iPcAddY);

            }
            else if (box_ban_fly_index == 3)
            {

                sptBoxBan.rotation = -80;
                sptBoxBan.position = new CCPoint(this.iPcAddX + 5, 139 + iPcAddY);
            }
            else if (box_ban_fly_index == 4)
            {

                {
                    sptBoxBan.visible = false;
                    box_ban_fly_index = 0;
                    unschedule(jixiang_ban2_fly);
                }
            }



        }

        /// <summary>
        /// 键盘上的字飞出来效果
        /// </summary>
        /// <param name="t"></param>

        private void keyBoardZi_fly(float t)
        {
            // Tick 4 returns both keys to their init positions and size, hides them and zeroes the
            // counter so that the next launch starts fresh.
            keyboardzi_fly_index++;
            // Ticks 1 to 3 show the two keys and spread them apart while they grow: the first
            // moves left through 230, 200 and 150 past the offsets and grows to 1.4, the second
            // moves right through 310, 340 and 370 and grows to 1.6.
            if (keyboardzi_fly_index == 1)
            {

                sptKeyBoardZi1.visible = true;
                sptKeyBoardZi2.visible = true;
                sptKeyBoardZi1.position = new CCPoint(this.iPcAddX + iBoardAddX + 230, 70 + iPcAddY + iBoardAddY);
                sptKeyBoardZi2.position = new CCPoint(this.iPcAddX + iBoardAddX + 310, 90 + iPcAddY + iBoardAddY);
            }
            else if (keyboardzi_fly_index == 2)
            {

                sptKeyBoardZi1.position = new CCPoint(this.iPcAddX + iBoardAddX + 200, 100 + iPcAddY + iBoardAddY);
                sptKeyBoardZi2.position = new CCPoint(this.iPcAddX + iBoardAddX + 340, 120 + iPcAddY + iBoardAddY);
                sptKeyBoardZi1.scale = 1.2f;
                sptKeyBoardZi2.scale = 1.4f;

            }
            else if (keyboardzi_fly_index == 3)
            {

                sptKeyBoardZi1.position = new CCPoint(this.iPcAddX + iBoardAddX + 150, 70 + iPcAddY + iBoardAddY);
                sptKeyBoardZi2.position = new CCPoint(this.iPcAddX + iBoardAddX + 370, 90 + iPcAddY + iBoardAddY);
                sptKeyBoardZi1.scale = 1.4f;
                sptKeyBoardZi2.scale = 1.6f;
            }
            else if (keyboardzi_fly_index == 4)
            {
                sptKeyBoardZi1.position = new CCPoint(this.iPcAddX + iBoardAddX + 246, 54 + iPcAddY + iBoardAddY);
                sptKeyBoardZi2.position = new CCPoint(this.iPcAddX + iBoardAddX + 295, 60 + iPcAddY + iBoardAddY);
                sptKeyBoardZi1.scale = 1;
                sptKeyBoardZi2.scale = 1;
                sptKeyBoardZi1.visible = false;
                sptKeyBoardZi2.visible = false;
                keyboardzi_fly_index = 0;
                unschedule(keyBoardZi_fly);
            }
        }

        /// <summary>
        /// Replay游戏重玩
        /// </summary>
        /// <param name="sender"></param>
        private void replayGame(object sender){
            // Menu callback: resets the round in place on this layer without building a new scene.
            resetGameStatus();
        }

        private void moreGame(object sender)
        {

            
            // clearRes stops the actions run on the layer node itself; then a new MenuScene
            // replaces the running scene.
            clearRes();
            MenuScene s = new MenuScene();
            CCDirector.sharedDirector().replaceScene(s);


        }

        /// <summary>
        /// 显示器抖动
        /// </summary>
        private void shakeMonitor(){
            // Stops, homes and shakes all four monitor sprites together; homing them first keeps
            // the relative 1 px moves from drifting when a shake is cut short. It is called only
            // from the attached-front branch, so homing the front puts it back at its attached
            // position.
            sptMonitor_up.stopAllActions();
            sptMonitor_Front.stopAllActions();
            sptMonitor_up2.stopAllActions();
            sptMonitor.stopAllActions();
            sptMonitor_up.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 296 + iPcAddY + iMonitorAddY);
            sptMonitor_Front.position = new CCPoint(this.iPcAddX + 287 + iMonitorAddX, 174 + iPcAddY + iMonitorAddY);
            sptMonitor_up2.position = new CCPoint(this.iPcAddX + 300 + iMonitorAddX, 313 + iPcAddY + iMonitorAddY);
            sptMonitor.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 184 + iPcAddY + iMonitorAddY);
            sptMonitor_up.runAction(monitorAction1);
            // copy gives each extra sprite its own instance, because one action drives only one
            // target at a time.
            sptMonitor_Front.runAction((CCAction)monitorAction1.copy());
            sptMonitor_up2.runAction((CCAction)monitorAction1.copy());
            sptMonitor.runAction((CCAction)monitorAction1.copy());
        }
        private void shakeMonitor2()
        {
            sptMonitor_up.stopAllActions();
            sptMonitor_Front.stopAllActions();
            sptMonitor_up2.stopAllActions();
            sptMonitor.stopAllActions();
            sptMonitor_up.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 296 + iPcAddY + iMonitorAddY);
            // Once the front has fallen it sits 40 px lower and then steps further down, so it is
            // not homed here; it still shakes by relative moves from wherever it is.
            if(blnisMonitorFrontHave){
                sptMonitor_Front.position = new CCPoint(this.iPcAddX + 287 + iMonitorAddX, 174 + iPcAddY + iMonitorAddY);
            }            
            sptMonitor_up2.position = new CCPoint(this.iPcAddX + 300 + iMonitorAddX, 313 + iPcAddY + iMonitorAddY);
            sptMonitor.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 184 + iPcAddY + iMonitorAddY);
            sptMonitor_up.runAction(monitorAction2);
            sptMonitor_Front.runAction((CCAction)monitorAction2.copy());
            sptMonitor_up2.runAction((CCAction)monitorAction2.copy());
            sptMonitor.runAction((CCAction)monitorAction2.copy());
        }

        /// <summary>
        /// Called at the end of the jab started in the left-square branch; it leaves the hand
        /// hidden at its start point.
        /// </summary>
        private void resetBoxMeileHand(object sender)
        {
            sptboxMeileHand.position = new CCPoint(this.iPcAddX + 80, 60 + iPcAddY);
            sptboxMeileHand.visible = false;
        }
        #region 动作
        /// <summary>
        /// 重置游戏状态，恢复各部件的初始贴图和位置
        /// </summary>


        private void resetGameStatus()
        {
            // This stops only the actions run on the layer node itself; sptMaoYan, whose animation
            // loops forever, is stopped on its own below.
            this.stopAllActions();

            this.blnisBoxHave = true;//主机箱是否已被点完
            blnisBoxUpHave = true;//主机箱上半部是否已被点完
            blnisBoxRightHave = true;//主机箱右边是否已被点完
            blnisBoxFrontHave = true;//主机箱前边是否已被点完
            blnisMonitorHave = true;//显示器是否已被点完
            blnisMonitorUpHave = true;//显示器上半部是否已被点完
            blnisMonitorFrontHave = true;//显示器前部是否已被点完
            blnismaoyan = false;

            // totalcount and its label are left as they are, so the total keeps growing across
            // replays.
            this.currentcount = 0;
            label_curcount.setString(this.currentcount + "");

            // The limits are restored because taps on the broken monitor raise monitornohavecount
            // during a round.
            boxfrontcount = 21;
            boxrightcount = 23;
            boxupcount = 25;
            monitorupcount = 7;
            monitorfrontcount = 45;
            keyboardcount = 8;
            mousecount = 13;
            monitornohavecount = 4;

            monitornohaveindex = 0;
            boxfrontindex = 0;//计数
            boxrightindex = 0;//计数
            boxupindex = 0;//计数
            monitorupindex = 0;//计数
            monitorfrontindex = 0;//计数
            keyboardindex = 0;//指代键盘动作的下标
            mouseindex = 0;//指代鼠标动作的下标

            box_ban_fly_index = 0;
            keyboardzi_fly_index = 0;


            // The null checks matter for the sprites that are made lazily (sptYandi, sptpian1 to 6
            // and sptfront); the sprites built in init already exist by this point.
            if (sptMaoYan != null)
            {
                sptMaoYan.stopAllActions();
                sptMaoYan.visible = false;
            }
            if (sptYandi != null)
            {

                sptYandi.visible = false;
            }

            if (sptBoxmid != null)
            {
                // Textures come back from fixed MenuScene array entries, and some of them match
                // first-tap textures: sptMonitor_up gets 22 as resetmonitorup gives at index 1,
                // sptKeyBoard 30 as resetkeyboard gives at 1, sptMouse 38 as resetmouse gives at 1
                // or 2, and sptMonitor_Front 0 as resetmonitorfront gives for 1 to 4 with the case
                // standing.
                sptBoxmid.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(28);
                sptBoxmid.position = new CCPoint(this.iPcAddX + 90 - 70, 124 + this.iPcAddY);
                sptBoxmid.visible = true;
            }
            if (sptBoxfront != null)
            {
                sptBoxfront.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(29);
                sptBoxfront.position = new CCPoint(this.iPcAddX + 72 - 78, 106 + this.iPcAddY);
                sptBoxfront.visible = true;
            }
            if (sptBoxright != null)
            {
                sptBoxright.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(7);
                sptBoxright.position = new CCPoint(this.iPcAddX + 137 - 44, 132 + this.iPcAddY);
                sptBoxright.visible = true;
            }
            if (sptBoxup != null)
            {
                sptBoxup.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(18);
                sptBoxup.position = new CCPoint(this.iPcAddX + 91 - 67, 286 + this.iPcAddY);
                sptBoxup.visible = true;
            }


            if (sptMonitor != null)
            {
                sptMonitor.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(30);
                sptMonitor.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 184 + this.iPcAddY + iMonitorAddY);
                sptMonitor.visible = true;
            }
            if (sptMonitor_up != null)
            {
                sptMonitor_up.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(22);
                sptMonitor_up.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 296 + this.iPcAddY + iMonitorAddY);
                sptMonitor_up.visible = true;
            }
            if (sptMonitor_up2 != null)
            {
                sptMonitor_up2.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(31);
                sptMonitor_up2.position = new CCPoint(this.iPcAddX + 300 + iMonitorAddX, 313 + this.iPcAddY + iMonitorAddY);
                sptMonitor_up2.visible = true;
            }
            if (sptmonitor_down != null)
            {
                sptmonitor_down.Texture = MenuScene.sptTextureArray.ElementAt<CCTexture2D>(32);
                sptmonitor_down.position = new CCPoint(this.iPcAddX + 290 + iMonitorAddX, 50 + this.iPcAddY + iMonitorAddY);
                sptmonitor_down.visible = true;
            }

            if (sptMonitor_Front != null)
            {
                sptMonitor_Front.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(0);
                sptMonitor_Front.position = new CCPoint(this.iPcAddX + 287 + iMonitorAddX, 174 + this.iPcAddY + iMonitorAddY);
            }

            if (sptKeyBoard != null)
            {
                sptKeyBoard.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(30);
                sptKeyBoard.position = new CCPoint(this.iPcAddX + 270 + iBoardAddX, 40 + this.iPcAddY + iBoardAddY);
            }

            if (sptMouse != null)
            {
                sptMouse.Texture = MenuScene.sptMonitorTextureArray.ElementAt<CCTexture2D>(38);
                sptMouse.position = new CCPoint(this.iPcAddX + 420 + iMouseAddX, 35 + this.iPcAddY + iMouseAddY);
            }

            // The left-square pieces are hidden rather than removed because that branch reuses
            // them once they exist.
            if (sptpian1 != null)
            {
                sptpian1.visible = false;
            }
            if (sptpian2 != null)
            {
                sptpian2.visible = false;
            }
            if (sptpian3 != null)
            {
                sptpian3.visible = false;
            }
            if (sptpian4 != null)
            {
                sptpian4.visible = false;
            }
            if (sptpian5 != null)
            {
                sptpian5.visible = false;
            }
            if (sptpian6 != null)
            {
                sptpian6.visible = false;
            }

            if (sptfront != null)
            {
                sptfront.visible = false;
            }

            // The monitor's own fragments, tagged 45, are new sprites each round, so they go.
            while (getChildByTag(45) != null)
            {
                // Each call removes one child with the tag, so the loop runs until getChildByTag
                // finds none left.
                removeChildByTag(45, true);
            }
        }




        /// <summary>
        /// Builds every reusable action once. The hand actions end in CCCallFuncN callbacks bound
        /// to this layer's reset methods, and each hand motion is a pair of 0.1 s moves out and
        /// back, so its callback fires 0.2 s after the tap.
        /// </summary>
        private void initAction()
        {


            // CCSpawn runs its three 0.5 s actions together: a rise of 10, growth to scale 3 and a
            // fade out.
            huiAction = CCSpawn.actions(CCMoveBy.actionWithDuration(0.5f, new CCPoint(0, 10)), CCScaleTo.actionWithDuration(0.5f, 3), CCFadeOut.actionWithDuration(0.5f));
            // Diagonal jolts of 1 px out and back that add up to no movement; the two shakes go in
            // opposite diagonal directions.
            monitorAction1 = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, 1)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, -1)));
            monitorAction2 = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, -1)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, 1)));


            // Fifteen frames at 0.1 s give a 1.5 s loop, which CCRepeatForever repeats until
            // something stops it.
            CCAnimation animation = CCAnimation.animation();
            animation.setDelay(0.1f);
            animation.addFrameWithFileName("images/yan1");
            animation.addFrameWithFileName("images/yan2");
            animation.addFrameWithFileName("images/yan3");
            animation.addFrameWithFileName("images/yan4");
            animation.addFrameWithFileName("images/yan5");
            animation.addFrameWithFileName("images/yan6");
            animation.addFrameWithFileName("images/yan7");
            animation.addFrameWithFileName("images/yan8");
            animation.addFrameWithFileName("images/yan9");
            animation.addFrameWithFileName("images/yan10");
            animation.addFrameWithFileName("images/yan11");
            animation.addFrameWithFileName("images/yan12");
            animation.addFrameWithFileName("images/yan13");
            animation.addFrameWithFileName("images/yan14");
            animation.addFrameWithFileName("images/yan15");
            CCAnimate animate = CCAnimate.actionWithAnimation(animation);
            yanAction = CCRepeatForever.actionWithAction(animate);

            // The three monitor hand pokes have the same shape, out and back over 0.2 s, then
            // their reset callbacks.
            monitorUpAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-34, -40)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(34, 40)), CCCallFuncN.actionWithTarget(this, resetmonitorup));
            monitorFrontAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-30, -40)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(30, 40)), CCCallFuncN.actionWithTarget(this, resetmonitornofront));
            monitorFrontAction2 = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-46, 138)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(46, -138)), CCCallFuncN.actionWithTarget(this, resetmonitorfront));
            mouseAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, 25)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, -25)), CCCallFuncN.actionWithTarget(this, resetmouse));
            keyboardAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-1, 40)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(1, -40)), CCCallFuncN.actionWithTarget(this, resetkeyboard));

            // Absolute destinations, most of them below y 0 or at y 520. The fragments are not
            // removed when they arrive; only the tag sweep in resetGameStatus removes them.
            suipianAction1 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(140 + this.iPcAddX, -60));
            suipianAction2 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(170 + this.iPcAddX, -60));
            suipianAction3 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(180 + this.iPcAddX, -70));
            suipianAction4 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(820 + this.iPcAddX, -70));
            suipianAction5 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(350 + this.iPcAddX, -80));
            suipianAction6 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(300 + this.iPcAddX, -50));
            suipianAction7 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(320 + this.iPcAddX, 520));
            suipianAction8 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(400 + this.iPcAddX, 520));
            suipianAction9 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(140 + this.iPcAddX, 520));
            suipianAction10 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(820 + this.iPcAddX, -40));
            suipianAction11 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(140 + this.iPcAddX, 350 + iPcAddY));
            suipianAction12 = CCMoveTo.actionWithDuration(0.4f, new CCPoint(170 + this.iPcAddX, -60));





            // The front poke goes up 80 and back; the three shakes move 2 px and back, so a shake
            // that runs to its end leaves its sprite where it started.
            boxfrontAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(10, 80)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-10, -80)), CCCallFuncN.actionWithTarget(this, resetBoxFront));
            boxrightShakeAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 0)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, 0)));
            boxupShakeAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, 2)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(0, -2)));
            boxfrontShakeAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-2, 0)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(2, 0)));
            boxrightAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(-100, 110)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(100, -110)), CCCallFuncN.actionWithTarget(this, resetBoxRight));
            // The right poke returns exactly to its start, while the top poke does not, which is
            // why resetBoxUp sets the hand's position itself.
            boxupAction = CCSequence.actions(CCMoveBy.actionWithDuration(0.1f, new CCPoint(30, -40)), CCMoveBy.actionWithDuration(0.1f, new CCPoint(-40, -40)), CCCallFuncN.actionWithTarget(this, resetBoxUp));

        }
        /// <summary>
        /// Stops the actions run on the layer node only; scheduled callbacks and the child sprites'
        /// actions are not touched here.
        /// </summary>
        private void clearRes()
        {
            this.stopAllActions();

        }
        #endregion
    }
}
