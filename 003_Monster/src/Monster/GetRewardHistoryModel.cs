/*
 * Keeps the redemption-code history. getSeverData empties the id list and requests the history,
 * and on success rebuilds the open info view. addData collects each record id once, in arrival
 * order, while getData finds a record among the stored values by its id field.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// 发码记录模式
    /// </summary>
    public class GetRewardHistoryModel : Model<GetRewardHistoryModel>
    {
        public List<int> allIds;
        private GetRewardHistoryModel()
        {
            allIds = new List<int>();
        }
        /// <summary>
        /// 请求发码记录协议
        /// </summary>
        public void getSeverData()
        {
            // The ids are cleared before the request, so addData calls made for the reply rebuild
            // the list from scratch.
            allIds.Clear();
            sendMsg("Index/redpack/history", (bool isErr) => {
                if (!isErr)
                {
                    Controller<GetRewardInfoCtrl>.Self.MyView.initView();
                }
            });
        }
        public void addData(GetRewardHistoryVo data)
        {
            // Duplicate ids are skipped, so each id appears at most once.
            if (!allIds.Contains(data.id))
            {
                allIds.Add(data.id);
            }
        }
        public GetRewardHistoryVo getData(int id)
        {
            // Linear scan that returns the first vo whose id matches, or null.
            foreach (var item in BaseVos)
            {
                GetRewardHistoryVo vo = item.Value as GetRewardHistoryVo;
                if (vo.id == id)
                {
                    return vo;
                }
            }
            return null;
        }
    }
}
