/*
 * Drives the hero altar screen: it shows the player's currencies, the selected hero's level,
 * power, skill and parts cost, and that hero's four equipment slots with their levels and stone
 * cost. Awake registers with HeroAltarCtrl, copies the four formation seats into onBattleHeroDic
 * and subscribes to command events. Selection changes pass through the CurrentHeroId and
 * CurrentEquipId setters, which redraw through showHeroInfo and setEquipInfo. Upgrades are first
 * applied to the local HeroVo, as one step from upProperty or repeated steps from Update while a
 * long press is held. On release, upHero or upEquip sends the resulting level once, guarded by the
 * _upHero and _upEquip flags. Stones are tracked locally in _tempStoneNum, and seat changes are
 * sent to "Index/Hero/format" as a four-seat JSON object.
 */
using FrameWork;
using System;
using System.Collections.Generic;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// 英雄祭坛视图
    /// </summary>
    public class HeroAltarView : View
    {
        /// <summary>
        /// 金币
        /// </summary>
        public UnityEngine.UI.Text coins;
        /// <summary>
        ///  钻石
        /// </summary>
        public UnityEngine.UI.Text diamonds;
        /// <summary>
        ///  现金
        /// </summary>
        public UnityEngine.UI.Text redpacket;
        /// <summary>
        /// 英雄升级特效
        /// </summary>
        public GameObject upHeroEffect;
        /// <summary>
        /// 英雄升级按钮特效
        /// </summary>
        public GameObject upHeroBtnEffect;
        /// <summary>
        /// 装备升级按钮特效
        /// </summary>
        public GameObject upEquipBtnEffect;
        /// <summary>
        ///  英雄角色形象
        /// </summary>
        public UnityEngine.UI.Image heroImg;
        /// <summary>
        /// 英雄形象目录
        /// </summary>
        public Transform heroRoot;
        /// <summary>
        ///  战斗力
        /// </summary>
        public UnityEngine.UI.Text heroPowerText;
        /// <summary>
        /// 英雄名字
        /// </summary>
        public UnityEngine.UI.Text heroNameText;
     
        /// <summary>
        /// 等级
        /// </summary>
        public UnityEngine.UI.Text heroLvText;
  
        /// <summary>
        /// 英雄相关    content
        /// </summary>
        public Transform content;

        /// <summary>
        ///  激活英雄按钮
        /// </summary>
        public GameObject btnActHero;

        /// <summary>
        ///  非激活英雄按钮
        /// </summary>
        public GameObject btninActHero;

        /// <summary>
        /// upBg
        /// </summary>
        public GameObject upHeroBg;

        /// <summary>
        /// 可选英雄列表
        /// </summary>
        public List<HeroAltarItem> heroList;
        /// <summary>
        /// 英雄解锁提示
        /// </summary>
        public UnityEngine.UI.Text heroUnlockTipText;
        /// <summary>
        /// 英雄解锁按钮
        /// </summary>
        public GameObject heroUnlockBtn;

        /// <summary>
        /// 英雄属性相关
        /// </summary>
        [Tooltip("英雄属性相关")]
        [Space]
        /// <summary>
        /// 技能
        /// </summary>
        public UnityEngine.UI.Image heroSkillIocn;
        /// <summary>
        /// 技能名字
        /// </summary>
        public UnityEngine.UI.Text heroSkillName;
        /// <summary>
        /// 技能效果描述
        /// </summary>
        public UnityEngine.UI.Text heroSkillDesc;

        /// <summary>
        /// 升级英雄消耗
        /// </summary>
        public UnityEngine.UI.Text upHeroCostText;
        /// <summary>
        /// 剩余零件
        /// </summary>
        public UnityEngine.UI.Text upHeroAllItemText;
        /// <summary>
        ///  升级按钮
        /// </summary>
        public GameObject upHeroBtn;

        /// <summary>
        /// 装备描述相关
        /// </summary>
        [Tooltip("装备描述相关")]
        [Space]
        /// <summary>
        /// 所有装备的list  装备在界面上的位置已固定好
        /// </summary>
        public List<GameObject> equipsList;
        /// <summary>
        /// 装备的当前等级
        /// </summary>
        public UnityEngine.UI.Text currLvText;
        /// <summary>
        /// 这件装备缺的属性加成
        /// </summary>
        public UnityEngine.UI.Text currentIncreaseNameText;
        /// 1、攻击力
        /// 2、暴击率
        /// 3、暴击伤害
        /// 4、技能伤害
        /// <summary>
        ///  这件装备缺的属性加成的所加的具体数据
        /// </summary>
        public UnityEngine.UI.Text currentIncreaseNumText;

        /// 升级装备消耗
        public UnityEngine.UI.Text upEquipCostText;
        /// <summary>
        /// 升级石头数量
        /// </summary>
        public UnityEngine.UI.Text upEquipAllItemCount;
        /// <summary>
        ///  升级按钮
        /// </summary>
        public GameObject upEquipBtn;

        /// <summary>
        /// 装备相关的升级界面
        /// </summary>
        public GameObject upEquipPage;
        /// <summary>
        /// Seconds between repeated upgrade steps while a press is held; Update copies it into _cd
        /// after each step, so 0.2 gives about five steps per second.
        /// </summary>
        public float _delay = 0.2f;
        //强化石道具ID
        private int upEquipItemId = 201;
        //升级石拥有量
        private int _tempStoneNum;
        //计时器id
        private int timerIndex1, timerIndex2;
        //当前英雄id
        private int _currentHeroId;
        //当前装备id
        private int _currentEquipId;
        //长按冷却时间
        private float _cd;
        //是否长按
        private bool _isLongPress;
        //英雄或装备命令
        private E_Cmd _cmd;
        //升级装备
        private bool _upEquip;
        //升级英雄
        private bool _upHero;
        /// <summary>
        /// Counts HeroAltarItem instances added by createHeroItem; when it equals the controller's
        /// hero count, loadCallback runs once to fill the list.
        /// </summary>
        private int itemLoadNum;

        /// <summary>
        /// Keys 0 to 3 mirror formation seats 1 to 4; a value of 0 marks an empty seat and any
        /// other value is the seated hero's id.
        /// </summary>
        private Dictionary<int, int> onBattleHeroDic;

        /// <summary>
        /// 当前英雄id
        /// </summary>
        public int CurrentHeroId
        {
            get
            {
                return _currentHeroId;
            }
            // The redraw and portrait load run only when the id actually changes, but the button
            // params, list highlight and ACTIVE_TAB event run on every assignment, so re-assigning
            // the same id still re-syncs them.
            set
            {
                if (_currentHeroId != value)
                {
                    _currentHeroId = value;

                    showHeroInfo();
                    setEquipInfo();
                    Singleton<GameResManager>.Self.getHeroImgById(heroImg, _currentHeroId);
                }
                // Both seat buttons carry the current hero id as their click parameter, so
                // whichever one is visible acts on the hero shown.
                btnActHero.Get<ClickEvent>().intParam = _currentHeroId;
                btninActHero.Get<ClickEvent>().intParam = _currentHeroId;
                // Marks exactly the item whose Id matches as selected and clears the rest; if no
                // item matches, nothing is highlighted.
                for (int i = 0; i < heroList.Count; i++)
                {
                    heroList[i].IsSelected = _currentHeroId == heroList[i].Id;
                }
                sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.setHeroInfo, _currentHeroId);
            }
        }

        /// <summary>
        /// 当前装备id
        /// </summary>
        public int CurrentEquipId
        {
            get
            {
                return _currentEquipId;
            }
            // Slot ids run from 31001 to 31004 and map to list index id - 31000 - 1, so 31003
            // lights the "frame" and "p" children of index 2 only. Choosing the slot already
            // selected changes nothing and does not redraw.
            set
            {
                if (_currentEquipId != value)
                {
                    _currentEquipId = value;
                    for (int i = 0; i < equipsList.Count; i++)
                    {
                        equipsList[i].transform.Find("frame").gameObject.SetActive(i == _currentEquipId - 31000 - 1);
                        equipsList[i].transform.Find("p").gameObject.SetActive(i == _currentEquipId - 31000 - 1);
                    }

                    setEquipInfo();
                }
            }
        }

        /// <summary>
        /// Repeat loop for long-press upgrades. While _isLongPress is set, _cd counts down by frame
        /// time; at zero one step runs for the active _cmd, the views are redrawn and _cd is reset
        /// to _delay. The loop ends by clearing _isLongPress when a limit or shortage is hit, or
        /// when the release event clears it.
        /// </summary>
        void Update()
        {
            //如果长按
            if (_isLongPress)
            {
                //如果冷却时间大于0
                if (_cd > 0)
                {
                    _cd -= Time.deltaTime;
                }
                else
                {
                    //获取英雄数据
                    HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
                    if (_cmd == E_Cmd.upEquip)
                    {
                        int lv = getEquipLv(heroVo, CurrentEquipId);
                        // The max-level test comes first and || short-circuits, so a slot already
                        // at max_lvl stops the repeat without calling isEnoughStone. That call
                        // deducts stones from _tempStoneNum only when they suffice, and otherwise
                        // pops the purchase prompt.
                        if (lv >= GameConfigEqptPartsSettings.Get(_currentEquipId).max_lvl || !isEnoughStone(_currentEquipId, lv))
                        {
                            _isLongPress = false;
                        }
                        else
                        {
                            //更改装备等级
                            switch (_currentEquipId)
                            {
                                case 31001:
                                    ++heroVo.gun_level;
                                    break;
                                case 31002:
                                    ++heroVo.head_level;
                                    break;
                                case 31003:
                                    ++heroVo.cloth_level;
                                    break;
                                case 31004:
                                    ++heroVo.finger_level;
                                    break;
                            }
                            // Marks a pending equipment change so the release handler's upEquip
                            // call sends it; without this flag upEquip returns early.
                            _upEquip = true;

                            //播放升级装备音效
                            Singleton<AudioManager>.Self.playSound(E_SoundId.shengjizhuangbei);
                            float num = Model<HeroModel>.Self.equipIncreaseNum(heroVo, _currentEquipId);
                            // equipIncreaseNum returns a fraction, so 0.05 is shown as "+5%".
                            currentIncreaseNumText.text = "+" + (num * 100f) + "%";
                            // Places the number just to the right of the title text, using the
                            // title's preferredWidth as the offset from its x position.
                            currentIncreaseNumText.transform.localPosition = new Vector3(currentIncreaseNameText.transform.localPosition.x + currentIncreaseNameText.preferredWidth, currentIncreaseNameText.transform.localPosition.y, currentIncreaseNameText.transform.localPosition.z);
                            upEquipCostText.text = Model<HeroModel>.Self.upEquipCost(_currentEquipId, lv) + "/";
                            updateItemCount();
                        }
                    }
                    else if (_cmd == E_Cmd.upHero)
                    {
                        //长按最多升级5级
                        int maxLv = Controller<HeroAltarCtrl>.Self.getConf(_currentHeroId).max_lvl;
                        // d is how many levels this step tries to add, capped at 5 and at the
                        // levels left. For example, max_lvl 100 at level 97 gives d = 3, and a
                        // hero at max gives d = 0, which makes upFlag false.
                        int d = Math.Min(5, maxLv - heroVo.level);
                        // Sums the parts cost of up to five consecutive levels starting at the
                        // current level, so one repeat step can raise the hero by up to five
                        // levels at once.
                        string need = calcNeedCost(heroVo.level, d);
                        bool upFlag = d > 0 && Model<PlayerModel>.Self.isSoulEnough(need, false);
                        // Backs off one level at a time, recomputing the summed cost for the
                        // smaller count and stopping at the first count the player can afford.
                        if (!upFlag)
                        {
                            //减少差几级升级的计算
                            while (d > 0)
                            {
                                --d;
                                need = calcNeedCost(heroVo.level, d);
                                upFlag = Model<PlayerModel>.Self.isSoulEnough(need, false);
                                if (upFlag)
                                {
                                    break;
                                }
                            }
                        }
                        if (upFlag)
                        {
                            _upHero = true;
                            //更改英雄数据等级
                            heroVo.level += d;
                            Model<PlayerModel>.Self.Vo.Soul = BigInteger.eSubtraction(Model<PlayerModel>.Self.Vo.Soul, need);
                            sendEvent(EventID.USER_INFO_UPDATE);

                            //播放升级英雄音效
                            Singleton<AudioManager>.Self.playSound(E_SoundId.wujiangshengji);
                            upHeroAllItemText.text = "/" + Functions.convertBigIntShortFormat(Model<PlayerModel>.Self.Vo.Soul);
                        }
                        else
                        {
                            // The shortage tip and sound appear only below max level, so a hold
                            // that reaches max ends silently.
                            if (heroVo.level < maxLv)
                            {
                                Singleton<UIManager>.Self.popTip("零件不足");
                                Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
                            }
                            // Ending the hold here and calling upHero sends the accumulated level
                            // at once. upHero clears _upHero, so the later release call returns
                            // without sending twice.
                            _isLongPress = false;
                            upHero();
                        }
                    }
                    // Redraws after every step of either command so the level, cost and button
                    // states follow the local changes.
                    setEquipInfo();
                    //设置所有英雄.
                    showHeroInfo();
                    _cd = _delay;
                }
            }
        }

        /// <summary>
        /// 视图初始化执行
        /// </summary>
        protected override void Awake()
        {
            // Runs the base View setup before anything else here.
            base.Awake();

            // Registers this view with HeroAltarCtrl.
            Controller<HeroAltarCtrl>.Self.addView(this);

            // getHeroFormat is read with keys 1 to 4 and copied into keys 0 to 3, so exactly four
            // entries exist; later loops over onBattleHeroDic.Count rely on that.
            onBattleHeroDic = new Dictionary<int, int>();
            for (int i = 0; i < 4; i++)
            {
                int heroid = Model<HeroFormationModel>.Self.getHeroFormat()[i + 1];
                onBattleHeroDic.Add(i, heroid);
            }
            //关注玩家信息
            coins.text = Functions.convertResNum2Str(Model<PlayerModel>.Self.Vo.Gold, 7);
            // Initial currency values; later changes arrive through refreshRes.
            diamonds.text = Functions.convertResNum2Str(Model<PlayerModel>.Self.Vo.diamonds, 7);
            redpacket.text = Functions.convertRedPacketNum2RmbNumStr(Model<PlayerModel>.Self.Vo.redGold);


            // The order matters. initEquip sets _currentEquipId to 31001 before initHero, whose
            // resortHero assigns CurrentHeroId and so runs setEquipInfo, which reads that slot id.
            initEvent();
            initEquip();
            initHero();
        }

        /// <summary>
        /// 销毁时执行
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Cancels the one-shot timers started by the two effect methods, whose callbacks
            // switch effect objects off.
            Timer.cancle(timerIndex1);
            Timer.cancle(timerIndex2);
        }

        /// <summary>
        /// 初始化系统响应事件
        /// </summary>
        private void initEvent()
        {
            // Each command is bound to its handler. refreshBag reloads the stone count from the
            // bag, which is how purchased stones reach _tempStoneNum.
            onEvent(E_Cmd.refreshRes, refreshRes);

            onEvent(E_Cmd.showInfoPage, showPage);
            onEvent(E_Cmd.setHeroInfo, setCurrentHeroId);
            onEvent(E_Cmd.setEquipInfo, setCurrentEquipId);
            onEvent(E_Cmd.refreshHeroSeat, refreshOnbattleHero);
            onEvent(E_Cmd.refreshHeroInfo, refreshInfo);
            onEvent(E_Cmd.actHero, actHero);
            onEvent(E_Cmd.inActHero, inActHero);
            onEvent(E_Cmd.refreshBag, initStoneNum);
            //界面元素
            onEvent(GameEvent.TOUCH_LONG_PRESS, upProperty);
            // On release, the repeat loop stops and the pending change for the command last
            // pressed is sent; the _upEquip and _upHero flags turn these calls into no-ops when
            // nothing changed.
            onEvent(GameEvent.TOUCH_LONG_UP, () =>
            {
                _isLongPress = false;
                if (_cmd == E_Cmd.upEquip)
                {
                    upEquip();
                }
                else if (_cmd == E_Cmd.upHero)
                {
                    upHero();
                }

            });
        }

        /// <summary>
        /// Seats the hero in the first empty seat in key order; for seats {5,0,7,0} the hero goes
        /// to key 1, that is seat 2. The whole four-seat list is then sent, and the guide close
        /// event is dispatched in both branches.
        /// </summary>
        private void actHero(int id)
        {
            int index = -1;
            for (int i = 0; i < onBattleHeroDic.Count; i++)
            {
                if (onBattleHeroDic[i] == 0)
                {
                    onBattleHeroDic[i] = id;
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                string heroIDs = onBattleHeroDic[0] + "," + onBattleHeroDic[1] + "," + onBattleHeroDic[2] + "," + onBattleHeroDic[3];
                changeHeroSeat(heroIDs);
                btnActHero.SetActive(false);
                btninActHero.SetActive(true);
            }
            else
            {
                btnActHero.SetActive(false);
                btninActHero.SetActive(true);
                Singleton<UIManager>.Self.popTip("特工已满，无法上阵！");
            }
            FrameWork.Core.EventManager.dispatchEvent(GameEvent.GUIDE_CLOSE, E_Guide.SummonHero);
        }

        /// <summary>
        /// Id 0 is ignored because 0 marks an empty seat. Every seat holding the id is cleared, not
        /// just the first, and then the full list is sent.
        /// </summary>
        private void inActHero(int id)
        {
            if (id != 0)
            {
                for (int i = 0; i < onBattleHeroDic.Count; i++)
                {
                    if (onBattleHeroDic[i] == id)
                    {
                        onBattleHeroDic[i] = 0;
                    }
                }
                btnActHero.SetActive(true);
                btninActHero.SetActive(false);
                string heroIDs = onBattleHeroDic[0] + "," + onBattleHeroDic[1] + "," + onBattleHeroDic[2] + "," + onBattleHeroDic[3];
                changeHeroSeat(heroIDs);
            }
        }

        /// <summary>
        /// 初始化装备
        /// </summary>
        private void initEquip()
        {
            // Slot i gets config id 31000 + i + 1 as intParam and the 1-based slot number as
            // strParam; its icon comes from that slot's parts config.
            for (int i = 0; i < equipsList.Count; i++)
            {
                equipsList[i].transform.Find("icon").Get<ClickEvent>().intParam = 31000 + i + 1;
                equipsList[i].transform.Find("icon").Get<ClickEvent>().strParam = (i + 1).ToString();
                AppSettings.GameConfigEqptPartsSetting conf = AppSettings.GameConfigEqptPartsSettings.Get(31000 + i + 1);
                Singleton<GameResManager>.Self.getEquipIconByName(equipsList[i].transform.Find("icon").Get<Image>(), conf.icon);
            }
            // Writes the field directly instead of using the setter, so no redraw or frame
            // toggling happens here.
            _currentEquipId = 31001;
        }

        /// <summary>
        /// 升级界面变动调整
        /// </summary>
        private void showPage()
        {
            // Reloads the stone count first so the redraw below compares costs against the bag's
            // current amount.
            initStoneNum();
            // A positive newHeroId from the controller switches the selection to that hero before
            // the redraw.
            if (Controller<HeroAltarCtrl>.Self.newHeroId>0)
            {
                CurrentHeroId = Controller<HeroAltarCtrl>.Self.newHeroId;
            }
            showHeroInfo();
            setEquipInfo();
        }

        /// <summary>
        /// Hides all three upgrade effects, then fills and selects the hero list.
        /// </summary>
        public void initHero()
        {
            upHeroEffect.SetActive(false);
            upHeroBtnEffect.SetActive(false);
            upEquipBtnEffect.SetActive(false);

            resortHero();
        }

        /// <summary>
        /// Runs once all hero items exist: fills them, re-reads the seats and redraws the page.
        /// </summary>
        private void loadCallback()
        {
            resortHero();
            refreshOnbattleHero();
            showPage();
        }

        /// <summary>
        /// 重置排序
        /// </summary>
        private void resortHero()
        {
            // heroList[i] is paired with AllHeros[i] by index, so heroList needs at least as many
            // items as the controller has heroes. Each item's on-battle flag comes from a linear
            // scan of the four seats.
            for (int i = 0; i < Controller<HeroAltarCtrl>.Self.AllHeros.Count; i++)
            {
                int id = Controller<HeroAltarCtrl>.Self.AllHeros[i].ID;
                bool isOnbattle = false;
                for (int j = 0; j < onBattleHeroDic.Count; j++)
                {
                    if (onBattleHeroDic[j] == id)
                    {
                        isOnbattle = true;
                        break;
                    }
                }
                heroList[i].setUI(id, Model<HeroModel>.Self.getHeroData(id), isOnbattle);
            }
            // Selects the first item after filling, which triggers the CurrentHeroId setter's
            // redraw when the id differs.
            CurrentHeroId = heroList[0].Id;
        }

        /// <summary>
        /// Adds the item and counts it; the last item to arrive triggers loadCallback.
        /// </summary>
        private void createHeroItem(GameObject o)
        {
            HeroAltarItem item = o.Get<HeroAltarItem>();
            heroList.Add(item);
            itemLoadNum++;
            if (itemLoadNum == Controller<HeroAltarCtrl>.Self.AllHeros.Count)
            {
                loadCallback();
            }
        }

        /// <summary>
        /// 播放英雄升级特效 + 英雄升级按钮特效
        /// </summary>
        private void playUpHeroEffectByLv()
        {
            // The effect starts only if upHeroEffect is not already showing, so repeated level-ups
            // while it plays do not restart it; a one-shot timer hides both objects again.
            if (upHeroEffect != null && upHeroBtnEffect != null)
            {
                if (!upHeroEffect.active)
                {
                    upHeroEffect.SetActive(true);
                    upHeroBtnEffect.SetActive(true);
                    timerIndex1 = Timer.create(new Action(() =>
                    {
                        if (upHeroEffect != null && upHeroBtnEffect != null)
                        {
                            upHeroEffect.SetActive(false);
                            upHeroBtnEffect.SetActive(false);
                        }
                    }), 1, false);
                }
            }
        }

        /// <summary>
        /// 播放英雄升级特效 + 装备升级按钮特效
        /// </summary>
        private void playUpHeroEffectByEquip()
        {
            // Shares the upHeroEffect active check with playUpHeroEffectByLv, so while either
            // effect is showing, neither method restarts it.
            if (upHeroEffect != null && upEquipBtnEffect != null)
            {
                if (!upHeroEffect.active)
                {
                    upHeroEffect.SetActive(true);
                    upEquipBtnEffect.SetActive(true);
                    timerIndex2 = Timer.create(new Action(() =>
                    {
                        if (upHeroEffect != null && upHeroBtnEffect != null)
                        {
                            upHeroEffect.SetActive(false);
                            upEquipBtnEffect.SetActive(false);
                        }
                    }), 1, false);
                }
            }
        }

        /// <summary>
        /// 英雄id
        /// </summary>
        /// <param name="id"></param>
        private void setCurrentHeroId(int id)
        {
            // Non-positive ids are ignored.
            if (id <= 0)
            {
                return;
            }
            AppSettings.GameConfigHeroSetting conf = Controller<HeroAltarCtrl>.Self.getConf(id);
            // Heroes whose config has is_showing 0 only pop the "敬请期待" tip and leave the selection
            // unchanged.
            if (conf.is_showing == 0)
            {
                Singleton<UIManager>.Self.popTip("敬请期待");
                return;
            }
            CurrentHeroId = id;
        }

        /// <summary>
        /// 装备id
        /// </summary>
        /// <param name="id"></param>
        private void setCurrentEquipId(int id)
        {
            // Non-positive ids are ignored; otherwise the setter redraws only if the slot changes.
            if (id <= 0)
            {
                return;
            }
            CurrentEquipId = id;
        }

        /// <summary>
        /// 刷新所有英雄
        /// </summary>
        private void refreshAllHero()
        {
            // Refreshes every item from its HeroVo and recomputes its on-battle flag by scanning
            // the four seats.
            for (int i = 0; i < heroList.Count; i++)
            {
                int id = heroList[i].Id;

                bool isOnbattle = false;
                for (int j = 0; j < onBattleHeroDic.Count; j++)
                {
                    if (onBattleHeroDic[j] == id)
                    {
                        isOnbattle = true;
                        break;
                    }
                }
                heroList[i].refreshUI(Model<HeroModel>.Self.getHeroData(id));
                heroList[i].IsOnBattle = isOnbattle;
            }
        }

        /// <summary>
        /// 显示当前英雄信息
        /// </summary>
        private void showHeroInfo()
        {
            // A null HeroVo means the hero is not owned; the first branch then shows level 0, the
            // cost of level 1 and the unlock UI.
            HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
            
            //获取英雄配置文件
            AppSettings.GameConfigHeroSetting conf = Controller<HeroAltarCtrl>.Self.getConf(_currentHeroId);
           
            ClickEvent btnClickEvent = upHeroBtn.Get<ClickEvent>();
           
            //如果英雄没有次数据
            if (heroVo == null)
            {
                heroLvText.text = "0";
                string need = Model<HeroModel>.Self.upHeroCost(_currentHeroId, 1);
                upHeroCostText.text = Functions.convertBigIntShortFormat(need);
                heroUnlockTipText.gameObject.SetActive(true);
                // A locking value other than -1 is a pet config key whose pet_lvl is shown as the
                // turret level needed. With -1, the tip is hidden and the unlock button is shown
                // instead.
                if (conf.locking != -1)
                {
                    heroUnlockTipText.gameObject.SetActive(true);
                    heroUnlockBtn.SetActive(false);
                    var bPetConf = GameConfigPetSettings.Get(conf.locking);
                    int level = bPetConf.pet_lvl;
                    heroUnlockTipText.transform.Find("tip").Get<Text>().text = "炮台" + level + "级可以解锁";
                }
                else
                {
                    heroUnlockTipText.gameObject.SetActive(false);
                    heroUnlockBtn.SetActive(true);
                }
                //此英雄未解锁 升级按钮不可激活
                if (btnClickEvent != null)
                {
                    // Marks the upgrade button as disabled and also turns off its ClickEvent
                    // component.
                    btnClickEvent.Isdisable = true;
                    btnClickEvent.enabled = false;
                }
                //隐藏按钮
                btnActHero.SetActive(false);
                btninActHero.SetActive(false);
                //满级的区别
                upHeroBg.SetActive(false);
                upHeroCostText.Get<Text>().color = new Color(87 / 255f, 247 / 255f, 0f/255f, 255 / 255f);
            }
            else
            {
                heroLvText.text = heroVo.level.ToString();
                string need = Model<HeroModel>.Self.upHeroCost(_currentHeroId, heroVo.level);
                upHeroCostText.text = Functions.convertBigIntShortFormat(need);

                heroUnlockTipText.gameObject.SetActive(false);
                heroUnlockBtn.SetActive(false);
                //判断有没有满级  升级按钮是否激活
                if (btnClickEvent != null)
                {
                    // The upgrade button is active only when Soul covers the next level's cost and
                    // the hero is below max_lvl; otherwise it ends up disabled.
                    if (Model<PlayerModel>.Self.isSoulEnough(need, false) && heroVo.level < conf.max_lvl)
                    {
                        btnClickEvent.enabled = true;
                        btnClickEvent.Isdisable = false;
                        upEquipCostText.color = new Color(255 / 255f, 0f / 255f, 0f / 255f, 255 / 255f);
                    }
                    else
                    {
                        btnClickEvent.enabled = true;
                        btnClickEvent.Isdisable = true;
                        btnClickEvent.enabled = false;
                        upHeroCostText.Get<Text>().color = new Color(87 / 255f, 247 / 255f, 0f/255f, 255 / 255f);
                    }
                }
            }

            //初始显示  
            if (conf != null)
            {
                // level starts at 1 for an unowned hero, but the owned branch below replaces it
                // with the real level.
                int level = 1;
                if (heroVo != null)
                {
                    level = heroVo.level;
                    AppSettings.GameConfigHeroSetting conf2 = Controller<HeroAltarCtrl>.Self.getConf(_currentHeroId);
                    // Power is shortened to a short string, and its 万 and 亿 unit characters are
                    // replaced with "wan" and "yi".
                    heroPowerText.text = Functions.convertLongNum2ShortStr(Model<HeroModel>.Self.currentHeroPower(conf2, level), 4).Replace("万", "wan").Replace("亿","yi");
                    //显示装备界面
                    upEquipPage.SetActive(true);
                    //显示按钮
                    btnActHero.SetActive(true);
                    btninActHero.SetActive(false);
                    upHeroBg.SetActive(true);
                    // The join button is shown unless the hero is found in one of the four seats,
                    // in which case the leave button replaces it.
                    for (int j = 0; j < onBattleHeroDic.Count; j++)
                    {
                        if (onBattleHeroDic[j] == _currentHeroId)
                        {
                            btnActHero.SetActive(false);
                            btninActHero.SetActive(true);
                            break;
                        }
                    }

                    // Accumulates equipment bonus data across the four slots, passing each call's
                    // result into the next, starting from null.
                    HeroEquipExtData extData = Model<HeroModel>.Self.getEquipAtkLvl(heroVo.head_level, conf.head, null);
                    extData = Model<HeroModel>.Self.getEquipAtkLvl(heroVo.finger_level, conf.finger, extData);
                    extData = Model<HeroModel>.Self.getEquipAtkLvl(heroVo.gun_level, conf.gun, extData);
                    extData = Model<HeroModel>.Self.getEquipAtkLvl(heroVo.cloth_level, conf.cloth, extData);
                    extData.crit_hit_lvl = (int)extData.crit_hit_lvl;
                    extData.crit_lvl = (int)extData.crit_lvl;
                }
                else
                {
                    heroPowerText.text = "0";
                    upEquipPage.SetActive(false);
                    btnActHero.SetActive(false);
                    btninActHero.SetActive(false);
                    upHeroBg.SetActive(false);
                }

                //显示名字
                heroNameText.text = conf.name;
                //显示技能图标
                GameConfigSkillBaseSetting skillConf = AppSettings.GameConfigSkillBaseSettings.Get(conf.skill1);
                // The skill icon, name and description all come from the skill config referenced
                // by the hero's skill1.
                Singleton<GameResManager>.Self.getSkillIconByName(heroSkillIocn, skillConf.skill_icon);
                //技能名
                heroSkillName.text = skillConf.name;
                //技能描述
                heroSkillDesc.text = skillConf.desc;
            }
            //设置所有英雄
            refreshAllHero();
        }

        /// <summary>
        /// 显示当前英雄当前装备信息
        /// </summary>
        private void setEquipInfo()
        {
            //获取当前装备配置
            GameConfigEqptPartsSetting conf = GameConfigEqptPartsSettings.Get(_currentEquipId);
            //获取英雄数据
            HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
            //获取当前装备等级
            int lv = getEquipLv(heroVo, _currentEquipId);

            // The title depends on the slot: 31001 attack, 31002 crit rate, 31003 crit damage,
            // 31004 skill damage. Any other id leaves it empty.
            string title = string.Empty;
            switch (_currentEquipId)
            {
                case 31001:
                    title = "攻击力：";
                    break;
                case 31002:
                    title = "暴击率：";
                    break;
                case 31003:
                    title = "暴击伤害：";
                    break;
                case 31004:
                    title = "技能伤害：";
                    break;
            }

            //设置当前装备信息
            //显示等级
            currLvText.text = lv.ToString();
            //显示名字
            currentIncreaseNameText.text = title;

            //show属性加成
            float equipEffect = Model<HeroModel>.Self.equipIncreaseNum(heroVo, _currentEquipId);
            currentIncreaseNumText.text = "+" + (equipEffect * 100f) + "%";
            currentIncreaseNumText.transform.localPosition = new Vector3(currentIncreaseNameText.transform.localPosition.x + currentIncreaseNameText.preferredWidth, currentIncreaseNameText.transform.localPosition.y, currentIncreaseNameText.transform.localPosition.z);
            // The cost shown is for reaching the next level, lv + 1; the stone count is appended
            // after the "/" by updateItemCount.
            upEquipCostText.text = Model<HeroModel>.Self.upEquipCost(_currentEquipId, lv + 1).ToString() + "/";

            ClickEvent btnClickEvent = upEquipBtn.Get<ClickEvent>();
            // Compares against the local stone count, which isEnoughStone decreases between bag
            // reloads.
            int nowStoneLv = _tempStoneNum;
            // The button is disabled for an unowned hero or a slot at max_lvl. Below max, it stays
            // enabled even when stones are short, so a press reaches isEnoughStone, which offers
            // the stone purchase.
            if (btnClickEvent != null)
            {
                //如果英雄未解锁 按钮不可被激活
                if (heroVo == null)
                {
                    btnClickEvent.Isdisable = true;
                    btnClickEvent.enabled = false;
                }
                //判断有没有满级 并且消耗够 激活
                else if (lv < conf.max_lvl && Model<HeroModel>.Self.upEquipCost(_currentEquipId, lv + 1) <= nowStoneLv)
                {
                    btnClickEvent.enabled = true;
                    btnClickEvent.Isdisable = false;
                }
                else if (lv >= conf.max_lvl)
                {
                    btnClickEvent.Isdisable = true;
                    btnClickEvent.enabled = false;
                }
                else
                {
                    btnClickEvent.enabled = true;
                    btnClickEvent.Isdisable = false;
                }
            }
            //设置消耗颜色
            if (Model<HeroModel>.Self.upEquipCost(_currentEquipId, lv + 1) <= nowStoneLv)
            {
                upEquipCostText.Get<Text>().color = new Color(255 / 255f, 121 / 255f, 0f / 255f, 255 / 255f);
            }
            else
            {
                upEquipCostText.color = new Color(255 / 255f, 0f / 255f, 0f / 255f, 255 / 255f);
            }

            //刷新道具数量
            updateItemCount();
            // Refreshes the level label on all four slots, not just the selected one.
            updateEquipLv();

        }

        /// <summary>
        /// Each slot's config id is read back from the intParam set in initEquip. getEquipLv
        /// returns 1 for an unowned hero, so every label then shows 1.
        /// </summary>
        private void updateEquipLv()
        {
            for (int i = 0; i < equipsList.Count; i++)
            {
                int configId = equipsList[i].transform.Find("icon").Get<ClickEvent>().intParam;
                HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
                int lv = getEquipLv(heroVo, configId);
                equipsList[i].transform.Find("lv").Get<Text>().text = lv.ToString();
            }
        }

        /// <summary>
        /// Stone count is shown raw. Soul is shortened with convertBigIntShortFormat and prefixed
        /// with "/" to follow the parts cost text.
        /// </summary>
        private void updateItemCount()
        {
            upEquipAllItemCount.text = _tempStoneNum.ToString();
            upHeroAllItemText.text = "/" + Functions.convertBigIntShortFormat(Model<PlayerModel>.Self.Vo.Soul);
        }

        /// <summary>
        /// 显示升级的装备信息
        /// </summary>
        private void showEquipInfo()
        {
            //获取当前装备配置
            GameConfigEqptPartsSetting conf = GameConfigEqptPartsSettings.Get(_currentEquipId);
            //获取英雄数据
            HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
            //获取当前装备等级
            int lv = getEquipLv(heroVo, _currentEquipId);

            string title = string.Empty;
            string type = string.Empty;
            switch (_currentEquipId)
            {
                case 31001:
                    title = "攻击力：";
                    type = "武器";
                    break;
                case 31002:
                    title = "暴击率：";
                    type = "头盔";
                    break;
                case 31003:
                    title = "暴击伤害：";
                    type = "护甲";
                    break;
                case 31004:
                    title = "技能伤害：";
                    type = "戒指";
                    break;
            }
        }

        /// <summary>
        /// Full redraw of both the hero panel and the equipment panel.
        /// </summary>
        private void refreshInfo()
        {
            showHeroInfo();
            setEquipInfo();
        }

        /// <summary>
        /// Re-reads the formation into the existing four keys; if the current hero is seated, the
        /// join button is hidden, then every item's on-battle flag is recomputed.
        /// </summary>
        private void refreshOnbattleHero()
        {
            for (int i = 0; i < onBattleHeroDic.Count; i++)
            {
                int heroid = Model<HeroFormationModel>.Self.getHeroFormat()[i + 1];
                onBattleHeroDic[i] = heroid;

                if (heroid == _currentHeroId)
                {
                    btnActHero.SetActive(false);
                }
            }
            refreshAllHero();
        }

        /// <summary>
        /// 长按升级英雄或装备
        /// </summary>
        /// <param name="isLong"></param>
        private void upProperty(object isLong, object cmd)
        {
            // cmd picks hero or equipment. A true isLong starts the Update repeat loop; false
            // applies one step immediately.
            _cmd = (E_Cmd)cmd;
            if (_cmd == E_Cmd.upEquip)
            {
                HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
                int lv = getEquipLv(heroVo, _currentEquipId);
                _isLongPress = (bool)isLong;

                // While the modal guide is pending, a long press is downgraded to a single step.
                if (Singleton<GuideMgr>.Self.BeforeModalGuide)
                    _isLongPress = false; //引导前的界面禁止长按

                if (!_isLongPress)
                {
                    // A single step raises the slot by one when isEnoughStone succeeds, which has
                    // already deducted the stones locally, and marks the change as pending for
                    // upEquip.
                    if (isEnoughStone(_currentEquipId, lv))
                    {
                        //更改装备等级
                        switch (_currentEquipId)
                        {
                            case 31001:
                                ++heroVo.gun_level;
                                break;
                            case 31002:
                                ++heroVo.head_level;
                                break;
                            case 31003:
                                ++heroVo.cloth_level;
                                break;
                            case 31004:
                                ++heroVo.finger_level;
                                break;
                        }
                        _upEquip = true;
                    }
                }
            }
            else if (_cmd == E_Cmd.upHero)
            {
                HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
                int lv = heroVo.level;
                _isLongPress = (bool)isLong;

                if (Singleton<GuideMgr>.Self.BeforeModalGuide)
                    _isLongPress = false; //引导前的界面禁止长按

                if (!_isLongPress)
                {
                    // A single hero step raises the local level by one when Soul covers the
                    // current level's cost and marks it pending for upHero.
                    if (Model<PlayerModel>.Self.isSoulEnough(Model<HeroModel>.Self.upHeroCost(_currentHeroId, lv), true))
                    {
                        _upHero = true;
                        heroVo.level++;
                    }
                }
            }
        }

        /// <summary>
        /// 更新变动的英雄等级
        /// </summary>
        private void upHero()
        {
            // Sends the hero's current local level, which may be several levels above the last
            // sent value after a hold, then plays the sound and effect. The flag makes a second
            // call without new changes do nothing.
            if (!_upHero)
            {
                return;
            }
            _upHero = false;
            int lv = Model<HeroModel>.Self.getHeroData(_currentHeroId).level;
            Model<MonsterCommonModel>.Self.strongHero(_currentHeroId, lv);

            //弹出新手转职弹窗
            FrameWork.Core.EventManager.dispatchEvent(GameEvent.GUIDE_CLOSE, E_Guide.UpHero);
            //播放升级英雄音效
            Singleton<AudioManager>.Self.playSound(E_SoundId.wujiangshengji);
            playUpHeroEffectByLv();
        }

        /// <summary>
        /// 更新变动的装备等级
        /// </summary>
        private void upEquip()
        {
            if (!_upEquip)
            {
                return;
            }
            _upEquip = false;
            HeroVo heroVo = Model<HeroModel>.Self.getHeroData(_currentHeroId);
            int lv = getEquipLv(heroVo, _currentEquipId);
            // The server call takes the slot number 1 to 4, derived as id - 31000, along with the
            // slot's local level.
            Model<MonsterCommonModel>.Self.upEquipHero(_currentHeroId, _currentEquipId - 31000, lv);

            //播放升级装备音效
            Singleton<AudioManager>.Self.playSound(E_SoundId.shengjizhuangbei);
            playUpHeroEffectByEquip();
        }

        /// <summary>
        /// 改变英雄布阵
        /// </summary>
        /// <param name="heroIDs"></param>
        private void changeHeroSeat(string heroIDs)
        {
            // Expects exactly four comma-separated ids. For example, "5,0,7,0" becomes
            // {"1":"5","2":"0","3":"7","4":"0"}, sent as format_data.
            string[] seatArr = heroIDs.Split(',');
            //改变英雄布阵
            string format = LitJson.JsonMapper.ToJson(new LitJson.JsonData()
            {
                ["1"] = seatArr[0],
                ["2"] = seatArr[1],
                ["3"] = seatArr[2],
                ["4"] = seatArr[3]
            });
            sendMsg("Index/Hero/format", "format_data", format);
        }

        #region fun
        /// <summary>
        /// 获取一件装备的等级
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="equipId"></param>
        /// <returns></returns>
        private int getEquipLv(HeroVo vo, int equipId)
        {
            // Returns 1 for a null hero or an id outside 31001 to 31004.
            int lv = 1;
            if (vo == null)
            {
                return lv;
            }
            //获取该装备等级
            switch (equipId)
            {
                case 31001:
                    lv = vo.gun_level;
                    break;
                case 31002:
                    lv = vo.head_level;
                    break;
                case 31003:
                    lv = vo.cloth_level;
                    break;
                case 31004:
                    lv = vo.finger_level;
                    break;
            }
            return lv;
        }

        /// <summary>
        /// 计算差几级升级的材料
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="upLv"></param>
        /// <returns></returns>
        private string calcNeedCost(int lv, int upLv)
        {
            // Sums the costs of levels lv up to lv + upLv - 1. For example, lv 10 and upLv 3 gives
            // cost(10) + cost(11) + cost(12), while upLv 0 or 1 both return cost(lv) alone.
            string cost = Model<HeroModel>.Self.upHeroCost(_currentHeroId, lv);
            for (int lvIdx = 1; lvIdx < upLv; ++lvIdx)
            {
                cost = BigInteger.eAddition(cost, Model<HeroModel>.Self.upHeroCost(_currentHeroId, lv + lvIdx));
            }
            return cost;
        }

        /// <summary>
        /// 强化石是否足够升级装备
        /// </summary>
        /// <param name="equipId"></param>
        /// <param name="curLv"></param>
        /// <returns></returns>
        private bool isEnoughStone(int equipId, int curLv)
        {
            // On success, the stones are deducted only from the local count. On a shortfall it
            // plays a sound, offers a purchase and returns false; a bought item reaches
            // _tempStoneNum later through the refreshBag event.
            int upCost = Model<HeroModel>.Self.upEquipCost(equipId, curLv);
            if (_tempStoneNum >= upCost)
            {
                _tempStoneNum -= upCost;
                return true;
            }
            else
            {
                Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
                Singleton<UIManager>.Self.popConfirm("强化石不足", "是否花费50石油 购买100强化石", () =>
                {
                    // Buys directly when 50 diamonds are available; otherwise opens the Shop
                    // module on its diamond page.
                    if (Model<PlayerModel>.Self.isDiamondEnough(50, false))
                    {
                        Model<ShopModel>.Self.buyShopItemDiamond("200011");
                    }
                    else
                    {
                        Singleton<UIManager>.Self.openModule("Shop");
                        sendEvent(E_Cmd.showShopPage, (int)E_ResType.diamond);
                    }
                });
            }
            return false;
        }

        /// <summary>
        /// 初始化强化石数量
        /// </summary>
        private void initStoneNum()
        {
            // Reads the count of item 201 from the bag, using 0 when the bag has no entry for it.
            BagVo bagVo = Model<BagModel>.Self.selectVo(upEquipItemId);
            _tempStoneNum = bagVo == null ? 0 : bagVo.itemCount;

            updateItemCount();
        }
        #endregion
        /// <summary>
        /// type1 is cast to E_ResType and num1 to long; only gold, diamond and redGold update a
        /// label, and other types are ignored.
        /// </summary>
        public void refreshRes(object type1, object num1)
        {
            E_ResType type = (E_ResType)type1;
            if (type == E_ResType.gold)
            {
                coins.text = Functions.convertResNum2Str((long)num1, 7);
            }
            else if (type == E_ResType.diamond)
            {
                diamonds.text = Functions.convertResNum2Str((long)num1, 7);
            }
            else if (type == E_ResType.redGold)
            {
                redpacket.text = Functions.convertRedPacketNum2RmbNumStr((long)num1);
            }

        }
    }

    /// <summary>
    /// Seat slot that shows a hero icon for a hero id, or an empty slot when the id is 0.
    /// </summary>
    public class OnBattleItem : MonoBehaviour
    {
        public int tempID;//调试使用
        public Image bg;
        public Image icon;
        public Image frame;
        private int _id;

        public int Id {
            get {
                return _id;
            }
            // For id 0 the icon is hidden and the click parameter is reset to 0. For other ids,
            // the icon is loaded from that hero's config, which must exist.
            set {
                _id = value;

                // Mirrors the id into the public tempID field.
                this.tempID = this._id;

                if (_id == 0)
                {
                    this.transform.GetComponent<ClickEvent>().intParam = _id;
                    icon.gameObject.SetActive(false);
                }
                else
                {
                    icon.gameObject.SetActive(true);
                    AppSettings.GameConfigHeroSetting conf = FrameWork.Controller<HeroAltarCtrl>.Self.getConf(_id);
                    FrameWork.Singleton<GameResManager>.Self.getHeroIconByName(icon, conf.icon);
                }
                
            }
        }

        /// <summary>
        /// Assigns through the Id setter, then copies the id into the click parameter for both
        /// empty and filled seats.
        /// </summary>
        public void setUI(int id)
        {
            Id = id;
            AppSettings.GameConfigHeroSetting conf = FrameWork.Controller<HeroAltarCtrl>.Self.getConf(id);
            this.transform.GetComponent<ClickEvent>().intParam = this._id;
        }
    }

}
