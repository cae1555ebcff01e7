using FrameWork;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Monster
{
    /// <summary>
    /// 推广ui的模型
    /// </summary>
    public class GeneralizeNameListModel : Model<GeneralizeNameListModel>
    {
        public List<JsonData> nameList;
        private GeneralizeNameListModel()
        {
            nameList = new List<JsonData>();
        }
        /// <summary>
        /// 获取服务器邀请好友列表信息，邀请转盘特殊情况！！！
        /// </summary>
        public void getSeverNameList()
        {
            // The friends list is emptied before the request, so it stays empty if the request
            // fails.
            Model<GeneralizeFriendsModel>.Self.friendsList.Clear();
            sendMsg("Index/Invite/spread_list", (bool isErr) => {
                if (!isErr)
                {
                    // The view may have been closed before the reply arrives.
                    if (Controller<GeneralizeCtrl>.Self.MyView != null)
                        Controller<GeneralizeCtrl>.Self.MyView.initNameList();//刷新邀请信息信息
                }
            });
        }
        /// <summary>
        /// 把服务器信息加进列表里
        /// </summary>
        /// <param name="data"></param>
        public void setNameList(Dictionary<string, string> data)
        {
            // A reply without a "log" key leaves nameList unchanged.
            if (data.ContainsKey("log"))
            {
                string log = (string)data["log"];
                // The log is a JSON array, and each element is kept as a raw JsonData node.
                JsonData rootData = JsonMapper.ToObject(log);
                nameList.Clear();
                for (int i = 0; i < rootData.Count; i++)
                {
                    JsonData vo = rootData[i];
                    // JsonData nodes from a new parse are new objects, so this check keeps out
                    // repeats within one array only if its Equals matches them; nameList is
                    // cleared before each new list is added.
                    if (!nameList.Contains(vo))
                    {
                        nameList.Add(vo);
                    }
                }
            }
        }
    }
}
