/*
 * Holds the lucky fruit game state and keeps the player's chosen line count and bet level across
 * sessions in GamePlayerPrefs. Vo creates an empty UserFruitVo on first read. Reading the bet
 * level checks the saved value against the player's VIP level, so a level the player can no longer
 * use falls back to 1.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 幸运摇数据
    /// </summary>
    public class GoodLuckyModel : Model<GoodLuckyModel>
    {
        public GoodLuckyModel()
        {

        }

        public UserFruitVo Vo
        {
            get
            {
                if (_firstVo == null)
                {
                    _firstVo = new UserFruitVo();
                }
                return _firstVo as UserFruitVo;
            }
        }
        /// <summary>
        /// 保存当前线数的等级
        /// </summary>
        /// <param name="currLine"></param>
        public void saveCurrentLineLevel(int currLine)
        {
            // Stored under a fixed key, so one value is shared by all sessions on the device.
            GamePlayerPrefs.SetInt("GoodLuckyModel_line", currLine);
        }
        /// <summary>
        /// 获得当前线数等级
        /// </summary>
        /// <returns></returns>
        public int getCurrentLineLevel()
        {
            // The default 0 is returned unchanged when nothing was saved.
            int currLine = GamePlayerPrefs.GetInt("GoodLuckyModel_line", 0);
            return currLine;
        }
        /// <summary>
        /// 保存当前赌注等级
        /// </summary>
        /// <param name="goldLv"></param>
        public void saveCurrentGoldLevel(int goldLv)
        {
            GamePlayerPrefs.SetInt("GoodLuckyModel_gold", goldLv);
        }
        /// <summary>
        /// 获得当前赌注等级
        /// </summary>
        /// <returns></returns>
        public int getCurrentGoldLevel()
        {
            int currGoldLv = GamePlayerPrefs.GetInt("GoodLuckyModel_gold", 0);
            // 0 means no saved choice, and bet levels start at 1.
            if (currGoldLv == 0)
            {
                currGoldLv = 1;
            }
            AppSettings.GameConfigGoodluckChickfriutBetSetting info = AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(currGoldLv);
            // A saved level that needs more VIP than the player has resets to 1. For example,
            // saved level 4 with vip_lvl 3 and player VIP 2 gives 1. The settings lookup must find
            // a row for the saved level.
            if (info.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {
                currGoldLv = 1;
            }
            return currGoldLv;
        }
    }
}
