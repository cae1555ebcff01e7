/*
 * Shared battle behaviour for units flagged as hero, pet or monster: it keeps their stats in
 * _battleData, drives a string-keyed animation state machine, turns the unit toward targets and
 * spawns bullets. Awake takes the Animator on the child "model" and writes animation events into
 * its attack, skill and die clips, so those clips call back into the trigger methods at fixed
 * points. The lowercase update method has to be called from outside each frame; it counts down the
 * skill, attack and buff timers, steps the rotation, runs checkStatus and releases queued pet
 * bullets. Bullets are loaded through GameResManager callbacks, built in makeBullet and added to
 * Battle.bulletList. currentStatus, isAttackFinish and attackDelay are the shared state linking
 * the setStatus methods, checkStatus and the animation-event callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using FrameWork;
using AppSettings;

namespace Monster.Core
{
    public class BaseAI : MonoBehaviour
    {


        /// <summary>
        /// A pet bullet waiting to be fired; it holds every argument makeBullet needs, so the shot
        /// can be built after its delay runs out.
        /// </summary>
        private class BulletDelayItems
        {
            public double attack_power;
            public float bulletAnglePy;
            public bool isSkillBullet;
            public GameObject targetObj;
            public string bulletHurtName;
            public string bulletName;
            public int type;
            /// <summary>
            /// Seconds left before firing; updateItemBullet subtracts Time.deltaTime and fires the
            /// item once this reaches zero or less.
            /// </summary>
            public float delayTime;

        }

        protected bool isNpc;
        public bool isHero;
        public bool isPet;
        public bool isMonster;

        public int pet_id;
        public int monster_id;
        public int hero_id;

        public float effect_hight;

        protected NavMeshAgent agent;
        
        protected int baseModeAngle;

        /// <summary>
        /// Created with the field, so it is never null; initBattleData fills it, and other units
        /// read it directly in searchEnemy.
        /// </summary>
        public BaseAIData _battleData = new BaseAIData();



        protected float defaultAttackSpeed = 1f;


        protected Animator _ani;
        #region 状态枚举
        #endregion
        public bool isParabola;
        /// <summary>
        /// Countdown in milliseconds, since updateAttackDelay subtracts deltaTime * 1000;
        /// triggerAttackFinishEvent reloads it from _battleData.attack_speed.
        /// </summary>
        protected float attackDelay;
        public int isBothTrigger = 2;
        #region 状态变量
        public const string STATUS_IDLE = "idle";
        public const string STATUS_ATTACK = "attack";
        public const string STATUS_RUN = "run";
        public const string STATUS_DIE = "die";
        public const string STATUS_SKILL = "skill";

        /// <summary>
        /// Holds one of the STATUS_ names, which must also be Animator state names because
        /// checkStatus plays it with _ani.Play; it starts empty.
        /// </summary>
        public string currentStatus = string.Empty;

        #endregion
        public GameObject currentTarget;
        /// <summary>
        /// Degrees turned per updateAngel call; targetAngel and currentAngle are whole degrees,
        /// kept at 0 or above by setTargetAngel.
        /// </summary>
        protected int angelSpeed = 10;
        protected int targetAngel = 0;
        private int currentAngle = 0;

        /// <summary>
        /// Seconds left of the speed change applied in checkStatus, which is the only place this
        /// counts down; slowSpeedVal is the percentage it uses.
        /// </summary>
        public float slowSpeedTime = 0f;
        public float slowSpeedVal = 35f;
        public bool isTriggerDie = false;
        /// <summary>
        /// Filled by bulletFire on the pet path and drained by updateItemBullet.
        /// </summary>
        private List<BulletDelayItems> bulletDelayItems = new List<BulletDelayItems>();

        private Vector3 orginalPosition;
        private bool isHightAtc;
        protected bool isAllowMonsterTriggerSkill = false;

        /// <summary>
        /// Built in initAttackEvent from each matching clip's length.
        /// </summary>
        private AnimationEvent attackEvent, attackFinishEvent, dieEvent, skillEvent, skillFinishEvent, skillStartEvent;

        private float otherDelayTIme;
        public Animator _animator
        {
            get
            {
                return _ani;
            }
        }

        protected bool isRealDelayHurt;
        /// <summary>
        /// True while no attack or skill animation is in progress; setStatusIdle and setStatusRun
        /// only change state while it is true, and checkStatus does not interrupt an unfinished
        /// attack or skill.
        /// </summary>
        protected bool isAttackFinish = true;
        protected bool isPass = false;

        public NavMeshAgent Agent
        {
            get
            {
                return agent;
            }
        }

        public bool IsDie
        {
            // Both conditions must hold: setStatusDie sets only the flag, so a unit still at 50 hp
            // keeps reading false here, and its update keeps running until hp drops to zero or
            // below.
            get { return (_battleData.isDie && _battleData.hp <= 0f); }
            set { _battleData.isDie = value; }
        }
        public float Hp
        {
            get
            {
                return _battleData.hp;
            }
            set { _battleData.hp = value; }
        }
        public Vector3 OrginalPosition
        {
            get
            {
                return orginalPosition;
            }
            set
            {
                orginalPosition = value;
            }
        }
        public bool IsHightAtc
        {
            get
            {
                return (_battleData.isHightAtc);
            }
        }
        public double AttackPower
        {
            get
            {
                return _battleData.AttackPower;
            }
        }
        /// <summary>
        /// The isHero parameter hides the isHero field, so only _battleData.isHero or
        /// _battleData.isMonster is set, and only one of the two is written on each call; fullHp
        /// starts equal to hp.
        /// </summary>
        protected void initBattleData(float attack_speed, double attack_power, bool isFar, double attack_distance,
            float move_speed, float hp, double crtical_rate = 0, double crtical_val = 0, float hp_bar_height = 0, int skill_id = 0, bool isHero = false, float effect_hight = 0, string bullet_name = "", string bullet_hurt_name = "", string skill_effect_hit = "", string skill_effect_juqi = "", float skillHightAttackInc = 0)
        {
            if (isHero)
            {
                _battleData.isHero = isHero;
            }
            else
            {
                _battleData.isMonster = !isHero;
            }

            _battleData.attack_speed = attack_speed;
            _battleData.attack_power = attack_power;
            _battleData.isFar = isFar;
            _battleData.attack_distance = attack_distance;
            _battleData.move_speed = move_speed;
            _battleData.hp = hp;
            _battleData.crtical_rate = crtical_rate;
            _battleData.crtical_val = crtical_val;
            _battleData.hp_bar_height = hp_bar_height;
            _battleData.fullHp = hp;
            _battleData.isDie = false;
            _battleData.skill_id = skill_id;
            _battleData.effect_hight = effect_hight;
            _battleData.bullet_name = bullet_name;
            _battleData.bullet_hurt_name = bullet_hurt_name;
            _battleData.skill_effect_hit = skill_effect_hit;
            _battleData.skill_effect_juqi = skill_effect_juqi;
            _battleData.skillHurtInc = skillHightAttackInc;

            // skill_cd_time is clamped to 0 when not positive; since isCollCDTimeFinish needs a
            // value below zero, the skill becomes usable after the first updateCoolCdTime tick.
            if (_battleData.skill_id != 0)
            {
                _battleData.skillConf = GameConfigSkillBaseSettings.Get(skill_id);
                if (_battleData.skillConf != null)
                {
                    if (_battleData.skill_cd_time > 0) { }
                    else
                    {
                        _battleData.skill_cd_time = 0;
                    }
                    _battleData.skill_start_time = _battleData.skillConf.start_time;

                }

            }

            // When agent is still null here, move_speed is stored but reaches no agent.
            if (agent != null)
            {
                agent.speed = _battleData.move_speed;
            }
        }


        protected bool isAttack()
        {
            return currentStatus == STATUS_ATTACK;

        }

        protected void Awake()
        {

            // transform.Find returns null when there is no child named "model", and the
            // GetComponent call then throws, so every unit needs that child. Unity delivers
            // animation events to scripts on the Animator's own GameObject, so the BattleAniEvent
            // added there is what receives the events.
            _ani = transform.Find("model").GetComponent<Animator>();
            (_ani.gameObject ).AddComponent<BattleAniEvent>();
            
            // Must come after _ani is set, because it reads the controller's clips.
            initAttackEvent();
            setDefaultStatus();
        }

        public void triggerSkillFinishEvent()
        {
            // Set before setStatusIdle, whose gate needs isAttackFinish to be true.
            isAttackFinish = true;
            setStatusIdle();
        }

        public void triggerSkillStartEvent()
        {

        }
        private void initAttackEvent()
        {
            // Clips are matched by name, so only clips named exactly "attack", "skill" or "die"
            // get events. A clip that already has any events is left alone, so each clip gets its
            // set at most once.
            var clips = _ani.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                switch (clips[i].name)
                {
                    case STATUS_ATTACK:
                        this.attackEvent = new AnimationEvent();
                        this.attackEvent.functionName = "triggerAttackEvent";
                        // The hit fires 45% of the way into the clip, for example at 0.45 s in a 1
                        // s clip, and the finish event fires at its end.
                        this.attackEvent.time = clips[i].length * 0.45f;


                        this.attackFinishEvent = new AnimationEvent();
                        this.attackFinishEvent.functionName = "triggerAttackFinishEvent";
                        this.attackFinishEvent.time = clips[i].length;
                        if (clips[i].events.Length == 0)
                        {
                            clips[i].AddEvent(this.attackEvent);
                            clips[i].AddEvent(this.attackFinishEvent);
                        }
                        break;
                    case STATUS_SKILL:
                        this.skillStartEvent = new AnimationEvent();
                        this.skillStartEvent.functionName = "triggerSkillStartEvent";
                        this.skillStartEvent.time = 0;

                        this.skillEvent = new AnimationEvent();
                        this.skillEvent.functionName = "triggerSkillEvent";
                        this.skillEvent.time = clips[i].length;

                        this.skillFinishEvent = new AnimationEvent();
                        this.skillFinishEvent.functionName = "triggerSkillFinishEvent";
                        this.skillFinishEvent.time = clips[i].length;

                        if (clips[i].events.Length == 0)
                        {
                            clips[i].AddEvent(this.skillStartEvent);
                            clips[i].AddEvent(this.skillEvent);
                            clips[i].AddEvent(this.skillFinishEvent);
                        }
                        break;
                    case STATUS_DIE:
                        this.dieEvent = new AnimationEvent();
                        this.dieEvent.functionName = "triggerDieEvent";
                        this.dieEvent.time = clips[i].length;
                        if (clips[i].events.Length == 0)
                        {
                            clips[i].AddEvent(this.dieEvent);
                        }
                        break;

                    default:
                        break;
                }

            }

        }

        /// <summary>
        /// Takes one of three routes: skill bullets load through loadHeroSkill; a pet whose config
        /// lists bullet_items queues one delayed item per listed name and ignores bulletName;
        /// anything else loads the bulletName prefab. In each route the object arrives in a
        /// callback, and makeBullet checks again whether the target still exists.
        /// </summary>
        protected void bulletFire(GameObject targetObj, double attack_power, int type = 0, string bulletName = "", string bulletHurtName = "", int bulletType = 0, bool isSkillBullet = false, float bulletAnglePy = 0f)
        {

            if (targetObj == null)
            {
                return;
            }
            if (isSkillBullet)
            {
               
                FrameWork.Singleton<GameResManager>.Self.loadHeroSkill(bulletName, delegate (GameObject gob) {
                    makeBullet(gob, attack_power, isSkillBullet, bulletAnglePy, targetObj, bulletHurtName, bulletName, type);
                });
            }
            else
            {
                if (isPet && GameConfigPetSettings.Get(pet_id).bullet_items != string.Empty)
                {
                    var petData = GameConfigPetSettings.Get(pet_id);
                    float itemDelay = GameConfigPetSettings.Get(pet_id).bullet_items_delay;

                    // Delays come from the position in the list: with three entries and
                    // bullet_items_delay 0.2, the items wait 0, 0.2 and 0.4 seconds, and the first
                    // fires on the next update tick.
                    string[] petBulletArray = petData.bullet_items.Split(',');
                    int itemBulletIndex = 0;

                    foreach (string itemBulletName in petBulletArray)
                    {
                        BulletDelayItems item = new BulletDelayItems();
                        item.attack_power = attack_power;
                        item.bulletAnglePy = bulletAnglePy;
                        item.isSkillBullet = isSkillBullet; ;
                        item.targetObj = targetObj;
                        item.bulletHurtName = bulletHurtName;
                        item.bulletName = itemBulletName;
                        item.type = type;
                        item.delayTime = (itemBulletIndex++) * itemDelay;

                        bulletDelayItems.Add(item);

                    }


                }
                else
                {
                      FrameWork.Singleton<GameResManager>.Self.getBulletFab(delegate (GameObject gob)
                    {
                        makeBullet(gob, attack_power, isSkillBullet, bulletAnglePy, targetObj, bulletHurtName, bulletName, type);
                    }, bulletName);
                }
            
            }




        }


        /// <summary>
        /// Due items are gathered first and removed in a second loop, because removing from a List
        /// inside its own foreach throws InvalidOperationException.
        /// </summary>
        private void updateItemBullet()
        {
            List<BulletDelayItems> removeBulletItemList = new List<BulletDelayItems>();
            foreach (BulletDelayItems item in bulletDelayItems)
            {
                // Only non-negative delays are counted down, and each item leaves the list as soon
                // as it fires.
                if (item.delayTime >= 0)
                {
                    item.delayTime -= Time.deltaTime;
                   
                    if (item.delayTime <= 0)
                    {
                        Debug.Log("xxxxxxxxxxxxxxx"+item.bulletName);
                        removeBulletItemList.Add(item);
                    }
                }

            }

            foreach (BulletDelayItems item in removeBulletItemList)
            {

                if (bulletDelayItems.Contains(item))
                {
                    bulletDelayItems.Remove(item);
                }

                // A destroyed Unity object compares equal to null, so shots whose target is gone
                // are dropped without loading anything.
                if (item.targetObj != null)
                {
                    FrameWork.Singleton<GameResManager>.Self.getBulletFab(delegate (GameObject gob)
                    {
                        // Each foreach iteration has its own item variable, so each callback
                        // builds the bullet from its own queued values.
                        makeBullet(gob, item.attack_power, item.isSkillBullet, item.bulletAnglePy, item.targetObj, item.bulletHurtName, item.bulletName, item.type);
                    }, item.bulletName);
                }
              


            }


        }

        /// <summary>
        /// Adds a BattleBullet to the freshly loaded object, gives it this unit's power, side flags
        /// and ids, and places it under this unit's parent. Only heroes pass their critical values.
        /// The launch height is set by kind, then the bullet starts one unit from that point toward
        /// the target.
        /// </summary>
        private void makeBullet(GameObject gob, double attack_power, bool isSkillBullet, float bulletAnglePy, GameObject targetObj, string bulletHurtName, string bulletName, int type)
        {
            var bullet = gob.AddComponent<BattleBullet>();

            bullet.AttackPower = attack_power;
            bullet.transform.parent = transform.parent;

            bullet.WeaponLevel = Battle.currWeaponLevel;

            bullet.isSkillBullet = isSkillBullet;
            bullet.bulletAnglePy = bulletAnglePy;

           

            bullet.isHero = isHero;
            bullet.isMonster = isMonster;
            bullet.isPet = isPet;


            if (isHero)
            {
                bullet.atkHightIncRate = this._battleData.CrticalVal;
                bullet.atkHightTriRate = this._battleData.CrticalRate;
            }

            bullet.hero_id = hero_id;
            bullet.monster_id = monster_id;
            bullet.pet_id = pet_id;



            // TrailRenderer.Clear drops trail points already recorded, so no streak is drawn from
            // where the object was before it was placed here.
            TrailRenderer[] trailArray = gob.GetComponentsInChildren<TrailRenderer>();

            foreach (TrailRenderer trail in trailArray)
            {
                trail.Clear();
            }


            var high = 0f;


            //根据配表信息判断。
            if (isPet)
            {


                if (GameConfigPetSettings.Get(pet_id).is_paowu == 1)
                {
                    high = 2.35f;
                    // Also sets the unit's own isParabola, which nothing in this class sets back
                    // to false.
                    isParabola = true;
                    bullet.isParabola = true;
                }
                else
                {
                    high = GameConfigPetSettings.Get(pet_id).high;
                }

                // A non-empty pet_bullet_mouth spawns an effect as a child of this unit, at its
                // origin and with its rotation.
                if (GameConfigPetSettings.Get(pet_id).pet_bullet_mouth != string.Empty)
                {
                    FrameWork.Singleton<GameResManager>.Self.getAttackEffectFab((GameObject obj) =>
                    {
                        obj.AddComponent<FightEffectComponent>();
                        obj.transform.parent = transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.rotation = transform.rotation;
                    }, GameConfigPetSettings.Get(pet_id).pet_bullet_mouth);
                }
            }
            else if (isHero)
            {
                var heroData = GameConfigHeroSettings.Get(hero_id);
                high = (float)heroData.bullet_high;
            }
            else
            {
                high = 1.35f;
            }
            // Launch point is the unit's position raised by high; a hero at y 0 with bullet_high
            // 1.5 fires from y 1.5.
            Vector3 srcPos = new Vector3(transform.position.x, transform.position.y + high, transform.position.z);

            // The target can vanish while the prefab loads; the half-built bullet is destroyed
            // rather than fired.
            if (targetObj == null)
            {
                if (Battle.bulletList.Contains(bullet))
                {
                    Battle.bulletList.Remove(bullet);
                }
                Destroy(bullet.gameObject);
                return;
            }
            // Vector3.normalized gives a zero vector when the target sits on the launch point, and
            // the bullet then starts exactly at srcPos.
            Vector3 dir = (targetObj.transform.position - srcPos).normalized;


            bullet.transform.position = dir * 1.0f + srcPos;

            gob.SetActive(true);
            bullet.fireTarget(targetObj);
            bullet.bulletHurtName = bulletHurtName;
            bullet.bulletName = bulletName;
            // type 1 is the only value that sets IsAttackMonster.
            bullet.IsAttackMonster = (type == 1);
            bullet.startFirePosition = dir * 1.0f + srcPos;
            Battle.bulletList.Add(bullet);
        }

        private void bulletFabCallbackFire()
        {

        }

        public float OtherDelayTIme
        {
            get { return otherDelayTIme; }
            set { otherDelayTIme = value; }
        }


        ////////////动画事件触发回调
        public void triggerAttackFinishEvent()
        {
            // Runs from the event at the end of the attack clip; it reloads the cooldown, so
            // attack_speed is read as milliseconds, for example 1000 gives about one second before
            // CheckAttackDelayFinish returns true.
            isAttackFinish = true;
            attackDelay = _battleData.attack_speed;
            setStatusIdle();
        }

        public virtual void triggerAttackEvent()
        {
            // The target must carry a BaseFighterAI, or GetComponent returns null and the check
            // throws. A dead target returns early and stays as currentTarget.
            if (currentTarget != null)
            {
                if (currentTarget.GetComponent<BaseFighterAI>().Hp <= 0 || currentTarget.GetComponent<BaseFighterAI>().IsDie)
                {
                    return;
                }

                


                


                // After the hit the target is switched to the nearest living unit of the same side
                // as the old target; when searchEnemy finds none it returns null and the target is
                // cleared.
                if (currentTarget.GetComponent<BaseFighterAI>().IsHero)
                {
                    // The old target passed the liveness check above, so it is still a candidate
                    // and is chosen again if it is the nearest.
                    var t = searchEnemy<HeroAI>(Battle.heroAIList, null);

                    currentTarget = t != null ? (t as HeroAI).gameObject : null;
                }
                else
                {
                    var t = searchEnemy<MonsterAI>(Battle.monsterAIList,null);

                    currentTarget = t != null ? (t as MonsterAI).gameObject : null;
                }

              

            }
        }


        /// <summary>
        /// While OtherDelayTIme is positive the countdown keeps running below zero without being
        /// clamped; otherwise it stops at 0. At 60 frames per second about 16.7 ms come off each
        /// frame.
        /// </summary>
        private void updateAttackDelay()
        {
            if (OtherDelayTIme > 0)
            {
                attackDelay -= Time.deltaTime * 1000;
            }
            else
            {


                if (attackDelay > 0)
                {
                    attackDelay -= Time.deltaTime * 1000;

                }
                else
                {
                    attackDelay = 0;
                }
            }
        }

        public bool CheckAttackDelayFinish()
        {
            // attackDelay starts at 0, so this is true before the first attack.
            return attackDelay <= 0;
        }

        private void setAttackDelay()
        {
        }


        /// <summary>
        /// Runs from the event at the end of the die clip; hp -1 makes the IsDie getter true, and
        /// Destroy removes the whole unit at the end of the frame.
        /// </summary>
        public virtual void triggerDieEvent()
        {

            isTriggerDie = true;
            IsDie = true;
            _battleData.hp = -1;
            Destroy(gameObject);
        }

        public virtual void triggerSkillEvent()
        {
            // setStatusIdle only acts while isAttackFinish is true, and setStatusSkill cleared it,
            // so this changes state only if triggerSkillFinishEvent has already run.
            setStatusIdle();

            _battleData.runSkillPosition = transform.position -Vector3.zero;
            if (agent != null)
            {
                agent.ResetPath();
            }
        }

        public void setSkillCoolCd()
        {
            // skillConf is only set when skill_id is nonzero and the config was found, otherwise
            // this throws; cooling is in seconds, since updateCoolCdTime subtracts deltaTime.
            _battleData.skill_cd_time = _battleData.skillConf.cooling;
        }





      



        #region 简单的ai 可以看成脚本可以设置不同种类的ai列表
        /// <summary>
        /// 获得对应的ai列表的随机对象
        /// </summary>
        /// <returns></returns>
        protected object searchEnemy<T>(List<T> enemyAIList, object debarObjAI = null, bool israndom = false)
        {
            // Returns the nearest living candidate; anything 99999 or more away is never chosen.
            // Every T must be a BaseAI subclass, because each entry is cast with as BaseAI and
            // then dereferenced.
            float minDis = 99999;
            object rc = null;
            int cnt = enemyAIList.Count;

            foreach (T tmpAI in enemyAIList)
            {
                // Checks the isDie flag directly, so a unit that setStatusDie marked is skipped
                // even while its hp is still positive.
                if ((tmpAI as BaseAI)._battleData.isDie || (tmpAI as BaseAI)._battleData.hp <= 0)
                {
                    continue;
                }
                //排除自己
                if (debarObjAI != null && (debarObjAI as BaseAI) == (tmpAI as BaseAI))
                {
                    continue;
                }

                if (tmpAI as MonsterAI)
                {
                    // && binds tighter than ||, so a monster is skipped when isOnBattle() is false
                    // or when isSetToDie is true.
                    if ((tmpAI as MonsterAI)&&!(tmpAI as MonsterAI).isOnBattle() || (tmpAI as MonsterAI).isSetToDie)
                    {//判断是否正在战斗
                        continue;
                    }
                }



                if (israndom)
                {
                    // With israndom and a list of one or fewer entries, the method returns before
                    // rc is ever set, so the result is null.
                    if (cnt <= 1)
                    {
                        return rc;
                    }

                    // When this hits, the scan stops and returns the nearest found so far, which
                    // is null if this is the first living candidate.
                    if (Functions.random(0, cnt) == 1)
                    {
                        return rc;
                    }
                }

                //计算两个对象之间的距离。
                float dis = (transform.position - (tmpAI as BaseAI).transform.position).magnitude;
                // Strict less-than means that on equal distances the earlier entry in the list
                // wins.
                if (dis < minDis)
                {
                    minDis = dis;
                    rc = tmpAI;
                }


            }
            return rc;
        }
        #endregion
        public void setTargetAngleFormPos(Vector3 curr, Vector3 target)
        {
            float angle = Functions.mathTriangle(curr, target, true);
            // The angle from Functions.mathTriangle is truncated to an int before it is stored.
            setTargetAngel((int)angle);
        }
        public void setTargetAngel(int angle)
        {
            // Adds 360 once, so -90 becomes 270 but -450 stays negative. Unity reports
            // eulerAngles.y in 0..360, so the guard on the next line rarely applies; the int cast
            // truncates 359.9 to 359.
            this.targetAngel = angle < 0 ? angle + 360 : angle;
            this.currentAngle = (int)this.transform.localRotation.eulerAngles.y;
            this.currentAngle = (this.currentAngle < 0) ? this.currentAngle + 360 : this.currentAngle;
        }

        public void setAngle(int angle)
        {
            // Keeps only the yaw, so any tilt in x or z is replaced.
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
        }

        public void updateAngel()
        {
            // Steps angelSpeed degrees per call along the shorter arc and clamps so it never
            // passes the target. For current 350 and target 10 the gap is 340, so the angle goes
            // 350 to 360, then 360 % 360 gives 0 and the next step reaches 10.
            if (this.targetAngel != this.currentAngle)
            {
                //1计算正负

                this.currentAngle = this.currentAngle % 360;
                if (this.targetAngel - this.currentAngle > 0)
                {
                    if (this.targetAngel - this.currentAngle >= 180)
                    {
                        // Turning down across 0: current 10 and target 350 becomes 360 - 10 = 350,
                        // which is then clamped.
                        this.currentAngle = this.currentAngle % 360 + 360 - this.angelSpeed;
                        this.currentAngle = this.currentAngle < this.targetAngel ? this.targetAngel : this.currentAngle;
                    }
                    else
                    {
                        this.currentAngle = this.currentAngle % 360 + this.angelSpeed;
                        this.currentAngle = this.currentAngle > this.targetAngel ? this.targetAngel : this.currentAngle;
                    }
                }
                else
                {
                    if (this.currentAngle - this.targetAngel >= 180)
                    {
                        this.currentAngle = this.currentAngle % 360 + this.angelSpeed;
                        this.currentAngle = this.currentAngle > (this.targetAngel % 360 + 360) ? this.targetAngel : this.currentAngle;
                    }
                    else
                    {
                        this.currentAngle = this.currentAngle % 360 - this.angelSpeed;
                        this.currentAngle = this.currentAngle < this.targetAngel ? this.targetAngel : this.currentAngle;
                    }
                }



                this.setAngle(this.currentAngle);
            }

        }

        public bool isStartTimeFinish()
        {
            // A timer sitting at exactly 0 is not finished; it must go below zero. For example, a
            // start_time of 2 finishes about two seconds of update calls after initBattleData.
            return _battleData.skill_start_time < 0;
        }
        public bool isCollCDTimeFinish()
        {
            return _battleData.skill_cd_time < 0;
        }
        private void updateCoolCdTime()
        {
            // Counting stops once the value is negative, so it goes at most one frame below zero.
            if (_battleData.skill_cd_time >= 0)
            {
                _battleData.skill_cd_time -= Time.deltaTime;


            }
        }
        private void udpateStartCdTime()
        {
            if (_battleData.skill_start_time >= 0)
            {
                _battleData.skill_start_time -= Time.deltaTime;
            }
        }
        /// <summary>
        /// Lowercase update is not Unity's Update message, so it only runs when something calls it.
        /// A dead unit returns early, so its timers freeze. The timers are counted down before
        /// checkStatus reads them.
        /// </summary>
        public virtual void update()
        {
            if (IsDie)
            {
                return;
            }
            udpateStartCdTime();
            updateCoolCdTime();
            updateAttackDelay();
            updateExtProtoCd();
            updateAngel();
            checkStatus();

            this.updateItemBullet();


            
        }

        public void setTmpAttackPowerCd(float rate, float cdtime)
        {
            // A new call replaces the current bonus and its time rather than adding to them; both
            // are cleared in updateExtProtoCd once the time runs out.
            _battleData.tmp_attack_power_time = cdtime;
            _battleData.tmp_attack_power = rate;
        }
        public void setTmpCrticalRateCd(float rate, float cdtime)
        {
            _battleData.tmp_crtical_rate_time = cdtime;
            _battleData.tmp_crtical_rate = rate;
        }
        public void setTmpCrticalValCd(float rate, float cdtime)
        {
            _battleData.tmp_crtical_val_time = cdtime;
            _battleData.tmp_crtical_val = rate;
        }

        private void updateExtProtoCd()
        {

            // All three timers fall every frame and are clamped at 0, and each bonus value is
            // zeroed together with its timer.
            _battleData.tmp_attack_power_time -= Time.deltaTime;
            _battleData.tmp_crtical_rate_time -= Time.deltaTime;
            _battleData.tmp_crtical_val_time -= Time.deltaTime;
            if (_battleData.tmp_attack_power_time <= 0)
            {
                _battleData.tmp_attack_power_time = 0;
                _battleData.tmp_attack_power = 0;
            }

            if (_battleData.tmp_crtical_rate_time <= 0)
            {
                _battleData.tmp_crtical_rate_time = 0;
                _battleData.tmp_crtical_rate = 0;
            }

            if (_battleData.tmp_crtical_val_time <= 0)
            {
                _battleData.tmp_crtical_val_time = 0;
                _battleData.tmp_crtical_val = 0;
            }

        }

        /// <summary>
        /// Called at the end of Awake, after the clip events exist; empty here, so subclasses
        /// choose the starting status.
        /// </summary>
        public virtual void setDefaultStatus()
        {
        }

        /// <summary>
        /// 状态机
        /// </summary>
        private void checkStatus()
        {
            // Called once per update. It plays currentStatus on every call unless an attack or
            // skill animation is still unfinished. Only a hero's attack clears isAttackFinish,
            // sets the speed, plays the sound and spawns the self effect; every other state runs
            // at moveSpeed.
            if (IsDie)
            {
                return;
            }

            // While slowSpeedTime lasts, both the animation speed and the move speed are raised
            // by slowSpeedVal percent, for example 35 gives 1.35.
            var animSpeed = this.defaultAttackSpeed;
            var moveSpeed = 1f;
            if (this.slowSpeedTime > 0)
            {
                // This timer keeps counting down even when _ani is null, because the null check
                // comes after it.
                this.slowSpeedTime = this.slowSpeedTime - Time.deltaTime;
            }
            if (this.slowSpeedTime > 0)
            {
                animSpeed += animSpeed * (this.slowSpeedVal / 100);
                moveSpeed += moveSpeed * (this.slowSpeedVal / 100);
            }

            if(_ani == null)
            {
                return;
            }
            // Only layer 0 of the Animator is checked.
            var current = _ani.GetCurrentAnimatorStateInfo(0);
            if (current.IsName(STATUS_SKILL) && !isAttackFinish)
            {
                return;
            }
            if (current.IsName(STATUS_ATTACK) && !isAttackFinish)
            {
                _ani.speed = animSpeed;
                return;
            }
            _ani.Play(currentStatus);
            if (currentStatus == STATUS_ATTACK && isHero)
            {
                isAttackFinish = false;
                _ani.speed = animSpeed;
                GameAudio.BattleHeroAttack(hero_id);

                string self_effect = GameConfigHeroSettings.Get(hero_id).self_effect;
                if (self_effect != string.Empty)
                {
                    FrameWork.Singleton<GameResManager>.Self.loadHeroAttackSelfEffect(self_effect, (GameObject obj) =>
                    {
                        // The effect copies the unit's local transform under the same parent, so
                        // it appears where the unit stands; its delay comes from the hero config.
                        obj.transform.parent = transform.parent;
                        obj.transform.localScale = transform.localScale;
                        obj.transform.localPosition = transform.localPosition;
                        obj.transform.localRotation = transform.localRotation;


                         FightEffectComponent fightEffect= obj.AddComponent<FightEffectComponent>();
                        fightEffect.delaySecond = GameConfigHeroSettings.Get(hero_id).self_effect_delay;

                    });

                }
            }
            else
            {
                _ani.speed = moveSpeed;
            }
        }

        public void resumeAnimator()
        {
           
             // checkStatus sets _ani.speed again on most paths, so a pause holds only while the
             // skill-in-progress path keeps returning early.
             isPass = false;
            _ani.speed = 1;
            
        }

        public void pauseAnimator()
        {
           isPass = true;
            _ani.speed = 0;
        }
        #region 动画
        #endregion

        public string CurrentStatus
        {
            get
            {
                return currentStatus;
            }
            set
            {
                // Only stores the name; the animation changes when checkStatus or a setStatus
                // method plays it.
                if (value != currentStatus)
                {
                    currentStatus = value;
                }
            }
        }
        public void setStatusAttack()
        {

            if (IsDie)
            {
                return;
            }
            // Does nothing without a target. The turn happens gradually in updateAngel, and the
            // attack clip starts in checkStatus.
            if (currentTarget != null)
            {
                CurrentStatus = STATUS_ATTACK;
                setTargetAngleFormPos(transform.position, currentTarget.transform.position);
                
            }
        }


        public void breakAgent()
        {
            if (agent != null)
            {
                // Unity rejects ResetPath on an agent that is not on a NavMesh, so off the mesh it
                // only warps; Warp moves the agent to match the transform.
                if (agent.isOnNavMesh)
                {
                    agent.ResetPath();
                    agent.Warp(transform.position);

                }
                else
                {
                    agent.Warp(transform.position);
                }
            }
        }

        public void continueAgent(Vector3 tarPos)
        {
        }

        public void setStatusIdle(bool justToIdle = false)
        {
            if (IsDie)
            {
                return;
            }

            // Ignored while an attack or skill is unfinished; unlike the other setStatus methods,
            // this one plays the state at once.
            if (isAttackFinish)
            {
                CurrentStatus = STATUS_IDLE;

                breakAgent();

                if(_ani != null)
                {
                        _ani.Play(CurrentStatus);

                }
            }

        }

      
        public void setStatusSkill()
        {
            if (IsDie)
            {
                return;
            }
            // Clearing isAttackFinish makes checkStatus leave the skill animation alone until
            // triggerSkillFinishEvent sets it back to true.
            isAttackFinish = false;
            CurrentStatus = STATUS_SKILL;
            _ani.speed = 1.0f;
            _ani.Play(CurrentStatus);
            if (agent != null)
            {
                agent.ResetPath();
            }
        }


        public void setStatusRun()
        {
            if (IsDie)
            {
                return;
            }
            // A unit without an agent never enters run; a busy unit with an agent is warped in
            // place instead.
            if (isAttackFinish && (agent!=null))
            {
                CurrentStatus = STATUS_RUN;
            }
            else if (agent != null)
            {
                agent.Warp(transform.position);
            }

        }


        public void setStatusDie()
        {

            // Guarded by the flag, so repeated calls do nothing. The die clip's end event then
            // calls triggerDieEvent, which destroys the unit.
            if (!_battleData.isDie)
            {

                if (agent != null)
                {
                    Agent.Warp(transform.position);
                    Agent.ResetPath();
                    Agent.isStopped = true;
                }
                CurrentStatus = STATUS_DIE;
                _battleData.isDie = true;
                _ani.speed = 1;
                isAttackFinish = true;
                _ani.Play(currentStatus);
                if (agent != null)
                {
                    agent.ResetPath();
                }
            }
        }


    }
}
