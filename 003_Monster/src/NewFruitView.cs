/*
 * Drives a five-column fruit slot machine screen: it reads the bet and line levels, starts spins,
 * moves the reels and plays the win sequence afterwards. A long-press event reaches doStart, which
 * checks coins or free spins and sends the start request. Its callback builds the result symbols
 * and sets isStartRun, so FixedUpdate begins moving the columns. checkStop then switches columns 0
 * to 4 one by one to update(true). After five FRUIT_CARD_TURN_FINISH events the winning lines show
 * for 1.5 seconds, and then trunCardFinish resets the reels, shows the reward effect and, in auto
 * mode, schedules the next spin. The flags isAllowStart, isRuning, isStartRun and
 * isFinishEFFECT_ANI_VIEW are shared by these handlers and decide when a new spin may begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Monster;
using FrameWork;
using FrameWork.Core;
using AppSettings;
using System;

public class NewFruitView : View
{
    public int a = 123;
    public Text UserVipText;
    public Text UserNameText;
    public NumberChangeer UserCoinValueText;
    public Text userRewardGoldNum;
    public Image userIcon;
    public Image userIconFrame;
    public Text autoBtnFreeCountText;
    public Text freeBtnFreeCountText;
    public Text goldLevel;
    public Text lineLevel;
    public Text winNum;


    /// <summary>
    /// Gold level is the ID of a GameConfigFriutBetSettings entry, and line level is the number of
    /// active paylines, from 1 to 9. Both start at 0, which updateLineTextView treats as not yet
    /// loaded and replaces with saved or default values.
    /// </summary>
    int currentGoldLevel = 0;
    int currentLineLevel = 0;
    /// <summary>
    /// 是否处于自动开始
    /// </summary>
    private bool isAuto = false;
    /// <summary>
    /// 免费
    /// </summary>
    public GameObject freeBtn;
    /// <summary>
    /// 自动开始
    /// </summary>
    public GameObject autoBtn;
    public GameObject normalBtn;
    public GameObject autoFreeBtn;


    /// <summary>
    /// 水果列集合
    /// </summary>
    private List<FruitListCol> fruitColList = new List<FruitListCol>();
    /// <summary>
    /// initComponent puts the five columns into fruitColList in this order and gives them indexCol
    /// 0 to 4. All reel code indexes that list by column number.
    /// </summary>
    public FruitListCol FruitCol1;
    public FruitListCol FruitCol2;
    public FruitListCol FruitCol3;
    public FruitListCol FruitCol4;
    public FruitListCol FruitCol5;

    public GameObject flyGoldGob;
    protected bool isFinishEFFECT_ANI_VIEW;
    public GameObject ResultItemEffect;
    public GameEffectComponent rv1;
    public GameEffectComponent rv2;
    public GameEffectComponent rv3;
    public GameEffectComponent rv4;
    public GameEffectComponent rv5;
    /// <summary>
    /// Set by showLineRewardViewText or showFreeRewardView to one of rv1 to rv5. trunCardFinish
    /// reads it in auto mode to work out the gold-fly delay.
    /// </summary>
    GameEffectComponent currentRewardView;
    public NumberChangeer fruitBetGoldText;
    /// <summary>
    /// Template container looked up in initComponent. createFruitItem clones its child named
    /// "fruit_&lt;id&gt;", so every symbol id from config or from the result view needs such a
    /// child.
    /// </summary>
    GameObject FruitItems = null;
    /// <summary>
    /// Seconds the reels move before checkStop begins stopping columns. FixedUpdate counts it down
    /// and resetToStart sets it back to 0.8.
    /// </summary>
    float runSecond = 0.8f;
    /// <summary>
    /// True from the start callback until resetToStart. While it is true, FixedUpdate moves the
    /// columns, and level changes and closing are refused.
    /// </summary>
    bool isStartRun = false;

    /// <summary>
    /// Set in doStart before the request goes out, so a second start while waiting returns early.
    /// Cleared in resetToStart.
    /// </summary>
    bool isRuning = false;
    /// <summary>
    /// Cleared when a spin begins. Set again by setFinish, by delayAutoStart, or by trunCardFinish
    /// when no line reward has an effect to play.
    /// </summary>
    bool isAllowStart = true;
    /// <summary>
    /// 是否完成，决定是否显示赢得的线的标记
    /// </summary>
    bool isFInish = false;
    /// <summary>
    /// Counts FRUIT_CARD_TURN_FINISH events for the current spin. The fifth one starts the win-line
    /// display.
    /// </summary>
    int finishRowCount = 0;


    public GameObject LinePrefab;

    public GameObject maskPrefab;

    public Canvas LineCanvas;

    /// <summary>
    /// Sorting order obtained from UIManager in Awake. Each result symbol gets it through setLayer,
    /// and LineCanvas sits two above it.
    /// </summary>
    int canvasLayer;

    /// <summary>
    /// Null until the first result arrives. rewardViewToCardList replaces it with a new list each
    /// spin, and getFruit searches it by ViewOrderId.
    /// </summary>
    List<GameObject> rewardResultCardList;

    /// <summary>
    /// Lines shown at spin start by showFruitProptLine with isDostart true. clearRewardView
    /// deactivates the lines and empties the list.
    /// </summary>
    List<GameObject> lineBody = new List<GameObject>();


    /// <summary>
    /// Counts ticks while the reels move, capped just above 10000, and is zeroed in resetToStart.
    /// </summary>
    long setpIndex = 0;
    /// <summary>
    /// 扣分的的位置
    /// </summary>
    long stopSetpIndex = 0;

    /// <summary>
    /// Turns auto mode on, switches to an auto button and tries a spin at once. Later spins come
    /// from delayAutoStart.
    /// </summary>
    void startToAuto()
    {
        isAuto = true;
        updateBtnStatus();
        doStart();
    }

    /// <summary>
    /// Only clears the flag and redraws the buttons. A spin already under way still finishes, and
    /// delayAutoStart then sees isAuto false and starts nothing more.
    /// </summary>
    void cancleAuto()
    {
        this.isAuto = false;
        updateBtnStatus();
    }
    /// <summary>
    /// Order here: canvas order, field resets, base.Awake, controller registration, then initData,
    /// initComponent, initEvent and initView. initComponent must come before initView because
    /// reflushFruitItem indexes fruitColList and clones symbols from FruitItems.
    /// </summary>
    protected override void Awake()
    {
        canvasLayer = Singleton<UIManager>.Self.increaseOrder(false);
        LineCanvas.sortingOrder = canvasLayer + 2;
        itemIdList = new List<int>();
        showLineProptTime = 0;
        lineShowEffectTime = 0;
        isSHowLineEffectOnce = false;
        isForeachShowLightItem = false;
        onceLightLastEffectTime = 0;
        lightIndex = 0;
        beforeRewardGoldNum = 0;
        isFinishEFFECT_ANI_VIEW = true;
        // Kept hidden until a spin starts. The start callback in doStart shows it.
        maskPrefab.SetActive(false);

        base.Awake();

        Controller<NewFruitCtrl>.Self.addView(this);

        initData();
        initComponent();
        initEvent();
        initView();
    }

    void initData()
    {
        // Shows the previous spin's win and today's total win from the user models when the screen
        // opens.
        udpateUserRewardGoldNumText(Model<UserFruitModel>.Self.Vo.before_win_gold);
        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
    }

    void udpateUserRewardGoldNumText(long rewardGold)
    {
        userRewardGoldNum.gameObject.SetActive(true);
        userRewardGoldNum.text = rewardGold + "";
    }
    void initComponent()
    {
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
    /// 预先移除渲染结果数据集,隐藏
    /// </summary>
    void preRemoveRewardViewToCardList()
    {
        // rewardResultCardList is assigned only in rewardViewToCardList, so a spin result must
        // exist before this is called.
        foreach (GameObject item in rewardResultCardList)
        {
            item.GetComponent<FruitItem>().HideDelete = true;
        }
    }

    /// <summary>
    /// 渲染结果数据集
    /// </summary>
    /// <param name="resultView"></param>
    void rewardViewToCardList(List<int> resultView)
    {
        List<int> dataList = resultView;
        // Marks the cards currently in every column for deletion before the new result cards are
        // pushed on top.
        fruitColList[0].setDeleteFlag();
        fruitColList[1].setDeleteFlag();
        fruitColList[2].setDeleteFlag();
        fruitColList[3].setDeleteFlag();
        fruitColList[4].setDeleteFlag();

        rewardResultCardList = new List<GameObject>();
        // Creates one card per result entry. ViewOrderId is the 1-based position in the view list,
        // which is the number that line_rule strings name in getFruit. The pushes below read
        // indices 0 to 14, so the view needs at least 15 entries.
        for (int i = 0; i <= dataList.Count - 1; i++)
        {
            GameObject go = createFruitItem(dataList[i]);
            FruitItem item = go.GetComponent<FruitItem>();
            item.IsResultItem = true;
            item.ViewOrderId = i + 1;
            item.setLayer(canvasLayer);
            rewardResultCardList.Add(go);
        }

        // The 15 result symbols arrive row by row, five per row: index = row * 5 + column. Even
        // columns take indices 10, 5, 0 (bottom row first) and odd columns the same order, as
        // reflushFruitItem does, so both paths must agree.
        fruitColList[0].pushItem(rewardResultCardList[10].GetComponent<FruitItem>(), true);
        fruitColList[0].pushItem(rewardResultCardList[5].GetComponent<FruitItem>(), true);
        fruitColList[0].pushItem(rewardResultCardList[0].GetComponent<FruitItem>(), true);
        fruitColList[1].pushItem(rewardResultCardList[11].GetComponent<FruitItem>(), false);
        fruitColList[1].pushItem(rewardResultCardList[6].GetComponent<FruitItem>(), false);
        fruitColList[1].pushItem(rewardResultCardList[1].GetComponent<FruitItem>(), false);
        fruitColList[2].pushItem(rewardResultCardList[12].GetComponent<FruitItem>(), true);
        fruitColList[2].pushItem(rewardResultCardList[7].GetComponent<FruitItem>(), true);
        fruitColList[2].pushItem(rewardResultCardList[2].GetComponent<FruitItem>(), true);
        fruitColList[3].pushItem(rewardResultCardList[13].GetComponent<FruitItem>(), false);
        fruitColList[3].pushItem(rewardResultCardList[8].GetComponent<FruitItem>(), false);
        fruitColList[3].pushItem(rewardResultCardList[3].GetComponent<FruitItem>(), false);
        fruitColList[4].pushItem(rewardResultCardList[14].GetComponent<FruitItem>(), true);
        fruitColList[4].pushItem(rewardResultCardList[9].GetComponent<FruitItem>(), true);
        fruitColList[4].pushItem(rewardResultCardList[4].GetComponent<FruitItem>(), true);

    }

    //展示中奖线ITEM动态效果
    void showRuleItemLight()
    {
        // Lights the symbols of every reward line at once. Each line_rule is a comma-separated
        // list of ViewOrderIds, and only its first line_count entries are lit; for example, a line
        // with line_count 3 lights the first three symbols its rule names.
        foreach (UserFruitRewardDataVo item in Model<UserFruitRewardModel>.Self.Vo.rewardList)
        {
            int count = item.line_count;
            GameConfigFriutLineSetting setting = GameConfigFriutLineSettings.Get(item.line_rule_id);
            string[] rule_Strs = setting.line_rule.Split(',');
            foreach (string rule_str in rule_Strs)
            {
                if (count-- > 0)
                {
                    FruitItem fruitItem = getFruit(int.Parse(rule_str));
                    fruitItem.showItemLightEffect();
                }
                else {
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Linear search over the current result cards. Returns null when no card has that id.
    /// </summary>
    FruitItem getFruit(int orderId)
    {
        foreach (GameObject item in rewardResultCardList)
        {
            FruitItem ft = item.GetComponent<FruitItem>();

            if (ft.ViewOrderId == orderId)
            {
                return ft;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the machine to idle after a spin. It clears the run flags and counters, replaces the
    /// column cards with a fresh fill from reflushFruitItem and resets each column. The mask stays
    /// visible while auto mode is on.
    /// </summary>
    void resetToStart()
    {
        isSHowLineEffectOnce = false;
        isRuning = false;
        isStartRun = false;
        if (!isAuto)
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

        foreach (FruitListCol item in fruitColList)
        {
            item.resetData();
        }
    }

    void flushFruitColList()
    {
        foreach (FruitListCol item in fruitColList)
        {
            item.deleteOldCard();
        }
    }

    void USER_COIN_C2S_AskSave()
    {
        updateFruitUserInfo();
    }

    /// <summary>
    /// Each event counts one finished column. At the fifth, all winning lines show and
    /// lineShowEffectTime starts a 1.5-second wait, which FixedUpdate counts down before calling
    /// trunCardFinish.
    /// </summary>
    void FRUIT_CARD_TURN_FINISH(object obj)
    {
        finishRowCount++;
        if (finishRowCount >= 5)
        {
            showRewardResultLine();
            isSHowLineEffectOnce = true;
            lineShowEffectTime = 1.5f;
        }
    }

    void FRUIT_CANCLE_AUTO(object obj)
    {
        cancleAuto();
    }
    bool checkRuning()
    {
        return isStartRun;
    }
    /// <summary>
    /// Steps the line count up, wrapping from 9 to 1, and is ignored while the reels move. During
    /// free spins, updateLineTextView overwrites the new value with free_line_count.
    /// </summary>
    void FRUIT_INCRET_LINE_LEVEL(object obj)
    {
        if (checkRuning())
        {
            return;
        }

        isForeachShowLightItem = false;

        clearRewardView();

        if (currentLineLevel + 1 <= 9)
        {
            currentLineLevel = currentLineLevel + 1;
            updateLineTextView();
        }
        else
        {
            currentLineLevel = 1;
            updateLineTextView();

        }
        GameAudio.playJoyConditionAudio(currentLineLevel);
    }

    /// <summary>
    /// Mirrors the increment: stepping down from 1 wraps to 9.
    /// </summary>
    void FRUIT_DISCRET_LINE_LEVEL(object obj)
    {
        if (checkRuning())
        {
            return;
        }


        isForeachShowLightItem = false;

        clearRewardView();
        if (currentLineLevel - 1 >= 1)
        {

            currentLineLevel = currentLineLevel - 1;
            updateLineTextView();
        }
        else
        {
            currentLineLevel = 9;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(currentLineLevel);
    }

    /// <summary>
    /// Moves to the next bet setting by ID. If that setting's vip_lvl is above the player's, a tip
    /// appears and the level stays. If Get finds no next ID, the level wraps to 1.
    /// </summary>
    void FRUIT_INCRET_GOLD_LEVEL(object obj)
    {
        if (checkRuning())
        {
            return;
        }


        GameConfigFriutBetSetting setting = AppSettings.GameConfigFriutBetSettings.Get(currentGoldLevel + 1); ;
        if (setting != null)
        {
            if (setting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {
                Singleton<UIManager>.Self.popTip("需要VIP" + setting.vip_lvl + "才能切换到下个档位");
                return;
            }

            currentGoldLevel = currentGoldLevel + 1;

            updateLineTextView();

        }
        else
        {
            currentGoldLevel = 1;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(currentGoldLevel);
    }

    /// <summary>
    /// Moves to the previous bet ID. When Get finds no setting for it, the level wraps to the
    /// highest ID the player's VIP level allows, or 1 if none qualifies. For example, with IDs 1 to
    /// 5, a VIP level allowing up to 3 and no setting at ID 0, stepping down from 1 lands on 3.
    /// </summary>
    void FRUIT_DISCRET_GOLD_LEVEL(object obj)
    {
        if (checkRuning())
        {
            return;
        }


        GameConfigFriutBetSetting setting = AppSettings.GameConfigFriutBetSettings.Get(currentGoldLevel - 1); ;
        if (setting != null)
        {

            currentGoldLevel = currentGoldLevel - 1;
            updateLineTextView();

        }
        else
        {
            int maxLev = 1;
            foreach (GameConfigFriutBetSetting item in GameConfigFriutBetSettings.GetAll())
            {
                if (item.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv)
                {
                    if (maxLev < item.ID)
                    {
                        maxLev = item.ID;
                    }

                }
            }
            currentGoldLevel = maxLev;
            updateLineTextView();
        }
        GameAudio.playJoyConditionAudio(currentGoldLevel);

    }
    private void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
    {
        showFreeRewardView();
    }

    void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
    {
    }

    void GAME_PAYFINISH()
    {
        updateFruitUserInfo();
    }
    /// <summary>
    /// Every EventManager.addAction in initEvent has a matching removeAction here. A new handler
    /// must be added to both lists.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventManager.removeAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.removeAction("GAME_PAYFINISH", GAME_PAYFINISH);
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);
        EventManager.removeAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);
        EventManager.removeAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);
        EventManager.removeAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);
        EventManager.removeAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);
        EventManager.removeAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
        EventManager.removeAction("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);
        EventManager.removeAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
        EventManager.removeAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);

    }

    void initEvent()
    {
        // TOUCH_LONG_PRESS arrives through onEvent and carries the auto flag and a command. The
        // other handlers are registered with EventManager by enum or by string name.
        onEvent(GameEvent.TOUCH_LONG_PRESS, startGame);
        EventManager.addAction(E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);
        EventManager.addAction("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);
        EventManager.addAction(E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);
        EventManager.addAction(E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);
        EventManager.addAction(E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);
        EventManager.addAction(E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);
        EventManager.addAction(E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);
        EventManager.addAction(E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);
        EventManager.addAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.addAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
        EventManager.addAction("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);
        EventManager.addAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
        EventManager.addAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
        EventManager.addAction("GAME_PAYFINISH", GAME_PAYFINISH);
        // Start position of the gold-fly object, restored each time FRUIT_SHOW_GOLD_FLY_ANI runs.
        orgFlyGoldPos = flyGoldGob.transform.position;
    }
    private void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh()
    {
        setFinish();
    }
    /// <summary>
    /// Runs when the reward effect ends. A free-spin award opens the free-spin view, a line win
    /// starts the light cycle and the gold fly, and otherwise the spin simply finishes. On the free
    /// path, isAllowStart is restored later by the free-spin effect's own finish event through
    /// setFinish.
    /// </summary>
    private void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
    {
        isFinishEFFECT_ANI_VIEW = true;

        if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree())
        {
            showFreeRewardView();
        }
        else if (Model<UserFruitRewardModel>.Self.isExistsReward())
        {
            isForeachShowLightItem = true;

            EventManager.dispatchEvent("FRUIT_SHOW_GOLD_FLY_ANI");
        }
        else
        {
            setFinish();
        }

    }

    private void OPEN_FRUIT_BET_VIEW()
    {
        Singleton<UIManager>.Self.openModule(GameConst.UI_FRUIT_RANK);
    }
    private void HIDDEN_REWARD_EFFECT()
    {
    }

    /// <summary>
    /// 金币飞行
    /// </summary>
    void FRUIT_SHOW_GOLD_FLY_ANI()
    {
        // Clears the lines, returns the fly object to its start position and shows it.
        // goldFlyFinish then hides it again and finishes the spin within the same call.
        isForeachShowLightItem = true;
        clearRewardView();

        flyGoldGob.transform.position = orgFlyGoldPos;

        flyGoldGob.SetActive(true);

        goldFlyFinish();
    }

    private void setFinish()
    {
        // Redraws the coins from the player model, replacing the reduced value doStart showed, and
        // lets the next spin start.
        updateFruitUserInfo();
        isAllowStart = true;
    }

    void goldFlyFinish()
    {

        flyGoldGob.SetActive(false);

        setFinish();


    }

    /// <summary>
    /// 隐藏
    /// </summary>
    void hideAllLightItemEffect()
    {

        foreach (GameObject item in rewardResultCardList)
        {
            FruitItem ft = item.GetComponent<FruitItem>();

            ft.hideLight();

        }

    }

    /// <summary>
    /// Selects which reward line foreachShowLightItem shows next. It is taken modulo the reward
    /// list size and reset to 0 in doStart.
    /// </summary>
    int lightIndex = 0;
    void foreachShowLightItem()
    {
        if (Model<UserFruitRewardModel>.Self.Vo.rewardList.Count <= 0) { return; }
        this.onceLightLastEffectTime -= Time.deltaTime;
        if (this.onceLightLastEffectTime <= 0)
        {
            this.onceLightLastEffectTime = 1.5f;

            hideAllFruitProptLine();

            hideAllLightItemEffect();
            UserFruitRewardDataVo item = Model<UserFruitRewardModel>.Self.Vo.rewardList[lightIndex % Model<UserFruitRewardModel>.Self.Vo.rewardList.Count];

            int count = item.line_count;
            GameConfigFriutLineSetting setting = GameConfigFriutLineSettings.Get(item.line_rule_id);
            string[] rule_Strs = setting.line_rule.Split(',');

            showOnlyFruitProptLine(item.line_rule_id);
            foreach (string rule_str in rule_Strs)
            {
                if (count-- > 0)
                {
                    FruitItem fruitItem = getFruit(int.Parse(rule_str));
                    fruitItem.showItemLightEffect();
                }
                else {
                    break;
                }
            }
            lightIndex++;
        }
    }

    void showCurrentChooseLineItems(bool isDoStart)
    {
        showFruitProptLine(currentLineLevel, isDoStart);
    }
    void doStart()
    {
        // Returns only when both isAllowStart and isFinishEFFECT_ANI_VIEW are false, or while a
        // request is pending. After the board is cleared, it returns again if isAllowStart is
        // still false.
        if (isAllowStart == false && isFinishEFFECT_ANI_VIEW == false) { return; }
        if (isRuning)
        {
            return;
        }




        // Cost is the bet setting's gold_bet times the line count; for example, 100 × 9 = 900.
        // Free spins skip the coin check.
        int spendGold = GameConfigFriutBetSettings.Get(currentGoldLevel).gold_bet * currentLineLevel;
        // Without enough coins, auto mode ends and the mask hides.
        if (Model<UserFruitModel>.Self.Vo.free_count <= 0 && Model<PlayerModel>.Self.isCoinEnough(spendGold, 0, true) == false)
        {
            if (isAuto)
            {
                cancleAuto();
            }

            maskPrefab.SetActive(false);
            return;
        }
        clearRewardView();
        clearItemSpine();
        if (isAllowStart == false)
        {
            return;
        }

        isFinishEFFECT_ANI_VIEW = false;
        isRuning = true;
        lightIndex = 0;
        isForeachShowLightItem = false;

        // The chosen lines stay visible for 0.5 seconds after the reels start. This countdown only
        // runs while isStartRun is true.
        showLineProptTime = 0.5f;
        if (!isAuto) { showCurrentChooseLineItems(true); }
        isAllowStart = false;

        // The free-count label drops by one before the result comes back.
        autoSubFreeViewCount();

        // Paid spins show the coin balance minus the cost right away. setFinish later shows the
        // model's own value.
        if (Model<UserFruitModel>.Self.Vo.free_count <= 0)
        {
            updateFruitUserInfo(spendGold);
        }

        // The callback builds the result cards from the model's view and sets isStartRun, which
        // makes FixedUpdate begin moving the columns.
        Model<UserFruitRewardModel>.Self.sendStartReward(currentGoldLevel, currentLineLevel, () =>
        {
            Singleton<AudioManager>.Self.playSound(E_SoundId.fruit_run);
            if (spendGold > 0 && Model<UserFruitModel>.Self.Vo.free_count > 0)
            {
                spendGold = 0;
            }
            rewardViewToCardList(Model<UserFruitRewardModel>.Self.Vo.view);

            isStartRun = true;
            maskPrefab.SetActive(true);
        });
    }

    void FRUIT_CLOSE(object obj)
    {
        // Closing is refused while the reels move.
        if (isStartRun)
        {
            return;
        }

        sendEvent(E_Cmd.closeModule, Singleton<UIManager>.Self.CurWin);
    }

    /// <summary>
    /// Long-press handler. obj1 is the auto flag, and obj2 must be the FRUIT_START_RUN command; any
    /// other value is ignored. The local isAuto hides the field of the same name.
    /// </summary>
    void startGame(object obj1, object obj2)
    {
        if (!(obj2 is E_Cmd))
        {
            return;
        }

        bool isAuto = (bool)obj1;
        E_Cmd cmd = (E_Cmd)obj2;
        if (cmd != E_Cmd.FRUIT_START_RUN)
        {
            return;
        }
        if (isAuto)
        {
            startToAuto();
        }
        else
        {
            doStart();
        }
    }

    /// <summary>
    /// Hides every line, empties lineBody and turns off all symbol lights. The card list is
    /// null-checked, so this also works before the first spin.
    /// </summary>
    void clearRewardView()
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
            foreach (GameObject item in rewardResultCardList)
            {
                FruitItem ft = item.GetComponent<FruitItem>();
                ft.hideLight();
            }
        }
    }

    void clearItemSpine()
    {
        if (rewardResultCardList != null)
        {
            foreach (GameObject item in rewardResultCardList)
            {
                FruitItem ft = item.GetComponent<FruitItem>();
                ft.clearItemSpine();
            }
        }
    }

    GameObject createFruitItem(int fruitId)
    {
        // If the template is missing, Find returns null and reading gameObject throws.
        GameObject fruitPrefab = FruitItems.transform.Find("fruit_" + fruitId).gameObject;
        return GameObject.Instantiate(fruitPrefab);
    }
    List<int> itemIdList;
    /// <summary>
    /// Fills each of the five columns with as many symbols as there are power settings, calling
    /// Shuffle on the id list once per column. While before_result_view holds data, the previous
    /// result takes the place of some random symbols.
    /// </summary>
    private void reflushFruitItem()
    {
        itemIdList.Clear();
        foreach (GameConfigFriutPowerSetting item in GameConfigFriutPowerSettings.GetAll())
        {
            itemIdList.Add(item.ID);
        }

        for (int colIndex = 0; colIndex < 5; colIndex++)
        {
            itemIdList.Shuffle();
            int count = 0;
            foreach (int fruitId in itemIdList)
            {
                // Stops once the column holds one card per configured symbol id.
                if (fruitColList[colIndex].ItemList.Count >= itemIdList.Count)
                {
                    break;
                }

                if (fruitColList[colIndex].ItemList.Count < 3 && Model<UserFruitModel>.Self.Vo.before_result_view.Count > 0)
                {
                    // Rebuilds the previous spin's grid from before_result_view, laid out five
                    // per row. pushItem stacks every column from the bottom, so each column
                    // walks rows 2, 1, 0, as rewardViewToCardList does: column 0 takes indices
                    // 10, 5, 0 and column 1 takes 11, 6, 1. Only the first three pushes per
                    // column use it.
                    int orgId = (2 - count) * 5 + colIndex;
                    GameObject fruitItem = createFruitItem(Model<UserFruitModel>.Self.Vo.before_result_view[orgId]);
                    Debug.LogError("##   " +orgId+"    : "+ Model<UserFruitModel>.Self.Vo.before_result_view[orgId]);
                    // Even columns push with true and odd columns with false, the same flag
                    // pattern rewardViewToCardList uses.
                    fruitColList[colIndex].pushItem(fruitItem.GetComponent<FruitItem>(), (colIndex % 2 == 0));
                }
                else
                {
                    GameObject fruitItem = createFruitItem(fruitId);
                    fruitColList[colIndex].pushItem(fruitItem.GetComponent<FruitItem>(), (colIndex % 2 == 0));
                }
                
                count++;
            }

        }

    }
    /// <summary>
    /// Fills the reels, sets the buttons and loads the levels without drawing lines. It then asks
    /// the bet model for the bet value and shows it in the callback.
    /// </summary>
    void initView()
    {
        reflushFruitItem();
        updateBtnStatus();
        updateLineTextView(false);

        Model<UserFruitBetModel>.Self.getFruitBetInfo(() =>
        {
            fruitBetGoldText.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;
            fruitBetGoldText.gameObject.SetActive(true);
        });

        updateFruitUserInfo();
    }

    /// <summary>
    /// Coin label equals model gold minus virsualSpendGold, floored at 0. For example, gold 500
    /// with a spend of 900 shows 0.
    /// </summary>
    void updateFruitUserInfo(int virsualSpendGold=0)
    {
        UserNameText.text = Model<PlayerModel>.Self.Vo.userName;
        UserVipText.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv + "";
        if (virsualSpendGold > 0)
        {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold - virsualSpendGold * 1;
        }
        else {
            UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold;
        }

        if (UserCoinValueText.Number <= 0)
        {
            UserCoinValueText.Number = 0;
        }
        Model<PlayerModel>.Self.getUserIcon(userIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
        Model<PlayerModel>.Self.getUserIconBorder(userIconFrame, Model<PlayerModel>.Self.Vo.avatarBorder);
    }

    /// <summary>
    /// During free spins, the levels come from free_gold_level and free_line_count and override the
    /// player's choice. Otherwise a line level of 0 means first load: the saved levels from
    /// FruitModel are used, and if either is 0 the first bet setting with 9 lines becomes the
    /// default. The resulting levels are saved back on every call.
    /// </summary>
    public void updateLineTextView(bool isShowLine = true)
    {
        if (Model<UserFruitModel>.Self.Vo.free_count > 0)
        {
            goldLevel.text = GameConfigFriutBetSettings.Get(Model<UserFruitModel>.Self.Vo.free_gold_level).gold_bet + "";
            lineLevel.text = Model<UserFruitModel>.Self.Vo.free_line_count + "";

            currentGoldLevel = Model<UserFruitModel>.Self.Vo.free_gold_level;
            currentLineLevel = Model<UserFruitModel>.Self.Vo.free_line_count;
        }
        else
        {
            if (currentLineLevel == 0)
            {
                currentLineLevel = Model<FruitModel>.Self.getCurrentLineLevel();
                currentGoldLevel = Model<FruitModel>.Self.getCurrentGoldLevel();
                if (currentLineLevel == 0 || currentGoldLevel == 0)
                {
                    foreach (GameConfigFriutBetSetting item in GameConfigFriutBetSettings.GetAll())
                    {
                        goldLevel.text = item.gold_bet + "";
                        lineLevel.text = 9 + "";

                        currentGoldLevel = item.ID;
                        currentLineLevel = 9;

                        break;
                    }
                }
            }
            goldLevel.text = GameConfigFriutBetSettings.Get(currentGoldLevel).gold_bet + "";
            lineLevel.text = currentLineLevel + "";
        }



        Model<FruitModel>.Self.saveCurrentGoldLevel(currentGoldLevel);
        Model<FruitModel>.Self.saveCurrentLineLevel(currentLineLevel);

        if (isShowLine) { showCurrentChooseLineItems(false); }
    }

    /// <summary>
    /// Exactly one of the four start buttons stays active, chosen by auto mode and by whether free
    /// spins remain.
    /// </summary>
    public void updateBtnStatus()
    {
        if (isAuto)
        {
            if (Model<UserFruitModel>.Self.Vo.free_count > 0)
            {
                showAutoFreeBtn();
            }
            else {
                showAutoBtn();
            }


        }
        else
        {
            if (Model<UserFruitModel>.Self.Vo.free_count > 0)
            {
                showFreeBtn();

            }
            else
            {

                showNormalBtn();

            }
        }
    }

    void autoSubFreeViewCount()
    {
        // An empty free-count label is left alone. Otherwise it shows free_count minus one; for
        // example, 5 becomes 4.
        if (freeBtnFreeCountText.text == string.Empty)
        {
            return;
        }
        else {
            if (Model<UserFruitModel>.Self.Vo.free_count > 0)
            {
                long updateCount = Model<UserFruitModel>.Self.Vo.free_count - 1;
                freeBtnFreeCountText.text = updateCount + "";
            }
        }
    }
    void showAutoFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(true);

        autoBtnFreeCountText.text = Model<UserFruitModel>.Self.Vo.free_count + "";
    }

    void showFreeBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(true);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);

        freeBtnFreeCountText.text = Model<UserFruitModel>.Self.Vo.free_count + "";

    }
 
    void showAutoBtn()
    {
        autoBtn.SetActive(true);
        freeBtn.SetActive(false);
        normalBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
    }

    void showNormalBtn()
    {
        autoBtn.SetActive(false);
        freeBtn.SetActive(false);
        autoFreeBtn.SetActive(false);
        normalBtn.SetActive(true);
    }

    /// <summary>
    /// Runs after the win-line wait. It shows the reward effect, resets the reels and shows
    /// all_view_reward_gold as this spin's win. In manual mode, start is re-enabled here only when
    /// there is no line reward; otherwise the effect's finish handlers re-enable it.
    /// </summary>
    void trunCardFinish()
    {
        //显示中奖结果
        if (!Model<UserFruitRewardModel>.Self.isExistsReward())
        { udpateUserRewardGoldNumText(0); }
        showLineRewardViewText();



        resetToStart();
        updateBtnStatus();

        fruitBetGoldText.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;
        beforeRewardGoldNum = Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold;

        udpateUserRewardGoldNumText(beforeRewardGoldNum);
        // Auto-mode delay before the next spin: 1 second after a free-spin award without a line
        // win, none when nothing was won, and otherwise the effect's flyGoldTime plus 1 second
        // when CtrlEffect.NumVal is below 1. In every other case the delay is 1.5 seconds,
        // including when CtrlEffect is null.
        if (isAuto)
        {
            if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree() && !Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                showFreeRewardView(); StartCoroutine(delayAutoStart(1));
            }
            else if (!Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                StartCoroutine(delayAutoStart(0));
            }
            else
            {
                GameSysConfigVo ctrVo = Model<GameSysConfigModel>.Self.CtrlEffect;
                if (ctrVo != null && ctrVo.NumVal < 1)
                {
                    GameEffectComponent ef = currentRewardView.Get<GameEffectComponent>();
                    float delayTime = ef.flyGoldTime + 1;
                    StartCoroutine(delayAutoStart(delayTime));
                }
                else
                {
                    StartCoroutine(delayAutoStart(1.5f));
                }

            }
        }
        else
        {
            if (Model<UserFruitRewardModel>.Self.Vo.isRewardFree() && !Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                showFreeRewardView();
                isAllowStart = true;
            }
            else if (!Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                isAllowStart = true;
            }
        }
    }

    /// <summary>
    /// With a delay of 0 no yield happens, so StartCoroutine runs doStart before it returns. isAuto
    /// is read after the wait, so cancelling auto during the wait stops further spins.
    /// </summary>
    IEnumerator delayAutoStart(float delayTime = 1)
    {
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }

        isAllowStart = true;
        if (!isAuto)
        {
            yield break;
        }
        doStart();

    }

    /// <summary>
    /// Returns without an effect when there is no reward line. Otherwise a positive bet_rate picks
    /// rv4; failing that, the ratio of won gold to spent gold picks rv1 below 1, rv2 from 1 up to
    /// 6, and rv3 from 6 upward. For example, 300 won on 100 spent gives 3 and rv2.
    /// </summary>
    void showLineRewardViewText()
    {
        if (Model<UserFruitRewardModel>.Self.Vo.rewardList.Count <= 0) { return; }

        double betRate = 0;
        if (Model<UserFruitRewardModel>.Self.Vo.all_spend_gold > 0)
        {
            betRate = Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold / Model<UserFruitRewardModel>.Self.Vo.all_spend_gold;
        }

        E_RewardEffectType effectId = E_RewardEffectType.zhongjiangle;

        if (Model<UserFruitRewardModel>.Self.Vo.bet_rate > 0)
        {
            currentRewardView = rv4;
            effectId = E_RewardEffectType.dazhuantezhuan;

            Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);
        }
        else
        {
            if (betRate < 1)
            {
                currentRewardView = rv1;
                effectId = E_RewardEffectType.zhongjiangle;

                Singleton<AudioManager>.Self.playSound(E_SoundId.zhongjiangle);
            }
            else if (betRate >= 1 && betRate < 6)
            {
                currentRewardView = rv2;
                effectId = E_RewardEffectType.zhuanfanle;

                Singleton<AudioManager>.Self.playSound(E_SoundId.zuanfanle);
            }
            else if (betRate >= 6)
            {
                currentRewardView = rv3;
                effectId = E_RewardEffectType.dazhuantezhuan;

                Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);
            }
        }
        currentRewardView.gameObject.SetActive(true);
        currentRewardView.flyGold(Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold, effectId);
        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();

    }
    /// <summary>
    /// Shows rv5 with the number of awarded free spins and returns true, or returns false when none
    /// were awarded. In auto mode the view is set to close itself.
    /// </summary>
    bool showFreeRewardView()
    {
        if (Model<UserFruitRewardModel>.Self.Vo.free_count > 0)
        {
            currentRewardView = rv5;
            string celeMode = "l";
            switch (Model<UserFruitRewardModel>.Self.Vo.free_count)
            {
                case 5: { celeMode = "l"; } break;
                case 10: { celeMode = "m"; } break;
                case 15: { celeMode = "h"; } break;
            }


            currentRewardView.numText.text = Model<UserFruitRewardModel>.Self.Vo.free_count + "";
            currentRewardView.gameObject.SetActive(true);
            currentRewardView.IsAutoClose = isAuto;
            return true;
        }

        return false;

    }

    void showRewardResultLine()
    {
        foreach (UserFruitRewardDataVo item in Model<UserFruitRewardModel>.Self.Vo.rewardList)
        {
            showOnlyFruitProptLine(item.line_rule_id);
        }
    }

    #region 线
    /// <summary>
    /// Each line is a child named "Line&lt;id&gt;" under LinePrefab, matching a line setting's ID.
    /// </summary>
    void showOnlyFruitProptLine(int line_rule_id, bool isShowFruitLineEffect = true)
    {
        GameConfigFriutLineSetting friutLineSetting = GameConfigFriutLineSettings.Get(line_rule_id);
        GameObject lineGo = LinePrefab.transform.Find("Line" + line_rule_id).gameObject;
        lineGo.SetActive(true);
        if (isShowFruitLineEffect)
        {
            lineGo.GetComponent<FruitLine>().showLineEffect(line_rule_id);
        }
    }

    void hideAllFruitProptLine()
    {
        // Visits every configured line, so each config ID needs a matching child under LinePrefab.
        foreach (GameConfigFriutLineSetting item in GameConfigFriutLineSettings.GetAll())
        {
            GameObject lineGo = LinePrefab.transform.Find("Line" + item.ID).gameObject;
            lineGo.SetActive(false);

            lineGo.GetComponent<FruitLine>().hideLineEffect();
        }
    }
    /// <summary>
    /// Shows lines whose ID is at most line_level and hides the rest; for example, level 3 shows
    /// Line1 to Line3. At spin start the shown lines are also recorded in lineBody so
    /// clearRewardView can hide them.
    /// </summary>
    void showFruitProptLine(int line_level, bool isDostart)
    {
        foreach (GameConfigFriutLineSetting item in GameConfigFriutLineSettings.GetAll())
        {
            GameObject lineGo = LinePrefab.transform.Find("Line" + item.ID).gameObject;
            lineGo.GetComponent<FruitLine>().hideLineEffect();
            if (item.ID <= line_level)
            {

                lineGo.SetActive(true);
                if (isDostart)
                {
                    lineBody.Add(lineGo);
                }
            }
            else
            {
                lineGo.SetActive(false);
            }
        }

    }
    #endregion

    /// <summary>
    /// Countdown for showing the chosen lines at spin start.
    /// </summary>
    float showLineProptTime = 0;

    /// <summary>
    /// Countdown of the win-line display before trunCardFinish. It only counts while
    /// isSHowLineEffectOnce is set.
    /// </summary>
    public float lineShowEffectTime = 0;
    bool isSHowLineEffectOnce = false;
    Vector3 orgFlyGoldPos = new Vector3();
    /// <summary>
    /// Last spin's total win, shown in userRewardGoldNum.
    /// </summary>
    long beforeRewardGoldNum = 0;
    bool isForeachShowLightItem = false;

    /// <summary>
    /// Time left on the current line of the light cycle. It starts at 0, so the first line shows on
    /// the first tick.
    /// </summary>
    float onceLightLastEffectTime = 0;
    /// <summary>
    /// Once runSecond runs out, this returns true on every later tick. stopSetpIndex counts those
    /// ticks, and column c gets update(true) once stopSetpIndex / 25 reaches c. So column 0 gets it
    /// from tick 1, column 1 from tick 25 and column 4 from tick 100.
    /// </summary>
    bool checkStop()
    {
        runSecond -= Time.deltaTime;
        if (runSecond <= 0)
        {
            stopSetpIndex++;
            for (int colIndex = 0; colIndex < 5; colIndex++)
            {
                if (stopSetpIndex / 25 >= colIndex)
                {
                    fruitColList[colIndex].update(true);
                }
                else
                {
                    fruitColList[colIndex].update(false);
                }
            }

            return true;
        }
        return false;
    }
    /// <summary>
    /// Order per tick: the win-line wait, then the light cycle while idle. Only while the reels
    /// move does it run the chosen-lines countdown and checkStop, and otherwise update(false) on
    /// all five columns.
    /// </summary>
    void FixedUpdate()
    {
        if (lineShowEffectTime > 0 && isSHowLineEffectOnce)
        {
            // With no reward, the 1.5-second wait is skipped and trunCardFinish runs on this tick.
            if (!Model<UserFruitRewardModel>.Self.isExistsReward())
            {
                isSHowLineEffectOnce = false;
                trunCardFinish();
            }
            else
            {
                lineShowEffectTime -= Time.deltaTime;
                if (lineShowEffectTime <= 0)
                {
                    isSHowLineEffectOnce = false;
                    trunCardFinish();
                }
            }
        }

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



        if (setpIndex <= 10000)
        {
            setpIndex++;
        }

        for (int colIndex = 0; colIndex <= 4; colIndex++)
        {
            fruitColList[colIndex].update(false);
        }

    }


}
