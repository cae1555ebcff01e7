/*
 * Runs the screen of a five-column fruit slot machine: player info, bet and win text, the mode
 * buttons, the reel scroll lists and the display of winning lines. Control moves through event
 * handlers registered in Awake. A long-press start event goes through startGame to doStart, each
 * column's turn-finish event is counted, and after five of them FixedUpdate waits on a timer and
 * calls trunCardFinish, which shows the result, resets the columns and either schedules the next
 * automatic spin or allows a new start. Reward-effect finish events lead to the free-reward view
 * or to cycling the winning lines, and both paths end in setFinish. The flags isAllowStart,
 * isRuning and isAuto, and the timers counted down in FixedUpdate, are the state these paths
 * share.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Vectrosity;

using UnityEngine;
using UnityEngine.UI;

using FrameWork;
using FrameWork.Core;
using Monster;
using AppSettings;
using Spine.Unity;
using Zero;
using System.Linq;
using DG.Tweening;
using UnityEngine.Events;

public class FruitViewRewrite : View
{
    /// <summary>
    /// Start requests arrive as long-press events, and startGame passes on only those whose second
    /// argument is E_Cmd.FRUIT_START_RUN.
    /// </summary>
    private const int START_GAME_EVENT = GameEvent.TOUCH_LONG_PRESS;

    public Text UserVipText;                                    //vip
    public Text UserNameText;                                   //用户数据
    public NumberChangeer UserCoinValueText;                    //金币

    public Text userRewardGoldNum;          //奖励金币数


    public Image userIcon;                  //头像图标
    public Image userIconFrame;             //头像图标边框

    public Text autoBtnFreeCountText;
    public Text freeBtnFreeCountText;


    public Text goldLevel;              //金币档次
    public Text lineLevel;              //线数档次
    public Text winNum;

    /// <summary>
    /// Start gate: doStart clears it, and setFinish, delayAutoStart or trunCardFinish (when there
    /// is no line reward) set it again.
    /// </summary>
    private bool isAllowStart = true;

    private bool isAuto;                //是否自动

    public GameObject freeBtn;          //免费按钮
    public GameObject autoBtn;          //自动按钮
    public GameObject normalBtn;        //普通按钮
    public GameObject autoFreeBtn;      //autoFree按钮

    /// <summary>
    /// Set true in Awake so the first doStart is not blocked; doStart clears it and the
    /// reward-effect finish handler sets it again.
    /// </summary>
    protected bool isFinishEFFECT_ANI_VIEW = false;

    public NumberChangeer fruitBetGoldText;//线数总赌注金额

    private GameObject FruitItems;      //水果item管理


    private bool isStartRun = false;               //当前状态下是否已启动
    private bool isRuning = false;
    private bool isFInish = false;                 //活动是否已结束
    /// <summary>
    /// Counts FRUIT_CARD_TURN_FINISH events for the current spin; resetToStart sets it back to 0.
    /// </summary>
    private int finishRowCount = 0;                //完成行数

    public GameObject LinePrefab;               //线条预设物
    public GameObject maskPrefab;               //mask

    public Canvas LineCanvas;
    /// <summary>
    /// Sorting order given by UIManager in Awake; the line canvas draws at this value plus 2, and
    /// result items take this value through setLayer.
    /// </summary>
    private int canvasLayer;

    public List<GameObject> scrollList;                //水果滚动对象

    private List<FruitListCol> fruitColList = new List<FruitListCol>();         //水果列表

    /// <summary>
    /// Countdown set to 1.5 when all five columns stop; FixedUpdate calls trunCardFinish when it
    /// reaches zero, or at once when there is no reward.
    /// </summary>
    private float lineShowEffectTime = 0.0f;
    private bool isSHowLineEffectOnce = false;   //是否显示线条动效一次

    /// <summary>
    /// Line objects that showFruitProptLine activated during a start; clearRewardView deactivates
    /// and empties them.
    /// </summary>
    private List<GameObject> lineBody = new List<GameObject>();        //线色块

    private Vector3 orgFlyGoldPos;

    private long beforeRewardGoldNum = 0;     //保存之前的gold数据

    private bool isForeachShowLightItem = false;
    /// <summary>
    /// Time left before foreachShowLightItem moves to the next winning line; it starts at 0, so the
    /// first line appears on the first call.
    /// </summary>
    private float onceLightLastEffectTime = 0f;       //持续时间
    private int lightIndex = 0;                     //当前高亮index

    /// <summary>
    /// Countdown of 0.5 set in doStart; when it runs out while a spin runs, FixedUpdate clears the
    /// shown lines.
    /// </summary>
    private float showLineProptTime = 0f;


    protected override void Awake()
    {
        // Lines draw above the view because the line canvas sorts 2 above this view's order, and
        // higher sorting orders draw on top.
        canvasLayer = UIManager.Self.increaseOrder(false);
        LineCanvas.sortingOrder = canvasLayer + 2;


        showLineProptTime = 0f;

        lineShowEffectTime = 0f;
        isSHowLineEffectOnce = false;
        isForeachShowLightItem = false;
        onceLightLastEffectTime = 0f;
        lightIndex = 0;
        beforeRewardGoldNum = 0;

        // Starts true so the first gate check in doStart passes before any reward effect has
        // played.
        isFinishEFFECT_ANI_VIEW = true;

        maskPrefab.SetActive(false);

        
        // base.Awake runs before the view registers with the controller and subscribes to events.
        base.Awake();

        Controller<NewFruitCtrl>.Self.addView(this);

        initData();
        
        initEvent();

        initView();
    }

    /// <summary>
    /// Runs after Awake, so the scroll lists are built and filled after events, buttons and user
    /// info are set up.
    /// </summary>
    void Start()
    {
        initScrollListView();

        initViewData();
    }

    //滚动条
    private void initScrollListView()
    {
        // Each entry in scrollList is one reel column and must have a "Viewport/Content" child, or
        // Find returns null and the loop throws.
        for(int i = 0; i < scrollList.Count; i++)
        {
            GameObject content = scrollList[i].transform.Find("Viewport/Content").gameObject;

            content.AddComponent<FruitScrollList>();
            FruitScrollList fruitScrollList = content.GetComponent<FruitScrollList>();
            // Only the last argument changes per column: 0.9 plus 0.5 per index, so column 0 gets
            // 0.9 and column 4 gets 2.9.
            fruitScrollList.initScrollList(content, -70, -350, 140, 3, 11, (0.9f + 0.5f * i));
        }
    }


    private void initViewData()
    {
        for (int i = 0; i < scrollList.Count; i++)
        {
            GameObject content = scrollList[i].transform.Find("Viewport/Content").gameObject;

            // GetComponent finds the FruitScrollList that initScrollListView added in Start just
            // before this call.
            FruitScrollList fruitScrollList = content.GetComponent<FruitScrollList>();

            List<int> resultView = new List<int>();
            for (int k = 0; k < 3; k++)
            {
                // before_result_view is read as three rows of five ids: column i takes indices i,
                // i+5 and i+10, so column 2 reads 2, 7 and 12.
                int offset = 5 * k + i;
                int id = Model<UserFruitModel>.Self.Vo.before_result_view[offset];
                Debug.LogError(id);
                resultView.Add(id);
            }

            fruitScrollList.initViewData(resultView);
        }   
    }


    //初始化游戏数据
    private void initData()
    {
        // Restores the previous spin's win amount and today's total win when the view opens.
        udpateUserRewardGoldNumText(Model<UserFruitModel>.Self.Vo.before_win_gold);

        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
    }

    private void udpateUserRewardGoldNumText(long rewardGold)
    {
        userRewardGoldNum.gameObject.SetActive(true);
        // Also makes the text visible, since the object may be hidden.
        userRewardGoldNum.text = (rewardGold)+string.Empty;
    }

    private void startToAuto()
    {
        isAuto = true;
        updateBtnStatus();

        // Auto mode starts the first spin at once; later spins come from delayAutoStart.
        doStart();
    }

    private void cancleAuto()
    {
        isAuto = false;
        updateBtnStatus();
    }

    private void rewardViewToCardList(List<int> resultView)
    {
        // Marks all five existing columns for deletion, so fruitColList must hold at least five
        // entries, then clones one result item per id with a 1-based view order: list index 0 gets
        // ViewOrderId 1.
        List<int> rewardCardList = resultView;
        
        fruitColList[0].setDeleteFlag();
        fruitColList[1].setDeleteFlag();
        fruitColList[2].setDeleteFlag();
        fruitColList[3].setDeleteFlag();
        fruitColList[4].setDeleteFlag();

        for (int i = 0; i <= rewardCardList.Count - 1; i++)
        {
            GameObject fruitItem = createFruitItem(rewardCardList[i]);
            FruitItem fruitItemScript = fruitItem.GetComponent<FruitItem>();
            fruitItemScript.IsResultItem = true;
            fruitItemScript.ViewOrderId = i + 1;
            fruitItemScript.setLayer(canvasLayer);
        }
    }

    /**
     * 显示线显示效果
     * card的显示顺序（从底部开始先判断）
     */
    private void showRuleItemLight()
    {
        foreach(UserFruitRewardDataVo rewardData in Model<UserFruitRewardModel>.Self.Vo.rewardList)
        {
            int line_count = rewardData.line_count;
            GameConfigFriutLineSetting setting = GameConfigFriutLineSettings.Get(rewardData.line_rule_id);
            string[] line_ruleArr = (setting.line_rule).Split(',');
            for (int i = 0; i < line_ruleArr.Length;i++)
            {
                if (line_count-- > 0)
                {
                    continue;
                }
                break;
            }
        }
    }

    /**
     * 还原开始状态
     */
    private void resetToStart()
    {
        isSHowLineEffectOnce = false;
        isRuning = false;
        isStartRun = false;
        // In auto mode the mask is left as it is between spins; it is hidden only after a single
        // spin.
        if (!isAuto)
        {
            maskPrefab.SetActive(false);
        }


        isFInish = false;

        finishRowCount = 0;

        // Old cards are recycled before each column's data is reset, so the columns start the next
        // spin empty.
        flushFruitColList();

        reflushFruitItem();



        //还原数据
        foreach (FruitListCol fruitCol in fruitColList)
        {
            fruitCol.resetData();
        }
    }


    //回收当前所有卡牌
    private void flushFruitColList()
    {
        foreach (FruitListCol fruitCol in fruitColList)
        {
            fruitCol.deleteOldCard();
        }
    }


    private void USER_COIN_C2S_AskSave()             //用户数据同步事件
    {
        updateFruitUserInfo(0);
    }

    private void FRUIT_CARD_TURN_FINISH(object obj)             //卡牌滚动到达指定位置
    {
        finishRowCount++;


        // One event arrives per column, so the fifth stops the spin: every winning line is shown
        // and a 1.5 second wait is armed for FixedUpdate.
        if (finishRowCount >= 5)
        {
            showRewardResultLine();
            isSHowLineEffectOnce = true;
            lineShowEffectTime = 1.5f;
        }

    }


    private void FRUIT_CANCLE_AUTO(object obj)
    {
        cancleAuto();
    }

    private bool checkRuning()
    {
        return isStartRun;
    }

    private void FRUIT_INCRET_LINE_LEVEL(object obj)
    {       
    }

    private void FRUIT_DISCRET_LINE_LEVEL(object obj)
    {
    }

    private void FRUIT_INCRET_GOLD_LEVEL(object obj)
    {
    }

    private void FRUIT_DISCRET_GOLD_LEVEL(object obj)
    {
    }

    private void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
    {
        showFreeRewardView();
    }

    private void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
    {
    }


    private void GAME_PAYFINISH()           //荷官修改货币数量
    {
        updateFruitUserInfo(0);
    }


    protected override void OnDestroy()
    {
        // Every addAction in initEvent has a matching removeAction here; keep the two lists in
        // step so EventManager does not keep calling a destroyed view.
        base.OnDestroy();

        EventManager.removeAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);                               //将奖励视图特效隐藏
        EventManager.removeAction("GAME_PAYFINISH", GAME_PAYFINISH);                                           //用户数据同步

        EventManager.removeAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);                                   //关闭游戏
        EventManager.removeAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);                            //用户数据同步

        EventManager.removeAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);                  //水果切换完成
        EventManager.removeAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);                            //取消自动

        EventManager.removeAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);                //增加线条档位
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);              //降低线条档位
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);                //增加金币档位
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);              //降低金币档位

        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);    //停止

        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);    //停止

        EventManager.removeAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);

        EventManager.removeAction("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);                              //打开面板

        EventManager.removeAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);//结束

        EventManager.removeAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);//结束

    }


    private void initEvent()
    {
        // Long-press events go through the View's own onEvent instead of EventManager.
        onEvent(START_GAME_EVENT, startGame);

        EventManager.addAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);                                   //关闭游戏
        EventManager.addAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);                            //用户数据同步

        EventManager.addAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);                  //水果切换完成
        EventManager.addAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);                            //取消自动

        EventManager.addAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);                //增加线条档位
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);              //降低线条档位
        EventManager.addAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);                //增加金币档位
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);              //降低金币档位

        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);    //停止

        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);    //停止

        EventManager.addAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);                               //将奖励视图特效隐藏


        EventManager.addAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
        EventManager.addAction("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);                              //打开面板

        EventManager.addAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);//结束

        EventManager.addAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);//结束


        EventManager.addAction("GAME_PAYFINISH", GAME_PAYFINISH);                                           //用户数据同步
    }

    private void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh()
    {
        setFinish();
    }

    private void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
    {
        // Marks the reward effect as done so doStart's first gate lets a start through.
        isFinishEFFECT_ANI_VIEW = true;



        // A free-spin reward opens the free-reward view, and its finish event calls setFinish. A
        // line reward starts cycling the winning lines and dispatches the gold-fly event, whose
        // handler ends in setFinish. With neither, the spin finishes at once.
        if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree())
        {
            showFreeRewardView();
        }
        else
        {
            if (Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                //开始显示奖励
                isForeachShowLightItem = true;
                EventManager.dispatchEvent("FRUIT_SHOW_GOLD_FLY_ANI");
            }
            else
            {
                setFinish();
            }
        }
    }

    private void OPEN_FRUIT_BET_VIEW()
    {
        UIManager.Self.openModule("FruitRewardInfo");
    }

    private void HIDDEN_REWARD_EFFECT()
    {
    }

    private void FRUIT_SHOW_GOLD_FLY_ANI()
    {
        isForeachShowLightItem = true;
        // Clears every shown line and lineBody, then finishes the spin through goldFlyFinish,
        // which allows the next start.
        clearRewardView();

        goldFlyFinish();
    }

    //设置该次开奖已完成
    private void setFinish()
    {
        // Passing 0 shows the model's full Gold; start is allowed again only after the user info
        // is refreshed.
        updateFruitUserInfo(0);

        isAllowStart = true;
    }

 

    //轮盘动画结束
    private void goldFlyFinish()
    {
        setFinish();
    }

    //隐藏所有高亮item的特效
    private void hideAllLightItemEffect()
    {

    }

    //foreach显示高亮区域
    private void foreachShowLightItem()
    {
        // Besides skipping the work, this guard keeps the modulo below from dividing by zero.
        if (Model<UserFruitRewardModel>.Self.Vo.rewardList.Count <= 0)
        {
            return;
        }

        onceLightLastEffectTime -= Time.deltaTime;

        if (onceLightLastEffectTime <= 0.0f)
        {
            // Each winning line stays lit for 1.5 seconds before the next one replaces it.
            onceLightLastEffectTime = 1.5f;

            hideAllFruitProptLine();

            hideAllLightItemEffect();

            // lightIndex wraps with modulo, so with 3 rewards the lines shown go 0, 1, 2, 0, 1 and
            // so on until doStart resets the index.
            UserFruitRewardDataVo vo = Model<UserFruitRewardModel>.Self.Vo.rewardList[lightIndex % Model<UserFruitRewardModel>.Self.Vo.rewardList.Count];
            int line_count = vo.line_count;
            GameConfigFriutLineSetting setting = GameConfigFriutLineSettings.Get(vo.line_rule_id);
            string[] line_ruleArr = (setting.line_rule).Split(',');

            showOnlyFruitProptLine(vo.line_rule_id);


            for (int i = 0; i < line_ruleArr.Length;i++)
            { 
                if (line_count-- > 0)
                {
                    continue;
                }
                break;
            }

            lightIndex++;
        }
    }



    private void showCurrentChooseLineItems(bool isDoStart)                    //显示当前选择线路水果
    {
    }

    /*
     * 启动
     */
    private void doStart()
    {
        // Returns only when both the start gate and the effect flag are false; if the effect has
        // finished but start is not yet allowed, the shown lines are still cleared below before
        // the later isAllowStart check returns.
        if (!isAllowStart && !isFinishEFFECT_ANI_VIEW)
        {
            return;
        }

        // A spin already in progress ignores further start requests.
        if (isRuning)
        {
            return;
        }



        clearRewardView();

        clearItemSpine();

        if (!isAllowStart)
        {
            return;
        }
        isFinishEFFECT_ANI_VIEW = false;
        isRuning = true;

        lightIndex = 0;
        isForeachShowLightItem = false;

        // Lines shown at start stay for 0.5 seconds, then FixedUpdate clears them.
        showLineProptTime = 0.5f;

        if (!isAuto)
        {
            showCurrentChooseLineItems(true);
        }

        // Closed here and opened again only when the spin's result or effects finish.
        isAllowStart = false;

        autoSubFreeViewCount();
    }

    //游戏关闭
    private void FRUIT_CLOSE(object obj)
    {
        // The game cannot be closed while the reels are running.
        if (isStartRun)
        {
            return;
        }

        sendEvent(E_Cmd.closeModule, UIManager.Self.CurWin);
    }

    //自动点击
    private void startGame(object obj1, object obj2)
    {
        if (!(obj2 is E_Cmd))
        {
            return;
        }

        // The cast throws unless the first argument is a bool; true switches to auto mode, false
        // starts one spin.
        bool cur = (bool)obj1;
        E_Cmd moduleName = (E_Cmd)obj2;
        if (moduleName != E_Cmd.FRUIT_START_RUN)
        {
            return;
        }


        if (cur)                                    //启动状态
        {
            startToAuto();
        }
        else
        {
            doStart();
        }
    }

    private void clearRewardView()
    {
        hideAllFruitProptLine();

        // Each line object is deactivated before it leaves the list, so nothing stays visible once
        // the list is empty.
        while (lineBody.Count > 0)
        {
            lineBody[0].SetActive(false);
            lineBody.RemoveAt(0);
        }
        lineBody.Clear();
    }

    private void clearItemSpine()
    {
    }

    private GameObject createFruitItem(int fruitId)             //创建fruititem并返回
    {
        // Templates are children named "fruit_" plus the id, so id 7 clones "fruit_7"; a missing
        // child makes Find return null and the call throws.
        GameObject fruitPrefab = FruitItems.transform.Find("fruit_" + fruitId).gameObject;
        GameObject item = GameObject.Instantiate(fruitPrefab) as GameObject;
        return item;
    }

    private void reflushFruitItem()
    {

    }

    //界面初始化
    private void initView()
    {
        reflushFruitItem();                 //刷新fruitItem

        updateBtnStatus();                  //刷新按钮                 
        updateLineTextView(false);

        // Bet info loads through a callback, and the bet text is shown only when it arrives.
        Model<UserFruitBetModel>.Self.getFruitBetInfo (delegate() {
            fruitBetGoldText.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;
            fruitBetGoldText.gameObject.SetActive(true);
        });
        updateFruitUserInfo();
    }

    //更新用户数据
    private void updateFruitUserInfo(int virsualSpendGold = 0)
    {
        UserNameText.text = Model<PlayerModel>.Self.Vo.userName;
        UserVipText.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv + string.Empty;

        // Subtracts gold that is shown as spent but not yet taken from the model; Gold 100 with 30
        // shows 70. Callers in this view pass 0, so the full Gold is shown.
        if(virsualSpendGold > 0)
        {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold - (long)(virsualSpendGold);
        }
        else
        {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold;
        }

        // Keeps the display at zero or above: Gold 100 with 150 spent would show -50 and is set to
        // 0.
        if (UserCoinValueText.Number <= 0)
        {
            UserCoinValueText.Number = 0;
        }

        Model<PlayerModel>.Self.getUserIcon(userIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
        Model<PlayerModel>.Self.getUserIconBorder(userIconFrame, Model<PlayerModel>.Self.Vo.avatarBorder);

    }


    /**
     * 刷新线显示
     */
    public void updateLineTextView(bool isShowLine = true)
    {
    }

    //配置按钮状态
    public void updateBtnStatus()
    {
        // Exactly one of the four buttons is active: auto with free spins, auto, free, or normal,
        // chosen by isAuto and whether free_count is above zero.
        if (isAuto)
        {
            if (Model<UserFruitModel>.Self.Vo.free_count > 0)     //免费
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
            if (Model<UserFruitModel>.Self.Vo.free_count > 0)     //免费
            {
                showFreeBtn();
            }
            else
            {
                showNormalBtn();
            }
        }
    }


    private void autoSubFreeViewCount()
    {
        // Skips the update when the free button's text was never filled in.
        if(freeBtnFreeCountText.text == string.Empty)
        {
            return;
        }
        if (Model<UserFruitModel>.Self.Vo.free_count > 0)     //免费
        {
            // Shows the count after this spin without changing the model: free_count 5 shows "4".
            long freeViewCount = Model<UserFruitModel>.Self.Vo.free_count - 1;
            freeBtnFreeCountText.text = freeViewCount + string.Empty;
        }
    }



    private void showAutoFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(true);

        autoBtnFreeCountText.text = Model<UserFruitModel>.Self.Vo.free_count + string.Empty;
    }

    private void showFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(true);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);

        freeBtnFreeCountText.text = Model<UserFruitModel>.Self.Vo.free_count + string.Empty;
    }

    private void showAutoBtn()
    {
        autoBtn.SetActive(true);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
    }

    private void showNormalBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
        normalBtn.SetActive(true);
    }

    //滚动卡牌到达终点显示下一轮数据
    private void trunCardFinish()
    {
        // With no reward, the win text is set to 0 before the spin's total reward replaces it
        // below.
        if(!Model<UserFruitRewardModel>.Self.isExistsReward())
        {
            udpateUserRewardGoldNumText(0);
        }


        showLineRewardViewText();

        resetToStart();
        updateBtnStatus();

        fruitBetGoldText.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;

        beforeRewardGoldNum = Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold;
        udpateUserRewardGoldNumText(beforeRewardGoldNum);


        // Auto mode picks the restart delay: 1 second after a free-spin-only result, none without
        // a reward, and 1.5 seconds with a line reward unless the CtrlEffect config exists with
        // NumVal below 1, in which case no restart is scheduled here.
        if (isAuto)
        {
            if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree() && !Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                showFreeRewardView();
                StartCoroutine(delayAutoStart(1.0f));       //省略获奖线特效等待时间
            }
            else
            {
                if (!Model<UserFruitRewardModel>.Self.isExistsReward())
                {
                    StartCoroutine(delayAutoStart(0));
                }
                else
                {
                    GameSysConfigVo controlMusic = Model<GameSysConfigModel>.Self.CtrlEffect;
                    if (controlMusic != null && controlMusic.NumVal < 1)
                    {
                        return;
                    }
                    StartCoroutine(delayAutoStart(1.5f));
                }
            }
        }
        else
        {
            // Outside auto mode, start is allowed again here only when there is no line reward;
            // otherwise it waits for the reward-effect events.
            if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree() && !Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                showFreeRewardView();
                isAllowStart = true;
            }
            else if(!Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                isAllowStart = true;
            }

        }
    }

    private IEnumerator delayAutoStart(float delayTime = 1.0f)
    {
        if (delayTime > 0)
        {
            // With a delay of 0 nothing is yielded, so doStart runs inside the StartCoroutine call
            // itself.
            yield return new WaitForSeconds(delayTime);
        }

        // Start is allowed again even if auto was cancelled during the wait, but only auto mode
        // starts the next spin.
        isAllowStart = true;
        if (!isAuto)
        {
            yield break;
        }

        doStart();
    }

    private void showLineRewardViewText()
    {
        if (Model<UserFruitRewardModel>.Self.Vo.rewardList.Count <= 0)
        {
            return;
        }

        double winFlag = 0.0f;

        // winFlag stays 0 when nothing was spent, which leads to the lowest effect tier.
        if (Model<UserFruitRewardModel>.Self.Vo.all_spend_gold > 0)
        {
            winFlag = Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold / Model<UserFruitRewardModel>.Self.Vo.all_spend_gold;
        }

        E_RewardEffectType rechargeEffect = E_RewardEffectType.zhongjiangle;

        // A positive bet_rate picks the top effect whatever the ratio; otherwise the ratio of
        // reward to spend decides: 50/100 is below 1, 300/100 falls in 1 to 6, and 600/100 reaches
        // 6 and picks the top tier.
        if (Model<UserFruitRewardModel>.Self.Vo.bet_rate > 0)
        {
            rechargeEffect = E_RewardEffectType.dazhuantezhuan;
            AudioManager.Self.playSound(E_SoundId.dazhuantezhuan);
        }
        else
        {
            if (winFlag < 1)
            {
                rechargeEffect = E_RewardEffectType.zhongjiangle;
                AudioManager.Self.playSound(E_SoundId.zhongjiangle);
            }
            else if (winFlag >= 1 && winFlag < 6)
            {
                rechargeEffect = E_RewardEffectType.zhuanfanle;
                AudioManager.Self.playSound(E_SoundId.zuanfanle);
            }
            else if (winFlag >= 6)
            {
                rechargeEffect = E_RewardEffectType.dazhuantezhuan;
                AudioManager.Self.playSound(E_SoundId.dazhuantezhuan);
            }
        }


        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
    }


    //加载rewardView视图
    private bool showFreeRewardView()                       //免费次数查看
    {
        if (Model<UserFruitRewardModel>.Self.Vo.free_count > 0)
        {
            string key = "l";
            // The key follows free_count: 10 gives "m", 15 gives "h", and 5 or any other value
            // keeps "l".
            switch ((int)Model<UserFruitRewardModel>.Self.Vo.free_count)
            {
                case 5: key = "l"; break;
                case 10: key = "m"; break;
                case 15: key = "h"; break;
            }

            return true;
        }
        return false;
    }

    private void showRewardResultLine()
    {
        foreach (UserFruitRewardDataVo rewardData in Model<UserFruitRewardModel>.Self.Vo.rewardList)
        {
            showOnlyFruitProptLine(rewardData.line_rule_id);
        }
    }

    private void showOnlyFruitProptLine(int line_rule_id, bool isShowFruitLineEffect = true)
    {
        GameConfigFriutLineSetting setting = GameConfigFriutLineSettings.Get(line_rule_id);
        // Each line id needs a child named "Line" plus the id under LinePrefab, or Find returns
        // null and the call throws.
        LinePrefab.transform.Find("Line" + line_rule_id).gameObject.SetActive(true);


        if (isShowFruitLineEffect)
        {
            (LinePrefab.transform.Find("Line" + line_rule_id).GetComponent<FruitLine>()).showLineEffect(line_rule_id);
        }
    }



    private void hideAllFruitProptLine()
    {
        // Hides every line named in the config together with its effect; the same "Line" plus ID
        // child rule applies.
        foreach (GameConfigFriutLineSetting setting in GameConfigFriutLineSettings.GetAll())
        {
            LinePrefab.transform.Find("Line" + setting.ID).gameObject.SetActive(false);
            (LinePrefab.transform.Find("Line" + setting.ID).GetComponent<FruitLine>()).hideLineEffect();
        }
    }

    private void showFruitProptLine(int line_level, bool isDostart)
    {
        foreach (GameConfigFriutLineSetting setting in GameConfigFriutLineSettings.GetAll())
        {
            LinePrefab.transform.Find("Line" + setting.ID).GetComponent<FruitLine>().hideLineEffect();

            // Lines whose ID is at most line_level are shown and the rest hidden, so level 3 shows
            // the lines with IDs up to 3; lines shown during a start are also kept in lineBody.
            if (setting.ID <= line_level)
            {
                LinePrefab.transform.Find("Line" + setting.ID).gameObject.SetActive(true);
                if (isDostart)
                {
                    lineBody.Add(LinePrefab.transform.Find("Line" + setting.ID).gameObject);
                }
            }
            else
            {
                LinePrefab.transform.Find("Line" + setting.ID).gameObject.SetActive(false);
            }
        }
    }

    private bool checkStop()                          //检查停止状态
    {
        return false;
    }


    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so these timers count down in
        // fixed steps. The flag is cleared before trunCardFinish so the result is handled once.
        if(lineShowEffectTime > 0.0f && isSHowLineEffectOnce)
        {
            if(!Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                isSHowLineEffectOnce = false;
                trunCardFinish();
            }
            else
            {
                lineShowEffectTime -= Time.deltaTime;
                if (lineShowEffectTime <= 0.0f)
                {
                    isSHowLineEffectOnce = false;
                    trunCardFinish();
                }
            }
        }

        // Winning lines cycle only while the reels are not running.
        if (!isStartRun && isForeachShowLightItem)
        {
            foreachShowLightItem();
        }

        if (!isStartRun)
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

        // Steps all five columns once per fixed step while the spin runs.
        for (int i = 0; i < 5; i++)
        {
            fruitColList[i].update(false);
        }
    }


}
