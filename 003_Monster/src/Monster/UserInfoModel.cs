/*
 * Sends profile edits whose values are read from PlayerInfoCtrl. A rename goes through a confirm
 * dialog and a local check for 100000 coins before the request. The signature is sent through
 * editSign under the key "mark". Avatar and frame share one endpoint, with type "1" for the icon
 * and "2" for the frame, and each signals its own refresh event on success.
 */
namespace Monster
{
    using FrameWork;
    
    public class UserInfoModel : Model<UserInfoModel>
    {
        public UserInfoModel()
        {
        }
        public void setName()
        {
            // An empty or null pending name shows no dialog at all.
            if (string.IsNullOrEmpty(PlayerInfoCtrl.Self.name)) return;
            UIManager.Self.popConfirm("修改昵称", "确认花费10万金币修改昵称？", () =>
            {
                // The coin check happens on the client before any request; when it fails,
                // refreshHeroInfo is sent so the shown name is redrawn, and a tip appears.
                if (PlayerModel.Self.isCoinEnough(100000, 0))
                {
                    sendMsg("Index/User/rename", (isErr) =>
                    {
                         if(!isErr)
                         {
                             UIManager.Self.popTip("修改成功！");
                         }
                    }, "user_name", PlayerInfoCtrl.Self.name);
                }
                else
                {
                    sendEvent(E_Cmd.refreshHeroInfo);
                    UIManager.Self.popTip("金币不足，改名失败!");
                }
            }, () =>
            {
                // Cancelling also sends refreshHeroInfo.
                sendEvent(E_Cmd.refreshHeroInfo);
            }, false);
        }

        public void setSign()
        {
            editSign("mark", PlayerInfoCtrl.Self.sign);
        }
        public void editIcon()
        {
            sendMsg("Index/Setting/avatar", (isErr) =>
            {
                if(!isErr)
                {
                   // Passes the chosen icon index so listeners can show it.
                   sendEvent (E_Cmd.refreshIcon, PlayerInfoCtrl.Self.currentIconIndex);
                }
            }, "type", "1", "id", PlayerInfoCtrl.Self.currentIconIndex.ToString());
        }

        public void editFrame()
        {
            sendMsg("Index/Setting/avatar", (isErr) =>
            {
                if(!isErr)
                {
                    sendEvent (E_Cmd.refreshFrame, PlayerInfoCtrl.Self.currentFrameIndex);
                }
            }, "type", "2", "id", PlayerInfoCtrl.Self.currentFrameIndex.ToString());
        }
        
        /// <summary>
        /// type becomes the request parameter name and str its value, so one endpoint serves
        /// different profile fields.
        /// </summary>
        public void editSign(string type,string str)
        {
	        sendMsg("Index/User/editUserInfo", (isErr) => { // 确定
                if(!isErr)
                {
                    UIManager.Self.popTip("修改成功！");
                }
            }, type, str);
        }
    }
}
