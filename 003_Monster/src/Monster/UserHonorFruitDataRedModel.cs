/*
 * Handles honor fruit red packets. It listens to GREENFRUIT_GET_RED, which the god and lucky fruit
 * models also handle, and acts only when the type is "1": it swaps the packet, shows the reward
 * and signals GREENFRUIT_REFRESH_RED_PROCESS. The same refresh is sent after every successful
 * receive. showHonorFruitInfo is loaded from PlayerPrefs at construction, defaulting to 1, and
 * saved by saveTagLocal.
 */
namespace Monster
{
    using System;
    using FrameWork;
    using UnityEngine;
    
    public class UserHonorFruitDataRedModel : Model<UserHonorFruitDataRedModel>
    {
        public int showHonorFruitInfo = 1;
        public UserHonorFruitDataRedModel()
        {
            onEvent(E_Cmd.GREENFRUIT_GET_RED, getGoldRankRedpacket);
            // Reads the saved flag, keeping 1 when nothing is stored under this key.
            showHonorFruitInfo = PlayerPrefs.GetInt("showHonorFruitInfo", showHonorFruitInfo);
        }
        protected override void recvDataSuccess()
        {
            sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
        }

        void getGoldRankRedpacket(object redId, object type)
        {
            // The type object is cast to string; "1" belongs to honor fruit, and the other values
            // are left to the other red-packet models.
            if((string)type == "1")
            {
                // Set before the request so popReward treats the result as a red packet.
                BagModel.Self.Type = E_RecordRes.redPacket;
                sendMsg("Index/Honorfruit/swap_red", isErr =>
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
            showHonorFruitInfo = isShow;
            // Stored under the same key that the constructor reads, so the choice survives
            // restarts.
            PlayerPrefs.SetInt("showHonorFruitInfo", showHonorFruitInfo);
        }

        public UserHonorFruitDataRedVo Vo
        {
            get
            {
                // Created empty on first access when nothing has been read yet.
                if (_firstVo == null) _firstVo = new UserHonorFruitDataRedVo();
                return _firstVo as UserHonorFruitDataRedVo;
            }
        }

        public void getInfo(Action cb)
        {
            sendMsg("Index/Honorfruit/info", () =>
            {
                // cb is called without a null check, so callers must pass a delegate.
                cb();
            });
        }
    }
}
