/*
 * Drives a five-reel, three-row fruit slot screen. It keeps the bet as a gold-level config ID plus
 * a line count from 1 to 9, starts spins through GoodLuckyRewardModel, animates the FruitListCol
 * reels in FixedUpdate and then shows the winning paylines. A spin goes through doStart. Its
 * server callback loads the result ids into the columns and sets isStartRun. FixedUpdate then
 * spins every column for runSecond and releases them left to right. Once FRUIT_CARD_TURN_FINISH
 * has arrived five times, the winning lines are held and trunCardFinish rebuilds the reels and
 * either re-enables starting or chains the next auto spin. The shared flags isAllowStart,
 * isRuning, isStartRun and isFinishEFFECT_ANI_VIEW gate each new spin, and bet and UI changes
 * arrive as EventManager events registered in initEvent and removed in OnDestroy.
 */
using AppSettings;
using FrameWork;
using FrameWork.Core;
using Monster;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GoodLuckyFruitView : View
{

    //用户VIP等级
    public Text UserVipText;

    //用户昵称
    public Text UserNameText;

    //用户金币值
    public NumberChangeer UserCoinValueText;

    //用户奖励值
    public Text userRewardGoldNum;

    //用户图标
    public Image userIcon;

    //用户图标框
    public Image userIconFrame;

    //当前是自动状态,且是免费状态时，显示的剩余次数
    public Text autoBtnFreeCountText;

    //当前是免费状态时显示的是剩余次数
    public Text freeBtnFreeCountText;

    //当前金币档位
    public Text goldLevel;

    //当前线条档位
    public Text lineLevel;

    public Text winNum;

    /// <summary>
    /// Holds a GameConfigGoodluckChickfriutBetSettings ID, not a gold amount; the stake per line is
    /// that entry's gold_bet.
    /// </summary>
    private int _currentGoldLevel;

    public int CurrentGoldLevel
    {
        get
        {
            return _currentGoldLevel;
        }
        set
        {
            _currentGoldLevel = value;
            // Every set passes both levels to SuperRedPacketModel.setNorml, so when gold and then
            // line are set one after the other, as updateLineTextView does, setNorml runs twice
            // and only the second call carries both new values.
            Model<SuperRedPacketModel>.Self.setNorml(CurrentGoldLevel, CurrentLineLevel);
        }
    }
    /// <summary>
    /// Kept in 1..9 by the line handlers; 0 means the levels have not been loaded yet and makes
    /// updateLineTextView read the saved values.
    /// </summary>
    private int _currentLineLevel;

    public int CurrentLineLevel
    {
        get
        {
            return _currentLineLevel;
        }
        set
        {
            _currentLineLevel = value;
            // Same notification as the gold setter, so a line change also reports the current gold
            // level.
            Model<SuperRedPacketModel>.Self.setNorml(CurrentGoldLevel, CurrentLineLevel);
        }
    }
    /// <summary>
    /// Set by startToAuto, cleared by cancleAuto or by doStart when coins run out; trunCardFinish
    /// reads it to chain the next spin, and delayAutoStart checks it again after its wait so
    /// cancelling during the delay ends the chain.
    /// </summary>
    private bool isAuto;

    //免费按钮
    public GameObject freeBtn;

    //自动按钮
    public GameObject autoBtn;

    //普通按钮
    public GameObject normalBtn;

    //当前处在自动免费按钮状态
    public GameObject autoFreeBtn;

    //第一列
    public FruitListCol FruitCol1;

    //第二列
    public FruitListCol FruitCol2;

    //第三列
    public FruitListCol FruitCol3;

    //第四列
    public FruitListCol FruitCol4;

    //第五列
    public FruitListCol FruitCol5;

    //飞金币图片
    public GameObject flyGoldGob;

    /// <summary>
    /// Goes false when a spin is sent and true when the reward effect view reports it has finished;
    /// doStart returns at its first check only when this and isAllowStart are both false.
    /// </summary>
    protected bool isFinishEFFECT_ANI_VIEW = false;

    //中奖后的特效
    public GameObject ResultItemEffect;

    //1线的特效
    public GameEffectComponent rv1;

    //"2线的特效
    public GameEffectComponent rv2;

    //"3线的特效
    public GameEffectComponent rv3;

    //"4线的特效
    public GameEffectComponent rv4;

    //"5线的特效
    public GameEffectComponent rv5;

    //当前中特效的会现
    private GameEffectComponent currentRewardView = null;

    //当前用户投注数字
    public NumberChangeer fruitBetGoldText;

    #region 变量定义
    /// <summary>
    /// Reels in left-to-right order; the list position decides the stop order in checkStop and the
    /// push direction (even positions pass true).
    /// </summary>
    private List<FruitListCol> fruitColList = new List<FruitListCol>();

    /// <summary>
    /// Container of template objects named fruit_&lt;id&gt; that createFruitItem clones.
    /// </summary>
    private GameObject FruitItems;

    //转动时间
    private float runSecond = 0.8f;

    //是否开始跑动
    private bool isStartRun;

    //是否允许下次请求开
    private bool isAllowStart = true;

    //当前是否在跑
    private bool isRuning;

    //是否跑完
    private bool isFInish;

    //完成行的次数
    private int finishRowCount;

    //运行的索引
    private long setpIndex;

    //停止的索引
    private long stopSetpIndex;

    //线条预置
    public GameObject LinePrefab;

    //结果列表行体
    private List<GameObject> lineBody = new List<GameObject>();


    /// <summary>
    /// Raised when the server result arrives; hidden by resetToStart outside auto play and by
    /// doStart when a spin is refused for lack of coins.
    /// </summary>
    public GameObject maskPrefab;

    public Canvas LineCanvas;

    /// <summary>
    /// Sorting order taken from UIManager in Awake; result cards use it and LineCanvas sits two
    /// above it so paylines draw over the fruit.
    /// </summary>
    private int canvasLayer;

    //水果ID列表
    private List<int> itemIdList;

    //返回的水果结果视图
    private List<GameObject> rewardResultCardList;

    //显示线条特效
    private float lineShowEffectTime;

    //是否显示过一次
    private bool isSHowLineEffectOnce = false;

    //飞金币原始位置信息
    private Vector3 orgFlyGoldPos;

    //存储之前的中奖金币数量
    private long beforeRewardGoldNum;

    //轮回显示水果的开关
    private bool isForeachShowLightItem;

    //单个水果栏目的特效时间
    private float onceLightLastEffectTime;

    //当前轮回的索引
    private int lightIndex;

    //显示线条提示的时间
    private float showLineProptTime;

    #endregion


    #region 生命周期方法
    /// <summary>
    /// The field resets run before base.Awake and the init calls; initComponent must come before
    /// initView because reflushFruitItem fills fruitColList and clones from FruitItems, both of
    /// which are set up there.
    /// </summary>
    override protected void Awake()
    {
        canvasLayer = Monster.UIManager.Self.increaseOrder(false);
        LineCanvas.sortingOrder = canvasLayer + 2;
        itemIdList = new List<int>();
        showLineProptTime = 0;
        lineShowEffectTime = 0;
        isSHowLineEffectOnce = false;
        isForeachShowLightItem = false;
        onceLightLastEffectTime = 0;
        lightIndex = 0;
        beforeRewardGoldNum = 0;
        // Starts true so the first doStart is not stopped by its combined isAllowStart check.
        isFinishEFFECT_ANI_VIEW = true;
        maskPrefab.SetActive(false);
        base.Awake();
        NewFruitCtrl.Self.addView(this);
        initData();
        initComponent();
        initEvent();
        initView();
    }

    private void initData()
    {

        // Shows the last known win from GoodLuckyModel before any spin of this session.
        udpateUserRewardGoldNumText(Model<GoodLuckyModel>.Self.Vo.before_win_gold);

    }

    private void udpateUserRewardGoldNumText(long rewardGold)
    {
        userRewardGoldNum.gameObject.SetActive(true);
        userRewardGoldNum.text = rewardGold + string.Empty;

    }

    private void startToAuto()
    {
        // isAuto is set before doStart because doStart skips the chosen-line preview in auto mode
        // and trunCardFinish chains spins only while it stays true.
        isAuto = true;
        updateBtnStatus();
        doStart();
    }

    //终止自动
    private void cancleAuto()
    {
        // Only clears the flag and buttons; a spin already in flight still completes, and
        // delayAutoStart will not start another after its wait.
        isAuto = false;
        updateBtnStatus();

    }


    #endregion

    #region 创建和销毁Item视图

    private void initComponent()
    {
        // The path is fixed by the prefab hierarchy; if it does not match, Find returns null and
        // reading gameObject throws.
        FruitItems = transform.Find("Bg/bg/FruitItems").gameObject;
        fruitColList.Add(FruitCol1);
        fruitColList.Add(FruitCol2);
        fruitColList.Add(FruitCol3);
        fruitColList.Add(FruitCol4);
        fruitColList.Add(FruitCol5);
        FruitCol1.indexCol = 0;
        FruitCol2.indexCol = 1;
        FruitCol3.indexCol = 2;
        FruitCol4.indexCol = 3;
        FruitCol5.indexCol = 4;

    }

    /// <summary>
    /// Maps the server's result ids into the reels, read row-major as index = row * 5 + column.
    /// ViewOrderId is set to i + 1, so the cards are numbered 1..15, and getFruit resolves the ids
    /// in the line_rule strings against these numbers.
    /// </summary>
    private void rewardViewToCardList(List<int> resultView)
    {
        List<int> resultFruitItemIdArray = resultView;

        // Flags the cards already in each column before the result cards are pushed.
        fruitColList[0].setDeleteFlag();
        fruitColList[1].setDeleteFlag();
        fruitColList[2].setDeleteFlag();
        fruitColList[3].setDeleteFlag();
        fruitColList[4].setDeleteFlag();

        rewardResultCardList = new List<GameObject>();
        // The list needs at least 15 entries, since the pushes below read indexes up to 14.
        for (int i = 0; i <= resultFruitItemIdArray.Count - 1; i++)
        {
            int fruitItemId = resultFruitItemIdArray[i];
            GameObject fruitItemObj = createFruitItem(fruitItemId);
            FruitItem itemScript = fruitItemObj.GetComponent<FruitItem>();
            itemScript.IsResultItem = true;
            itemScript.ViewOrderId = i + 1;
            itemScript.setLayer(canvasLayer);
            rewardResultCardList.Add(fruitItemObj);
        }

        //第一列
        fruitColList[0].pushItem(
            rewardResultCardList[10].GetComponent<FruitItem>(), true);
        // Each column takes rows 2, 1 and 0 in that order; column 0 gets indexes 10, 5, 0 and
        // column 3 gets 13, 8, 3.
        fruitColList[0].pushItem(
            rewardResultCardList[5].GetComponent<FruitItem>(), true);
        fruitColList[0].pushItem(
            rewardResultCardList[0].GetComponent<FruitItem>(), true);

        //第二列
        fruitColList[1].pushItem(
            rewardResultCardList[11].GetComponent<FruitItem>(), false);
        // Odd columns pass false and even columns true, the same split reflushFruitItem uses with
        // isEvenCol.
        fruitColList[1].pushItem(
            rewardResultCardList[6].GetComponent<FruitItem>(), false);
        fruitColList[1].pushItem(
            rewardResultCardList[1].GetComponent<FruitItem>(), false);

        //第三列
        fruitColList[2].pushItem(
            rewardResultCardList[12].GetComponent<FruitItem>(), true);
        fruitColList[2].pushItem(
            rewardResultCardList[7].GetComponent<FruitItem>(), true);
        fruitColList[2].pushItem(
            rewardResultCardList[2].GetComponent<FruitItem>(), true);

        //第四列
        fruitColList[3].pushItem(
            rewardResultCardList[13].GetComponent<FruitItem>(), false);
        fruitColList[3].pushItem(
            rewardResultCardList[8].GetComponent<FruitItem>(), false);
        fruitColList[3].pushItem(
            rewardResultCardList[3].GetComponent<FruitItem>(), false);

        //第五列
        fruitColList[4].pushItem(
            rewardResultCardList[14].GetComponent<FruitItem>(), true);
        fruitColList[4].pushItem(
            rewardResultCardList[9].GetComponent<FruitItem>(), true);
        fruitColList[4].pushItem(
            rewardResultCardList[4].GetComponent<FruitItem>(), true);
    }



    /// <summary>
    /// Linear search of the current result cards by ViewOrderId; returns null when no result card
    /// carries that id.
    /// </summary>
    private FruitItem getFruit(int orderId)
    {
        foreach (GameObject go in rewardResultCardList)
        {
            FruitItem itemObject = go.GetComponent<FruitItem>();
            if (itemObject.ViewOrderId == orderId)
            {
                return itemObject;
            }

        }
        return null;
    }


    #endregion

    #region 基础方法

    /// <summary>
    /// Returns the view to idle after a result. It clears the spin flags and counters, restores
    /// runSecond to 0.8, deletes the old cards and refills every column with shuffled fruit, then
    /// resets each column's own data. isAllowStart is not touched here, so the caller decides when
    /// the next spin may start.
    /// </summary>
    private void resetToStart()
    {
        isSHowLineEffectOnce = false;
        isRuning = false;
        isStartRun = false;
        // In auto play the mask stays up between chained spins.
        if (isAuto == false)
        {
            maskPrefab.SetActive(false);
        }
        isFInish = false;
        finishRowCount = 0;
        setpIndex = 0;
        stopSetpIndex = 0;
        runSecond = 0.8f;
        flushFruitColList();
        reflushFruitItem();
        foreach (FruitListCol col in fruitColList)
        {
            col.resetData();
        }
    }

    private void flushFruitColList()
    {
        foreach (FruitListCol col in fruitColList)
        {
            col.deleteOldCard();
        }
    }

    //坚挺USER_COIN_C2S_AskSave事件的发生，并刷新VIP等级信息。
    private void USER_COIN_C2S_AskSave()
    {
        updateFruitUserInfo();
    }

    /// <summary>
    /// Each column reports its own finish; after the fifth report the winning lines are drawn and
    /// FixedUpdate holds them for 1.5 seconds before calling trunCardFinish.
    /// </summary>
    private void FRUIT_CARD_TURN_FINISH(object obj)
    {
        finishRowCount++;
        if (finishRowCount >= 5)
        {
            showRewardResultLine();
            isSHowLineEffectOnce = true;
            lineShowEffectTime = 1.5f;
        }


    }

    //取消自动的发生
    private void FRUIT_CANCLE_AUTO(object obj)
    {
        cancleAuto();
    }

    //判断是否跑动
    private bool checkRuning()
    {
        // isStartRun turns true only in doStart's server callback and false in resetToStart, so
        // this blocks bet changes and closing while the reels move, but not while the request is
        // pending.
        return isStartRun;
    }



    //增加线条档位事件发生，并刷新
    private void FRUIT_INCRET_LINE_LEVEL(object obj)
    {
        if (checkRuning() == true)
        {
            return;
        }
        // A bet change stops the win-line cycle and hides old paylines before updateLineTextView
        // shows the new selection.
        isForeachShowLightItem = false;
        clearRewardView();
        // Wraps upward: level 4 goes to 5, level 9 goes to 1.
        if ((CurrentLineLevel + 1) <= 9)
        {

            CurrentLineLevel++;
            updateLineTextView();
        }
        else
        {
            CurrentLineLevel = 1;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(CurrentLineLevel);

    }

    //减少线条
    private void FRUIT_DISCRET_LINE_LEVEL(object obj)
    {
        if (checkRuning() == true)
        {
            return;
        }

        isForeachShowLightItem = false;
        clearRewardView();
        // Wraps downward: level 5 goes to 4, level 1 goes to 9.
        if ((CurrentLineLevel - 1) >= 1)
        {
            CurrentLineLevel--;
            updateLineTextView();

        }
        else
        {
            CurrentLineLevel = 9;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(CurrentLineLevel);

    }

    //增加金币档位事件发生，并刷新档位棋牌
    private void FRUIT_INCRET_GOLD_LEVEL(object obj)
    {
        if (checkRuning() == true)
        {
            return;
        }

        // A missing next entry means the top level has been passed, so the level wraps to 1. An
        // entry whose vip_lvl is above the player's VIP shows a tip and leaves the level
        // unchanged.
        GameConfigGoodluckChickfriutBetSetting betSetting = GameConfigGoodluckChickfriutBetSettings.Get(CurrentGoldLevel + 1);
        if (betSetting != null)
        {
            if (betSetting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {

                UIManager.Self.popTip("需要VIP" + betSetting.vip_lvl + "才能切换到下个档位");
                return;
            }
            // When free spins are pending, updateLineTextView replaces this with the free-spin
            // gold level.
            CurrentGoldLevel = CurrentGoldLevel + 1;
            updateLineTextView();


        }
        else
        {
            CurrentGoldLevel = 1;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(CurrentGoldLevel);

    }

    //减少金币档位事件发生，并刷新档位棋牌
    private void FRUIT_DISCRET_GOLD_LEVEL(object obj)
    {

        if (checkRuning() == true)
        {
            return;
        }
        // When the lower ID has no entry, the level wraps to the highest ID the player's VIP
        // reaches, or to 1 if none qualifies. For example, with IDs 1 to 5 needing VIP 0, 0, 1, 3,
        // 5, a VIP 2 player at level 1 wraps to 3.
        GameConfigGoodluckChickfriutBetSetting betSetting = GameConfigGoodluckChickfriutBetSettings.Get(CurrentGoldLevel - 1);
        if (betSetting != null)
        {

            CurrentGoldLevel = CurrentGoldLevel - 1;
            updateLineTextView();

        }
        else
        {

            int maxGoldId = 1;
            foreach (GameConfigGoodluckChickfriutBetSetting item in GameConfigGoodluckChickfriutBetSettings.GetAll())
            {
                if (item.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                {
                    if (maxGoldId < item.ID)
                    {
                        maxGoldId = item.ID;
                    }
                }
            }
            CurrentGoldLevel = maxGoldId;
            updateLineTextView();
        }

        GameAudio.playJoyConditionAudio(CurrentGoldLevel);

    }

    //通知关闭奖励的模式窗口
    private void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
    {
        bool isReward = showFreeRewardView();
    }

    private void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
    {
    }
    #endregion

    private void GAME_PAYFINISH()
    {
        updateFruitUserInfo();
    }

    /// <summary>
    /// Removes each EventManager action that initEvent adds, so the shared dispatcher stops calling
    /// into this view once it is destroyed.
    /// </summary>
    override protected void OnDestroy()
    {
        base.OnDestroy();

        EventManager.removeAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);

        EventManager.removeAction("GAME_PAYFINISH", GAME_PAYFINISH);

        //关闭视图
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);

        //请求VIP刷新
        EventManager.removeAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);

        //转弯完成
        EventManager.removeAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);

        EventManager.removeAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);

        EventManager.removeAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
        EventManager.removeAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
        EventManager.removeAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
    }

    private void initEvent()
    {

        // sendKeep arrives through the view's own onEvent and is filtered by startGame; every
        // other handler goes through EventManager and has a matching removal in OnDestroy.
        onEvent(E_Cmd.sendKeep, startGame);

        EventManager.addAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);

        //金币值改变就请求用户信息
        EventManager.addAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);

        //一行水果转动完成
        EventManager.addAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);

        //取消自动
        EventManager.addAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);

        //增加线条

        EventManager.addAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);

        //减少线条
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);

        //增加金币
        EventManager.addAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);

        //减少金币
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);

        //奖励弹出模式窗口
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);

        //奖励弹出模式窗口
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);

        //隐藏中奖特效
        EventManager.addAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);

        //显示金币飞行动效
        EventManager.addAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);

        //显示奖励列表动效的视图
        EventManager.addAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);

        //显示免费奖励动画完成
        EventManager.addAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);

        //支付完成的
        EventManager.addAction("GAME_PAYFINISH", GAME_PAYFINISH);

        //初始化飞金币的原始位置
        orgFlyGoldPos = flyGoldGob.transform.position;
    }

    //显示免费奖励动画完成
    private void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh()
    {
        setFinish();
    }

    //显示奖励的动效界面完成
    private void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
    {
        // Marks the effect view done, then picks one follow-up: the free-spin check, the gold fly
        // for a coin win (which also starts the win-line cycle), or setFinish when there is
        // nothing to show.
        isFinishEFFECT_ANI_VIEW = true;
        //判断是否有奖励,以及视图
        if (Model<GoodLuckyRewardModel>.Self.Vo.isRewardFree())
        {
            showFreeRewardView();
        }
        else
        if (Model<GoodLuckyRewardModel>.Self.isExistsReward())
        {
            //显示飞向金币的动画
            isForeachShowLightItem = true;

            // Dispatched through EventManager, so this view's own FRUIT_SHOW_GOLD_FLY_ANI handler
            // runs as well.
            EventManager.dispatchEvent("FRUIT_SHOW_GOLD_FLY_ANI");


        }
        else
        {
            setFinish();
        }
    }

    //隐藏奖励
    private void HIDDEN_REWARD_EFFECT()
    {
    }
    //显示飞向金币
    private void FRUIT_SHOW_GOLD_FLY_ANI()
    {
        // Starts the line cycle, moves the coin image back to the position captured in initEvent
        // and shows it. goldFlyFinish is then called directly, so the image is hidden again and
        // setFinish runs within this same call.
        isForeachShowLightItem = true;
        clearRewardView();
        flyGoldGob.transform.position = orgFlyGoldPos;
        flyGoldGob.SetActive(true);

        goldFlyFinish();
    }

    private void setFinish()
    {
        // Ends a spin's reward phase by refreshing the displayed coins and letting doStart accept
        // the next spin.
        updateFruitUserInfo();
        isAllowStart = true;
    }

    private void goldFlyFinish()
    {
        flyGoldGob.SetActive(false);
        setFinish();

    }
    //隐藏全部的亮Item单位图形
    private void hideAllLightItemEffect()
    {
        foreach (GameObject go in rewardResultCardList)
        {
            FruitItem itemObject = go.GetComponent<FruitItem>();
            itemObject.hideLight();
        }
    }

    private void foreachShowLightItem()
    {
        // Returning on an empty list also keeps the modulo below from dividing by zero.
        if (Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count <= 0)
        {
            return;
        }
        // Called from FixedUpdate while the reels are idle, so this counter switches to the next
        // winning line every 1.5 seconds.
        onceLightLastEffectTime -= Time.deltaTime;
        if (onceLightLastEffectTime <= 0)
        {
            onceLightLastEffectTime = 1.5f;
            hideAllFruitProptLine();

            hideAllLightItemEffect();
            // The index wraps over the rewards: with 3 rewards, lightIndex 0, 1, 2, 3 shows
            // rewards 0, 1, 2, 0.
            UserFruitRewardDataVo userFruitRewardDataVo = Model<GoodLuckyRewardModel>.Self.Vo.rewardList[lightIndex % Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count];
            int lightCount = userFruitRewardDataVo.line_count;
            GameConfigGoodluckChickfriutLineSetting goodLuckyChickfriutLineSetting = GameConfigGoodluckChickfriutLineSettings.Get(userFruitRewardDataVo.line_rule_id);
            string[] idArrayStr = goodLuckyChickfriutLineSetting.line_rule.Split(',');
            showOnlyFruitProptLine(userFruitRewardDataVo.line_rule_id);
            foreach (string item in idArrayStr)
            {
                // Only the first line_count ids of line_rule are lit; a line_count of 3 lights the
                // first three order ids in the comma list and stops.
                if (lightCount-- > 0)
                {
                    // Each id is a ViewOrderId from rewardViewToCardList, so it must parse as an
                    // integer among the current result cards.
                    FruitItem fruitItem = getFruit(int.Parse(item));
                    fruitItem.showItemLightEffect();
                }
                else
                {
                    break;
                }
            }
            lightIndex++;
        }


    }




    //显示当前选中的线条道具
    private void showCurrentChooseLineItems(bool isDoStart)
    {
        showFruitProptLine(CurrentLineLevel, isDoStart);
    }


    //开始计算奖励
    private void doStart()
    {
        //禁止开奖的状态下的状态判断
        if (isAllowStart == false && isFinishEFFECT_ANI_VIEW == false)
        {
            return;
        }

        //判断是否在跑
        if (isRuning == true)
        {
            return;
        }

        // The stake is the current level's gold_bet times the line count; gold_bet 100 with 9
        // lines costs 900. The coin check applies only when no free spins are pending.
        int spendGold = GameConfigGoodluckChickfriutBetSettings.Get(CurrentGoldLevel).gold_bet * CurrentLineLevel;
        if (Model<GoodLuckyModel>.Self.Vo.free_count <= 0)
        {

            if (!Model<PlayerModel>.Self.isCoinEnough(spendGold, 0, true))
            {
                // Running out of coins during auto play ends auto play and switches the buttons back to normal.
                if (isAuto == true)
                {
                    isAuto = false;
                    showNormalBtn();
                }
                maskPrefab.SetActive(false);
                return;
            }

        }

        // Old lines and item effects are cleared even when the isAllowStart check below refuses
        // the spin, which happens when the first check passed only because the effect view had
        // finished.
        clearRewardView();
        clearItemSpine();

        //判断是否允许开奖
        if (isAllowStart == false)
        {
            return;
        }

        //是否允许下次需要全部结束后的
        isFinishEFFECT_ANI_VIEW = false;

        //告诉视图开始跑动
        isRuning = true;
        //归零轮回索引
        lightIndex = 0;

        //关闭轮回显示水果的开关
        isForeachShowLightItem = false;


        // FixedUpdate counts this down only once the result has arrived, then clears the payline
        // preview that showCurrentChooseLineItems put into lineBody.
        showLineProptTime = 0.5f;

        if (isAuto == false)
        {
            showCurrentChooseLineItems(true);
        }

        // Cleared before the request, so repeat presses are refused until trunCardFinish,
        // setFinish or delayAutoStart sets it again.
        isAllowStart = false;

        // Shows free_count minus one straight away; the model's count is not changed here.
        autoSubFreeViewCount();

        if (Model<GoodLuckyModel>.Self.Vo.free_count <= 0)
        {
            // Shows the balance minus the stake before the server replies; the model's Gold is not
            // changed.
            updateFruitUserInfo(spendGold);
        }
        Model<GoodLuckyRewardModel>.Self.sendStartReward(CurrentGoldLevel, CurrentLineLevel, delegate
        {
            AudioManager.Self.playSound(E_SoundId.fruit_run);
            if (spendGold > 0 && Model<GoodLuckyModel>.Self.Vo.free_count > 0)
            {
                spendGold = 0;
            }

            // The reels are filled from the server's view list before isStartRun is set, because
            // isStartRun is what makes FixedUpdate start spinning them.
            rewardViewToCardList(Model<GoodLuckyRewardModel>.Self.Vo.view);

            isStartRun = true;
            maskPrefab.SetActive(true);

        });

    }

    private void FRUIT_CLOSE(object obj)
    {
        // Closing is ignored while the reels are moving.
        if (isStartRun == true)
        {
            return;
        }
        sendEvent(E_Cmd.closeModule, new object[] { UIManager.Self.CurWin });
    }

    private void startGame(object data, object param)
    {
        // data is unboxed to bool before the command is compared, so every sendKeep that carries
        // an E_Cmd param must pass a bool; only FRUIT_START_RUN goes on to start a spin, auto or
        // single.
        if (!(param is E_Cmd))
        {
            return;
        }
        bool isAuto = (bool)data;
        E_Cmd evt = (E_Cmd)param;

        if (evt != E_Cmd.FRUIT_START_RUN)
        {
            return;
        }

        if (isAuto == true)
        {
            startToAuto();
        }
        else
        {
            doStart();
        }
    }


    /// <summary>
    /// Hides every payline, deactivates and empties lineBody, and turns off the result-card lights;
    /// the null check covers the time before the first result, when rewardResultCardList is unset.
    /// </summary>
    private void clearRewardView()
    {
        hideAllFruitProptLine();
        while (lineBody.Count > 0)
        {
            lineBody[0].SetActive(false);
            lineBody.RemoveAt(0);
        }
        lineBody.Clear();
        if (rewardResultCardList != null)
        {
            foreach (GameObject go in rewardResultCardList)
            {
                FruitItem itemObject = go.GetComponent<FruitItem>();
                itemObject.hideLight();
            }
        }
    }

    //清理水果Item的光环特效
    private void clearItemSpine()
    {
        if (rewardResultCardList != null)
        {

            foreach (GameObject go in rewardResultCardList)
            {
                FruitItem itemObject = go.GetComponent<FruitItem>();
                itemObject.clearItemSpine();
            }

        }
    }
    private GameObject createFruitItem(int fruitId)
    {
        // An id with no fruit_<id> template makes Find return null and throws.
        GameObject fruitPrefab = FruitItems.transform.Find("fruit_" + fruitId).gameObject;
        GameObject go0 = GameObject.Instantiate(fruitPrefab);
        return go0;
    }

    //重新刷新水果Items的随机状态
    private void reflushFruitItem()
    {
        // The id list is rebuilt from the power settings, so each column gets one card per
        // power-setting entry in its own shuffled order.
        itemIdList.Clear();

        foreach (GameConfigGoodluckChickfriutPowerSetting value in GameConfigGoodluckChickfriutPowerSettings.GetAll())
        {
            itemIdList.Add(value.ID);
        }

        for (int colIndex = 0; colIndex < 5; colIndex++)
        {
            KEngineToolExtensions.Shuffle(itemIdList);
            int rowIndex = 0;
            bool isEvenCol = colIndex % 2 == 0;
            foreach (int fruitId in itemIdList)
            {
                // Stops once the column already holds as many cards as there are fruit ids.
                if (fruitColList[colIndex].ItemList.Count >= itemIdList.Count)
                {
                    break;
                }

                GameObject fruitItemObj;
                //前三个水果沿用上一局的结果
                if (fruitColList[colIndex].ItemList.Count < 3 && Model<GoodLuckyModel>.Self.Vo.before_result_view.Count > 0)
                {
                    // pushItem stacks every column from the bottom, so each column takes rows 2, 1, 0.
                    int viewIndex = (2 - rowIndex) * 5 + colIndex;
                    // Example: colIndex 3 takes before_result_view indexes 13, 8 and 3 for
                    // rowIndex 0, 1 and 2, matching the order rewardViewToCardList uses, so idle
                    // reels show the previous result.
                    fruitItemObj = createFruitItem(Model<GoodLuckyModel>.Self.Vo.before_result_view[viewIndex]);
                }
                else
                {
                    fruitItemObj = createFruitItem(fruitId);
                }
                fruitColList[colIndex].pushItem(fruitItemObj.GetComponent<FruitItem>(), isEvenCol);
                rowIndex++;
            }
        }
    }


    //初始化视图
    private void initView()
    {
        //填充水果item
        reflushFruitItem();
        updateBtnStatus();
        // false skips the payline preview on first display.
        updateLineTextView(false);

        //获取投注信息
        Model<GoodLuckyBetReward>.Self.getFruitBetInfo(delegate
        {
            // The bet text is filled only when the bet info callback runs.
            fruitBetGoldText.Number = Model<GoodLuckyBetModel>.Self.Vo.bet_val;
            fruitBetGoldText.gameObject.SetActive(true);
        });
        updateFruitUserInfo();
    }


    //更新用户信息
    private void updateFruitUserInfo(int virsualSpendGold = 0)
    {

        UserNameText.text = Model<PlayerModel>.Self.Vo.userName;
        UserVipText.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv + string.Empty;

        // A pending stake is subtracted for display only; with Gold 1000 and a stake of 900 the
        // counter reads 100.
        if (virsualSpendGold > 0)
        {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold - virsualSpendGold;
        }
        else
        {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold;
        }
        // The counter never shows a negative balance.
        if (UserCoinValueText.Number <= 0)
        {
            UserCoinValueText.Number = 0;
        }

        Model<PlayerModel>.Self.getUserIcon(userIcon,
                                     Model<PlayerModel>.Self.Vo.avatar,
                                      Model<PlayerModel>.Self.Vo.head_url);
        Model<PlayerModel>.Self.getUserIconBorder(userIconFrame, Model<PlayerModel>.Self.Vo.avatarBorder);

    }

    //更新投注线条数
    public void updateLineTextView(bool isShowLine = true)
    {
        // Pending free spins force the gold level and line count stored for them, overriding the
        // player's selection.
        if (Model<GoodLuckyModel>.Self.Vo.free_count > 0)
        {
            goldLevel.text = GameConfigGoodluckChickfriutBetSettings.Get(
                        (int)Model<GoodLuckyModel>.Self.Vo.free_gold_level).gold_bet + string.Empty;
            lineLevel.text = Model<GoodLuckyModel>.Self.Vo.free_line_count + string.Empty;
            CurrentGoldLevel = (int)Model<GoodLuckyModel>.Self.Vo.free_gold_level;
            CurrentLineLevel = (int)Model<GoodLuckyModel>.Self.Vo.free_line_count;
        }
        else
        {
            // 0 means the levels were never loaded. Saved values are read, and if either is still
            // 0 the first bet config entry and 9 lines are used.
            if (CurrentLineLevel == 0)
            {
                CurrentLineLevel = Model<GoodLuckyModel>.Self.getCurrentLineLevel();
                CurrentGoldLevel = Model<GoodLuckyModel>.Self.getCurrentGoldLevel();
                if (CurrentLineLevel == 0 || CurrentGoldLevel == 0)
                {
                    //转换成数据库
                    foreach (GameConfigGoodluckChickfriutBetSetting value in GameConfigGoodluckChickfriutBetSettings.GetAll())
                    {
                        goldLevel.text = value.gold_bet + string.Empty;
                        lineLevel.text = 9.ToString();
                        CurrentGoldLevel = value.ID;
                        CurrentLineLevel = 9;
                        break;
                    }
                }
            }

            goldLevel.text = GameConfigGoodluckChickfriutBetSettings.Get(CurrentGoldLevel).gold_bet + string.Empty;
            lineLevel.text = CurrentLineLevel + string.Empty;
        }

        // Both levels are saved on every call, so getCurrentGoldLevel and getCurrentLineLevel can
        // return them when CurrentLineLevel is 0 again.
        Model<GoodLuckyModel>.Self.saveCurrentGoldLevel((int)CurrentGoldLevel);
        Model<GoodLuckyModel>.Self.saveCurrentLineLevel((int)CurrentLineLevel);

        if (isShowLine == true)
        {
            showCurrentChooseLineItems(false);
        }

    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    public void updateBtnStatus()
    {
        // Four button states, from auto on or off combined with free spins pending or not.
        if (isAuto == true)
        {
            if (Model<GoodLuckyModel>.Self.Vo.free_count > 0)
            {
                showAutoFreeBtn();
            }
            else
            {
                showAutoBtn();
            }
        }
        else
        {
            if (Model<GoodLuckyModel>.Self.Vo.free_count > 0)
            {
                showFreeBtn();
            }
            else
            {
                showNormalBtn();
            }
        }
    }

    //自动更新免费体次数
    private void autoSubFreeViewCount()
    {
        // An empty free-count text is left unchanged.
        if (freeBtnFreeCountText.text == string.Empty)
        {
            return;
        }
        if (Model<GoodLuckyModel>.Self.Vo.free_count > 0)
        {
            long curFreeCount = Model<GoodLuckyModel>.Self.Vo.free_count - 1;
            freeBtnFreeCountText.text = curFreeCount + string.Empty;
        }
    }

    //显示自动免费按钮
    private void showAutoFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(true);
        autoBtnFreeCountText.text = Model<GoodLuckyModel>.Self.Vo.free_count + string.Empty;
    }
    //显示免费按钮
    private void showFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(true);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
        freeBtnFreeCountText.text = Model<GoodLuckyModel>.Self.Vo.free_count + string.Empty;
    }

    //显示自动按钮
    private void showAutoBtn()
    {
        autoBtn.SetActive(true);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
    }

    //显示普通的屏幕
    private void showNormalBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
        normalBtn.SetActive(true);
    }


    //当前卡牌转动完成
    private void trunCardFinish()
    {

        // Runs after the winning lines have been held, or straight away on a loss. It resets the
        // reels, buttons and texts, then decides what permits the next spin. Outside auto play,
        // only a loss or a free-spin-only result re-enables starting here, while a coin win waits
        // for setFinish.
        if (!Model<GoodLuckyRewardModel>.Self.isExistsReward())
        {
            udpateUserRewardGoldNumText(0);
        }

        //显示线条奖励的文本
        showLineRewardViewText();
        //清零，恢复到起始状态
        resetToStart();

        //判断是否是自动
        updateBtnStatus();
        fruitBetGoldText.Number = Model<GoodLuckyBetModel>.Self.Vo.bet_val;

        //存储之前一局的中奖金币需求
        beforeRewardGoldNum = Model<GoodLuckyRewardModel>.Self.Vo.all_view_reward_gold;
        udpateUserRewardGoldNumText(beforeRewardGoldNum);

        // Auto play chains the next spin through delayAutoStart: after 1 second for a
        // free-spin-only result, at once for a loss, and after the fly time or 1.5 seconds for a
        // coin win.
        if (isAuto == true)
        {
            //是否免费
            if (Model<GoodLuckyRewardModel>.Self.Vo.isRewardFree() == true && !Model<GoodLuckyRewardModel>.Self.isExistsReward())
            {
                //设置自动投注的结果是免费
                showFreeRewardView();

                StartCoroutine(delayAutoStart(1));


            }
            else if (!Model<GoodLuckyRewardModel>.Self.isExistsReward())
            {
                StartCoroutine(delayAutoStart(0));
            }
            else
            {
                GameSysConfigVo sysConfigVo = Model<GameSysConfigModel>.Self.CtrlEffect;
                // The effect's own flyGoldTime is used only when CtrlEffect exists with NumVal
                // below 1 and currentRewardView is set; otherwise the wait is 1.5 seconds.
                if (sysConfigVo != null && sysConfigVo.NumVal < 1 && currentRewardView != null)
                {
                    //启用底层的特效,并获取金币飞入的时间

                    GameEffectComponent effectScript = currentRewardView.Get<GameEffectComponent>();
                    float flyGoldTime = effectScript.flyGoldTime;
                    StartCoroutine(delayAutoStart(flyGoldTime));

                }
                else
                {
                    StartCoroutine(delayAutoStart(1.5f));
                }

            }
        }
        else
        {
            //非自动状态下，有免费局数时显示免费视图
            if (Model<GoodLuckyRewardModel>.Self.Vo.isRewardFree() == true && !Model<GoodLuckyRewardModel>.Self.isExistsReward())
            {
                //显示免费的局数
                showFreeRewardView();
                //允许下次开奖
                isAllowStart = true;
            }
            else if (!Model<GoodLuckyRewardModel>.Self.isExistsReward())
            {
                isAllowStart = true;
            }
        }




    }

    //延利时间，并解除冻结状态
    private IEnumerator delayAutoStart(float delayTime = 1f)
    {
        // With a delay of 0 nothing is yielded before doStart, so StartCoroutine runs the next
        // spin immediately inside trunCardFinish.
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }

        // isAllowStart is restored even if auto play was cancelled during the wait, so a manual
        // start is still possible.
        isAllowStart = true;
        if (isAuto == false)
        {
            yield break;
        }
        doStart();


    }

    private void showLineRewardViewText()
    {
    }

    //当前能是自动免费
    private bool showFreeRewardView()
    {
        // Only reports whether the result awarded free spins; it shows nothing itself.
        if (Model<GoodLuckyRewardModel>.Self.Vo.free_count > 0)
        {
            return true;
        }
        return false;

    }



    #region 中奖特效
    /// <summary>
    /// Draws every winning payline at once; foreachShowLightItem later cycles through them one at a
    /// time.
    /// </summary>
    private void showRewardResultLine()
    {
        foreach (UserFruitRewardDataVo userFruitRewardDataVo in Model<GoodLuckyRewardModel>.Self.Vo.rewardList)
        {
            showOnlyFruitProptLine(userFruitRewardDataVo.line_rule_id);
        }

    }
    #endregion


    #region 显示隐藏

    private void showOnlyFruitProptLine(int line_rule_id, bool isShowFruitLineEffect = true)
    {
        GameConfigGoodluckChickfriutLineSetting goodLuckyChickfriutLineSetting = GameConfigGoodluckChickfriutLineSettings.Get(line_rule_id);
        // Shows the child Line<id> of LinePrefab and, unless told otherwise, plays its effect as
        // well.
        LinePrefab.transform.Find("Line" + line_rule_id).gameObject.SetActive(true);
        if (isShowFruitLineEffect == true)
        {
            LinePrefab.transform.Find("Line" + line_rule_id).GetComponent<FruitLine>().showLineEffect(line_rule_id);
        }
    }

    private void hideAllFruitProptLine()
    {
        // Walks every line config entry, so each entry needs a matching Line<ID> child under
        // LinePrefab.
        foreach (GameConfigGoodluckChickfriutLineSetting goodLuckyChickfriutLineSetting in GameConfigGoodluckChickfriutLineSettings.GetAll())
        {
            LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).gameObject.SetActive(false);
            LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).GetComponent<FruitLine>().hideLineEffect();
        }
    }
    //根据线条显示
    private void showFruitProptLine(int line_level, bool isDostart)
    {
        foreach (GameConfigGoodluckChickfriutLineSetting goodLuckyChickfriutLineSetting in GameConfigGoodluckChickfriutLineSettings.GetAll())
        {

            LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).GetComponent<FruitLine>().hideLineEffect();

            // Lines whose ID is at most line_level are shown and the rest hidden; with IDs
            // starting at 1, level 3 shows Line1 to Line3. With isDostart, the shown lines also go
            // into lineBody so clearRewardView can hide them.
            if (goodLuckyChickfriutLineSetting.ID <= line_level)
            {

                LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).gameObject.SetActive(true);
                if (isDostart == true)
                {
                    lineBody.Add(LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).gameObject);
                }

            }
            else
            {

                LinePrefab.transform.Find("Line" + goodLuckyChickfriutLineSetting.ID).gameObject.SetActive(false);

            }
        }
    }

    #endregion



    private bool checkStop()
    {
        // Once runSecond reaches 0, stopSetpIndex is counted each tick and column i gets
        // update(true) when stopSetpIndex / 25 >= i. Column 0 qualifies from the first tick,
        // column 1 from the 25th and column 4 from the 100th; at 30, columns 0 and 1 get true and
        // columns 2 to 4 get false.
        runSecond -= Time.deltaTime;
        if (runSecond <= 0)
        {
            stopSetpIndex++;

            for (int i = 0; i < fruitColList.Count; i++)
            {

                if (stopSetpIndex / 25f >= i)
                {
                    fruitColList[i].update(true);
                }
                else
                {
                    fruitColList[i].update(false);
                }
            }
            // From this point on, returning true makes FixedUpdate skip the free-spinning update.
            return true;
        }
        return false;

    }

    void FixedUpdate()
    {

        // Holds the drawn result lines after all five columns finish, then hands over to
        // trunCardFinish.
        if (lineShowEffectTime > 0 && isSHowLineEffectOnce == true)
        {

            // With no reward the hold is skipped and trunCardFinish runs on the same tick.
            if (Model<GoodLuckyRewardModel>.Self.isExistsReward() == false)
            {
                //允许下次开奖
                isSHowLineEffectOnce = false;
                trunCardFinish();
            }
            else
            {
                lineShowEffectTime -= Time.deltaTime;
                if (lineShowEffectTime <= 0)
                {
                    //允许下次开奖
                    isSHowLineEffectOnce = false;
                    trunCardFinish();
                }
            }



        }


        if (isStartRun == false)
        {
            // The win-line cycle only runs while the reels are idle.
            if (isForeachShowLightItem == true)
            {
                foreachShowLightItem();
            }
        }

        if (isStartRun == false)
        {
            return;
        }


        if (showLineProptTime > 0)
        {
            showLineProptTime -= Time.deltaTime;
            if (showLineProptTime <= 0)
            {
                clearRewardView();
                showLineProptTime = 0;
            }
        }

        if (checkStop())
        {
            return;
        }


        // setpIndex is counted only up to 10001, so it cannot grow without bound.
        if (setpIndex <= 10000)
        {
            setpIndex++;
        }

        for (int i = 0; i < fruitColList.Count; i++)
        {
            fruitColList[i].update(false);
        }
    }



}
