/*
 * Handles honor god red packets. It listens to the shared GREENFRUIT_GET_RED event and acts only
 * on type "2": it swaps the packet through Honorgod, shows the reward and signals
 * GREENFRUIT_REFRESH_RED_PROCESS. The same refresh is sent after every successful receive.
 * showHonorGodInfo is loaded from PlayerPrefs at construction, defaulting to 1, and saved by
 * saveTagLocal.
 */
namespace Monster
{
    using System;
    using FrameWork;
    using UnityEngine;
    
    public class UserHonorGodDataRedModel : Model<UserHonorGodDataRedModel>
    {
        public int showHonorGodInfo = 1;
        public UserHonorGodDataRedModel()
        {
            onEvent(E_Cmd.GREENFRUIT_GET_RED, getGoldRankRedpacket);
            // Reads the saved flag, keeping 1 when nothing is stored under this key.
            showHonorGodInfo = PlayerPrefs.GetInt("showHonorGodInfo", showHonorGodInfo);
        }
        protected override void recvDataSuccess()
        {
            sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
        }

        void getGoldRankRedpacket(object redId, object type)
        {
            // The type object is cast to string; "2" belongs to honor god, and other values are
            // left to the fruit models.
            if((string)type == "2")
            {
                // Set before the request so popReward treats the result as a red packet.
                BagModel.Self.Type = E_RecordRes.redPacket;
                sendMsg("Index/Honorgod/swap_red", isErr =>
                {
                    if (!isErr)
                    {
                        BagModel.Self.popReward();
                        sendEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS);
                    }
                }, "red_id", redId);
            }
        }

        public void saveTagLocal(int isShow)
        {
            showHonorGodInfo = isShow;
            // Stored under the same key that the constructor reads, so the choice survives
            // restarts.
            PlayerPrefs.SetInt("showHonorGodInfo", showHonorGodInfo);
        }

        public UserHonorGodDataRedVo Vo
        {
            get
            {
                // Created empty on first access when nothing has been read yet.
                if (_firstVo == null) _firstVo = new UserHonorGodDataRedVo();
                return _firstVo as UserHonorGodDataRedVo;
            }
        }

        public void getInfo(Action cb)
        {
            sendMsg("Index/Honorgod/info", () =>
            {
                // cb is called without a null check, so callers must pass a delegate.
                cb();
            });
        }
    }
}
