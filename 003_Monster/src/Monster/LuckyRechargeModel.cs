/*
 * Drives a recharge reward panel: two events trigger server requests, and two dictionaries, used
 * only as key sets, track which config ids are rewarded or finished. requestRecharge fetches
 * recharge info and opens the LuckyTreeCharge module on success. getReward claims one reward and
 * shows its items from the recharge config. refreshView forwards to the attached LuckyRecharge
 * view when one is set.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using AppSettings;

namespace Monster
{
    public class LuckyRechargeModel:Model<LuckyRechargeModel>
    {
        private LuckyRechargeModel():base()
        {
            // Both sets are created before the handlers are registered; only their keys are
            // checked, and the bool values are never read here.
            rewardItems = new System.Collections.Generic.Dictionary<int,bool>();
            finishItems = new System.Collections.Generic.Dictionary<int,bool>();
            onEvent(E_Cmd.keepSign,requestRecharge);
            onEvent(E_Cmd.changeSign,getReward);
        }
        public Dictionary<int,bool> finishItems;
        public Dictionary<int,bool> rewardItems;
        public LuckyRecharge view;
        public void requestRecharge(int intParam)
        {
            // Only the event parameter 6 triggers the request; any other value is ignored.
            if (intParam != 6) return;
            sendMsg("Index/Treelucky/getRechargeInfo", delegate (bool isErr) {
                if(!isErr)
                {
                    Singleton<UIManager>.Self.openModule("LuckyTreeCharge");
                }
            });
        }

        public void getReward(int rewardID)
        {
            // A reward id of 0 is ignored. The items shown on success come from config, not from
            // the server reply.
            if(rewardID==0) return;
            sendMsg("Index/Treelucky/getReward", delegate (bool isErr) {
                if(!isErr)
                {
                    var conf = GameConfigGoodluckDtreeRechargeSettings.Get(rewardID);
                    Model<BagModel>.Self.showRewardItem(112, conf.reward,true,true);
                }
            },"reward_id",rewardID);
        }

        public void refreshView()
        {
            if(view != null)
            {
                view.refreshView();
            }
        }

        public bool isGetReward(int confId)
        {
            return rewardItems.ContainsKey(confId);
        }

        public bool isFinish(int confId)
        {
            return finishItems.ContainsKey(confId);
        }

        public bool isInActive(int confId)
        {
            // True only when the id is in neither set.
            return !isGetReward(confId) && !isFinish(confId);
        }

        public LuckyRechargeVo Vo
        {
            get
            {
                return _firstVo as LuckyRechargeVo;
            }
        }
    }
}
