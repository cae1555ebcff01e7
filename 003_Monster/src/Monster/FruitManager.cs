/*
 * Singleton that owns the one FruitModel and fills its 15-cell RandReward grid with weighted
 * random fruit indices. It also totals the payout odds for the first paylines against that grid.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    public class FruitManager : Singleton<FruitManager>
    {

        private FruitModel fruitModel;
      
        private FruitManager()
        {
            fruitModel = new FruitModel();
            fruitModel.Init();
        }

        //随机水果
        private int RandFruit(int[] precent)
        {
            // Weighted pick, for example with weights {5,3,2}: sum 10, and Random.Range on ints
            // excludes the maximum, so the roll is 0..9. A roll of 6 fails 6<5, drops to 1, passes
            // 1<3, and returns 1. When every weight is 0, no check passes and the last index is
            // returned.
            int sum = 0;
            for (int i = 0; i < precent.Length; i++)
            {
                sum += precent[i];
            }
            int randPrecent = Random.Range(0, sum);
            for (int i = 0; i < precent.Length; i++)
            {
                if (randPrecent < precent[i])
                {
                    return i;
                }
                randPrecent -= precent[i];
            }
            return precent.Length - 1;
        }

        /// <summary>
        /// 随机奖励
        /// </summary>
        /// <returns></returns>
        public int[] GenRandomReward()
        {
            // All 15 cells use the first betLv_Line's weights; the model's own array is filled and
            // returned, so each call overwrites the previous result.
            for (int i = 0; i < 15; i++)
            {
                int v = RandFruit(fruitModel.Cfg.betLv_Line[0].line);
                fruitModel.RandReward[i] = v;
            }
            return fruitModel.RandReward;
        }

        /// <summary>
        /// 计算奖励
        /// </summary>
        /// <param name="lineNum"></param>
        /// <returns></returns>
        public int CalcLineOdds(int lineNum)
        {
            // For each of the first lineNum paylines and each odds entry, counts the payline's
            // cells whose value equals id-1 and adds val[count]. For example, an entry with id 3
            // on cells holding 2,2,5 adds val[2]. A count of zero still adds val[0], so each val
            // needs one more entry than the payline has cells.
            fruitModel.CurOdds = 0;
            for (int a = 0; a < lineNum; ++a)
            {
                foreach (BetOdds item in fruitModel.Cfg.bet_odds)
                {
                    int totalOdd = 0;
                    for (int x = 0; x < fruitModel.Cfg.bet_lineType[a].type.Length; ++x)
                    {
                        int pos = fruitModel.Cfg.bet_lineType[a].type[x];
                        if (fruitModel.RandReward[pos] == item.id -1)
                        {
                            totalOdd += 1;
                        }
                    }
                    fruitModel.CurOdds += item.val[totalOdd];
                }
            }
            return fruitModel.CurOdds;
        }


        public FruitModel GetFruitModel()
        {
            return fruitModel;
        }
    }
}
