/*
 * Sums the attack, hit, crit and skill bonuses of every achievement ("honor") task whose reward
 * has been claimed. The sums are computed lazily: the first read of any bonus property runs
 * reflushData once, and later reads reuse the cached totals until reflushData is called again.
 * Each property returns its raw total divided by 100.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 配置表数据: 成就加成配置
    /// </summary>
    public class GameConfigTaskChengjiuModel : Model<GameConfigTaskChengjiuModel>
    {
        private double atkNum = 0;
        private double bsNum = 0;
        private double bjNum = 0;
        private double skillNum = 0;
        /// <summary>
        /// Guards the one-time lazy computation. reflushData itself does not set it, so an explicit
        /// early call is simply followed by one more recomputation on the first read.
        /// </summary>
        private bool isInit = false;

        public GameConfigTaskChengjiuModel()
        {

        }

        private void checkInit()
        {
            if (!isInit)
            {
                // The flag is set before reflushData runs, so a failure inside it is not retried
                // on later reads.
                isInit = true;
                reflushData();
            }
        }
        /// <summary>
        /// 攻击力加成
        /// </summary>
        public double AtkNum
        {
            get
            {
                checkInit();
                // Configured values are summed as whole percentages and read as fractions. For
                // example, claimed atk_add values of 10 and 15 give 0.25.
                return (atkNum / 100);
            }
        }
        /// <summary>
        /// 命中加成
        /// </summary>
        public double BsNum
        {
            get
            {
                checkInit();
                return (bsNum / 100);
            }
        }
        /// <summary>
        /// 暴击加成
        /// </summary>
        public double BjNum
        {
            get
            {
                checkInit();
                return (bjNum / 100);
            }
        }

        public double SkillNum
        {
            get
            {
                checkInit();
                return (skillNum / 100);
            }
        }
        /// <summary>
        /// 计算全部加成
        /// </summary>
        public void reflushData()
        {
            // The totals are reset here, so every call sums the claimed bonuses from zero.
            atkNum = 0;
            bsNum = 0;
            bjNum = 0;
            skillNum = 0;
            foreach (AppSettings.GameConfigTaskChengjiuSetting setting in AppSettings.GameConfigTaskChengjiuSettings.GetAll())
            {
                // Claim state comes from UserTaskModel for the same setting ID under the "honor"
                // category, so that model must already hold the user's tasks when the totals are
                // computed.
                UserTaskInfoVo taskInfoVo = Model<UserTaskModel>.Self.getTaskInfo(setting.ID, "honor");
                if (taskInfoVo.isGetReward)
                {
                    atkNum += setting.atk_add;
                    bsNum += setting.hit_add;
                    bjNum += setting.crit_add;
                    skillNum += setting.skill_add;
                }
            }
        }
    }
}
