/*
 * A hero fighter built on `BaseFighterAI`: setting `HeroId` loads either NPC or hero configuration
 * into battle data. `heroUpdate` is the per-frame step, running the base update and then attacking
 * the `Battle` monster list. While its own skill is shown, the hero is scaled up for a configured
 * time, driven by an event listener added in `Awake` and removed in `OnDestroy`.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.Core;
using AppSettings;
using Monster.DataInfo;
using UnityEngine;

namespace Monster.Core
{
	public class HeroAI:BaseFighterAI
	{
		protected int _hero_id = 0;
		private HeroFightData _fdata;
		private Vector3 seatPosition ;
		public Vector3 SeatPosition{
			get{ return seatPosition;}
			set{ seatPosition = value;}
		}


		//--------------------------------------
		public void revertAgentTargetPos(){
			// Sends the hero back to its seat, or just warps it in place when it is off the nav
			// mesh.
			if (agent != null) {
				if (agent.isOnNavMesh) {
					agent.SetDestination (SeatPosition);
				} else {
					agent.Warp (transform.position);
				}
			}
		}
		//--------------
		protected void Awake ()
		{
			base.Awake ();
			isHero=true;
			isOnBattleField = true;
			//大小设一次
			transform.localScale = Vector3.one;
			NewGameEventManager.AddEventListener("SKILL_TRIGGER_IMAGE_VIEW",this.SKILL_TRIGGER_IMAGE_VIEW);
		}
		//-------------------

		bool isBigHero=false;
		float bigshowTime=2f;
		/// <summary>
		/// Skill events from any hero reach this handler; only a matching skill id scales this
		/// hero. A configured time of zero or less leaves the scale unchanged.
		/// </summary>
		protected void SKILL_TRIGGER_IMAGE_VIEW(object obj){
			if (_battleData.skill_id == (int)obj) {
				bigshowTime = GameConfigHeroSettings.Get (hero_id).skill_scale_second;
				if(bigshowTime > 0f){
					transform.localScale = GameConfig.GAME_HERO_SKILL_SCALE;
					isBigHero=true;
				}
			}
		}
		//---------------------
		void OnDestroy() {
			NewGameEventManager.RemoveEventListner("SKILL_TRIGGER_IMAGE_VIEW",this.SKILL_TRIGGER_IMAGE_VIEW);
		}

		public int HeroId{
			get{ return _hero_id;}
			set
			{
				this._hero_id = value;
				this.isHero = true;
				this.hero_id = this._hero_id;
				// NPC ids take their stats from the shared NPC config, with most fields zero. In
				// any mode other than normal, both branches set hp to 10000000.
				if (Model<HeroModel>.Self.isNpcId (_hero_id)) {

					GameConfigHeroSetting npc_conf = Model<HeroModel>.Self.npcConf ();

					int hp = (Model<MonsterCommonModel>.Self.CurrCommonType == "MONSTER_TYPE_NORMAL") ? npc_conf.hero_hp : (10000000);

					initBattleData (
						0, 
						0, 
						false,
						0, 
						0,
						hp, 
						0, 
						0, 
						npc_conf.high, 
						0, 
						false, 
						npc_conf.effect_hight,
						npc_conf.bullet_effect,
						npc_conf.bullet_hurt_effect,
						string.Empty//火焰塔蓄力
						,string.Empty//火焰塔受伤
						,0
					);
				} else {

					
					// Ordinary heroes take their stats from computed fight data plus the hero
					// config for skill, hit and charge effects.
					_fdata = Model<HeroModel>.Self.makeHeroFightData(_hero_id,false);


					GameConfigHeroSetting conf = GameConfigHeroSettings.Get (_hero_id);

					int skill_id = conf.skill1;

					//战斗数据：小怪的数据应该由策划做创建数据的时候决定
					int hpp = (Model<MonsterCommonModel>.Self.CurrCommonType == "MONSTER_TYPE_NORMAL") ? _fdata.hero_hp : 10000000;

					initBattleData(
						_fdata.speed,
						_fdata.AttackPower,
						Model<HeroModel>.Self.isFarAttack (_hero_id),
						_fdata.atk_distance,
						_fdata.move_speed,
						hpp,
						float.Parse (_fdata.HightAtkRate.ToString ()),
						_fdata.HightAtkPower, 
						_fdata.hp_bar_high,
						skill_id,
						true, //是英雄嘛
						_fdata.effect_hight,
						_fdata.bullet_effect, 
						_fdata.bullet_hurt_effect,
						conf.skill_effect_hit,
						conf.skill_effect_juqi,
						_fdata.equipExtData.skill_lvl
					);

					bulletEffect = _fdata.bullet_effect;
					bulletHurtEffect = _fdata.bullet_hurt_effect;

					//默认速度为技能gap速度
					defaultAttackSpeed = conf.speed2 / 100;
				}
			}
		}

		//--------------------------------------------------------------

		public override void setDefaultStatus ()
		{
				currentStatus = STATUS_IDLE;
		}
		//--------------------------------------------------------------
		public void heroUpdate ()
		{
			// NPCs, heroes that have passed and dead heroes skip the whole step.
			if(isNpc)return;
			if(isPass)return;
			if(IsDie)return;
			if(isBigHero){
				bigshowTime -= Time.deltaTime;
				if(bigshowTime <= 0){
					transform.localScale = Vector3.one;
					isBigHero=false;
				}
			}

			if (!isNpc && currentTarget == null && Battle.monsterAIList.Count > 0 && CurrentStatus == STATUS_IDLE && searchEnemy (Battle.monsterAIList) == null) {
			}
			//-----------
			update ();
			// Nothing else happens during a skill; outside one, a hero whose attack delay is still
			// running is held idle before any target check.
			if (CurrentStatus == STATUS_SKILL) {
				return;
			}
			

			if (!this.IsDie && !this.CheckAttackDelayFinish ()) {
				setStatusIdle (false);
				return;
			}

			if (!IsNpc) {
				checkAttack (Battle.monsterAIList);
			}
		}
	}
}
