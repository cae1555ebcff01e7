/*
 * Holds the current bet state of a fruit slot game: the FruitCfg, a stake index, a line count and
 * a 15-slot RandReward buffer, with gold and line levels persisted in GamePlayerPrefs. TotalStake
 * multiplies the stake at CurStakeNum in Cfg.betLvel_Stake by CurLineNum, so Cfg must be loaded
 * and CurStakeNum in range before either stake property is read.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class LuckyFruitModel : Model<LuckyFruitModel>
    {
        public FruitCfg Cfg;
        public int[] betLvel_Stake;
        public List<BetLvLine> betLv_Line;
        public List<BetOdds> bet_odds;
        public List<BetLineType> bet_lineType;
        public int CurStakeNum;
        public int CurOdds;
        public int CurLineNum = 1;
        public int[] RandReward = new int[15];

        public void Init()
        {
        }
        public void saveCurrentGoldLevel(int currLine)
        {
            // These are the same key strings HonorFruitModel uses, so values saved here are shared
            // with it; a missing key reads as 0.
            GamePlayerPrefs.SetInt("LuckyFruitModel_saveCurrentGoldLevel", currLine);

        }
        public int getCurrentGoldLevel()
        {
            return GamePlayerPrefs.GetInt("LuckyFruitModel_saveCurrentGoldLevel", 0);
        }
        public void saveCurrentLineLevel(int currLine)
        {
            GamePlayerPrefs.SetInt("LuckyFruitModel_saveCurrentLineLevel", currLine);

        }
        public int getCurrentLineLevel()
        {
            return GamePlayerPrefs.GetInt("LuckyFruitModel_saveCurrentLineLevel", 0);
        }
      
        public int TotalStake
        {
            get
            {
                return Cfg.betLvel_Stake[CurStakeNum] * CurLineNum;
            }
        }
        public int CurBetStake
        {
            get
            {
                return Cfg.betLvel_Stake[CurStakeNum];
            }
        }
    }
   
}
