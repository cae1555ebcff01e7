/*
 * Runs a lucky-tree round on screen. startRun, triggered by the start command or by auto play,
 * marks the controller as running and asks the result model for a result at the current bet level.
 * showResult plays the move animation and schedules three timers. At 1 s the top icons switch to
 * the result and positions holding 106 are queued for hammers. At 2.2 s the bottom row, match
 * frames and hammers appear. At 3 s the coins update and the reward effect opens, after a 2 s
 * multiplier reel if there is an egg multiplier. Closing the effect resets the round, and auto
 * mode then starts the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using AppSettings;
using UnityEngine.UI;
using System.Text;

namespace Monster
{
    public class LuckyTreeView : View
    {
        public NumberChangeer betNum;

        /// <summary>
        /// 上面的转盘
        /// </summary>
        public List<GameObject> items;
        public List<GameObject> resultItems;

        public Text coinText;
        public Image eggImg;

        public Text eggProcessText;
        public Image eggProcessImg;
        public Text BetNumText;

        public GameObject startPlayBtn; // 游戏开始按钮
        public GameObject cancelAutoBtn; // 游戏自动取消按钮
        /// <summary>
        /// 三个宝物的框
        /// </summary>
        public GameObject frame1;
        public GameObject frame2;

        public Animator itemMoveAnim; // 动物移动动画
        public GameObject itemEffect; // 动画特效
        public List<GameObject> HummerList; // 锤子飞对象
        public GameObject mask; // 蒙版
        public GameObject scrollBg;
       /// <summary>
       /// Frame widths for runs of 2, 3, 4 and 5 equal items, indexed by run length minus 2.
       /// </summary>
       private float[] wArr = new float[]
       {
            320, 488,655,816
       };
        /// <summary>
        /// X positions for frame2: the first when the first run is two items long, the second
        /// otherwise.
        /// </summary>
        private float[] posArr = new float[]
        {
            -20,
            140,
        };

        private bool isAuto = false;// 是否自动播放
        /// <summary>
        /// Delays in seconds from the start of showResult (1, 2.2 and 3), plus how long the
        /// multiplier reel runs before the reward effect.
        /// </summary>
        float midResultShowTime = 1f;
        float showBottomTime = 2.2f;
        float bottomResultShowTime = 3f;
        float showScrollTime = 2f;
        /// <summary>
        /// Timer ids from Timer.create, cancelled together by clearAllTimer when a round ends and
        /// on destroy.
        /// </summary>
        private List<int> timerList;
        /// <summary>
        /// Indices into HummerList. They are filled at the 1 s step, read by showBottomItem, and
        /// cleared when the reward effect closes with step 0.
        /// </summary>
        private List<int> flyList; // 锤子飞的序号
        #region ui

        private GameEffectComponent _current;
        private int _canvasLayer;
        private int _effectSortLayer;


        #endregion

        protected override void Awake()
        {
            base.Awake();
            // Registers with the controller and the bet model; OnDestroy clears the model's
            // reference.
            Controller<LuckyTreeCtrl>.Self.addView(this);
            Model<LuckyTreeBetModel>.Self.view = this;

            this.initViewLayer();
        }

        // Use this for initialization
        void Start()
        {
            initView();
            initEvent();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.clearAllTimer();
            //清理模块注册事件
            FrameWork.Core.EventManager.removeAction("GAME_PAYFINISH", payFinish);
            // These removals pair with the two addAction calls in initEvent.
            FrameWork.Core.EventManager.removeAction("USER_COIN_C2S_AskSave", payFinish);
            Model<LuckyTreeBetModel>.Self.view = null;
        }

        private void initEvent()
        {
            onEvent(E_Cmd.MAGICTREE_START, startRun); // 请求游戏开始
            onEvent(E_Cmd.MAGICTREE_CANCEL_AUTO, cancelAuto); // 取消自动玩游戏
            onEvent((int)E_Cmd.AUTO_GAME_MAGIC_TREE, startAutoPlay);// 自动玩游戏

            FrameWork.Core.EventManager.addAction("GAME_PAYFINISH", payFinish); // 充值后界面刷新
            FrameWork.Core.EventManager.addAction("USER_COIN_C2S_AskSave", payFinish); // 充值后界面刷新

            onEvent((int)E_Cmd.MAGICTREE_REFRESH, () => {
            });

            onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
            onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
        }

        // 初始化界面
        void initView()
        {
            this.timerList = new List<int>();
            this.flyList = new List<int>();
            Controller<LuckyTreeCtrl>.Self.isRunning = false;
            this.itemMoveAnim.enabled = false;
            this.itemEffect.SetActive(false);
            this.mask.SetActive(false);
            this.initRateScroll();


            this.showScrollResult(false);
            this.isBtnAuto(false);
            this.refreshBetNum();


            // null makes showBottomItem restore the last saved result from PlayerPrefs, without
            // playing the result sound.
            this.showBottomItem(null);

        }

        private void initViewLayer() {
            this._canvasLayer = UIManager.Self.increaseOrder();
            // Reward effects get a sort order five above the canvas order reserved here.
            this._effectSortLayer = this._canvasLayer + 5;
        }
        #region 播放事件

        /// <summary>
        /// step 0 ends the round: it cancels timers, empties the hammer queue, resets the icons and
        /// animation, and refreshes coins and egg progress. step 1 only shows a tip.
        /// </summary>
        private void onEffectClose(int step) {
            if (step == 0)
            {
                this.clearAllTimer();
                this.flyList.Clear();
                Controller<LuckyTreeCtrl>.Self.isRunning = false;
                this.resetItemMoveAnim();
                this.updateCoin();
                this.refreshEggProcess();

                // isRunning was cleared just above, so startRun goes through and requests the next
                // round.
                if (this.isAuto)
                {
                    this.startRun();
                }
                else
                {
                    Controller<LuckyTreeCtrl>.Self.isRunning = false;
                    this.mask.SetActive(false);
                }
            }
            else if (step == 1)
            {
                UIManager.Self.popTip("神树没有免费");
            }
        }
        #endregion

        // 开始自动玩游戏
        void startAutoPlay(object obj1, object obj2)
        {
            // A second auto request while auto play is on is ignored.
            if (this.isAuto)
            {
                return;
            }
            // obj1 must be a boxed bool; any other type throws on this cast.
            bool auto = (bool)obj1;
            E_Cmd cmd = (E_Cmd)obj2;
            this.isAuto = auto;
            this.isBtnAuto(this.isAuto);
            this.startRun();
        }
        // 取消自动玩
        public void cancelAuto()
        {
            this.isAuto = false;
            this.isBtnAuto(this.isAuto);
        }

        // 开始游戏
        void startRun()
        {
            // isRunning stops rounds from overlapping; it is reset only in initView and in
            // onEffectClose step 0.
            if (Controller<LuckyTreeCtrl>.Self.isRunning)
            {
                return;
            }
            Controller<LuckyTreeCtrl>.Self.isRunning = true;
            Model<LuckyTreeResultModel>.Self.getMagicTreeResult(Model<LuckyTreeModel>.Self.CurrentBetLv);
        }

        public void showResult()
        {
            // Clears the frames and hides the bottom row so the previous result is gone while the
            // animation plays.
            this.mask.SetActive(true);
            this.showFrame(null);
            for (int i =0;i < this.resultItems.Count; i++)
            {
                this.resultItems[i].SetActive(false);
            }

            

            Singleton<AudioManager>.Self.playSound((int)E_SoundId.MagictreeMove);
            this.itemEffect.gameObject.SetActive(true);
            itemMoveAnim.enabled = true;
            itemMoveAnim.play(() => {});

            int itemEffectTime = Timer.create(() => {
                // The loop runs to resultItems.Count but indexes items and Vo.view, so both must
                // be at least that long.
                for (int i = 0; i < resultItems.Count; i++)
                {
                    var currentResultImg = items[i].transform.Find("_icoNew").Get<Image>();
                    Singleton<GameResManager>.Self.getMagicTreeItemByName(currentResultImg, Model<LuckyTreeResultModel>.Self.Vo.view[i] + "TreeMini");
                    // Each position showing 106 is queued so its hammer flies when the bottom row
                    // appears at 2.2 s.
                    if (Model<LuckyTreeResultModel>.Self.Vo.view[i] == 106)
                    {
                        // 记录需要飞锤的序号
                        this.flyList.Add(i);

                    }
                }
              
            }, this.midResultShowTime);

            this.timerList.Add(itemEffectTime);
            int showBottomItemTime = Timer.create(() => {
                this.showBottomItem(Model<LuckyTreeResultModel>.Self.Vo.view);
            }, this.showBottomTime);
            this.timerList.Add(showBottomItemTime);
            int updateCoinTime = Timer.create(() => {
                this.coinText.text = Model<LuckyTreeResultModel>.Self.Vo.all_view_gold.ToString();
                // A nonzero egg_reward_timer first runs the multiplier reel for 2 s and then shows
                // the reward. Otherwise the reward effect opens at once. In both cases the jackpot
                // flag is bet_rate > 0.
                if (Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer != 0)
                {
                    this.showScrollResult(true);
                    int showScrollTime = Timer.create(() => {
                        this.showScrollResult(false);
                        this.showRewardEffect(Model<LuckyTreeResultModel>.Self.Vo.all_view_gold, Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer, Model<LuckyTreeResultModel>.Self.Vo.bet_rate > 0);
                    }, this.showScrollTime);
                    this.timerList.Add(showScrollTime);
                }
                else
                {
                    this.showRewardEffect(Model<LuckyTreeResultModel>.Self.Vo.all_view_gold, Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer, Model<LuckyTreeResultModel>.Self.Vo.bet_rate > 0);
                }
            }, this.bottomResultShowTime);
            this.timerList.Add(updateCoinTime);
        }

        private void resetItemMoveAnim()
        {
            this.mask.SetActive(false);
            for (int i = 0; i < this.items.Count; i++)
            {
                var currentResultImg = items[i].transform.Find("_icoNew").Get<Image>();
                // Restores the default icons by index: item 0 gets 101TreeMini, item 1 gets
                // 102TreeMini, and so on.
                Singleton<GameResManager>.Self.getMagicTreeItemByName(currentResultImg, (i + 101) + "TreeMini");
            }
            // Plays the clip from time 0 and evaluates it once before disabling the animator,
            // which leaves the objects in the clip's start pose.
            this.itemMoveAnim.Play("Fx_ui_bt_zhaohuan", 0, 0);
            this.itemMoveAnim.Update(0);
            this.itemMoveAnim.enabled = false;
            this.itemEffect.SetActive(false);
        }
        /// <summary>
        /// 显示赢取金币的对话框
        /// </summary>
        /// <param name="num">赢到的金币数量</param>
        /// <param name="rate">奖励倍数,大于0时代表是3个蛋</param>
        /// <param name="isJiangchi">是否是奖池奖励</param>
        private void showRewardEffect(long num, float rate, bool isJiangchi)
        {
            // num > 0 is passed as the win flag, and the sort order from initViewLayer is used.
            Singleton<GameResManager>.Self.showRewardEffect(this.transform, this._effectSortLayer, num > 0, false, isJiangchi, num, 0, rate, isAuto);
        }

        /// <summary>
        /// results为空时，show from PlayerPrefs
        /// </summary>
        void showBottomItem(List<int> results)
        {
            bool isNeedSound = true;
            if (results == null)
            {
                isNeedSound = false;
                // The saved value is a list of comma-separated integers such as 3,3,5; int.Parse
                // throws on any other text.
                string currentLastResult = PlayerPrefs.GetString("__MagicResult");
                if (string.IsNullOrEmpty(currentLastResult))
                {
                    // 没有最近的 数据
                    this.showFrame(null);
                    return;
                }
                string[] sArr = currentLastResult.Split(new char[]{ ',' });
                results = new List<int>();
                for (int i = 0; i < sArr.Length; i++)
                {
                    results.Add(int.Parse(sArr[i]));
                }
            }


            // results needs at least resultItems.Count entries.
            for (int i = 0; i < this.resultItems.Count; i++)
            {
                var currentResultImg = resultItems[i].transform.Find("icon").Get<Image>();
                Singleton<GameResManager>.Self.getMagicTreeItemByName(currentResultImg, results[i] + "Tree");
                this.resultItems[i].SetActive(true);
            }
            if (isNeedSound)
            {
                Singleton<AudioManager>.Self.playSound((int)E_SoundId.MagictreeResult);
            }

            this.showFrame(results);

            // Hammers fly only for positions that showResult queued; on the PlayerPrefs path after
            // initView, flyList is empty.
            if (this.flyList.Count > 0) 
            {
                for (int i = 0;i < this.flyList.Count;i++)
                {
                    this.HummerList[this.flyList[i]].Get<MagicTreeHummerFly>().flyHummer();
                }
            }
        }
        private void initRateScroll()
        {
            this.scrollBg.Get<MagicScrollView>().initScrollListView();
        }
        void showScrollResult(bool show)
        {
            if (show)
            {
                this.scrollBg.SetActive(true);

                List<int> results = new List<int>();
                // 结果需要拆分
                if (Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer >= 10)
                {
                    int first = Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer / 10;
                    int second = Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer % 10;
                    results.Add(first);
                    results.Add(second);
                }
                else
                {
                    results.Add(0);
                    results.Add(Model<LuckyTreeResultModel>.Self.Vo.egg_reward_timer);
                }

                this.scrollBg.Get<MagicScrollView>().startPlay(results);
            }
            else
            {
                this.scrollBg.SetActive(false);
            }
        }
        private void showFrame(List<int> results)
        {
            if (results != null)
            {
                int sameCount1 = 0;
                int sameCount2 = 0;
                int sameResult = -1;
                int Result1 = 0;
                int Result2 = 0;

                // For [3,3,3,5,5] this yields Result1 = 3 with count 3 and Result2 = 5 with count
                // 2. A single run leaves Result2 and sameCount2 at 0.
                for (int i = 0; i < results.Count; i++)
                {
                    // Only the first two runs are counted; counting stops when a third run starts.
                    if (sameResult != results[i])
                    {
                        sameResult = results[i];
                        if (sameCount1 == 0)
                        {
                            Result1 = sameResult;
                            sameCount1++;
                            continue;
                        }
                        else if (sameCount2 == 0)
                        {
                            Result2 = sameResult;
                            sameCount2++;
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (sameCount2 != 0)
                        {
                            sameCount2++;
                            continue;
                        }
                        else
                        {
                            sameCount1++;
                            continue;
                        }
                    }
                }

                // getRewardNum returns 2 to 5, so any run that qualifies indexes wArr at 0 or
                // above. In the example, frame1 gets width 488 and frame2 gets width 320.
                int needCount1 = this.getRewardNum(Result1);
                int needCount2 = this.getRewardNum(Result2);

                this.frame1.SetActive(sameCount1 >= needCount1);
                this.frame2.SetActive(sameCount2 >= needCount2);

                if (sameCount1 >= needCount1)
                {
                    float arrWx = this.wArr[sameCount1 - 2];
                    this.frame1.transform.Find("_icoArt_02").GetComponent<RectTransform>().sizeDelta = new Vector2(arrWx, 160f);
                    this.frame1.transform.Find("_icoArt_02/_icoArt_01").GetComponent<RectTransform>().sizeDelta = new Vector2(arrWx, 160f);
                }
                if (sameCount2 >= needCount2)
                {
                    // frame2 moves to x = -20 when the first run is exactly two long and to 140
                    // otherwise; in the example it is 140.
                    float currentPosX = sameCount1 == 2 ? this.posArr[0] : this.posArr[1];
                    this.frame2.transform.localPosition = new Vector3(currentPosX, this.frame2.transform.localPosition.y);

                    float arrWx = this.wArr[sameCount2 - 2];
                    this.frame2.transform.Find("_icoArt_02").GetComponent<RectTransform>().sizeDelta = new Vector2(arrWx, 160f);
                    this.frame2.transform.Find("_icoArt_02/_icoArt_01").GetComponent<RectTransform>().sizeDelta = new Vector2(arrWx, 160f);
                }
            }
            else
            {
                this.frame1.SetActive(false);
                this.frame2.SetActive(false);
            }
        }

        void isBtnAuto(bool auto)
        {

            // Both buttons must be assigned; otherwise the toggle is skipped.
            if (cancelAutoBtn != null && startPlayBtn != null)
            {
                this.cancelAutoBtn.SetActive(auto);
                this.startPlayBtn.SetActive(!auto);
                this.startPlayBtn.transform.localScale = Vector3.one;
                this.cancelAutoBtn.transform.localScale = Vector3.one;
            }
        }

        public void refreshBetNum()
        {
            // The chip settings row for the current bet level supplies the bet text and egg icon.
            // A missing row leaves both unchanged, but egg progress is still refreshed.
            AppSettings.GameConfigGoodluckDtreeChipSetting currentBetConfig = AppSettings.GameConfigGoodluckDtreeChipSettings.Get(Model<LuckyTreeModel>.Self.CurrentBetLv);
            Model<SuperRedPacketModel>.Self.setTree(Model<LuckyTreeModel>.Self.CurrentBetLv);

            if (currentBetConfig != null)
            {
                this.BetNumText.text = currentBetConfig.goldchip.ToString();
                Singleton<GameResManager>.Self.getMagicTreeEggByName(this.eggImg, currentBetConfig.eggicon);
            }

            this.refreshEggProcess();
        }
        void refreshEggProcess()
        {
            int processNum = Model<LuckyTreeModel>.Self.getEggCountByIndex(Model<LuckyTreeModel>.Self.CurrentBetLv);
            this.eggProcessText.text = processNum + "/3";
            // Bar width scales to 129 at 3 eggs, so 2 eggs give 86. The height is integer
            // arithmetic and comes to 35.
            this.eggProcessImg.GetComponent<RectTransform>().sizeDelta = new Vector2((processNum * 129f / 3f), 151 * 35 / 151);
        }
        public void updateCoin(bool isBegin = false)
        // 右上角金币数量数量
        {
        }

        void payFinish()
        {
            updateCoin();
        }
        private int getRewardNum(int id)
        {
            // Returns the smallest match count from 2 to 5 whose power is positive, or 2 when
            // there is no settings row or all powers are zero. For example, a row with only power3
            // to power5 set gives 3.
            int result = 2;
            var gcsLuckyResult = AppSettings.GameConfigGoodluckDtreeWeightSettings.Get(id);
            if (gcsLuckyResult != null)
            {
                if (gcsLuckyResult.power2 > 0)
                {
                    result = 2;
                }
                else if (gcsLuckyResult.power3 > 0)
                {
                    result = 3;
                }
                else if (gcsLuckyResult.power4 > 0)
                {
                    result = 4;
                }
                else if (gcsLuckyResult.power5 > 0)
                {
                    result = 5;
                }
            }

            return result;
        }

        private void clearAllTimer() {
            for (var i = 0; i < this.timerList.Count; i++) 
			{
                 Timer.cancle(this.timerList[i]);
            }
        }
    }
}
