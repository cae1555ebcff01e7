/*
 * Runs the stove screen. Awake registers the view with its controller and requests stove data. It
 * hides both backgrounds until a refresh decides which applies, and it subscribes so that
 * refreshStoveUI redraws the view and refreshBag recounts items. refreshView picks the active or
 * locked layout from lv > 0, and refreshLv fills level, output, capacity bar and claim countdown.
 * An upgrade calls playUpEffectAnim, which shows the before values saved by the last refreshLv
 * next to the new ones. showUpTip then schedules refreshView three seconds later, and that call
 * hides the tip.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
namespace Monster
{
    public class MonsterStoveView : View
    {
        /// <summary>
        /// 激活可升级状态
        /// </summary>
        public GameObject activeBg;
        /// <summary>
        /// 未激活不可升级状态
        /// </summary>
        public GameObject deactiveBg;
        /// <summary>
        /// 火焰
        /// </summary>
        public GameObject fireObj;
        // 升级最大或者产量 溢出时需要显示的特效
        public GameObject fullEffect;

        public GameObject outPut;
        /// <summary>
        /// 当前物品产量数字
        /// </summary>
        public Text currentNum;
        /// <summary>
        /// 产量值上限
        /// </summary>
        public Text maxContent;
        /// <summary>
        /// 当前的值
        /// </summary>
        public Text currentContent;
        /// <summary>
        /// 产量进度条
        /// </summary>
        public Image processBar;
        /// <summary>
        /// 当前等级
        /// </summary>
        public Text currentLv;
        /// <summary>
        /// 当前等级每秒产量（下次领取获得）
        /// </summary>
        public Text product;
        /// <summary>
        /// 耐久度
        /// </summary>
        public Text durable;
        /// <summary>
        /// 领取倒计时
        /// </summary>
        public Text nextTime;
        /// <summary>
        /// 道具拥有量(暖炉工具)
        /// </summary>
        public Text playerResNum;
        /// <summary>
        /// 道具拥有量(恢复耐久道具)
        /// </summary>
        public Text playerResNum2;
        /// <summary>
        /// 道具拥有量(升级石)
        /// </summary>
        public Text playerStoneNum;

        // 当前每秒产量
        private float currentProduct;
        // 当前炉子是否激活
        private bool isStoveActive;

        public Animator uptipAnim;
        public GameObject upTip;    /**升级播放时提示动画*/
        public GameObject getCoinEffect;    /**领取金币的特效*/
        public GameObject loopEffect;       /** 循环播放的特效*/

        public Text uptipCurrentLv;
        public Text uptipNextLv;

        public Text uptipCurrentProduct;
        public Text uptipNextProduct;
        public Animator effectAnim;
        public GameObject[] fullObjects;//产量满之后需要影藏的ui物品
        public GameObject[] upObjs;     //产量还没满之前需要显示的ui物品

        /// <summary>
        /// Bag item ids looked up by refreshItemCount: resId feeds both resource labels and stoneId
        /// feeds playerStoneNum.
        /// </summary>
        private int resId = 401;
        private int stoneId = 402;

        /// <summary>
        /// Set by refreshLv and read by playUpEffectAnim, so they hold the level and output from
        /// before the model changed.
        /// </summary>
        private int oldLv;
        private long oldProduct;
        protected override void Awake()
        {
            base.Awake();
            //将当前UI添加到控制器（ 关闭当前ui时会关掉与之绑定的组件）
            Controller<MonsterStoveCtrl>.Self.addView(this);
            //请求暖炉状态信息
            Model<MonsterStoveModel>.Self.getStoveData();
            // Both backgrounds stay hidden until refreshView runs with real data.
            activeBg.SetActive(false);
            deactiveBg.SetActive(false);

            onEvent(E_Cmd.refreshStoveUI, refreshView);
            onEvent(E_Cmd.refreshBag, refreshItemCount);
            //刷新资源道具
            refreshItemCount();
        }

        /// <summary>
        /// 刷新当前资源个数
        /// </summary>
        private void refreshItemCount()
        {
            BagVo resVo = Model<BagModel>.Self.selectVo(resId);
            if (resVo != null)
            {
                playerResNum.text = resVo.itemCount.ToString();
                playerResNum2.text = "（已拥有" + resVo.itemCount + "个）";
                // Fewer than 10 shows in red, otherwise green. A missing bag entry shows 0 in red.
                if (resVo.itemCount < 10)
                {
                    playerResNum.color = Color.red;
                }
                else
                {
                    playerResNum.color = Color.green;
                }
            }
            else
            {
                playerResNum.text = "0";
                playerResNum2.text = "（已拥有0个）";
                playerResNum.color = Color.red;
            }

            BagVo stoneVo = Model<BagModel>.Self.selectVo(stoneId);
            if (stoneVo != null)
            {
                playerStoneNum.text = stoneVo.itemCount.ToString();
            }
            else
            {
                playerStoneNum.text = "0";
            }
        }
        /**播放升级动画*/
        public void playUpEffectAnim()
        {
            // The before values are those saved by the last refreshLv, not the model's current
            // ones.
            uptipCurrentLv.text = oldLv.ToString();
            uptipCurrentProduct.text = oldProduct.ToString();

            int lv = Model<MonsterStoveModel>.Self.Vo.lv;
			// Only the displayed next level is capped at maxLv.
			if( lv > Model<MonsterStoveModel>.Self.maxLv)
			{
				lv = Model<MonsterStoveModel>.Self.maxLv;
			} 
			
            uptipNextLv.text = lv.ToString();
            uptipNextProduct.text = Functions.convertLongNum2ShortStr(Model<MonsterStoveModel>.Self.productGold(Model<MonsterStoveModel>.Self.Vo.lv), 5);
            showUpTip();
        }

        /**播放领取金币动画*/
        public void playGetCoinEffectAnim()
        {
            getCoinCallback();
        }
        /**显示升级提示窗口*/
        public void showUpTip()
        {
            if (upTip != null)
            {
                upTip.SetActive(true);
            }

            // Updates the main panel and overwrites oldLv and oldProduct, so the next upgrade tip
            // compares from these values.
            refreshLv();
            // Three seconds later refreshView hides upTip and redraws everything.
            Timer.create(refreshView, 3f);
        }

        private void refreshLv()
        {
            currentProduct = Model<MonsterStoveModel>.Self.Vo.gold;
            int lv = Model<MonsterStoveModel>.Self.Vo.lv;

            currentLv.text = "Lv." + lv;

            oldLv = lv;
            oldProduct = Model<MonsterStoveModel>.Self.productGold(Model<MonsterStoveModel>.Self.Vo.lv);
            product.text = oldProduct.ToString();
            // Runs only when both arrays are non-empty. upObjs show below maxLv, and fullObjects
            // show at or above it.
            if (upObjs != null && fullObjects != null && upObjs.Length > 0 && fullObjects.Length > 0)
            {
                for (int i = 0; i < upObjs.Length; i++)
                {
                    upObjs[i].SetActive(lv < Model<MonsterStoveModel>.Self.maxLv);
                }
                for (int i = 0; i < fullObjects.Length; i++)
                {
                    fullObjects[i].SetActive(lv >= Model<MonsterStoveModel>.Self.maxLv);
                }
            }

            currentNum.text = currentProduct.ToString();
            long maxValue = Model<MonsterStoveModel>.Self.content(Model<MonsterStoveModel>.Self.Vo.lv);
            maxContent.text = "/" + maxValue;

            // The fill is current gold over the level's capacity. For example, 250 over 1000 gives
            // 0.25. Image.fillAmount clamps to the 0 to 1 range, so an overflow shows a full bar.
            processBar.fillAmount = (float)currentProduct / Model<MonsterStoveModel>.Self.content(Model<MonsterStoveModel>.Self.Vo.lv);
            showNextTime();
        }
        /**刷新当前UI*/
        public void refreshView()
        {
            isStoveActive = Model<MonsterStoveModel>.Self.Vo.lv > 0;
            // refreshView also runs from timers and the reward window's close callback. When
            // activeBg is missing or destroyed, it stops before touching any UI.
            if (activeBg == null)
                return;
            activeBg.SetActive(isStoveActive);
            fullEffect.SetActive(false);
            outPut.SetActive(isStoveActive);
            deactiveBg.SetActive(!isStoveActive);
            loopEffect.SetActive(isStoveActive);
            if (upTip != null)
            {
                upTip.SetActive(false);
            }
            if (isStoveActive)
            {
                refreshLv();
            }
            else
            {
                currentLv.text = "未解锁";
            }
        }
        /// <summary>
        /// 计算下一次领取时间
        /// </summary>
        private void showNextTime()
        {
            // The next claim is 86400 seconds after the last one. For example, getCoinTime 1000
            // and server time 50000 give 1000 + 86400 - 50000 = 37400 seconds left.
            long nextGetCoinTime = Model<MonsterStoveModel>.Self.Vo.getCoinTime + 3600 * 24 - GameContext.getServerTime();

            var child = this.GetChild<TimeCounter>();
            // If the wait has passed, the countdown shows zero and the TimeCounter is disabled, so
            // no expiry callback fires.
            if (nextGetCoinTime <= 0)
            {
                nextGetCoinTime = 0;
                nextTime.text = Utils.second2DayTimeFormat(nextGetCoinTime);
                child.enabled = false;
                return;
            }
            else
            {
                //时间倒计时显示
                child.enabled = true;
            }
            if(child != null)
            {
                // When the countdown ends, stove data is requested again.
                child.setRemainTime(nextGetCoinTime, () =>
                {
                    //请求暖炉数据 
                    FrameWork.Model<MonsterStoveModel>.Self.getStoveData();
                });
            }            
        }

        private void getCoinCallback()
        {
            // The reward popup is shown first. Closing it calls refreshView so the stove reflects
            // the claim.
            Model<BagModel>.Self.popReward();
            GetItemView.onWindowClose = refreshView;
            if (getCoinEffect != null)
            {
                // The one-shot claim effect is swapped back for the looping effect.
                getCoinEffect.SetActive(false);
                loopEffect.SetActive(true);
            }
        }
    }
}
