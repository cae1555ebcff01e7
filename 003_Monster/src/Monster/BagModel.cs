/*
 * Tracks the player's bag items and collects the rewards shown in the ResultReward module. rewards
 * is a flat list of item ids and amounts in turn. It is filled either from shop, recharge and task
 * configs, or by comparing new item counts with lastItemDict while Type names a recording mode.
 * Setting Type to none, which clearRewards does, empties that list, so callers set a mode before a
 * request and clear it on error. The class also sends buy and use messages to the server, and
 * checks whether enough of an item is held, with a prompt that depends on the item when it is not.
 */
using System;
using System.Collections.Generic;
using FrameWork.Core;
using FrameWork;

namespace Monster
{
	public class BagModel : Model<BagModel>
    {
        /// <summary>
        /// Items held now, keyed by itemId. updateItem keeps only entries whose count is above
        /// zero.
        /// </summary>
        public Dictionary<int, BagVo> itemsDic;
        /// <summary>
        /// The last count seen for each item id, which addItem2Dict uses to work out how much was
        /// gained.
        /// </summary>
        public Dictionary<int, long> lastItemDict;

        /// <summary>
        /// Item id and amount in turn. For example [112, 50, 101, 3] means 50 of item 112 and 3 of
        /// item 101.
        /// </summary>
        public List<long> rewards;
        private E_RecordRes _type;

        private BagModel()
        {
            itemsDic = new Dictionary<int, BagVo>();
            rewards = new List<long>();
            lastItemDict = new Dictionary<int, long>();

            onEvent(E_Cmd.buyBagItem, buyBagItem);
            onEvent(E_Cmd.useBagItem, useBagItem);
        }

        public E_RecordRes Type
        {
            get { return _type; }
            set
            {
                _type = value;
                if (value == E_RecordRes.none)
                {
                    rewards.Clear();
                }
            }
        }

        /// <summary>
        /// Changes the count on the stored BagVo in place instead of replacing it. An existing
        /// entry that falls to zero or below is removed, and a new entry is added only when its
        /// count is above zero.
        /// </summary>
        public void updateItem(BagVo data)
        {
            if (itemsDic.ContainsKey(data.itemId))
            {
                itemsDic[data.itemId].itemCount = data.itemCount;
                if (itemsDic[data.itemId].itemCount <= 0)
                {
                    itemsDic.Remove(data.itemId);
                }
            }
            else if (data.itemCount > 0)
            {
                itemsDic.Add(data.itemId, data);
            }
        }

        /// <summary>
        /// Records gains. In redPacket mode only item 112 counts, and in allItem mode every item
        /// does. For example, a last count of 30 and a new count of 45 adds [itemId, 15], while an
        /// equal or lower count adds nothing. The new count is stored in every mode, so the first
        /// report of an item is compared with 0.
        /// </summary>
        public void addItem2Dict(int itemId, long itemCount)
        {
            if (Type == E_RecordRes.redPacket && itemId == 112)
            {
                long lastCount = lastItemDict.ContainsKey(itemId) ? lastItemDict[itemId] : 0;
                if (itemCount > lastCount)
                {
                    rewards.Add(itemId);
                    rewards.Add(itemCount - lastCount);
                }

            }
            else if (Type == E_RecordRes.allItem)
            {
                long lastCount = lastItemDict.ContainsKey(itemId) ? lastItemDict[itemId] : 0;
                if (itemCount > lastCount)
                {
                    rewards.Add(itemId);
                    rewards.Add(itemCount - lastCount);
                }
            }

            if (lastItemDict.ContainsKey(itemId))
            {
                lastItemDict[itemId] = itemCount;
            }
            else
            {
                lastItemDict.Add(itemId, itemCount);
            }
        }

        /// <summary>
        /// Fills rewards from the config object given, multiplying month card and store amounts by
        /// countRate. When otherConf is null it uses the recharge config for itemId instead. It
        /// then opens ResultReward. itemId is read only on the recharge path.
        /// </summary>
        public void showRewardItem(int itemId, object otherConf = null, int countRate = 1)
        {
            clearRewards();

            if (otherConf != null)
            {
                if (otherConf is AppSettings.GameConfigShopMonthcardSetting)
                {
                    AppSettings.GameConfigShopMonthcardSetting conf = (AppSettings.GameConfigShopMonthcardSetting) otherConf;
                    // Each pair from itemStr2IntList is used with [0] as the item id and [1] as
                    // the amount.
                    List<long[]> lst = Functions.itemStr2IntList(conf.reward);
                    for (int i = 0; i < lst.Count; i++)
                    {
                        rewards.Add(lst[i][0]);
                        rewards.Add(lst[i][1] * countRate);
                    }
                }
                else if (otherConf is AppSettings.GameConfigShopStoreSetting)
                {
                    AppSettings.GameConfigShopStoreSetting conf = (AppSettings.GameConfigShopStoreSetting) otherConf;
                    // A store entry gives a single reward whose id depends on flag: 112 when flag
                    // is 1, otherwise 101.
                    rewards.Add(conf.flag == 1 ? 112 : 101);
                    rewards.Add(conf.item_num * countRate);
                }
                else if (otherConf is AppSettings.GameConfigShareSetting)
                {
                    AppSettings.GameConfigShareSetting conf = (AppSettings.GameConfigShareSetting) otherConf;
                    List<long[]> lst = Functions.itemStr2IntList(conf.reward2);
                    // The share reward comes from the first pair of the generalize status model's
                    // rewardItem string, not from conf.
                    rewards.Add(Functions.itemStr2IntList(Model<GeneralizeStatuModel>.Self.Vo.rewardItem)[0][0]);
                    rewards.Add(Functions.itemStr2IntList(Model<GeneralizeStatuModel>.Self.Vo.rewardItem)[0][1]);
                }
            }
            else
            {
                //充值
                AppSettings.GameConfigShopRechargeSetting sConf = AppSettings.GameConfigShopRechargeSettings.Get(itemId);
                List<long[]> lst = Functions.itemStr2IntList(sConf.reward);
                for (int i = 0; i < lst.Count; i++)
                {
                    rewards.Add(lst[i][0]);
                    rewards.Add(lst[i][1]);
                }
            }

            UIManager.Self.openModule("ResultReward");
        }

        /// <summary>
        /// Adds one id and amount pair. Passing false for both clear and popModule lets callers add
        /// several pairs before one final popReward call.
        /// </summary>
        public void showRewardItem(int rewardId, long rewardNum, bool clear = true, bool popModule = true)
        {
            if (clear)
            {
                clearRewards();
            }

            rewards.Add(rewardId);
            rewards.Add(rewardNum);
            if (popModule)
            {
                UIManager.Self.openModule("ResultReward");
            }
        }

        /// <summary>
        /// Opens ResultReward only when some pairs are waiting.
        /// </summary>
        public void popReward()
        {
            if (rewards.Count > 0)
            {
                UIManager.Self.openModule("ResultReward");
            }
        }

        /// <summary>
        /// The task amount grows with the player's stage. For example, queue2 "20", reward_fate 3
        /// and item1_num 10 give 20 * 3 + 10 = 70 of item1_id. The second item is added only when
        /// its id is above 0.
        /// </summary>
        public void showTaskReward(int taskId)
        {
            clearRewards();
            var conf = AppSettings.GameConfigTaskDaySettings.Get(taskId);
            var statgeConf = AppSettings.GameConfigStageCommonSettings.Get(Model<PlayerModel>.Self.Vo.common_level);
            long itemCount = long.Parse(statgeConf.queue2) * conf.reward_fate + conf.item1_num;
            rewards.Add(conf.item1_id);
			rewards.Add (itemCount);

            if (conf.item2_id > 0)
            {
                rewards.Add(conf.item2_id);
                rewards.Add(conf.item2_num);
            }
			UIManager.Self.openModule("ResultReward");
        }

        /// <summary>
        /// Goes through the Type setter, which empties rewards and also stops addItem2Dict from
        /// recording gains.
        /// </summary>
        public void clearRewards()
        {
            Type = E_RecordRes.none;
        }

        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            // Tells listeners to refresh the bag after each successful data receive.
            sendEvent(E_Cmd.refreshBag);
        }

        /// <summary>
        /// Items can be used only in battle. On server success it dispatches USE_BATTLE_EFFECT_ITEM
        /// with the id before showing a success tip.
        /// </summary>
        public void useBagItem(string itemId)
        {
            if (!GameContext.inBattle())
            {
                UIManager.Self.popWin("无法使用物品", "在战场上才能使用物品", 0);
                return;
            }

            sendMsg("Index/Shop/useitem", () =>
            {
                EventManager.dispatchEvent("USE_BATTLE_EFFECT_ITEM", itemId);
               
                UIManager.Self.popTip("使用成功");
            },
                "item_id", itemId);
        }

        /// <summary>
        /// Checks the diamond cost locally first and returns without sending if it is not met. On
        /// error the rewards are cleared; on success one unit of the bought item is shown.
        /// </summary>
        public void buyBagItem(string itemId)
        {
            int intId = int.Parse(itemId);
            AppSettings.GameConfigItemBaseSetting conf = AppSettings.GameConfigItemBaseSettings.Get(intId);
            if (!Model<PlayerModel>.Self.isDiamondEnough(conf.cost_diamond))
            {
                return;
            }

            sendMsg("Index/Shop/Buy", (bool isErr) =>
            {
                if (isErr)
                {
                    clearRewards();
                }
                else
                {
                    showRewardItem(intId, 1);
                }
            }, "item_id", itemId, "item_count", "1");
        }

        /// <summary>
        /// With itemId 0 it only checks that the bag holds something. Otherwise it fails when the
        /// item is missing or has fewer than count. In that case it plays the not-enough sound and
        /// shows a prompt chosen by item id: some offer to buy more or open the Shop, others only
        /// show a tip.
        /// </summary>
        public bool isItemEnough(int count = 0, int itemId = 0)
        {
            if (itemId == 0)
            {
                if (itemsDic.Count == 0)
                {
                    UIManager.Self.popTip("背包中没有物品可供上架");
                    AudioManager.Self.playSound(E_SoundId.not_enough);
                    return false;
                }
                return true;
            }

            if (!itemsDic.ContainsKey(itemId) || itemsDic[itemId].itemCount < count)
            {
                AudioManager.Self.playSound(E_SoundId.not_enough);
                if (itemId == 401)
                {
                    UIManager.Self.popConfirm("奶酪不足", "升级招财鼠需要" + count + "个奶酪", () => {
						UIManager.Self.openModule("Shop");
					});
                }
                else if (itemId == 201)
                {
                    // Buys shop item 200011 with diamonds when 50 are available; otherwise it
                    // opens the Shop and sends a command to show page 2.
                    UIManager.Self.popConfirm("强化石不足", "是否花费50石油 购买100强化石", () => {
						if (Model<PlayerModel>.Self.isDiamondEnough(50, false))
						{
							Model<ShopModel>.Self.buyShopItemDiamond("200011");
						}
						else
						{
							UIManager.Self.openModule("Shop");
							sendEvent(E_Cmd.showShopPage, 2);
						}
					});
                }
				else if(itemId == 1101)//小喇叭不足
				{
					// The gold price shown comes from recharge config 200002, the same id that is
					// passed to buyShopItemGold.
					AppSettings.GameConfigShopRechargeSetting conf = AppSettings.GameConfigShopRechargeSettings.Get(200002);
					UIManager.Self.popConfirm("提示", "小喇叭不足,是否花费"+ conf.cost_coin +"金币购买5个小喇叭？", () =>     
					{ 
						Model<ShopModel>.Self.buyShopItemGold(200002.ToString()); 
					});
				}
				else if(itemId ==402){
					UIManager.Self.popTip("妖精石数量不足，每日悬赏任务或悬赏宝箱可获得");
				}
                else
                {
                    UIManager.Self.popTip("背包中物品数量不足");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for an item that is not held.
        /// </summary>
        public BagVo selectVo(int itemId)
        {
            return itemsDic.ContainsKey(itemId) ? itemsDic[itemId] : null;
        }
    }
}
