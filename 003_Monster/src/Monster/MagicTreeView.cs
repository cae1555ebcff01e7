/*
 * Runs the screen for a bet-and-reveal round. A start request, from the button or a long press,
 * sets the shared controller's isRunning flag and asks the result model for a round at the current
 * bet level. showResult then plays a fixed timeline over that result: it swaps item icons, frames
 * matching runs, may spin the egg reel through MagicScrollView, flies the reward effect and, in
 * auto mode, starts the next round. isRunning is the lock between rounds, and the four timer
 * indices hold every pending step so they can be cancelled together. Gold, bet, egg and spend-tier
 * widgets are redrawn from the player and tree models.
 */
using FrameWork;
using FrameWork.Core;
using Monster;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class MagicTreeView : View
    {
        public UnityEngine.UI.Text goldNum;
        public UnityEngine.UI.Image goldRankImg1;
        public UnityEngine.UI.Image goldRankImg2;
        public UnityEngine.UI.Image goldRankImg3;

        public UnityEngine.UI.Image processImg;
        public List<GameObject> items;      //gameobject的引用器       
        public List<GameObject> resultItems;
        public List<GameObject> resultItemsEffect;

        public NumberChangeer coinText;
        public UnityEngine.UI.Image rateEggImg;
        public UnityEngine.UI.Image eggImg;
        public UnityEngine.UI.Text eggProcessText;
        public UnityEngine.UI.Image eggProcessImg;
        public UnityEngine.UI.Text BetNumText;

        public UnityEngine.GameObject startPlayBtn;
        public UnityEngine.GameObject cancelAutoBtn;

        public UnityEngine.GameObject frame1;
        public UnityEngine.GameObject frame2;
        public UnityEngine.Animator itemMoveAnim;
        public UnityEngine.GameObject wave;
        public List<GameObject> HummerList;

        public UnityEngine.GameObject zhongjiang;
        public UnityEngine.GameObject zhuanfan;
        public UnityEngine.GameObject dazhuan;
        public UnityEngine.GameObject mask;

        public UnityEngine.GameObject scrollBg;
        /// <summary>
        /// True while rounds chain on their own; a long press sets it and cancelAuto clears it.
        /// </summary>
        private bool isAuto;

        /// <summary>
        /// Handles of pending Timer callbacks. Each new timer overwrites its slot, and
        /// clearTimerIndex cancels all four at round start and on destroy.
        /// </summary>
        private int timerIndex0 = 0;
        private int timerIndex1 = 0;
        private int timerIndex2 = 0;
        private int timerIndex3 = 0;

        /// <summary>
        /// showFrame indexes this by run length minus 2, so runs of 2, 3, 4 and 5 items get widths
        /// 330, 496, 654 and 818.
        /// </summary>
        private float[] wArr = { 330f, 496f, 654f, 818f };  //每一个框的宽度
        /// <summary>
        /// X position of the second frame: posArr[0] when the first run has exactly two items,
        /// otherwise posArr[1].
        /// </summary>
        private float[] posArr = { -24f, 144f };
        private float midResultShowTime = 1f;               //第一轮结果显示时间
        private float bottomResultShowTime = 2.6f;          //第二轮结果显示时间
        private float showScrollTime = 3f;                  //滚轴结果显示时间
        /// <summary>
        /// Slots whose revealed value is 106. showResult gathers them and showBottomItem reads them
        /// to fly the matching hammer; startRun empties the list at the start of every round.
        /// </summary>
        private List<int> flyList;

        #region 获得金币MolldeRdwardEffect界面动画的变量
        /// <summary>
        /// The effect component shown last by showGetGoldEffect; closeCurrent only refreshes the
        /// coin display once this has been set.
        /// </summary>
        private GameEffectComponent _current;
        #endregion

        public MagicTreeView()
        {
        }

        #region 初始化视图 和 释放
        protected override void Awake()
        {
            base.Awake();

            Controller<MagicTreeCtrl>.Self.addView(this);
            initView();
            initEvent();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Pending timers would otherwise fire into this destroyed view. The two EventManager
            // actions are removed here because initEvent added them with addAction.
            clearTimerIndex();

            EventManager.removeAction("GAME_PAYFINISH", payFinish);
            EventManager.removeAction("HIDDEN_REWARD_EFFECT", closeCurrent);
        }

        private void initEvent()
        {
            onEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS, updataGoldRank);
            onEvent(E_Cmd.MAGICTREE_START, startRun);
            onEvent(E_Cmd.MAGICTREE_CANCEL_AUTO, cancelAuto);
            onEvent(GameEvent.TOUCH_LONG_PRESS, startAutoPlay);
            EventManager.addAction("HIDDEN_REWARD_EFFECT", closeCurrent);
            EventManager.addAction("GAME_PAYFINISH", payFinish);
            // The long-press release is subscribed with an empty handler, so releasing does
            // nothing; auto mode ends only through cancelAuto.
            onEvent(GameEvent.TOUCH_LONG_UP, () =>
            {
                return;
            });
        }

        private void initView()
        {
            flyList = new List<int>();
            // Clears the shared lock so a start request is accepted when the view opens, whatever
            // state the controller was in before.
            Controller<MagicTreeCtrl>.Self.isRunning = false;
            itemMoveAnim.enabled = false;
            wave.gameObject.SetActive(false);
            mask.SetActive(false);
            // Hides all three reward effects and also sets the coin counter to the player's gold.
            closeGetGoldEffect();

            initRateScroll();
            showScrollResult(false);

            coinText.Get<UnityEngine.UI.Text>().text = Model<PlayerModel>.Self.Vo.Gold.ToString();
            // refreshGoldAndEgg is passed as the callback, so the tier and egg widgets refresh
            // once the info arrives.
            Model<UserMagicTreeDataRedModel>.Self.getInfo(refreshGoldAndEgg);

            // When the flag equals 1, the info module opens half a second after load. Its handle
            // goes into timerIndex0, so it is cancelled if a round starts first.
            if (Model<UserMagicTreeDataRedModel>.Self.showMagicTreeRedInfo == 1)
            {
                timerIndex0 = Timer.create(() =>
                 {
                     UIManager.Self.openModule("MagicTreeInfo");
                 }, 0.5f, false);
            }
            isBtnAuto(false);
            refreshBetNum();
            // Null makes showBottomItem restore the last stored result, without effects or sound.
            showBottomItem(null);
        }
        #endregion

        #region 自己运行控制
        /// <summary>
        /// Long-press handler: obj1 must be a bool and obj2 an E_Cmd, or the casts throw. While
        /// auto mode is already on, repeated presses are ignored; otherwise the flag is taken from
        /// obj1 and a round is requested at once.
        /// </summary>
        void startAutoPlay(object obj1, object obj2)
        {
            if (isAuto)
            {
                return;
            }
            bool isAutoBtn = (bool)obj1;
            E_Cmd cmd = (E_Cmd)obj2;
            isAuto = isAutoBtn;
            isBtnAuto(isAuto);
            startRun();
        }

        public void cancelAuto()
        {
            isAuto = false;
            isBtnAuto(isAuto);
        }

        /// <summary>
        /// Allows one round at a time. The flag set here is cleared only by the end-of-round timers
        /// in showResult, so a start during a round is dropped. Old timers are cancelled and
        /// flyList is emptied before the request goes out with the current bet level.
        /// </summary>
        private void startRun()
        {
            if (Controller<MagicTreeCtrl>.Self.isRunning)
            {
                return;
            }
            flyList.Clear();
            clearTimerIndex();
            Controller<MagicTreeCtrl>.Self.isRunning = true;
            Model<UserMagicTreeResultModel>.Self.getMagicTreeResult(Model<UserMagicTreeModel>.Self.CurrentBetLv);
        }

        private void clearTimerIndex()
        {
            Timer.cancle(timerIndex0);
            Timer.cancle(timerIndex1);
            Timer.cancle(timerIndex2);
            Timer.cancle(timerIndex3);
        }
        #endregion

        #region 显示效果
        /// <summary>
        /// Plays the reveal timeline on the result model's Vo. At 0 s the mask blocks input, the
        /// frames and bottom slots hide and the move animation plays. When the animation finishes,
        /// the bottom slots show the result and the top icons reset to 101 upward. At
        /// midResultShowTime (1 s) the top icons take the result values. At bottomResultShowTime
        /// (2.6 s) the reward branch runs.
        /// </summary>
        public void showResult()
        {
            mask.SetActive(true);
            showFrame(null);
            for (int i = 0; i < resultItems.Count; i++)
            {
                resultItems[i].SetActive(false);
                resultItemsEffect[i].SetActive(false);
            }

            AudioManager.Self.playSound(501);
            wave.gameObject.SetActive(true);
            itemMoveAnim.enabled = true;
            itemMoveAnim.play(() =>
            {
                showBottomItem(Model<UserMagicTreeResultModel>.Self.Vo.view);
                for (int i = 0; i < items.Count; i++)
                {
                    UnityEngine.UI.Image icon = items[i].transform.Find("_icoNew").Get<UnityEngine.UI.Image>();
                    // Top slot i shows item 101 + i; for example, slot 2 shows 103.
                    int itemId = 101 + i;
                    GameResManager.Self.getMagicTreeItemByName(icon, itemId + "TreeMini");
                }
            });

            timerIndex0 = Timer.create(() =>
            {
                // The loop runs to resultItems.Count but also indexes items and Vo.view, so all
                // three lists must be at least that long.
                for (int i = 0; i < resultItems.Count; i++)
                {
                    UnityEngine.UI.Image icon = items[i].transform.Find("_icoNew").Get<UnityEngine.UI.Image>();
                    GameResManager.Self.getMagicTreeItemByName(icon, Model<UserMagicTreeResultModel>.Self.Vo.view[i] + "TreeMini");
                    // A value of 106 marks a slot whose hammer should fly.
                    if (Model<UserMagicTreeResultModel>.Self.Vo.view[i] == 106)
                    {
                        flyList.Add(i);
                    }
                }
                refreshEggProcess(); //刷新下蛋数值，需和中奖结果一起出现
            }, midResultShowTime);

            timerIndex1 = Timer.create(() =>
            {
                if (Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer != 0)
                { //判断本局是否下蛋
                    // With an egg reward the reel shows for showScrollTime (3 s) before the gold
                    // effect, so the round ends about 3 s later than without one.
                    showScrollResult(true);
                    timerIndex2 = Timer.create(() =>
                    {
                        showScrollResult(false);
                        long all_view_gold = Model<UserMagicTreeResultModel>.Self.Vo.all_view_gold;
                        showGetGoldEffect(Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer, all_view_gold);
                        if (isAuto)
                        {
                            // The end-of-round delay is 2 s when the multiplier is positive and 1
                            // s otherwise. In auto mode the callback releases the lock before
                            // calling startRun, because startRun returns early while isRunning is
                            // true.
                            float time = Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer > 0 ? 2f : 1f;
                            timerIndex3 = Timer.create(() =>
                            {
                                resetItemMoveAnim();
                                Controller<MagicTreeCtrl>.Self.isRunning = false;
                                closeGetGoldEffect();
                                startRun();
                            }, time);
                        }
                        else
                        {
                            // Manual mode only releases the lock; the next round waits for the
                            // player.
                            float time = Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer > 0 ? 2f : 1f;
                            timerIndex3 = Timer.create(() =>
                            {
                                resetItemMoveAnim();
                                Controller<MagicTreeCtrl>.Self.isRunning = false;
                            }, time);
                        }
                    }, showScrollTime);
                }
                else
                {
                    long all_view_gold = Model<UserMagicTreeResultModel>.Self.Vo.all_view_gold;
                    // Without an egg, the multiplier comes from Vo.info.reward_timer instead of
                    // egg_reward_timer.
                    showGetGoldEffect(Model<UserMagicTreeResultModel>.Self.Vo.info.reward_timer, all_view_gold);
                    if (isAuto)
                    {
                        float time = Model<UserMagicTreeResultModel>.Self.Vo.info.reward_timer > 0 ? 2f : 1f;
                        timerIndex3 = Timer.create(() =>
                        {
                            resetItemMoveAnim();
                            Controller<MagicTreeCtrl>.Self.isRunning = false;
                            closeGetGoldEffect();
                            startRun();
                        }, time);
                    }
                    else
                    {
                        float time = Model<UserMagicTreeResultModel>.Self.Vo.info.reward_timer > 0 ? 2f : 1f;
                        timerIndex3 = Timer.create(() =>
                        {
                            resetItemMoveAnim();
                            Controller<MagicTreeCtrl>.Self.isRunning = false;
                        }, time);
                    }
                }
            }, bottomResultShowTime);
        }

        /// <summary>
        /// Returns the animator to the first frame of the named state. Update(0) evaluates that
        /// pose now, before the animator is disabled, so the next round starts from the beginning.
        /// </summary>
        private void resetItemMoveAnim()
        {
            mask.SetActive(false);
            itemMoveAnim.Play("Fx_ui_bt_zhaohuan", 0, 0);
            itemMoveAnim.Update(0);
            wave.gameObject.SetActive(false);
            itemMoveAnim.enabled = false;
        }
        #endregion

        #region 滚轴
        private void showScrollResult(bool show)
        {
            if (show)
            {
                scrollBg.SetActive(true);
                List<int> temp = new List<int>();
                // Splits the multiplier into two reel digits: 37 becomes [3, 7], and anything
                // below 10, such as 5, becomes [0, 5].
                if (Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer >= 10)
                {
                    int firstResult = Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer / 10;
                    int secondResult = Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer % 10;
                    temp.Add(firstResult);
                    temp.Add(secondResult);
                }
                else
                {
                    temp.Add(0);
                    temp.Add(Model<UserMagicTreeResultModel>.Self.Vo.egg_reward_timer);
                }
                scrollBg.Get<MagicScrollView>().startPlay(temp);
            }
            else
            {
                scrollBg.SetActive(false);
            }
        }

        private void initRateScroll()
        {
            scrollBg.Get<MagicScrollView>().initScrollListView();
        }

        /// <summary>
        /// Finds the first two runs of equal ids from the start of results. Trace
        /// [103,103,103,105,105]: firstId is 103 with currentIdCount 3, and sceondId is 105 with
        /// currentResultCount 2. A third distinct id, including a return to the first id, stops the
        /// scan.
        /// </summary>
        private void showFrame(List<int> results)
        {
            if (results != null)
            {
                int currentIdCount = 0;
                int currentResultCount = 0;
                int currentId = -1;
                int firstId = 0;
                int sceondId = 0;

                for (int i = 0; i < results.Count; i++)
                {
                    //第一次拿到id，依次类推
                    if (currentId != results[i])
                    {
                        currentId = results[i];
                        if (currentIdCount == 0)
                        {
                            firstId = currentId;
                            currentIdCount++;
                        } else if (currentResultCount == 0)
                        {
                            sceondId = currentId;
                            currentResultCount++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (currentResultCount != 0)
                        {
                            currentResultCount++;
                        }
                        else
                        {
                            currentIdCount++;
                        }
                    }
                }
                int firstColorRewardNum = getRewardNum(firstId);
                int secondColorRewardNum = getRewardNum(sceondId);
                // Each frame shows only when its run reaches that id's length from getRewardNum.
                // In the trace, frame1 gets width wArr[1] = 496. After a three-item first run,
                // frame2 sits at posArr[1] = 144 with width wArr[0] = 330.
                frame1.SetActive(currentIdCount >= firstColorRewardNum);
                frame2.SetActive(currentResultCount >= secondColorRewardNum);

                if (currentIdCount >= firstColorRewardNum)
                {
                    float width = wArr[currentIdCount - 2];
                    frame1.transform.Find("_icoArt_02").Get<RectTransform>().sizeDelta = new Vector2(width, 160f);
                    frame1.transform.Find("_icoArt_02/_icoArt_01").Get<RectTransform>().sizeDelta = new Vector2(width, 160f);
                }

                if (currentResultCount >= secondColorRewardNum)
                {
                    // A first run of exactly two puts the second frame at posArr[0]; any longer
                    // first run uses posArr[1].
                    float position = currentIdCount == 2 ? posArr[0] : posArr[1];
                    frame2.transform.localPosition = new Vector3(position, frame2.transform.localPosition.y, 0);
                    float width = wArr[currentResultCount - 2];
                    frame2.transform.Find("_icoArt_02").Get<RectTransform>().sizeDelta = new Vector2(width, 160f);
                    frame2.transform.Find("_icoArt_02/_icoArt_01").Get<RectTransform>().sizeDelta = new Vector2(width, 160f);
                }

            }
            else
            {
                frame1.SetActive(false);
                frame2.SetActive(false);
            }
        }
        #endregion

        //二级界面按钮是否打开自动
        private void isBtnAuto(bool auto)
        {
            // Swaps which of the two buttons is visible and resets the start button's scale;
            // nothing happens if either reference is missing.
            if (cancelAutoBtn != null && startPlayBtn != null)
            {
                cancelAutoBtn.SetActive(auto);
                startPlayBtn.SetActive(!auto);
                startPlayBtn.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        //刷新底部图标
        private void showBottomItem(List<int> results)
        {
            // Null input restores the stored comma-separated result: the slots appear without
            // per-slot effects or the reveal sound, and an empty store just hides both frames.
            // int.Parse throws on any entry that is not an integer.
            bool showEffect = true;
            if (results == null)
            {
                showEffect = false;
                String resultMsg = PlayerPrefs.GetString("__MagicResult");
                if (string.IsNullOrEmpty(resultMsg))
                {
                    showFrame(null);
                    return;
                }
                String[] result = resultMsg.Split(',');
                results = new List<int>();
                for (int i = 0; i < result.Length; i++)
                {
                    results.Add(int.Parse(result[i]));
                }
            }

            // Every resultItems slot needs an entry at the same index in results and in
            // resultItemsEffect.
            for (int i = 0; i < resultItems.Count; i++)
            {
                UnityEngine.UI.Image icon = resultItems[i].transform.Find("icon").Get<UnityEngine.UI.Image>();
                GameResManager.Self.getMagicTreeItemByName(icon, results[i] + "Tree");
                resultItems[i].SetActive(true);
                resultItemsEffect[i].SetActive(showEffect);

            }
            if (showEffect)
            {
                AudioManager.Self.playSound(502);
            }

            showFrame(results);
            // Only slots gathered into flyList before this call get a hammer flight, because
            // startRun empties the list and the 1 s timer fills it.
            if (flyList.Count > 0)
            {
                for (int i = 0; i < flyList.Count; i++)
                {
                    HummerList[flyList[i]].Get<MagicTreeHummerFly>().flyHummer();
                }
            }
        }

        public void refreshBetNum()
        {
            // The bet text and both egg icons change only when a config exists for the current bet
            // level; the egg progress refreshes either way.
            AppSettings.GameConfigDtreeChipSetting config = AppSettings.GameConfigDtreeChipSettings.Get(Model<UserMagicTreeModel>.Self.CurrentBetLv);

            if (config != null)
            {
                BetNumText.text = config.goldchip.ToString();
                GameResManager.Self.getMagicTreeEggByName(eggImg, config.eggicon);
                GameResManager.Self.getMagicTreeEggByName(rateEggImg, config.eggicon);
            }
            refreshEggProcess();
        }

        //刷新下蛋数值
        private void refreshEggProcess()
        {
            // Progress is out of 3 on a bar 194 units wide: 2 eggs give "2/3" and a width of about
            // 129.3.
            int eggCount = Model<UserMagicTreeModel>.Self.getEggCountByIndex(Model<UserMagicTreeModel>.Self.CurrentBetLv);
            eggProcessText.text = eggCount + "/" + 3;
            eggProcessImg.Get<RectTransform>().sizeDelta = new Vector2(eggCount * 194f / 3f, 26f);
        }

        //更新金币和蛋
        private void refreshGoldAndEgg()
        {
            updataGoldRank();
            refreshEggProcess();
        }

        //更新金币排行
        private void updataGoldRank()
        {
            // Three spend thresholds, from config ids 101801 to 101803, unlock the tier icons
            // cumulatively and place the bar in the segments 0–68, 68–194 and 194–330. Within a
            // segment, the fill adds the ratio of spend to the next threshold times the segment
            // length. For example, with data102 at 1,000,000 and a spend of 500,000 (at least
            // data101), w = 68 + 0.5 × 126 = 131. Past the top threshold, w starts at 330 and
            // grows with spend.
            float totalGold = Model<UserMagicTreeDataRedModel>.Self.Vo.spend_gold;
            ConfigMagicTreeRewardVo data101 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101801);
            ConfigMagicTreeRewardVo data102 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101802);
            ConfigMagicTreeRewardVo data103 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101803);
            float w = 0.0f;
            if (totalGold >= data103.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = true;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg3.Get<ClickEvent>().enabled = true;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(true);
                w = 330 + (totalGold / 10000000000f) * 10;
            }
            else if (totalGold < data103.gold_cost && totalGold >= data102.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = true;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                w = 194 + (totalGold / data103.gold_cost) * (330 - 194);
            }
            else if (totalGold < data102.gold_cost && totalGold >= data101.gold_cost)
            {
                goldRankImg1.Get<ClickEvent>().enabled = true;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
                goldRankImg2.Get<ClickEvent>().enabled = false;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                w = 68 + (totalGold / data102.gold_cost) * (194 - 68);
            }
            else
            {
                goldRankImg1.Get<ClickEvent>().enabled = false;
                goldRankImg1.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg2.Get<ClickEvent>().enabled = false;
                goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
                goldRankImg3.Get<ClickEvent>().enabled = false;
                goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
                w = (totalGold / data101.gold_cost) * 68;
            }
            processImg.Get<RectTransform>().sizeDelta = new Vector2(w, 26f);
            // The float spend is truncated to long and formatted by
            // Functions.convertLongNum2ShortStr with 6 as its second argument.
            goldNum.text = Functions.convertLongNum2ShortStr((long)totalGold, 6);
        }

        #region 循环获得其中的奖励
        /// <summary>
        /// Picks one of three effect objects by multiplier: zhongjiang for a positive value below
        /// 1, zhuanfan from 1 up to 5, and dazhuan at 5 and above; a multiplier of 3 selects
        /// zhuanfan. A multiplier of 0 or less activates nothing and plays no sound, but still
        /// flies goldNum through zhongjiang's component. Auto-close is off, so closeGetGoldEffect
        /// must hide the effect.
        /// </summary>
        private void showGetGoldEffect(float rate, long goldNum)
        {
            GameObject showGoldEffect = zhongjiang;
            E_RewardEffectType c = E_RewardEffectType.zhongjiangle;
            if (rate > 0 && rate < 1)
            {
                zhongjiang.SetActive(true);
                AudioManager.Self.playSound(E_SoundId.zhongjiangle);
                showGoldEffect = zhongjiang;
                c = E_RewardEffectType.zhongjiangle;
            }
            else if (rate >= 1 && rate < 5)
            {
                zhuanfan.SetActive(true);
                AudioManager.Self.playSound(E_SoundId.zuanfanle);
                showGoldEffect = zhuanfan;
                c = E_RewardEffectType.zhuanfanle;
            }
            else if (rate >= 5)
            {
                dazhuan.SetActive(true);
                AudioManager.Self.playSound(E_SoundId.dazhuantezhuan);
                showGoldEffect = dazhuan;
                c = E_RewardEffectType.dazhuantezhuan;
            }
            this._current = showGoldEffect.Get<GameEffectComponent>();
            this._current.IsAutoClose = false;
            this._current.flyGold(goldNum, c);
        }

        /// <summary>
        /// Hides every effect object and resets the coin counter to the current gold; it runs when
        /// the view starts and before each auto-chained round.
        /// </summary>
        public void closeGetGoldEffect()
        {
            zhongjiang.SetActive(false);
            zhuanfan.SetActive(false);
            dazhuan.SetActive(false);
            updateCoin(false);
        }

        /// <summary>
        /// Handler for HIDDEN_REWARD_EFFECT: it only syncs the coin counter, and only after some
        /// effect has been shown.
        /// </summary>
        public void closeCurrent()
        {
            if (this._current != null)
            {
                updateCoin(false);
            }
        }

        /// <summary>
        /// Handler for GAME_PAYFINISH; it syncs the coin counter with the player's gold.
        /// </summary>
        private void payFinish()
        {
            updateCoin(false);
        }

        /// <summary>
        /// With isBegin true, the counter shows gold minus the current bet's chip cost: 5000 gold
        /// and a 200 chip show 4800. Otherwise it shows the raw gold. With isBegin and no config,
        /// the counter is left as it is.
        /// </summary>
        public void updateCoin(bool isBegin = false)
        {
            if (isBegin)
            {
                AppSettings.GameConfigDtreeChipSetting config = AppSettings.GameConfigDtreeChipSettings.Get(Model<UserMagicTreeModel>.Self.CurrentBetLv);
                if (config != null)
                {
                    coinText.Number = Model<PlayerModel>.Self.Vo.Gold - config.goldchip;
                }
            }
            else
            {
                coinText.Number = Model<PlayerModel>.Self.Vo.Gold;
            }
        }
        #endregion

        #region 框架
        //获取框需要奖励的数量
        private int getRewardNum(int id)
        {
            // Sets the minimum run length an id needs to earn a frame. The first of power2 to
            // power5 that is positive decides, so power2 at 0 and power3 above 0 gives 3. A
            // missing config or all-zero powers leaves 2.
            int num = 2;
            AppSettings.GameConfigDtreeWeightSetting weight = AppSettings.GameConfigDtreeWeightSettings.Get(id);
            if (weight != null)
            {
                if (weight.power2 > 0)
                {
                    num = 2;
                }
                else if (weight.power3 > 0)
                {
                    num = 3;
                }
                else if (weight.power4 > 0)
                {
                    num = 4;
                }
                else if (weight.power5 > 0)
                {
                    num = 5;
                }
            }
            return num;
        }
        #endregion
    }
}
