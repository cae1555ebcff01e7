/*
 * Holds one fighter's combat stats as public fields and derives effective attack and critical
 * values from them. Each derived property adds a temporary bonus only while its matching timer
 * field is above zero; nothing in this class counts those timers down. Global bonuses come from
 * Model<GameConfigTaskChengjiuModel>.Self and are read on every access.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
namespace Monster.Core
{
    public class BaseAIData
    {
        public float effect_hight;
        public bool isHero;
        public bool isMonster;
        public float attack_speed = 0;
        public double attack_power = 0;
        public bool isFar;
        public double attack_distance = 0;
        public float move_speed;
        public float hp;
        public double crtical_rate = 0;
        public double crtical_val = 0;
        public float hp_bar_height;
        public float fullHp;
        public bool isDie;
        public string bullet_name;
        public string bullet_hurt_name;
        public string skill_effect_hit;
        public string skill_effect_juqi;
        public float skillHurtInc;
        public int skill_id;
        public int skill_weapon_level;
        public GameConfigSkillBaseSetting skillConf;
        public float skill_cd_time; 
        public float skill_start_time;
        public Vector3 runSkillPosition = Vector3.zero;
        /// <summary>
        /// Scales the effective attack by the skill's hurt rate plus a global skill bonus, e.g. 150
        /// * (1.2 + 0.1) = 195; skillConf must be set first.
        /// </summary>
        public double AttackPowerSkill
        {
            get
            {
                return AttackPower * (skillConf.hurt_rate+Model<GameConfigTaskChengjiuModel>.Self.SkillNum);
            }
        }
        public double AttackPower
        {
            get
            {
                double power = 0;
                // With the buff active, attack_power 100 and tmp_attack_power 0.5 give 100 + 50 =
                // 150; without it, 100.
                if (tmp_attack_power_time > 0)
                {
                    power = tmp_attack_power * attack_power;
                }
                double ret = attack_power + power;
                double result = 0;
                result = ret;

                return result;
            }
        }
        /// <summary>
        /// Fraction added to attack_power while tmp_attack_power_time is positive.
        /// </summary>
        public double tmp_attack_power = 0;
        public double tmp_attack_power_time = 0;


        public double CrticalRate
        {
            get
            {

                double power = 0;
                if (tmp_crtical_rate_time > 0)
                {
                    power = tmp_crtical_rate* crtical_rate;
                }
                // E.g. rate 0.1, buff 0.5 and BjNum 0.05 give 0.1 + 0.05 + 0.05 = 0.2.
                return crtical_rate + power + Model<GameConfigTaskChengjiuModel>.Self.BjNum;
            }
        }

        public double CrticalVal
        {
            get
            {
                double power = 0;

                if (tmp_crtical_val_time > 0)
                {
                    power = tmp_crtical_val * crtical_val;
                }

                // The global bonus is scaled by the base crtical_rate, not the buffed CrticalRate.
                return crtical_val + power + crtical_rate * Model<GameConfigTaskChengjiuModel>.Self.BsNum;
            }
        }

        public double tmp_crtical_rate = 0;
        public double tmp_crtical_rate_time = 0;

        public double tmp_crtical_val = 0;
        public double tmp_crtical_val_time = 0;
        public bool isHightAtc = false;
        public double hightRate = 0;
        public double hightIncreRate = 0;
        public bool isAutoTriggerSkill;
    }
    
}
