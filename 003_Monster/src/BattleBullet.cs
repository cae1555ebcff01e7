/*
 * Moves a projectile each time update is called, either straight along a precomputed unit vector
 * or, when isParabola is set, first along an arc that later drops into slower straight flight.
 * fireTarget stores the target and calls setAngleAndDis, which fixes the start point, facing,
 * travel distance and direction; update then steps along that direction until the distance covered
 * nears fly_dis. On arrival a skill bullet just finishes; otherwise a missing or dead target makes
 * reSearchEnemy pick the nearest living unit and the bullet re-fires at it. When no re-fire
 * happens, it spawns the optional hurt effect, dispatches WAR_TARGET_HURT_TRIGGER with itself and
 * plays attack audio, and IsBoom and IsFinish report the end.
 */
using Monster;
using Monster.Core;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class BattleBullet : MonoBehaviour {

    /// <summary>
    /// 速度
    /// </summary>
    private float fly_speed = 20f;

    /// <summary>
    /// 伤害
    /// </summary>
    private double attack_power = 1;

    /// <summary>
    /// 距离
    /// </summary>
    private float fly_dis;



    public bool isPet;
    public bool isMonster;
    public bool isHero;
    public bool isSkillBullet;

    /// <summary>
    /// Extra yaw in degrees added to the firing angle in setAngleAndDis; on a skill bullet a
    /// non-zero value also changes how its path is computed.
    /// </summary>
    public float bulletAnglePy;

    public int skill_id;

	/// <summary>
	/// Selects the arc phase in update and the lower aim point in getHurtPosition.
	/// </summary>
	public bool  isParabola;


    public int pet_id;
    public int monster_id;
    public int hero_id;

    /// <summary>
    /// 神器
    /// </summary>
    int weaponLevel = 1;

    public double atkHightTriRate;
    public double atkHightIncRate;


    private GameObject _targetObj;
    private float angle;
    private Vector3 orginalPos;
    private bool isFinish;
    private Animator ani;

    public int WeaponLevel
    {
        get { return weaponLevel; }
        set { weaponLevel = value; }
    }

    public GameObject TargetObj
    {
        get { return _targetObj; }
        set { _targetObj = value; }
    }

    public string bulletName;
    public string bulletHurtName;

    protected bool isAttackMonster;

    /// <summary>
    /// Caches the Animator of an optional child named buff_jingbi; without that child ani stays
    /// null and pauseAnimator and resumeAnimator do nothing.
    /// </summary>
    void Awake()
    {
        if (transform.Find("buff_jingbi") != null)
        {
            ani = transform.Find("buff_jingbi").GetComponent<Animator>();
        }
    }

    public void resumeAnimator()
    {
        if (ani != null)
        {
            ani.speed = 1;
        }
    }

    /// <summary>
    /// Freezes the cached animator by setting its speed to zero; resumeAnimator sets it back to
    /// one.
    /// </summary>
    public void pauseAnimator()
    {
        if (ani != null)
        {
            ani.speed = 0;
        }
    }

    public double AttackPower
    {
        get
        {
            return attack_power;
        }
        set
        {
            attack_power = value;
        }
    }

    public bool IsFinish
    {
        get
        {
            return isFinish;
        }
    }

	
	/// <summary>
	/// Launch point that doParabola compares against to decide when the arc has covered half of the
	/// way to the target.
	/// </summary>
	public Vector3 startFirePosition;

    /// <summary>
    /// Stores the target and recomputes heading, distance and direction from the current position
    /// toward the target's hurt point.
    /// </summary>
    public void fireTarget(GameObject targetObj)
    {

        _targetObj = targetObj;

		Vector3 currentPos = getHurtPosition (targetObj);

        setAngleAndDis(transform.position, currentPos);

    }

    /// <summary>
    /// Aims above the target's position by part of its effect_hight, a third for arcs and half
    /// otherwise, e.g. effect_hight 6 gives +2 or +3 in y; the target must carry BaseFighterAI or
    /// the access throws.
    /// </summary>
    protected Vector3 getHurtPosition(GameObject currentTarget)
    {
		Vector3 currentPos ;

		BaseFighterAI ai = currentTarget.GetComponent<BaseFighterAI>();

		 
		if (isParabola) {
			currentPos = ai.transform.position + new Vector3 (0,ai._battleData.effect_hight/3,0);
		}else
		{
			currentPos = ai.transform.position + new Vector3 (0,ai._battleData.effect_hight/2,0);

		}

        return currentPos;
    }

    /// <summary>
    /// Returns the element nearest to this bullet that is neither dead nor at zero hp and is not
    /// debarObjAI, or null when none qualifies; each element is read through a BaseAI cast, so a
    /// non-BaseAI element throws.
    /// </summary>
    public object reSearchEnemy<T>(List<T> enemyAIList, object debarObjAI = null)
    {
        // Sentinel distance, so any nearer living candidate replaces it.
        float distance = 99999f;
        object tempAI = null;

        foreach (T baseAi in enemyAIList)
        {
            if ((baseAi as BaseAI)._battleData.isDie || (baseAi as BaseAI)._battleData.hp <= 0)
            {
                continue;
            }

            if (debarObjAI != null && (debarObjAI as BaseAI) == (baseAi as BaseAI))
            {
                continue;
            }

            float currentDis = (this.transform.position - (baseAi as BaseAI).transform.position).magnitude;


            // Strict less-than keeps the earlier entry when two candidates are equally near.
            if (currentDis < distance)
            {
                distance = currentDis;

                tempAI = baseAi;
            }
        }

        return tempAI;
    }

    public bool IsAttackMonster
    {
        get
        {
            return isAttackMonster;
        }
        set
        {
            isAttackMonster = value;
        }
    }

	//the bullet is reach to the fire Hurt position.
	private bool isBoom;
	public bool IsBoom
    {
        get
        {
            return isBoom;
        }
    }

	//bullet fly to target state.
	private bool isParabolaDown;

	private bool isInitParabola;

	//the vertical speed of buller.
	private float verticalSpeed;

	private const float parabolaG = 15f; //the G  of acceleration=15
	private float Parabolaspeed =10f; //the hori speed of buller.

	private int parabolaXXI;

	/// <summary>
	/// Runs one arc step per frame: with no target it ends the arc phase; otherwise it re-aims at
	/// the target, switches to straight descent through fireTarget once half the way is covered,
	/// and else moves forward at Parabolaspeed and upward at the launch vertical speed minus one
	/// frame of gravity.
	/// </summary>
	void doParabola()
	{

		if (this.TargetObj == null) {
			isParabolaDown = true;
			return;
		}

		//the distance from buller to target position.
		float distanceToTarget = Vector3.Distance(this.transform.position, TargetObj.transform.position); 

		// Half the flight time is spent rising, so the launch vertical speed is gravity times that
		// half, e.g. 20 units at speed 10 gives 2 s, 1 s up, vertical speed 15.
		float time = distanceToTarget / this.Parabolaspeed;

		float needUpTime,needDownTime;

		needUpTime = needDownTime = time / 2;

		verticalSpeed = parabolaG *needUpTime;

		this.transform.LookAt (TargetObj.transform.position);

		// Halfway test: with 20 units from launch point to target, descent starts once the bullet
		// is at least 10 units from the launch point.
		if (Vector3.Distance (startFirePosition, TargetObj.transform.position) <= Vector3.Distance (startFirePosition, this.transform.position) * 2) {
			isParabolaDown = true;
			// Recomputes direction and distance from the current position, so update flies the
			// rest straight at the slower descent speed.
			fireTarget (TargetObj);
			return;
		}

		float a_time = 0; 

		a_time += Time.deltaTime;

		// the subtraction between verticalspeed and up-accleration*time
		float curVerticalSpeed = verticalSpeed - parabolaG * a_time; 

		// Both moves are in world space along the bullet's own forward and up axes after LookAt,
		// which bends the path into an arc.
		this.transform.Translate (this.transform.forward * this.Parabolaspeed * Time.deltaTime, Space.World);

		this.transform.Translate(this.transform.up * curVerticalSpeed * Time.deltaTime, Space.World);
		
	}

	/// <summary>
	/// Sets the launch vertical speed and facing on the first arc frame; TargetObj must already be
	/// set or the distance read throws.
	/// </summary>
	void InitParabola()
	{     
		float distanceToTarget = Vector3.Distance(this.transform.position, TargetObj.transform.position);

		float time = distanceToTarget / this.Parabolaspeed;

		float needUpTime,needDownTime;

		needUpTime = needDownTime = time / 2;

		verticalSpeed = parabolaG *needUpTime;

		this.transform.LookAt(TargetObj.transform.position);           

		isParabolaDown = false;
	}


    /// <summary>
    /// Unity does not call this method itself, so the owner must call it every frame; the arc phase
    /// runs first and returns early until isParabolaDown is set.
    /// </summary>
    public void update()
    {
		if (isParabola && !isParabolaDown) {
			if (!isInitParabola) {
				isInitParabola = true;

				InitParabola();

			} else {
				doParabola();
			}
			return;
		}




        // Straight speed is fly_speed units per second scaled by frame time; after an arc it drops
        // to fly_speed / 2.5, e.g. 20 becomes 8.
        float speed = Time.deltaTime / 1f * fly_speed;

		if (isParabolaDown) {
			speed = Time.deltaTime / 1f * (fly_speed/2.5f);
		}

        // The next position is computed before the arrival check and applied at the end only when
        // the bullet has not arrived.
        Vector3 v3 = unitV * speed + transform.position;

        object tempAI = null;

        // Arrival test: the bullet counts as arrived once the distance covered from orginalPos
        // exceeds fly_dis minus one, e.g. with fly_dis 10 it stops after 9 units.
        if (fly_dis - 1 < (orginalPos - transform.position).magnitude)
        {


            // Skill bullets finish on arrival with no retargeting, hurt effect, event or audio.
            if (isSkillBullet)
            {
                // don't search any object
                isBoom = true;

                isFinish = true;

                return;
            }



            // For a missing or zero-hp target, heroes are searched unless isAttackMonster is set,
            // in which case monsters are; a found unit restarts the flight toward it.
            if (TargetObj == null || TargetObj.GetComponent<BaseFighterAI>().Hp <= 0)
            {
                if (!isAttackMonster)
                {

                    tempAI = reSearchEnemy(Battle.heroAIList);
                }
                else
                {
                    tempAI = reSearchEnemy(Battle.monsterAIList);
                }

                if (tempAI != null)
                {
                    // Re-firing resets orginalPos and fly_dis, so the arrival test starts over
                    // from the current position.
                    fireTarget((tempAI as BaseAI).gameObject);
                    return;
                }
                else
                {
                    isBoom = true;

                    isFinish = true;
                }
            }
            else
            {
                isBoom = true;

                isFinish = true;
            }

            // Every arrival that does not re-fire ends here marked finished, whether or not a
            // living target remains.
            isBoom = true;

            isFinish = true;

            // The hurt effect loads through a callback, so TargetObj is checked again inside it;
            // with a target the effect sits at the target's hurt point under the target's parent,
            // and it gets FightEffectComponent with triggerFinishAniTime 1 either way.
            if (bulletHurtName != string.Empty)
            {
                GameResManager.Self.getBulletHurtFab((GameObject gob) => {
                    if (TargetObj != null)
                    {

                        gob.transform.parent =  TargetObj.transform.parent;

						gob.transform.position = getHurtPosition(TargetObj);

                        FightEffectComponent fightCom = gob.AddComponent<FightEffectComponent>();
                        fightCom.triggerFinishAniTime = 1;
                    }
                    else
                    {
                        FightEffectComponent fightCom = gob.AddComponent<FightEffectComponent>();
                        fightCom.triggerFinishAniTime = 1;
                    }
                }, bulletHurtName);
            }

			// The hit is reported by WAR_TARGET_HURT_TRIGGER with this shot as its argument.
			FrameWork.Core.EventManager.dispatchEvent(EventID.WAR_TARGET_HURT_TRIGGER, new object[]{this});

            // Hero bullets play attack audio by hero_id, pet bullets play id 0, and monster
            // bullets play nothing.
            if (isMonster)
            {

            }
            else if (isHero)
            {
                AudioManager.Self.playAttackAudio(hero_id);
            }
            else if (isPet)
            {

                AudioManager.Self.playAttackAudio(0);
            }

            return;
        }

        transform.position = v3;
    }

    /// <summary>
    /// 单位向量
    /// </summary>
    private Vector3 unitV;

    /// <summary>  
    /// 计算X,Y距离差获得角度  
    /// </summary>  

    public void setAngleAndDis(Vector3 curr, Vector3 target)
    {

        // Records the current position as orginalPos and yaws the bullet to the angle from curr to
        // target plus bulletAnglePy; fly_dis and unitV come from orginalPos to the hurt point
        // recomputed from _targetObj, so _targetObj must be set first.
        orginalPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        angle = Functions.mathTriangle(curr, target, true) + bulletAnglePy;

        transform.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));

        Vector3 hurtPos = getHurtPosition(_targetObj);
        Vector3 disVector = hurtPos - orginalPos;
        fly_dis = disVector.magnitude;

        unitV = disVector.normalized;

        // A skill bullet with an angle offset instead takes its direction and distance from the
        // point Functions.mathDirectForAngle returns for its heading and fly_dis + 5.
        if (isSkillBullet && bulletAnglePy != 0)
        {

            Vector3 hurtPosEx = Functions.mathDirectForAngle(transform.position, angle, fly_dis + 5, 2);
            disVector = hurtPosEx - orginalPos;
            fly_dis = disVector.magnitude;

            unitV = disVector.normalized;

        }

    }

}
