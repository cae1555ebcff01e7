/*
 * Drives a fighter's combat loop on a NavMeshAgent: each frame `update` counts down the pause,
 * skill-block, skill-start, audio and delayed-hurt timers, then either freezes the agent or moves
 * on to the base update and waypoint steering. `checkAttack` picks and chases a target, then calls
 * `startSkill` or enters the attack state once in range; the animation callbacks
 * `triggerAttackEvent` and `triggerSkillEvent` then fire bullets, melee hits or skill events.
 * `startSkill` arms timers that later `update` steps consume: effect delay, voice delay and a
 * queue of hurt delays. `hurt` applies incoming damage with crit and bonus rates and reports
 * death.
 */
using System.Collections.Generic;
using FrameWork.Core;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;
using AppSettings;
using Monster.DataInfo;
using Monster.Component;

namespace Monster.Core
{
	//弓箭手，法师都算战斗人员
	public class BaseFighterAI:BaseAI
	{
		public string bulletEffect;
		public string bulletHurtEffect;
		//---------------------------------------------------------------------------
		private bool isShowBigSkillTimer=true;
		/// <summary>
		/// Seconds left until the next timed skill effect spawns; reset to 0.2 after each spawn.
		/// </summary>
		private float showBigSkillTimeGap = 0.2f;
		//---------------------------------------------------------------------------
		protected int seatIndex = 0;
		/// <summary>
		/// Remaining freeze time in seconds; counted down in `update`, which stops the agent and
		/// animator while it is above zero.
		/// </summary>
		public float pauseActionTime = 0f;
		public float denySkillTime = 0f;
		/// <summary>
		/// Six local positions filled in `Awake`; the timed skill effect visits them in order.
		/// </summary>
		public List<Vector3>skillDownSeat = null;

		//技能等级
		private int skillWeaponLevel = 0;
		/// <summary>
		/// Index of the next `skillDownSeat` entry to spawn at; `isShowBigSkillTimer` false means
		/// the sequence is running.
		/// </summary>
		private int showBigSkillTimeIndex = 0;
		/// <summary>
		/// Set by the first `triggerSkillEvent` after `startSkill`, so that one cast reaches the
		/// base handler only once.
		/// </summary>
		private bool isTriggerSkill = false;
		/// <summary>
		/// Pending hurt delays in seconds for the current skill; each one fires one skill trigger
		/// event when it expires.
		/// </summary>
		private List<float> delayRealHurt;
		protected bool isOnBattleField = false;


		/// <summary>
		/// Freezes can only be lengthened: with 0.5 s remaining, setting 0.3 does nothing, while
		/// setting 0.8 replaces it.
		/// </summary>
		public float PauseActionTime{
			get{ return pauseActionTime;}
			set{ 
				//取出来的时候要修正动画的状态，因为暂停的原因可能没有完成
				//也就是说动画的条件可能没有满足
				if(pauseActionTime < value){
					// A longer freeze cancels the attack in progress and the current path, and
					// warps the agent onto its own position so it holds still.
					isAttackFinish = true;
					agent.SetDestination(transform.position);
					agent.ResetPath();
					agent.Warp(transform.position);
					setStatusIdle(false);
					pauseActionTime = value;
				}
			}
		}

		public float DenySkillTime{
			get{ return denySkillTime;}
			set{ 
				// Like the pause, this only accepts a longer value; `update` counts it down.
				if(denySkillTime < value){
					denySkillTime = value;
				}
			}
		}

		public int SeatIndex{
			get{return seatIndex;}
			set{
				seatIndex = value; 
			}
		}
		public bool IsHero{
			get{ return isHero;}
			set{ isHero = value;}
		}
		//---------------------------------------------------------------------------
		private void bigSkillTimerUpdate(){
			// Starts the timed effect sequence set off by `triggerSkillEffectAni`. With a 0.2 s
			// gap and six positions, the last effect spawns about 1.2 s after the start, and each
			// effect is given a 0.6 s `DelaySecond`.
			GameConfigHeroSetting conf = GameConfigHeroSettings.Get (hero_id);
			if (!isShowBigSkillTimer) {
				float gapTime = 0.1f;
				if (showBigSkillTimeIndex <= skillDownSeat.Count - 1) {
					showBigSkillTimeGap -= Time.deltaTime;
					if (showBigSkillTimeGap <= 0f) {
						showBigSkillTimeGap = 0.2f;
						Vector3 dowEffPos = skillDownSeat[showBigSkillTimeIndex];
						Singleton<GameResManager>.Self.loadHeroSkill (conf.skill_effect_bullet, 
							(GameObject gob) => {
							GameObject job = gob;
								job.transform.parent = transform.parent;
								job.transform.localScale = Vector3.one;
								job.transform.localPosition = dowEffPos;
								if(job.GetComponent<FightEffectComponent>() == null){
									job.AddComponent<FightEffectComponent>().DelaySecond = gapTime+0.5f ;
								}else{
									job.GetComponent<FightEffectComponent>().DelaySecond = gapTime+0.5f ;
								}
						});
						showBigSkillTimeIndex++;
					}
				} else {
					// All positions used; stops the sequence until the next skill sets the flag to
					// false again.
					isShowBigSkillTimer = true;
				}
			}
		}
			

		//---------------------------------------------------
		//技能经过特效的时间
		protected float triggerSkillEffectAniTime;
		/// <summary>
		/// True means no skill effect is pending; `startSkill` sets it false and
		/// `updateTriggerSkillEffectAni` plays the effect once the delay runs out.
		/// </summary>
		protected bool isTriggerSkillEffectAni = true;
		//播放语音
		protected bool isSkillAudio=false;
		protected float skillAudioDelay=0f;
		//--------------------------------------------------------------------------
		private void triggerSkillEffectAni(){
			// Monsters only spawn their self effect at their own position. Heroes also raise an
			// event, and may add a bullet effect chosen by the configured skill id.
			if (isMonster) {
					string effect = GameConfigMonsterSettings.Get (monster_id).skill_effect_self;
					if (effect != string.Empty) {
						Singleton<GameResManager>.Self.loadMonsterSKillSelfEffect (effect,
							(GameObject gob) => {
								gob.transform.parent = transform.parent;
								gob.transform.localScale = Vector3.one;
								gob.transform.localPosition = transform.localPosition;
						});
					}
			}
			if (isHero) {
				NewGameEventManager.DispatchEvent ("triggerSkillMagicEffect", this);
				int heroId = hero_id;
				if (GameConfigHeroSettings.Get (heroId).skill_effect_self != string.Empty) {
					string effect = GameConfigHeroSettings.Get (heroId).skill_effect_self;
					Singleton<GameResManager>.Self.loadHeroSkill (effect, 
						(GameObject gob) => {
							gob.transform.parent = transform.parent;
							gob.transform.localScale = Vector3.one;
							gob.transform.localPosition = transform.localPosition;
					});
				}

				//--------------------------------------------------------------------------------------------------
				GameConfigHeroSetting heor = GameConfigHeroSettings.Get(heroId);
				if(heor.skill_effect_bullet != string.Empty){
					Vector3 nonPosition = (this.transform.position-Vector3.zero)+new Vector3 (-5f , 0 ,0f);
					// The bullet effect is placed relative to this fixed local point, so the value
					// computed on the line above is not the one used.
					nonPosition = new Vector3 (-1.9f,0,0.835f);
					switch(heor.skill1){
					case 200011://WZ04
					case 200031:
						// These skills do not spawn here; they start the timed sequence that
						// `bigSkillTimerUpdate` runs over `skillDownSeat`.
						showBigSkillTimeIndex=0;
						isShowBigSkillTimer=false;
						break;
					case 200021://WZ06
						Singleton<GameResManager>.Self.loadHeroSkill (heor.skill_effect_bullet, 
							(GameObject gob) => {
								// With no target, the effect falls back to the fixed
								// `nonPosition`; otherwise it is placed on the target.
								if(currentTarget == null){
									gob.transform.parent = transform.parent;
									gob.transform.localScale = Vector3.one;
									gob.transform.localPosition = nonPosition;
								}else{
									gob.transform.parent = currentTarget.transform.parent;
									gob.transform.localScale = Vector3.one;
									gob.transform.localPosition = currentTarget.transform.localPosition;
								}
						});
						break;
					case 200041://WZ10
						break;
					case 200051://WZ14
						break;
					case 200061://WZ18  WZ07
						break;
					case 200071://WZ22   
						Singleton<GameResManager>.Self.loadHeroSkill (
							heor.skill_effect_bullet, 
							(GameObject gob) => {
								gob.transform.parent = transform.parent;
								gob.transform.localScale = Vector3.one;
								gob.transform.localPosition = transform.localPosition;
								gob.transform.DOLocalMove(nonPosition-new Vector3(5f,0,-3f),2f);

								// The effect is cloned, and the two copies tween over 2 s to local
								// points 3 units apart on either side of z: (-6.9, 0, 3.835) and
								// (-6.9, 0, -2.165).
								GameObject nextGob = GameObject.Instantiate(gob) as GameObject;
								nextGob.transform.parent = transform.parent;
								nextGob.transform.localScale = Vector3.one;
								nextGob.transform.localPosition = transform.localPosition;
								nextGob.transform.DOLocalMove(nonPosition-new Vector3(5f,0,3f),2f);
							
							}
						);
						break;
					}
				}
				//----------------------

			}
		}
		//--------------------------------------------------------------------------
		public override void triggerSkillEvent ()
		{
			// Repeat calls within one cast only return the fighter to idle; `startSkill` clears
			// the flag for the next cast.
			if (isTriggerSkill) {
				setStatusIdle (false);
				return;
			}
			isTriggerSkill = true;
			base.triggerSkillEvent ();
		}
		//--------------------------------------------------------------------------
		protected void updateTriggerSkillEffectAni(){
			if (!isTriggerSkillEffectAni) {
				triggerSkillEffectAniTime -= Time.deltaTime;
				if(triggerSkillEffectAniTime <= 0f){
					isTriggerSkillEffectAni = true;
					triggerSkillEffectAni ();
				}
			}
		}
		//--------------------------------------------------------------------------
		public void startSkill(int weaponLevel){
			// The order of checks matters. With no skill config nothing changes, and the level is
			// stored before the start-time and cooldown checks, so it stays set even when those
			// checks end the call early.
			if(_battleData.skillConf==null)return;
			isTriggerSkill = false;

			_battleData.skill_weapon_level = weaponLevel;
			if(!isStartTimeFinish())return;
			//动画触发特效 如果不满足条件 那么两个都不触发
			//这是动画
			if (!isCollCDTimeFinish()) {
				return;
			}
			// Hero effects wait for the configured trigger time; monster effects wait a fixed 0.1
			// s.
			if (isHero) {
				isTriggerSkillEffectAni = false;
				triggerSkillEffectAniTime = GameConfigHeroSettings.Get (hero_id).skill_trig_time;
			}
			if (isMonster) {
				isTriggerSkillEffectAni = false;
				triggerSkillEffectAniTime = 0.1f;
			}
			setStatusSkill();

			setSkillCoolCd ();
			setSkillAudio ();
			//触发技能
			NewGameEventManager.DispatchEvent("SKILL_TRIGGER_IMAGE_VIEW",_battleData.skill_id);
			isRealDelayHurt=true;
			if (isHero) {
				// An empty config gives one hurt at once. Otherwise the value is a comma-separated
				// list of seconds, for example "0.3,0.8", which fires two skill trigger events at
				// 0.3 s and 0.8 s. `float.Parse` throws on an entry that is not a number.
				if (GameConfigHeroSettings.Get (hero_id).skill_trig_hurt_time == string.Empty) {
					delayRealHurt.Add (0f);
				} else {
					string dtime = GameConfigHeroSettings.Get (hero_id).skill_trig_hurt_time;
					string[] dig = dtime.Split(',');
					foreach (string ds in dig) {
						delayRealHurt.Add (float.Parse (ds));
					}
				}
			}
			if (isMonster) {
				if (GameConfigMonsterSettings.Get (monster_id).skill_trig_hurt_time == string.Empty) {
					delayRealHurt.Add (0f);
				} else {
					string dtime = GameConfigMonsterSettings.Get (monster_id).skill_trig_hurt_time;
					string[] dig = dtime.Split(',');
					foreach (string ds in dig) {
						delayRealHurt.Add (float.Parse (ds));
					}
				}
			}
				//下面是技能效果，从冷却完成开始倒计时执行伤害			

			if(isHero && _battleData.skill_effect_juqi != string.Empty){
				// The charge effect is parented to the fighter itself, so it follows the fighter.
				Singleton<GameResManager>.Self.loadHeroSkill (_battleData.skill_effect_juqi, 
					(GameObject gob) => {
						gob.transform.parent = transform;
						gob.transform.localScale = Vector3.one;
						gob.transform.localPosition = Vector3.zero;
						FightEffectComponent fc = gob.AddComponent<FightEffectComponent>();
						fc.TriggerFinishAniTime = 10f;
				});
			}

			if (isHero) {
				GameAudio.BattleHeroAttackSkill (hero_id);
			}
				// The queue stays empty only when neither hero nor monster added a delay; then the
				// skill event is sent at once.
				if (delayRealHurt.Count <= 0) {
					EventManager.dispatchEvent (EventID.GAME_BATTLE_TRIGGER_SKILL, new object[1]{ _battleData });
				}
		}
		//--------------------------------------------------------------------------
		protected void setSkillAudio(){
			if (isHero) {
				// Only heroes set a voice delay; a delay of zero or less means
				// `updateSkillAudioPlayUpdate` never plays the sound.
				skillAudioDelay = GameConfigHeroSettings.Get(hero_id).audio_delay;
			}
		}
		//--------------------------------------------------------------------------
		protected void playSkilAudio(){
			if (isHero) {
				int audioId = GameConfigHeroSettings.Get(hero_id).skill_audio_id;
				Singleton<AudioManager>.Self.playSound(audioId);
			}
		}
		//--------------------------------------------------------------------------
		public float HpBarPosition{
			get{return _battleData.hp_bar_height;}
		}

		public float hpProcess(){
			return _battleData.hp / _battleData.fullHp;
		}

		public bool IsNpc{
			get{ return isNpc;}
			set {
				// Stops the agent from writing the transform position, so an NPC standing on a
				// slope keeps its placed position.
				if (value) {
				
					//斜坡的时候会不断的立直回去
					agent.updatePosition = false;
					setStatusIdle (false);
				}
				isNpc = value;
			}
		}
		//---------------------------------
		protected bool isInAttackArea(BaseAI enemy){
			// Straight-line distance in world units, counting height; only distances under 1 count
			// as in range.
			float distance = (transform.position-enemy.transform.position).magnitude;
			return (distance < 1f);
		}

		private BattleHurtEffect hurtEffectObj;

		protected void Awake ()
		{
			base.Awake ();
			if (isMonster) {
				// Only monsters get a hit-effect component; `hurt` calls it only inside its
				// monster branch.
				hurtEffectObj = this.gameObject.AddComponent<BattleHurtEffect> ();
			}
			this.initFightBase ();
			this.delayRealHurt = new List<float> ();
			skillDownSeat = new List<Vector3>();
			skillDownSeat.Add(new Vector3(-0.14f,0,-1.9f));
			skillDownSeat.Add(new Vector3(-3.54f,0,-4.27f));
			skillDownSeat.Add(new Vector3(-5.72f,0,-2f));
			skillDownSeat.Add(new Vector3(-4.1f,0,1.44f));
			skillDownSeat.Add(new Vector3(0.17f,0,3.06f));
			skillDownSeat.Add(new Vector3(2.51f,0,-1.9f));
		}

		protected void initFightBase ()
		{
			this.agent = this.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent> ();
			// Turning is turned off here because facing is set by `setTargetAngleFormPos` in
			// `checkMove`. The agent slows down 0.5 units before its destination.
			this.agent.angularSpeed = 0;
			this.agent.updateRotation = false;
			this.agent.autoRepath = true;
			this.agent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;

			this.agent.stoppingDistance = 0.5f;
		}

		protected float searchGap=0.25f;
		//--------------------------------------------------------------------------------
		private void checkRealDelayHurt(){
			// Every pending delay counts down each frame, but at most one expired entry is removed
			// and fires per frame. Two delays that expire together therefore fire on two frames in
			// a row.
			if (this.delayRealHurt != null && this.delayRealHurt.Count > 0) {
				List<int> removeList = new List<int> ();
				for (int i = 0; i < this.delayRealHurt.Count; i++) {
					this.delayRealHurt [i] = this.delayRealHurt [i] - Time.deltaTime;
					if (this.delayRealHurt [i] <= 0) {
						removeList.Add (i);
					}
				}

				if (removeList.Count > 0) {
					this.delayRealHurt.RemoveAt (removeList [0]);
					removeList.RemoveAt (0);
						EventManager.dispatchEvent (EventID.GAME_BATTLE_TRIGGER_SKILL, new object[]{ _battleData });

				}
			}
		}

		//--------------------------------------------------------------------------------
		protected void updateSkillAudioPlayUpdate(){
			// One-shot countdown: the sound plays on the frame the delay drops to zero or below.
			if(skillAudioDelay > 0f){
				skillAudioDelay -= Time.deltaTime;
				if(skillAudioDelay <= 0f){
					playSkilAudio ();
				}
			}
		}
		//--------------------------------------------------------------------------------
		public bool update ()
		{
			// Returns true only while a freeze is in effect; returns false when dead or after a
			// normal step.
			if(IsDie){
				return false;
			}
			updateSkillAudioPlayUpdate ();
			// These timers tick before the freeze check, so skill blocking, skill start time and
			// queued hurts keep counting down while the fighter is frozen.
			if (this.denySkillTime > 0f) {
				this.denySkillTime = this.denySkillTime - Time.deltaTime;
			}

			if (_battleData.skill_start_time > 0f) {
				_battleData.skill_start_time -= Time.deltaTime;
			}

			checkRealDelayHurt ();
			updateTriggerSkillEffectAni ();
			bigSkillTimerUpdate ();

			if (this.pauseActionTime > 0f) {
				this.pauseActionTime = this.pauseActionTime - Time.deltaTime;
				// The frame the freeze runs out resumes the animator and the agent. For non-NPCs
				// `resumeAnimator` calls `stopAgent`, and the lines that follow then turn the
				// agent back on.
				if (this.pauseActionTime > 0f) {
					this.pauseAnimator ();
					this.agent.isStopped=true;
					this.agent.updatePosition=false;
					this.agent.updateRotation=false;
				} else {
					this.resumeAnimator ();

					this.agent.isStopped=false;
					this.agent.updatePosition=true;
					this.agent.updateRotation=true;
				}
				return true;
		
			}

			//-------------------------------
			EventManager.dispatchEvent(EventID.WAR_UPDATE_HP_BAR, new object[]{ this });

			base.update ();
			checkMove();
			return false;
		}
		//-----------------------------------
		private Vector3 currMoveTarget=Vector3.zero;
		public void checkMove(){
			// Only acts while running. `corners[1]` is the next waypoint after the current
			// position, and facing is recomputed only when its x or z changes.
			if(currentStatus != STATUS_RUN)return;

			if (agent.path.corners.Length > 1) {
				Vector3 p = agent.path.corners [1];
				if (slowSpeedTime > 0f) {
					// A slow reduces speed by a percentage: a move speed of 4 with `slowSpeedVal`
					// 25 gives 3.
					agent.speed = _battleData.move_speed - _battleData.move_speed * (slowSpeedVal / 100f);
				}
				if (currMoveTarget.x != p.x || currMoveTarget.z != p.z) {
					currMoveTarget = new Vector3 (p.x, p.y, p.z);
					setTargetAngleFormPos (transform.position, p);
					setStatusRun ();
				}
			}
		}

		//----------------------------------------------------------
		public override void triggerAttackEvent ()
		{
			base.triggerAttackEvent ();
			if(currentTarget == null)return;
			//这里要区分子弹的种类
			//校验远近程
			if(_battleData.isFar){
				// Ranged attacks fire a bullet with force 1 for heroes and 0 otherwise. Monsters
				// pass 1 as the hero id, while heroes and NPCs pass their own `HeroId`.
				int force = 0;
				if(isHero){
					force = 1;
				}
				int heroId=1;
				if(isHero || isNpc){
					heroId = (this as HeroAI).HeroId;
				}else{
					heroId = 1;
				}
				bulletFire(this.currentTarget,AttackPower,force,bulletEffect,bulletHurtEffect,heroId,false,0f);//远程伤害类型是 普通伤害类型
			}else{
				int heroId=1;
				if(isHero || isNpc){
					heroId = (this as HeroAI).HeroId;
					if(bulletEffect != string.Empty){
						// For melee heroes and NPCs, the hit effect is parented to the target 0.8
						// units above it, provided the target still exists when it loads.
						Singleton<GameResManager>.Self.getAttackEffectFab (
							(GameObject job) => {
							if(currentTarget != null){
								job.transform.parent = currentTarget.gameObject.transform;
								job.transform.localScale = Vector3.one;
								job.transform.localPosition = currentTarget.transform.localPosition + new Vector3 (0f, 0.8f, 0f);
								FightEffectComponent fc = job.AddComponent<FightEffectComponent>();
							}
						},bulletHurtEffect);
					}
				}else{
					heroId = 1;
				}
				if (isHero) {
					int targe=GameConfigHeroSettings.Get(this.hero_id).targe;
					// A hero's configured `targe` picks the damage mode: 1 hurts the current
					// target, 2 sends a multi-target hurt event, and any other value deals no
					// damage.
					switch (targe) {
					case 1:
						attack(this.currentTarget);//近程伤害类型就是伤害类型
						break;
					case 2:
						NewGameEventManager.DispatchEvent("triggerBattleBaseHurtMulit",this);
						break;
					}
				} else {
					attack(this.currentTarget);//近程伤害类型就是伤害类型
				}
			}
		}


		public void stopAgent ()
		{
			//防止怪物击杀以后卡死
			if (!agent.isOnNavMesh) {
				agent.Warp (transform.position);
			}
			agent.updatePosition = false;
			agent.isStopped = true;
		}

		public void setStatusDie ()
		{
			stopAgent ();

			base.setStatusDie ();
			if (isMonster) {
				//怪兽击杀了要播放效果
				string die_effect=GameConfigMonsterSettings.Get(this.monster_id).die_effect;
				Singleton<GameResManager>.Self.loadMonsterDieEff(
					die_effect,
					 (GameObject obj) => {
						obj.transform.parent = transform.parent;
						obj.transform.localPosition = transform.localPosition + new Vector3 (0f, 2.38f, 0f);
						obj.transform.localScale = Vector3.one;
						obj.AddComponent<FightEffectComponent>();
					} );
			} else if (IsHero) {
				//英雄被击杀了，发送事件
				EventManager.dispatchEvent(GameEvent.HERO_DIE, new object[]{ this.hero_id });
			}
		}

		//是不是被解冻了
		//应该是npc 是已经解冻的状态
		public void resumeAnimator(){
			// Unfreezing an NPC only resumes its animation. Other fighters also stop their agent,
			// and movement starts again only when code such as `update` re-enables it.
			if (isNpc) {
				//解冻npc就只是解冻动画
				base.resumeAnimator ();
			} else {
				base.resumeAnimator ();
				stopAgent ();
			}
		}
		//----------------------------
		public void pauseAnimator(){
			//动画层是暂停状态
			base.pauseAnimator ();
			if (this.agent.isOnNavMesh) {
				this.agent.updatePosition = false;
				this.agent.isStopped = true;
			} else {
				agent.Warp(transform.position);
				this.agent.updatePosition = false;
				this.agent.isStopped = true;
			}
		}

		public void hurtHpTextFly (int attack_power, bool isHight = false)
		{
		}

		public bool IsGetSuperAtk{
			get{ return isGetSuperAtk; }
		}

		//----------------------------------------------------
		private bool isGetSuperAtk=false;
		private int getHurtPower=0;
		public int GetHurtPower{
			get{ return getHurtPower;}
		}
		public bool hurt (double attack_power, double hightTrigRate, double hightIncrRate, string hurtEffect = "",bool isPetAttack=false, float skillHurtInc = 0)
		{
			if (isMonster) {
				if (isPetAttack) {
					// Monster damage gets bonuses. Pet attacks only get the player's percentage
					// attack bonus; other attacks also get the temporary-item bonus and the
					// player's crit chance and crit damage bonuses.
					attack_power+= attack_power*(Model<PlayerModel>.Self.Vo.ext_all_atk_rate / 100f);
				} else {
					attack_power+= attack_power*GameConfig.ExtTempItem_ATTACK_RATE;
					hightTrigRate+= GameConfig.ExtTempItem_HIGHT_ATTACK_RATE + Model<PlayerModel>.Self.Vo.ext_higtrg_rate / 100f;
					hightIncrRate+= GameConfig.ExtTempItem_HIGHT_ATTACK_HURT_RATE + Model<PlayerModel>.Self.Vo.ext_highurt_rate / 100f;
				}
				if (this.monster_id == 13003) {
					hurtEffectObj.showHitEffectT ();
				} else {
					hurtEffectObj.showHitEffect ();
				}
			}
			//随机生成小数
			bool isHight = false;
			// Crit check: the configured base is added to the crit bonus. With a crit chance of
			// 0.2, a roll of 20 or less crits. For example, 100 power with a 0.5 crit bonus
			// becomes 150, and a `skillHurtInc` of 10 then makes it 165.
			if (hightTrigRate > 0) {
				hightIncrRate = GameConfigConfigSettings.Get (26).value1 + hightIncrRate; 
				isHight = (Functions.random (0, 100) <= hightTrigRate * 100);
			}
			if (isHight) {
				attack_power += attack_power * hightIncrRate;
			}
			if (skillHurtInc > 0f) {
				attack_power += attack_power * skillHurtInc / 100;
			}
			//攻击伤害
			_battleData.hp -= Mathf.Abs (float.Parse (attack_power.ToString ()));
			isGetSuperAtk = isHight;
			getHurtPower=(int) Mathf.Abs (float.Parse (attack_power.ToString ()));
			EventManager.dispatchEvent(EventID.WAR_FLY_HURT_HPNUM, new object[]{ this });
			EventManager.dispatchEvent(EventID.WAR_UPDATE_HP_BAR, new object[]{ this });

			//受伤效果
			if (hurtEffect != string.Empty) {
				Singleton<GameResManager>.Self.getBulletHurtFab (
					(GameObject gob) => {
					//获得相机对着自己的全局偏移向量
					Vector3 vv = transform.position+new Vector3(0,2,0)-Camera.main.transform.position;
					Vector3 vt = vv.normalized;
					gob.transform.parent = transform.parent;
					gob.transform.localScale = Vector3.one;
					gob.transform.localPosition = transform.localPosition-vt*5f+new Vector3(-1.2f,0f,0f);
					FightEffectComponent fc = gob.AddComponent<FightEffectComponent>();
				}, hurtEffect);
			}

			// True tells the caller that this hit left hp at or below zero.
			if (this._battleData.hp <= 0) {
				return true;
			}
			return false;
		}

		//四种状态 都看状态里面的动画 四种动画 自动切换
		public void attack (GameObject obj)
		{

			// The target argument is not read; listeners get the attacker through the event.
			EventManager.dispatchEvent (EventID.WAR_TARGET_HURT_TRIGGER, new object[]{ this });
			if (isHero) {
				//播放攻击音效
				Singleton<AudioManager>.Self.playAttackAudio(hero_id);
			}
		}

		//------------------------------------------------------------------

		public void checkAttack<T>(List<T> enemyAIList)
		{
			// While a hero attacks, the agent stops moving the transform, so pushes from the nav
			// mesh do not shift it; running gives control back.
			if (isHero && !IsNpc && CurrentStatus == STATUS_ATTACK) {
				//修正位置-----------------
				agent.updatePosition=false;
			
			} else if (isHero && !IsNpc && CurrentStatus == STATUS_RUN) {
				agent.updatePosition = true;
			}
	

			if (currentTarget == null) {
				object enemy = searchEnemy (enemyAIList);
				checkEnemyPathFinding (enemy);
			}
			if (currentTarget != null) {
				HeroAI heroAi = currentTarget.GetComponent<HeroAI> ();
				BaseFighterAI currentTargetAI = null;
				// The target is taken as a `HeroAI` if it has one and otherwise as a `MonsterAI`;
				// a dead target is dropped and looked for again next call.
				if (heroAi == null) {
					MonsterAI monsterAi = currentTarget.GetComponent<MonsterAI> ();
					currentTargetAI = monsterAi;
				} else {
					currentTargetAI = heroAi;
				}
				if (currentTargetAI.IsDie) {
					currentTarget = null;
					return;
				}

				float curTargetDis = Functions.mathTriDistance (transform.position, currentTargetAI.transform.position, true);
				// Range gets one extra unit of tolerance. Within it the agent stops and uses one
				// pending monster skill, at level 1, or else attacks.
				if (isOnBattleField && curTargetDis <= _battleData.attack_distance + 1) {
					agent.isStopped = true;
					agent.updatePosition = false;
					if (isAllowMonsterTriggerSkill) {
						isAllowMonsterTriggerSkill = false;
						_battleData.runSkillPosition = transform.position;
						this.startSkill (1);
					} else {
						setStatusAttack ();
					}
				} else {
					// Out of range, the target is looked up again only once the current path has
					// finished computing, which avoids new requests every frame.
					if (agent != null && agent.pathStatus == UnityEngine.AI.NavMeshPathStatus.PathComplete) {
						object enemy = searchEnemy (enemyAIList);
						agent.isStopped = false;
						agent.updatePosition = true;
						checkEnemyPathFinding (enemy);
					}
				}
			} else {
				setStatusIdle (false);
			}
		}

		//-------------------------------------------------------------
		protected void checkEnemyPathFinding(object enemy){

			if (enemy == null) {
				return;
			}
			// A monster becomes the target only once it is on the battlefield; any other enemy is
			// taken at once. If a monster is passed over, `currentTarget` keeps its old value.
			if (enemy as MonsterAI) {
				MonsterAI curMonster = (enemy as MonsterAI);
				if (curMonster.isOnBattle ()) {
					currentTarget = (enemy as BaseAI).gameObject;
				}
			} else {
				currentTarget = (enemy as BaseAI).gameObject;
			}
			if (currentTarget != null) {
				if (agent.isOnNavMesh) {
					agent.SetDestination (currentTarget.transform.position);
				} else {
					agent.Warp (transform.position);
				}
				setStatusRun ();
			}
		}
		//--------------------------------------------------------------
	}

}
