/*
 * Shows the chicken-fruit ranking. A keepSign event with parameter 3 requests the rank list and
 * opens the NormalChiji module on success. init also subscribes to the player's own-rank message,
 * which fills myVo. getData indexes the stored rank rows directly by id.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 吃鸡西游排行榜
    /// </summary>
    public class NormalChijiModel : Model<NormalChijiModel>
    {
        public string dateTime;
        public string maxWInGold = "0";
        public BaseGameRankSelfVo myVo;
        private int _rank;
        private NormalChijiModel()
        {
            onEvent(E_Cmd.keepSign, requestRank);
        }

        /// <summary>
        /// The own-rank handler is registered after the base init, alongside the message ids passed
        /// in.
        /// </summary>
        public override void init<V>(string[] msgIds)
        {
            base.init<V>(msgIds);
            onMsg("GOOD_LUCKY_CHICK_FRUIT_RANK_SELF", readSelf);
        }

        public void requestRank(int intParam)
        {
            // keepSign is shared, so only parameter 3 triggers the rank request here.
            if (intParam != 3)
            {
                return;
            }
            sendMsg("Index/Fruitgoodlucky/chickFruitRank", (bool isErr) =>
            {
                if (!isErr)
                {
                    Singleton<UIManager>.Self.openModule("NormalChiji");
                }
            });
        }

        public ChijiRankVo getData(int id)
        {
            return BaseVos[id] as ChijiRankVo;
        }

        private void readSelf(Dictionary<string, string> dict)
        {
            // myVo is created once and then refilled by each own-rank message, so readers keep the
            // same object.
            if (myVo == null)
            {
                myVo = new BaseGameRankSelfVo();
            }
            myVo.init(dict);
        }
    }
}
