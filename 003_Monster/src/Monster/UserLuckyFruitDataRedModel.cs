/*
 * Handles lucky fruit red packets. It listens to the shared GREENFRUIT_GET_RED event and acts only
 * on type "4": it swaps the packet through Luckyfruit, shows the reward and signals
 * GREENFRUIT_REFRESH_RED_PROCESS. The same refresh is sent after every successful receive.
 * showLuckyFruitInfo is loaded from PlayerPrefs at construction, defaulting to 1, and saved by
 * saveTagLocal.
 */
namespace Monster
{
    using System;
    using FrameWork;
    using UnityEngine;
    
    public class UserLuckyFruitDataRedModel : Model<UserLuckyFruitDataRedModel>
    {
        public int showLuckyFruitInfo = 1;
        public UserLuckyFruitDataRedModel()
        {
            onEvent(E_Cmd.GREENFRUIT_GET_RED, getGoldRankRedpacket);
            // Reads the saved flag, keeping 1 when nothing is stored under this key.
            showLuckyFruitInfo = PlayerPrefs.GetInt("showLuckyFruitInfo", showLuckyFruitInfo);
        }

        protected override void recvDataSuccess()
        {
            sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
        }

        void getGoldRankRedpacket(object redId, object type)
        {
            // The type object is cast to string; "4" belongs to lucky fruit, and other values are
            // left to the honor models.
            if((string)type == "4")
            {
                // Set before the request so popReward treats the result as a red packet.
                BagModel.Self.Type = E_RecordRes.redPacket;
                sendMsg("Index/Luckyfruit/swap_red", isErr =>
                {
                    if(!isErr)
                    {
                        BagModel.Self.popReward();
                        sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
                    }
                }, "red_id", redId);
            }
        }

        public void saveTagLocal(int isShow)
        {
            showLuckyFruitInfo = isShow;
            // Stored under the same key that the constructor reads, so the choice survives
            // restarts.
            PlayerPrefs.SetInt("showLuckyFruitInfo", showLuckyFruitInfo);
        }

        public UserLuckyFruitDataRedVo Vo
        {
            get
            {
                // Created empty on first access when nothing has been read yet.
                if (_firstVo == null) _firstVo = new UserLuckyFruitDataRedVo();
                return _firstVo as UserLuckyFruitDataRedVo;
            }
        }

        public void getInfo(Action cb)
        {
            sendMsg("Index/Luckyfruit/info", () =>
            {
                // cb is called without a null check, so callers must pass a delegate.
                cb();
            });
        }
    }
}
