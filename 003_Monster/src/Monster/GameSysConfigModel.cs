/*
 * Gives named access to system parameter rows, each property bound to a fixed id: 1 to 11, 13 to
 * 17, and 100. Every property goes through getVo. getVo prefers a value already stored in the
 * model, then falls back to the AppSettings parameter table, and otherwise returns an empty
 * GameSysConfigVo, so callers never get null.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 配置表数据: 系统参数配置
    /// </summary>
    public class GameSysConfigModel : Model<GameSysConfigModel>
    {
        public GameSysConfigVo WeChatConf
        {
            get { return getVo(1); }
        }
        public GameSysConfigVo QQConf
        {
            get { return getVo(2); }
        }
        public GameSysConfigVo MAdsReward
        {
            get { return getVo(3); }
        }
        public GameSysConfigVo MAdsLimit
        {
            get { return getVo(4); }
        }
        public GameSysConfigVo BAdsReward
        {
            get { return getVo(5); }
        }
        public GameSysConfigVo BAdsLimit
        {
            get { return getVo(6); }
        }
        public GameSysConfigVo AdsVip
        {
            get { return getVo(7); }
        }
        public GameSysConfigVo AdsParamA
        {
            get { return getVo(8); }
        }

        public GameSysConfigVo AdsParamB
        {
            get { return getVo(9); }
        }

        public GameSysConfigVo AdsParamC
        {
            get { return getVo(10); }
        }

        public GameSysConfigVo AdsMergePetLv
        {
            get { return getVo(11); }
        }

        public GameSysConfigVo AdsBuyPetLv
        {
            // This property reads id 13. No property here reads id 12.
            get { return getVo(13); }
        }

        public GameSysConfigVo AdsMonosterRate
        {
            get { return getVo(14); }
        }

        public GameSysConfigVo AdsBuyPetLimit
        {
            get { return getVo(15); }
        }

        public GameSysConfigVo AdsMonnsterLimit
        {
            get { return getVo(16); }
        }

        public GameSysConfigVo AdsWight
        {
            get { return getVo(17); }
        }

        public GameSysConfigVo CtrlEffect
        {
            get { return getVo(100); }
        }

        /// <summary>
        /// Stored values take priority over the static settings table. Fallback objects are built
        /// fresh on every call and are not stored, so changes made to them are lost.
        /// </summary>
        private GameSysConfigVo getVo(int id)
        {
            if (BaseVos.ContainsKey(id))
            {
                return BaseVos[id] as GameSysConfigVo;
            }
            // Used only when the id is not among the stored values.
            AppSettings.GameConfigConfigParSetting conf = AppSettings.GameConfigConfigParSettings.Get(id);
            GameSysConfigVo vo = new GameSysConfigVo();
            if (conf == null)
            {
                // An id unknown to both sources yields a default vo rather than null, so callers
                // such as the .value read in GetRewardModel do not hit a null reference.
                return vo;
            }
            vo.value = conf.value;
            vo.desc = conf.desc;
            vo.id = conf.ID;
            return vo;
        }
    }
}
