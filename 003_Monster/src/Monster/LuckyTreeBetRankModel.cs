/*
 * Requests lucky tree bet info from the server after clearing the cached UserFruitBetRewardData
 * records.
 */
using AppSettings;
using DG.Tweening;
using FrameWork;
using LuaFramework;
using System;
using UnityEngine;

namespace Monster
{
    public class LuckyTreeBetRankModel : Model<LuckyTreeBetRankModel>
    {
        public LuckyTreeBetRankModel() : base()
        {
            
        }


        public void getTreeBetInfo(Action cb = null)
        {
            //清理掉缓存区的数据
            Model<UserFruitBetRewardData>.Self.BaseVos.Clear();
            // The cache is cleared before sending so old entries do not mix with the new reply; cb
            // is invoked from the request callback only when it is given.
            sendMsg("Index/Treelucky/betinfo", () =>
             {
                 if (cb != null)
                     cb();
             });
        }
    }
}
