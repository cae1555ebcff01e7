/*
 * Runs a five-column fruit slot screen, turning long-press input and event-bus commands into bet
 * changes, spins and reward display. A spin starts in doStart, which shows the bet already taken
 * from the coins and asks SuperLuckyRewardModel for a result. The reply becomes fifteen result
 * cards pushed into the columns, and FixedUpdate then steps the columns until checkStop halts them
 * one after another. After five FRUIT_CARD_TURN_FINISH events, winning lines are drawn and
 * trunCardFinish resets the reels and either re-enables starting or schedules the next auto spin.
 * The flags isAllowStart, isRuning, isStartRun and isFinishEFFECT_ANI_VIEW stop a new spin from
 * starting while these steps run.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using FrameWork;
using FrameWork.Core;
using Monster;
using App.ToolScript;
using UnityEngine.UI;


public class SuperLuckyFruitView : FrameWork.View
{
    public UnityEngine.UI.Text UserVipText;
    public UnityEngine.UI.Text UserNameText;
    public NumberChangeer UserCoinValueText;

    public UnityEngine.UI.Text userRewardGoldNum;

    public UnityEngine.UI.Image userIcon;
    public UnityEngine.UI.Image userIconFrame;

    public UnityEngine.UI.Text autoBtnFreeCountText;
    public UnityEngine.UI.Text freeBtnFreeCountText;

    /// <summary>
    /// Holds FruitCol1..FruitCol5 in that order, and their indexCol values match their positions
    /// 0..4. Every per-column loop and the result-card layout index into it.
    /// </summary>
    private List<FruitListCol> fruitColList = new List<FruitListCol>();

    public UnityEngine.UI.Text goldLevel;
    public UnityEngine.UI.Text lineLevel;
    public UnityEngine.UI.Text winNum;

    private int _currentGoldLevel;
    private int _currentLineLevel;

    private bool isAuto = false;

    public UnityEngine.GameObject freeBtn;
    public UnityEngine.GameObject autoBtn;
    public UnityEngine.GameObject normalBtn;

    public UnityEngine.GameObject autoFreeBtn;

    public FruitListCol FruitCol1;
    public FruitListCol FruitCol2;
    public FruitListCol FruitCol3;
    public FruitListCol FruitCol4;
    public FruitListCol FruitCol5;

    public UnityEngine.GameObject flyGoldGob;

    /// <summary>
    /// Becomes false when a spin starts and true again only when the reward effect view reports it
    /// has finished. doStart checks it together with isAllowStart.
    /// </summary>
    protected bool isFinishEFFECT_ANI_VIEW = true;

    public UnityEngine.GameObject ResultItemEffect;

    public GameEffectComponent rv1;
    public GameEffectComponent rv2;
    public GameEffectComponent rv3;
    public GameEffectComponent rv4;
    public GameEffectComponent rv5;

    private GameEffectComponent currentRewardView = null;

    public NumberChangeer fruitBetGoldText;

    private GameObject FruitItems;

    /// <summary>
    /// Becomes true only once the server reply has built the result cards, and FixedUpdate steps
    /// the reels only while it is set. Line and gold level changes and closing the screen are
    /// blocked while it is true.
    /// </summary>
    private bool isStartRun = false;
    /// <summary>
    /// Becomes true as soon as doStart commits to a spin, before the server replies, so a second
    /// press can't send a second request. resetToStart clears it.
    /// </summary>
    private bool isRuning = false;
    private bool isFInish = false;
    /// <summary>
    /// Counts FRUIT_CARD_TURN_FINISH events in the current spin, and the fifth one triggers the
    /// line display.
    /// </summary>
    private int finishRowCount = 0;
    /// <summary>
    /// Counts reel steps while spinning and stops counting at 10001.
    /// </summary>
    private long setpIndex = 0;
    /// <summary>
    /// Counts ticks after runSecond has run out, and checkStop uses it to stop the columns one
    /// after another.
    /// </summary>
    private long stopSetpIndex = 0;

    public GameObject LinePrefab;

    public GameObject maskPrefab;

    public Canvas LineCanvas;

    /// <summary>
    /// The sorting order UIManager gives this view in Awake. Result cards get this layer, and
    /// LineCanvas sits two above it so the pay lines draw over the cards.
    /// </summary>
    private int canvasLayer;

    /// <summary>
    /// The time in seconds the reels spin freely before checkStop starts stopping columns.
    /// resetToStart sets it back to 0.8.
    /// </summary>
    private float runSecond = 0.8f;

    /// <summary>
    /// Fruit ids from the power settings, shuffled again for each column when the reels are
    /// refilled.
    /// </summary>
    private List<int> itemIdList;
    /// <summary>
    /// The fifteen cards built from the server's result view. Their ViewOrderId runs from 1 to 15
    /// in row-major order, and line rules refer to cards by that id.
    /// </summary>
    private List<GameObject> rewardResultCardList;
    /// <summary>
    /// The line objects shown as a preview at the start of a manual spin, kept so clearRewardView
    /// can hide them again.
    /// </summary>
    private List<GameObject> lineBody = new List<GameObject>();


    /// <summary>
    /// When false, doStart does nothing past its checks. It is cleared when a spin starts and set
    /// again by setFinish, delayAutoStart, or trunCardFinish when there is no reward to show.
    /// </summary>
    private bool isAllowStart = true;

    /// <summary>
    /// Seconds the winning lines stay on screen before trunCardFinish runs. FixedUpdate counts it
    /// down only while isSHowLineEffectOnce is set.
    /// </summary>
    private float lineShowEffectTime = 0.0f;
    private bool isSHowLineEffectOnce = false;

    /// <summary>
    /// Start position of the gold-fly object, saved in initEvent so each fly animation starts from
    /// the same place.
    /// </summary>
    private Vector3 orgFlyGoldPos;

    private long beforeRewardGoldNum = 0;

    /// <summary>
    /// While set and the reels are idle, FixedUpdate cycles through the winning lines one at a
    /// time, every 1.5 seconds.
    /// </summary>
    private bool isForeachShowLightItem = false;
    private float onceLightLastEffectTime = 0.0f;
    private int lightIndex = 0;

    /// <summary>
    /// Time left before the line preview shown at spin start is cleared. doStart sets it to 0.5 and
    /// FixedUpdate counts it down only while spinning.
    /// </summary>
    private float showLineProptTime = 0.0f;

    protected override void Awake()
    {
        // The view's own sorting order is reserved before anything else, because the line canvas
        // and the result cards built later are layered from it.
        this.canvasLayer = UIManager.Self.increaseOrder();
        this.LineCanvas.sortingOrder = this.canvasLayer + 2;
        this.itemIdList = new List<int>();
        

        this.showLineProptTime = 0.0f;
        this.lineShowEffectTime = 0.0f;
        this.isSHowLineEffectOnce = false;
        this.isForeachShowLightItem = false;
        this.onceLightLastEffectTime = 0.0f;
        this.lightIndex = 0;
        this.beforeRewardGoldNum = 0;

        this.isFinishEFFECT_ANI_VIEW = true;

        this.maskPrefab.SetActive(false);

        // The base Awake and the controller registration come before the init calls, and initEvent
        // must run before initView. initView can show lines and user data, while initEvent saves
        // the fly-gold start position.
        base.Awake();
        Controller<NewFruitCtrl>.Self.addView(this);
        this.initData();
        this.initComponent();
        this.initEvent();
        this.initView();
    }

    private void initData()
    {
        
    }

    private void udpateUserRewardGoldNumText(long rewardGold) {

        this.userRewardGoldNum.gameObject.SetActive(true);
        this.userRewardGoldNum.text = "" + rewardGold;

    }

    /// <summary>
    /// Turns auto mode on and spins at once. After that, trunCardFinish keeps chaining spins
    /// through delayAutoStart until cancleAuto clears isAuto.
    /// </summary>
    private void startToAuto()
    {
        this.isAuto = true;
        this.updateBtnStatus();
        this.doStart();
    }

    /// <summary>
    /// Only clears the flag and updates the buttons. A spin already in progress runs to its end,
    /// and delayAutoStart then sees isAuto is false and does not spin again.
    /// </summary>
    private void cancleAuto()
    {
        this.isAuto = false;
        this.updateBtnStatus();
    }

    private void initComponent()
    {
        // The hidden fruit templates live under this path, and createFruitItem copies them by the
        // child name fruit_<id>.
        this.FruitItems = base.transform.Find("Bg/bg/FruitItems").gameObject;
        this.fruitColList.Add(this.FruitCol1);
        this.fruitColList.Add(this.FruitCol2);
        this.fruitColList.Add(this.FruitCol3);
        this.fruitColList.Add(this.FruitCol4);
        this.fruitColList.Add(this.FruitCol5);

        this.FruitCol1.indexCol = 0;
        this.FruitCol2.indexCol = 1;
        this.FruitCol3.indexCol = 2;
        this.FruitCol4.indexCol = 3;
        this.FruitCol5.indexCol = 4;
    }

    /// <summary>
    /// Turns the server's result view into cards in the columns. The view is read row-major, three
    /// rows of five, so it must hold at least fifteen ids. Each column gets the bottom, middle and
    /// top cards in that order: column 2 gets cards 12, 7 and 2, whose ViewOrderIds are 13, 8 and
    /// 3.
    /// </summary>
    private void rewardViewToCardList(List<int> resultView)
    {
        List<int> rewardViewIndexList = resultView;

        // Marks the cards already in each column before the result cards are added to them.
        this.fruitColList[0].setDeleteFlag();
        this.fruitColList[1].setDeleteFlag();
        this.fruitColList[2].setDeleteFlag();
        this.fruitColList[3].setDeleteFlag();
        this.fruitColList[4].setDeleteFlag();

        this.rewardResultCardList = new List<GameObject>();
        for (int index = 0; index <= rewardViewIndexList.Count - 1; index++)
        {
            GameObject item = this.createFruitItem(rewardViewIndexList[index]);
            FruitItem itemCtrl = item.GetComponent<FruitItem>();
            itemCtrl.IsResultItem = true;
            // ViewOrderId starts at 1, so the top-left card is 1 and the bottom-right card is 15.
            // Line rule strings use these ids.
            itemCtrl.ViewOrderId = index + 1;
            itemCtrl.setLayer(this.canvasLayer);
            this.rewardResultCardList.Add(item);
        }


        // Even columns are pushed with true and odd columns with false, the same pattern
        // reflushFruitItem uses with index % 2 == 0.
        this.fruitColList[0].pushItem(this.rewardResultCardList[10].GetComponent<FruitItem>(), true);
        this.fruitColList[0].pushItem(this.rewardResultCardList[5].GetComponent<FruitItem>(), true);
        this.fruitColList[0].pushItem(this.rewardResultCardList[0].GetComponent<FruitItem>(), true);

        this.fruitColList[1].pushItem(this.rewardResultCardList[11].GetComponent<FruitItem>(), false);
        this.fruitColList[1].pushItem(this.rewardResultCardList[6].GetComponent<FruitItem>(), false);
        this.fruitColList[1].pushItem(this.rewardResultCardList[1].GetComponent<FruitItem>(), false);

        this.fruitColList[2].pushItem(this.rewardResultCardList[12].GetComponent<FruitItem>(), true);
        this.fruitColList[2].pushItem(this.rewardResultCardList[7].GetComponent<FruitItem>(), true);
        this.fruitColList[2].pushItem(this.rewardResultCardList[2].GetComponent<FruitItem>(), true);

        this.fruitColList[3].pushItem(this.rewardResultCardList[13].GetComponent<FruitItem>(), false);
        this.fruitColList[3].pushItem(this.rewardResultCardList[8].GetComponent<FruitItem>(), false);
        this.fruitColList[3].pushItem(this.rewardResultCardList[3].GetComponent<FruitItem>(), false);

        this.fruitColList[4].pushItem(this.rewardResultCardList[14].GetComponent<FruitItem>(), true);
        this.fruitColList[4].pushItem(this.rewardResultCardList[9].GetComponent<FruitItem>(), true);
        this.fruitColList[4].pushItem(this.rewardResultCardList[4].GetComponent<FruitItem>(), true);
    }

    /// <summary>
    /// Searches the result cards for the one with the given ViewOrderId and returns null if no card
    /// has it.
    /// </summary>
    private FruitItem getFruit(int orderId) {

        foreach (GameObject item in this.rewardResultCardList)
        {
            FruitItem itemCtrl = item.GetComponent<FruitItem>();
            if (itemCtrl.ViewOrderId == orderId)
            {
                return itemCtrl;
            }
        }
        return null;
    }

    /// <summary>
    /// Called from trunCardFinish after each spin. It clears the spin state and refills every
    /// column with random fruit for the next spin.
    /// </summary>
    private void resetToStart()
    {
        this.isSHowLineEffectOnce = false;
        this.isRuning = false;
        this.isStartRun = false;
        // In auto mode the mask stays up between spins.
        if (!isAuto)
        {
            maskPrefab.SetActive(false);
        }
        
        this.isFInish = false;
        this.finishRowCount = 0;

        this.setpIndex = 0;
        this.stopSetpIndex = 0;

        this.runSecond = 0.8f;

        // Old cards are deleted before the refill, and each column's data is reset only after the
        // new cards are in.
        this.flushFruitColList();
        this.reflushFruitItem();
        foreach (FruitListCol col in this.fruitColList)
        {
            col.resetData();
        }
    }

    private void flushFruitColList()
    {
        foreach (var col in this.fruitColList)
        {
            col.deleteOldCard();
        }
    }

    private void USER_COIN_C2S_AskSave()
    {
        this.updateFruitUserInfo();
    }

    /// <summary>
    /// Each column raises this event when it stops. Only the fifth one in a spin shows the winning
    /// lines and starts the 1.5 second timer that FixedUpdate uses to call trunCardFinish.
    /// </summary>
    private void FRUIT_CARD_TURN_FINISH(object obj)
    {
        this.finishRowCount++;
        if (this.finishRowCount >= 5)
        {

            this.showRewardResultLine();
            this.isSHowLineEffectOnce = true;
            this.lineShowEffectTime = 1.5f;
        }
    }

    private void FRUIT_CANCLE_AUTO(object obj)
    {
        
            this.cancleAuto();
        
    }

    private bool checkRuning()
    {
        return this.isStartRun;
    }



    /// <summary>
    /// Raises the line count by one and wraps from 9 back to 1. Any shown reward is cleared first,
    /// and updateLineTextView saves the new level and previews the selected lines.
    /// </summary>
    private void FRUIT_INCRET_LINE_LEVEL(object obj)
    {
        if (this.checkRuning())
        {
            return;
        }
        this.isForeachShowLightItem = false;
        this.clearRewardView();
        if (this.CurrentLineLevel + 1 <= 9)
        {
            this.CurrentLineLevel = this.CurrentLineLevel + 1;
            this.updateLineTextView(true);
        }
        else
        {
            this.CurrentLineLevel = 1;
            this.updateLineTextView(true);
        }
        GameAudio.playJoyConditionAudio(this.CurrentLineLevel);
    }

    /// <summary>
    /// Lowers the line count by one and wraps from 1 back up to 9.
    /// </summary>
    private void FRUIT_DISCRET_LINE_LEVEL(object obj)
    {
        if (this.checkRuning())
        {
            return;
        }
        this.isForeachShowLightItem = false;
        this.clearRewardView();
        if (this.CurrentLineLevel - 1 >= 1)
        {
            this.CurrentLineLevel = this.CurrentLineLevel - 1;
            this.updateLineTextView(true);
        }
        else {
            this.CurrentLineLevel = 9;
            this.updateLineTextView(true);
        }
        GameAudio.playJoyConditionAudio(this.CurrentLineLevel);
    }

    /// <summary>
    /// Moves to the next bet level. If that level exists but needs a higher VIP level than the
    /// player has, a tip names the required level and nothing changes. If there is no next level,
    /// it wraps to level 1.
    /// </summary>
    private void FRUIT_INCRET_GOLD_LEVEL(object obj)
    {
        if (this.checkRuning())
        {
            return;
        }

        AppSettings.GameConfigGoodluckSuperfriutBetSetting betSetting = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(this.CurrentGoldLevel + 1);
        if (betSetting != null)
        {

            if (betSetting.vip_lvl > PlayerModel.Self.Vo.VipLv)
            {
                UIManager.Self.popTip("需要VIP" + betSetting.vip_lvl + "才能切换到下个档位");
                return;
            }
            this.CurrentGoldLevel = this.CurrentGoldLevel + 1;
            this.updateLineTextView(true);
        }
        else {
            this.CurrentGoldLevel = 1;
            this.updateLineTextView(true);
        }
        GameAudio.playJoyConditionAudio(this.CurrentGoldLevel);
    }

    /// <summary>
    /// Moves to the previous bet level. From the lowest level it wraps to the highest level ID the
    /// player's VIP level allows, and falls back to 1 if none qualifies. For example, with levels 1
    /// to 5 where only 1 to 3 are open at the player's VIP level, it wraps to 3.
    /// </summary>
    private void FRUIT_DISCRET_GOLD_LEVEL(object obj)
    {
        if (this.checkRuning())
        {
            return;
        }

      
        AppSettings.GameConfigGoodluckSuperfriutBetSetting betSetting = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(this.CurrentGoldLevel - 1);
        if (betSetting != null)
        {
           
            this.CurrentGoldLevel = this.CurrentGoldLevel - 1;
            this.updateLineTextView(true);
        }
        else {
            int maxLevel = 1;
            foreach (var item in AppSettings.GameConfigGoodluckSuperfriutBetSettings.GetAll())
            {
                if (item.vip_lvl <= PlayerModel.Self.Vo.VipLv)
                {
                    if (maxLevel < item.ID)
                    {
                        maxLevel = item.ID;
                    }
                }
            }

            this.CurrentGoldLevel = maxLevel;
            this.updateLineTextView(true);
        }
        GameAudio.playJoyConditionAudio(this.CurrentGoldLevel);
    }

    private void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
    {
        if (isFinishEFFECT_ANI_VIEW)
        {
            
        }
        var isShowFreeOk = this.showFreeRewardView();
    }

    private void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
    {
        if (isFinishEFFECT_ANI_VIEW)
        {
            
        }
    }


    private void GAME_PAYFINISH() {
        updateFruitUserInfo();
    }

    /// <summary>
    /// Every handler added with EventManager.addAction in initEvent is removed here with a matching
    /// delegate. The two lists must be kept in step.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        EventManager.removeAction("HIDDEN_REWARD_EFFECT", new System.Action(this.HIDDEN_REWARD_EFFECT));


        EventManager.removeAction("GAME_PAYFINISH", new System.Action(this.GAME_PAYFINISH));
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE, new System.Action<object>(this.FRUIT_CLOSE));
        EventManager.removeAction("USER_COIN_C2S_AskSave", new System.Action(this.USER_COIN_C2S_AskSave));
        EventManager.removeAction(E_Cmd.FRUIT_CARD_TURN_FINISH, new System.Action<object>(this.FRUIT_CARD_TURN_FINISH));
        EventManager.removeAction(E_Cmd.FRUIT_CANCLE_AUTO, new System.Action<object>(this.FRUIT_CANCLE_AUTO));
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, new System.Action<object>(this.FRUIT_INCRET_LINE_LEVEL));
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, new System.Action<object>(this.FRUIT_DISCRET_LINE_LEVEL));
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, new System.Action<object>(this.FRUIT_INCRET_GOLD_LEVEL));
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, new System.Action<object>(this.FRUIT_DISCRET_GOLD_LEVEL));
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, new System.Action<object>(this.FRUIT_CLOSE_REWARD_VIEW_MODAL));
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, new System.Action<object>(this.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL));
        EventManager.removeAction("FRUIT_SHOW_GOLD_FLY_ANI", new System.Action(this.FRUIT_SHOW_GOLD_FLY_ANI));
        EventManager.removeAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", new System.Action(this.FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh));

        EventManager.removeAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", new System.Action(this.FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh));
    }

    private void initEvent()
    {
        // Long-press commands reach startGame, and startGame only acts on FRUIT_START_RUN.
        onEvent(GameEvent.TOUCH_LONG_PRESS, new System.Action<object, object>(startGame));

        EventManager.addAction(E_Cmd.FRUIT_CLOSE, new System.Action<object>(this.FRUIT_CLOSE));
        EventManager.addAction("USER_COIN_C2S_AskSave", new System.Action(this.USER_COIN_C2S_AskSave));
        EventManager.addAction(E_Cmd.FRUIT_CARD_TURN_FINISH, new System.Action<object>(this.FRUIT_CARD_TURN_FINISH));
        EventManager.addAction(E_Cmd.FRUIT_CANCLE_AUTO, new System.Action<object>(this.FRUIT_CANCLE_AUTO));
        EventManager.addAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, new System.Action<object>(this.FRUIT_INCRET_LINE_LEVEL));
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, new System.Action<object>(this.FRUIT_DISCRET_LINE_LEVEL));
        EventManager.addAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, new System.Action<object>(this.FRUIT_INCRET_GOLD_LEVEL));
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, new System.Action<object>(this.FRUIT_DISCRET_GOLD_LEVEL));
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, new System.Action<object>(this.FRUIT_CLOSE_REWARD_VIEW_MODAL));
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, new System.Action<object>(this.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL));
        EventManager.addAction("HIDDEN_REWARD_EFFECT", new System.Action(this.HIDDEN_REWARD_EFFECT));
        EventManager.addAction("FRUIT_SHOW_GOLD_FLY_ANI", new System.Action(this.FRUIT_SHOW_GOLD_FLY_ANI));
        EventManager.addAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", new System.Action(this.FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh));
        EventManager.addAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", new System.Action(this.FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh));

        EventManager.addAction("GAME_PAYFINISH", new System.Action(this.GAME_PAYFINISH));

        // The fly object's position is saved here, before any animation has moved it.
        this.orgFlyGoldPos = this.flyGoldGob.transform.position;
    }

    private void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh() {
        this.setFinish();
    }

    /// <summary>
    /// Runs when the reward effect view finishes. It marks the effect done, and if the result
    /// carries no free spins, either starts the gold fly and line cycling when there is a reward or
    /// re-enables starting when there is not.
    /// </summary>
    private void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
    {
        this.isFinishEFFECT_ANI_VIEW = true;
        if (Monster.SuperLuckyRewardModel.Self.Vo.isRewardFree())
        {
         this.showFreeRewardView();
        }
        else
        {
            if (Monster.SuperLuckyRewardModel.Self.isExistsReward())
            {
                this.isForeachShowLightItem = true;
                FrameWork.Core.EventManager.dispatchEvent("FRUIT_SHOW_GOLD_FLY_ANI", new object[0]);
            }
            else {
                this.setFinish();
            }
            
        }
    }

    private void HIDDEN_REWARD_EFFECT()
    {
     
    }

    /// <summary>
    /// Puts the gold-fly object back at its saved start position and turns it on. It then calls
    /// goldFlyFinish, which hides it again and re-enables starting.
    /// </summary>
    private void FRUIT_SHOW_GOLD_FLY_ANI()
    {

        this.isForeachShowLightItem = true;
        this.clearRewardView();
        this.flyGoldGob.transform.position = this.orgFlyGoldPos;
        this.flyGoldGob.gameObject.SetActive(true);

        this.goldFlyFinish();
    }

    /// <summary>
    /// Ends a spin's presentation: the coin display is refreshed from the model and the next spin
    /// is allowed.
    /// </summary>
    private void setFinish() {
        this.updateFruitUserInfo();
        
        this.isAllowStart = true;
    }

    private void goldFlyFinish()
    {
        this.flyGoldGob.gameObject.SetActive(false);

        setFinish();
        
    }


    private void hideAllLightItemEffect()
    {
        foreach (GameObject item in this.rewardResultCardList)
        {
            FruitItem itemCtrl = item.GetComponent<FruitItem>();
            itemCtrl.hideLight();
        }
    }

    /// <summary>
    /// Called every FixedUpdate while the reels are idle and cycling is on. Every 1.5 seconds it
    /// hides all lines and lights and picks winning entry lightIndex modulo the count. It then
    /// shows that entry's line and lights the first line_count cards named in its comma-separated
    /// line_rule. For example, with line_count 3 and rule "1,7,13,9,5", cards 1, 7 and 13 light up.
    /// onceLightLastEffectTime starts at 0, so the first entry shows at once.
    /// </summary>
    private void foreachShowLightItem()
    {
        

        if (Monster.SuperLuckyRewardModel.Self.Vo.rewardList.Count <= 0)
        {
            return;
        }

        this.onceLightLastEffectTime = this.onceLightLastEffectTime - Time.deltaTime;
        if (this.onceLightLastEffectTime <= 0)
        {
            this.onceLightLastEffectTime = 1.5f;

            this.hideAllFruitProptLine();
            this.hideAllLightItemEffect();
            var rewardData = Monster.SuperLuckyRewardModel.Self.Vo.rewardList[this.lightIndex % Monster.SuperLuckyRewardModel.Self.Vo.rewardList.Count];
            var lineCount = rewardData.line_count;
            AppSettings.GameConfigGoodluckSuperfriutLineSetting lineRule = AppSettings.GameConfigGoodluckSuperfriutLineSettings.Get(rewardData.line_rule_id);

            var itemViewOrderIdList = lineRule.line_rule.Split(',');

            this.showOnlyFruitProptLine(rewardData.line_rule_id);
            foreach (var itemViewOrderIdData in itemViewOrderIdList)
            {
                // The post-decrement lets exactly line_count ids through before the loop breaks.
                if (lineCount-- > 0)
                {
                    var itemId = int.Parse(itemViewOrderIdData);
                    FruitItem item = this.getFruit(itemId);
                    item.showItemLightEffect();
                }
                else {
                    break;
                }
                
            }

            this.lightIndex++;
        }
    }



    private void showCurrentChooseLineItems(bool isDoStart)
    {
        this.showFruitProptLine(this.CurrentLineLevel, isDoStart);
    }

    /// <summary>
    /// Starts one spin, either manual or auto. It returns only when both isAllowStart and
    /// isFinishEFFECT_ANI_VIEW are false, or when a request is already running. The cost is the
    /// current level's gold_bet times the line count, for example 100 × 9 = 900, and it is not
    /// checked while free spins remain.
    /// </summary>
    private void doStart()
    {

        if (!isAllowStart && !this.isFinishEFFECT_ANI_VIEW)
        {
            return;
        }

        if (isRuning)
        {
            return;
        }

        int spendGold = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(this.CurrentGoldLevel).gold_bet * this.CurrentLineLevel;
        // With no free spins and too few coins, auto mode is cancelled and the mask is hidden, so
        // the player is not left behind a mask during auto mode.
        if (Monster.SuperLuckyModel.Self.Vo.free_count <= 0 && !Monster.PlayerModel.Self.isCoinEnough(spendGold))
        {
            if (this.isAuto)
            {
                this.cancleAuto();
            }
            this.maskPrefab.SetActive(false);
            return;
        }

        
        // Old lines, lights and spine effects are cleared even when the isAllowStart check just
        // below then stops the spin.
        this.clearRewardView();
        this.clearItemSpine();
        if (!isAllowStart)
        {
            return;
        }
        this.isFinishEFFECT_ANI_VIEW = false;
        this.isRuning = true;

        this.lightIndex = 0;
        this.isForeachShowLightItem = false;
        // The line preview stays up for half a second of spinning before FixedUpdate clears it.
        this.showLineProptTime = 0.5f;
        
        if (!isAuto)
        {
            this.showCurrentChooseLineItems(true);
        }
        
        isAllowStart = false;

        // Both display updates are done before the server replies. The free-count label shows the
        // count after this spin, and the coin label shows the coins minus the bet while the
        // player's stored gold stays unchanged.
        this.autoSubFreeViewCount();
        if (Monster.SuperLuckyModel.Self.Vo.free_count <= 0)
        {
            this.updateFruitUserInfo(spendGold);
        }

       

        // The result cards are built and isStartRun is set only in this callback, so FixedUpdate
        // does not move the reels until the server's result has arrived.
        Monster.SuperLuckyRewardModel.Self.sendStartReward(this.CurrentGoldLevel, this.CurrentLineLevel, delegate() {
            FrameWork.Singleton<AudioManager>.Self.playSound(E_SoundId.fruit_run);

            if (spendGold > 0 && Monster.SuperLuckyModel.Self.Vo.free_count > 0) {
                spendGold = 0;
            }

            this.rewardViewToCardList(Monster.SuperLuckyRewardModel.Self.Vo.view);
            this.isStartRun = true;
            this.maskPrefab.SetActive(true);
        });
    }

    /// <summary>
    /// Closing is ignored while the reels are spinning, so the screen can't be closed partway
    /// through a result.
    /// </summary>
    private void FRUIT_CLOSE(object obj)
    {
        if (isStartRun)
        {
            return;
        }
        this.sendEvent(E_Cmd.closeModule, new object[]
              {
                UIManager.Self.CurWin
              });
    }

    /// <summary>
    /// Long-press handler. obj2 must be an E_Cmd and obj1 is unboxed as the auto flag, so a
    /// non-bool obj1 throws when the cast runs.
    /// </summary>
    private void startGame(object obj1, object obj2)
    {
        if (!(obj2 is E_Cmd))
        {
            return;
        }
        bool auto = (bool)obj1;

        E_Cmd cmd = (E_Cmd)obj2;

        if(cmd == E_Cmd.FRUIT_START_RUN)
        {
            if (auto)
            {
                this.startToAuto();
            }
            else
            {
                this.doStart();
            }
        }
        
    }

    /// <summary>
    /// Hides every pay line and every result-card light. It also turns off the preview lines saved
    /// in lineBody and empties that list. rewardResultCardList is null until the first spin, hence
    /// the check.
    /// </summary>
    private void clearRewardView()
    {
        this.hideAllFruitProptLine();
        int count = this.lineBody.Count;
        for (int index = 0; index < count; index++)
        {
            // The loop always takes element 0 and removes it, so after count passes every saved
            // line is hidden and the list is empty.
            this.lineBody[0].SetActive(false);
            this.lineBody.RemoveAt(0);
        }
        this.lineBody.Clear();

        if (this.currentRewardView != null)
        {
        }

        if (this.rewardResultCardList != null)
        {
            foreach (GameObject item in this.rewardResultCardList)
            {
                FruitItem itemCtrl = item.GetComponent<FruitItem>();
                itemCtrl.hideLight();
            }
        }
    }

    private void clearItemSpine() {
        if (this.rewardResultCardList != null)
        {
            foreach (GameObject item in this.rewardResultCardList)
            {
                FruitItem itemCtrl = item.GetComponent<FruitItem>();
                itemCtrl.clearItemSpine();
            }
        } 
    }

    /// <summary>
    /// Copies the template child named fruit_&lt;id&gt;. An id with no matching child throws when
    /// .gameObject is read.
    /// </summary>
    private GameObject createFruitItem(int fruitId)
    {
        var fruit = this.FruitItems.transform.Find("fruit_" + fruitId).gameObject;
        return GameObject.Instantiate(fruit);
    }

    /// <summary>
    /// Fills each column with one card per fruit id from the power settings, in a fresh shuffled
    /// order for each column. While a column holds fewer than three cards and the previous result
    /// is known, the previous result's fruit is used instead, so the last outcome is still shown
    /// after the refill. For example, with 8 ids each column gets up to 8 cards.
    /// </summary>
    private void reflushFruitItem()
    {
        this.itemIdList.Clear();
        foreach (var item in AppSettings.GameConfigGoodluckSuperfriutPowerSettings.GetAll())
        {
            this.itemIdList.Add(item.ID);
        }

        for (int index = 0; index < 5; index++)
        {
            this.itemIdList.Shuffle();

            var currentOrderIndex = 0;
            foreach (var itemId in this.itemIdList)
            {
                if (this.fruitColList[index].ItemList.Count >= this.itemIdList.Count)
                {
                    break;
                }

                if (this.fruitColList[index].ItemList.Count < 3 && Monster.SuperLuckyModel.Self.Vo.before_result_view.Count > 0)
                {
                    // Every column is filled from the bottom row up, which matches the push
                    // order of the result cards. For column 2, currentOrderIndex 0 gives
                    // (2 - 0) * 5 + 2 = 12, the bottom cell, and for column 1 it gives 11.
                    var exchangeIndex = (2 - currentOrderIndex) * 5 + index;

                    var fruitId = Monster.SuperLuckyModel.Self.Vo.before_result_view[exchangeIndex];
                    var item = this.createFruitItem(fruitId);
                    this.fruitColList[index].pushItem(item.GetComponent<FruitItem>(), index % 2 == 0);

                }
                else {
                    var item =this.createFruitItem(itemId);
                    this.fruitColList[index].pushItem(item.GetComponent<FruitItem>(), index % 2 == 0);
                }

                currentOrderIndex++;
            }
        }

        
    }

    /// <summary>
    /// Fills the reels, sets the buttons and restores the saved levels without a line preview. It
    /// also starts the asynchronous bet-info request that fills fruitBetGoldText, then shows the
    /// player's info.
    /// </summary>
    private void initView()
    {
        this.reflushFruitItem();
        this.updateBtnStatus();


        
        this.updateLineTextView(false);


        Monster.SuperLuckyBetReward.Self.getFruitBetInfo(delegate () {
            this.fruitBetGoldText.Number = Monster.SuperLuckyBetModel.Self.Vo.bet_val;
            this.fruitBetGoldText.gameObject.SetActive(true);
        });
        this.updateFruitUserInfo();
    }

    /// <summary>
    /// A positive virsualSpendGold is only taken off the displayed coins, and the player's stored
    /// gold is not changed. The result is clamped at zero: Gold 500 with a spend of 900 shows 0.
    /// </summary>
    private void updateFruitUserInfo( int virsualSpendGold = 0)
    {
        this.UserNameText.text = Monster.PlayerModel.Self.Vo.userName;
        this.UserVipText.text = "vip" + Monster.PlayerModel.Self.Vo.VipLv + "";

        if (virsualSpendGold > 0)
        {
            this.UserCoinValueText.Number = Monster.PlayerModel.Self.Vo.Gold - virsualSpendGold;
        }
        else {
            this.UserCoinValueText.Number = Monster.PlayerModel.Self.Vo.Gold;
        }

        if (this.UserCoinValueText.Number <= 0)
        {
            this.UserCoinValueText.Number = 0;
        }

        Monster.PlayerModel.Self.getUserIcon(this.userIcon, Monster.PlayerModel.Self.Vo.avatar, Monster.PlayerModel.Self.Vo.head_url);
        Monster.PlayerModel.Self.getUserIconBorder(userIconFrame, Monster.PlayerModel.Self.Vo.avatarBorder);
    }

    /// <summary>
    /// While free spins remain, the bet and line levels are forced to the free spin's values.
    /// Otherwise a line level of 0 means the levels were never set, so the saved ones are loaded.
    /// If either is still 0, the first bet setting with 9 lines is used. Either way the result is
    /// saved, so the next load restores it.
    /// </summary>
    public void updateLineTextView(bool isShowLine = true)
    {

        if (Monster.SuperLuckyModel.Self.Vo.free_count > 0)
        {
            this.goldLevel.text = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(Monster.SuperLuckyModel.Self.Vo.free_gold_level).gold_bet + "";
            this.lineLevel.text = Monster.SuperLuckyModel.Self.Vo.free_line_count + "";

            // Each assignment calls setSuper in the property setter, so the gold level is pushed
            // once with the old line level before the line level is set.
            this.CurrentGoldLevel = Monster.SuperLuckyModel.Self.Vo.free_gold_level;
            this.CurrentLineLevel = Monster.SuperLuckyModel.Self.Vo.free_line_count;
        }
        else {


            if (this.CurrentLineLevel == 0)
            {
                this.CurrentLineLevel = Monster.SuperLuckyModel.Self.getCurrentLineLevel();
                this.CurrentGoldLevel = Monster.SuperLuckyModel.Self.getCurrentGoldLevel();
                if (this.CurrentLineLevel == 0 || this.CurrentGoldLevel == 0)
                {
                    foreach (var item in AppSettings.GameConfigGoodluckSuperfriutBetSettings.GetAll())
                    {
                        this.goldLevel.text = item.gold_bet + "";
                        this.lineLevel.text = (9).ToString();

                        this.CurrentGoldLevel = item.ID;
                        this.CurrentLineLevel = 9;
                        break;
                    }
                }
            }

            this.goldLevel.text = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(this.CurrentGoldLevel).gold_bet + "";
            this.lineLevel.text = this.CurrentLineLevel + "";
        }

        Monster.SuperLuckyModel.Self.saveCurrentGoldLevel(this.CurrentGoldLevel);
        Monster.SuperLuckyModel.Self.saveCurrentLineLevel(this.CurrentLineLevel);

        if (isShowLine)
        {
            this.showCurrentChooseLineItems(false);
        }
    }

    /// <summary>
    /// Picks one of four buttons from auto mode and whether free spins remain. Each show method
    /// turns the other three off.
    /// </summary>
    public void updateBtnStatus()
    {
        if (this.isAuto)
        {
            if (Monster.SuperLuckyModel.Self.Vo.free_count > 0)
            {
                this.showAutoFreeBtn();
            }
            else {
                this.showAutoBtn();
            }
        }
        else {
            if (Monster.SuperLuckyModel.Self.Vo.free_count > 0)
            {
                this.showFreeBtn();
            }
            else {
                this.showNormalBtn();
            }
        }
    }

    /// <summary>
    /// Shows the free count minus one on the free button before the server confirms the spin. For
    /// example, 5 remaining shows "4".
    /// </summary>
    private void autoSubFreeViewCount()
    {
        if (this.freeBtnFreeCountText.text == string.Empty)
        {
            return;
        }
        if (Monster.SuperLuckyModel.Self.Vo.free_count > 0)
        {
            var freeCount = Monster.SuperLuckyModel.Self.Vo.free_count - 1;
            this.freeBtnFreeCountText.text = "" + freeCount;
        }
    }

    private void showAutoFreeBtn()
    {
        this.autoBtn.SetActive(false);
        this.freeBtn.SetActive(false);
        this.normalBtn.SetActive(false);

        this.autoFreeBtn.SetActive(true);
        this.autoBtnFreeCountText.text = "" + Monster.SuperLuckyModel.Self.Vo.free_count;
    }

    
    private void showFreeBtn()
    {
        this.autoBtn.SetActive(false);
        this.freeBtn.SetActive(true);
        this.normalBtn.SetActive(false);
        this.autoFreeBtn.SetActive(false);

        this.freeBtnFreeCountText.text = "" + Monster.SuperLuckyModel.Self.Vo.free_count;

    }

    private void showAutoBtn()
    {
        this.autoBtn.SetActive(true);
        this.freeBtn.SetActive(false);
        this.normalBtn.SetActive(false);
        this.autoFreeBtn.SetActive(false);
    }

    private void showNormalBtn()
    {
        this.autoBtn.SetActive(false);
        this.freeBtn.SetActive(false);
        this.autoFreeBtn.SetActive(false);
        this.normalBtn.SetActive(true);
    }

    /// <summary>
    /// Runs when the line-show timer ends. It writes the win total and resets the reels for the
    /// next spin. In auto mode it schedules the next spin: after 1 second for free spins without a
    /// reward, at once for no reward, and otherwise after the reward effect's flyGoldTime or 1.5
    /// seconds.
    /// </summary>
    private void trunCardFinish()
    {
        if (!Monster.SuperLuckyRewardModel.Self.isExistsReward())
        {
            this.udpateUserRewardGoldNumText(0);
        }
        this.showLineRewardViewText();
        this.resetToStart();
        this.updateBtnStatus();
        this.fruitBetGoldText.Number = Monster.SuperLuckyBetModel.Self.Vo.bet_val;
        this.beforeRewardGoldNum = Monster.SuperLuckyRewardModel.Self.Vo.all_view_reward_gold;
        this.udpateUserRewardGoldNumText(this.beforeRewardGoldNum);

        if (isAuto)
        {
            if (Monster.SuperLuckyRewardModel.Self.Vo.isRewardFree() && !Monster.SuperLuckyRewardModel.Self.isExistsReward())
            {
                this.showFreeRewardView();
                this.StartCoroutine(this.delayAutoStart(1f));
            }
            else
            {
                
                if (!Monster.SuperLuckyRewardModel.Self.isExistsReward())
                {
                    this.StartCoroutine(this.delayAutoStart(0f));
                }
                else {
                    GameSysConfigVo effectSysSetting = GameSysConfigModel.Self.CtrlEffect;
                    if (effectSysSetting != null && effectSysSetting.NumVal < 1 && this.currentRewardView != null)
                    {
                        var rewardEffect = FrameWork.MonoExtension.Get<GameEffectComponent>(this.currentRewardView);
                        float delayStartTime = rewardEffect.flyGoldTime;
                        this.StartCoroutine(this.delayAutoStart(delayStartTime));
                    }
                    else {
                        this.StartCoroutine(this.delayAutoStart(1.5f));
                    }
                }

                
            }

            
        }
        else {
            // In manual mode, starting is re-enabled here only when there is no reward. With a
            // reward, isAllowStart stays false until the reward effect events reach setFinish.
            if (Monster.SuperLuckyRewardModel.Self.Vo.isRewardFree() && !Monster.SuperLuckyRewardModel.Self.isExistsReward())
            {
                this.showFreeRewardView();
                this.isAllowStart = true;
            }
            else
            {
                if (!Monster.SuperLuckyRewardModel.Self.isExistsReward())
                {
                    this.isAllowStart = true;
                }
            }
        }
        
    }

    /// <summary>
    /// Waits, then allows starting again. It spins only if auto mode is still on, so cancelling
    /// during the wait stops the chain.
    /// </summary>
    private IEnumerator delayAutoStart(float delayTime = 1f)
    {
        if (delayTime > 0f)
        {
            yield return new WaitForSeconds(delayTime);
        }
        this.isAllowStart = true;
        if (!this.isAuto)
        {
            yield break;
        }
        this.doStart();
    }

    private void showLineRewardViewText()
    {
      
    }

    /// <summary>
    /// Only reports whether the result granted free spins. It shows nothing.
    /// </summary>
    private bool showFreeRewardView()
    {
        if (Monster.SuperLuckyRewardModel.Self.Vo.free_count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every assignment pushes the current gold and line pair to SuperRedPacketModel, so the two
    /// properties must not be set from inside that call.
    /// </summary>
    public int CurrentGoldLevel
    {
        get { return this._currentGoldLevel; }
        set {
            this._currentGoldLevel = value;
            Monster.SuperRedPacketModel.Self.setSuper(this.CurrentGoldLevel, this.CurrentLineLevel);
        }
    }

    public int CurrentLineLevel
    {
        get { return this._currentLineLevel; }
        set {
            this._currentLineLevel = value;
            Monster.SuperRedPacketModel.Self.setSuper(this.CurrentGoldLevel, this.CurrentLineLevel);
        }
    }


    /// <summary>
    /// Shows the line of every winning entry at once, without hiding the others first.
    /// </summary>
    private void showRewardResultLine()
    {
        var rewardList = Monster.SuperLuckyRewardModel.Self.Vo.rewardList;
        foreach (var rule in rewardList)
        {
            this.showOnlyFruitProptLine(rule.line_rule_id);
        }
    }

    /// <summary>
    /// Activates the child named Line&lt;id&gt; under LinePrefab and, by default, plays its effect.
    /// Other lines are left as they are, so callers hide them first when only one line should show.
    /// </summary>
    private void showOnlyFruitProptLine(int line_rule_id, bool isShowFruitLineEffect = true)
    {
        AppSettings.GameConfigGoodluckSuperfriutLineSetting lineRule = AppSettings.GameConfigGoodluckSuperfriutLineSettings.Get(line_rule_id);
        var lineGameObject = this.LinePrefab.transform.Find("Line" + line_rule_id).gameObject;

        lineGameObject.SetActive(true);
        if (isShowFruitLineEffect)
        {
            lineGameObject.GetComponent<FruitLine>().showLineEffect(line_rule_id);
        }
    }

    private void hideAllFruitProptLine() {
        foreach (var lineSetting in AppSettings.GameConfigGoodluckSuperfriutLineSettings.GetAll())
        {
            this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject.SetActive(false);
            this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject.GetComponent<FruitLine>().hideLineEffect();
        }
    }

    /// <summary>
    /// Shows lines whose ID is at most line_level and hides the rest. For example, level 3 shows
    /// Line1 to Line3. At spin start the shown lines are also saved in lineBody so clearRewardView
    /// can hide them later.
    /// </summary>
    private void showFruitProptLine(int line_level, bool isDostart)
    {
        foreach (var lineSetting in AppSettings.GameConfigGoodluckSuperfriutLineSettings.GetAll())
        {
            this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject.GetComponent<FruitLine>().hideLineEffect();
            if (lineSetting.ID <= line_level)
            {
                this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject.SetActive(true);
                if (isDostart)
                {
                    this.lineBody.Add(this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject);
                }
            }
            else
            {
                this.LinePrefab.transform.Find("Line" + lineSetting.ID).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts runSecond down. Once it has run out, every tick advances stopSetpIndex, and column c
    /// gets update(true) when stopSetpIndex / 25 &gt;= c. Column 0 stops from the first tick and
    /// columns 1 to 4 from ticks 25, 50, 75 and 100. Returning true makes FixedUpdate skip its
    /// plain update(false) pass.
    /// </summary>
    private bool checkStop()
    {
        this.runSecond = this.runSecond - Time.deltaTime;
        if (this.runSecond <= 0f)
        {
            this.stopSetpIndex++;
            for (int colIndex = 0; colIndex < 5; colIndex++)
            {
                if (this.stopSetpIndex / 25f >= colIndex)
                {
                    this.fruitColList[colIndex].update(true);
                }
                else
                {
                    this.fruitColList[colIndex].update(false);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Order per tick: first the pending finish timer, then line cycling while idle, and only while
    /// spinning the preview timer and the reel stepping.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.lineShowEffectTime > 0 && this.isSHowLineEffectOnce)
        {
            // With no reward there is nothing to show, so trunCardFinish runs on the first tick
            // instead of after 1.5 seconds.
            if (!Monster.SuperLuckyRewardModel.Self.isExistsReward())
            {

                this.isSHowLineEffectOnce = false;
                this.trunCardFinish();
            }
            else {
                this.lineShowEffectTime = this.lineShowEffectTime - Time.deltaTime;

                if (this.lineShowEffectTime <= 0)
                {
                    this.isSHowLineEffectOnce = false;
                    this.trunCardFinish();
                }
            }
        }

        if (!isStartRun && this.isForeachShowLightItem)
        {
            this.foreachShowLightItem();
        }
        
        if (!this.isStartRun)
        {
            return;
        }

        if (this.showLineProptTime > 0) {
            this.showLineProptTime -= Time.deltaTime;
            if (this.showLineProptTime <= 0)
            {
                this.clearRewardView();
                this.showLineProptTime = 0.0f;
            }
        }

        // After the free-spin time, checkStop has already updated every column this tick, so the
        // plain pass below is skipped.
        if (this.checkStop())
        {
            return;
        }

        if (this.setpIndex <= 10000)
        {
            this.setpIndex++;
        }

        for (int colIndex = 0; colIndex < 5; colIndex++)
        {
            this.fruitColList[colIndex].update(false);
        }

    }
}
