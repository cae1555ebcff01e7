/*
 * Handles ticket redemption. The constructor subscribes getReward to the E_Cmd.getReward event. It
 * also fills in the ChargeRedSuccess window text, using WeChatConf from GameSysConfigModel,
 * whenever that UI opens. getReward checks, in order, the ticket balance, phone binding, VIP
 * level, the total swap allowance and the daily count, and stops with a message at the first
 * failure. When all checks pass, it sends the swap request. On success it refreshes the item list
 * and remaining counts, then either opens the red-packet success window or shows the reward item.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    /// <summary>
    /// 奖券兑换数据
    /// </summary>
    public class GetRewardModel : Model<GetRewardModel>
    {
        private GetRewardModel()
        {
            //获得兑换奖品的消息
            onEvent(E_Cmd.getReward, getReward);		//兑换
            // Every UI open passes through here, so only the ChargeRedSuccess window is handled,
            // and only when its object exists.
            onEvent(EventID.OPEN_UI_SUCCESS, (string uiName) =>
            {
                if (uiName == "ChargeRedSuccess")
                {
                    GameObject uiObj = Singleton<UIManager>.Self.getUIObj(uiName);
                    if (uiObj != null)
                    {
                        var text = uiObj.F<UnityEngine.UI.Text>("bg/bottom/content");
                        text.text = "关注微信公众号“" + Model<GameSysConfigModel>.Self.WeChatConf.value + "”即可领取红包";
                    }
                }
            });
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        public void getReward(object id, object count)
        {
            // count must arrive as a numeric string. The parsed value is only used to show the
            // reward, while the original string is sent as swap_count.
            int itemCount = int.Parse(count as string);
            AppSettings.GameConfigShopStoreSetting conf = AppSettings.GameConfigShopStoreSettings.Get((int)id);
            // The balance is compared with conf.num alone, whatever the requested count.
            if (Model<PlayerModel>.Self.Vo.redGold >= conf.num)//奖券足够
            {
                // Only items with flag 1 need a bound phone. Without one, the user is prompted to
                // open BindingPhone and no request is sent.
                if ((Model<PlayerModel>.Self.Vo.smsVerify == 0) && (conf.flag == 1))//判断是否要绑定手机
                {
                    Singleton<UIManager>.Self.popConfirm("奖券兑换", "尚未绑定手机，请绑定", () =>
                    {
                        Singleton<UIManager>.Self.openModule("BindingPhone");
                    });
                }
                else
                {
                    if (Model<PlayerModel>.Self.Vo.VipLv < conf.vip_lvl)
                    {
                        Singleton<UIManager>.Self.popTip("VIP等级不足,无法兑换");
                        return;
                    }
                    // isAllowSwap and the daily-count check below both stop with the same tip.
                    if (!Model<UserRedPackSwapRecordModel>.Self.Vo.isAllowSwap((int)id))
                    {
                        Singleton<UIManager>.Self.popTip("今日兑换次数已用完,无法兑换");
                        return;
                    }
                    // The day's swaps for this id are compared with day_buying_time. For example,
                    // 2 swaps with a limit of 2 blocks a third.
                    if (Model<UserRedPackSwapRecordModel>.Self.Vo.getSwapCount((int)id) >= conf.day_buying_time)
                    {
                        Singleton<UIManager>.Self.popTip("今日兑换次数已用完,无法兑换");
                        return;
                    }
                    sendMsg("Index/redpack/swap", (bool isErr) =>
                    {				//兑换
                        if (isErr)
                        {
                            Singleton<UIManager>.Self.popTip("兑换失败，请稍候再试");
                        }
                        else
                        {
                            // Only items with a lifetime limit can drop out of the list. The list
                            // reloads once the record model no longer allows swapping this item.
                            if (conf.life_buying_time > 0)
                            {
                                if (!Model<UserRedPackSwapRecordModel>.Self.Vo.isAllowSwap(conf.ID)) //兑换完了
                                {
                                    Controller<GetRewardCtrl>.Self.reloadAllItems();//刷新item项，刷新列表
                                }
                            }
                            // Remaining counts are refreshed for the controller's currently
                            // selected id, not necessarily the id just redeemed.
                            Model<UserRedPackSwapCountModel>.Self.getSeverLastCount(Controller<GetRewardCtrl>.Self.currentSelectId);//刷新次数
                            // flag 1 items open the red-packet success screen instead of showing a
                            // reward item.
                            if (conf.flag == 1)
                            {
                                sendEvent(E_Cmd.openModule, "ChargeRedSuccess");
                            }
                            else
                            {
                                Model<BagModel>.Self.showRewardItem((int)id, AppSettings.GameConfigShopStoreSettings.Get((int)id), itemCount);
                            }
                        }//展示奖励
                    }, "redpack_id", (int)id, "swap_count", (string)count);
                }
            }
            else
            {
                Singleton<UIManager>.Self.popWin("奖券兑换", "数量不足，无法兑换");
            }
        }
    }
}
