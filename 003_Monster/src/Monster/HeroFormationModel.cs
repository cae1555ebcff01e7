using System.Collections.Generic;
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 英雄队形信息
    /// </summary>
    public class HeroFormationModel : Model<HeroFormationModel>
    {
        public HeroFormationModel()
        {

        }

        public HeroFormatVo Vo
        {
            get
            {
                if (_firstVo == null)
                {
                    _firstVo = new HeroFormatVo();
                }
                return _firstVo as HeroFormatVo;
            }
        }
        /// <summary>
        /// 获取英雄站位
        /// </summary>
        public Dictionary<int, int> getHeroFormat()
        {
            // Seats 1 to 4 map to hero ids parsed from strings; an empty or non-numeric seat
            // throws FormatException.
            return new Dictionary<int, int>()
            {
                {1,int.Parse(Vo.seat1)},
                {2,int.Parse(Vo.seat2)},
                {3,int.Parse(Vo.seat3)},
                {4,int.Parse(Vo.seat4)}
            };
        }


        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            // Tells listeners to redraw seats after the base class has stored the new data.
            sendEvent(E_Cmd.refreshHeroSeat);
        }
    }

    /// <summary>
    /// 英雄额外装备加成数据
    /// </summary>
    public class HeroEquipExtData
    {
        /// <summary>
        /// 攻击力加成百分比
        /// </summary>
        public float atk_pec;
        /// <summary>
        /// 攻击力Lv数值加成
        /// </summary>
        public float atk_lvl;
        /// <summary>
        /// 暴击伤害百分比
        /// </summary>
        public float crit_pec;
        /// <summary>
        /// 暴击伤害Lv数值
        /// </summary>
        public float crit_lvl;
        /// <summary>
        /// 暴击概率百分比
        /// </summary>
        public float crit_hit_pec;
        /// <summary>
        /// 暴击概率Lv数值
        /// </summary>
        public float crit_hit_lvl;
        /// <summary>
        /// 技能伤害百分比
        /// </summary>
        public float skill_pec;
        /// <summary>
        /// 技能伤害Lv数值
        /// </summary>
        public float skill_lvl;
    }

    /// <summary>
    /// 战斗相关数据
    /// </summary>
    public class HeroFightData
    {
        /// <summary>
        /// 移动速度
        /// </summary>
        public float speed;
        /// <summary>
        /// 英雄血量
        /// </summary>
        public int hero_hp;
        /// <summary>
        /// 行动速度
        /// </summary>
        public float move_speed;
        /// <summary>
        /// 攻击力
        /// </summary>
        public long attack_power;
        /// <summary>
        /// 英雄方当前最大伤害
        /// </summary>
        public double hightAtkPower;
        /// <summary>
        /// 最大伤害系数
        /// </summary>
        public double hightAtkRate;
        /// <summary>
        /// 影响范围
        /// </summary>
        public double atk_distance;
        /// <summary>
        /// 技能伤害计算系数
        /// </summary>
        public double skillPower;
        /// <summary>
        /// 是否是远程攻击
        /// </summary>
        public bool isFar;
        /// <summary>
        /// 头顶血条位置
        /// </summary>
        public float hp_bar_high;
        /// <summary>
        /// 特效播放位置
        /// </summary>
        public float effect_hight;

        public HeroEquipExtData equipExtData;

        /// <summary>
        /// 子弹特效-开始
        /// </summary>
        public string bullet_effect;
        /// <summary>
        /// 子弹特效-结束
        /// </summary>
        public string bullet_hurt_effect;

        /// <summary>
        /// 技能ID
        /// </summary>
        public int skill_id;

        public AppSettings.GameConfigSkillBaseSetting skillConf;

        /// <summary>
        /// 技能额外加成后的值
        /// </summary>
        public double SkillPower
        {
            get
            {
                // Adds the flat level bonus straight to the coefficient, not as a percentage.
                // equipExtData must be set or this throws.
                return skillPower + equipExtData.skill_lvl;
            }
        }

        /// <summary>
        /// 暴击伤害率额外加成后的值
        /// </summary>
        public double HightAtkPower
        {
            get
            {
                // Uses crit_hit_lvl, so 20 adds 0.2.
                return (hightAtkPower + equipExtData.crit_hit_lvl / 100f);
            }
        }

        /// <summary>
        /// 暴击率额外加成后的值
        /// </summary>
        public double HightAtkRate
        {
            get
            {
                // Uses crit_lvl, so 20 adds 0.2.
                return (hightAtkRate + equipExtData.crit_lvl / 100f);
            }
        }

        /// <summary>
        /// 攻击力额外加成后的值
        /// </summary>
        public float AttackPower
        {
            get
            {
                // The base attack is raised by the player percent plus the achievement bonus.
                // Example: 1000 with a player rate of 10 and an AtkNum of 0.05 gives 1000 + 150 =
                // 1150. The cast to long drops the fraction.
                long petbasePower = attack_power + (long)(attack_power * ((Model<PlayerModel>.Self.Vo.ext_attack_rate / 100f) + Model<GameConfigTaskChengjiuModel>.Self.AtkNum));
                float usePetPower = Model<PetModel>.Self.getExtFightPowerForHeor();
                // Pet and equipment bonuses both scale the raised base and are added, not
                // multiplied. With 1150, pet 0.1 and atk_lvl 20, the result is 1150 + 115 + 230 =
                // 1495.
                float value = petbasePower + usePetPower * petbasePower + petbasePower * (equipExtData.atk_lvl / 100f);
                return value;
            }
        }

        /// <summary>
        /// 获取伤害权值
        /// </summary>
        /// <returns></returns>
        public long Power
        {
            get
            {
                // Uses the raw fields, not HightAtkRate or HightAtkPower, so the equipment crit
                // bonuses are left out here.
                double basecirt = hightAtkRate + (hightAtkRate * Model<PlayerModel>.Self.Vo.ext_higtrg_rate / 100d);
                double basecirtApow = hightAtkPower + (hightAtkPower * Model<PlayerModel>.Self.Vo.ext_highurt_rate / 100d);
                // The crit terms keep their fractions and the sum is cast to long. With AttackPower
                // 1495, basecirt 0.3 and basecirtApow 1.5, the result is 4 * 1495 * 2.8 = 16744.
                long power = (long)(4 * (long)AttackPower * (1 + basecirt + basecirtApow));
                return power;
            }
        }
    }
}
