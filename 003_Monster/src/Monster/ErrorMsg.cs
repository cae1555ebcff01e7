/*
 * Maps integer codes sent back by the server to client reactions. The constants give each code a
 * name. dealErrMsg switches on a code: most codes show a short tip through the UIManager
 * singleton, two login codes hand control to UserModel.reLogin, and the parameter and maintenance
 * codes open a popWin window instead. ERROR_DENY_LOGIN runs denyLogin, which covers the game with
 * a NetMask and sets the static isBalck and Boot.I.isReady flags. A code with no case, including a
 * new constant added here, only reaches the default branch, which logs the code together with the
 * proto string.
 */
namespace Monster{
public class ErrorMsg
    {
        /// <summary>
        /// Codes that are both used as case labels in dealErrMsg must keep distinct values, because
        /// C# rejects duplicate case values in one switch. 11111111 sits far from every other
        /// block.
        /// </summary>
        public const int ERROR_SYS_MAINTAIN = 11111111;							// 系统维护
        /// <summary>
        /// These 100x codes are shared shortage codes. dealErrMsg gives 1002, 1004 and 1005 their
        /// own tips. It puts 1001 into the gold tip with 10002 and 20001, and 1003 into the parts
        /// tip with 20007.
        /// </summary>
        public const int ERROR_COMMON_GOLD_NOT_ENOUGH = 1001;			        //通用 金币不足
        public const int ERROR_COMMON_DIAMOND_NOT_ENOUGH = 1002;	            //通用 油不足
        public const int ERROR_COMMON_SOUL_NOT_ENOUGH = 1003;          	        //通用 零件不足
        public const int ERROR_COMMON_CONDITION_NOT_ENOUGH = 1004;		        //通用 条件不足
        public const int ERROR_COMMON_VIP_NOT_ENOUGH = 1005;			        //通用 vip不足
        /// <summary>
        /// The negative codes act on the session or request rather than showing a resource tip. -1
        /// and -7 start a relogin, -2 opens a window and logs the proto, -5 runs denyLogin, and -6
        /// shows a tip.
        /// </summary>
        public const int ERROR_PARAMS = -2;								// 接口参数
        public const int ERROR_LOGIN_INVALID = -1;						// 接口权限
    	public const int ERROR_LOGIN_OTHER_ACCOUNT = -7;				// 另外设备登录
        public const int ERROR_DENY_LOGIN = -5;                         // 禁止登录
    	public const int ERROR_VERIFY_HASH = -6;						// Hash值验证出错
		/// <summary>
		/// ERROR_SYS has no case in dealErrMsg, so a reply carrying 99999 only writes the default
		/// error log and shows the player nothing.
		/// </summary>
		public const int ERROR_SYS = 99999;								// 其他错误
        
		#region 需要提示的错误错误码
		/// <summary>
		/// 请先保证金币充足
		/// </summary>
		public const int ERROR_GOLD_ENOUGH = 10002;
		
		/// <summary>
		/// 名字已经改过了
		/// </summary>
		public const int ERROR_NAME_NO_CHANGE = 10003;

		/// <summary>
		/// 名字已经存在
		/// </summary>
		public const int ERROR_NAME_REPEAT = 10004;

		/// <summary>
		/// 修改的参数没有改变
		/// </summary>
		public const int ERROR_PARAMS_NO_CHANGE = 10005;

		/// <summary>
		/// 礼包配置不存在
		/// </summary>
		public const int ERROR_NOEXISTS_SHOP_ITEM = 10006;

		/// <summary>
		/// 非限时特惠礼包
		/// </summary>
		public const int ERROR_NON_SHOP_ITEM = 10007;

		/// <summary>
		/// 礼包总数量控制
		/// </summary>
		public const int ERROR_SHOP_TOTAL_NUM_MAX = 10008;

		/// <summary>
		/// 每日购买数量控制
		/// </summary>
		public const int ERROR_SHOP_DAY_NUM_MAX = 10009;

	    /// <summary>
	    /// 该商品不能直接购买
	    /// </summary>
	    public const int ERROR_SHOP_CANT_BUY = 10010;

		/// <summary>
		/// 请先保证金币购买
		/// </summary>
		public const int ERROR_DIAMOND_ENOUGH = 20001;

		/// <summary>
		/// 不能支持的购买商品类型
		/// </summary>
		public const int ERROR_BUY_PRODUCT_TYPE_ERROR = 20002;

		/// <summary>
		/// 购买的商品不存在
		/// </summary>
		public const int ERROR_PRODUCT_NO_EXISTS = 20003;
		/// <summary>
		/// 支付失败
		/// </summary>
		public const int ERROR_PAID_FAIL = 20004;
		/// <summary>
		/// 支付已经完成（返回订单错误）
		/// </summary>
		public const int ERROR_PAID_FINISh = 20005;

		/// <summary>
		/// 物品不存在
		/// </summary>
		public const int ERROR_NO_EXISTS_USER_ITEM = 20006;

		/// <summary>
		/// 零件不足
		/// </summary>
		public const int ERROR_SOUL_NO_ENOUGH = 20007;
		
		/// <summary>
		/// 不足的物品
		/// </summary>
		public const int ERROR_ITEM_NO_ENOUGH = 20008;

		/// <summary>
		/// 购买商品的总价类型不支持
		/// </summary>
		public const int ERROR_PRODUCT_PAY_TYPE_ERROR = 20009;

		/// <summary>
		/// Auction codes 30001 to 30006 each reach their own tip in dealErrMsg. The player reads
		/// the literal tip texts in that switch, not these comments.
		/// </summary>
		public const int ERROR_AUCTION_VIP = 30001;				// 超过拍卖行VIP等级
		public const int ERROR_AUCTION_ITEM_FULL = 30002;		// 超过可拍卖数量
		public const int ERROR_AUCTION_PRICE_LOW = 30003;		// 拍卖的价格设置超出
		public const int ERROR_AUCTION_SALE_ITEM = 30004;		// 拍卖自己的下架失败
		public const int ERROR_AUCTION_NOEXISTS_SALE_ITEM = 30005;// 不能拍自己的商品
		public const int ERROR_AUCTION_TIME_ERROR = 30006;//下架时间小于30分钟，无法下架

		public const int ERROR_FORGE_EXISTS = 40001;			// 已经激活了
		public const int ERROR_FORGE_DRUABLE_FULL = 40002;		// 机器已满
		public const int ERROR_FORGE_DRUABLE_TIME_OUT = 40003;	// 不在领取时间范围内

		public const int ERROR_HERO_NO_EXISTS = 50001;			// 特工不存在			
		public const int ERROR_HERO_LEVEL_FULL = 50002;			// 等级已达最大值
		public const int ERROR_HERO_EQUIP_CONSUME_NO_EXISTS = 50003;	// 当前消耗的物品不存在
		public const int ERROR_HERO_EQUIP_LEVEL_FULL = 50004;	// 装备以已经满级
		public const int ERROR_HERO_FORMAT_SEAT_NUM = 50005;	// 出战的位置错误


		/// <summary>
		/// The pet codes 90001 to 90006 share the 900xx range with the activity code 90007. The
		/// task, monthly card, piggy, settings and invite groups then step by 100, from 90100 up to
		/// 90500.
		/// </summary>
		public const int ERROR_PETID_NO_EXISTS = 90001; // 购买的炮台不存在
		public const int ERROR_BUY_PET_TYPE_ERROR = 90002; // 购买的炮台不支持的购买方式
		public const int ERROR_PETID_BUY_FAIL = 90003; // 购买的炮台失败
		public const int ERROR_PET_MERGE_NOT_ENOUGH = 90004; // 合炮的炮台卡没有达到上限
		public const int ERROR_PET_MERGE_CANT_MERGE = 90005;	// 炮台不满足合成条件
		public const int ERROR_MAX_PET_COUNT = 90006;	// 炮台数量超过最大限制

		public const int ERROR_USER_ACTIVITY_REWARE_FINISH = 90007; // 该排行榜已经没有了奖励
	    
	    public const int ERROR_TASK_NO_EXISTS = 90100;	                // 任务不存在
	    public const int ERROR_TASK_HAS_REWARD = 90101;	                // 任务奖励已领取
	    public const int ERROR_TASK_HAS_NOT_COMPLITE = 90102;	        // 任务没有完成
	    public const int ERROR_TASK_REWARD_NO_EXISTS = 90103;	        // 任务积分不存在
	    public const int ERROR_TASK_REWARD_HAS_REWARD = 90104;	        // 任务积分奖励已领取
	    public const int ERROR_TASK_REWARD_HAS_NOT_COMPLITE = 90105;	// 任务积分没有完成
        
        
	    public const int ERROR_YUEKA_NO_EXISTS = 90201;                 // 月卡数据不存在
	    public const int ERROR_YUEKA_EXPIRE = 90202;                    // 月卡过期
	    public const int ERROR_YUEKA_REWARD_HAS_CLAIM = 90203;          // 当日月卡奖励已领取
        
        
        
        public const int ERROR_PIGGY_MAX_TIMES = 90301;	                // 购买金猪次数达到上限
        
        
        public const int ERROR_SETTING_PHONE_INVALID = 90401;	        // 手机号码不合法
        public const int ERROR_SETTING_IDCARD_INVALID = 90402;	        // 身份证不合法
        public const int ERROR_SETTING_PHONE_VERIFIED = 90403;	        // 该手机已经验证过了
        public const int ERROR_SETTING_SMS_CODE_ERROR = 90404;	        // 验证码错误
        public const int ERROR_SETTING_TIME_LIMIT = 90405;	            // 操作过于频繁
        public const int ERROR_SETTING_NAME_INVALID = 90406;            // 真实姓名输入错误
        public const int ERROR_SETTING_PHONE_BINDED = 90407;            // 手机号码已经被绑定
        
        public const int ERROR_INVITE_USER_BEEN = 90501;                // 该账号已经被邀请了
        public const int ERROR_INVITE_NUM_NOT_ENOUGTH = 90502;          // 邀请分享数量不足
        public const int ERROR_INVITE_TODAY_SHARE_REWARD = 90503;       // 该账号今日分享奖励已获取
        public const int ERROR_INVITE_TYPE_ERROR = 90504;               // 邀请请求接口错误
        public const int ERROR_INVITE_OPENID_ERROR = 90505;             // 邀请请求错误，openID错误

		/// <summary>
		/// 110002 is the only code above the 9xxxx ranges. dealErrMsg answers it with a tip about
		/// requesting videos too often.
		/// </summary>
		public const int ERROR_VIEW_VIDEO_ERROR = 110002;               // 观看视频失败
       #endregion







       
		#region 错误后需要特殊处理的错误
		
        /// <summary>
		/// 处理服务器返回的错误码
		/// </summary>
		public static void dealErrMsg(int errCode, string proto)
		{
            // This switch is the single place where codes are dispatched. Stacked labels share one
            // action: 10002, 1001 and 20001 all show the gold tip. Every branch ends in break, so
            // exactly one action runs for each code.
            switch (errCode)
			{
                // Three gold-related codes from different blocks converge on this one tip. To give
                // any of them its own text, its label has to move out of this group.
                case ERROR_GOLD_ENOUGH:
                case ERROR_COMMON_GOLD_NOT_ENOUGH:
                case ERROR_DIAMOND_ENOUGH:
                    FrameWork.Singleton<UIManager>.Self.popTip("操作失败，请保证有足够金币");
	                break;
				case ERROR_COMMON_DIAMOND_NOT_ENOUGH:
			        FrameWork.Singleton<UIManager>.Self.popTip("操作失败，请保证有足够石油");
                    break;
                case ERROR_COMMON_SOUL_NOT_ENOUGH:
			    case ERROR_SOUL_NO_ENOUGH:
			        FrameWork.Singleton<UIManager>.Self.popTip("操作失败，请先保证有足够零件");
			        break;
                case ERROR_COMMON_CONDITION_NOT_ENOUGH:
                    FrameWork.Singleton<UIManager>.Self.popTip("操作失败，条件不满足");
			        break;
                case ERROR_COMMON_VIP_NOT_ENOUGH:
                    FrameWork.Singleton<UIManager>.Self.popTip("操作失败，VIP要达到相应等级");
                    break;
                //token非法
                case ERROR_LOGIN_INVALID:
            	    // When the token is rejected, no tip is shown. Control passes to
            	    // UserModel.reLogin with the tokenInvalid reason, and this method does nothing
            	    // else.
            	    FrameWork.Model<UserModel>.Self.reLogin(E_ReLoin.tokenInvalid);
                    break;
                case ERROR_LOGIN_OTHER_ACCOUNT:
                    // This takes the same relogin path as -1 but passes otherLogin, so the two
                    // causes reach reLogin as distinct enum values.
                    FrameWork.Model<UserModel>.Self.reLogin(E_ReLoin.otherLogin);
                    break;
                // Both name codes share one tip that covers a taken name and an over-long one, so
                // the player cannot tell which case was reported.
                case ERROR_NAME_NO_CHANGE:
                case ERROR_NAME_REPEAT:
                    FrameWork.Singleton<UIManager>.Self.popTip("名字可能已经存在或者超过长度");
                    break;
				// Four codes from the shop and item blocks (10006, 10007, 20003 and 20006) share
				// this delisted-or-used tip.
				case ERROR_NOEXISTS_SHOP_ITEM:
				case ERROR_NON_SHOP_ITEM:
				case ERROR_PRODUCT_NO_EXISTS:
				case ERROR_NO_EXISTS_USER_ITEM:
					FrameWork.Singleton<UIManager>.Self.popTip("商品已经下架或者已经使用过了");
					break;
				case ERROR_SHOP_TOTAL_NUM_MAX:
					FrameWork.Singleton<UIManager>.Self.popTip("商品购买达到总上限");
					break;
				case ERROR_SHOP_DAY_NUM_MAX:
					FrameWork.Singleton<UIManager>.Self.popTip("商品购买达到每日上限");
					break;
				case ERROR_SHOP_CANT_BUY:
					FrameWork.Singleton<UIManager>.Self.popTip("该商品不能直接购买");
                    break;
				case ERROR_ITEM_NO_ENOUGH:
					FrameWork.Singleton<UIManager>.Self.popTip("所需的物品数量不足");
					break;
				case ERROR_AUCTION_VIP:
					FrameWork.Singleton<UIManager>.Self.popTip("VIP等级不足");
					break;
				case ERROR_AUCTION_ITEM_FULL:
					FrameWork.Singleton<UIManager>.Self.popTip("上架物品达到上限");
					break;
				case ERROR_AUCTION_PRICE_LOW:
					FrameWork.Singleton<UIManager>.Self.popTip("物品价格太低");
					break;
				case ERROR_AUCTION_SALE_ITEM:
					FrameWork.Singleton<UIManager>.Self.popTip("拍卖物品错误");
					break;
				case ERROR_AUCTION_NOEXISTS_SALE_ITEM:
					FrameWork.Singleton<UIManager>.Self.popTip("所要拍的物品不存在");
					break;
				// The 30-minute figure exists only in this literal. It is not derived from
				// GameConst.AUCTION_REMOVE_TIME, so changing one leaves the other as it is.
				case ERROR_AUCTION_TIME_ERROR:
                    FrameWork.Singleton<UIManager>.Self.popTip("上架时间小于30分钟，无法下架");
					break;
				case ERROR_FORGE_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("炼金女仆已经激活");
					break;
				case ERROR_FORGE_DRUABLE_FULL:
					FrameWork.Singleton<UIManager>.Self.popTip("炼金女仆已满，无法升级！");
					break;
				case ERROR_FORGE_DRUABLE_TIME_OUT:
					FrameWork.Singleton<UIManager>.Self.popTip("炼金女仆不在领取时间");
					break;
				case ERROR_HERO_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("特工不存在");
					break;
				// A full agent level and a full equipment level both produce the same max-level
				// tip.
				case ERROR_HERO_LEVEL_FULL:
				case ERROR_HERO_EQUIP_LEVEL_FULL:
					FrameWork.Singleton<UIManager>.Self.popTip("特工已经满级！");
					break;
				case ERROR_HERO_EQUIP_CONSUME_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("消耗的物品不存在");
					break;
				case ERROR_HERO_FORMAT_SEAT_NUM:
					FrameWork.Singleton<UIManager>.Self.popTip("特工上阵位置错误");
					break;
				case ERROR_PETID_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("购买的炮台不存在");
					break;
				case ERROR_BUY_PET_TYPE_ERROR:
					FrameWork.Singleton<UIManager>.Self.popTip("购买的炮台不能用石油购买");
					break;
				case ERROR_PETID_BUY_FAIL:
					FrameWork.Singleton<UIManager>.Self.popTip("购买炮台失败");
					break;
				case ERROR_PET_MERGE_NOT_ENOUGH:
					FrameWork.Singleton<UIManager>.Self.popTip("合成的炮台不足");
					break;
				case ERROR_PET_MERGE_CANT_MERGE:
					FrameWork.Singleton<UIManager>.Self.popTip("炮台不能被合成");
					break;
				case ERROR_MAX_PET_COUNT:
					FrameWork.Singleton<UIManager>.Self.popTip("炮台数量超过战场区域");
					break;
				case ERROR_USER_ACTIVITY_REWARE_FINISH:
					FrameWork.Singleton<UIManager>.Self.popTip("任务奖励已经完成！");
					break;
				case ERROR_TASK_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("任务不存在");
					break;
				case ERROR_TASK_HAS_REWARD:
					FrameWork.Singleton<UIManager>.Self.popTip("任务奖励已经领取");
					break;
				case ERROR_TASK_HAS_NOT_COMPLITE:
					FrameWork.Singleton<UIManager>.Self.popTip("任务还未完成！");
					break;
				case ERROR_TASK_REWARD_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("任务积分不存在");
					break;
				case ERROR_TASK_REWARD_HAS_REWARD:
					FrameWork.Singleton<UIManager>.Self.popTip("任务积分已领取");
					break;
				case ERROR_TASK_REWARD_HAS_NOT_COMPLITE:
					FrameWork.Singleton<UIManager>.Self.popTip("任务积分未完成");
					break;
				case ERROR_YUEKA_NO_EXISTS:
					FrameWork.Singleton<UIManager>.Self.popTip("未拥有月卡或者购买的月卡已过期");
					break;
				case ERROR_YUEKA_EXPIRE:
					FrameWork.Singleton<UIManager>.Self.popTip("购买的月卡已过期");
					break;
				case ERROR_YUEKA_REWARD_HAS_CLAIM:
					FrameWork.Singleton<UIManager>.Self.popTip("今天月卡已经成功领取");
					break;
				case ERROR_PIGGY_MAX_TIMES:
					FrameWork.Singleton<UIManager>.Self.popTip("已达到最大购买次数");
					break;
                case ERROR_SETTING_PHONE_INVALID:
			        FrameWork.Singleton<UIManager>.Self.popTip("手机号码不合法");
			        break;
                case ERROR_SETTING_IDCARD_INVALID:
			        FrameWork.Singleton<UIManager>.Self.popTip("身份证号码不合法");
			        break;
                case ERROR_SETTING_PHONE_VERIFIED:
                    FrameWork.Singleton<UIManager>.Self.popTip("该手机号码已经被验证过");
			        break;
                case ERROR_SETTING_SMS_CODE_ERROR:
			        FrameWork.Singleton<UIManager>.Self.popTip("短信验证码错误");
			        break;
                case ERROR_SETTING_TIME_LIMIT:
			        FrameWork.Singleton<UIManager>.Self.popTip("请在一分钟后再重试发送短信");
			        break;
                case ERROR_SETTING_NAME_INVALID:
                    FrameWork.Singleton<UIManager>.Self.popTip("身份证跟名字不匹配");
                    break;
                case ERROR_SETTING_PHONE_BINDED:
                    FrameWork.Singleton<UIManager>.Self.popTip("该手机已经绑定过其他账号了");
                    break;
                case ERROR_INVITE_USER_BEEN:
                    FrameWork.Singleton<UIManager>.Self.popTip("该账号已被邀请");
                    break;
                case ERROR_INVITE_NUM_NOT_ENOUGTH:
                    FrameWork.Singleton<UIManager>.Self.popTip("邀请数量不足");
                    break;
                case ERROR_INVITE_TODAY_SHARE_REWARD:
                    FrameWork.Singleton<UIManager>.Self.popTip("今日分享奖励已领取");
                    break;
              	case ERROR_INVITE_TYPE_ERROR:
                    FrameWork.Singleton<UIManager>.Self.popTip("邀请类型出错");
                    break;
                case ERROR_INVITE_OPENID_ERROR:
                    FrameWork.Singleton<UIManager>.Self.popTip("邀请的参数添加错误，请联系客服");
                    break;
				case ERROR_VIEW_VIDEO_ERROR:
                    FrameWork.Singleton<UIManager>.Self.popTip("请求观看视频过于频繁，请求出错");
                    break;
                    
				// 参数错误
				case ERROR_PARAMS:
					FrameWork.Singleton<UIManager>.Self.popWin("参数错误", "服务器汇报参数错误", 0);
                    UnityEngine.Debug.LogError("请求的接口为：" + proto);
                    break;
				// 系统维护
				case ERROR_SYS_MAINTAIN:
			        FrameWork.Singleton<UIManager>.Self.popWin("服务器关闭", "服务器维护中，稍后重试", 0);
			        break;
			    // Deny-login shows no tip. denyLogin puts up a blocking mask in its place.
			    case ERROR_DENY_LOGIN:
			        denyLogin();
			        break;
			    case ERROR_VERIFY_HASH:
			        FrameWork.Singleton<UIManager>.Self.popTip("Hash值验证出错，请联系客服");
			        break;
			    // Any code without a case ends up here, including the declared ERROR_PAID_FAIL,
			    // ERROR_PAID_FINISh, ERROR_PARAMS_NO_CHANGE, ERROR_BUY_PRODUCT_TYPE_ERROR and
			    // ERROR_PRODUCT_PAY_TYPE_ERROR. The player sees nothing, and only an error log is
			    // written. For example, errCode 20004 logs the proto string followed by [20004].
			    default:
			        UnityEngine.Debug.LogError("请求的接口为：" + proto + ",服务器返回错误码 [" + errCode + "]，该错误客户端未处理，请到ErrorMsg类中查看错误码类型");
			        break;
            }
        }

	    /// <summary>
	    /// Static flag set by denyLogin. This class only ever sets it to true and never clears it.
	    /// </summary>
	    public static bool isBalck = false;
		/// <summary>
		/// Shows the NetMask with the contact value read from GameSysConfigModel.QQConf.value, then
		/// sets isBalck and clears Boot.I.isReady. The mask call comes first, so if QQConf is null
		/// the member access throws before either flag changes.
		/// </summary>
		public static void denyLogin()
	    {
            FrameWork.Singleton<NetMask>.Self.showMask("您的账号有存在风险行为，暂时无法游戏，如需帮助请联系客服qq:" + FrameWork.Model<GameSysConfigModel>.Self.QQConf.value);
            isBalck = true;
            Boot.I.isReady = false;
	    }
	    #endregion
	}
}
