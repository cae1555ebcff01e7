/*
 * Runs one round of a fruit slot screen. play checks the VIP level and coin balance and sends the
 * start request; when the request answers, it deducts the cost on screen and rebuilds the grid
 * from the model's result view. Cells picked by randomEmptyPos first show a jindishu piece, which
 * is struck in turn, smashed and swapped for its real item. Reward lines and the reward effect
 * then follow on timers. Every timer id is stored in timeIndexList so clearAllTimer can cancel
 * pending steps when the reward effect closes or the view is destroyed. Closing the effect with
 * step 0 refreshes the figures and, in auto mode, calls play again, which forms the auto-spin
 * loop.
 */
using System.Collections.Generic;
using FrameWork;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// Shares the isRuning, isAuto and IsFree flags and the line level with Fruit5Ctrl, which this
    /// view registers with in Awake; baseView owns the grid cells, buttons and line effects that
    /// this class drives.
    /// </summary>
    public class Fruit5View : View
    {
        //倍数和赢金文本
        public NumberChangeer betNum;

        public Text lastWinGoldNum;

        //遮罩
        public GameObject mask;

        //装饰特效
        public GameObject upEffect;

        public FruitGameCommonView baseView;

        //定时回调标识列表
        private List<int> timeIndexList;

        //游戏消耗
        private long currentCost;

        //方块出现时间
        private float birthTime = 0.8f;

        //方块受击时间
        private float hitTime = 0.6f;

        //方块之间出现间隔时间
        private float singleAnimTime = 0.3f;

        //开始显示线动效时间
        private float showLineEffectDelay = 0.5f;

        //开始显示特效动画时间
        private float showRewardEffectDelay = 1.2f;

        //显示线持续时间
        private float showLineTime = 0.4f;

        /// <summary>
        /// Grid indexes chosen in showGameResult and read by showGameProcess, the final timer in
        /// loadItem and playHitAnim, so it must be set before any item loads.
        /// </summary>
        private List<int> emptyPosList;

        protected override void Awake()
        {
            base.Awake();
            Controller<Fruit5Ctrl>.Self.addView(this);
            // Created here rather than in Start because Unity runs OnEnable right after Awake, and
            // OnEnable already adds timer ids to this list.
            timeIndexList = new List<int>();
        }

        //初次进入游戏
        void Start()
        {
            // Resets the buttons and the mask first, then hooks the events, then fills the bet
            // figures, and only then builds the grid from the previous result.
            initView();
            initEvent();
            initBetNum();
            // The bet per line comes from the bet settings row for the controller's current line
            // level, the same row that checkPlay and showRewardEffect read.
            baseView.initLineLevel(
                AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(Controller<Fruit5Ctrl>.Self.FruitLineLv)
                    .gold_bet, Controller<Fruit5Ctrl>.Self.FruitLineCount);
            baseView.initAllItems(Model<SuperLuckyModel>.Self.Vo.before_result_view);
        }

        void OnEnable()
        {
            // Puts the decoration effect on the effect sort layer so it draws above the grid.
            upEffect.GetComponentInChildren<JoyUIDepth>().extraOrder = baseView.EffectSortLayer;
            // The decoration shows 0.2 s after the view is enabled and hides at 2.5 s; both ids
            // are kept so closing the reward effect or destroying the view cancels them.
            int a = Timer.create(() =>
            {
                upEffect.SetActive(true);
            }, 0.2f, false, false, 1, null);
            int b = Timer.create(() =>
            {
                upEffect.SetActive(false);
            }, 2.5f, false, false, 1, null);
            timeIndexList.Add(a);
            timeIndexList.Add(b);
        }

        //初始化界面
        void initView()
        {
            Controller<Fruit5Ctrl>.Self.isRuning = false;
            baseView.refreshBtn(Controller<Fruit5Ctrl>.Self.isAuto, Controller<Fruit5Ctrl>.Self.IsFree,
                Model<SuperLuckyModel>.Self.Vo.free_count);
            //界面完成之前不能响应事件
            mask.SetActive(false);
        }

        //初始化监听事件
        void initEvent()
        {
            // Both close events go to one handler, whose int argument picks between refreshing the
            // round and showing the free-game effect.
            onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
            onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
            // Opening another module hides any looping line effects on the grid.
            onEvent(E_Cmd.openModule, baseView.closeAllLineEffect);
        }

        void initBetNum()
        {
            // The bet figure is set only when the getFruitBetInfo callback runs, while the last
            // win is written at once from the current model.
            Model<SuperLuckyBetReward>.Self.getFruitBetInfo(() => { betNum.Number = Model<SuperLuckyBetModel>.Self.Vo.bet_val; });
            lastWinGoldNum.text = Model<SuperLuckyModel>.Self.Vo.before_win_gold.ToString();
        }

        // 开始游戏前异常情况，重置游戏界面
        void resetFruit()
        {
            // Turning auto off here stops onEffectClose from calling play again after a failed
            // check.
            Controller<Fruit5Ctrl>.Self.isAuto = false;
            Controller<Fruit5Ctrl>.Self.isRuning = false;
            mask.SetActive(false);
            baseView.refreshBtn(Controller<Fruit5Ctrl>.Self.isAuto, Controller<Fruit5Ctrl>.Self.IsFree,
                Model<SuperLuckyModel>.Self.Vo.free_count);
        }

        //检查游戏开始的有效性
        bool checkPlay()
        {
            // The VIP check and the cost read GameConfigGoodluckSuperfriutBetSettings, as Start and
            // showRewardEffect do for the same line level.
            var vo = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(Controller<Fruit5Ctrl>.Self.FruitLineLv);
            // A line level whose VIP requirement is above the player's level shows a tip and
            // aborts; true means play must not continue.
            if (vo.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {
                UIManager.Self.popTip("该投入金额需要VIP等级" + vo.vip_lvl);
                resetFruit();
                return true;
            }

            // 自由次数不扣钱
            if (!Controller<Fruit5Ctrl>.Self.IsFree)
            {
                // The cost is line count times gold_bet, e.g. 9 lines at 10 gives 90. It is kept
                // in a field because play's callback deducts it later; in free games it is neither
                // recomputed nor deducted.
                currentCost = Controller<Fruit5Ctrl>.Self.FruitLineCount * vo.gold_bet;
                if (!Model<PlayerModel>.Self.isCoinEnough(currentCost, 0, true)) // 检测余额
                {
                    resetFruit();
                    return true;
                }
            }

            // False lets play go on and send the start request.
            return false;
        }

        public void play()
        {
            // checkPlay has already reset the view when it returns true.
            if (checkPlay())
                return;

            //清空动效
            baseView.hideAllLineEffect();
            //发送开始奖励请求
            Model<SuperLuckyRewardModel>.Self.sendStartReward(
                Controller<Fruit5Ctrl>.Self.FruitLineLv, Controller<Fruit5Ctrl>.Self.FruitLineCount,
                () =>
                {
                    //展示第一层线，进度条状态，界面不能交互
                    baseView.showLine(0);
                    // The mask stays on for the whole round and comes off in onEffectClose when
                    // auto mode is off.
                    Controller<Fruit5Ctrl>.Self.isRuning = true;
                    mask.SetActive(true);
                    // 不扣钱
                    if (!Controller<Fruit5Ctrl>.Self.IsFree)
                    {
                        // Only the shown figure drops here; onEffectClose later overwrites it with
                        // the player's gold from PlayerModel.
                        baseView.userGold.Number -= currentCost;
                    }

                    //设置界面所需的奖励信息
                    baseView.setRewardData(Model<SuperLuckyRewardModel>.Self.Vo.rewardList);
                    //处理方块变化过程
                    showGameResult();
                });
        }

        //奖励展示完毕后的处理
        void onEffectClose(int step)
        {
            // Pending timers from the round are cancelled before the next step, so a late callback
            // cannot act on the next round.
            clearAllTimer();
            if (step == 0)
            {
                //刷新按钮状态
                baseView.refreshBtn(Controller<Fruit5Ctrl>.Self.isAuto,
                    Controller<Fruit5Ctrl>.Self.IsFree,
                    Model<SuperLuckyModel>.Self.Vo.free_count);
                //更新界面金币数值
                baseView.userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
                // Bet and last win are re-read from the models, which may have changed during the
                // round.
                betNum.Number = Model<SuperLuckyBetModel>.Self.Vo.bet_val;
                lastWinGoldNum.text = Model<SuperLuckyModel>.Self.Vo.before_win_gold.ToString();
                if (Controller<Fruit5Ctrl>.Self.isAuto)
                {
                    // Auto mode starts the next round straight away, and the mask stays on.
                    play();
                }
                else
                {
                    Controller<Fruit5Ctrl>.Self.isRuning = false;
                    mask.SetActive(false);
                    // Winning lines keep cycling on the idle screen only when this round had
                    // rewards.
                    if (Model<SuperLuckyRewardModel>.Self.Vo.rewardList.Count > 0)
                    {
                        //如果奖励线存在循环播放
                        baseView.IsLoopLineEffect = true;
                    }
                }
            }
            else if (step == 1)
            {
                // Step 1 shows the free-game effect with the awarded free count and the auto flag.
                GameResManager.Self.showFreeEffect(this.transform, baseView.EffectSortLayer,
                    Model<SuperLuckyRewardModel>.Self.Vo.free_count, Controller<Fruit5Ctrl>.Self.isAuto);
            }
        }

        //处理方块变化
        void showGameResult()
        {
            //创建金砸鼠在哪些位置出现的索引
            emptyPosList = GameResManager.Self.randomEmptyPos(3, 5, 15);
            // With three empty positions: 0.3 × 3 + 0.8 = 1.7 s until the last hit, lines at 1.7 +
            // 0.5 = 2.2 s and the reward effect at 1.7 + 1.2 = 2.9 s.
            float emergedDuration = singleAnimTime * emptyPosList.Count + birthTime;
            float showLineDelay = emergedDuration + showLineEffectDelay;
            float showRewardDelay = emergedDuration + showRewardEffectDelay;
            //如果游戏处于自动模式
            if (Controller<Fruit5Ctrl>.Self.isAuto)
            {
                //改变线集数
                baseView.showLine(0);
                // The auto and manual branches differ only in the extra showLine(0) call here.
                showGameProcess();
                //如果有赢钱
                if (Model<SuperLuckyRewardModel>.Self.Vo.rewardList.Count > 0)
                {
                    // With rewards, lines appear at showLineDelay and the reward effect follows at
                    // the later showRewardDelay.
                    int showRewardLineIndex = Timer.create(() => { baseView.showRewardLine(); }, showLineDelay,
                        false, false, 1, null);
                    int showRewardEffectIndex =
                        Timer.create(() => { showRewardEffect(); }, showRewardDelay, false, false, 1, null);
                    timeIndexList.Add(showRewardEffectIndex);
                    timeIndexList.Add(showRewardLineIndex);
                }
                else
                {
                    // Without rewards no lines are drawn, so the effect comes at the earlier
                    // showLineDelay.
                    int showRewardEffectIndex =
                        Timer.create(() => { showRewardEffect(); }, showLineDelay, false, false, 1, null);
                    timeIndexList.Add(showRewardEffectIndex);
                }
            }
            //如果未处于自动模式
            else
            {
                showGameProcess();
                //如果有赢钱
                if (Model<SuperLuckyRewardModel>.Self.Vo.rewardList.Count > 0)
                {
                    int showRewardLineIndex = Timer.create(() => { baseView.showRewardLine(); }, showLineDelay,
                        false, false, 1, null);
                    int showRewardEffectIndex =
                        Timer.create(() => { showRewardEffect(); }, showRewardDelay, false, false, 1, null);
                    timeIndexList.Add(showRewardEffectIndex);
                    timeIndexList.Add(showRewardLineIndex);
                }
                else
                {
                    int showRewardEffectIndex =
                        Timer.create(() => { showRewardEffect(); }, showLineDelay, false, false, 1, null);
                    timeIndexList.Add(showRewardEffectIndex);
                }
            }
        }

        //处理方块生成过程
        void showGameProcess()
        {
            // Old items must go first because playHitAnim takes child 0 of each cell as its item.
            clearAllItem();
            //进行方块资源加载
            for (int i = 0; i < baseView.itemList.Count; i++)
            {
                // The real id is passed even for jindishu cells; loadItem uses it only for the
                // desc check.
                int itemId = Model<SuperLuckyModel>.Self.Vo.before_result_view[i];
                string itemName = Model<SuperLuckyModel>.Self.Vo.before_result_view[i].ToString();
                if (emptyPosList.Contains(i))
                {
                    // Picked cells load the jindishu piece first; playHitAnim later swaps in the
                    // real item.
                    itemName = "jindishu";
                }

                // The index is passed so loadItem can tell which callback belongs to the last
                // cell.
                loadItem(baseView.itemList[i], i, itemId, itemName);
            }
        }

        //加载方块
        void loadItem(Transform parent, int index, int itemId, string itemName)
        {
            // Loading is asynchronous, so everything below runs when the resource arrives,
            // possibly after later calls have returned.
            GameResManager.Self.loadFruitItemByName(itemName, parent, (go) =>
            {
                go.name = "item";
                go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                go.setParent(parent);
                // Items with id 9 or more get their desc canvas sorted above the items and scaled
                // to 0.01, but only when the real item loads, not the jindishu piece.
                if (itemId >= 9 && itemName != "jindishu")
                {
                    var descTf = go.transform.Find("desc");
                    if (descTf)
                    {
                        Canvas canvas = descTf.Get<Canvas>();
                        if (canvas)
                        {
                            canvas.overrideSorting = true;
                            canvas.sortingOrder = baseView.ItemDescSortLayer;
                            canvas.overrideSorting = true;
                        }

                        descTf.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    }
                }

                if (itemName == "jindishu")
                {
                    AudioManager.Self.playSound(E_SoundId.dishuchuxian);
                    //虽然动画从数值0开始，但实际为-1位置
                    go.transform.localPosition = new Vector3(0, -36, 0);
                    // The jindishu piece plays its birth animation once, while other items stay
                    // still.
                    SkeletonAnimation ani = go.Get<SkeletonAnimation>();
                    Spine.AnimationState var = ani.state;
                    var.SetAnimation(0, "birth", false);
                }
                else
                {
                    // Ordinary items have their Spine animation turned off so they rest on one
                    // frame.
                    go.Get<SkeletonAnimation>().enabled = false;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                }


                // The hit schedule is started from the last cell's load callback, not from a count
                // of finished loads.
                GameResManager.Self.scaleFruitItem(go, 100);
                //如果是最后一个墙砖加载完了开始播放砖出现动画以及金砸鼠出现动画
                if (index == baseView.itemList.Count - 1)
                {
                    //方块出现动画
                    //墙砖出现动画
                    int allBirthIndex = Timer.create(() =>
                    {
                        // After birthTime each empty cell is hit in order, singleAnimTime apart:
                        // 0, 0.3 and 0.6 s for three cells.
                        for (int i = 0; i < emptyPosList.Count; i++)
                        {
                            // The loop variable is copied so each lambda keeps its own index
                            // instead of sharing i.
                            int delayIndex = i;
                            float delay = singleAnimTime * delayIndex;
                            //方块受击动画
                            int itemHitIndex = Timer.create(() => { playHitAnim(delayIndex); },
                                delay, false, false, 1, null);
                            timeIndexList.Add(itemHitIndex);
                        }
                    }, birthTime, false, false, 1, null);
                    // The outer timer id is kept too, so cancelling stops the hits before they are
                    // scheduled.
                    timeIndexList.Add(allBirthIndex);
                }
            });
        }

        //播放砸墙砖动画
        void playHitAnim(int index)
        {
            // The argument is an index into emptyPosList, not a grid position.
            int posIndex = emptyPosList[index];
            AudioManager.Self.playSound(E_SoundId.zadishu);
            GameResManager.Self.loadChuizi((go) =>
            {
                go.name = "chuizi";
                go.setParent(baseView.itemList[posIndex]);
                go.transform.localPosition = new Vector3(100, 100, 0);
            });
            // Child 0 is the jindishu piece loaded by loadItem, since clearAllItem emptied the
            // cell beforehand.
            GameObject itemObject = baseView.itemList[posIndex].transform.GetChild(0).gameObject;
            SkeletonAnimation ani = itemObject.Get<SkeletonAnimation>();
            ani.enabled = true;
            Spine.AnimationState var = ani.state;
            var.SetAnimation(0, "hit", false);
            // Halfway through the hit (0.3 s), the smoke effect loads and the piece named item is
            // destroyed.
            int hitIndex = Timer.create(() =>
            {
                GameResManager.Self.loadSmokeEffect(delegate(GameObject go)
                {
                    go.name = "boom";
                    go.setParent(baseView.itemList[posIndex]);
                    go.transform.localPosition = new Vector3(0, 0, 0);
                });

                Transform tf = baseView.itemList[posIndex].Find("item");
                if (tf)
                {
                    GameObject.Destroy(tf.gameObject);
                }
            }, hitTime / 2, false, false, 1, null);
            // At the end of the hit (0.6 s), the hammer and smoke are removed and the real item
            // from the result view loads in their place.
            int showIndex = Timer.create(() =>
            {
                //销毁锤子
                Transform chuizi = baseView.itemList[posIndex].Find("chuizi");
                if (chuizi)
                {
                    GameObject.Destroy(chuizi.gameObject);
                }

                //销毁爆炸特效
                Transform boom = baseView.itemList[posIndex].Find("boom");
                if (boom)
                {
                    GameObject.Destroy(boom.gameObject);
                }

                int itemId = Model<SuperLuckyModel>.Self.Vo.before_result_view[posIndex];
                Transform parent = baseView.itemList[posIndex];
                GameResManager.Self.loadFruitItemByName(itemId.ToString(), parent, (go) =>
                {
                    go.name = "item";
                    // The revealed item is static, like the other plain items in loadItem.
                    go.Get<SkeletonAnimation>().enabled = false;
                    go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                    go.setParent(parent);
                    //处理非数字的表现
                    if (itemId >= 9)
                    {
                        var descTf = go.transform.Find("desc");
                        if (descTf)
                        {
                            Canvas canvas = descTf.Get<Canvas>();
                            if (canvas)
                            {
                                canvas.overrideSorting = true;
                                canvas.sortingOrder = baseView.ItemDescSortLayer;
                                canvas.overrideSorting = true;
                            }

                            descTf.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                        }
                    }

                    go.transform.localPosition = new Vector3(0, 0, 0);
                    GameResManager.Self.scaleFruitItem(go, 100);
                });
            }, hitTime, false, false, 1, null);
            timeIndexList.Add(showIndex);
            timeIndexList.Add(hitIndex);
        }

        //展示奖励表现
        void showRewardEffect()
        {
            // Each flag comes from the reward response, and bet_rate above zero marks a bonus.
            bool hasReward = Model<SuperLuckyRewardModel>.Self.Vo.rewardList.Count > 0;
            bool isFree = Model<SuperLuckyRewardModel>.Self.Vo.free_count > 0;
            bool isBouns = (Model<SuperLuckyRewardModel>.Self.Vo.bet_rate > 0);
            long winGold = Model<SuperLuckyRewardModel>.Self.Vo.all_view_reward_gold;
            int freeCount = Model<SuperLuckyRewardModel>.Self.Vo.free_count;
            float winMul = 0;
            // Paid round: multiplier is reward over spend, e.g. 500 / 100 = 5.
            if (Model<SuperLuckyRewardModel>.Self.Vo.all_spend_gold > 0)
            {
                winMul = Model<SuperLuckyRewardModel>.Self.Vo.all_view_reward_gold /
                         (float) Model<SuperLuckyRewardModel>.Self.Vo.all_spend_gold;
            }
            else
            {
                // 免费游戏all_spend_gold为0
                winMul = (float)Model<SuperLuckyRewardModel>.Self.Vo.all_view_reward_gold /
                         (float) (AppSettings.GameConfigGoodluckSuperfriutBetSettings
                             .Get(Controller<Fruit5Ctrl>.Self.FruitLineLv).gold_bet * Controller<Fruit5Ctrl>.Self.FruitLineCount);
            }


            // The auto flag is passed on, and closing the effect later raises the events handled
            // by onEffectClose.
            GameResManager.Self.showRewardEffect(transform, baseView.EffectSortLayer, hasReward, isFree,
                isBouns, winGold, freeCount, winMul, Controller<Fruit5Ctrl>.Self.isAuto);
        }

        //清除所有方块
        void clearAllItem()
        {
            // Unity's Destroy takes effect after the current frame, so childCount and GetChild(j)
            // stay valid while this loop runs.
            for (int i = 0; i < baseView.itemList.Count; i++)
            {
                int count = baseView.itemList[i].childCount;
                for (int j = 0; j < count; j++)
                {
                    Transform child = baseView.itemList[i].GetChild(j);
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        void clearAllTimer()
        {
            // Cancels every id stored so far, including ids of timers that have already fired.
            for (int i = 0; i < timeIndexList.Count; i++)
            {
                Timer.cancle(timeIndexList[i]);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Pending timers would otherwise fire on a destroyed view.
            clearAllTimer();
        }
    }
}
