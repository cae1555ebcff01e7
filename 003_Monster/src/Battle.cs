/*
 * Runs one battle on the war field: it spawns monsters from the stage model on a one-second clock,
 * routes bullet, melee and skill hits into damage, and turns deaths into gold, soul and mini-game
 * rewards in timed batches. Heroes, monsters, pets and bullets live in static lists that
 * FixedUpdate drives each tick and that Start, resetData and OnDestroy clear. Start loads the
 * weapon level, finds the three spawn lanes, registers event handlers and requests monster data,
 * while OnDestroy removes handlers and reports the reward. pauseWar and resumeWar freeze and thaw
 * the fighters, bullets and iTween tweens together, and FixedUpdate does nothing while paused. The
 * weapon level is stepped by events and is lowered when the player's gold cannot cover a kill.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork.Core;
using UnityEngine;

public class Battle : FrameWork.View
{
    /// <summary>
    /// Pets keyed by int. FixedUpdate replaces this reference each tick with
    /// petField.getPetAiList(), so it mirrors the pet field rather than owning the pets.
    /// </summary>
    public static Dictionary<int, Monster.Core.PetAI> petAIList = new Dictionary<int, Monster.Core.PetAI>();
    /// <summary>
    /// Rebuilt each tick from battleField.getHeroList(). Between rebuilds, heroDie and
    /// updateHeroSeat remove entries directly.
    /// </summary>
    public static List<Monster.Core.HeroAI> heroAIList = new List<Monster.Core.HeroAI>();
    /// <summary>
    /// turelyMakeMonster adds to this list once a prefab loads, and executeMonsterDie removes from
    /// it. Its Count throttles spawning in isPauseMake and sets the free slots for red and hight
    /// stages.
    /// </summary>
    public static List<Monster.Core.MonsterAI> monsterAIList = new List<Monster.Core.MonsterAI>();
    /// <summary>
    /// Each tick FixedUpdate updates the live bullets in this list and removes and destroys those
    /// whose IsBoom is set.
    /// </summary>
    public static List<BattleBullet> bulletList = new List<BattleBullet>();
    /// <summary>
    /// Holds a weapon level ID, not a position. currWeaponLevelIndex is the matching key into
    /// getWeaponLevelCOnfList(), and the two are kept in step by every weapon-level method.
    /// </summary>
    public static int currWeaponLevel = 1;
    /// <summary>
    /// Copied from currentBattleType in Start and in resetData.
    /// </summary>
    public static string COMMON_TYPE;
    /// <summary>
    /// Set back to 0 in Awake and in OnDestroy.
    /// </summary>
    public static long currSpendGold;
    public Monster.PetField petField;
    private const int INIT_SECOND_TIME = 1;
    /// <summary>
    /// Seconds counted inside the current child level and passed to getCurrMonster. It is reset to
    /// 0 when a child level finishes spawning and on reset.
    /// </summary>
    private int curr_second;
    /// <summary>
    /// Set when a child level finishes spawning or when more than 20 monsters are alive.
    /// isPauseMake clears it only once the field is empty.
    /// </summary>
    private bool isPauseMakeMonster;
    public BattleField battleField;
    /// <summary>
    /// The three lane objects are found by name in Start. Normal-stage monsters are placed on them
    /// in turn.
    /// </summary>
    private GameObject EnemyWay1;
    private GameObject EnemyWay2;
    private GameObject EnemyWay3;
    public GameObject peopleShadow;
    /// <summary>
    /// checkFightFinish compares this with the stage's total monster amount to detect a win.
    /// </summary>
    private int killMonsterCount;
    private int currWeaponLevelIndex;
    /// <summary>
    /// Only ever grows. Modulo 3 it picks the spawn lane, so lanes rotate 1, 2, 3, 1 and so on.
    /// </summary>
    private int currMonsterIndex;
    public string currentBattleType = string.Empty;
    private bool isStart = false;
    /// <summary>
    /// Keeps the win branch of checkFightFinish from dispatching WAR_FINISh more than once per run.
    /// </summary>
    private bool isTriggerFinish = false;
    private bool isPuseWar;
    /// <summary>
    /// Countdown in seconds for the per-second spawner. It is refilled to 1 each time it runs out.
    /// </summary>
    private float secondUpdate = 1;
    /// <summary>
    /// Child level counter running from 1 up to 3. Level 3 is where checkFightFinish looks for a
    /// win.
    /// </summary>
    private int curr_child_level = 1;
    /// <summary>
    /// Hero HP keyed by HeroId, saved when a hero leaves its seat so updateHeroSeat can restore it
    /// if the hero comes back.
    /// </summary>
    private Dictionary<int, float> heresFightHp = new Dictionary<int, float>();
    /// <summary>
    /// HeroIds of heroes that died this run. updateHeroSeat will not recreate them.
    /// </summary>
    private Dictionary<int, bool> heroHpStatus = new Dictionary<int, bool>();
    /// <summary>
    /// When this equals 0, executeMonsterDie settles the kill at weapon level 0 instead of the
    /// monster's stored level.
    /// </summary>
    private int forceWeaponLevel = -1;
    private List<System.Object> autoHurtQueue = new List<System.Object>();
    /// <summary>
    /// Monsters marked dead by monsterDie that are waiting for the next rate_resule batch in
    /// updateRewardResult.
    /// </summary>
    private List<Monster.Core.MonsterAI> dieMonsterQueue = new List<Monster.Core.MonsterAI>();
    /// <summary>
    /// Seconds until the next reward batch. It starts at 0.5, and after the first batch it is
    /// refilled from PlayerModel's f_time.
    /// </summary>
    private float exeRewardFpcTime =0.5f;
    /// <summary>
    /// Monsters returned by rate_resule. Their deaths are carried out one per tick by
    /// updateShowDieMonster.
    /// </summary>
    private List<Monster.Core.MonsterAI> showDieMonsterQueue = new List<Monster.Core.MonsterAI>();
    /// <summary>
    /// A 10-second countdown that wraps back to 10 in updateSPS2KillSend.
    /// </summary>
    private float killSendSPS = 10;
    /// <summary>
    /// Local positions where a soul burst effect is still to be spawned, consumed one per tick.
    /// </summary>
    private List<Vector3> dropSoulQueue = new List<Vector3>();
    /// <summary>
    /// Pending gold drop effects: type 1 uses the small prefab and type 2 the multi prefab, spawned
    /// one per tick.
    /// </summary>
    private List<BattleDropGoldData> _BattleDropGoldDatas = new List<BattleDropGoldData>();
    /// <summary>
    /// Spawn requests made with the default weapon level. autoMakMonsterQueueFunc creates one per
    /// FixedUpdate.
    /// </summary>
    private List<Monster.MonsterCommonVo> autoMakeMonsterQueue = new List<Monster.MonsterCommonVo>();
    /// <summary>
    /// Set by warFinish. While true, closing a module does not resume the fight.
    /// </summary>
    private bool _isWarOver = false;
    /// <summary>
    /// Camera position captured at the end of Start. shakeFinish puts the camera back here after a
    /// shake.
    /// </summary>
    private Vector3 _cameraPos;
    /// <summary>
    /// The gold a kill needed when the player could not pay. checkCoinBackAgain compares it with
    /// the current gold after a window closes.
    /// </summary>
    private long needSpendGold;
    /// <summary>
    /// Set together with extRewardSoulRateCdTime by addExtSoul. FixedUpdate counts the cooldown
    /// down to 0.
    /// </summary>
    private float extRewardSoulRate;
    private float extRewardSoulRateCdTime;
    /// <summary>
    /// Skill cooldowns keyed by hero id, saved when a hero leaves a seat and passed to makeHero
    /// when that hero is placed again.
    /// </summary>
    private Dictionary<int, float> heroSkillCdDic;
    /// <summary>
    /// Set when child level 3 reports that it has finished spawning.
    /// </summary>
    private bool allMonsterMakeFinish = false;
    /// <summary>
    /// Makes sure BATTLE_NORMAL_BOSS_COMMING is dispatched only for the first type-2 monster until
    /// resetData clears the flag.
    /// </summary>
    private bool isBossCOmming = false;

    /// <summary>
    /// Resets every queue and the model's fight data, then fixes currentBattleType from the model's
    /// CurrCommonType. Start reads that value into COMMON_TYPE, so the stage type is settled before
    /// the first tick.
    /// </summary>
    protected override void Awake()
    {
        dieMonsterQueue.Clear();
        showDieMonsterQueue.Clear();
        _BattleDropGoldDatas.Clear();
        dropSoulQueue.Clear();
        autoHurtQueue.Clear();
        autoMakeMonsterQueue.Clear();
        Monster.MonsterCommonModel.Self.clearAllData();
        Monster.MonsterCommonModel.Self.resetFightData();
        currentBattleType = Monster.MonsterCommonModel.Self.CurrCommonType;
        _isWarOver = false;
        extRewardSoulRate = 0;
        extRewardSoulRateCdTime = 0;
        allMonsterMakeFinish = false;
        base.Awake();
        heroSkillCdDic = new Dictionary<int, float>();
        Monster.MonsterCommonModel.Self.resetFightRedMoneyGet();
        currSpendGold = 0;
    }

    /// <summary>
    /// Returns at once if already paused. With isFinish true, iTween tweens are stopped rather than
    /// paused, so resumeWar has nothing to resume. Any exception from iTween is swallowed so that
    /// the fighters below are still frozen.
    /// </summary>
    public void pauseWar(bool isFinish = false)
    {
        if (isPuseWar)
        {
            return;
        }
        // The pause event is broadcast before isPuseWar is set, while the battle still reads as
        // running.
        EventManager.dispatchObjectEvent("TRIGGER_TO_PAUSE_WAR_FUNC", null);
        isPuseWar = true;
        // Blocks touch input on the pet field while the fight is frozen.
        petField.IsStopTouch = true;

        try
        {
            if (!isFinish)
            {
                iTween.Pause();
            }
            else
            {
                iTween.Stop();
            }
        }
        catch (Exception)
        {

        }

        foreach(Monster.Core.HeroAI heroAI in heroAIList){
            heroAI.pauseAnimator();
        }


        foreach(Monster.Core.MonsterAI monsterAI in monsterAIList){
            monsterAI.pauseAnimator();
            // Warping each monster's navigation agent to its current transform position keeps the
            // agent and the frozen model in the same place while paused.
            monsterAI.Agent.Warp(monsterAI.transform.position);
        }

        foreach(KeyValuePair<int,Monster.Core.PetAI> de in petAIList){
            de.Value.pauseAnimator();
        }

        foreach(BattleBullet bt in bulletList){
            bt.GetComponent<BattleBullet>().pauseAnimator();
        }
    }

    public void triggerSkill()
    {

    }

    /// <summary>
    /// Reads effect_1 from the attacker's skill, then tweens every monster according to the
    /// effect's status_id. Cases 101 and 102 do nothing here. Each monster gets its own DOTween
    /// sequence that lasts 1 second.
    /// </summary>
    public void triggerSkillMagicEffect(object heroAiObj)
    {
        Monster.Core.BaseFighterAI heroAI = heroAiObj as Monster.Core.BaseFighterAI;

        // An effect id of 0 or below means the skill has no magic effect, so nothing moves.
        int skillEffectId = AppSettings.GameConfigSkillBaseSettings.Get(heroAI._battleData.skill_id).effect_1;
        if (skillEffectId <= 0)
        {
            return;
        }
        switch (AppSettings.GameConfigSkillEffectSettings.Get(skillEffectId).status_id)
        {
            case 102:

                break;

            case 101:

                break;

            case 103:
                foreach (Monster.Core.MonsterAI monsterAI in monsterAIList)
                {
                    Vector3 monsterPosOne = monsterAI.transform.transform.localPosition + Vector3.zero;
                    // Lifts the monster 2 units in local space. For example, a monster at (3, 0,
                    // 5) is tweened to (3, 2, 5) over 1 second.
                    Vector3 monsterPosTwo = new Vector3(0, 2, 0) + monsterPosOne;
                    Sequence s = DOTween.Sequence();

                    s.Append(monsterAI.transform.DOLocalMove(monsterPosTwo, 1f, false));
                    s.AppendCallback(() =>
                    {
                    });
                    s.PrependCallback(() =>
                    {
                        // PrependCallback runs when the sequence starts, so breakAgent is called
                        // before the move begins.
                        monsterAI.breakAgent();
                    });
                }
                break;

			case 110:
                foreach (Monster.Core.MonsterAI monsterAI in monsterAIList)
                {
                    Vector3 monsterPosOne = monsterAI.transform.transform.localPosition + Vector3.zero;
                    // Shifts the monster 1 unit along local -x, for example from (3, 0, 5) to (2,
                    // 0, 5).
                    Vector3 monsterPosTwo = new Vector3(-1, 0, 0) + monsterPosOne;
                    Sequence s = DOTween.Sequence();

                    s.Append(monsterAI.transform.DOLocalMove(monsterPosTwo, 1f, false));
                    s.AppendCallback(() =>
                    {
                    });
                    s.PrependCallback(() =>
                    {
                        monsterAI.breakAgent();
                    });
                }
                break;

			case 111:
                foreach (Monster.Core.MonsterAI monsterAI in monsterAIList)
                {
                    Vector3 monsterPosOne = monsterAI.transform.transform.localPosition + Vector3.zero;
                    // Pushes the monster 1 unit straight away from the hero. With the hero at (0,
                    // 0, 0) and the monster at (3, 0, 4), the vector is (-3, 0, -4) and its normal
                    // is (-0.6, 0, -0.8), so the target is (3.6, 0, 4.8).
                    Vector3 distanceVector = (heroAI.transform.localPosition - monsterAI.transform.localPosition);
                    Vector3 distanceVectorNormal = distanceVector.normalized;
                    Sequence s = DOTween.Sequence();
                    Vector3 targetPosition = monsterAI.transform.localPosition - distanceVectorNormal * 1;
                    s.Append(monsterAI.transform.DOLocalMove(targetPosition, 1f, false));
                    s.AppendCallback(() =>
                    {
                    });
                    s.PrependCallback(() =>
                    {
                        monsterAI.breakAgent();
                    });
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing unless the war is paused. With isFInish true, iTween is left stopped. It ends
    /// with closeExtWindowBack, which may lower the weapon if gold is still short.
    /// </summary>
    public void resumeWar(bool isFInish = false)
    {
        if (!isPuseWar)
        {
            return;
        }
        EventManager.dispatchObjectEvent("TRIGGER_TO_CONTINUE_WAR_FUNC", null);
        isPuseWar = false;
        petField.IsStopTouch = false;
        // iTween.Resume is skipped on finish because pauseWar(true) stopped the tweens instead of
        // pausing them.
        if (!isFInish)
        {
            try
            {
                iTween.Resume();
            }
            catch (Exception)
            {
            }
        }


        foreach (Monster.Core.HeroAI heroAI in heroAIList)
        {
            heroAI.resumeAnimator();
        }


        foreach (Monster.Core.MonsterAI monsterAI in monsterAIList)
        {
            monsterAI.resumeAnimator();
        }

        foreach (KeyValuePair<int, Monster.Core.PetAI> de in petAIList)
        {
            de.Value.resumeAnimator();
        }

        foreach (BattleBullet bt in bulletList)
        {
            bt.GetComponent<BattleBullet>().resumeAnimator();
        }
        // This runs after everything is thawed, so a weapon drop caused by low gold applies to the
        // resumed fight.
        closeExtWindowBack();
    }

    /// <summary>
    /// With isSucc false, this tears the run down: the lists and counters are cleared and the
    /// weapon level is reloaded for the current type. With isSucc true, the next monster data is
    /// requested through initMonster, and the heroes are kept and healed in its callback.
    /// </summary>
    private void resetData(bool isSucc = false)
    {
        COMMON_TYPE = currentBattleType;
        // For normal stages the model's monster data is cleared first, so the next run reads fresh
        // data.
        if (Monster.MonsterCommonModel.Self.currCommonType == "MONSTER_TYPE_NORMAL")
        {
            Monster.MonsterCommonModel.Self.clearAllData();
        }
        isBossCOmming = false;
        if (!isSucc)
        {
            heroHpStatus.Clear();
            killMonsterCount = 0;
            // The weapon level is reloaded from the saved value for the current type, then
            // broadcast on WAR_WEAPON_Level_UPDATE so the UI can update.
            currWeaponLevel = Monster.MonsterCommonModel.Self.getUserWeaponLevel(currentBattleType);
            currWeaponLevelIndex = Monster.MonsterCommonModel.Self.getWeaponLevelIndex(currWeaponLevel);
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
            heresFightHp.Clear();
            petAIList.Clear();
            heroAIList.Clear();
            monsterAIList.Clear();
            bulletList.Clear();
            isTriggerFinish = false;
            curr_child_level = 1;
            curr_second = 0;
            EventManager.dispatchMsg("RESET_BATTLE_UI");
        }
        else
        {
            // Success path: the hero list survives. NPC heroes only get full HP back, while the
            // other heroes also return to their agent target position and go idle.
            initMonster(() =>
            {
                EventManager.dispatchObjectEvent("show_current_common_tip");
                heroHpStatus.Clear();
                _isWarOver = false;
                heresFightHp.Clear();
                updateHeroSeat();
                foreach (Monster.Core.HeroAI heroAI in heroAIList)
                {
                    if (heroAI.IsNpc)
                    {
                        heroAI.Hp = heroAI._battleData.fullHp;
                        continue;
                    }
                    heroAI.revertAgentTargetPos();
                    heroAI.Hp = heroAI._battleData.fullHp;
                    heroAI.setStatusIdle(false);
                }
                petField.IsStopTouch = false;
                // The kill count is broadcast as 0 before the local counter is cleared, so the HUD
                // resets together with the state.
                EventManager.dispatchEvent(FrameWork.EventID.WAR_KILL_MONSTER, 0);
                killMonsterCount = 0;
                heresFightHp.Clear();
                monsterAIList.Clear();
                isTriggerFinish = false;
                curr_child_level = 1;
                curr_second = 0;
                Monster.MonsterCommonModel.Self.clearVirtualGold();
                EventManager.dispatchMsg("RESET_BATTLE_UI");
            });
        }
    }

    /// <summary>
    /// Runs after Awake. The three EnemyWay objects must exist in the scene, because calling
    /// .gameObject on a null GameObject.Find result throws.
    /// </summary>
    void Start()
    {
        COMMON_TYPE = currentBattleType;
        // The weapon level is read from the value saved for MONSTER_TYPE_NORMAL. The index is
        // derived from it so that the step methods start from the same place.
        currWeaponLevel = Monster.MonsterCommonModel.Self.getUserWeaponLevel("MONSTER_TYPE_NORMAL");
        currWeaponLevelIndex = Monster.MonsterCommonModel.Self.getWeaponLevelIndex(currWeaponLevel);
        EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        _isWarOver = false;
        Monster.MonsterCommonModel.Self.clearVirtualGold();
        EnemyWay1 = GameObject.Find("EnemyWay1").gameObject;
        EnemyWay2 = GameObject.Find("EnemyWay2").gameObject;
        EnemyWay3 = GameObject.Find("EnemyWay3").gameObject;
        bulletList.Clear();
        petAIList.Clear();
        heroAIList.Clear();
        monsterAIList.Clear();
        // initEvent runs once per instance. OnDestroy lists the matching removals for the
        // EventManager and NewGameEventManager handlers.
        initEvent();
        initMonster();
        // The camera position is saved last. Shakes started later move the camera, and shakeFinish
        // restores this value.
        _cameraPos = Camera.main.transform.position;
    }

    /// <summary>
    /// Wraps _initMonster. When the data callback fires, it shows the stage tip, sets isStart,
    /// which lets checkFightFinish work, zeroes and broadcasts the kill count, and then runs cb.
    /// </summary>
    void initMonster(Action cb = null)
    {

        _initMonster(() =>
        {
            EventManager.dispatchObjectEvent("show_current_common_tip");
            isStart = true;
            killMonsterCount = 0;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_KILL_MONSTER, killMonsterCount);
            if (null != cb)
            {
                cb();
            }
        });
    }

    /// <summary>
    /// Red and hight stages first sync the model with the current live monster count. Only red and
    /// normal stages request data through getCommonData, and that call is the one that carries cb.
    /// </summary>
    void _initMonster(Action cb = null)
    {
        switch (Monster.MonsterCommonModel.Self.CurrCommonType)
        {
            case "MONSTER_TYPE_RED":
            case "MONSTER_TYPE_HIGHT":
                Monster.MonsterCommonModel.Self.updateGetMonsterData(monsterAIList.Count);
                if (Monster.MonsterCommonModel.Self.CurrCommonType == "MONSTER_TYPE_RED")
                {
                    Monster.MonsterCommonModel.Self.getCommonData(cb);
                }
                break;

            case "MONSTER_TYPE_NORMAL":
                Monster.MonsterCommonModel.Self.getCommonData(cb);
                break;
        }
    }

    void allHttpRequestBack(System.Object obj)
    {
    }

    void closeExtWindowBack()
    {
        checkCoinBackAgain();
    }

    /// <summary>
    /// Acts only when a positive weapon level is set, a shortfall was recorded, and gold is still
    /// below it. At weapon level 10 it then drops the weapon to 0 through setToAllowWeaponLevel.
    /// </summary>
    void checkCoinBackAgain()
    {
        if (currWeaponLevel > 0 && needSpendGold > 0 && Monster.PlayerModel.Self.Vo.Gold < needSpendGold)
        {
            if (currWeaponLevel == 10)
            {
                setToAllowWeaponLevel(0);
            }
        }
    }

    /// <summary>
    /// Time scale is set back to 1 because warFinish may have left it at 0.1. The static lists are
    /// cleared so the next battle starts empty, and resetData() then runs its non-success path.
    /// </summary>
    protected override void OnDestroy()
    {
        Monster.MonsterCommonModel.Self.clearVirtualGold();
        currSpendGold = 0;
        base.OnDestroy();
        Time.timeScale = 1f;
        Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, null, 0, null, 0, false);

        Monster.NewGameEventManager.RemoveEventListner("USE_BATTLE_EFFECT_ITEM_FINISh", USE_BATTLE_EFFECT_ITEM_FINISh);
        EventManager.removeAction(FrameWork.EventID.WAR_CHILD_LEVEL_MONSTER_MAKE_FINISh, currChildLevelMakeFinish);
        EventManager.removeAction(FrameWork.EventID.WAR_TARGET_HURT_TRIGGER, targetHurt);
        Monster.NewGameEventManager.RemoveEventListner("triggerBattleBaseHurtMulit", triggerBattleBaseHurtMulit);
        Monster.NewGameEventManager.RemoveEventListner("triggerSkillMagicEffect", triggerSkillMagicEffect);
        Monster.NewGameEventManager.RemoveEventListner("FINISH_REDA_DATA", allHttpRequestBack);
        Monster.NewGameEventManager.RemoveEventListner("PAUSE_BATTLE", PAUSE_BATTLE);
        Monster.NewGameEventManager.RemoveEventListner("RESUME_BATTLE", RESUME_BATTLE);
		EventManager.removeAction(Monster.E_Cmd.loadScene, backTOScene);
        EventManager.removeAction(Monster.E_Cmd.WAR_TIMER_SUB, callPauseGame);
        EventManager.removeAction(Monster.E_Cmd.WAR_TIMER_ADD, callResumeGame);
        EventManager.removeAction(Monster.GameEvent.GUIDE_PAUSE_BATTLE, callPauseGame);
        EventManager.removeAction(Monster.GameEvent.GUIDE_RESUME_BATTLE, callResumeGame);
        EventManager.removeAction(Monster.E_Cmd.GAME_WAR_CONTINUE_NEXT_COMMAND, continueGotoNextCommand);
        EventManager.removeAction(Monster.E_Cmd.WAR_WEAPON_LEVEL_INCREMENT,incretmentWeaponLevel);
        EventManager.removeAction(Monster.E_Cmd.WAR_WEAPON_LEVEL_DICREMENT,discrementWeaponLevel);
        EventManager.removeAction(FrameWork.EventID.WAR_FINISh, warFinish);
        EventManager.removeAction(Monster.E_Cmd.openModule, openThisModule);
        EventManager.removeAction(Monster.E_Cmd.closeModule, closeThisModule);
        EventManager.removeAction("GAME_BATTLE_CANCEL", cancelBattle);
        EventManager.removeAction("UPDATE_PET_FIELD_VIEW", updateHeroFightData);
        EventManager.removeAction(FrameWork.EventID.GAME_BATTLE_TRIGGER_SKILL, triggerBattleSkillEvent);
        EventManager.removeAction("UPDATE_USER_INFO", updateHeroFightData);
        
        bulletList.Clear();
        petAIList.Clear();
        heroAIList.Clear();
        monsterAIList.Clear();
        resetData();
    }

    /// <summary>
    /// obj must be a boxed int, or the cast throws. For item id 3040011, every hero's skill
    /// cooldown is set to 0. In all cases updateHeroSeat then re-syncs the seats.
    /// </summary>
    void USE_BATTLE_EFFECT_ITEM_FINISh(System.Object obj)
    {
        int tId = (int)obj;
        switch (tId)
        {
            case 3040011:
                foreach (Monster.Core.HeroAI heroAI in heroAIList)
                {
                    heroAI._battleData.skill_cd_time = 0;//解除CD
                }
                break;

            default:

                break;
        }
        updateHeroSeat();
    }

    void PAUSE_BATTLE(System.Object obj)
    {
        pauseWar();
    }

    void RESUME_BATTLE(System.Object obj)
    {
        resumeWar();
    }

    /// <summary>
    /// Handlers are spread over three mechanisms: NewGameEventManager with string keys,
    /// EventManager actions, and onEvent from the base View.
    /// </summary>
    void initEvent()
    {
        Monster.NewGameEventManager.AddEventListener("PAUSE_BATTLE", PAUSE_BATTLE);
        Monster.NewGameEventManager.AddEventListener("RESUME_BATTLE", RESUME_BATTLE);

        Monster.NewGameEventManager.AddEventListener("FINISH_REDA_DATA", allHttpRequestBack);
        Monster.NewGameEventManager.AddEventListener("USE_BATTLE_EFFECT_ITEM_FINISh", USE_BATTLE_EFFECT_ITEM_FINISh);
        EventManager.addAction("GAME_BATTLE_CANCEL", cancelBattle);
        EventManager.addAction(FrameWork.EventID.WAR_CHILD_LEVEL_MONSTER_MAKE_FINISh, currChildLevelMakeFinish);
        EventManager.addAction(FrameWork.EventID.WAR_TARGET_HURT_TRIGGER, targetHurt);
		EventManager.addAction(Monster.E_Cmd.loadScene, backTOScene);
        EventManager.addAction(Monster.E_Cmd.WAR_TIMER_SUB, callPauseGame);
        EventManager.addAction(Monster.E_Cmd.WAR_TIMER_ADD, callResumeGame);
        EventManager.addAction(Monster.GameEvent.GUIDE_PAUSE_BATTLE, callPauseGame);
        EventManager.addAction(Monster.GameEvent.GUIDE_RESUME_BATTLE, callResumeGame);
        Monster.NewGameEventManager.AddEventListener("triggerBattleBaseHurtMulit", triggerBattleBaseHurtMulit);
        Monster.NewGameEventManager.AddEventListener("triggerSkillMagicEffect", triggerSkillMagicEffect);
        EventManager.addAction(Monster.E_Cmd.GAME_WAR_CONTINUE_NEXT_COMMAND, continueGotoNextCommand);
        EventManager.addAction(Monster.E_Cmd.WAR_WEAPON_LEVEL_INCREMENT, incretmentWeaponLevel);
        EventManager.addAction(Monster.E_Cmd.WAR_WEAPON_LEVEL_DICREMENT, discrementWeaponLevel);
        EventManager.addAction(FrameWork.EventID.WAR_FINISh, warFinish);
        EventManager.addAction(Monster.E_Cmd.openModule, openThisModule);
        EventManager.addAction(Monster.E_Cmd.closeModule, closeThisModule);
        onEvent(Monster.E_Cmd.refreshHeroSeat, updateHeroSeat);
        EventManager.addAction("UPDATE_PET_FIELD_VIEW", updateHeroFightData);
        onEvent(Monster.E_Cmd.refreshHeroInfo, updateHeroFightData);
        EventManager.addAction("UPDATE_USER_INFO", updateHeroFightData);
        EventManager.addAction(FrameWork.EventID.GAME_BATTLE_TRIGGER_SKILL, triggerBattleSkillEvent);
        Monster.NewGameEventManager.AddEventListener("triggerBattleBaseHurtMulit", triggerBattleBaseHurtMulit);
        onEvent(Monster.E_Cmd.refreshWeapon, refreshMaxWeapon);

    }

    void refreshMaxWeapon()
    {
        incrementToMaxWeaponLevel();
    }

    /// <summary>
    /// Each hero's HP is read before HeroId is assigned and written back afterwards, so re-applying
    /// HeroId keeps the hero's current HP.
    /// </summary>
    void updateHeroFightData()
    {
        foreach (Monster.Core.HeroAI heroAI in heroAIList)
        {
            float oldHp = heroAI.Hp;
            heroAI.HeroId = heroAI.HeroId;
            heroAI.Hp = oldHp;
        }
    }

    void autoHurtMonsterQueue()
    {
    }

    /// <summary>
    /// Area hit centred on the attacker, with a radius of attack_distance + 1. An attack_distance
    /// of 3, for example, reaches monsters within 4 units. Only hero attackers deal damage here.
    /// </summary>
    private void triggerBattleBaseHurtMulit(System.Object obj)
    {
        Monster.Core.BaseFighterAI baseAI = obj as Monster.Core.BaseFighterAI;
        bool isHero = baseAI.isHero;
        List<Monster.Core.BaseFighterAI> deadList = new List<Monster.Core.BaseFighterAI>();
        // isOnly is false, so every living target in range is returned, not just the nearest.
        var aList = searchSkillAccackTarget(baseAI.transform.position,(float)baseAI._battleData.attack_distance+1f,isHero,false);

        if (isHero)
        {

            foreach (Monster.Core.MonsterAI monAi in aList)
            {
                monAi.hurt((float)baseAI.AttackPower, baseAI._battleData.hightRate, baseAI._battleData.hightIncreRate, baseAI._battleData.bullet_hurt_name,false,0);

                if (monAi.Hp <= 0&&!monAi.IsDie)
                {
                    deadList.Add(monAi);
                }
            }
            // Killed monsters are collected during the loop and sent to monsterDie afterwards, so
            // aList is not changed while it is being enumerated.
            while (deadList.Count > 0)
            {
                aList.Remove(deadList[0]);
                monsterDie(deadList[0] as Monster.Core.MonsterAI,currWeaponLevel);
                deadList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Called by iTween as the oncomplete of a shake. The camera may be gone during teardown, hence
    /// the null check.
    /// </summary>
    void shakeFinish()
    {
        if(Camera.main != null)
        {
            Camera.main.transform.position = _cameraPos;
        }
    }

    /// <summary>
    /// With shake or battery saving turned off, the skill damage is applied without any camera
    /// shake.
    /// </summary>
    void triggerBattleSkillEvent(System.Object obj)
    {
        // When a shake does run, hurt_times 1 shakes once and ends in shakeFinish. hurt_times 2
        // chains into triggerBattleSkillEventAgain, which shakes again and applies the damage a
        // second time.
        if (Monster.SettingCtrl.Self.offShake || Monster.SettingCtrl.Self.offBattery)
        {
            runSkillHurt(obj as Monster.Core.BaseAIData);
            return;
        }
        Monster.Core.BaseAIData baseAiData = obj as Monster.Core.BaseAIData;


        // The damage at the end of the method is applied at once, and the shakes only add the
        // visual timing and the second hit.
        if (baseAiData.skillConf.hurt_times == 1)
        {
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("delay", baseAiData.skillConf.shake_time1, "y", 0.5, "time", baseAiData.skillConf.shake_time2, "oncompletetarget", gameObject, "oncomplete", "shakeFinish"));
        }
        else if (baseAiData.skillConf.hurt_times == 2)
        {
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("delay", baseAiData.skillConf.shake_time1, "y", 0.5, "time", baseAiData.skillConf.shake_time2, "oncompletetarget", gameObject, "oncomplete", "triggerBattleSkillEventAgain", "oncompleteparams", baseAiData));
        }

        runSkillHurt(baseAiData);
    }

    /// <summary>
    /// isHero true searches monsters and false searches heroes, skipping null, zero-HP and dead
    /// entries. With isOnly false, every target within distance is returned. With isOnly true, only
    /// the nearest one is returned. For monsters at 2, 5 and 9 units with a distance of 6, you get
    /// the first two or just the one at 2.
    /// </summary>
    public List<Monster.Core.BaseFighterAI> searchSkillAccackTarget(Vector3 startPos,double distance, bool isHero,bool isOnly)
    {
        List<Monster.Core.BaseFighterAI> dataTarget = new List<Monster.Core.BaseFighterAI>();
        var minDis = 99999F;
        GameObject targetObj = null;

        List<Monster.Core.BaseFighterAI> message_fightAi = new List<Monster.Core.BaseFighterAI>();
        if (isHero)
        {
            foreach (Monster.Core.MonsterAI fa in monsterAIList)
            {
                if (fa == null)
                {
                    continue;
                }
                if (fa.Hp <= 0 || fa.IsDie)
                {
                    continue;
                }
                var currDis = Vector3.Distance(startPos, fa.transform.position);
                // minDis starts at 99999, so in the non-isOnly branch currDis < minDis holds for
                // any target in range.
                if (currDis <= distance)
                {
                    if (!isOnly && currDis < minDis)
                    {
                        message_fightAi.Add(fa);
                    }
                    else if (currDis < minDis)
                    {
                        minDis = currDis;
                        targetObj = fa.gameObject;
                    }

                }
            }
            // The nearest target is kept as a GameObject and turned back into its AI component
            // only after the loop.
            if (isOnly && targetObj != null)
            {
                message_fightAi.Add(targetObj.GetComponent<Monster.Core.MonsterAI>());
            }
        }
        else
        {
            foreach (Monster.Core.HeroAI fa in heroAIList)
            {
                if (fa == null)
                {
                    continue;
                }
                if (fa.Hp <= 0 || fa.IsDie)
                {
                    continue;
                }
                var currDis = Vector3.Distance(startPos, fa.transform.position);
                if (currDis > distance)
                {
                    continue;
                }
                if (!isOnly && currDis < minDis)
                {
                    if (fa.Hp >= 0 && fa.IsDie == false)
                    {
                        message_fightAi.Add(fa);
                    }
                }
                else if (currDis < minDis)
                {
                    minDis = currDis;
                    targetObj = fa.gameObject;
                }
            }
            if (isOnly && targetObj != null)
            {
                message_fightAi.Add(targetObj.GetComponent<Monster.Core.HeroAI>());
            }
        }

   
        return message_fightAi;
    }

    /// <summary>
    /// Damages every target that searchSkillAccackTarget finds. Targets that reach 0 HP and are not
    /// yet dead go to monsterDie at the given weapon level, or to heroDie. Killed targets are
    /// removed, so the returned list holds the survivors that were hit.
    /// </summary>
    public List<Monster.Core.BaseFighterAI> skillAttackEnemy(int weaponLevel, double hurt, bool isHero, Vector3 startPos,
        bool isOnly, float distance, double HightAtckTriRate, double HightAtkRate, string hurtEffect="",float skillHurtInc=0)
    {
        var minDis = 99999F;
        GameObject targetObj = null;

        List<Monster.Core.BaseFighterAI> dataTarget = new List<Monster.Core.BaseFighterAI>();
        var aList = searchSkillAccackTarget(startPos,distance,isHero,isOnly);
        if (isHero)
        {
            foreach (Monster.Core.MonsterAI monAi in aList)
            {
                monAi.hurt((float)hurt, HightAtckTriRate, HightAtkRate,hurtEffect,false,skillHurtInc);

                if (monAi.Hp <= 0 && !monAi.IsDie)
                {
                    dataTarget.Add(monAi);
                }
            }
        }
        else
        {
            foreach (Monster.Core.HeroAI monAi in aList)
            {
                monAi.hurt((float)hurt, HightAtckTriRate, HightAtkRate);

                if (monAi.Hp <= 0 && !monAi.IsDie)
                {
                    dataTarget.Add(monAi);
                }
            }
        }

        // Deaths are handled after both damage loops, so aList is only changed once it is no
        // longer being enumerated.
        while (dataTarget.Count > 0)
        {
            aList.Remove(dataTarget[0]);
            if (isHero)
            {
                monsterDie(dataTarget[0] as Monster.Core.MonsterAI, weaponLevel);
            }
            else
            {
                heroDie(dataTarget[0]);
            }
            dataTarget.RemoveAt(0);
        }

        return aList;
    }

    /// <summary>
    /// Applies a skill's damage and then its status effect. Range 1 hits the single nearest target
    /// within skillConf.distance, and any other range hits every target within a fixed 50 units.
    /// Critical rate and value come from the caster's data.
    /// </summary>
    public void runSkillRealEffect(Monster.Core.BaseAIData baseAiData)
    {
        double hurt = baseAiData.AttackPowerSkill;
        double riticalRate = baseAiData.CrticalRate;
        double riticalVal = baseAiData.CrticalVal;
        bool singleTarget = baseAiData.skillConf.range==1;

        List<Monster.Core.BaseFighterAI> aList = new List<Monster.Core.BaseFighterAI>();

        // A negative AttackPowerSkill skips damage, leaving aList empty so the fallback search
        // below picks the status targets.
        if (hurt >= 0)
        {   
            if (baseAiData.skillConf.range == 1)
            {
                aList = skillAttackEnemy(baseAiData.skill_weapon_level,hurt, baseAiData.isHero, baseAiData.runSkillPosition, true, baseAiData.skillConf.distance, riticalRate, riticalVal, baseAiData.skill_effect_hit, baseAiData.skillHurtInc);
            }
            else
            {
                // For area skills, 50 units stands in as the radius instead of skillConf.distance.
                float outDistance = 50;
                aList = skillAttackEnemy(baseAiData.skill_weapon_level, hurt, baseAiData.isHero, baseAiData.runSkillPosition, false, outDistance, riticalRate, riticalVal, baseAiData.skill_effect_hit, baseAiData.skillHurtInc);
            }
        }

        bool heroSkill = baseAiData.isHero;
        // If no survivor was hit, targets are searched again. goal 1 picks the caster's opponents,
        // meaning monsters for a hero, and any other goal picks the caster's own side.
        if (aList.Count <= 0)
        {
            if (heroSkill)
            {
                if (baseAiData.skillConf.goal==1)
                {
                    aList = searchSkillAccackTarget(baseAiData.runSkillPosition, (double)baseAiData.skillConf.distance, true, singleTarget);
                }
                else
                {
                    aList = searchSkillAccackTarget(baseAiData.runSkillPosition, (double)baseAiData.skillConf.distance, false, singleTarget);
                }
            }
            else
            {
                if (baseAiData.skillConf.goal==1)
                {
                    aList = searchSkillAccackTarget(baseAiData.runSkillPosition, (double)baseAiData.skillConf.distance, false, singleTarget);
                }
                else
                {
                    aList = searchSkillAccackTarget(baseAiData.runSkillPosition, (double)baseAiData.skillConf.distance, true, singleTarget);
                }
            }
        }

        // With nobody in range, there is nothing to apply a status effect to.
        if (aList.Count <= 0)
        { 
            return;
        }


        if (baseAiData.skillConf.effect_1 != 0)
        {
            AppSettings.GameConfigSkillEffectSetting skillEffectSetting= AppSettings.GameConfigSkillEffectSettings.Get(baseAiData.skillConf.effect_1);
            // The roll from random(1, 100) is compared with status_pro. With status_pro 30, rolls
            // up to 30 apply the effect.
            if (Monster.Functions.random(1,100) <= skillEffectSetting.status_pro) // 达概率
            {
                switch (baseAiData.skillConf.effect_1)
                {
                    case 2000211: // 减速
                        // data_1 is divided by 1000 before use, so "1500" becomes 1.5. float.Parse
                        // throws if data_1 or data_2 is not numeric.
                        jiansu(float.Parse(skillEffectSetting.data_1)/1000f, float.Parse(skillEffectSetting.data_2), aList);
             
                        break;

                    case 2000111: // 封镜
                        fengjing(float.Parse(skillEffectSetting.data_1)/1000f, aList);

                        break;

                    case 2000411: // 晕眩
                        xuanyun(float.Parse(skillEffectSetting.data_1)/1000f, aList);
                        break;

                }

            }
        }
    }

    // 减速
    void jiansu(float slowTime, float slowRate, List<Monster.Core.BaseFighterAI> fighterList)
    {
        // Each fighter gets the slow duration and rate, and an effect object from
        // loadSkillTargetEff2 is attached at its origin. The effect's FightEffectComponent
        // finishes after the same duration.
        foreach (Monster.Core.BaseFighterAI fighter in fighterList)
        {
            if (fighter && fighter != null && !fighter.IsDie)
            {

            }
            else
            {
                return;
            }
            fighter.slowSpeedTime = slowTime;
            fighter.slowSpeedVal = slowRate;
            // The effect loads through a callback, and the lambda captures its own fighter, so a
            // late load still attaches to the right target.
            Monster.GameResManager.Self.loadSkillTargetEff2((ob) =>
            {
                ob.transform.parent = fighter.transform;
                ob.transform.localScale = Vector3.one;
                ob.transform.localPosition = Vector3.zero;
                Monster.FightEffectComponent feComp = ob.AddComponent<Monster.FightEffectComponent>();
                feComp.TriggerFinishAniTime = slowTime;
            });
        }
    }

    // 封镜
    void fengjing(float denlayTime, List<Monster.Core.BaseFighterAI> fighterList)
    {
        // DenySkillTime is set to the given duration on each fighter.
        foreach (Monster.Core.BaseFighterAI fighter in fighterList)
        {
            if (fighter && fighter != null && !fighter.IsDie)
            {

            }
            else
            {
                return;
            }
            fighter.DenySkillTime = denlayTime;
        }
    }

    // 晕眩
    void xuanyun(float denlayTime, List<Monster.Core.BaseFighterAI> fighterList)
    {
        // Both PauseActionTime and OtherDelayTIme get the same duration.
        foreach (Monster.Core.BaseFighterAI fighter in fighterList)
        {
            if (fighter && fighter != null && !fighter.IsDie)
            {

            }
            else
            {
                return;
            }
            fighter.PauseActionTime = denlayTime;
            fighter.OtherDelayTIme = denlayTime;
            Monster.GameResManager.Self.loadSkillTargetEff1((ob) =>
            {
                ob.transform.parent = fighter.transform;
                ob.transform.localScale = Vector3.one;
                // The stun effect sits 2.1 units above the fighter's origin.
                ob.transform.localPosition = Vector3.zero+ new Vector3(0,2.1f,0);
                Monster.FightEffectComponent feComp = ob.AddComponent<Monster.FightEffectComponent>();
                feComp.TriggerFinishAniTime = denlayTime;
            });
        }
    }

    // 复活
    void fuhuo()
    {

    }

    // 召唤
    void zhaohuan()
    {

    }

    // 额外魂
    void addExtSoul(float extrate, float cdtime)
    {
        // Only stores the values. FixedUpdate counts extRewardSoulRateCdTime down to 0.
        extRewardSoulRate = extrate;
        extRewardSoulRateCdTime = cdtime;
    }


    /// <summary>
    /// Kept as a separate step so the first and the chained second hit go through the same path.
    /// </summary>
    void runSkillHurt(Monster.Core.BaseAIData baseAiData)
    {
        runSkillRealEffect(baseAiData);
    }

    /// <summary>
    /// Reached only from iTween as the oncomplete of a hurt_times 2 shake, with the BaseAIData
    /// passed as oncompleteparams. This shake ends in shakeFinish, so the chain stops after two
    /// hits.
    /// </summary>
    void triggerBattleSkillEventAgain(System.Object obj)
    {

        Monster.Core.BaseAIData baseAiData = obj as Monster.Core.BaseAIData;
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("delay", baseAiData.skillConf.shake_time1, "y", 0.5, "time", baseAiData.skillConf.shake_time2, "oncompletetarget", gameObject, "oncomplete", "shakeFinish"));

        runSkillHurt(baseAiData);
    }

    /// <summary>
    /// Walks the formation's seat-to-hero map and makes the field match it: empty seats lose their
    /// hero, the same hero keeps its HP, dead heroes are not recreated, and changed seats get a new
    /// hero built from saved HP and cooldown. For example, {1:101, 2:0} clears seat 2 and stores
    /// its hero's HP under that HeroId.
    /// </summary>
    void updateHeroSeat()
    {
        foreach (KeyValuePair<int, int> heroSeat in Monster.HeroFormationModel.Self.getHeroFormat())
        {
            int seatId = heroSeat.Key;
            int userHeroId = heroSeat.Value;
            // A hero id of 0 marks an empty seat. Saving the cooldown and HP lets the hero come
            // back in the same state later.
            if (userHeroId == 0)
            {
				Monster.Core.HeroAI heroAi = getWarFieldHeroAi(seatId);
                if (heroAi != null)
                {
                    heroSkillCdDic[heroAi.hero_id] = heroAi._battleData.skill_cd_time;
                    heresFightHp[heroAi.HeroId] = heroAi.Hp;
                    EventManager.dispatchEvent("destory_object_bar", heroAi);
                    heroAi.pauseAnimator();
                    heroAIList.Remove(heroAi);
                    Destroy(heroAi.gameObject);
                }
                sendEvent(Monster.E_Cmd.refreshHeroSeatFinish);
                continue;
            }
            // set user hero
            Monster.Core.HeroAI userHero = getWarFieldHeroAi(seatId);
            // Same hero on the same seat: HeroId is re-applied with HP carried over, and
            // refreshHeroSeatFinish is not sent for this seat.
            if (userHero != null && userHero.HeroId == userHeroId)
            {
                float oldHp = userHero.Hp;
                userHero.HeroId = userHeroId;
                userHero.Hp = oldHp;
                continue;
            }
            // A hero in heroHpStatus died this run and stays off the field until resetData clears
            // the record.
            if (heroHpStatus.ContainsKey(userHeroId))
            {
                continue;
            }
            // A saved HP of 0 is passed when the hero was never seated before, which leaves the
            // starting HP to makeHero.
            float userHeroHp = 0;
            if (heresFightHp.ContainsKey(userHeroId))
            {
                userHeroHp = heresFightHp[userHeroId];
            }
            // Only a newly created hero gets its saved skill cooldown. The replacement branch
            // below passes HP only.
            if (userHero == null)
            {
                float heroSkillCd = 0;
                if (heroSkillCdDic.ContainsKey(userHeroId))
                {
                    heroSkillCd = heroSkillCdDic[userHeroId];
                }
                battleField.makeHero(userHeroId, seatId, userHeroHp, heroSkillCd);
            }
            else
            {
                if ((!userHero.IsDie) && userHero != null && userHero.HeroId != userHeroId)
                {
                    float oldHp = userHeroHp == 0 ? userHero.Hp : userHeroHp;
                    EventManager.dispatchEvent("destory_object_bar", userHero);
                    userHero.pauseAnimator();
                    heroAIList.Remove(userHero);
                    Destroy(userHero.gameObject);
                    battleField.makeHero(userHeroId, seatId, userHeroHp);

                }
            }
            sendEvent(Monster.E_Cmd.refreshHeroSeatFinish);

        }
    }

    /// <summary>
    /// Linear search that returns the first hero whose SeatIndex matches, or null.
    /// </summary>
    private Monster.Core.HeroAI getWarFieldHeroAi(int seat)
    {
        foreach (Monster.Core.HeroAI heroAi in heroAIList)
        {
            if (heroAi.SeatIndex == seat)
            {
                return heroAi;
            }
        }
        return null;
    }

    /// <summary>
    /// Opening any module pauses the war. The module id is read but not compared.
    /// </summary>
    void openThisModule(System.Object obj)
    {
        string moduleId = obj.ToString();
        pauseWar();
    }

    /// <summary>
    /// Resumes only while the war is not over and the war field window is current again, so closing
    /// a module on top of another window keeps the fight paused.
    /// </summary>
    void closeThisModule(System.Object obj)
    {
        string moduleId = (string)obj;

        if (_isWarOver)
        {
            return;
        }

        if (Monster.UIManager.Self.CurWin != "WarField")
        {
            return;
        }
        resumeWar();
    }

    /// <summary>
    /// Requests scene load 1, while cancelBattle uses 0.
    /// </summary>
    void continueGotoNextCommand(System.Object obj)
    {

        sendEvent(Monster.E_Cmd.loadScene, 1);
    }

    /// <summary>
    /// The reward is reported before leaving, so kills already made are settled.
    /// </summary>
    void cancelBattle()
    {
        Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, null, 0, null, 0, false);

        sendEvent(Monster.E_Cmd.loadScene, 0);
    }

    /// <summary>
    /// Finds the config key whose ID equals the user's max level, and the index stays 0 if none
    /// matches. With config {0:1, 1:5, 2:10} and a max of 5, this gives index 1 and level 5. The
    /// result is saved for the current stage type.
    /// </summary>
    void incrementToMaxWeaponLevel()
    {
        int userMaxWeaponLevel = Monster.MonsterCommonModel.Self.getMaxUserWeaponLevel();

        Dictionary<int, Monster.GAME_CONFIG_GOLD_WEAPON_VO> gCList = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList();
        int maxIndex = 0;
        // If several entries share the ID, the last one enumerated wins.
        foreach (var de in gCList)
        {
            if (de.Value.ID == userMaxWeaponLevel)
            {
                maxIndex = de.Key;
            }
        }
        currWeaponLevelIndex = maxIndex;
        currWeaponLevel = gCList[currWeaponLevelIndex].ID;
        // A level above what the user owns is replaced with weapon level 0.
        if (currWeaponLevel > userMaxWeaponLevel)
        {
            currWeaponLevelIndex = 0;
            currWeaponLevel = 0;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        else
        {
            currWeaponLevel = gCList[currWeaponLevelIndex].ID;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        Monster.MonsterCommonModel.Self.saveUserWeaponLevel(currWeaponLevel,Monster.MonsterCommonModel.Self.currCommonType);
    }

    /// <summary>
    /// Compares the level with the highest one the player's gold allows. When it is higher, this
    /// calls isCoinEnough, syncs kill data with 0 and pauses the war.
    /// </summary>
    bool checkAllowGoldToWeaponLevel(int weaponLevel)
    {
        int userCanAllowMaxWeaponLevel = Monster.MonsterCommonModel.Self.getMaxAllowWeoponLEvelWithUserGold();
        if (weaponLevel > userCanAllowMaxWeaponLevel)
        {
            Monster.PlayerModel.Self.isCoinEnough(999999999999999L,0,true);
            Monster.MonsterCommonModel.Self.justSyncCommonKillData(0);
            pauseWar();
            return false;
        }
        return false;
    }

    /// <summary>
    /// Steps to the next config key and wraps to key 0 after the last one. For example, with keys 0
    /// to 2 at index 2, the index becomes 0. A level above the user's max falls back to level 0 and
    /// index 0, and the result is saved.
    /// </summary>
    void incretmentWeaponLevel(System.Object obj)
    {
		Dictionary<int, Monster.GAME_CONFIG_GOLD_WEAPON_VO>  gCList = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList();
        // Config keys are expected to be consecutive ints, since stepping is done with +1 and
        // ContainsKey.
        if (gCList.ContainsKey(currWeaponLevelIndex + 1))
        {
            currWeaponLevelIndex = currWeaponLevelIndex + 1;
        }
        else
        {
            currWeaponLevelIndex = 0;
        }
        currWeaponLevel = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList()[currWeaponLevelIndex].ID;

        int userMaxWeaponLevel = Monster.MonsterCommonModel.Self.getMaxUserWeaponLevel();
        // Going past the owned maximum lands on level 0 instead of a locked level.
        if (currWeaponLevel > userMaxWeaponLevel)
        {
            currWeaponLevelIndex = 0;
            currWeaponLevel = 0;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        else
        {
            currWeaponLevel = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList()[currWeaponLevelIndex].ID;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        Monster.MonsterCommonModel.Self.saveUserWeaponLevel(currWeaponLevel, Monster.MonsterCommonModel.Self.currCommonType);
    }

    /// <summary>
    /// The weapon is set to the given level and saved for the current stage type, and the new level
    /// is announced on WAR_WEAPON_Level_UPDATE.
    /// </summary>
    void setToAllowWeaponLevel(int weaponLevel)
    {
        currWeaponLevel = weaponLevel;
        // The index is recomputed from the level ID, so the next step up or down starts from this
        // level.
        currWeaponLevelIndex = Monster.MonsterCommonModel.Self.getWeaponLevelIndex(currWeaponLevel);
        Monster.MonsterCommonModel.Self.saveUserWeaponLevel(currWeaponLevel, Monster.MonsterCommonModel.Self.currCommonType);
        EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
    }

    /// <summary>
    /// Steps to the previous config key. From key 0 there is no key -1, so it wraps to the user's
    /// max level, and the index is looked up from that level. The result is saved for the current
    /// stage type.
    /// </summary>
    void discrementWeaponLevel(System.Object obj)
    {
		Dictionary<int, Monster.GAME_CONFIG_GOLD_WEAPON_VO>  gCList = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList();
        if (gCList.ContainsKey(currWeaponLevelIndex - 1))
        {
            currWeaponLevelIndex = currWeaponLevelIndex-1;
            currWeaponLevel = Monster.MonsterCommonModel.Self.getWeaponLevelCOnfList()[currWeaponLevelIndex].ID;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        else
        {
            currWeaponLevel = Monster.MonsterCommonModel.Self.getMaxUserWeaponLevel();
            currWeaponLevelIndex = Monster.MonsterCommonModel.Self.getWeaponLevelIndex(currWeaponLevel);
            EventManager.dispatchEvent(FrameWork.EventID.WAR_WEAPON_Level_UPDATE, currWeaponLevel);
        }
        Monster.MonsterCommonModel.Self.saveUserWeaponLevel(currWeaponLevel, Monster.MonsterCommonModel.Self.currCommonType);
    }

    void callPauseGame(System.Object obj)
    {
        pauseWar();
    }

    void callResumeGame(System.Object obj)
    {
       resumeWar();
    }

    /// <summary>
    /// Any scene load resets the battle through the failure path of resetData.
    /// </summary>
    void backTOScene(System.Object obj)
    {
        resetData();
    }

    /// <summary>
    /// Records the HeroId once so updateHeroSeat does not bring the hero back, then plays the die
    /// state and drops the hero from heroAIList.
    /// </summary>
    void heroDie(System.Object obj)
    {
        Monster.Core.HeroAI heroAI = obj as Monster.Core.HeroAI;
        if (!heroHpStatus.ContainsKey(heroAI.HeroId))
        {
            heroHpStatus.Add(heroAI.HeroId, false);
        }
        heroAI.setStatusDie();
        heroAIList.Remove(heroAI);
    }

    /// <summary>
    /// Settles one kill. The monster's stored weapon level sets the cost, and if gold falls short
    /// of the larger of the level cost and the kill cost, the monster dies without reward.
    /// Otherwise it drops soul and gold, reports the reward and bet item, spawns relive children,
    /// and may open a mini-game window.
    /// </summary>
    void executeMonsterDie(Monster.Core.MonsterAI monsterAI)
    {
        if (monsterAI == null)
        {
            return;
        }
        
        // rs_weapon_level from the monster's data decides cost and reward, not the current weapon
        // selection.
        int time = monsterAI.monsterCommonVo.rs_weapon_level;
        if (forceWeaponLevel == 0)
        {
            time = 0;
        }
		long definWeaponLevel = Monster.MonsterCommonModel.Self.getWeaponLevelNeedGold(time, true);
		long kWeaponLevelGold = monsterAI.getKillMonsterSpend(time);

        // Both the weapon-level cost and the kill spend must be covered. With costs of 200 and
        // 350, needSpendGold records 350.
        if (Monster.PlayerModel.Self.Vo.Gold < definWeaponLevel || Monster.PlayerModel.Self.Vo.Gold < kWeaponLevelGold)
        {
            needSpendGold = definWeaponLevel > kWeaponLevelGold ? definWeaponLevel : kWeaponLevelGold;
            Monster.MonsterCommonModel.Self.justSyncCommonKillData(kWeaponLevelGold);
            // At level 10 with a weapon in use, the war pauses and isCoinEnough is called. At
            // other levels, the weapon drops to the highest level the gold allows.
            if (time == 10 && currWeaponLevel > 0)
            {
                pauseWar();
                Monster.PlayerModel.Self.isCoinEnough(999999999999999999L, 0, true);
            }
            else
            {
                // time is reused here to hold the allowed weapon level.
                time = Monster.MonsterCommonModel.Self.getMaxAllowWeoponLEvelWithUserGold();
                setToAllowWeaponLevel(time);
            }

            // The unpaid monster still dies and counts as a kill, so the stage can still finish.
            monsterAI.setStatusDie();
            monsterAIList.Remove(monsterAI);
            killMonsterCount++;
            EventManager.dispatchEvent(FrameWork.EventID.WAR_KILL_MONSTER, killMonsterCount);
            Monster.GameAudio.playMonsterDie(AppSettings.GameConfigMonsterSettings.Get(monsterAI.monster_id).type);
            return;
        }


        // A paid kill clears any recorded shortfall, so checkCoinBackAgain stops acting.
        needSpendGold = 0;
        Monster.GameAudio.playMonsterDie(AppSettings.GameConfigMonsterSettings.Get(monsterAI.monster_id).type);
        monsterAI.hurtWeaponLevel = time;
        // Soul drop is skipped only when drop_soul is exactly "0". The position queued here is
        // local to the battle field.
        if (monsterAI.monsterCommonVo.drop_soul != "0")
        {
            dropSoulQueue.Add(monsterAI.transform.localPosition);
            EventManager.dispatchEvent(FrameWork.EventID.WAR_FLY_SOUL_NUM, monsterAI);
        }

        // kowing 403 and 605 get a virtual reward only at a positive level with isReward true. All
        // other monsters always get addVirtualReward.
        switch (monsterAI.monsterCommonVo.kowing)
        {
            case 403:
            case 605:
            {
                if (time > 0 && monsterAI.monsterCommonVo.isReward(time))
                {
                    monsterAI.addVirtualReward(time);
                }
            }
                break;

            default:
                {
                    monsterAI.addVirtualReward(time);
                }
                break;
        }


        // Gold effects are queued only for rewarded kills at a positive level and never for kowing
        // 403 or 605. drop_timer up to 2 queues the small effect, and anything higher queues the
        // large one.
        if (time > 0 && monsterAI.monsterCommonVo.isReward(time) && monsterAI.monsterCommonVo.kowing != 403
        && monsterAI.monsterCommonVo.kowing != 605)
        {
            if (monsterAI.monsterCommonVo.drop_timer <= 2) // 小掉落
            {
                playMinDropGoldAni(monsterAI.transform.position, monsterAI.transform.parent);
            }
            else // 大掉落
            {
                playMaxDropGoldAni(monsterAI.transform.position, monsterAI.transform.parent);
            }
            Monster.GameAudio.dropGold();
            EventManager.dispatchEvent(FrameWork.EventID.WAR_FLY_GOLD_NUM, monsterAI);
        }
        // The reward is reported after the effects are queued and before the monster is removed.
        Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, monsterAI.monsterCommonVo, time, null, 0, false);
        // A monster carrying a bet drop item drops it on the HUD and claims it for the bet wheel.
        if (monsterAI.monsterCommonVo.bet_drop_item_normal > 0)
        {
            EventManager.dispatchEvent(FrameWork.EventID.GAME_BATTLE_DROP_BET_TEIM, monsterAI);
            Monster.UserBetCommonDropItemModel.Self.sendReward(monsterAI.monsterCommonVo.only_id, currentBattleType, time);
        }


        monsterAI.setStatusDie();
        // Red and hight stages also remove the monster's record from their model list, so it is
        // not offered again by getCurrRedMonster or getCurrHightMonster.
        if (currentBattleType != "MONSTER_TYPE_NORMAL")
        {
            switch (currentBattleType)
            {
				case "MONSTER_TYPE_RED":
                    Monster.MonsterCommonModel.Self.deleteMonsterVo_Red(monsterAI.monsterCommonVo.id);
                    break;
				case "MONSTER_TYPE_HIGHT":
                    Monster.MonsterCommonModel.Self.deleteMonsterVo_Hight(monsterAI.monsterCommonVo.id);
                    break;
            }
        }
        monsterAIList.Remove(monsterAI);
        killMonsterCount++;
        EventManager.dispatchEvent(FrameWork.EventID.WAR_KILL_MONSTER, killMonsterCount);

        // Relive monsters spawn their children at the same weapon level. Because that level is not
        // -1, makeMonster creates them at once instead of queuing them.
        if (monsterAI.monsterCommonVo.is_relive_monster == 1)
        {
            List<Monster.MonsterCommonVo> childList = Monster.MonsterCommonExtModel.Self.getChildMonsterList(monsterAI.monsterCommonVo.only_id);
            foreach (Monster.MonsterCommonVo monsterVo in childList)
            {
                makeMonster(monsterVo, time);
            }
        }

        // kowing 403 and 605 store the mini-game result and reward in the model and open their
        // window, which pauses the war. The view gold is drop_timer times the level, so 5 and 3
        // give 15.
        switch (monsterAI.monsterCommonVo.kowing)
        {
            case 403:
            {
                if (monsterAI.MINIGAME_RESULT != string.Empty&&monsterAI.monsterCommonVo.isReward(time))
                {

                    Monster.MonsterCommonModel.Self.KOWING = monsterAI.monsterCommonVo.kowing;
                    Monster.MonsterCommonModel.Self.MINIGAME_RESULT = monsterAI.MINIGAME_RESULT;
                    Monster.MonsterCommonModel.Self.REWARD_VIEW_GOLD = monsterAI.monsterCommonVo.drop_timer * time;
                    Monster.MonsterCommonModel.Self.REWARD_REAL_GOLD = monsterAI.readDropViewGold;
                    // open window
                    openLAOHU();
                }
            }                
                break;

            case 605:
            if (monsterAI.MINIGAME_RESULT != string.Empty && monsterAI.monsterCommonVo.isReward(time))
            {

                Monster.MonsterCommonModel.Self.KOWING = monsterAI.monsterCommonVo.kowing;
                Monster.MonsterCommonModel.Self.MINIGAME_RESULT = monsterAI.MINIGAME_RESULT;
                Monster.MonsterCommonModel.Self.REWARD_VIEW_GOLD = monsterAI.monsterCommonVo.drop_timer * time;
                Monster.MonsterCommonModel.Self.REWARD_REAL_GOLD = monsterAI.readDropViewGold;
                    Monster.MonsterCommonModel.Self.currTTRewardMonsterVo = monsterAI.monsterCommonVo;
                    // open window
                openFANPAI();
            }
            break;

            default:

                break;
        }

    }

    /// <summary>
    /// The first call for a monster wins. isSetToDie blocks repeats, and the first caller's weapon
    /// level is kept only if the data's defaultDieWeaponLevel is still -1. The kill is then queued
    /// for updateRewardResult.
    /// </summary>
    void monsterDie(Monster.Core.MonsterAI obj,int weaponLevel)
    {
        if (obj.isSetToDie)
        {
            return;
        }
        obj.isSetToDie = true;
        // -1 means no death level was set when the monster was created.
        if (obj.monsterCommonVo.defaultDieWeaponLevel == -1)
        {
            obj.monsterCommonVo.defaultDieWeaponLevel = weaponLevel;
        }
        if (dieMonsterQueue.Contains(obj))
        {
            return;
        }
        dieMonsterQueue.Add(obj);

        // Monster 13004 also starts a video keyed by its only_id and drop_soul at the moment it is
        // marked dead.
        if (obj.MonsterId == 13004) // call video
        {
            Monster.VideoCtrl.Self.showMonsterVideo(obj.monsterCommonVo.only_id,obj.monsterCommonVo.drop_soul);
        }
    }



    /// <summary>
    /// Each tick it first carries out one pending shown death. While kills are queued, it counts
    /// exeRewardFpcTime down, and when it runs out it hands a deduplicated batch to rate_resule and
    /// refills the timer from f_time. With an f_time of 0.5 and 0.02-second ticks, that is one
    /// batch per 25 ticks.
    /// </summary>
    void updateRewardResult()
    {
        // show monster die
        updateShowDieMonster();

        // The timer only runs while kills are waiting, so the first kill after a quiet spell waits
        // out whatever is left of it.
        if (dieMonsterQueue.Count <= 0)
        {
            return;
        }
        exeRewardFpcTime = exeRewardFpcTime - Time.deltaTime;
        // The batch is copied into deathList so that the callback can drain it after
        // dieMonsterQueue changes.
        if (exeRewardFpcTime <= 0)
        {
            List<Monster.Core.MonsterAI> deathList = new List<Monster.Core.MonsterAI>();
            foreach (Monster.Core.MonsterAI monAi in dieMonsterQueue)
            {
                if (!deathList.Contains(monAi))
                {
                    deathList.Add(monAi);
                }
            }
            exeRewardFpcTime = Monster.PlayerModel.Self.Vo.f_time;
            if (deathList.Count > 0)
            {
                // In the callback each monster moves out of dieMonsterQueue and into
                // showDieMonsterQueue, unless it is already there.
                Monster.MonsterCommonModel.Self.rate_resule(deathList, () =>
                {
                    while (deathList.Count > 0)
                    {
                        Monster.Core.MonsterAI monAi = deathList[0];
                        if (showDieMonsterQueue.Contains(monAi))
                        {
                            dieMonsterQueue.Remove(monAi);
                            deathList.RemoveAt(0);
                        }
                        else
                        {
                            showDieMonsterQueue.Add(monAi);
                            dieMonsterQueue.Remove(monAi);
                            deathList.RemoveAt(0);
                        }
                    }
                });
            }

        }
    }

    /// <summary>
    /// One death per tick spreads the reward, sound and effect work across frames.
    /// </summary>
    void updateShowDieMonster()
    {
        if (showDieMonsterQueue.Count > 0)
        {
            Monster.Core.MonsterAI monAi = showDieMonsterQueue[0];
            executeMonsterDie(monAi);
            showDieMonsterQueue.RemoveAt(0);
        }
    }

    /// <summary>
    /// Counts down by frame time and refills to 10 seconds when it reaches 0.
    /// </summary>
    public void updateSPS2KillSend()
    {
        killSendSPS -= Time.deltaTime;
        if (killSendSPS <= 0)
        {
            killSendSPS =10;
        }
    }

    /// <summary>
    /// One soul burst per tick. Each burst is parented to the battle field and placed at the stored
    /// local position, which matches because monsters are parented to the same transform.
    /// </summary>
    void updateAutoBombSoulEffQueue()
    {
        if (dropSoulQueue.Count > 0)
        {
            Vector3 pos = dropSoulQueue[0];
            Monster.GameResManager.Self.loadBattleSoulBoom((ob) =>
            {
                // pos is copied before the async load, so the queue entry can be removed right
                // away.
                ob.transform.parent = battleField.transform;
                ob.transform.localPosition = pos;
                ob.transform.localScale = Vector3.one;
                ob.AddComponent<Monster.FightEffectComponent>();
            });
            dropSoulQueue.RemoveAt(0);
        }
    }

    /// <summary>
    /// One gold effect per tick. Type 1 loads the little-drop prefab and any other type loads the
    /// multi-drop prefab, and each is finished after 1.
    /// </summary>
    void updateAutoBombGoldEffQueue()
    {
        if (_BattleDropGoldDatas.Count > 0)
        {
            BattleDropGoldData data = _BattleDropGoldDatas[0];
            if (data.type == 1)
            {
                Monster.GameResManager.getAttackLittleGoldDropFab((obj) =>
                {
                    obj.transform.parent = battleField.transform;
                    // The stored value is a world position, so it is set through position rather
                    // than localPosition.
                    obj.transform.position = data.localPos;
                    obj.AddComponent<Monster.FightEffectComponent>().triggerFinishAniTime = 1;
                });
            }
            else
            {
                Monster.GameResManager.getAttackMultiGoldDropFab((obj) =>
                {
                    obj.transform.parent = battleField.transform;
                    obj.transform.position = data.localPos;
                    obj.AddComponent<Monster.FightEffectComponent>().triggerFinishAniTime = 1;
                });
            }

            _BattleDropGoldDatas.RemoveAt(0);
        }
    }

    /// <summary>
    /// Pauses before opening the module, and closeThisModule resumes once the war field window is
    /// current again.
    /// </summary>
    public void openFANPAI()
    {
        pauseWar();
        Monster.UIManager.Self.openModule("JoyC");
    }

    public void openLAOHU()
    {
        pauseWar();
		Monster.UIManager.Self.openModule("JoyD");
    }

    /// <summary>
    /// Queues a type 1 entry at the monster's world position. The parent argument is not stored.
    /// </summary>
    void playMinDropGoldAni(Vector3 position, Transform parent)
    {
        BattleDropGoldData data = new BattleDropGoldData();
        data.localPos = position;
        data.type = 1;
        _BattleDropGoldDatas.Add(data);
    }

    /// <summary>
    /// obj must be a GameObject. Any other type makes the cast null.
    /// </summary>
    public void destoryAni(object obj)
    {
        Destroy(obj as GameObject);
    }

    void playMaxDropGoldAni(Vector3 position, Transform parent)
    {
        BattleDropGoldData data = new BattleDropGoldData();
        data.localPos = position;
        data.type = 2;
        _BattleDropGoldDatas.Add(data);
    }


    /// <summary>
    /// Applies one hit from either a BattleBullet or a fighter attacking directly. A bullet carries
    /// its own power, weapon level, critical values and pet flag. A direct attack uses the
    /// attacker's currentTarget and the current weapon level.
    /// </summary>
    void targetHurt(System.Object bulletOrTarget)
    {
        GameObject target = null;
        double hurt = 0;
        int weaponLevel = currWeaponLevel;
        double riticalRate = 0;
        double riticalVal = 0;
        // Using the as-cast in a condition goes through UnityEngine.Object's bool conversion,
        // which is false for null and for destroyed objects.
        if (bulletOrTarget as BattleBullet)
        {
            BattleBullet bullet = bulletOrTarget as BattleBullet;
            target = bullet.TargetObj;
            hurt = bullet.AttackPower;
            weaponLevel = bullet.WeaponLevel;
            riticalRate = bullet.atkHightTriRate;
            riticalVal = bullet.atkHightIncRate;
        }
        else
        {
            target = (bulletOrTarget as Monster.Core.BaseFighterAI).currentTarget;
            hurt = (bulletOrTarget as Monster.Core.BaseFighterAI).AttackPower;
            weaponLevel = currWeaponLevel;
            riticalRate = (bulletOrTarget as Monster.Core.BaseFighterAI)._battleData.CrticalRate;
            riticalVal = (bulletOrTarget as Monster.Core.BaseFighterAI)._battleData.CrticalVal;
        }

        bool disableRelive = true;

        Monster.Core.BaseFighterAI baseAI = null;
        // A missing target skips the hit entirely, so a bullet whose target is already gone does
        // no damage.
        if (target == null)
        {
            return;
        }
        // The target is treated as a hero if it has a HeroAI and as a monster otherwise.
        Monster.Core.HeroAI heroAi = target.GetComponent<Monster.Core.HeroAI>();
        if (heroAi == null)
        {
            baseAI = target.GetComponent<Monster.Core.MonsterAI>();
        }
        else
        {
            baseAI = heroAi;
        }
        // Only bullets pass the empty effect name and the pet flag. Direct attacks use hurt's
        // defaults.
        if (bulletOrTarget as BattleBullet)
        {
            baseAI.hurt(hurt, riticalRate, riticalVal, string.Empty, (bulletOrTarget as BattleBullet).isPet);
        }
        else
        {
            baseAI.hurt(hurt, riticalRate, riticalVal);
        }

        // 0 HP with IsDie still false means this hit was the killing one, so each death is routed
        // only once.
        if (baseAI.Hp <= 0 && !baseAI.IsDie)
        {
            // An NPC dying means the stage is lost, reported with WAR_FINISh false.
            if (baseAI.IsHero || baseAI.IsNpc)
            {
                heroDie(baseAI);
                if (baseAI.IsNpc)
                {
                    EventManager.dispatchEvent(FrameWork.EventID.WAR_FINISh, false);
                }
            }
            else
            {
                monsterDie(baseAI as Monster.Core.MonsterAI, weaponLevel);
            }
        }
    }

    /// <summary>
    /// Child levels 1 and 2 advance the level, restart its second counter and pause spawning until
    /// the field is empty. For example, finishing level 1 moves to level 2, which starts only after
    /// every level-1 monster is dead. Level 3 marks all spawning done.
    /// </summary>
    void currChildLevelMakeFinish(System.Object obj)
    {
        int currChildLevel = (int)obj;
        // obj must be a boxed int, or the cast throws.
        if (currChildLevel == 3)
        {
            allMonsterMakeFinish = true;
        }
        else
        {
            curr_child_level = currChildLevel + 1;
            curr_second = 0;
            isPauseMakeMonster = true;
        }
    }

    /// <summary>
    /// Spawning pauses above 20 live monsters or at the end of a child level, and restarts only
    /// once none are left. With 21 alive, nothing spawns until all 21 die.
    /// </summary>
    bool isPauseMake()
    {
        // Releasing before the over-20 check means an empty field always restarts spawning.
        if (isPauseMakeMonster && monsterAIList.Count <= 0)
        {
            isPauseMakeMonster = false;
        }
        // The over-20 check runs second, so it wins over the release whenever both could apply.
        if (monsterAIList.Count > 20)
        {
            isPauseMakeMonster = true;
        }
        return isPauseMakeMonster;
    }

    /// <summary>
    /// Counts down by frame time and runs the spawner once per second. Any time left over past 0 is
    /// dropped when the counter refills to 1.
    /// </summary>
    void updateMonsterMachineForSecond()
    {
        secondUpdate -= Time.deltaTime;
        if (secondUpdate <= 0) // per second  update
        {
            monsterMakerForSecond();
            // reset second
            secondUpdate = 1;
        }
    }

    /// <summary>
    /// Does nothing while spawning is paused, and otherwise advances curr_second. Normal stages
    /// queue the monsters scheduled for this level and second. Red and hight stages fill the free
    /// slots up to the configured cap, making top-level monsters only.
    /// </summary>
    void monsterMakerForSecond()
    {
        if(isPauseMake())
        {
            return;
        }

        // Normal stages look up their schedule by curr_second, so it must only advance on unpaused
        // seconds.
        curr_second = curr_second + 1;

        switch (currentBattleType)
        {
            case "MONSTER_TYPE_NORMAL":
                // Monsters from the schedule go through makeMonster with level -1, which queues
                // them to be created one per tick.
                List<Monster.MonsterCommonVo> dataList = Monster.MonsterCommonModel.Self.getCurrMonster(curr_child_level, curr_second);
                foreach (Monster.MonsterCommonVo vo in dataList)
                {
                    // The last monster of a child level raises WAR_CHILD_LEVEL_MONSTER_MAKE_FINISh, which moves
                    // currChildLevelMakeFinish to the next level.
                    if (vo.is_child_level_last == 1)
                    {
                        EventManager.dispatchEvent(FrameWork.EventID.WAR_CHILD_LEVEL_MONSTER_MAKE_FINISh, vo.child_level);
                    }

                    // Only the first monster of type 2 raises the boss event, and isBossCOmming
                    // holds until resetData.
                    if (AppSettings.GameConfigMonsterSettings.Get(int.Parse(vo.monster_id)).type == 2 && !isBossCOmming)
                    {
                        isBossCOmming = true;
                        Monster.NewGameEventManager.DispatchEvent("BATTLE_NORMAL_BOSS_COMMING");
                    }
                    makeMonster(vo);
                }
                break;
			case "MONSTER_TYPE_RED":
			case "MONSTER_TYPE_HIGHT":
                // The cap comes from stage monster setting 2. With nums 15 and 12 alive, 3 more
                // are requested. With 15 or more alive, nothing is spawned.
                int status_monster_max_num = AppSettings.GameConfigStageMonsterSettings.Get(2).nums; // config
                int status_monster_runningNum = status_monster_max_num - monsterAIList.Count;
                if (status_monster_runningNum <= 0)
                {
                    status_monster_runningNum = 0;
                    return;
                }
				if (currentBattleType == "MONSTER_TYPE_RED")
                {
                    // Red stages fetch from the red list and hight stages from the hight list,
                    // each limited to the free slots.
                    dataList = Monster.MonsterCommonModel.Self.getCurrRedMonster(status_monster_runningNum);
                }
                else
                {
                    dataList = Monster.MonsterCommonModel.Self.getCurrHightMonster(status_monster_runningNum);
                }

                foreach (Monster.MonsterCommonVo vo in dataList)
                {
                    // Entries with a parent id are skipped here, because they come in through the
                    // relive path in executeMonsterDie.
                    if (vo.parent_monster_id == string.Empty)
                    {
                        makeMonster(vo);
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Loads the monster prefab asynchronously. The MonsterAI is set up and added to monsterAIList
    /// only inside the load callback, so a spawned monster does not exist for targeting or win
    /// checks until it has loaded.
    /// </summary>
    private void turelyMakeMonster(Monster.MonsterCommonVo data)
    {
        var monster_id = data.monster_id;
        // int.Parse throws if monster_id is not numeric.
        Monster.GameResManager.Self.loadMonsterFab(int.Parse(monster_id), (gob) =>
        {
            // create monster
            gob.transform.parent = battleField.transform;

            Monster.Core.MonsterAI monsterAi = gob.AddComponent<Monster.Core.MonsterAI>();
            monsterAi.monsterCommonVo = data;
            monsterAi.effect_hight = data.effect_hight;
            monsterAi.bulletEffect = AppSettings.GameConfigMonsterSettings.Get(int.Parse(monster_id)).atk_effect;
            monsterAi.bulletHurtEffect = AppSettings.GameConfigMonsterSettings.Get(int.Parse(monster_id)).attacked_effect;
            monsterAi.MINIGAME_RESULT = data.game_result;

            // Lanes rotate by creation order: index 0 goes to EnemyWay1, index 1 to EnemyWay2,
            // index 2 to EnemyWay3, and index 3 back to EnemyWay1.
            int seat = currMonsterIndex % 3;
            currMonsterIndex++;
            Vector3 startPoint = new Vector3();
            monsterAi.MonsterId = int.Parse(monster_id);


			if (currentBattleType == "MONSTER_TYPE_NORMAL")
            {
                switch (seat)
                {
                    case 0:
                        startPoint = EnemyWay1.transform.position;
                        break;
                    case 1:
                        startPoint = EnemyWay2.transform.position;
                        break;
                    case 2:
                        startPoint = EnemyWay3.transform.position;
                        break;
                }
                gob.transform.position = new Vector3(startPoint.x, startPoint.y, startPoint.z);
            }
            else
            {
                // Red and hight monsters pick one of 20 seats. A null seat entry leaves the
                // monster at the world origin, because startPoint stays zero.
                int whichSeat = Monster.Functions.random(0, 19);
                startPoint = new Vector3();
                monsterAi.MonsterId = int.Parse(monster_id);
                if (battleField.RodomSeatList[whichSeat] != null)
                {
                    startPoint = battleField.RodomSeatList[whichSeat].transform.position;
                }
                gob.transform.position = new Vector3(startPoint.x, startPoint.y, startPoint.z);
                    monsterAi.setTriggerOnWarField();
            }

            monsterAIList.Add(monsterAi);
            // A monster that loads during a pause is frozen and warped at once, so it does not
            // move while the others are stopped.
            if (isPuseWar)
            {
                monsterAi.pauseAnimator();
                monsterAi.Agent.Warp(monsterAi.transform.position);
            }
        });
    }

    /// <summary>
    /// One queued spawn per call, from the front, so a large batch is created over several ticks.
    /// </summary>
    private void autoMakMonsterQueueFunc()
    {
        if (autoMakeMonsterQueue.Count > 0)
        {
            Monster.MonsterCommonVo data = autoMakeMonsterQueue[0];
            turelyMakeMonster(data);
            autoMakeMonsterQueue.RemoveAt(0);
        }
    }

    /// <summary>
    /// A level of -1 sends the request to the per-tick queue. Any other level is stored as the
    /// monster's death level, and the monster is created immediately.
    /// </summary>
    void makeMonster(Monster.MonsterCommonVo data,int defineWeaponLevel = -1)
    {
        if (defineWeaponLevel == -1)
        {
            autoMakeMonsterQueue.Add(data);
        }
        else
        {
            data.defaultDieWeaponLevel = defineWeaponLevel;
            turelyMakeMonster(data);
        }
    }

    /// <summary>
    /// Resets through the failure path of resetData.
    /// </summary>
    void executeFinish()
    {
        resetData();
    }


    /// <summary>
    /// Reports a loss whenever the NPC is dead. Red and hight stages never finish from here. Normal
    /// stages win once data has loaded, child level 3 is reached, and kills cover the total amount,
    /// for example 60 of 60. A true result stops the rest of that tick.
    /// </summary>
    bool checkFightFinish()
    {

        // This check comes before the stage-type return, so a dead NPC ends any stage type.
        if (battleField.npcAi != null && battleField.npcAi.IsDie)
        {
            Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, null, 0, null, 0, false); // reward
            EventManager.dispatchEvent(FrameWork.EventID.WAR_FINISh, false);
        }
        if (currentBattleType == "MONSTER_TYPE_RED" || currentBattleType == "MONSTER_TYPE_HIGHT")
        {
            return false;
        }

        if (!isStart)
        {
            return false;
        }
        // Kills only count toward a win in the last child level, even if the total is reached
        // earlier.
        if (curr_child_level == 3)
        {
            // Subtracting kills from the total amount means extra kills, such as relive children,
            // still leave the difference at or below 0.
            if (Monster.MonsterCommonModel.Self.getCurrentMonsterAmount() - killMonsterCount <= 0)
            {
                if (!isTriggerFinish)
                {
                    isTriggerFinish = true;
                    Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, null, 0, null, 0, false); // reward
                    EventManager.dispatchEvent(FrameWork.EventID.WAR_FINISh, true);
                }
                return true;
            }
        }

        return false;
    }

    void clearAllBoomBullet()
    {

    }

    /// <summary>
    /// Stops touch input, marks the war over and reports the reward. A win slows time and schedules
    /// delayReStart. A loss freezes everything, destroys the battle UI and opens the failed window.
    /// </summary>
    void warFinish(System.Object obj)
    {
        petField.IsStopTouch = true;
        _isWarOver = true;
        bool isSucc = (bool)obj;
        Monster.MonsterCommonModel.Self.monsterReward(currentBattleType, null, 0, null, 0, false); // reward
        if (isSucc)
        {
            // Invoke is measured in scaled time, so at a time scale of 0.1 the 0.2-second delay
            // lasts about 2 real seconds.
            Time.timeScale = 0.1f;

            EventManager.dispatchObjectEvent("WARFIELD_PASS");
            Invoke("delayReStart", 0.2f);
        }
        else
        {
            // Passing true stops the tweens instead of pausing them, because a lost battle does
            // not resume.
            pauseWar(true);
            Debug.Log("战斗失败");

            EventManager.dispatchMsg("destory_all_battle_ui", 0);
            Monster.UIManager.Self.openModule("ResultFailed"); // open loser window
        }
    }

    /// <summary>
    /// Restores normal time, then asks the model to pass the stage. In its callback,
    /// resetData(true) loads the next monster data while keeping the seated heroes.
    /// </summary>
    void delayReStart()
    {

        Debug.Log("delayReStartdelayReStartdelayReStartdelayReStartdelayReStart");
        Time.timeScale = 1f;
        Monster.MonsterCommonModel.Self.passCommon(() =>
        {
            Debug.Log("战斗成功");

			Monster.NewGameEventManager.DispatchEvent("BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT");
            EventManager.dispatchMsg("destory_all_battle_ui",0);
            resetData(true);
        });
    }

    /// <summary>
    /// The main tick, which only runs unpaused. It settles rewards, spawns effects, checks for a
    /// finish, updates pets, heroes, monsters and bullets, runs the spawner clock, and finally
    /// creates one queued monster.
    /// </summary>
    void FixedUpdate()
    {
        if (isPuseWar)
        {
            return;
        }
        // reward queue update
        updateRewardResult();
        // Checked again because settling a kill can pause the war, either on low gold or by
        // opening a mini-game window.
        if (isPuseWar)
        {
            return;
        }
        // The model is told the live monster count every unpaused tick.
        FrameWork.Model<Monster.MonsterCommonModel>.Self.updateGetMonsterData(monsterAIList.Count);
        // auto hurt update
        autoHurtMonsterQueue();
        // auto boom soul eff
        updateAutoBombSoulEffQueue();
        updateAutoBombGoldEffQueue();

        // ext kill soul reward
        if (extRewardSoulRateCdTime > 0)
        {
            // The cooldown is clamped to 0 instead of going negative.
            extRewardSoulRateCdTime -= Time.deltaTime;
        }
        else
        {
            extRewardSoulRateCdTime = 0;
        }

        // Once the battle is decided, fighters, spawning and bullets get no further updates this
        // tick.
        if (checkFightFinish())
        {
            return;
        }
        // The pet and hero lists are taken fresh from their fields, which undoes any removals made
        // since the last tick.
        petAIList = petField.getPetAiList();
        foreach (KeyValuePair<int, Monster.Core.PetAI> de in petAIList)
        {
            Monster.Core.PetAI heroAi = de.Value;
            heroAi.update();
        }

        // heroUpdate is used for heroes, while pets and monsters use update.
        heroAIList = battleField.getHeroList();
        foreach (Monster.Core.HeroAI heroAi in heroAIList)
        {
            Monster.Core.HeroAI heroAiCopy = heroAi;
            heroAi.heroUpdate();
        }

        foreach (Monster.Core.MonsterAI heroAi in monsterAIList)
        {
            Monster.Core.MonsterAI heroAiCopy = heroAi;
            heroAi.update();
        }

        // make message update
        updateMonsterMachineForSecond();

        //auto remove boom  bullet
        List<BattleBullet> removeMessage_BattleBullet = new List<BattleBullet>();
        // Exploded bullets are hidden and collected, and live ones are updated. They are removed
        // from bulletList only after the loop, so the list is not changed while it is being
        // enumerated.
        foreach (BattleBullet battleBullet in bulletList)
        {
            if (battleBullet.IsBoom == true)
            {
                removeMessage_BattleBullet.Add(battleBullet);
                battleBullet.gameObject.SetActive(false);
            }
            else
            {
                BattleBullet battleBulletCopy = battleBullet;
                if (battleBulletCopy!=null)
                {
                   battleBullet.update();
                }
            }
        }

        // Removal from the list comes before Destroy, so no list entry points to a destroyed
        // bullet.
        foreach (BattleBullet battleBullet in removeMessage_BattleBullet)
        {
            bulletList.Remove(battleBullet);
        }
        // Each collected bullet's GameObject is destroyed, and the temporary list is emptied from
        // the front.
        while (removeMessage_BattleBullet.Count > 0)
        {
            Destroy(removeMessage_BattleBullet[0].gameObject);
            removeMessage_BattleBullet.RemoveAt(0);
        }

        // Creating one queued monster at the end of the tick spreads scheduled spawns out when a
        // second brings several.
        autoMakMonsterQueueFunc();
    }
}
