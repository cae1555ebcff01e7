/*
 * Runs an eight-column match-and-cascade board view. Start rebuilds the grid and the
 * collected-reward list from the model's last result, then hooks the events. A spin (startRun)
 * resets the per-spin state, marks the controller as running and asks the model for a result.
 * showResult then either jumps straight to the final board and totals when the skip flag is set,
 * or plays each round through startShow, which chains timers for grow-in, clear, drop and refill
 * before the reward effect. Each cleared group sends a flying item along a curve that Update steps
 * every frame, and every timer id goes into timerIndexList so clearAllTimer can cancel them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using FrameWork;
using FrameWork.Core;
using Spine.Unity;
using System.Collections.Generic;

namespace Monster
{
    public class YaochiView : View
    {
        /// <summary>
        /// Grid cells in row-major order, eight per row: cell i is row i / 8 and column i % 8, so
        /// cell 10 is row 1, column 2. Each cell gets a YaochiItemView and holds its piece as its
        /// first child.
        /// </summary>
        public List<GameObject> allItems;
        /// <summary>
        /// One reused flying object; the flight state fields are shared, so a new showFlyItem call
        /// restarts the flight from the new start point.
        /// </summary>
        public GameObject flyItem;
        public GameObject flyGold;
        public GameObject skipAnim;
        /// <summary>
        /// Container for the collected-reward list: children from index 1 up are rebuilt entries,
        /// the first child is kept, and a child named "icon" is cloned as the template.
        /// </summary>
        public GameObject getItemContent;
        public Text CurrentGetGoldText;

        public Text betYaochiText;
        public Text winNum;

        public Text AllBetNum;
        public Text bet1Num;
        public Text bet2Num;
        public Text bet3Num;
        public Text bet4Num;
        public Text bet5Num;

        public GameObject startPlayBtn;
        public GameObject cancelAutoBtn;
        public SpriteMask spineMask;
        public GameObject mask;

        /// <summary>
        /// Indexed 3 to 8 by showFlyItem, so it needs at least nine entries; indexes 3 to 5 serve
        /// as x divisors and 4 to 8 as speed multipliers.
        /// </summary>
        public float[] rateArr;

        /// <summary>
        /// Base horizontal flight speed in local units per second, multiplied by the chosen rate in
        /// showFlyItem.
        /// </summary>
        public float moveSpeed = 200f;
		/// <summary>
		/// End point of the item flight; Update stops once x is within 100 to the right of it and y
		/// has reached or passed below it.
		/// </summary>
		public Vector3 targetPos = new Vector3(0, -110, 0);
        private float currentSpeed;
        private bool needFly = false;
        /// <summary>
        /// Current flight position, written back to flyItem every frame while needFly is set.
        /// </summary>
        private Vector3 tempPos;

        //弹出效果
        private float itemDtX = -3.5f;
        /// <summary>
        /// Offset of a piece inside its cell; rows are placed 60 units apart relative to this
        /// offset.
        /// </summary>
        private float itemDtY = -24f;

        //消除间隔
        private float clearTime = 1.2f;
        /// <summary>
        /// Seconds between the grow-in and the first clear; clearTime is also the spacing between
        /// successive match groups within one round.
        /// </summary>
        private float scaleItemTime = 1.2f;
        /// <summary>
        /// Tween length for a falling piece; startShow and dropItem derive their delays from it.
        /// </summary>
        private float dropItemTime = 0.3f;

        //开始奖励表演时间
        private float showRewardEffectDelay = 0.6f;

        /// <summary>
        /// Three control points of the flight curve, set by showFlyItem and read every frame by
        /// Update.
        /// </summary>
        private float x1;
        private float x2;
        private float x3;
        private float y1;
        private float y2;
        private float y3;

        private bool isAuto = false;

        /// <summary>
        /// Ids returned by Timer.create for every delayed step of a spin, so clearAllTimer can
        /// cancel them together.
        /// </summary>
        private List<int> timerIndexList = null;
        private List<YaochiFlyItemView> currentGetList = null;
        /// <summary>
        /// Running gold total for the rewards listed, recomputed from currentGetList by
        /// showGetItem.
        /// </summary>
        private long currentGetGoldNum = 0;

        /// <summary>
        /// Sum of bet_rate over all rewards of the current result; showRewardEffect only checks
        /// whether it is nonzero.
        /// </summary>
        private float jiangjinChiRate = 0f;

        /// <summary>
        /// Sorting order reserved for this view's canvas; _effectSortLayer sits five above it so
        /// the reward effect draws on top.
        /// </summary>
        private int _canvasLayer;
        private int _effectSortLayer;
        /// <summary>
        /// Registers with the controller and reserves a sort order, then turns the input mask on
        /// until the grid is filled 0.2 seconds after Start.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Controller<YaochiCtrl>.Self.addView(this);
            initViewLayer();
            mask.SetActive(true);
        }

        // Use this for initialization
        void Start()
        {
            // Both lists are created here, before initLeft appends restored rewards to
            // currentGetList.
            timerIndexList = new List<int>();
            currentGetList = new List<YaochiFlyItemView>();
            initView();
            initLeft();
            initEvent();
            // Grid setup is delayed 0.2 seconds, and the mask is lifted in the same callback.
            Timer.create(delegate () {mask.SetActive(false);initAllItem();}, 0.2f);
        }

        private void Update()
        {
            // Moves the flying item leftward by currentSpeed per second and derives y from x, so
            // the path shape is set by the three control points, not by time.
            if (needFly)
            {
                float deltaTime = Time.deltaTime;
                //移动中间点
                float nowX = tempPos.x - deltaTime * currentSpeed;
                // Lagrange quadratic through (x1,y1), (x2,y2), (x3,y3): at nowX == x1 the first
                // term gives y1 and the other two vanish, and likewise at x2 and x3. x1, x2 and x3
                // must all differ, or this divides by zero.
                float nowY = (nowX - x2) * (nowX - x3) / (x1 - x2) / (x1 - x3) * y1 + (nowX - x1) * (nowX - x3) / (x2 - x1) / (x2 - x3) * y2 + (nowX - x1) * (nowX - x2) / (x3 - x1) / (x3 - x2) * y3;

                tempPos.x = nowX;
                tempPos.y = nowY;

                flyItem.transform.localPosition = tempPos;
                // On arrival the item is hidden and the list is rebuilt, which now shows the entry
                // showFlyItem appended when the flight began.
                if (tempPos.x <= targetPos.x + 100 && tempPos.y <= targetPos.y)
                {
                    needFly = false;
                    flyItem.SetActive(false);
                    showGetItem();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Pending timers are cancelled first and then every piece's iTween is stopped, so no
            // queued callback or tween keeps acting on this view's objects once it is gone.
            clearAllTimer();

            for (int i = 0; i < allItems.Count; i++)
            {
                int count = allItems[i].transform.childCount;
                if (count > 0)
                {
                    for (int n = 0; n < count; n++)
                    {
                        GameObject go = allItems[i].transform.GetChild(n).gameObject;
                        iTween.Stop(go);
                    }
                }
            }
            // Pairs with the addAction in initEvent.
            EventManager.removeAction(GameEvent.GAME_PAYFINISH, payFinish);
        }

        private void initViewLayer()
        {
            _canvasLayer = UIManager.Self.increaseOrder();
            _effectSortLayer = _canvasLayer + 5;
        }

        private void initEvent()
        {
            onEvent(E_Cmd.YAOCHI_START, startRun);
            onEvent(E_Cmd.YAOCHI_CANCEL_AUTO, cancelAuto);
            /*自动转动回调*/
            onEvent(GameEvent.TOUCH_LONG_PRESS, startAutoPlay);
            EventManager.addAction(GameEvent.GAME_PAYFINISH, payFinish);
            onEvent(E_Cmd.openModule, openThisModule);
            onEvent(E_Cmd.closeModule, closeThisModule);
            // Long-press release is registered with a handler that returns immediately.
            onEvent(GameEvent.TOUCH_LONG_UP, delegate () { return; });
            onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
            onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
        }

        /// <summary>
        /// Step 0 is a normal close: it unmasks, releases the running flag and, in auto mode,
        /// starts the next spin at once. Step 1 only pops a tip, and any other step only cancels
        /// timers.
        /// </summary>
        private void onEffectClose(int step)
        {
            clearAllTimer();
            if (step == 0)
            {
                mask.SetActive(false);
                Controller<YaochiCtrl>.Self.isRunning = false;
                updateCoin(false);
                if (isAuto)
                {
                    startRun();
                }
            }
            else
            {
                if (step == 1)
                {
                    UIManager.Self.popTip("消消乐没有免费摇奖，但这里出现免费");
                }
            }
        }

        /// <summary>
        /// Turns the spine mask off while one of the listed overlay modules is open;
        /// closeThisModule turns it back on for the same list, so both lists must be kept
        /// identical.
        /// </summary>
        private void openThisModule(string uiName)
        {
            if (uiName == GameConst.UI_HAPPY_JOY || 
                uiName == GameConst.UI_RED_TASK || 
                uiName == GameConst.UI_DAILY_SALE || 
                uiName == GameConst.UI_RANK || 
                uiName == GameConst.UI_YAOCHI_INFO || 
                uiName == GameConst.UI_YAOCHI_RULE)
            {
                if (spineMask != null)
                {
                    spineMask.enabled = false;
                }
            }
        }

        private void closeThisModule(string uiName)
        {
            if (uiName == GameConst.UI_HAPPY_JOY ||
                uiName == GameConst.UI_RED_TASK ||
                uiName == GameConst.UI_DAILY_SALE ||
                uiName == GameConst.UI_RANK ||
                uiName == GameConst.UI_YAOCHI_INFO ||
                uiName == GameConst.UI_YAOCHI_RULE)
            {
                if (spineMask != null)
                {
                    spineMask.enabled = true;
                }
            }
        }

        /// <summary>
        /// Fills every cell from the model's last result; a zero entry means no saved id, so the
        /// cell index itself is used as the item id.
        /// </summary>
        private void initAllItem()
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                // Adds the cell view component before it is read on the next line and by every
                // later step that calls Get<YaochiItemView>.
                allItems[i].addCmpt<YaochiItemView>();
                int indexY = i % 8;
                int indexX = i / 8;

                YaochiItemView yaochiItemView = allItems[i].Get<YaochiItemView>();
                if (Model<YaochiModel>.Self.lastResult[i] == 0)
                {
                    yaochiItemView.ItemId = i;
                }
                else
                {
                    yaochiItemView.ItemId = Model<YaochiModel>.Self.lastResult[i];
                }
                
                yaochiItemView.indexX = indexX;
                yaochiItemView.indexY = indexY;
                yaochiItemView.transform.localScale = new Vector3(1, 1, 1);
                allItems[i].SetActive(true);
            }
        }

        /// <summary>
        /// Restores the list from the model's parallel arrays (id, count, gold) for lastRewardCount
        /// entries; entries with zero gold are shown gray.
        /// </summary>
        private void initLeft()
        {
            int childCount = getItemContent.transform.childCount;
            for (int i = 1; i < childCount; i++)
            {
                GameObject obj = getItemContent.transform.GetChild(i).gameObject;
                Destroy(obj);
            }
            currentGetGoldNum = 0;//记录下当前消除轮次总钱数
            if (Model<YaochiModel>.Self.lastRewardCount > 0)
            {
                for (int i = 0; i < Model<YaochiModel>.Self.lastRewardCount; i++)
                {
                    YaochiFlyItemView yaochiFlyItemView = new YaochiFlyItemView();
                    yaochiFlyItemView.isGray = (Model<YaochiModel>.Self.lastRewardIdGold[i] == 0);
                    yaochiFlyItemView.ItemId = (int)Model<YaochiModel>.Self.lastRewardId[i];
                    yaochiFlyItemView.ItemCount = Model<YaochiModel>.Self.lastRewardIdNum[i];
                    yaochiFlyItemView.GetGold = Model<YaochiModel>.Self.lastRewardIdGold[i];
                    currentGetList.Add(yaochiFlyItemView);
                    currentGetGoldNum = currentGetGoldNum + Model<YaochiModel>.Self.lastRewardIdGold[i];
                }
            }
            // showGetItem rebuilds the list and recomputes currentGetGoldNum from currentGetList,
            // replacing the sum built in the loop above.
            showGetItem();

            CurrentGetGoldText.text = currentGetGoldNum.ToString();

            betYaochiText.text = currentGetGoldNum.ToString();
            winNum.text = currentGetGoldNum.ToString();
        }

        private void initView()
        {
            Controller<YaochiCtrl>.Self.isRunning = false;
            // The skip toggle shows only when SkipAnim is exactly 1, while showResult takes the
            // skip path for any value above 0.
            skipAnim.SetActive(Model<YaochiModel>.Self.SkipAnim == 1);
            mask.SetActive(false);
            isBtnAuto(false);
            refreshBetNum();
            betYaochiText.text = "0";
            winNum.text = "0";
        }

        /// <summary>
        /// Ignored while auto mode is already on; otherwise the flag from the event decides auto
        /// mode and a spin starts at once.
        /// </summary>
        private void startAutoPlay(object obj1, object obj2)
        {
            if (isAuto) return;
            bool tempAuto = (bool)obj1;
            E_Cmd type = (E_Cmd)obj2;
            isAuto = tempAuto;
            isBtnAuto(isAuto);
            startRun();
        }

        public void cancelAuto()
        {
            isAuto = false;
            isBtnAuto(isAuto);
        }

        /// <summary>
        /// The running flag blocks overlapping spins; it is cleared again in onEffectClose step 0.
        /// The board is animated later, when showResult runs.
        /// </summary>
        private void startRun()
        {
            if (Controller<YaochiCtrl>.Self.isRunning) return;
            clearAllTemp();
            Controller<YaochiCtrl>.Self.isRunning = true;
            YaochiModel.Self.getYaochiResult();
        }

        /// <summary>
        /// Resets every per-spin value and removes the listed entries except the first child of
        /// getItemContent, so a new spin starts from an empty list.
        /// </summary>
        private void clearAllTemp()
        {
            jiangjinChiRate = 0f;
            CurrentGetGoldText.text = "0";
            betYaochiText.text = "0";
            winNum.text = "0";
            clearAllTimer();
            currentGetList.Clear();
            int childCount = getItemContent.transform.childCount;
            for (int i = 1; i < childCount; i++)
            {
                GameObject obj = getItemContent.transform.GetChild(i).gameObject;
                Destroy(obj);
            }
        }

        /// <summary>
        /// Does nothing when there is no result. Otherwise the mask blocks input until the reward
        /// effect closes.
        /// </summary>
        public void showResult()
        {
            if (YaochiResultModel.Self.resultList != null && YaochiResultModel.Self.resultList.Count > 0)
            {
                mask.SetActive(true);
                // Adds up bet_rate across every round and reward before either path runs, so
                // showRewardEffect sees the full sum.
                for (int i = 0; i < YaochiResultModel.Self.resultList.Count; i++)
                {
                    List<YaochiResultVoRewards> list = new List<YaochiResultVoRewards>();
                    list = YaochiResultModel.Self.resultList[i].rewards;
                    for (int j = 0; j < list.Count; j++)
                    {
                        YaochiResultVoRewards reward = list[j];
                        jiangjinChiRate += reward.bet_rate;
                    }
                }

                // Skip path: the board jumps to the last round's init_items, every reward of every
                // round is listed at once, and the reward effect is scheduled after
                // showRewardEffectDelay.
                if(Model<YaochiModel>.Self.SkipAnim > 0)
                {
                    int index = Timer.create(delegate () { showRewardEffect(); }, showRewardEffectDelay);
                    timerIndexList.Add(index);
                    YaochiResultVo vo = YaochiResultModel.Self.resultList[YaochiResultModel.Self.resultList.Count - 1];
                    for(int i = 0; i < allItems.Count; i++)
                    {
                        YaochiItemView itemView = allItems[i].Get<YaochiItemView>();
                        itemView.ItemId = vo.init_items[i];
                        // moveY is reset so no later doDrop moves pieces that are left over from
                        // the skipped rounds.
                        itemView.moveY = 0;
                    }

                    currentGetGoldNum = 0;
                    for (int i = 0; i < YaochiResultModel.Self.resultList.Count; i++)
                    {
                        List<YaochiResultVoRewards> list = new List<YaochiResultVoRewards>();
                        list = YaochiResultModel.Self.resultList[i].rewards;
                        for (int j = 0; j < list.Count; j++)
                        {
                            YaochiResultVoRewards reward = list[j];
                            YaochiFlyItemView yaochiFlyItemView = new YaochiFlyItemView();
                            yaochiFlyItemView.isGray = (reward.reward_gold == 0);
                            yaochiFlyItemView.ItemId = reward.item_id;
                            yaochiFlyItemView.ItemCount = reward.line_count;
                            yaochiFlyItemView.GetGold = reward.reward_gold;
                            currentGetList.Add(yaochiFlyItemView);
                            currentGetGoldNum = currentGetGoldNum + Model<YaochiModel>.Self.lastRewardIdGold[j];
                        }
                    }
                    showGetItem();

                    CurrentGetGoldText.text = currentGetGoldNum.ToString();
                    betYaochiText.text = currentGetGoldNum.ToString();
                    winNum.text = currentGetGoldNum.ToString();
                }
                else
                {
                    // Animated path: rounds play one after another, starting with round 0.
                    startShow(0);
                }
            }
        }

        /// <summary>
        /// Plays round index and schedules the next one through timers, capturing index in the
        /// closures and incrementing it there. Round 0 grows the board in, clears after
        /// scaleItemTime, and moves on after groups * clearTime; with 3 groups that is clear at 1.2
        /// s and next round at 4.8 s. Later rounds drop at once, refill at 0.8 s and clear at 1.1
        /// s; with 2 groups the next round starts at 3.5 s.
        /// </summary>
        private void startShow(int index)
        {
            if (index < YaochiResultModel.Self.resultList.Count)
            {
                YaochiResultVo vo = YaochiResultModel.Self.resultList[index];
                //先触发拉伸效果并开始消除
                if (index == 0)
                {
                    // A first round with no clear groups but with later rounds stops here with a
                    // tip, and nothing more is scheduled.
                    if(YaochiResultModel.Self.resultList.Count > 1 && vo.destory_items.Count == 0)
                    {
                        UIManager.Self.popTip("服务器数据错误，第一轮无消除数据，但本局有第二轮消除");
                        return;
                    }
                    showScaleItem(vo);
                    int index1 = Timer.create(delegate() { doClear(vo); 
                        float delayRange = vo.destory_items.Count * clearTime;
                        int index2 = Timer.create(delegate () { index += 1; startShow(index); }, delayRange);timerIndexList.Add(index2); }, scaleItemTime);
                    timerIndexList.Add(index1);
                }
                //继续剩余掉落消除
                else
                {
                    // Moves the existing pieces down by the moveY counts left from the previous
                    // round's doClear before the new pieces are created.
                    doDrop();
                    int index1 = Timer.create(delegate () { creatNewItem(vo); }, dropItemTime+0.5f);
                    int index2 = Timer.create(delegate () { doClear(vo); 
                        float delayRange = vo.destory_items.Count * clearTime;
                        int index3 = Timer.create(delegate () { index += 1; startShow(index); }, delayRange); timerIndexList.Add(index3); }, dropItemTime*2+0.5f);
                    timerIndexList.Add(index1);
                    timerIndexList.Add(index2);
                }
            }
            else
            {
                // Past the last round, the reward effect is scheduled.
                int index1 = Timer.create(delegate () { showRewardEffect(); }, showRewardEffectDelay);
                timerIndexList.Add(index1);
            }
        }

        /// <summary>
        /// Derives the multiplier as total gold over the sum of the five item bets. For example,
        /// 500 gold against bets 10+20+30+40+50 = 150 gives about 3.33. If the bets sum to zero,
        /// the float division gives infinity, or NaN when gold is also zero.
        /// </summary>
        private void showRewardEffect()
        {
            long goldNum = Model<YaochiModel>.Self.Vo.all_view_reward_gold;
            float betRate = 0;
            int itemBet1 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Vo.item_1_level).gold_bet;
            int itemBet2 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Vo.item_2_level).gold_bet;
            int itemBet3 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Vo.item_3_level).gold_bet;
            int itemBet4 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Vo.item_4_level).gold_bet;
            int itemBet5 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Vo.item_5_level).gold_bet;
            betRate = itemBet1 + itemBet2 + itemBet3 + itemBet4 + itemBet5;

            float beiLv = (float)goldNum / betRate;
            bool isWin = goldNum > 0;
            bool isJiangJinChi = false;
            // The chain flag is set when any reward of this result carried a bet_rate; the jackpot
            // flag and old jackpot value are passed as false and 0.
            bool isLianSuo = jiangjinChiRate!=0;
            long jackPotNum = goldNum;
            int oldJackPotNum = 0;

            GameResManager.Self.showRewardEffect(transform, _effectSortLayer, isWin, isJiangJinChi, isLianSuo, jackPotNum, oldJackPotNum, beiLv, isAuto);
        }

        /// <summary>
        /// 创建新的掉落下来的物品
        /// </summary>
        private void creatNewItem(YaochiResultVo vo)
        {
            for (int i = 0; i < vo.before_destory_move_items.Count; i++)
            {
                if (vo.before_destory_move_items[i] == -1)
                {
                    int itemId = vo.init_items[i];
                    GameResManager.Self.loadYaochiPrefab(itemId, delegate (GameObject go)
                    {
                        go.name = "item";
                        go.setParent(allItems[i].transform, true);
                        go.transform.localPosition = new Vector3(itemDtX, (i / 8 + 2) * 60 + itemDtY, 0);
                        allItems[i].Get<YaochiItemView>().moveY = i / 8 + 2;
                        // 设置sortingOrder
                        int sortily = go.GetParent<Canvas>().sortingOrder;
                        Renderer render = go.Get<Renderer>();
                        if (render != null) 
                        {
                            render.sortingOrder = sortily + 1;
                        }
                        Renderer[] childRenders = go.GetChildren<Renderer>();
                        if (childRenders != null && childRenders.Length > 0)
                        {
                            for (int n = 0; n < childRenders.Length; n++)
                            {
                                if (childRenders[n] != render)
                                {
                                    childRenders[n].sortingOrder = sortily + 2;
                                }
                            }
                        }
                    });
                }
            }
            doDrop(false);
        }

        /// <summary>
        /// With needSet true, each cell whose moveY is above 0 sends its first child moveY rows
        /// lower. For example, cell 3 (row 0) with moveY 2 goes to cell 3 + 16 = 19. With needSet
        /// false the piece only tweens down inside its own cell. Every cell's moveY is reset to 0
        /// afterwards.
        /// </summary>
        private void doDrop(bool needSet = true)
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                YaochiItemView yaochiItemView = allItems[i].Get<YaochiItemView>();
                if (yaochiItemView.moveY > 0)
                {
                    int childCount = yaochiItemView.transform.childCount;
                    if (childCount > 0)
                    {
                        // Reparenting is deferred by a timer in dropItem, so during this loop each
                        // cell still holds only its original piece at child 0.
                        GameObject item = yaochiItemView.transform.GetChild(0).gameObject;
                        int dropY = yaochiItemView.moveY;
                        int index = needSet ? (i + dropY * 8) : (i + (dropY - 2) * 8);
                        dropItem(item, needSet ? allItems[index].transform : null, dropY, needSet);
                    }
                    
                }
                yaochiItemView.moveY = 0;
            }
        }

        /// <summary>
        /// 掉落物品
        /// </summary>
        private void dropItem(GameObject item, Transform parent, int dtY, bool needSet = true)
        {
            float nigthttY = 0;
            if (needSet)
            {
                nigthttY = -dtY * 60 + itemDtY;
                int index = Timer.create(delegate () { item.setParent(parent,true); item.transform.localPosition = new Vector3(itemDtX, itemDtY, 0); }, dropItemTime+0.2f);
                timerIndexList.Add(index);
            }
            else
            {
                nigthttY = itemDtY;
            }
            //// Tween the object
            Hashtable ht = new Hashtable();
            ht.Add("y", nigthttY);
            ht.Add("islocal", true);
            ht.Add("time",dropItemTime);
            ht.Add("delay", 0);
            ht.Add("easeType", iTween.EaseType.linear);
            iTween.MoveTo(item, ht);
            int index1 = Timer.create(delegate () { SkeletonAnimation ani = item.GetComponent<SkeletonAnimation>();
            Spine.AnimationState tempState = ani.state; tempState.SetAnimation(0, "idle2", false); }, dropItemTime-0.2f);
            timerIndexList.Add(index1);
        }

        /// <summary>
        /// 执行消除
        /// </summary>
        private void doClear(YaochiResultVo vo)
        {
            float checkTime = 0;
            float flytime = 0;
            for (int i = 0; i < vo.destory_items.Count; i++)
            {
                checkTime = i * clearTime;
                flytime = (i + 1) * clearTime;
                List<YaochiResultVoDestroyItems> group = new List<YaochiResultVoDestroyItems>();
                group = vo.destory_items[i];
                YaochiResultVoRewards reward = vo.rewards[i];
                int index = Timer.create(delegate () {
                    for (int j = 0; j < group.Count; j++)
                    {
                        YaochiResultVoDestroyItems tempVo = group[j];
                        for (int n = 0; n < allItems.Count; n++)
                        {
                            YaochiItemView itemView = allItems[n].Get<YaochiItemView>();
                            // Matched cells play the clear effect, and every cell above in the
                            // same column (smaller row index) gains one in moveY. Clearing rows 5
                            // and 6 of column 2 gives the row-3 cell in that column a moveY of 2,
                            // which the next round's doDrop uses.
                            if (itemView.indexX == tempVo.row_index && itemView.indexY == tempVo.col_index)
                            {
                                itemView.moveY = 0;
                                itemView.showClearEffect();
                            }
                            else if (itemView.indexX < tempVo.row_index && itemView.indexY == tempVo.col_index)
                            {
                                itemView.moveY++;
                            }
                        }
                    }
                }, checkTime);
                int index1 = Timer.create(delegate () { showFlyItem(getClearMidPos(group), group[0].item_id, group.Count, reward.reward_gold);
                showFlyGold(getClearMidPos(group), reward.reward_gold); }, flytime);
                timerIndexList.Add(index);
                timerIndexList.Add(index1);
            }
        }

        /// <summary>
        /// Shows the cancel-auto button in auto mode and the start button otherwise; nothing
        /// changes if either reference is missing.
        /// </summary>
        private void isBtnAuto(bool auto)
        {
            if (cancelAutoBtn != null && startPlayBtn != null)
            {
                cancelAutoBtn.SetActive(auto);
                startPlayBtn.SetActive(!auto);
                startPlayBtn.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Each bet level is mapped to its gold_bet through the chip settings, and the total is the
        /// plain sum of the five.
        /// </summary>
        public void refreshBetNum()
        {
            int bet1 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Bet1Lv).gold_bet;
            int bet2 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Bet2Lv).gold_bet;
            int bet3 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Bet3Lv).gold_bet;
            int bet4 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Bet4Lv).gold_bet;
            int bet5 = AppSettings.GameConfigXiaoChipSettings.Get(Model<YaochiModel>.Self.Bet5Lv).gold_bet;
            bet1Num.text = bet1.ToString();
            bet2Num.text = bet2.ToString();
            bet3Num.text = bet3.ToString();
            bet4Num.text = bet4.ToString();
            bet5Num.text = bet5.ToString();
            AllBetNum.text = (bet1 + bet2 + bet3 + bet4 + bet5).ToString();
        }

        /// <summary>
        /// Returns the local position of the cell at row_index * 8 + col_index, taken from the
        /// group's entry at index 1; an empty group gives the zero vector.
        /// </summary>
        private Vector3 getClearMidPos(List<YaochiResultVoDestroyItems> group)
        {
            Vector3 pos = new Vector3();
            if(group.Count > 0)
            {
                pos = allItems[group[1].row_index * 8 + group[1].col_index].transform.localPosition;
            }
            return pos;
        }

        /// <summary>
        /// 显示飞的金币
        /// </summary>
        private void showFlyGold(Vector3 startPos, long goldNum)
        {
            flyGold.transform.localPosition = startPos;
            YaochiFlyItemView tempItemView = flyGold.Get<YaochiFlyItemView>();
            tempItemView.GetGold = goldNum;
            flyGold.SetActive(true);
            float tempY = startPos.y + 100;

            Hashtable ht = new Hashtable();
            ht.Add("y", tempY);
            ht.Add("islocal", true);
            ht.Add("time", 0.5f);
            ht.Add("delay", 0);
            ht.Add("oncomplete", "onFlyEnd");
            ht.Add("oncompletetarget", base.gameObject);
            ht.Add("easeType", iTween.EaseType.easeOutCubic);
            iTween.MoveTo(flyGold, ht);
        }

        private void onFlyEnd()
        {
            flyGold.SetActive(false);
        }

        /// <summary>
        /// Chooses curve parameters by the start position's x band (33–93, 93–213, 213–333, else)
        /// and y band (-35 to -95, -95 to -215, -215 to -335, else). It then builds the three
        /// control points Update interpolates. For example, with targetPos (0,-110), a start of
        /// (60,-60) and rateArr[3] = 2: x1 = 60, y1 = -10, x2 = 30, y2 = 20, x3 = 100 and y3 =
        /// -110.
        /// </summary>
        private void showFlyItem(Vector3 startPos, int itemIndex, int itemCount, long goldNum)
        {
            float x1Rate = 1f;
            float y1Rate = 1f;
            float y2Num = 0f;//(中间点y的公式 = （目标点y + y2Num）)
            float x3Num = 0f;//(中间点x的公式 = （目标点y + x3Num）)
            float y3Num = 0f;//(目标点y的公式 = （目标点y + y3Num）)


            if (startPos.x >= 33 && startPos.x <= 93)
            {
                if (startPos.y <= -35 && startPos.y >= -95)
                {
                    y1Rate = rateArr[4];
                    x1Rate = rateArr[3];
                    y2Num = 20;
                    x3Num = 50;
                    y3Num = 50;
                }
                else if (startPos.y < -95 && startPos.y >= -215)
                {
                    y1Rate = rateArr[4];
                    x1Rate = rateArr[3];
                    y2Num = 0;
                    x3Num = 20;
                    y3Num = 50;
                }
                else if (startPos.y < -215 && startPos.y >= -335)
                {
                    y1Rate = rateArr[4];
                    x1Rate = rateArr[3];
                    y2Num = -30;
                    x3Num = 10;
                    y3Num = 50;
                }
                else
                {
                    y1Rate = rateArr[4];
                    x1Rate = rateArr[4];
                    y2Num = -20;
                    x3Num = 20;
                    y3Num = 100;
                }
            }
            else if (startPos.x > 93 && startPos.x <= 213)
            {
                if (startPos.y <= -35 && startPos.y >= -95)
                {
                    y1Rate = rateArr[6];
                    x1Rate = rateArr[3];
                    y2Num = 50;
                    x3Num = 50;
                    y3Num = 50;
                }
                else if (startPos.y < -95 && startPos.y >= -215)
                {
                    y1Rate = rateArr[6];
                    x1Rate = rateArr[3];
                    y2Num = 0;
                    x3Num = 50;
                    y3Num = 50;
                }
                else if (startPos.y < -215 && startPos.y >= -335)
                {
                    y1Rate = rateArr[5];
                    x1Rate = rateArr[3];
                    y2Num = -30;
                    x3Num = 50;
                    y3Num = 50;
                }
                else
                {
                    y1Rate = rateArr[6];
                    x1Rate = rateArr[4];
                    y2Num = 50;
                    x3Num = 20;
                    y3Num = 150;
                }
            }
            else if (startPos.x > 213 && startPos.x <= 333)
            {
                if (startPos.y <= -35 && startPos.y >= -95)
                {
                    y1Rate = rateArr[6];
                    x1Rate = rateArr[3];
                    y2Num = 50;
                    x3Num = 80;
                    y3Num = 50;
                }
                else if (startPos.y < -95 && startPos.y >= -215)
                {
                    y1Rate = rateArr[7];
                    x1Rate = rateArr[4];
                    y2Num = 0;
                    x3Num = 100;
                    y3Num = 50;
                }
                else if (startPos.y < -215 && startPos.y >= -335)
                {
                    y1Rate = rateArr[6];
                    x1Rate = rateArr[4];
                    y2Num = -30;
                    x3Num = 120;
                    y3Num = 100;
                }
                else
                {
                    y1Rate = rateArr[7];
                    x1Rate = rateArr[5];
                    y2Num = 50;
                    x3Num = 50;
                    y3Num = 240;
                }
            }
            else
            {
                if (startPos.y <= -35 && startPos.y >= -95)
                {
                    y1Rate = rateArr[7];
                    x1Rate = rateArr[3];
                    y2Num = 50;
                    x3Num = 120;
                    y3Num = 50;
                }
                else if (startPos.y < -95 && startPos.y >= -215)
                {
                    y1Rate = rateArr[8];
                    x1Rate = rateArr[3];
                    y2Num = 0;
                    x3Num = 100;
                    y3Num = 50;
                }
                else if (startPos.y < -215 && startPos.y >= -335)
                {
                    y1Rate = rateArr[8];
                    x1Rate = rateArr[4];
                    y2Num = -10;
                    x3Num = 120;
                    y3Num = 120;
                }
                else
                {
                    y1Rate = rateArr[8];
                    x1Rate = rateArr[5];
                    y2Num = 50;
                    x3Num = 80;
                    y3Num = 260;
                }
            }
            // The speed multiplier comes from the same table lookup, so different start cells fly
            // at different speeds.
            currentSpeed = y1Rate * moveSpeed;
			tempPos = startPos;

            x1 = startPos.x;
            y1 = startPos.y + y3Num;

            // x1Rate must not be 1 here unless the start already equals the target x, or x2 equals
            // x1 and the curve in Update divides by zero.
            x2 = targetPos.x + (startPos.x - targetPos.x) / x1Rate;
            y2 = y2Num;

            x3 = targetPos.x + x3Num + 50;
            y3 = targetPos.y;

            flyItem.transform.localPosition = tempPos;
            needFly = true;

            YaochiFlyItemView tempItemView = flyItem.Get<YaochiFlyItemView>();
            tempItemView.ItemId = itemIndex;
            tempItemView.ItemCount = itemCount;

            // The reward is recorded now, but it only appears in the list when the flight ends and
            // showGetItem rebuilds it.
            YaochiFlyItemView yaochiFlyItemView = new YaochiFlyItemView();
            yaochiFlyItemView.isGray = (goldNum == 0);
            yaochiFlyItemView.ItemId = itemIndex;
            yaochiFlyItemView.ItemCount = itemCount;
            yaochiFlyItemView.GetGold = goldNum;
            currentGetList.Add(yaochiFlyItemView);

            flyItem.SetActive(true);
        }

        /// <summary>
        /// Removes old entries but keeps the first child, then clones the "icon" template once per
        /// recorded reward, newest first, and recomputes the gold total. Destroy is deferred to the
        /// end of the frame and clones are named with a "(Clone)" suffix, so Find("icon") still
        /// returns the template here.
        /// </summary>
        private void showGetItem()
        {
            int childCount = getItemContent.transform.childCount;
            for (int i = 1; i < childCount; i++)
            {
                GameObject obj = getItemContent.transform.GetChild(i).gameObject;
                Destroy(obj);
            }

            currentGetGoldNum = 0;//记录下当前消除轮次总钱数
            for(int i = currentGetList.Count - 1; i >= 0; i--)
            {
                GameObject obj = getItemContent.transform.Find("icon").gameObject;
                GameObject tempGo = Instantiate(obj);
                tempGo.setParent(getItemContent.transform, true);
                YaochiFlyItemView tempView = tempGo.Get<YaochiFlyItemView>();
                tempView.isGray = currentGetList[i].isGray;
                tempView.ItemId = currentGetList[i].ItemId;
                tempView.ItemCount = currentGetList[i].ItemCount;
                tempGo.SetActive(true);
                currentGetGoldNum = currentGetGoldNum + currentGetList[i].GetGold;
            }
            CurrentGetGoldText.text = currentGetGoldNum.ToString();
            betYaochiText.text = currentGetGoldNum.ToString();
            winNum.text = currentGetGoldNum.ToString();
        }

        /// <summary>
        /// 显示变大动画
        /// </summary>
        private void showScaleItem(YaochiResultVo vo)
        {
            //刷新所有物品图片
            for (int i = 0; i < allItems.Count; i++)
            {
                YaochiItemView yaochiItemView = allItems[i].Get<YaochiItemView>();
                yaochiItemView.ItemId = vo.init_items[i];
                allItems[i].transform.localScale = new Vector3(0,0,0);
                allItems[i].gameObject.SetActive(true);
            }
            //控制所有物品变大效果
            for (int i = 0; i < allItems.Count; i++)
            {
                YaochiItemView yaochiItemView = allItems[i].Get<YaochiItemView>();
                yaochiItemView.moveY = 0;
                if (yaochiItemView.indexX >= 3 && yaochiItemView.indexX <= 4 && yaochiItemView.indexY >= 3 && yaochiItemView.indexY <= 4)
                {
                    yaochiItemView.showScaleEffect(0.35f);
                }
                else if ((yaochiItemView.indexX >= 1 && yaochiItemView.indexX <= 2 && yaochiItemView.indexY >= 1 && yaochiItemView.indexY <= 6) ||
                    (yaochiItemView.indexX >= 5 && yaochiItemView.indexX <= 6 && yaochiItemView.indexY >= 1 && yaochiItemView.indexY <= 6) ||
                    (yaochiItemView.indexY >= 1 && yaochiItemView.indexY <= 2 && yaochiItemView.indexX >= 1 && yaochiItemView.indexX <= 6) ||
                    (yaochiItemView.indexY >= 5 && yaochiItemView.indexY <= 6 && yaochiItemView.indexX >= 1 && yaochiItemView.indexX <= 6))
                {
                    yaochiItemView.showScaleEffect(0.7f);
                }
                else
                {
                    yaochiItemView.showScaleEffect(1.05f);
                }
            }
        }

        /// <summary>
        /// Values below 0.1 save 0 and anything else saves 1.
        /// </summary>
        private void isSkipAnim(float val)
        {
            YaochiModel.Self.saveSkipMark2Local(val < 0.1f ? 0 : 1);
        }

        private void payFinish()
        {
            updateCoin();
        }

        public void updateCoin(bool isBegin = false)
        {
        }

        /// <summary>
        /// Toggles the skip marker's visibility and saves 1 when shown and 0 when hidden, matching
        /// the SkipAnim check in initView.
        /// </summary>
        public void skipAnimFun()
        {
            if (skipAnim.activeSelf)
            {
                skipAnim.SetActive(false);
                YaochiModel.Self.saveSkipMark2Local(0);
            }
            else
            {
                skipAnim.SetActive(true);
                YaochiModel.Self.saveSkipMark2Local(1);
            }
        }

        /// <summary>
        /// Cancels every timer id recorded so far for this view.
        /// </summary>
        private void clearAllTimer()
        {
            for (int i = 0; i < timerIndexList.Count; i++)
            {
                Timer.cancle(timerIndexList[i]);
            }
        }
    }
}
