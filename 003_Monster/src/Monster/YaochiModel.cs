/*
 * Keeps the player's Yaochi betting state: five bet levels clamped to 1..11, a skip-animation
 * flag, the last result grid and the last reward list, all mirrored in PlayerPrefs. The
 * constructor restores that state and subscribes to the all-slot and single-slot bet change
 * events. Both change handlers ignore input while the controller is running and block any raise
 * whose total cost exceeds the VIP cap. getYaochiResult checks the bet and the player's coins,
 * sends the five levels to the server and, on success with the view open, saves the round from
 * YaochiResultModel before showing it.
 */
using System;
using System.Collections.Generic;
using AppSettings;
using UnityEngine;
using FrameWork;
namespace Monster
{
    public class YaochiModel : FrameWork.Model<YaochiModel>
    {
        /// <summary>
        /// Number of entries in the three reward lists; persisted so the constructor knows how many
        /// reward keys to read back.
        /// </summary>
        public int lastRewardCount;
        public List<int> lastResult;        // 上次结果
        /// <summary>
        /// lastRewardId, lastRewardIdNum and lastRewardIdGold are parallel: index i in each
        /// describes the same reward.
        /// </summary>
        public List<int> lastRewardId;      // 上次奖励ID
        public List<int> lastRewardIdNum;   // 上次奖励ID对应倍率
        /// <summary>
        /// Held as long but persisted through int PlayerPrefs, so values pass through an int cast
        /// on save.
        /// </summary>
        public List<long> lastRewardIdGold; // 上次奖励ID 得到的金币数

        /// <summary>
        /// Bounds applied by getTargetNum to every bet level.
        /// </summary>
        private int maxLv = 11;
        private int miniLv = 1;

        /// <summary>
        /// Start at 2; getYaochiResult refuses to bet when all five slots are at level 1.
        /// </summary>
        private int bet1Lv = 2;
        private int bet2Lv = 2;
        private int bet3Lv = 2;
        private int bet4Lv = 2;
        private int bet5Lv = 2;
        /// <summary>
        /// 0 or 1 as stored by saveSkipMark2Local; no range check is applied.
        /// </summary>
        private int skipAnim = 0;


        public YaochiModel() : base()
        {
            lastResult = new List<int>();
            lastRewardId = new List<int>();
            lastRewardIdNum = new List<int>();
            lastRewardIdGold = new List<long>();
            // Subscribed once here, so bet changes arrive only through changeAllBetNum and
            // changeSingleBetNum.
            onEvent(E_Cmd.YAOCHI_BET_CHANGE_ALL, changeAllBetNum);
            onEvent(E_Cmd.YAOCHI_BET_CHANGE_SINGLE, changeSingleBetNum);

            // Assigned through the properties, so each restored level is clamped, written back to
            // PlayerPrefs and pushed to an open view. returnDefault turns a stored 0 or 1 into 2;
            // a stored 15 becomes 11 after clamping.
            Bet1Lv = returnDefault(PlayerPrefs.GetInt("YaochiModel_bet1Lv", bet1Lv));
            Bet2Lv = returnDefault(PlayerPrefs.GetInt("YaochiModel_bet2Lv", bet2Lv));
            Bet3Lv = returnDefault(PlayerPrefs.GetInt("YaochiModel_bet3Lv", bet3Lv));
            Bet4Lv = returnDefault(PlayerPrefs.GetInt("YaochiModel_bet4Lv", bet4Lv));
            Bet5Lv = returnDefault(PlayerPrefs.GetInt("YaochiModel_bet5Lv", bet5Lv));

            skipAnim = PlayerPrefs.GetInt("YaochiModel_skipAnim", skipAnim);

            // Must be read before the reward loop below, which uses it as its bound.
            lastRewardCount = PlayerPrefs.GetInt("YaochiModel_lastRewardCount", lastRewardCount);

            // result
            for (int i = 0; i < 64; i++)
            {
                // Always loads 64 slots whatever was saved; a missing key gives 0.
                int item = PlayerPrefs.GetInt("YaochiModel_lastResult_" + i, 0);

                lastResult.Add(item);
            }

            // rewards
            for (int i = 0; i < lastRewardCount; i++)
            {
                // A missing item key gives 1 and missing line or gold keys give 0; gold is read as
                // int and widened into the long list.
                int item = PlayerPrefs.GetInt("YaochiModel_lastRewardId_" + i, 1);
                int line = PlayerPrefs.GetInt("YaochiModel_lastRewardIdNum_" + i, 0);
                int gold = PlayerPrefs.GetInt("YaochiModel_lastRewardIdGold_" + i, 0);

                lastRewardId.Add(item);
                lastRewardIdNum.Add(line);
                lastRewardIdGold.Add(gold);
            }
        }

        // 是否跳过动画播放
        public int SkipAnim
        {
            // Read-only; saveSkipMark2Local changes and persists it.
            get
            {
                return skipAnim; // 0 为不跳过，1为跳过
            }
        }

        // 投注当前档位
        public int Bet1Lv
        {
            get
            {
                return bet1Lv;
            }
            // Clamps, persists slot 1 and refreshes an open view; for example, setting 13 stores
            // 11. Bet2Lv to Bet5Lv repeat this for their own slot.
            set
            {
                bet1Lv = getTargetNum(value);
                saveCurrentLv2Local(1);
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }

        public int Bet2Lv
        {
            get
            {
                return bet2Lv;
            }
            set
            {
                bet2Lv = getTargetNum(value);
                saveCurrentLv2Local(2);
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }

        public int Bet3Lv
        {
            get
            {
                return bet3Lv;
            }
            set
            {
                bet3Lv = getTargetNum(value);
                saveCurrentLv2Local(3);
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }

        public int Bet4Lv
        {
            get
            {
                return bet4Lv;
            }
            set
            {
                bet4Lv = getTargetNum(value);
                saveCurrentLv2Local(4);
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }

        public int Bet5Lv
        {
            get
            {
                return bet5Lv;
            }
            set
            {
                bet5Lv = getTargetNum(value);
                saveCurrentLv2Local(5);
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.refreshBetNum();
                }
            }
        }

        /// <summary>
        /// cb runs only when the request succeeds; on error nothing is called and no message is
        /// shown here.
        /// </summary>
        public void getYaochiInfo(System.Action cb)
        {
            sendMsg("Index/Joydestory/info", delegate (bool isErr)
                {
                    if (!isErr)
                    {
                        if (cb != null)
                        {
                            cb();
                        }
                    }
                });
        }

        /// <summary>
        /// Sends one bet round or aborts it. Every abort path clears the controller's isRunning
        /// flag and cancels auto play on an open view, so an automatic sequence stops instead of
        /// repeating.
        /// </summary>
        public void getYaochiResult()
        {
            if (Bet1Lv == 1 && Bet2Lv == 1 && Bet3Lv == 1 && Bet4Lv == 1 && Bet5Lv == 1)
            {
                UIManager.Self.popTip("总投入不能为0");
                FrameWork.Controller<YaochiCtrl>.Self.isRunning = false;
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.cancelAuto();
                }
                return;
            }

            // The coin check uses the summed gold_bet of the five current levels; for example,
            // with all slots at level 2 the cost is five times level 2's gold_bet.
            if (PlayerModel.Self.isCoinEnough(getAllBetNum(Bet1Lv, Bet2Lv, Bet3Lv, Bet4Lv, Bet5Lv)))
            {
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.updateCoin();
                }

                // Cleared before the request; setLastResult2Local later reads whatever this list
                // holds when the reply arrives.
                Model<YaochiResultModel>.Self.resultList.Clear();

                // Sends a separate info request with no callback; it is not awaited before the
                // result request below.
                getYaochiInfo(null);

                // The trailing arguments are key/value pairs sending each slot's level as
                // item_1_level to item_5_level.
                sendMsg("Index/Joydestory/reward_result", delegate (bool isErr) {
                    if (!isErr)
                    {
                        if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                        {
                            // Local saving happens only when the view exists, and it runs before
                            // showResult.
                            setLastResult2Local();

                            FrameWork.Controller<YaochiCtrl>.Self.MyView.showResult();
                        }
                    }
                    else
                    {
                        UIManager.Self.popTip("服务器请求失败，请检查网络稍后再试");
                        FrameWork.Controller<YaochiCtrl>.Self.isRunning = false;
                        if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                        {
                            FrameWork.Controller<YaochiCtrl>.Self.MyView.cancelAuto();
                        }
                    }
                }, "item_1_level", Bet1Lv, "item_2_level", Bet2Lv, "item_3_level", Bet3Lv, "item_4_level", Bet4Lv, "item_5_level", Bet5Lv);

            }
            else
            {
                // Coins are insufficient: the round stops, with no request sent.
                FrameWork.Controller<YaochiCtrl>.Self.isRunning = false;
                if (FrameWork.Controller<YaochiCtrl>.Self.MyView != null)
                {
                    FrameWork.Controller<YaochiCtrl>.Self.MyView.cancelAuto();
                }
            }


        }

        /// <summary>
        /// Looks up each level's gold_bet in GameConfigXiaoChipSettings and adds the five. For
        /// example, if level 2 costs 100 and level 3 costs 200, levels (3, 2, 2, 2, 2) give 600.
        /// </summary>
        long getAllBetNum(int lv1, int lv2, int lv3, int lv4, int lv5)
        {
            int bet1 = GameConfigXiaoChipSettings.Get(lv1).gold_bet;
            int bet2 = GameConfigXiaoChipSettings.Get(lv2).gold_bet;
            int bet3 = GameConfigXiaoChipSettings.Get(lv3).gold_bet;
            int bet4 = GameConfigXiaoChipSettings.Get(lv4).gold_bet;
            int bet5 = GameConfigXiaoChipSettings.Get(lv5).gold_bet;
            long allBet = bet1 + bet2 + bet3 + bet4 + bet5;

            return allBet;
        }

        /// <summary>
        /// Returns the largest gold_bet among jackpot settings whose vip_lvl is at or below the
        /// player's VIP level. With settings (vip 0, 500), (vip 1, 1000) and (vip 2, 2000), a VIP 1
        /// player gets 1000; if none qualify the result is 0, and any raise with a positive total
        /// is refused.
        /// </summary>
        long currentVipCanMaxBet()
        {
            long allBetNum = 0;



            foreach (GameConfigXiaoJackpotSetting setting in GameConfigXiaoJackpotSettings.GetAll())
            {
                if (setting.vip_lvl <= PlayerModel.Self.Vo.VipLv)
                {
                    if (allBetNum < setting.gold_bet)
                    {
                        allBetNum = setting.gold_bet;
                    }
                }
            }

            return allBetNum;
        }

        void setLastResult2Local()
        {
            // Does nothing when there are no results, so the previously saved round stays in
            // place.
            if (Model<YaochiResultModel>.Self.resultList != null && Model<YaochiResultModel>.Self.resultList.Count > 0)
            {
                lastRewardCount = 0;
                lastRewardId.Clear();
                lastRewardIdNum.Clear();
                lastRewardIdGold.Clear();
                lastRewardIdGold.Clear();
                lastResult.Clear();

                //last result save
                YaochiResultVo vo = Model<YaochiResultModel>.Self.resultList[Model<YaochiResultModel>.Self.resultList.Count - 1];
                // The grid comes from the last result's init_items. Only init_items.Count keys are
                // written, while the constructor reads 64, so slots past this count keep earlier
                // values or 0.
                for (int i = 0; i < vo.init_items.Count; i++)
                {
                    int item = vo.init_items[i];
                    PlayerPrefs.SetInt("YaochiModel_lastResult_" + i, item);
                    lastResult.Add(item);
                }

                int rewardCount = 0;
                // Rewards from all results are flattened in order: two results holding 2 and 1
                // rewards are saved under indexes 0, 1 and 2, giving a count of 3.
                for (int i = 0; i < Model<YaochiResultModel>.Self.resultList.Count; i++)
                {
                    List<YaochiResultVoRewards> rewards = new List<YaochiResultVoRewards>();
                    rewards = Model<YaochiResultModel>.Self.resultList[i].rewards;

                    for (int j = 0; j < rewards.Count; j++)
                    {
                        rewardCount++;
                        YaochiResultVoRewards rewardVo = rewards[j];
                        int itemId = rewardVo.item_id;
                        int lineCount = rewardVo.line_count;
                        // reward_gold is cast to int because PlayerPrefs stores ints; the
                        // in-memory list receives the same cast value.
                        int rewardGold = (int)rewardVo.reward_gold;

                        PlayerPrefs.SetInt("YaochiModel_lastRewardId_" + (rewardCount - 1), itemId);
                        PlayerPrefs.SetInt("YaochiModel_lastRewardIdNum_" + (rewardCount - 1), lineCount);
                        PlayerPrefs.SetInt("YaochiModel_lastRewardIdGold_" + (rewardCount - 1), rewardGold);

                        lastRewardId.Add(itemId);
                        lastRewardIdNum.Add(lineCount);
                        lastRewardIdGold.Add(rewardGold);

                    }
                }

                lastRewardCount = rewardCount;

                // Written after all reward keys, so the saved count matches the keys just stored.
                PlayerPrefs.SetInt("YaochiModel_lastRewardCount", lastRewardCount);
            }
        }

        // 应该是受限于vip限制
        void changeAllBetNum(int change)
        {
            // Ignored while a round is running. Only raises are checked against the VIP cap;
            // lowering is always applied and the setters keep every slot at 1 or above.
            if (FrameWork.Controller<YaochiCtrl>.Self.isRunning == true)
            {
                return;
            }

            if (change > 0)
            {
                // The check uses clamped levels, so at level 11 a raise leaves the total
                // unchanged; the setters then clamp the level back to 11.
                int bet1LvTemp = getTargetNum(Bet1Lv + change);
                int bet2LvTemp = getTargetNum(Bet2Lv + change);
                int bet3LvTemp = getTargetNum(Bet3Lv + change);
                int bet4LvTemp = getTargetNum(Bet4Lv + change);
                int bet5LvTemp = getTargetNum(Bet5Lv + change);
                long allBetNum = getAllBetNum(bet1LvTemp, bet2LvTemp, bet3LvTemp, bet4LvTemp, bet5LvTemp);
                if (allBetNum > currentVipCanMaxBet())
                {
                    // The tip names the next VIP level, the player's level plus one.
                    UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                    return;
                }
            }



            // Each += goes through a setter, so every slot is clamped, saved and the open view
            // refreshed, five times in all.
            Bet1Lv += change;
            Bet2Lv += change;
            Bet3Lv += change;
            Bet4Lv += change;
            Bet5Lv += change;
        }

        /// <summary>
        /// Clamps to miniLv..maxLv: 0 gives 1, 12 gives 11 and 5 stays 5.
        /// </summary>
        int getTargetNum(int num)
        {
            if (num > maxLv)
            {
                num = maxLv;
            }
            if (num < miniLv)
            {
                num = miniLv;
            }
            return num;
        }


        /// <summary>
        /// Both event arguments arrive as objects and are parsed through ToString; a non-numeric
        /// value makes int.Parse throw. A slot type outside 1..5 matches no case and changes
        /// nothing.
        /// </summary>
        void changeSingleBetNum(object change, object type)
        {
            if (FrameWork.Controller<YaochiCtrl>.Self.isRunning == true)
            {
                return;
            }

            int bType = int.Parse(type.ToString());
            int bChange = int.Parse(change.ToString());
            int bNum = 0;
            long allBetNum = 0;

            switch (bType)
            {
                case 1:
                    if (bChange > 0)
                    {
                        // Checks the cost with only this slot's level changed, using the same VIP
                        // cap as changeAllBetNum.
                        bNum = getTargetNum(Bet1Lv + bChange);
                        allBetNum = getAllBetNum(bNum, Bet2Lv, Bet3Lv, Bet4Lv, Bet5Lv);
                        if (allBetNum > currentVipCanMaxBet())
                        {
                            UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                            return;
                        }
                    }
                    Bet1Lv += bChange;
                    break;
                case 2:
                    if (bChange > 0)
                    {
                        bNum = getTargetNum(Bet2Lv + bChange);
                        allBetNum = getAllBetNum(Bet1Lv, bNum, Bet3Lv, Bet4Lv, Bet5Lv);
                        if (allBetNum > currentVipCanMaxBet())
                        {
                            UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                            return;
                        }
                    }
                    Bet2Lv += bChange;
                    break;
                case 3:
                    if (bChange > 0)
                    {
                        bNum = getTargetNum(Bet3Lv + bChange);
                        allBetNum = getAllBetNum(Bet1Lv, Bet2Lv, bNum, Bet4Lv, Bet5Lv);
                        if (allBetNum > currentVipCanMaxBet())
                        {
                            UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                            return;
                        }
                    }
                    Bet3Lv += bChange;
                    break;
                case 4:
                    if (bChange > 0)
                    {
                        bNum = getTargetNum(Bet4Lv + bChange);
                        allBetNum = getAllBetNum(Bet1Lv, Bet2Lv, Bet3Lv, bNum, Bet5Lv);
                        if (allBetNum > currentVipCanMaxBet())
                        {
                            UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                            return;
                        }
                    }
                    Bet4Lv += bChange;
                    break;
                case 5:
                    if (bChange > 0)
                    {
                        bNum = getTargetNum(Bet5Lv + bChange);
                        allBetNum = getAllBetNum(Bet1Lv, Bet2Lv, Bet3Lv, Bet4Lv, bNum);
                        if (allBetNum > currentVipCanMaxBet())
                        {
                            UIManager.Self.popTip("需要VIP" + (PlayerModel.Self.Vo.VipLv + 1) + "才能切换到下个档位");
                            return;
                        }
                    }
                    Bet5Lv += bChange;
                    break;
            }
        }

        public YaochiVo Vo
        {
            get
            {
                // Lazy creation: the first read of Vo fills _firstVo with a YaochiVo, and later
                // reads return the same object.
                if (_firstVo == null)
                {
                    _firstVo = new YaochiVo();
                }
                return _firstVo as YaochiVo;
            }
        }

        void saveCurrentLv2Local(int type)
        {
            switch (type)
            {
                case 1:
                    // Writes the field after the setter has clamped it, so PlayerPrefs always
                    // holds a value from 1 to 11.
                    PlayerPrefs.SetInt("YaochiModel_bet1Lv", bet1Lv);
                    break;
                case 2:
                    PlayerPrefs.SetInt("YaochiModel_bet2Lv", bet2Lv);
                    break;
                case 3:
                    PlayerPrefs.SetInt("YaochiModel_bet3Lv", bet3Lv);
                    break;
                case 4:
                    PlayerPrefs.SetInt("YaochiModel_bet4Lv", bet4Lv);
                    break;
                case 5:
                    PlayerPrefs.SetInt("YaochiModel_bet5Lv", bet5Lv);
                    break;
            }
        }


        /// <summary>
        /// Any int is accepted and persisted; SkipAnim reports it unchanged.
        /// </summary>
        public void saveSkipMark2Local(int skip)
        {
            skipAnim = skip;
            PlayerPrefs.SetInt("YaochiModel_skipAnim", skipAnim);
        }

        int returnDefault(int num)
        {
            // Used only when loading: a stored 0 or 1 becomes 2, while 5 stays 5, so a slot saved
            // at level 1 reloads at level 2.
            return ((num > 1) ? num : 2);
        }
    }
}
