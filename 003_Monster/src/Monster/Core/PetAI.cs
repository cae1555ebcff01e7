/*
 * Drives a pet fighter. Setting PetID loads its fight data and bullet names into the base AI. Each
 * update picks a living monster that is already on the battlefield, turns toward it and attacks,
 * or idles when it has no target. While merging, the pet drops its target and skips targeting.
 * Awake reuses or adds a sphere trigger and subscribes clearTip to REMOVE_MERGE_TIP, and OnDestroy
 * removes the merge tip and unsubscribes.
 */
using Monster.Core.Event;
using UnityEngine;

namespace Monster.Core
{
    public class PetAI : BaseAI
    {
        public bool isDrag;
        protected int _pet_id;
        protected int _seat;
        SphereCollider collider;
        GameObject _mergeTip;

        protected bool isMergering;

        private void Awake()
        {
            isPet = true;
            // pet_id is copied from _pet_id before base.Awake. The PetID setter later overwrites
            // both.
            this.pet_id = _pet_id;
            base.Awake();
            this.collider = this.gameObject.GetComponent<SphereCollider>();

            // An existing SphereCollider keeps its own settings. Only an added collider gets the
            // default center, radius and trigger flag.
            if (null == this.collider)
            {
                this.collider = this.gameObject.AddComponent<SphereCollider>();
                this.collider.center = new Vector3(0, 0.5f, 0);
                this.collider.radius = 0.8f;
                this.collider.isTrigger = true;
            }

            this.collider.enabled = true;


            // Paired with removeAction in OnDestroy, so the subscription ends with the object.
            FrameWork.Core.EventManager.addAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
        }

        private void OnDestroy()
        {
            clearTip();
            FrameWork.Core.EventManager.removeAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
        }

        //显示逻辑
        public int Seat
        {
            get { return _seat; }
            set { _seat = value; }
        }
        //逻辑处理
        public int PetID
        {
            get
            {
                return _pet_id;
            }

            set
            {
                //从数据层获取数据
                _pet_id = value;
                pet_id = _pet_id;
				PetFightData petBase = FrameWork.Model<PetModel>.Self.makePetFightData(_pet_id);
				// In the positions where MonsterId passes isFar, attack distance, move speed and
				// hp, this call passes true, 0, 0 and 1f.
				initBattleData(petBase.speed, petBase.petAtk, true, 0, 0, 1f, 0, 0, 0, 0, false, 0, petBase.bullet_name, petBase.bullet2_name,string.Empty,string.Empty);
            }
        }

        public override void triggerAttackEvent()
        {
            base.triggerAttackEvent();
            // A bullet is fired only if the target still has Hp above zero. It uses the bullet
            // names held in the battle data.
            if (currentTarget != null && currentTarget.GetComponent<BaseFighterAI>().Hp > 0)
            {
                bulletFire(currentTarget, AttackPower, 1, _battleData.bullet_name, _battleData.bullet_hurt_name, 0,false);
            }
        }
        public override void setDefaultStatus()
        {
            // Resetting to default also renames the object and ends merging.
            this.name = "tag_pet";
            isMergering = false;
            setStatusIdle( false);
        }

        public void setMergerStatus()
        {
            currentTarget = null;
            isMergering = true;
            setStatusIdle(false);
        }

        public void update()
        {
            // The base update runs even while merging; only targeting is skipped.
            base.update();
            if (isMergering)
            {
                return;
            }
            //确认自身不能处于冻结状态，能攻击
            if (!IsDie && !CheckAttackDelayFinish())
            {
                setStatusIdle(false);
                return;
            }

            // A dead target is dropped so that a new one is searched for below.
            if (currentTarget != null && currentTarget.GetComponent<BaseFighterAI>().Hp <= 0)
            {
                currentTarget = null;
            }

            if (null == currentTarget)
            {
                object obj;
                // A fire_random of 1 passes true as the last searchEnemy argument. Any other value
                // passes false.
                if (AppSettings.GameConfigPetSettings.Get(pet_id).fire_random == 1)
                {
                     obj = searchEnemy<MonsterAI>(Battle.monsterAIList, null, true);
                }
                else
                {
                     obj = searchEnemy<MonsterAI>(Battle.monsterAIList, null, false);
                }
                if (null != obj)
                {
                    MonsterAI target = obj as MonsterAI;
                    // A monster found outside the battlefield is ignored, so the pet stays without
                    // a target and idles.
                    if (target.isOnBattle())
                    {

                        currentTarget = (obj as BaseAI).gameObject;
                        setStatusAttack();
                    }

                }

            }

            if (null != currentTarget)
            {
                // The angle from the pet to the target is worked out again every frame before
                // attacking.
                var baseAI = currentTarget.GetComponent<MonsterAI>();
                //计算角度
                setTargetAngleFormPos(this.transform.position, baseAI.transform.position);
                //进入攻击状态
                setStatusAttack();
            }
            else
            {
                setStatusIdle( false);
            }
        }

        public void clearTip()
        {
            if (null != _mergeTip)
            {
                Destroy(_mergeTip);
            }
        }
    
        void OnTriggerEnter(Collider other)
        {
        }

        void OnTriggerExit(Collider other)
        {
            // Leaving any trigger removes the merge tip.
            clearTip();
        }
    }
}
