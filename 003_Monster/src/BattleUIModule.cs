/*
 * Runs the battle screen's UI layer. Awake resets the static display values and gathers the four
 * skill slots. It then subscribes handlers through EventManager, NewGameEventManager and the
 * View's onEvent/onMsg, and sets labels and buttons by GameContext.mode. Combat events arrive as
 * boxed values or fighter objects and become floating numbers, gold and soul icons that tween to
 * the header seats, per-fighter health bars in hpBarDic, and reward pop-ups queued in _popEffects.
 * FixedUpdate refreshes hero cooldown and health bars on the skill slots and advances that queue.
 * OnDestroy unsubscribes the EventManager and NewGameEventManager handlers by the same keys and
 * destroys the spawned objects.
 */
using Monster.Core;
using Monster;
using Monster.Component;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork.Core;
using System.Linq;
using FrameWork.Core;


public class BattleUIModule : View
{

	/// <summary>
	/// Template cloned by createHpBar for each HeroAI; clones go under the template's own parent,
	/// so they share its canvas space.
	/// </summary>
	[SerializeField]
    GameObject heroBar;
	[SerializeField]
    GameObject monsterBar;

    /// <summary>
    /// Template cloned once per GAME_BATTLE_DROP_BET_TEIM event; clones are tracked in
    /// betDropItems.
    /// </summary>
    [SerializeField]
    private GameObject bet_drop_item;


    /// <summary>
    /// The gold flight ends at this object's world position, and the gold light effect is parented
    /// to it.
    /// </summary>
    public GameObject coinHeadSeat;
    public GameObject soulHeadSeat;
    /// <summary>
    /// Template for the "+value" text that rises 50 units and fades next to each gold flight.
    /// </summary>
    public Text flyGoldValText;

	/// <summary>
	/// Gold is written through this label's NumberChangeer component rather than its text, so the
	/// component must be present.
	/// </summary>
	[SerializeField]
	Text coinLable;
	[SerializeField]
    Text soulLabel;
	[SerializeField]
    Text diamondsLabel;
    [SerializeField]
    Text redbagLabel;


	[SerializeField]
	Text commonLevelText;

	[SerializeField]
    Text commonLastMonsterCntText;

    /// <summary>
    /// Damage-number templates; WAR_FLY_HURT_HPNUM picks one per hit but always parents the clone
    /// under lable_hight_hurt's parent.
    /// </summary>
    public GameObject lable_hight_hurt;
	public GameObject lable_revert;
	public GameObject lable_hurt;
	public GameObject lable_enemy_hurt;

    public Dictionary<int,BattleTempHeroCdEffect> tempHeroCdEffects = new Dictionary<int, BattleTempHeroCdEffect>();

    /// <summary>
    /// Soul drop label template; its parent also receives the bet drop item clones.
    /// </summary>
    [SerializeField]
    public GameObject lable_drop_soul;
    [SerializeField]
    public GameObject lable_drop_gold;

    /// <summary>
    /// 显示当前闯关倍率
    /// </summary>
    [SerializeField]
    Text rateNumText;

	GameObject quickSalePetBtn;

    [SerializeField]
    Text quickBuyBtnBg_petlevel;
    [SerializeField]
    Text quickBuyBtnBg_soul_val;
    /// <summary>
    /// Health bars keyed by the fighter object from WAR_UPDATE_HP_BAR; entries are created lazily
    /// and removed by removeBar or when the fighter's Hp reaches zero.
    /// </summary>
    Dictionary<object,GameObject > hpBarDic = new Dictionary<object, GameObject>();
	/// <summary>
	/// Each floating label passes through flyText into this list, so destroyAll can remove labels
	/// whose tween has not finished.
	/// </summary>
	List<GameObject > dynamicGameObj = new List<GameObject>();

    /// <summary>
    /// Static, so values persist across instances; Awake and OnDestroy both reset them to "0" and
    /// 0, and updateUserInfo resets the soul value on each refresh.
    /// </summary>
    public static string UIVirsualSoul = "0";
    public static long UIVirsualGold = 0;

    /// <summary>
    /// initComponent stores these in order, so seat n drives skillItems[n - 1]; seat 1 is
    /// skillItem1.
    /// </summary>
    public BattleSkillItem skillItem1;
    public BattleSkillItem skillItem2;
    public BattleSkillItem skillItem3;
    public BattleSkillItem skillItem4;

    public GameObject bossBtn;

    public GameObject taskBtn;

    public UnityEngine.UI.Text lastEnemyCount;
    public GameObject lastEnemyEffect;

    public Text gateName;

    /// <summary>
    /// Objects hidden when bootConfig.isGreen is set; the last entry's parent must contain a child
    /// named diamondBtn.
    /// </summary>
    public GameObject[] hideList;

    private List<BattleSkillItem> skillItems = new List<BattleSkillItem>();

    /// <summary>
    /// _popEffects is created before initEvent, so a gold event that arrives early can queue
    /// pop-ups. initComponent must run before initView, because initSKillVIew indexes skillItems.
    /// hideInGreen runs last, so its bossBtn hide overrides the mode-based state set in initView.
    /// </summary>
    protected override void Awake()
    {
		base.Awake();
        UIVirsualGold = 0;
        UIVirsualSoul = "0";
        _popEffects = new List<GameObject>();
		initComponent();
		initEvent();
		initView();
        initGate();
        hideInGreen();

    }

    private void Start()
    {
    }
  
    /// <summary>
    /// 销毁所有的效果
    /// </summary>
    /// <param name="i"></param>
    protected void destroyAll(int i)
    {
        // Reached through onMsg("destory_all_battle_ui") and from OnDestroy. Bet drop items are
        // destroyed from the front and removed until the list is empty.
        while (betDropItems.Count > 0)
        {
            GameObject.Destroy(betDropItems[0].gameObject);
            betDropItems.RemoveAt(0);
        }
        foreach (var item in hpBarDic)
        {
            GameObject.Destroy(item.Value.gameObject);
        }
		foreach(var item in dynamicGameObj)
		{
			GameObject.Destroy(item.gameObject);
		}

    }

    private List<GameObject> betDropItems = new List<GameObject>();

    /// <summary>
    /// The argument must be a MonsterAI, since its transform is read directly. Its world position
    /// is converted to a point under the canvas scaler by Functions.WordToScenePoint. The clone is
    /// placed there, driven by GameDropItemAction and tracked for RESET_BATTLE_UI.
    /// </summary>
    void GAME_BATTLE_DROP_BET_TEIM(object item)
    {
        MonsterAI monster = item as MonsterAI;
        GameObject tobj = GameObject.Instantiate(bet_drop_item) as GameObject;
        tobj.setParent(lable_drop_soul.transform.parent);
        var c = tobj.AddComponent<GameDropItemAction>();        
        var transformPosition = (monster.transform.position) - Vector3.zero;
        var scaler = this.GetComponent<Canvas>().gameObject.GetComponent<CanvasScaler>();
        Vector2 uiPos = Functions.WordToScenePoint(transformPosition, scaler);
        tobj.transform.localPosition = new Vector3(uiPos.x,uiPos.y,0);
        tobj.transform.localPosition = uiPos;
        betDropItems.Add(tobj);

    }

    
    #region 游戏事件

    /// <summary>
    /// The effect loads asynchronously. It is centred under this UI, its first Text child shows the
    /// current common level, and a Timer destroys it 3 seconds later.
    /// </summary>
    void WARFIELD_PASS(object param)
    {
        string effectPath = "Art/Effect/fx_wb/Fx_ui_mrfz_cgcg";
        FrameWork.Singleton<ResManager>.Self.loadPrefab(effectPath, (GameObject obj) =>
            {
                obj.transform.SetParent(this.transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                Text text = obj.GetChild<Text>();
                if (text != null)
                {
                    text.text = "" + FrameWork.Model<MonsterCommonModel>.Self.getCommonLevel(Battle.COMMON_TYPE);
                }
                FrameWork.Timer.create(() =>
                    {
                        GameObject.Destroy(obj);
                    }, 3);
        });
    }

    void BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT(object obj = null)
    {
        // The tip appears only when the player's isGotoNextCommonLevel flag is false; otherwise
        // the event is ignored.
        if (FrameWork.Model<PlayerModel>.Self.Vo.isGotoNextCommonLevel == false)
        {
            FrameWork.Singleton<UIManager>.Self.popTip("战力不足，无法进入下一关");
        }
       
    }

    void show_current_common_tip(object obj = null)
    {
        if (GameContext.mode != E_GameMode.Battle)
        {
            return;
        }
    }

	void WAR_WEAPON_Level_UPDATE(object weapon_level)
	{
		// The payload must be a boxed int; unboxing any other type throws InvalidCastException.
		updateWeaponLevel((int)weapon_level);
	}

    public GameObject BetRewarViewEff;
    public Text BetRewarViewText;

    private void SHOW_FIGHT_BET_REWARD(object rewarGold)
    {
        // Battle is paused through PAUSE_BATTLE before the reward panel is shown.
        NewGameEventManager.DispatchEvent(GameEvent.PAUSE_BATTLE, null);


        // The payload must be a boxed long; a boxed int fails this unboxing cast.
        long bet_gold = (long)rewarGold;
        BetRewarViewText.text = bet_gold + "";
        BetRewarViewEff.SetActive(true);
    }

    /// <summary>
    /// True while a boss arrival effect is playing; blocks overlapping effects.
    /// </summary>
    private bool _createBossEffect;

    private void BATTLE_NORMAL_BOSS_COMMING(object obj)
    {
        // Repeat events are dropped until the timer below clears the flag.
        if (_createBossEffect) return;
        _createBossEffect = true;
        GameObject effect = null;
        FrameWork.Singleton<ResManager>.Self.loadPrefab("Art/Effect/fx_wb/fx_ui_mrfz_dllx", (GameObject go) =>
            {
                effect = go;
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                var animator = go.Get<Animator>();
                animator.Play("fx_ui_icon_dllx", 0, 0);
                // The timer delay is the length of the first clip on layer 0, so the flag clears
                // and the effect is destroyed after one play of that clip.
                float time = animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                GameAudio.playBossShowing();
                FrameWork.Timer.create(() =>
                    {
                        _createBossEffect = false;
                        if (effect != null)
                        {
                            GameObject.Destroy(effect);
                        }
                    }, time);
            
        });

    }

    #endregion

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnDestroy()
    {

        // The statics are reset so the next battle UI starts from zero values.
        UIVirsualGold = 0;
        UIVirsualSoul = "0";
        base.OnDestroy();
        destroyAll(0);

        // Each removal here mirrors a registration in initEvent under the same key and handler. A
        // registration added there without a matching removal would keep calling into this
        // destroyed view.
        NewGameEventManager.RemoveEventListner(GameEvent.BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT, BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT);
        NewGameEventManager.RemoveEventListner(GameEvent.BATTLE_NORMAL_BOSS_COMMING, BATTLE_NORMAL_BOSS_COMMING);
        EventManager.removeObjectEvent("show_current_common_tip", show_current_common_tip);

        NewGameEventManager.RemoveEventListner(GameEvent.SHOW_FIGHT_BET_REWARD, SHOW_FIGHT_BET_REWARD);

        EventManager.removeAction(GameEvent.WARFIELD_PASS, WARFIELD_PASS);

        EventManager.removeAction(GameEvent.GAME_BATTLE_SKILL_BTN_1, skillBtm1);
        EventManager.removeAction(GameEvent.GAME_BATTLE_SKILL_BTN_2, skillBtm2);
        EventManager.removeAction(GameEvent.GAME_BATTLE_SKILL_BTN_3, skillBtm3);
        EventManager.removeAction(GameEvent.GAME_BATTLE_SKILL_BTN_4, skillBtm4);

        EventManager.removeAction(EventID.WAR_WEAPON_Level_UPDATE, WAR_WEAPON_Level_UPDATE);
        EventManager.removeAction(EventID.WAR_KILL_MONSTER, warKillMonster);
        EventManager.removeAction(EventID.USER_INFO_UPDATE, updateUserInfo);
	
        EventManager.removeAction(EventID.WAR_FLY_SOUL_NUM, WarFlySoulNum);
        EventManager.removeAction(EventID.WAR_FLY_GOLD_NUM, WarFlyGoldNUM);
        EventManager.removeAction(EventID.GAME_BATTLE_DROP_BET_TEIM, GAME_BATTLE_DROP_BET_TEIM);

        EventManager.removeAction(EventID.WAR_FLY_HURT_HPNUM, WAR_FLY_HURT_HPNUM);

        EventManager.removeAction(EventID.WAR_UPDATE_HP_BAR, updateHpBar);

        EventManager.removeAction("destory_object_bar", removeBar);

        EventManager.removeAction("OPEN_COMMON_BET_UI", OPEN_COMMON_BET_UI);

        EventManager.removeAction("RESET_BATTLE_UI", RESET_BATTLE_UI);
        // Queued pop-ups that were never shown are still inactive; they are destroyed here
        // together with the current one.
        foreach (var item in _popEffects)
        {
            Destroy(item);
        }
        _popEffects.Clear();
    }

    void RESET_BATTLE_UI()
    {
        // Only bet drop items are cleared; health bars and floating labels stay.
        while (betDropItems.Count > 0)
        {
            GameObject.Destroy(betDropItems[0].gameObject);
            betDropItems.RemoveAt(0);
        }
    }

    private void initComponent()
    {
        // Order matters: list index 0 to 3 corresponds to seats 1 to 4.
        skillItems.Add(skillItem1);
        skillItems.Add(skillItem2);
        skillItems.Add(skillItem3);
        skillItems.Add(skillItem4);
    }

    /// <summary>
    /// 内容的初始化
    /// </summary>
    private void initView()
    {
        // Boss and task buttons appear only in BattleHight mode, and the last-enemy panel (the
        // parent of lastEnemyEffect) is hidden in that mode.
        updateUserInfo();
        FrameWork.Controller<RedPacketTurntableCtrl>.Self.CurrentTap = 1;
        bossBtn.SetActive(GameContext.mode == E_GameMode.BattleHight);
        taskBtn.SetActive(GameContext.mode == E_GameMode.BattleHight);

        lastEnemyEffect.transform.parent.gameObject.SetActive(GameContext.mode != E_GameMode.BattleHight);

        // The rate text starts from the stored weapon level; WAR_WEAPON_Level_UPDATE events update
        // it later.
        int myWeaponLevel = FrameWork.Model<MonsterCommonModel>.Self.getUserWeaponLevel(Battle.COMMON_TYPE);
        updateWeaponLevel(myWeaponLevel);

        updatePetQuickBtn();

        // All four slots start hidden; refreshHeroSeatFinish later reveals them through
        // updateSkillVIew.
        initSKillVIew();
        refreshSpendNum();

    }

    private void setBetValue()
    {
    }

    private void hideSkillItem(int seat)
    {
        // Seats outside 1 to 4 are ignored; seat 0 or 5 returns before the list is indexed.
        if (seat <= 0 || seat >= 5) return;
        BattleSkillItem item = skillItems[seat - 1];
        item.hide();
    }

    private void showSkillItem(int hero_id, int seat, float cdtime = 0, float basecd = 0)
    {
        if (seat <= 0 || seat >= 5) return;
        BattleSkillItem item = skillItems[seat - 1];
        item.changeIcon(hero_id);
        // updateSkillVIew calls this with the defaults, so cdtime is 0, this branch is skipped and
        // showCDProcess receives (0, 0).
        if (cdtime > 0)
        {
            basecd = basecd <= 0 ? basecd : cdtime;
        }
        item.showCDProcess(cdtime, basecd);

    }

    private void fixedUdpateSkillItemStatus(int seat, float cdtime, float alltime, int hero_id)
    {
        // There is no range check here. A hero SeatIndex outside 1 to 4 makes the list index throw
        // ArgumentOutOfRangeException.
        BattleSkillItem item = skillItems[seat - 1];
        item.showCDProcess(cdtime, alltime);
        item.changeIcon(hero_id);
    }

    private void fixedUdpateSkillItemHeroHpStatus(int seat, float hp, float amount)
    {
        BattleSkillItem item = skillItems[seat - 1];
        item.showHpProcess(hp, amount);
    }

    /// <summary>
    /// Each physics step pushes every living, non-NPC hero's remaining cooldown, total cooldown
    /// (skillConf.cooling), icon and HP into its seat's slot, then advances the pop-up queue.
    /// </summary>
    private void FixedUpdate()
    {
        foreach (var h in Battle.heroAIList)
        {
            if (h.IsDie || h.IsNpc)
            {
                continue;
            }
            fixedUdpateSkillItemStatus(h.SeatIndex, h._battleData.skill_cd_time, h._battleData.skillConf.cooling, h.hero_id);
            fixedUdpateSkillItemHeroHpStatus(h.SeatIndex, h.Hp, h._battleData.fullHp);
        }
        updatePop();

    }
    /// <summary>
    /// FIFO queue of inactive reward pop-ups; the front element is the one currently shown.
    /// </summary>
    private List<GameObject> _popEffects;

    /// <summary>
    /// -1 means no pop-up is showing; otherwise it holds the seconds since the front one was
    /// activated, starting at 0.1.
    /// </summary>
    private float _playTime = -1;

    void updatePop()
    {
        // Trace: the front pop-up is activated and _playTime becomes 0.1. With a 0.02 fixed step
        // it reaches 3 after about 145 steps. The pop-up is then destroyed, _playTime returns to
        // -1, and the next step activates the following entry.
        if (_popEffects.Count > 0)
        {
            if (_playTime < 0)
            {
                var effect = _popEffects[0];
                if (effect != null)
                {
                    effect.SetActive(true);
                    _playTime = 0.1f;
                }
                else
                {
                    // A destroyed entry at the front while idle is dropped, and the recursive call
                    // tries the next one at once.
                    _popEffects.RemoveAt(0);
                    updatePop();
                }

            }
            else
            {
                _playTime += Time.fixedDeltaTime;
                if (_playTime >= 3f)
                {
                    _playTime = -1;
                    GameObject effect = _popEffects[0];
                    if (effect != null)
                    {
                        GameObject.Destroy(effect);
                        _popEffects.RemoveAt(0);
                    }
                    else
                    {
                        // If the shown pop-up was destroyed elsewhere, the whole queue is
                        // discarded rather than only its front.
                        _popEffects.Clear();
                    }
                    
                }
            }

        }

    }

    private bool isHeroLive(int hero_id)
    {
        if (Battle.heroAIList.Count > 0)
        {
            foreach (var hei in Battle.heroAIList)
            {
                return hei.HeroId == hero_id;
            }
        }
        return false;
    }

    private void initSKillVIew()
    {
        hideSkillItem(1);
        hideSkillItem(2);
        hideSkillItem(3);
        hideSkillItem(4);
    }

    private void updateSkillVIew()
    {
        // The formation map is seat to hero id. A hero id of 0 hides that seat; any other id shows
        // the hero's icon with zero cooldown.
        Dictionary<int, int> herolist = FrameWork.Model<HeroFormationModel>.Self.getHeroFormat();
        foreach (KeyValuePair<int, int> kv in herolist)
        {
            if (kv.Value == 0) {
                hideSkillItem(kv.Key);
            } else if (isHeroLive(kv.Value)) {
                showSkillItem(kv.Value,kv.Key);
			} else {
				showSkillItem(kv.Value,kv.Key);
			}
        }
    }

    /// <summary>
    /// 捉到了可以出售的宠物，立马当成可购买出售的宠物显示出来
    /// </summary>
    private void updatePetQuickBtn()
    {
        // The quick-buy button shows the highest allowed pet's level and its soul price, shortened
        // by convertBigIntShortFormat.
        var gameConfigPetSetting = FrameWork.Model<PetModel>.Self.getAllowMaxPet();
        quickBuyBtnBg_petlevel.text = gameConfigPetSetting.pet_lvl + "";
        string hasSoul = FrameWork.Model<PetModel>.Self.buyPetNeedSoul(gameConfigPetSetting.Id);
        quickBuyBtnBg_soul_val.text = Functions.convertBigIntShortFormat(hasSoul);
    }

    private void updateWeaponLevel(int level)
    {
        // Negative levels display as 0; for example, -2 shows "0".
        if (level <= 0)
        {
            level = 0;
        }
        rateNumText.text = level + "";
    }

    private void updateCommonText(int killcount = 0)
    {
        this.commonLevelText.text = "第" + FrameWork.Model<MonsterCommonModel>.Self.getCommonLevel(Battle.COMMON_TYPE) + "关";
       
        // The remaining count is the current monster amount minus kills; for example, 30 minus 12
        // shows 18. It goes negative if kills exceed the amount.
        int nextLevelDropGoldNum = FrameWork.Model<MonsterCommonModel>.Self.getCurrentMonsterAmount() - killcount;
        commonLastMonsterCntText.text = "剩余" + nextLevelDropGoldNum;
    }

    private void updateUserInfo(object ob = null)
    {
        UIVirsualSoul = "0";
        string soul = Model<PlayerModel>.Self.Vo.Soul;
        // Soul is a numeric string; a leading '-' makes the whole value display as "0".
        if (soul[0] == '-')
        {
            soul = "0";
        }
        long curgold = Model<PlayerModel>.Self.Vo.Gold;
        // Gold is clamped at 0 before it reaches the animated counter.
        if (curgold <= 0)
        {
            curgold = 0;
        }
        coinLable.GetComponent<NumberChangeer>().Number = curgold;
	
        soulLabel.text = Monster.Functions.convertBigIntShortFormat(soul);
        diamondsLabel.text = FrameWork.Model<PlayerModel>.Self.Vo.diamonds + "";
        redbagLabel.text = Monster.Functions.convertRedPacketNum2RmbNumStr(FrameWork.Model<PlayerModel>.Self.Vo.redGold);
    }

	/// <summary>
	/// 玩家击杀怪物
	/// </summary>
	/// <param name="obj">OBJ.</param>
	private void warKillMonster(object obj)
	{
        // The payload must be a boxed int kill count; the level text and header values are both
        // refreshed from it.
        int killCount = (int)obj;
        updateCommonText(killCount);
        updateUserInfo();

	}

    /// <summary>
    /// 此怪物所在位置的世界坐标  转换为  save窗口力的ui坐标 
    /// 然后计算 质心标签  的UI坐标
    /// </summary>
    /// <param name="faiPos">怪物所在位置的世界坐标</param>
    private void flyToHead(Vector3 faiPos,string value ,int type, GameObject parentObj, MonsterAI fai)
    {
        // Subtracting Vector3.zero leaves the world position unchanged. The UI point computed here
        // is where the flying icon starts and to which it returns after its dip.
        var transformPosition = faiPos - Vector3.zero;
        var scaler = this.GetComponent<Canvas>().gameObject.GetComponent<CanvasScaler>();
        Vector3 _pos = (Vector3)Functions.WordToScenePoint(transformPosition, scaler);
        Vector3 targetPos = _pos + new Vector3(0, 0, 0);//掉落物第一段飞行目标点(相对于UIroot)

        // Type 1 flies gold and type 2 flies soul; any other type does nothing.
        if (type == 1)
        {
            FrameWork.Singleton<GameResManager>.Self.loadBattleGoldFlyToHead((ob) =>
            {
                ob.setParent(parentObj.transform.parent);
                ob.transform.localPosition = targetPos + Vector3.zero;
                ob.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
				ob.AddComponent<JoyUIDepth>().needIncrease=false;
                Sequence sequence = DOTween.Sequence();

                // The gold icon travels at scale 1.2, because this assignment replaces the 0.6 set
                // above.
                ob.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                // Gold timeline: dip 10 units over 0.25s, return over 1s, then a world-space move
                // to coinHeadSeat over 0.5s, for 1.75s in all before the callback runs.
                sequence.Append(ob.transform.DOLocalMove(targetPos + new Vector3(0, -10, 0), 0.25f));
                sequence.Append(ob.transform.DOLocalMove(targetPos + new Vector3(0,0,0), 1));
                sequence.Append(ob.transform.DOMove(coinHeadSeat.transform.position, 0.5f));

                //加入此代码才能保证特效先出
                ob.AddComponent<FightEffectComponent>().triggerFinishAniTime= 2;
                sequence.AppendCallback(() =>
                {
                    // The header refreshes only when the icon arrives, so the displayed gold rises
                    // in step with the animation.
                    EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

                    FrameWork.Singleton<GameResManager>.Self.loadBattleGoldLight((light) =>
                    {
                        light.transform.parent =coinHeadSeat.transform;
                        light.transform.localPosition = Vector3.zero;
                        light.transform.localScale = Vector3.one;
						light.AddComponent<JoyUIDepth>().needIncrease=false;
                        light.AddComponent<FightEffectComponent>().triggerFinishAniTime = 0.6f;
                    });

					GameObject.Destroy(ob.gameObject);
                });

                Text goldFlyText = Instantiate(flyGoldValText) as Text;
                goldFlyText.transform.parent = flyGoldValText.transform.parent;
                goldFlyText.transform.localPosition = flyGoldValText.transform.localPosition;
                goldFlyText.transform.localScale = flyGoldValText.transform.localScale;

                goldFlyText.gameObject.SetActive(true);
                goldFlyText.text = "+"+value + "";
                Sequence seq = DOTween.Sequence();
                // Join runs the 50-unit rise over 0.5s and the 0.8s fade together; the destroy
                // callback fires after the longer fade.
                seq.Join(goldFlyText.transform.DOLocalMove(goldFlyText.transform.localPosition + new Vector3(0, 50, 0), 0.5f));
                seq.Join(goldFlyText.DOFade(0f, 0.8f));
                seq.AppendCallback(() =>
                {
                    Destroy(goldFlyText.gameObject);
                });
            });
        }
        else if (type == 2)
        {
            FrameWork.Singleton<GameResManager>.Self.loadBattleSoulFlyToHead((ob) =>
            {
                ob.transform.parent = parentObj.transform.parent;
                ob.transform.localPosition = targetPos + Vector3.zero;
                ob.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                ob.AddComponent<JoyUIDepth>().needIncrease = false;

                Sequence sequence = DOTween.Sequence();
                // Soul timeline: dip 100 units over 0.25s, return over 0.25s, then a 1s move to
                // soulHeadSeat, 1.5s in all before the header refresh.
                sequence.Append(ob.transform.DOLocalMove(targetPos + new Vector3(0, -100, 0), 0.25f));
                sequence.Append(ob.transform.DOLocalMove(targetPos + new Vector3(0,0,0), 0.25f));
                sequence.Append(ob.transform.DOMove(soulHeadSeat.transform.position, 1f));
                sequence.AppendCallback(() =>
                {
                    EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

                    FrameWork.Singleton<GameResManager>.Self.loadBattleSOulLight((light) =>
                    {
                        light.transform.parent = soulHeadSeat.transform;
                        light.transform.localPosition = Vector3.zero;
                        light.transform.localScale = Vector3.one;
                        light.AddComponent<JoyUIDepth>().needIncrease = false;
                        light.AddComponent<FightEffectComponent>().triggerFinishAniTime = 0.6f;
                    });

                    GameObject.Destroy(ob.gameObject);
                });
            });
        }
    }

	/// <summary>
	/// 当有灵魂飞行的时候进行调用
	/// </summary>
	/// <param name="obj">OBJ.</param>
    private void WarFlySoulNum(object fighter)
    {
        //1.//灵魂 
        var monsterAI = fighter as MonsterAI;
        // The MonsterAI and PetAI branches are independent checks on the same argument; anything
        // else produces no label.
        if (monsterAI)
        {
            var soul_label = GameObject.Instantiate(lable_drop_soul) as GameObject;

            soul_label.SetActive(true); //可见
            soul_label.transform.SetParent(lable_drop_soul.transform.parent);//挂接到父节点            
            // flyText later overwrites localPosition with the monster's UI point, so these zero
            // assignments only set the starting state.
            soul_label.transform.position = Vector3.zero;//世界坐标变相对于UIroot坐标
            soul_label.transform.localScale = Vector3.one;
            soul_label.transform.localPosition = Vector3.zero;
            soul_label.GetComponent<Text>().text = "+" + monsterAI.monsterCommonVo.drop_soul;
            flyText(soul_label.GetComponent<BattleFlyText>(), monsterAI.transform.position, 50);
            // A monster's soul also flies to the header as type 2 with its drop_soul value.
            flyToHead(monsterAI.transform.position, monsterAI.monsterCommonVo.drop_soul, 2, soul_label, monsterAI);
        }

        //宠物
        var petAi = fighter as PetAI;
        if (petAi)
        {
            var soul_label = GameObject.Instantiate(lable_drop_soul) as GameObject;

            soul_label.SetActive(true);
            soul_label.transform.SetParent(lable_drop_soul.transform.parent);

            soul_label.transform.position = Vector3.zero;
            soul_label.transform.localScale = Vector3.one;
            soul_label.transform.localPosition = Vector3.zero;
            // A pet shows its sale price as a floating label only; no soul icon flies for it.
            soul_label.GetComponent<Text>().text = "+" + FrameWork.Model<PetModel>.Self.getSalePetPrice(petAi.PetID);
            flyText(soul_label.GetComponent<BattleFlyText>(), petAi.transform.position, 50);
        }
    }

	/// <summary>
	/// 飘 金币
	/// </summary>
	/// <param name="obj">OBJ.</param>
    private void WarFlyGoldNUM(object monster)
    {
        var fai = monster as MonsterAI;
		// A zero or negative spend returns here, before the division below could divide by zero.
		if (fai.monsterCommonVo.rs_real_spend_gold <= 0) return;

		//打破五倍奖励（心聚）
		long br = fai.monsterCommonVo.rs_reward_view_gold / fai.monsterCommonVo.rs_real_spend_gold;
		if (br >= 5L)
		{
            GameResManager.getEffectFX("Art/Effect/fx_wb/Fx_ui_mrfz_ypct", (obj) =>
                {
				obj.transform.parent = this.transform;
                obj.transform.localPosition = new Vector3(0,70,0);
				obj.transform.localScale = Vector3.one;
				// Loaded inactive and queued; updatePop shows queued effects one at a time for
				// about 3 seconds each.
				obj.SetActive(false);

				Text text = obj.GetChild<Text>();
					if (text != null)
				{
					text.text = "+" + fai.monsterCommonVo.rs_reward_view_gold;
				}

				_popEffects.Add(obj);

            });
		} 
		else if (br >= 3L)
		{
            GameResManager.getEffectFX("Art/Effect/fx_wb/Fx_ui_mrfz_hlqk", (obj) =>
                {
				obj.transform.parent = this.transform;
                obj.transform.localPosition = new Vector3(0, 70, 0);
				obj.transform.localScale = Vector3.one;
				obj.SetActive(false);

				Text text = obj.GetChild<Text>();
                if (text != null)
				{
					text.text = "+"+fai.monsterCommonVo.rs_reward_view_gold.ToString();
				}
                _popEffects.Add(obj);
            });

		}

		GameObject gold_label = GameObject.Instantiate(lable_drop_gold) as GameObject;
		gold_label.transform.SetParent(lable_drop_gold.transform.parent);
		gold_label.transform.localScale = Vector3.one;
		// The floating text is base drop gold times the fighter's hurt weapon level, for example 5
		// times 3 gives "+15". The flying icon below carries DropViewGold instead.
		gold_label.GetComponent<Text>().text = "+" + (fai.monsterCommonVo.base_drop_gold * fai.hurtWeaponLevel);
		flyText(gold_label.GetComponent<BattleFlyText>(), fai.transform.position,100);
		flyToHead(fai.transform.position, fai.DropViewGold + "", 1, gold_label, fai);
    }
    private void WAR_FLY_HURT_HPNUM(object fighter)
    {

		var baseInfoAi = fighter as BaseFighterAI;
		// The argument must be a BaseFighterAI; dead fighters get no damage number.
		if (baseInfoAi.IsDie) return;

        GameObject label = null;
        // Super attacks take priority over the hero/NPC check. Enemy hits that are not super
        // attacks use lable_enemy_hurt.
        if (baseInfoAi.IsGetSuperAtk)
        {
            label = GameObject.Instantiate(lable_hight_hurt) as GameObject;
            label.GetComponent<Text>().text = "e" + baseInfoAi.GetHurtPower;
        }
		else if (baseInfoAi.IsHero || baseInfoAi.IsNpc)
        {
            label = GameObject.Instantiate(lable_hurt) as GameObject;
            label.GetComponent<Text>().text = "" + baseInfoAi.GetHurtPower;
        }
        else
        {
            label = GameObject.Instantiate(lable_enemy_hurt) as GameObject;
            label.GetComponent<Text>().text = "" + baseInfoAi.GetHurtPower;
        }

        label.SetActive(true);
        label.transform.SetParent(lable_hight_hurt.transform.parent);

        label.transform.localPosition = Vector3.zero;
        label.transform.localScale = Vector3.one;
        // Damage numbers rise 150 units, higher than the 50 for soul and 100 for gold.
        flyText(label.GetComponent<BattleFlyText>(), baseInfoAi.transform.position,150);
    }

	void OPEN_COMMON_BET_UI()
	{
		// Opens the bet view by module name through the View's command channel.
		sendEvent(E_Cmd.openModule,"BattleBetView");
    }

    private void startSkill(int seat)
    {
        // Every hero in the given seat starts its skill at the current weapon level; an empty seat
        // makes the button do nothing.
        foreach (var i in Battle.heroAIList)
        {
            if (i.SeatIndex == seat)
            {
                i.startSkill(Battle.currWeaponLevel);
            }
        }
    }

    void skillBtm1()
    {
        // Only the first skill button also closes the UseSkill guide step.
        EventManager.dispatchEvent(GameEvent.GUIDE_CLOSE, E_Guide.UseSkill);
        startSkill(1);
    }

    void skillBtm2()
    {
        startSkill(2);
    }

    void skillBtm3()
    {
        startSkill(3);
    }

    void skillBtm4()
    {
        startSkill(4);
    }

    private void initEvent()
    {

        // Three mechanisms are used: EventManager actions and object events, NewGameEventManager
        // listeners, and the View's onEvent/onMsg. OnDestroy removes the first two by matching
        // keys.
        EventManager.addAction("RESET_BATTLE_UI", RESET_BATTLE_UI);


        EventManager.addAction(GameEvent.GAME_BATTLE_SKILL_BTN_1, skillBtm1);
        EventManager.addAction(GameEvent.GAME_BATTLE_SKILL_BTN_2, skillBtm2);
        EventManager.addAction(GameEvent.GAME_BATTLE_SKILL_BTN_3, skillBtm3);
        EventManager.addAction(GameEvent.GAME_BATTLE_SKILL_BTN_4, skillBtm4);

        EventManager.addAction(EventID.WAR_WEAPON_Level_UPDATE, WAR_WEAPON_Level_UPDATE);

        Monster.NewGameEventManager.AddEventListener(GameEvent.BATTLE_NORMAL_BOSS_COMMING, BATTLE_NORMAL_BOSS_COMMING);

        onEvent(E_Cmd.refreshPetShop, updatePetQuickBtn);
        onEvent(E_Cmd.refreshHeroSeatFinish, updateSkillVIew);
        onEvent(E_Cmd.UPDATE_BET_NUM, setBetValue);
		EventManager.addAction(EventID.WAR_KILL_MONSTER, warKillMonster);
        EventManager.addAction("OPEN_COMMON_BET_UI", OPEN_COMMON_BET_UI);


        #region render
        Monster.NewGameEventManager.AddEventListener(GameEvent.SHOW_FIGHT_BET_REWARD, SHOW_FIGHT_BET_REWARD);
        Monster.NewGameEventManager.AddEventListener(GameEvent.BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT,
            BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT);
        EventManager.addAction(EventID.USER_INFO_UPDATE, updateUserInfo);
        EventManager.addAction(EventID.WAR_FLY_SOUL_NUM, WarFlySoulNum);
        EventManager.addObjectEvent(GameEvent.WARFIELD_PASS, WARFIELD_PASS);
        
        EventManager.addObjectEvent("show_current_common_tip", show_current_common_tip);
        EventManager.addAction(EventID.GAME_BATTLE_DROP_BET_TEIM, GAME_BATTLE_DROP_BET_TEIM);
        EventManager.addAction(EventID.WAR_FLY_GOLD_NUM, WarFlyGoldNUM);
        EventManager.addAction(EventID.WAR_FLY_HURT_HPNUM, WAR_FLY_HURT_HPNUM);

        EventManager.addAction(EventID.WAR_UPDATE_HP_BAR, updateHpBar);
        EventManager.addAction("destory_object_bar", removeBar);
        onEvent(E_Cmd.refreshSpendCount, refreshSpendNum);
        onMsg("destory_all_battle_ui", destroyAll);
        #endregion

    }

    private void refreshSpendNum()
    {
        int weaponLV = Battle.currWeaponLevel;
        // A weapon level of 0 is treated as 1, so the remaining-count division is by at least 1.
        if (weaponLV == 0) weaponLV = 1;
        long spendSum = FrameWork.Model<UserCommonKillInfoModel>.Self.Vo.AllOfSpendGold;
        bool th = false;
        long _low;
        long _high;

        // Items must hold at least one entry, since Items[0] is read directly. The first-exchange
        // cost column (gold_cost_frist) is used while no swap-count record exists; otherwise
        // gold_cost is used.
        if (FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo == null || FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo.isExists == false)
        {
            //一次兑换
            _low = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost_frist;
            _high = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[FrameWork.Controller<WarRedPacketCtrl>.Self.Items.Count - 1].gold_cost_frist;
        }
        else
        {
            //非一次兑换
            _low = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[0].gold_cost;
            _high = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[FrameWork.Controller<WarRedPacketCtrl>.Self.Items.Count - 1].gold_cost;
        }


        // Scans every item for the true minimum and maximum, so the first and last items serve
        // only as starting values.
        for (int i = 0; i < FrameWork.Controller<WarRedPacketCtrl>.Self.Items.Count; i++)
        {
            long val;

            if (FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo == null || FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo.isExists == false)
            {
                //一次兑换
                val = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost_frist;
            }
            else
            {
                //非一次兑换
                val = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost;
            }

            if (val < _low)
            {
                _low = val;
            }
            if (val > _high)
            {
                _high = val;
            }
        }


        // _max becomes the smallest cost strictly above spendSum, or stays at _high when no cost
        // exceeds it.
        long _max = _high;
        for (int i = 0; i < FrameWork.Controller<WarRedPacketCtrl>.Self.Items.Count; i++)
        {
            long val;

            if (FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo == null || FrameWork.Model<UserCommonRedSwapCountModel>.Self.Vo.isExists == false)
            {
                //一次兑换
                val = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost_frist;
            }
            else
            {
                //非一次兑换
                val = FrameWork.Controller<WarRedPacketCtrl>.Self.Items[i].gold_cost;
            }


            if (val > spendSum && val < _max)
            {
                _max = val;
            }
        }

        // Trace: costs 1000, 3000 and 6000 with spendSum 2500 and weapon level 4 give _low 1000,
        // so th is true, and _max 3000. The remaining text is ceil(500 / 4) = 125 followed by the
        // suffix.
        if (spendSum >= _low)
        {
            th = true;
        }
        lastEnemyEffect.SetActive(th);

        // Once spending passes the highest threshold (for example 7000 over 6000), the count shows
        // 0.
        if (spendSum > _max)
        {
            lastEnemyCount.text = "0只";
        }
        else
        {
            lastEnemyCount.text = Mathf.Ceil((float)(_max - spendSum) / weaponLV) + "只";
        }
        // Reaching the lowest threshold while the guide is unfinished marks its condition as met
        // and replays it.
        if (th && !FrameWork.Singleton<GuideMgr>.Self.IsFinishGuide)
        {
            FrameWork.Singleton<GuideMgr>.Self.satisfyRed = true;
            FrameWork.Singleton<GuideMgr>.Self.playGuide(false);
        }
    }

	/// <summary>
	/// 信息显示淡出
	/// </summary>
	/// <param name="label"></param>
	/// <param name="transformPosition"></param>
    private void flyText(BattleFlyText label, Vector3 transformPosition, float py = 350)
    {
        // The label starts at the UI point of the world position, waits 0.5s, rises py units over
        // 1s, then is deactivated and destroyed. The callers pass py values of 50, 100 or 150.
        var transformPositionxx = transformPosition - Vector3.zero;
        UnityEngine.UI.CanvasScaler scaler = this.GetComponent<Canvas>().gameObject.GetComponent<CanvasScaler>();
        var hpPos = (Vector3)Functions.WordToScenePoint(transformPositionxx, scaler);

        label.transform.localPosition = hpPos;
        var targetPos = hpPos + new Vector3(0, py, 0);
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.5f);
		sequence.Append(label.GetComponent<RectTransform>().DOLocalMove(targetPos, 1));
		sequence.OnComplete(() =>
        {
			label.gameObject.SetActive(false);
			GameObject.Destroy(label.gameObject);
        });
		dynamicGameObj.Add(label.gameObject);

    }

    /// <summary>
    /// 返回UI上血条的实体类  类型为  obj//GameObject
    /// 传入的aiobj可以是 图文（"HTMLLabel"）也可以是 HeroAI,
    /// </summary>
    /// <param name="aiobj"></param>
    /// <returns></returns>
    private GameObject createHpBar(object aiobj)
    {

    	// The type tests rely on UnityEngine.Object's bool conversion, so a null or destroyed
    	// fighter matches neither branch and yields null.
    	if (aiobj as HeroAI)
        {
			var bb = GameObject.Instantiate(heroBar) as GameObject ;
			bb.transform.SetParent(heroBar.transform.parent);
			bb.transform.localScale = Vector3.one;
            bb.SetActive(true);
            return bb;
        }
        if (aiobj as MonsterAI)
        {
			var bb = GameObject.Instantiate(monsterBar) as GameObject;
            bb.transform.SetParent(monsterBar.transform.parent);
			bb.transform.localScale = Vector3.one;
            bb.transform.position = Vector3.zero;
            bb.SetActive(true);

			// For this monster id, the bar's videoFlag child is turned off when F finds it.
			if ((aiobj as MonsterAI).MonsterId == 13004)
			{
				GameObject videoFlag = bb.F("videoFlag");
				if (videoFlag != null)  videoFlag.SetActive(false);
			}

			return bb;

        }
		return null;
    }

    private void removeBar(object aiobj)
    {
        // Unknown keys are ignored, so repeated removal is harmless.
        if (hpBarDic.ContainsKey(aiobj))
        {
            Destroy(hpBarDic[aiobj].gameObject);
            hpBarDic.Remove(aiobj);
        }
    }

    /// <summary>
    /// 之前的UI部分的血条更新
    /// 传入的aiobj可以是 图文（"HTMLLabel"）也可以是 HeroAI,
    /// </summary>
    /// <param name="aiobj"></param>
    private void updateHpBar(object aiobj)
    {
        GameObject bb;
        // The == null test uses Unity's destroyed-object check, so a bar destroyed elsewhere is
        // rebuilt under the same key.
        if (!hpBarDic.ContainsKey(aiobj) || hpBarDic[aiobj] == null)
        {
            bb = createHpBar(aiobj);
            hpBarDic[aiobj] = bb;
        }
        else
        {
            bb = hpBarDic[aiobj];
        }

        //获得血条
        var fighter = aiobj as BaseFighterAI;
		// Non-fighters and fighters at zero or less Hp lose their bar and entry; Unity's Destroy
		// accepts the null that createHpBar returns for other types.
		if (fighter == null || fighter.Hp <= 0)
        {
			Destroy(bb);
			hpBarDic.Remove(aiobj);
			return; 
        }

        // The bar sits HpBarPosition world units above the fighter. It is mapped into canvas
        // space, its z is set to 0, and the child named "process" is filled to the fighter's
        // hpProcess ratio.
        var hpPos1 = new Vector3(fighter.transform.position.x, fighter.transform.position.y + fighter.HpBarPosition, fighter.transform.position.z);
        UnityEngine.UI.CanvasScaler scaler = this.GetComponent<Canvas>().gameObject.GetComponent<CanvasScaler>();
        Vector2 hpPos = Functions.WordToScenePoint(hpPos1, scaler);

        bb.transform.localPosition = new Vector3(hpPos.x, hpPos.y, 0);

        bb.transform.Find("process").gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount = 1 * fighter.hpProcess();
    }

    void initGate()
    {
        // The gate name shows outside Battle mode, and the level and remaining-monster texts show
        // only in Battle. BattleRed gets the first name string; every other mode gets the second.
        gateName.gameObject.SetActive(E_GameMode.Battle != GameContext.mode);
        commonLevelText.gameObject.SetActive(E_GameMode.Battle == GameContext.mode);
        commonLastMonsterCntText.gameObject.SetActive(E_GameMode.Battle == GameContext.mode);
        gateName.text = GameContext.mode == E_GameMode.BattleRed ? "无尽模式" : "爽翻模式";
    }

    void hideInGreen()
    {
        if(GameContext.bootConfig.isGreen)
        {
            for (int i = 0; i < hideList.Length; i++)
            {
                var go = hideList[i];
                go.SetActive(false);

                // For the last hidden object, its parent's diamondBtn is shifted 210 units right
                // after a 0.3s delay; an empty hideList means no shift.
                if (i == hideList.Length - 1)
                {
                    Timer.create(() =>
                    {
                        var btn = go.transform.parent.F("diamondBtn").transform;
                        var diamondBtnPos = btn.localPosition;
                        btn.localPosition = new Vector3(diamondBtnPos.x + 210, diamondBtnPos.y, diamondBtnPos.z);
                    }, 0.3f);
                }
                
            }

            bossBtn.SetActive(false);
        }
    }

}
