/*
 * Drives an enemy fighter. Setting MonsterId loads level-scaled fight data and config into the
 * base fighter. Each update runs the base logic, unlocks the monster skill once its timers are
 * clear, and attacks heroes in Battle.heroAIList. Awake adds a trigger capsule and a kinematic
 * rigidbody, and leaving the object named BattleWall marks the monster as on the battlefield.
 * addVirtualReward and getKillMonsterSpend turn a weapon level into gold cost, taxed gold drop and
 * soul gains on shared models. FixedUpdate destroys the object once it is flagged to die, or once
 * it is dead outside the die status.
 */
using FrameWork;
using UnityEngine;
using Monster;
using Monster.Core.Event;
using FrameWork.Core;

namespace Monster.Core
{
    public class MonsterAI : BaseFighterAI
    {
        public int hurtWeaponLevel;
        public MonsterCommonVo monsterCommonVo;
        protected int _monster_id;
        public bool isSetToDie;
        public bool isIntoDieQueue;

        //构造怪物伤害数据
        private EnemyFightData _mfdata;
        public bool isNeedToDie;
        public string MINIGAME_RESULT = string.Empty;
        private int lastGetGoldNum;

        public int LastGetGoldNum
        {
            get
            {
                return lastGetGoldNum;
            }
        }
        //击杀时获得的金币
        private long dropViewGold;
        public long readDropViewGold;
        public long DropViewGold
        {
            get
            {
                // Recomputed on every read as base_drop_gold times hurtWeaponLevel. It does not
                // depend on the dropViewGold field that addVirtualReward sets.
                return monsterCommonVo.base_drop_gold * hurtWeaponLevel;
            }
        }
  
        public long getKillMonsterSpend(int weaponLevel)
        {
            //获取击杀怪物花费
            long currSpendGold = weaponLevel * monsterCommonVo.base_consume_gold;
            return (long)currSpendGold;
        }

        public void addVirtualReward(int weaponLevel,float extRewardSoulRate=0f,bool isNonAddGold=false)
        {
            extRewardSoulRate = 0f;
            // A weapon level of -1 never gives a reward. Any other level is decided by
            // monsterCommonVo.isReward.
            bool rewardBool = weaponLevel == -1? false: monsterCommonVo.isReward(weaponLevel);
            int dropGold = 0;

            // The consume cost is always subtracted, whether or not a drop follows.
            Model<MonsterCommonModel>.Self.VirtualAddGold -= (int)(monsterCommonVo.base_consume_gold * weaponLevel);
            if (rewardBool && monsterCommonVo.drop_timer > 0)
            {
                dropGold = weaponLevel * monsterCommonVo.drop_timer;
                dropViewGold = weaponLevel * monsterCommonVo.drop_timer;
                // The tax is truncated to int. A drop of 50 with all_tax_par 0.1 gives a tax of 5,
                // so 45 is stored in readDropViewGold and added to VirtualAddGold.
                int taxGold = (int)(dropGold * monsterCommonVo.all_tax_par);
                readDropViewGold = dropGold - taxGold;
                Model<MonsterCommonModel>.Self.VirtualAddGold += dropGold - taxGold;
            }

            else
            {
                dropViewGold = 0;
                readDropViewGold = 0;
            }

            string addSoulStr = monsterCommonVo.drop_soul + string.Empty;
            // Soul amounts are kept as strings and combined with BigInteger string arithmetic.
            Model<MonsterCommonModel>.Self.VirtualAddSoul = BigInteger.eAddition(addSoulStr, Model<MonsterCommonModel>.Self.VirtualAddSoul);
            string extRewardSoulRateStr = (extRewardSoulRate * 100f) + string.Empty;
            // The extra soul is drop_soul times the rate as a percentage, divided by 100. Because
            // extRewardSoulRate is set to 0 at the top, the percentage string is "0".
            Model<MonsterCommonModel>.Self.VirtualAddSoulExt = BigInteger.eDivision(BigInteger.eMultiplication(addSoulStr, extRewardSoulRateStr), 100 + string.Empty);
            // int.Parse needs drop_soul to fit in an int. A positive amount is subtracted from
            // UIVirsualSoul by adding it with a leading minus sign.
            if (int.Parse(addSoulStr) > 0)
            {
                BattleUIModule.UIVirsualSoul = BigInteger.eAddition(BattleUIModule.UIVirsualSoul, "-" + addSoulStr);
            }
            Battle.currSpendGold += (int)(monsterCommonVo.base_consume_gold * weaponLevel);
            Model<UserCommonRcdInfoModel>.Self.updateEvent();
            EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
            // Holds the untaxed drop, which is 0 when no reward was given.
            lastGetGoldNum = dropGold;
        }
        //2 战斗相关
        //2——0 是否在战场上怪物残杀的属性
        public bool IsOnBattleField
        {
            get { return isOnBattleField; }
            set { isOnBattleField = value; }
        }

        public bool isOnBattle()
        {
            return isOnBattleField;
        }

        public int MonsterId
        {
            get { return _monster_id; }
            set
            {
                // Each assignment rebuilds _battleData from MonsterModel at the current level and
                // reads the monster config again.
                isMonster = true;

                monster_id = value;
                _monster_id = value;
                int level = Model<MonsterCommonModel>.Self.getCurrentLevel();
                _mfdata = Model<MonsterModel>.Self.makeEnemyData(_monster_id, level);
                AppSettings.GameConfigMonsterSetting mst = AppSettings.GameConfigMonsterSettings.Get(monster_id);

                initBattleData(_mfdata.speed, _mfdata.atkPower, _mfdata.isFar, _mfdata.atk_distance, _mfdata.move_speed, _mfdata.hp,
                0, 0, _mfdata.hp_bar_height, mst.skill, false, _mfdata.effect_hight, string.Empty, string.Empty, string.Empty, string.Empty);

                if (mst.skill != 0)
                {
                    // Only skills 400001 to 400003 fire automatically. Other nonzero skills leave
                    // isAutoTriggerSkill as initBattleData set it.
                    if (mst.skill == 400001 || mst.skill == 400002 || mst.skill == 400003)
                    {
                        _battleData.isAutoTriggerSkill = true;
                    }
                }
                // speed2 is stored in hundredths, so 150 gives an attack speed of 1.5.
                defaultAttackSpeed = mst.speed2 / 100f;
            }
        }

        protected void Awake()
        {
            isMonster = true;
            base.Awake();
            init();
            setAngle( 180);
        }

        CapsuleCollider gobcollider;
        Rigidbody gobRigidbody;
        bool isAutoMove;
        private void init()
        {
            // The collider starts as a trigger so the monster can pass the wall while walking in.
            // setTriggerOnWarField makes it solid.
            gobcollider = this.gameObject.AddComponent<CapsuleCollider>();
            gobcollider.center = new Vector3(0, 0.5f, 0);
            gobcollider.height = 2;
            gobcollider.isTrigger = true;

            gobRigidbody = this.gameObject.AddComponent<Rigidbody>();
            gobRigidbody.useGravity = false;
            // A kinematic rigidbody without gravity lets Unity raise trigger events while code
            // still sets the position directly.
            gobRigidbody.isKinematic = true;
        }

        void OnTriggerExit(Collider other)
        {
            // The wall is matched by its exact object name.
            if (other.transform.name == "BattleWall")
            {
                setTriggerOnWarField();
            }

        }

        public void setTriggerOnWarField()
        {
            isOnBattleField = true;
            gobcollider.isTrigger = false;
        }

        public override void setDefaultStatus()
        {
            currentStatus = STATUS_RUN;
        }

        private void moveToBattleField()
        {
            // Moves along +x at move_speed units per second.
            float deal_x = Time.deltaTime / 1f * _battleData.move_speed;
            transform.position = new Vector3(transform.position.x + deal_x, transform.position.y, transform.position.z);
        }

        public void FixedUpdate()
        {
            if (isTriggerDie)
            {
                Destroy(this.gameObject);
                return;
            }
            if (IsDie)
            {
                // A dead monster is kept while currentStatus is STATUS_DIE and destroyed as soon
                // as it is in any other status.
                if (currentStatus != STATUS_DIE)
                {
                    Destroy(this.gameObject);
                    return;
                }
               
            }
        }


        public void update()
        {
            if (IsDie)
            {
                return;
            }

            // A true result means the base logic already set a status this frame, so the skill and
            // attack checks are skipped.
            bool isSetStatus = base.update();

            //// 确认自身不能处于冻结状态，能攻击
            if (isSetStatus)
            {
                return;
            }
            //进入战场后，计算技能状态
            if (null != _battleData.skillConf && null != _battleData.skillConf)
            {
                // The skill is unlocked only when DenySkillTime, the skill start delay and the
                // cooldown have all reached zero or below.
                if (DenySkillTime <= 0f && _battleData.skill_start_time <= 0f && _battleData.skill_cd_time <= 0f)
                {
                    isAllowMonsterTriggerSkill = true;
                }
            }

            // The monster is held idle until the attack delay has passed.
            if (!this.CheckAttackDelayFinish())
            {
                this.setStatusIdle(false);
                return;
            }

            //攻击逻辑
            if (isAttackFinish)
            {
                // A new attack on heroes is checked only after the previous attack has finished.
                checkAttack<HeroAI>(Battle.heroAIList);
            }
        }
    }
}
