/*
 * Logs the user in and schedules a daily relogin. Login uses WeChat login once the install data is
 * fetched when an openid is given, and platform account login otherwise; both send device, packet,
 * platform, version and oaid. On success they mark Boot ready and set _reLoginTime, which
 * updateTime counts down on each UPDATE_TIME event until it calls Login again. reLogin handles
 * forced logouts through a confirm dialog.
 */
using System;
using FrameWork;
using Msg;
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
	public class UserModel : Model<UserModel>
	{
		private long _reLoginTime;
		/// <summary>
		/// _token and _openId are kept so that updateTime can repeat the same login.
		/// </summary>
		private string _token;
		private string _openId;
		public UserModel ()
		{
		}

		static Action<Dictionary<string,string>> all;
        public void Login(string token, string openid = null)
        {
            string packet = "30000";
            string platform_type = "android";
            platform_type = "android"; 
            packet = getPacketName();
            _token = token;
            _openId = openid;
            // Registers the UPDATE_TIME handler; a later Login, the daily relogin included, finds it
            // registered and adds no second one.
            onEvent((int)E_Cmd.UPDATE_TIME, updateTime);
            if (openid != null)
            {
                GameConfig.qpaysdk.getOpenInstallData(() =>{
                    Debug.LogError("成功获取openData " + Model<PlayerModel>.Self.playerParent);
                    sendMsg("Index/User/wechatLogin", (bool isErr) => {
                        Debug.LogError("微信登陆成功， openID 为 " + openid);
                        if (isErr)
                        {
                            // The busy mask is shown unless ErrorMsg.isBalck is set.
                            if (!ErrorMsg.isBalck)
                            {
                                Singleton<NetMask>.Self.showMask("服务器繁忙, 请稍后再试");
                            }
                        }
                        else
                        {
                            long timestamp = GameContext.getServerTime();
                            // updateTime subtracts one from this per UPDATE_TIME event and logs in
                            // again once it reaches zero or less.
                            _reLoginTime = timestamp.getDayLastSecond() + 2;
                            Boot.I.isReady = true;
                            Singleton<AnalysisMgr>.Self.recodeLogin();
                        }
                    },"openid", openid,
                        "token", token,
                        "parent_uid", Model<PlayerModel>.Self.playerParent,
                        "device_id", GameContext.udid,
                        "packet_name", packet,
                        "platform_type", platform_type,
                        "version", GameContext.bootConfig.currentApp,                       
                        "oaid", GameContext.oaid
                        );
                });
				
			} else {
				// Without an openid, the account from the boot config is the login identity.
				string platformId = GameContext.bootConfig.loginAccount;
				HttpClient.request ("Index/User/login", (bool isErr) => {
					if (isErr) {
						if (!ErrorMsg.isBalck) {
							Singleton<NetMask>.Self.showMask ("哈希值验证出错，请检查对应hash");
						}
					} else {
						Boot.I.isReady = true;
						Singleton<AnalysisMgr>.Self.recodeLogin();
						Debug.LogError (platformId + " 登陆成功， 用户ID为: " + Vo.UserId);
						long timestamp = GameContext.getServerTime ();
						_reLoginTime = timestamp.getDayLastSecond () + 2;
					}
				}, "platform_uid", platformId
					, "device_id", GameContext.udid
					, "packet_name", packet
					, "platform_type", platform_type
					, "version", GameContext.bootConfig.currentApp
					, "oaid", GameContext.oaid);			
			}	

		}
		protected override void recvDataSuccess ()
		{
			base.recvDataSuccess ();
			sendEvent((int)E_EventId.notifyUpdateMessage);
			
			// The user ID, as a string, is passed to GamePlayerPrefs.setKeyPre after every
			// successful user data read.
			GamePlayerPrefs.setKeyPre (Vo.UserId +string.Empty);
        }

        public override void init<V>(string[] msgIds)
        {
            base.init<V>(msgIds);
            // Server time updates are routed to GameContext.setDiffTime.
            onMsg("update_server_time", GameContext.setDiffTime);
        }

        /// <summary>
        /// Marks the game not ready and closes all UI, then picks a message by type: the network
        /// message by default, with separate texts for otherDevice and tokenInvalid. Confirming
        /// clears all Vos and sends LOGIN_STATE with 3.
        /// </summary>
        public void reLogin(E_ReLoin type)
        {
            Boot.I.isReady = false;
            Singleton<UIManager>.Self.closeAll();
            string msg = "您的网络可能不顺畅，建议稍后再继续";
            if (type == E_ReLoin.otherDevice)
            {
                msg = "您的账号正在被登录，若非您本人操作请联系客服";
            }
            else if (type == E_ReLoin.tokenInvalid)
            {
                msg = "登录凭证失效，请联系客服";
            }
            Singleton<UIManager>.Self.popConfirm("重新登录", msg,
                () =>{
                    GameContext.clearVos();
                    sendEvent((int)E_Cmd.LOGIN_STATE, 3);
                }, null, true);
        }

        private void updateTime()
        {
            _reLoginTime -= 1;
            if (_reLoginTime <= 0)
            {
                Boot.I.isReady = false;
                // long.MaxValue keeps later ticks from starting another login while this one is
                // pending, and a successful login sets the countdown again.
                _reLoginTime = long.MaxValue;
                Login(_token, _openId);
                Debug.LogError("request login again");
            }
        }
        private string getPacketName()
        {
            string packName;
            // Calls getPacketName on a Java helper class through Unity's AndroidJavaObject bridge,
            // so this path needs an Android build.
            AndroidJavaObject jo = new AndroidJavaObject("com.bun.miitmdid.app.MiitHelper");  
            packName = jo.Call<string>("getPacketName", new object[]{});
            Debug.LogError("get packName from unity " + packName);
            return packName;
        }


		public UserVo Vo {
			get {
				return _firstVo as UserVo;
			}
		}
	}
}
