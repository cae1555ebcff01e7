/*
 * Runs a five-column, three-row fruit slot screen: it picks bet and line levels, charges or uses
 * free spins, asks the server for a result and animates the columns until they land on it. doStart
 * sends the request, and its callback loads the 15 result cards into the columns and sets
 * isStartRun, which lets FixedUpdate spin every column and then stop them one after another. Each
 * column reports FRUIT_CARD_TURN_FINISH; after the fifth, the winning lines are drawn and a short
 * timer calls trunCardFinish, which shows the reward view and, in auto mode, schedules the next
 * spin. The flags isAllowStart, isRuning, isStartRun and isFinishEFFECT_ANI_VIEW, shared across
 * these handlers, keep a new spin from starting while one is still running or its reward effects
 * are playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;
using FrameWork.Core;
using Spine.Unity;

namespace Monster
{
    public class LuckyFruitView : View
    {
        public int a = 123;
        public Text goldNum;
        public Image goldRankImg1;
        public Image goldRankImg2;
        public Image goldRankImg3;
        public Image processImg;
        public Text UserVipText;
        public Text UserNameText;
        public NumberChangeer UserCoinValueText;
        public Text userRewardGoldNum;
        public Image userIcon;
        public Image userIconFrame;
        public GameObject unLockTip;
        public Text autoBtnFreeCountText;
        public Text freeBtnFreeCountText;
        public Text goldLevel;
        public Text lineLevel;
        /// <summary>
        /// Index into the bet settings table, not a coin amount; doStart multiplies its gold_bet by
        /// currentLineLevel to get the cost.
        /// </summary>
        private int currentGoldLevel;
        /// <summary>
        /// Number of active pay lines, kept in the range 1 to 9 by the increment and decrement
        /// handlers.
        /// </summary>
        private int currentLineLevel;
        /// <summary>
        /// True while auto-spin is on; trunCardFinish and delayAutoStart read it to decide whether
        /// to chain the next spin.
        /// </summary>
        private bool isAuto = false;
        public GameObject freeBtn;
        public GameObject autoBtn;
        public GameObject normalBtn;
        public GameObject autoFreeBtn;
        public FruitListCol FruitCol1;
        public FruitListCol FruitCol2;
        public FruitListCol FruitCol3;
        public FruitListCol FruitCol4;
        public FruitListCol FruitCol5;
        public GameObject flyGoldGob;
        /// <summary>
        /// False from the moment a spin starts until the reward animation reports it has finished,
        /// and the first guard in doStart reads it.
        /// </summary>
        protected bool isFinishEFFECT_ANI_VIEW;
        public GameObject ResultItemEffect;
        public GameEffectComponent rv1;
        public GameEffectComponent rv2;
        public GameEffectComponent rv3;
        public GameEffectComponent rv4;
        public GameEffectComponent rv5;
        /// <summary>
        /// Whichever of rv1, rv2, rv3 or rv5 was shown last; trunCardFinish reads its flyGoldTime
        /// to time the next auto spin.
        /// </summary>
        private GameEffectComponent currentRewardView;
        public Text fruitBetGoldText;
        private GameObject FruitItems;
        /// <summary>
        /// Countdown in seconds of free spinning before checkStop begins stopping columns;
        /// resetToStart sets it back to 0.8.
        /// </summary>
        private float runSecond = 0.8f;
        /// <summary>
        /// Set only in the server callback of doStart, so FixedUpdate spins columns only after a
        /// result exists; the level handlers and FRUIT_CLOSE are blocked while it is true.
        /// </summary>
        private bool isStartRun = false;
        /// <summary>
        /// Cleared when a spin starts and set again only once its rewards are fully shown, so it is
        /// the main gate against overlapping spins.
        /// </summary>
        private bool isAllowStart = true;
        /// <summary>
        /// Set at the start of doStart before the server call, so a second request cannot be sent
        /// while the first is pending.
        /// </summary>
        private bool isRuning = false;
        private bool isFInish = false;
        /// <summary>
        /// Counts columns that have finished turning in this spin; the win lines are shown when it
        /// reaches five.
        /// </summary>
        private int finishRowCount = 0;
        /// <summary>
        /// Counts spinning ticks; FixedUpdate stops incrementing it after it passes 10000.
        /// </summary>
        private long setpIndex = 0;
        /// <summary>
        /// Counts ticks since stopping began; checkStop compares it with multiples of 25 to stop
        /// the columns in order.
        /// </summary>
        private long stopSetpIndex = 0;
        public GameObject LinePrefab;
        private List<FruitListCol> fruitColList = new List<FruitListCol>();
        public GameObject maskPrefab;
        public Canvas LineCanvas;
        private int canvasLayer;
        private List<int> itemIdList;
        /// <summary>
        /// Line objects turned on at the start of a spin, so clearRewardView can switch exactly
        /// those off again.
        /// </summary>
        private List<GameObject> lineBody = new List<GameObject>();
        /// <summary>
        /// The 15 cards built from the latest server result, row by row; it stays null until the
        /// first spin, which is why the clear methods check for null.
        /// </summary>
        private List<GameObject> rewardResultCardList;
        /// <summary>
        /// Seconds the win lines stay on screen before trunCardFinish runs; only counted down while
        /// isSHowLineEffectOnce is true.
        /// </summary>
        private float lineShowEffectTime = 0.0f;
        private bool isSHowLineEffectOnce = false;
        private Vector3 orgFlyGoldPos;
        private long beforeRewardGoldNum = 0;
        /// <summary>
        /// When true and no spin is running, FixedUpdate cycles the highlight through each winning
        /// line in turn.
        /// </summary>
        private bool isForeachShowLightItem = false;
        /// <summary>
        /// Time left before foreachShowLightItem moves its highlight to the next winning line.
        /// </summary>
        private float onceLightLastEffectTime = 0.0f;
        /// <summary>
        /// Round-robin counter into rewardList for the highlight cycle; it is reset to 0 whenever a
        /// spin starts.
        /// </summary>
        private int lightIndex = 0;
        /// <summary>
        /// Seconds the selected bet lines stay visible after a spin starts before clearRewardView
        /// hides them.
        /// </summary>
        private float showLineProptTime = 0.0f;

        protected override void Awake()
        {
            // Takes a new sorting order from the UI manager; the result cards get this value
            // through setLayer, and the line canvas is placed two orders above it.
            canvasLayer = UIManager.Self.increaseOrder(false);
            LineCanvas.sortingOrder = canvasLayer + 2;

            itemIdList = new List<int>();
            showLineProptTime = 0.0f;
            lineShowEffectTime = 0.0f;
            isSHowLineEffectOnce = false;
            isForeachShowLightItem = false;
            onceLightLastEffectTime = 0.0f;
            lightIndex = 0;
            beforeRewardGoldNum = 0;
            isFinishEFFECT_ANI_VIEW = true;

            maskPrefab.SetActive(false);

            // The fields above are set before base.Awake runs, and the init calls run after it and
            // after the controller registers the view.
            base.Awake();

            NewFruitCtrl.Self.addView(this);

            // initComponent must come before initView, because reflushFruitItem in initView reads
            // fruitColList and FruitItems, which initComponent fills.
            initData();
            initComponent();
            initEvent();
            initView();
        }

        private void initData()
        {
            udpateUserRewardGoldNumText(UserLuckyFruitModel.Self.Vo.before_win_gold);
        }

        /// <summary>
        /// Unlocks up to three reward badges by total spend and sizes the progress bar in bands:
        /// below the mini cost the width is 0 to 40, then it starts at 40, 130 and 230 for the
        /// mini, medium and big tiers. For example, with a mini cost of 10000 and a spend of 5000,
        /// the last branch gives 5000 / 10000 * 40 = 20 and all three badges stay locked.
        /// </summary>
        private void updataGoldRank()
        {
            float spend_gold = UserLuckyFruitDataRedModel.Self.Vo.spend_gold;

            var miniLevel = ConfigLuckyFruitRewardModel.Self.getDataById(100801);
            var mediumLevel = ConfigLuckyFruitRewardModel.Self.getDataById(100802);
            var bigLevel = ConfigLuckyFruitRewardModel.Self.getDataById(100803);
            
            float processNum = 0;
            if (spend_gold >= bigLevel.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = true;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg3.Get<ClickEvent>().enabled = true;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(true);

                // Past the big tier the width starts at 230 and grows by 40 for each 10000000000
                // of spend.
                processNum = 230 + (spend_gold / 10000000000f) * 40;
            }
            else if (spend_gold < bigLevel.gold_cost && spend_gold >= mediumLevel.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = true;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                processNum = 130 + (spend_gold / bigLevel.gold_cost) * 100;
            }
            else if (spend_gold < mediumLevel.gold_cost && spend_gold >= miniLevel.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = false;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                processNum = 40 + (spend_gold / mediumLevel.gold_cost) * 90;
            }
            else
            {
                goldRankImg1.Get<ClickEvent>().enabled = false;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg2.Get<ClickEvent>().enabled = false;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                processNum = (spend_gold / miniLevel.gold_cost) * 40;
            }
            
            // Only the width changes; the bar height stays fixed at 14.
            processImg.Get<RectTransform>().sizeDelta = new Vector2(processNum, 14);
            // The spend is cast to long for the short-number text, so any fractional part is
            // dropped.
            goldNum.text = Functions.convertLongNum2ShortStr((long)spend_gold, 6);
        }
        
        /// <summary>
        /// Shows the given amount as plain digits and makes sure the label is visible.
        /// </summary>
        private void udpateUserRewardGoldNumText(long rewardGold)
        {
            userRewardGoldNum.gameObject.SetActive(true);
            userRewardGoldNum.text = rewardGold + "";
        }

        /// <summary>
        /// Turning on auto updates the buttons first, then tries a spin right away.
        /// </summary>
        private void startToAuto()
        {
            isAuto = true;
            updateBtnStatus();
            doStart();
        }

        /// <summary>
        /// Turning off auto does not stop a spin in progress; it only keeps delayAutoStart and
        /// trunCardFinish from chaining another one.
        /// </summary>
        private void cancleAuto()
        {
            isAuto = false;
            updateBtnStatus();
        }

        private void preRemoveRewardViewToCardList()
        {
            foreach (var item in rewardResultCardList)
            {
                item.GetComponent<FruitItem>().HideDelete = true;
            }
        }

        /// <summary>
        /// Builds one card per server id and pushes three into each column. The list is row-major
        /// with five per row, so column c gets indices 10+c, 5+c and c, bottom row first.
        /// ViewOrderId runs from 1 to 15 in the same order, and line rules look cards up by that
        /// id. The list needs at least 15 entries.
        /// </summary>
        private void rewardViewToCardList(List<int> resultView)
        {
            List<int> list = resultView;
            // Every column marks its current cards before the result cards are added.
            fruitColList[0].setDeleteFlag();
            fruitColList[1].setDeleteFlag();
            fruitColList[2].setDeleteFlag();
            fruitColList[3].setDeleteFlag();
            fruitColList[4].setDeleteFlag();
            rewardResultCardList = new List<GameObject>();
            for (int i = 0; i <= list.Count - 1; i++)
            {
                var item = createFruitItem(list[i]);
                var fi = item.GetComponent<FruitItem>();
                fi.IsResultItem = true;
                fi.ViewOrderId = i+1;
                fi.setLayer(canvasLayer);
                rewardResultCardList.Add(item);
            }

            // Even columns (0, 2, 4) get true and odd ones false, the same pattern
            // reflushFruitItem uses through j % 2 == 0.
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
        
        private void showRuleItemLight()
        {
            foreach (var item in UserLuckyFruitRewardModel.Self.Vo.rewardList)
            {
                var itemCount = item.line_count;
                var config = AppSettings.GameConfigLuckyFriutLineSettings.Get(item.line_rule_id);
                var lineArr = config.line_rule.Split(',');
                foreach (var idIndex in lineArr)
                {
                    if (itemCount-- > 0)
                    {
                        var fiie = getFruit(int.Parse(idIndex));
                        fiie.showItemLightEffect();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Linear search of the result cards by ViewOrderId; it returns null when no card has that
        /// id.
        /// </summary>
        private FruitItem getFruit(int orderId)
        {
            foreach (var item in rewardResultCardList)
            {
                var fiie = item.GetComponent<FruitItem>();
                if (fiie.ViewOrderId == orderId)
                {
                   return fiie;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts the spin state back to idle after cards finish turning. The mask stays on in auto
        /// mode so the screen stays blocked between chained spins.
        /// </summary>
        private void resetToStart()
        {
            isSHowLineEffectOnce = false;
            isRuning = false;
            isStartRun = false;
            if(!isAuto)
            {
                maskPrefab.SetActive(false);
            }
            
            isFInish = false;
            finishRowCount = 0;
            setpIndex = 0;
            stopSetpIndex = 0;
            runSecond = 0.8f;
            // Old cards are deleted before reflushFruitItem creates a new set, and resetData runs
            // last on the refilled columns.
            flushFruitColList();
            reflushFruitItem();
            foreach (var item in fruitColList)
            {
                item.resetData();
            }
        }

        private void flushFruitColList()
        {
            foreach (var item in fruitColList)
            {
                item.deleteOldCard();
            }
        }

        private void USER_COIN_C2S_AskSave()
        {
            updateFruitUserInfo();
        }

        /// <summary>
        /// Each column sends this once it finishes turning; the fifth call draws the winning lines
        /// and starts the 1.5 s timer that FixedUpdate uses to call trunCardFinish.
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

        private void FRUIT_CANCLE_AUTO(object obj)
        {
            cancleAuto();
        }

        private bool checkRuning()
        {
            return isStartRun;
        }
        
        /// <summary>
        /// Ignored while a spin is running. The line count wraps from 9 back to 1, so pressing it
        /// at 9 gives 1.
        /// </summary>
        private void FRUIT_INCRET_LINE_LEVEL(object obj)
        {
            if (checkRuning())
            {
                return;
            }
            isForeachShowLightItem = false;
            clearRewardView();
            // Each change goes through updateLineTextView, which saves the new level and redraws
            // the selected lines.
            if (currentLineLevel + 1 <= 9)
            {
                currentLineLevel++;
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
        /// Same as the increment, wrapping downward: 1 goes to 9.
        /// </summary>
        private void FRUIT_DISCRET_LINE_LEVEL(object obj)
        {
            if (checkRuning())
            {
                return;
            }
            isForeachShowLightItem = false;
            clearRewardView();
            if (currentLineLevel - 1 >= 1)
            {
                currentLineLevel--;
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
        /// Moves up one bet level only if a config exists for it and the player has either reached
        /// that level or spent at least its total_gold; in every other case it wraps back to level
        /// 1.
        /// </summary>
        private void FRUIT_INCRET_GOLD_LEVEL(object obj)
        {
            if (checkRuning())
            {
                return;
            }
            var config = AppSettings.GameConfigLuckyFriutBetSettings.Get(this.currentGoldLevel + 1);
            if (config != null)
            {
                if (UserLuckyFruitDataRedModel.Self.Vo.curr_level >= this.currentGoldLevel + 1 ||
                    UserLuckyFruitDataRedModel.Self.Vo.all_spend_gold >= config.total_gold)
                {
                    this.currentGoldLevel = this.currentGoldLevel + 1;
                    updateLineTextView();
                }
                else
                {
                    this.currentGoldLevel = 1;
                    updateLineTextView();
                }
            }
            else
            {
                this.currentGoldLevel = 1;
                updateLineTextView();
            }
            GameAudio.playJoyConditionAudio(currentGoldLevel);
        }

        /// <summary>
        /// Moves down one bet level when a config exists for it; when there is none, it jumps to
        /// the player's curr_level, so pressing it at the lowest level wraps to the highest level
        /// the player has unlocked.
        /// </summary>
        private void FRUIT_DISCRET_GOLD_LEVEL(object obj)
        {
            if (checkRuning())
            {
                return;
            }
            var config = AppSettings.GameConfigLuckyFriutBetSettings.Get(this.currentGoldLevel - 1);
            if (config != null)
            {
                this.currentGoldLevel = this.currentGoldLevel - 1;
                updateLineTextView();
            }
            else
            {
                var lv = UserLuckyFruitDataRedModel.Self.Vo.curr_level;
                this.currentGoldLevel = lv;
                updateLineTextView();
            }
            GameAudio.playJoyConditionAudio(currentGoldLevel);
        }

        private void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
        {
            showFreeRewardView();
        }
        
        private void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
        {
        }
        
        private void GAME_PAYFINISH()
        {
            updateFruitUserInfo();
        }

        /// <summary>
        /// Removes each EventManager handler added in initEvent, so a destroyed view no longer
        /// receives them.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventManager.removeAction("HIDDEN_REWARD_EFFECT",HIDDEN_REWARD_EFFECT);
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
            EventManager.removeAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh",FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
            EventManager.removeAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh",FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
        }

        private void HIDDEN_REWARD_EFFECT()
        {
        }

        /// <summary>
        /// The long-press event carries the start command with an auto flag, which startGame checks
        /// before starting a spin.
        /// </summary>
        private void initEvent()
        {
            onEvent(GameEvent.TOUCH_LONG_PRESS, startGame);
            onEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS, () => updataGoldRank());
            EventManager.addAction("HIDDEN_REWARD_EFFECT",HIDDEN_REWARD_EFFECT);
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
            EventManager.addAction("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
            EventManager.addAction("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);
            
            EventManager.addAction("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh",FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
            EventManager.addAction("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh",FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
            EventManager.addAction("GAME_PAYFINISH", GAME_PAYFINISH);
            // The fly-gold object's starting position is captured here.
            orgFlyGoldPos = flyGoldGob.transform.position;
        }

        /// <summary>
        /// Runs after the free-spin reward view closes: with a gold win, cycling highlights start
        /// and the gold fly is triggered; otherwise the round simply finishes.
        /// </summary>
        private void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh()
        {
            if (UserLuckyFruitRewardModel.Self.isExistsReward())
            {
                isForeachShowLightItem = true;
                EventManager.dispatchEvent("FRUIT_SHOW_GOLD_FLY_ANI");
            }
            else
            {
                setFinish();
            }
        }

        /// <summary>
        /// Marks the reward animation as finished. A free-spin reward comes first and shows rv5;
        /// otherwise a gold win moves on to the fly animation, and no win finishes the round.
        /// </summary>
        private void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
        {
            isFinishEFFECT_ANI_VIEW = true;
            if (UserLuckyFruitRewardModel.Self.Vo.isRewardFree())
            {
                showFreeRewardView();
            }
            else if (UserLuckyFruitRewardModel.Self.isExistsReward())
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
            UIManager.Self.openModule("FruitRewardInfo");
        }

        /// <summary>
        /// Starts the highlight cycle, clears the lines drawn at once, then finishes through
        /// goldFlyFinish.
        /// </summary>
        private void FRUIT_SHOW_GOLD_FLY_ANI()
        {
            isForeachShowLightItem = true;
            clearRewardView();
            goldFlyFinish();
        }
        
        /// <summary>
        /// Refreshes the coin display from the player model and allows the next spin.
        /// </summary>
        private void setFinish()
        {
            updateFruitUserInfo();
            isAllowStart = true;
        }

        private void goldFlyFinish()
        {
            flyGoldGob.SetActive(false);
            setFinish();
        }


        private void hideAllLightItemEffect()
        {
            foreach (var item in rewardResultCardList)
            {
                var fiie = item.GetComponent<FruitItem>();
                fiie.hideLight();
            }
        }

        /// <summary>
        /// Runs every FixedUpdate while no spin is active. Every 1.5 s it hides all lines and
        /// highlights, then shows one winning line and lights its first line_count cards. For
        /// example, with three rewards lightIndex picks entries 0, 1, 2, 0 and so on, and a rule
        /// "1,7,13,9,5" with line_count 3 lights cards 1, 7 and 13.
        /// </summary>
        private void foreachShowLightItem()
        {
            if (UserLuckyFruitRewardModel.Self.Vo.rewardList.Count <= 0)
            {
                return;
            }

            onceLightLastEffectTime -= Time.deltaTime;
            if (onceLightLastEffectTime <= 0)
            {
                onceLightLastEffectTime = 1.5f;
                hideAllFruitProptLine();
                hideAllLightItemEffect();
                
                // The modulo keeps lightIndex, which keeps growing, within the list.
                var item = UserLuckyFruitRewardModel.Self.Vo.rewardList[lightIndex % UserLuckyFruitRewardModel.Self.Vo.rewardList.Count];
                var itemCount = item.line_count;
                var config = AppSettings.GameConfigLuckyFriutLineSettings.Get(item.line_rule_id);
                var lineArr = config.line_rule.Split(',');
                //展示对应相线
                showOnlyFruitProptLine(item.line_rule_id);

                foreach (var idIndex in lineArr)
                {
                    if (itemCount-- > 0)
                    {
                        var fiie = getFruit(int.Parse(idIndex));
                        fiie.showItemLightEffect();
                    }
                    else
                    {
                        break;
                    }
                }

                lightIndex++;
            }
        }

        private void showCurrentChooseLineItems(bool isDoStart)
        {
            showFruitProptLine(currentLineLevel, isDoStart);
        }

        /// <summary>
        /// Starts one spin. Coins are checked only when there are no free spins, and the cost is
        /// gold_bet times the line count; for example, 100 per line on 9 lines costs 900. The coin
        /// shown drops at once through updateFruitUserInfo, and the result cards and spinning start
        /// only in the server callback.
        /// </summary>
        private void doStart()
        {
            // This first gate returns only when both flags block a start; the isAllowStart check
            // after the clears still stops a start while the previous round is unfinished.
            if (!isAllowStart && !isFinishEFFECT_ANI_VIEW)
            {
                return;
            }
            
            if (isRuning)
            {
                return;
            }
            int spendGold = AppSettings.GameConfigLuckyFriutBetSettings.Get(currentGoldLevel).gold_bet * currentLineLevel;
            // Without enough coins, auto mode is turned off and the mask is removed, so the player
            // is not left locked out.
            if (UserLuckyFruitModel.Self.Vo.free_count <= 0 &&
                !PlayerModel.Self.isCoinEnough(spendGold, 0, true))
            {
                if (isAuto)
                {
                    cancleAuto();
                }
                maskPrefab.SetActive(false);
                return;
            }

            // Old lines, highlights and card animations are cleared even when the isAllowStart
            // check below then returns.
            clearRewardView();
            clearItemSpine();
            if (!isAllowStart)
            {
                return;
            }

            isFinishEFFECT_ANI_VIEW = false;
            isRuning = true;
            unLockTip.SetActive(false);
            lightIndex = 0;
            isForeachShowLightItem = false;
            showLineProptTime = 0.5f;
            // In auto mode the selected lines are not flashed at each spin start.
            if (!isAuto)
            {
                showCurrentChooseLineItems(true);
            }

            // Cleared before the request is sent, and set again only by setFinish, trunCardFinish
            // or delayAutoStart once the round ends.
            isAllowStart = false;
            // The free-spin counter on the button is lowered locally before the server replies.
            autoSubFreeViewCount();
            if (UserLuckyFruitModel.Self.Vo.free_count <= 0)
            {
                updateFruitUserInfo(spendGold);
            }
            UserLuckyFruitRewardModel.Self.sendStartReward(currentGoldLevel, currentLineLevel,
                () =>
                {
                    AudioManager.Self.playSound(E_SoundId.fruit_run);
                    if (spendGold > 0 && UserLuckyFruitModel.Self.Vo.free_count > 0)
                    {
                        spendGold = 0;
                    }

                    // The server result is loaded into the columns before isStartRun is set, so
                    // FixedUpdate never spins with the result cards missing.
                    rewardViewToCardList(UserLuckyFruitRewardModel.Self.Vo.view);
                    isStartRun = true;
                    maskPrefab.SetActive(true);
                });
        }

        /// <summary>
        /// The module closes only when no spin is running.
        /// </summary>
        private void FRUIT_CLOSE(object obj)
        {
            if (!isStartRun)
            {
                sendEvent(E_Cmd.closeModule, UIManager.Self.CurWin);
            }
        }

        /// <summary>
        /// obj1 is read as a bool auto flag and obj2 must be E_Cmd.FRUIT_START_RUN; any other
        /// command is ignored.
        /// </summary>
        private void startGame(object obj1, object obj2)
        {
            //should be (bool,E_Cmd) object
            if (!(obj2 is E_Cmd))
            {
                return;
            }

            // This local isAuto hides the field of the same name; the field changes only through
            // startToAuto.
            bool isAuto = (bool) obj1;
            E_Cmd noname = (E_Cmd) obj2;
            if (noname != E_Cmd.FRUIT_START_RUN)
            {
                return;
            }

            if (isAuto)
            {
                startToAuto();
                return;
            }

            doStart();
        }

        /// <summary>
        /// Hides every configured line, switches off the lines recorded at spin start and drops the
        /// result-card highlights.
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

            if (null != rewardResultCardList)
            {
                foreach (var item in rewardResultCardList)
                {
                    var fiie = item.GetComponent<FruitItem>();
                    fiie.hideLight();
                }
            }
        }
        
        private void clearItemSpine()
        {
            if (null != rewardResultCardList)
            {
                foreach (var item in rewardResultCardList)
                {
                    var fiie = item.GetComponent<FruitItem>();
                    fiie.clearItemSpine();
                }
            }
        }

        /// <summary>
        /// Copies the template child named "fruit_" plus the id under FruitItems, so each id needs
        /// a matching child there.
        /// </summary>
        private GameObject createFruitItem(int fruitId)
        {
            var item = FruitItems.transform.Find("fruit_" + fruitId).gameObject;
            return Instantiate(item);
        }

     
        /// <summary>
        /// Fills all five columns with cards. Each column gets a newly shuffled copy of the fruit
        /// id list and stops growing once it holds as many cards as there are ids. When
        /// before_result_view has entries, the first three cards pushed into a column come from the
        /// previous result, so the board reopens on it.
        /// </summary>
        private void reflushFruitItem()
        {
            itemIdList.Clear();
            foreach (var config in AppSettings.GameConfigLuckyFriutPowerSettings.GetAll())
            {
                itemIdList.Add(config.ID);
            }
            
            for (int j = 0; j < 5; j++)
            {
                itemIdList.Shuffle();
                int i = 0;
                foreach (var itemId in itemIdList)
                {
                    if (fruitColList[j].ItemList.Count >= itemIdList.Count)
                    {
                        break;
                    }
                    if (fruitColList[j].ItemList.Count < 3 && UserLuckyFruitModel.Self.Vo.before_result_view.Count > 0)
                    {
                        // pushItem stacks every column from the bottom, so each column takes
                        // rows 2, 1, 0, as the result cards are pushed. For example, j = 0 uses
                        // indices 10, 5, 0, and j = 1 uses indices 11, 6, 1.
                        // before_result_view needs all 15 entries.
                        int index = (2 - i) * 5 + j;
                        GameObject item = createFruitItem(UserLuckyFruitModel.Self.Vo.before_result_view[index]);
                        fruitColList[j].pushItem(item.GetComponent<FruitItem>(), j % 2 == 0);
                    }
                    else
                    {
                        GameObject item = createFruitItem(itemId);
                        fruitColList[j].pushItem(item.GetComponent<FruitItem>(), j % 2 == 0);
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Column order here fixes indexCol 0 to 4, and every loop over fruitColList relies on that
        /// order.
        /// </summary>
        private void initComponent()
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
        /// The first layout draws cards and labels without flashing lines; the spend bar is drawn
        /// once the data request returns.
        /// </summary>
        private void initView()
        {
            reflushFruitItem();
            updateBtnStatus();
            updateLineTextView(false);
           
            updateFruitUserInfo();


            //开始检查RED匹配
            UserLuckyFruitDataRedModel.Self.getInfo(()=>updataGoldRank());
            if (UserLuckyFruitDataRedModel.Self.showLuckyFruitInfo == 1)
            {
                // When the data model asks for it, the info module opens once, half a second
                // later.
                Timer.create(() =>
                {
                    UIManager.Self.openModule("LuckyFruitInfo");
                }, 0.5f, false, false, 1, null);
            }
        }

        /// <summary>
        /// A positive argument shows the coin count minus the pending bet before the server
        /// confirms it, and the result is held at a minimum of 0.
        /// </summary>
        private void updateFruitUserInfo(int virsualSpendGold = 0)
        {
            UserNameText.text = PlayerModel.Self.Vo.userName;
            UserVipText.text = "vip" + PlayerModel.Self.Vo.VipLv;
            if (virsualSpendGold > 0)
            {
                UserCoinValueText.Number = PlayerModel.Self.Vo.Gold - virsualSpendGold;
            }
            else
            {
                UserCoinValueText.Number = PlayerModel.Self.Vo.Gold;
            }

            if (UserCoinValueText.Number <= 0)
            {
                UserCoinValueText.Number = 0;
            }

            PlayerModel.Self.getUserIcon(userIcon,PlayerModel.Self.Vo.avatar,PlayerModel.Self.Vo.head_url);
            PlayerModel.Self.getUserIconBorder(userIconFrame,PlayerModel.Self.Vo.avatarBorder);
        }

        /// <summary>
        /// During free spins the bet and line levels are forced to the free-spin values. Otherwise,
        /// on the first call (line level 0) the saved levels are loaded, and if either is still 0
        /// the first bet config is used with 9 lines. Both levels are saved on every call.
        /// </summary>
        public void updateLineTextView(bool isShowLine = true)
        {
            if (UserLuckyFruitModel.Self.Vo.free_count > 0)
            {
                goldLevel.text =
                    AppSettings.GameConfigLuckyFriutBetSettings.Get(UserLuckyFruitModel.Self.Vo.free_gold_level).gold_bet +
                    "";
                lineLevel.text = UserLuckyFruitModel.Self.Vo.free_line_count + "";
                currentGoldLevel = UserLuckyFruitModel.Self.Vo.free_gold_level;
                currentLineLevel = UserLuckyFruitModel.Self.Vo.free_line_count;
            }
            else
            {
                if (currentLineLevel == 0)
                {
                    currentLineLevel = LuckyFruitModel.Self.getCurrentLineLevel();
                    currentGoldLevel = LuckyFruitModel.Self.getCurrentGoldLevel();
                    if (currentLineLevel == 0 || currentGoldLevel == 0)
                    {
                        // The loop reads only the first entry of the bet settings, then breaks.
                        foreach (var config in AppSettings.GameConfigLuckyFriutBetSettings.GetAll())
                        {
                            this.goldLevel.text = config.gold_bet + "";
                            this.lineLevel.text = 9 + "";
                            currentGoldLevel = config.ID;
                            currentLineLevel = 9;
                            break;
                        }
                    }
                }

                goldLevel.text = AppSettings.GameConfigLuckyFriutBetSettings.Get(currentGoldLevel).gold_bet + "";
                lineLevel.text = currentLineLevel + "";
            }

            LuckyFruitModel.Self.saveCurrentGoldLevel(currentGoldLevel);
            LuckyFruitModel.Self.saveCurrentLineLevel(currentLineLevel);
            if (isShowLine)
            {
                showCurrentChooseLineItems(false);
            }
        }

    

        /// <summary>
        /// Shows one of four buttons, chosen by whether auto is on and whether any free spins are
        /// left.
        /// </summary>
        public void updateBtnStatus()
        {
            if (isAuto)
            {
                if (UserLuckyFruitModel.Self.Vo.free_count > 0)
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
                if (UserLuckyFruitModel.Self.Vo.free_count > 0)
                {
                    showFreeBtn();
                }
                else
                {
                    showNormalBtn();
                }
            }
        }

        /// <summary>
        /// An empty button text means the free button has never been filled, so nothing is changed.
        /// </summary>
        private void autoSubFreeViewCount()
        {
            if (freeBtnFreeCountText.text == string.Empty)
            {
                return;
            }

            if (UserLuckyFruitModel.Self.Vo.free_count > 0)
            {
                var count = UserLuckyFruitModel.Self.Vo.free_count- 1;
                freeBtnFreeCountText.text = "" + count;
            }
        }

        private void showAutoFreeBtn()
        {
            autoBtn.SetActive(false);
            freeBtn.SetActive(false);
            normalBtn.SetActive(false);
            autoFreeBtn.SetActive(true);
            autoBtnFreeCountText.text = UserLuckyFruitModel.Self.Vo.free_count + "";
        }

        private void showFreeBtn()
        {
            autoBtn.SetActive(false);
            freeBtn.SetActive(true);
            normalBtn.SetActive(false);
            autoFreeBtn.SetActive(false);
            freeBtnFreeCountText.text = UserLuckyFruitModel.Self.Vo.free_count + "";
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

        /// <summary>
        /// Ends a spin after the line effect: it shows the reward view when there are winning
        /// lines, resets the columns and sets the reward label. In auto mode it chains the next
        /// spin after a delay: 1.0 s after a free-spin reward with no gold, 0 s with no win, and
        /// with a gold win either the reward view's flyGoldTime plus 1 s or 1.5 s, depending on the
        /// CtrlEffect setting. In manual mode, after a gold win the next spin is allowed only when
        /// the reward effect events finish.
        /// </summary>
        private void trunCardFinish()
        {
            if (!UserLuckyFruitRewardModel.Self.isExistsReward())
            {
                udpateUserRewardGoldNumText(0);
            }

            showLineRewardViewText();
            resetToStart();
            updateBtnStatus();
            beforeRewardGoldNum = UserLuckyFruitRewardModel.Self.Vo.all_view_reward_gold;
            udpateUserRewardGoldNumText(beforeRewardGoldNum);
            if (isAuto)
            {
                // A free-spin reward with no gold win shows rv5 and still schedules the next spin.
                if (UserLuckyFruitRewardModel.Self.Vo.isRewardFree() && !UserLuckyFruitRewardModel.Self.isExistsReward())
                {
                    showFreeRewardView();
                    StartCoroutine(delayAutoStart(1.0f));
                }
                else if (!UserLuckyFruitRewardModel.Self.isExistsReward())
                {
                    StartCoroutine(delayAutoStart(0.0f));
                }
                else
                {
                    GameSysConfigVo cfg = GameSysConfigModel.Self.CtrlEffect;
                    if (cfg != null && cfg.NumVal < 1)
                    {
                        // currentRewardView was set by showLineRewardViewText above, which sets it
                        // whenever rewardList is not empty.
                        GameEffectComponent component = currentRewardView.Get<GameEffectComponent>();
                        float delayTime = component.flyGoldTime + 1.0f;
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
                if (UserLuckyFruitRewardModel.Self.Vo.isRewardFree() && !UserLuckyFruitRewardModel.Self.isExistsReward())
                {
                    showFreeRewardView();
                    isAllowStart = true;
                }
                else if (!UserLuckyFruitRewardModel.Self.isExistsReward())
                {
                    isAllowStart = true;
                }
            }
        }

        /// <summary>
        /// Allows starting again after the delay and spins only if auto is still on, so cancelling
        /// auto during the wait stops the chain.
        /// </summary>
        private IEnumerator delayAutoStart(float delayTime = 1.0f)
        {
            if (delayTime > 0.0f)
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
        /// Chooses the reward view and sound from the ratio of winnings to spend: below 1 uses rv1,
        /// 1 to below 6 uses rv2, and 6 or more uses rv3. For example, 3000 won on 1000 spent gives
        /// 3 and rv2. If the spend is 0 the ratio stays 0 and rv1 is used.
        /// </summary>
        private void showLineRewardViewText()
        {
            if (UserLuckyFruitRewardModel.Self.Vo.rewardList.Count <= 0)
            {
                return;
            }

            double beishu = 0;
            if (UserLuckyFruitRewardModel.Self.Vo.all_spend_gold > 0)
            {
                beishu = UserLuckyFruitRewardModel.Self.Vo.all_view_reward_gold /
                         UserLuckyFruitRewardModel.Self.Vo.all_spend_gold;
            }

            var numberEffect = E_RewardEffectType.zhongjiangle;
            if (beishu < 1)
            {
                currentRewardView = rv1;
                numberEffect = E_RewardEffectType.zhongjiangle;
                AudioManager.Self.playSound(E_SoundId.zhongjiangle);
            }
            else if (beishu >= 1 && beishu < 6)
            {
                currentRewardView = rv2;
                numberEffect = E_RewardEffectType.zhuanfanle;
                AudioManager.Self.playSound(E_SoundId.zuanfanle);
            }
            else if (beishu >= 6)
            {
                currentRewardView = rv3;
                numberEffect = E_RewardEffectType.dazhuantezhuan;
                AudioManager.Self.playSound(E_SoundId.dazhuantezhuan);
            }
            
            currentRewardView.gameObject.SetActive(true);
            currentRewardView.flyGold(UserLuckyFruitRewardModel.Self.Vo.all_view_reward_gold, numberEffect);
            // The view closes itself only in auto mode, so in manual play it stays until the
            // player acts.
            currentRewardView.IsAutoClose = isAuto;
        }

        /// <summary>
        /// Shows rv5 with the number of free spins won and returns whether it was shown.
        /// </summary>
        private bool showFreeRewardView()
        {
            if (UserLuckyFruitRewardModel.Self.Vo.free_count > 0)
            {
                currentRewardView = rv5;
                currentRewardView.numText.text = UserLuckyFruitRewardModel.Self.Vo.free_count + "";
                currentRewardView.gameObject.SetActive(true);
                return true;
            }

            return false;
        }
        

        private void showRewardResultLine()
        {
            foreach (var item in UserLuckyFruitRewardModel.Self.Vo.rewardList)
            {
                showOnlyFruitProptLine(item.line_rule_id);
            }
        }

        /// <summary>
        /// Line objects are found by the name "Line" plus the rule id under LinePrefab, so each
        /// configured id needs a matching child.
        /// </summary>
        private void showOnlyFruitProptLine(int line_rule_id, bool isShowFruitLineEffect = true)
        {
            LinePrefab.transform.Find("Line" + line_rule_id).gameObject.SetActive(true);
            if (isShowFruitLineEffect)
            {
                LinePrefab.transform.Find("Line" + line_rule_id).GetComponent<FruitLine>().showLineEffect(line_rule_id);
            }
        }

        /// <summary>
        /// Loops over every configured line rather than only the visible ones, so any line left on
        /// is switched off.
        /// </summary>
        private void hideAllFruitProptLine()
        {
            foreach (var config in AppSettings.GameConfigLuckyFriutLineSettings.GetAll())
            {
                LinePrefab.transform.Find("Line" + config.ID).gameObject.SetActive(false);
                LinePrefab.transform.Find("Line" + config.ID).GetComponent<FruitLine>().hideLineEffect();
            }
        }

        /// <summary>
        /// Shows the lines whose id is at most line_level and hides the rest; for example,
        /// line_level 3 shows Line1 to Line3. At spin start the shown lines are recorded in
        /// lineBody so clearRewardView can switch them off.
        /// </summary>
        private void showFruitProptLine(int line_level, bool isDostart)
        {
            foreach (var config in AppSettings.GameConfigLuckyFriutLineSettings.GetAll())
            {
                LinePrefab.transform.Find("Line" + config.ID).GetComponent<FruitLine>().hideLineEffect();
                if (config.ID <= line_level)
                {
                    LinePrefab.transform.Find("Line" + config.ID).gameObject.SetActive(true);
                    if (isDostart)
                    {
                        lineBody.Add(LinePrefab.transform.Find("Line" + config.ID).gameObject);
                    }
                }
                else
                {
                    LinePrefab.transform.Find("Line" + config.ID).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// After runSecond runs out, each call counts one more stop tick and columns enter stopping
        /// mode in turn: column 0 at once, column 1 after 25 ticks, column 2 after 50, and so on.
        /// It returns true so FixedUpdate skips the normal spinning update.
        /// </summary>
        private bool checkStop()
        {
            runSecond -= Time.deltaTime;
            if (runSecond <= 0)
            {
                stopSetpIndex++;
                for (int i = 0; i < 5; i++)
                {
                    if (stopSetpIndex/25f >= i)
                    {
                        fruitColList[i].update(true);
                    }
                    else
                    {
                        fruitColList[i].update(false);
                    }
                }
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// The order of steps matters: the win-line timer and highlight cycling run only when no
        /// spin is active; during a spin the start lines are hidden after 0.5 s, and checkStop
        /// takes over from the normal spin update once it begins stopping.
        /// </summary>
        private void FixedUpdate()
        {
            if (lineShowEffectTime > 0.0f && isSHowLineEffectOnce)
            {
                // With no gold win, the line effect ends at once rather than waiting out the 1.5
                // s.
                if (!UserLuckyFruitRewardModel.Self.isExistsReward())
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

            // The step counter stops increasing after it passes 10000.
            if (setpIndex <= 10000)
            {
                setpIndex++;
            }

            for (int i = 0; i < 5; i++)
            {
                fruitColList[i].update(false);
            }
        }
        
    }
}
