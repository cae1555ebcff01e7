/*
 * Holds the invited-friends list for the promotion UI. Entries are added without duplicates, and
 * the open view's friend list is refreshed once server data has been applied.
 * GeneralizeNameListModel and GeneralizeStatuModel clear this list before their requests.
 */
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
    public class GeneralizeFriendsModel : Model<GeneralizeFriendsModel>
    {
        public List<GeneralizeFriendsVo> friendsList;
        private GeneralizeFriendsModel()
        {
            friendsList = new List<GeneralizeFriendsVo>();
        }
        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            // The view may be closed, so the refresh is skipped when MyView is null.
            if (Controller<GeneralizeCtrl>.Self.MyView != null)
            {
                Controller<GeneralizeCtrl>.Self.MyView.refreshFriendsList();//刷新邀请信息信息
            }
        }
        /// <summary>
        /// 把好友信息加进列表里
        /// </summary>
        /// <param name="data"></param>
        public void setFriendList(GeneralizeFriendsVo data)
        {
            // Contains relies on the vo's Equals, which decides what counts as a repeat entry.
            if (!friendsList.Contains(data))
            {
                friendsList.Add(data);
            }
        }
    }
}
