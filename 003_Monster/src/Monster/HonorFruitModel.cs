/*
 * Holds the current bet state of a fruit slot game: the loaded FruitCfg, the chosen stake index
 * and line count, and gold and line levels persisted in GamePlayerPrefs. The stake properties read
 * Cfg.betLvel_Stake, not the class's own betLvel_Stake field, so Cfg must be assigned before
 * either property is read.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using DG.Tweening;

namespace Monster
{
    public class HonorFruitModel : Model<HonorFruitModel>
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
            // These keys carry the LuckyFruitModel prefix and match the ones LuckyFruitModel uses,
            // so both models read and write the same saved values. A key never saved reads as 0.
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
                // Example: stakes 10, 20 and 50 with CurStakeNum 1 and CurLineNum 3 give 60;
                // CurStakeNum must be a valid index into Cfg.betLvel_Stake.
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
