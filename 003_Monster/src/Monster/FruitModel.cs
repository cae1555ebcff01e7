/*
 * Serializable config types for the fruit game, plus FruitModel. FruitModel holds the current line
 * count, the stake level, the last spin grid and its odds. It stores the stake level and line
 * count in GamePlayerPrefs.
 */
using UnityEngine;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
    [System.Serializable]
    public class FruitCfg
    {
        public int[] betLvel_Stake; // 档位下注额
        public List<BetLvLine> betLv_Line;
        public List<BetOdds> bet_odds; //奖励赔率
        public List<BetLineType> bet_lineType;    //连线类型
    }

    [System.Serializable]
    public class BetLvLine
    {
        /// <summary>
        /// Per-fruit weights, indexed by fruit index, fed to FruitManager's weighted pick.
        /// </summary>
        public int[] line;
    }

    [System.Serializable]
    public class BetOdds
    {
        public int id;
        public string name;
        public string icon;
        /// <summary>
        /// Indexed by how many cells of one payline match this fruit.
        /// </summary>
        public int[] val;
    }
    [System.Serializable]
    public class BetLineType
    {
        /// <summary>
        /// Cell indices into the 15-entry RandReward grid; FruitView numbers cells as row*5 +
        /// column.
        /// </summary>
        public int[] type;
    }

    public class FruitPickItem
    {

        /// <summary>
        /// Row*5 + column, the same numbering RandReward and payline types use.
        /// </summary>
        public int index;    // 在视野中的索引
        public Picker.MassivePickerItem pickitem;    //滚动的objitem
        public int fruitId;  //水果id
        public UnityEngine.UI.Image icon;
    }

    public class FruitModel : Model<FruitModel>
    {
        /// <summary>
        /// The stake getters and FruitManager read from this config object.
        /// </summary>
        public FruitCfg Cfg;
        public int[] betLvel_Stake; // 档位下注额
        public List<BetLvLine> betLv_Line;
        public List<BetOdds> bet_odds; //奖励赔率
        public List<BetLineType> bet_lineType;    //连线类型
        public int CurLineNum = 1;
        public int CurStakeNum = 0;

        public int CurOdds = 0;
        /// <summary>
        /// Three rows of five reels, one fruit index per cell.
        /// </summary>
        public int[] RandReward = new int[15];

        public void Init()
        {
            
        }

        //设置记录当前档次
        public void saveCurrentGoldLevel(int currLine)
        {
            GamePlayerPrefs.SetInt("FruitModel_saveCurrentGoldLevel", currLine);
        }
        //获取记录当前档次
        public int getCurrentGoldLevel()
        {
            // A stored 0 or missing key becomes level 1. If that level's VIP requirement is above
            // the player's VIP level, it also falls back to 1.
            int curr = GamePlayerPrefs.GetInt("FruitModel_saveCurrentGoldLevel", 0);
            if (curr == 0)
            {
                curr = 1;
            }
            var bet = AppSettings.GameConfigFriutBetSettings.Get(curr);
            if (bet.vip_lvl > PlayerModel.Self.Vo.VipLv)
            {
                curr = 1;
            }
            return curr;
        }

        //设置记录当前线条数
        public void saveCurrentLineLevel(int currLine)
        {
            GamePlayerPrefs.SetInt("FruitModel_saveCurrentLineLevel", currLine);
        }
        //获取记录当前线条数
        public int getCurrentLineLevel()
        {
            // Returns 0 when nothing has been stored.
            return GamePlayerPrefs.GetInt("FruitModel_saveCurrentLineLevel", 0);
        }

        //------------数据-----------
        //总下注额
        public int TotalStake
        {
            get
            {
                // For example, a stake of 100 at level CurStakeNum with 3 lines gives 300;
                // CurStakeNum must index betLvel_Stake.
                return Cfg.betLvel_Stake[CurStakeNum] * CurLineNum;
            }
        }
        //当前下注额
        public int CurBetStake
        {
            get
            {
                return Cfg.betLvel_Stake[CurStakeNum];
            }
        }

    }
}
