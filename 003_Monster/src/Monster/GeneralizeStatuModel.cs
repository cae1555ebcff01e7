/*
 * Holds invite-reward status and drives the invite wheel. runTable spins only once at least three
 * friends have been invited. It clears the shared friends list and sends the spin request, and on
 * success shows the result if the view is open. Vo creates an empty status object on first read,
 * so checks made before any server data arrive see defaults instead of null.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    /// <summary>
    /// 邀请有礼数据
    /// </summary>
    public class GeneralizeStatuModel : Model<GeneralizeStatuModel>
    {
        public GeneralizeStatuModel()
        {
        }

        protected override void recvDataSuccess()
        {
            base.recvDataSuccess();
            if (Controller<GeneralizeCtrl>.Self.MyView != null)
            {
                Controller<GeneralizeCtrl>.Self.MyView.setInviteCount();//刷新邀请数字
            }
        }

        /// <summary>
        /// 邀请转盘特殊情况！！！
        /// </summary>
        public void runTable()
        {
            // Three invites is the threshold, so a spreadCount of 2 shows the tip and sends
            // nothing.
            if (Vo.spreadCount >= 3)
            {
                // The list is emptied before the reply, so the view sees only entries that the
                // reply adds.
                Model<GeneralizeFriendsModel>.Self.friendsList.Clear();
                sendMsg("Index/Invite/spread_reward", (bool isErr) => {	//发送转动转盘协议！
                    if (!isErr && Controller<GeneralizeCtrl>.Self.MyView != null)
                    {
                        Controller<GeneralizeCtrl>.Self.MyView.showResult();
                    }
                });//转动转盘
            }
            else
            {
                Singleton<UIManager>.Self.popTip("需要邀请三个好友才能转动转盘获取奖券");
            }
        }

        public GeneralizeStatusVo Vo
        {
            get
            {
                // A placeholder is created lazily so that spreadCount can be read before any
                // server reply.
                if (_firstVo == null)
                {
                    _firstVo = new GeneralizeStatusVo();
                }
                return _firstVo as GeneralizeStatusVo;
            }
        }
    }
}
