/*
 * Holds the string identifiers the client uses for its HTTP traffic, all as public const string
 * members of one class. The C2S values are request paths, mostly shaped Index/Controller/action,
 * and HttpSender.login shows one passed as the first argument of HttpClient.request. The rest are
 * message names which, by the S2C convention in the first region heading, come from the server;
 * their values mix lowercase, uppercase and mixed-case spellings. Const values are compiled into
 * every place that uses them and can serve as switch labels, so changing a value means rebuilding
 * each assembly that refers to it. C# string equality and switch are case-sensitive, so every
 * value must be used exactly as written.
 */
using System;

namespace Monster
{
    /// <summary>
    /// 缓存http请求的参数
    /// </summary>
    public class HttpProto
    {
        #region 前后台用于通信的消息  C2S:客户端发给服务器 S2C:服务器发给客户端
		/// <summary>
		/// This path and the next start with lowercase index/ and test/, while the other paths use
		/// Index/. A case-sensitive comparison or prefix test treats them as different from the
		/// Index/ group.
		/// </summary>
		public const string C2S_TEST_PAY_ALI = "index/test/test_pay_ali";//测试支付宝支付
		public const string C2S_TEST_PAY_WECHAT = "index/test/test_pay_wechat";//测试微信支付
        /// <summary>
        /// The middle segment names the controller. User also serves login, editUserInfo,
        /// changeGuide, rename, buyPiggy and new_player_reward below, so all of those share the
        /// Index/User/ prefix.
        /// </summary>
        public const string C2S_WECHAT_LOGIN_TO_SERVER = "Index/User/wechatLogin";//验证用户是否是否绑定过手机号
        public const string C2S_TOSHARE = "Index/Share/share_info";//获取分享信息
        /// <summary>
        /// This is the only request value here without slash-separated segments: a bare word rather
        /// than an Index/Controller/action path.
        /// </summary>
        public const string C2S_HotFix = "hotFix";//热更协议
        public const string C2S_Ping = "Index/Gsystem/info";//通用心跳
        /// <summary>
        /// HttpSender.login sends this path with the single field platform_uid and its value.
        /// </summary>
        public const string C2S_Login = "Index/User/login";//登陆
        public const string C2S_SendChat = "Index/Talk/send";//发送聊天信息
        /// <summary>
        /// Profile changes are split over two controllers. Basic info and rename go to User, while
        /// avatar, the SMS code, binding confirmation and ID verification go to Setting.
        /// </summary>
        public const string C2S_UpateUserInfo = "Index/User/editUserInfo";//修改用户基本数据
        public const string C2S_SAVE_GUIDE = "Index/User/changeGuide";//设置引导进度
        public const string C2S_Rename = "Index/User/rename";//重命名
        public const string C2S_UpdataUserAvatar = "Index/Setting/avatar";//更换头像
        public const string C2S_GetSmsCode = "Index/Setting/sendSms";//获取绑定验证码
        public const string C2S_ConfirmBinding = "Index/Setting/verifySms";//确认绑定
        public const string C2S_VerifyIdCard = "Index/Setting/verifyIdcard";//实名认证
        /// <summary>
        /// Shop action segments differ in letter case (Buy, Pay, Payfinish, useitem), so each must
        /// be kept exactly as written.
        /// </summary>
        public const string C2S_BuyItem = "Index/Shop/Buy";//购买商品
		public const string C2S_Use_Item = "Index/Shop/useitem"; //使用道具接口
        public const string C2S_Pay = "Index/Shop/Pay";//请求支付
        public const string C2S_PayFinish = "Index/Shop/Payfinish";//支付完成
        /// <summary>
        /// The Event controller also carries the month card reward, activity list, egg break, egg
        /// history and turntable actions further down.
        /// </summary>
        public const string C2S_AskSave = "Index/Event/relief";//申请救济
        public const string C2S_Generalize_Get_Info = "Index/Invite/spread_list";//获取推广信息
        public const string C2S_Generalize_Run_Table = "Index/Invite/spread_reward";//推广转盘
        public const string C2S_Rank = "Index/Rank/index";//请求全服排行榜
		public const string C2S_Rank_History = "Index/Rank/history"; //请求全服排行榜历史
		public const string C2S_Rank_Show = "Index/Rank/show";//请求排行榜显示挑战榜上榜值
		/// <summary>
		/// The Chiji name maps to the Fruit controller. The ranking paths for other modes use
		/// Fruitgoodlucky and Fruitsuper as their controllers, with the same chickFruitRank action.
		/// </summary>
		public const string C2S_Chiji_Rank = "Index/Fruit/chickFruitRank";//请求吃鸡积分排行
		/// <summary>
		/// The controller segment here is lowercase redpack. The battlefield red packet path
		/// C2S_WAR_REDPACKT_GET_REWARD is Index/Common/redpack, where redpack is the action under a
		/// different controller.
		/// </summary>
		public const string C2S_GER_REDPACKET_REWARD = "Index/redpack/swap";//红包领取请求
		public const string C2S_GER_REDPACKET_HISTORY = "Index/redpack/history";//红包历史
		public const string C2S_GER_REDPACKET_LAST_COUNT = "Index/redpack/amount_info";//红包剩余
		/// <summary>
		/// Mail actions mix capitalised Read and Getreward with lowercase delete.
		/// </summary>
		public const string C2S_ReadMail = "Index/Mail/Read";//读邮件
		public const string C2S_GetMailReward = "Index/Mail/Getreward";//获取附件
        public const string C2S_DeleteMail = "Index/Mail/delete";//删除附件
        /// <summary>
        /// Pet merge, buy and sale share the Index/Pet/ prefix.
        /// </summary>
        public const string C2S_Index_Pet_merge = "Index/Pet/merge";      //宠物合并
        public const string C2S_Buy_Pet = "Index/Pet/buy";//购买宠物
        public const string C2S_Sale_Pet = "Index/Pet/sale";//出售宠物
        /// <summary>
        /// Hero level-up, equipment upgrade and formation change all go to the Hero controller as
        /// strong, upequip and format. The action word format differs from the constant name.
        /// </summary>
        public const string C2S_UpHero = "Index/Hero/strong";     //武将升级
        public const string C2S_UpEquip = "Index/Hero/upequip";     //装备升级
        public const string C2S_ChangeHeroSeat = "Index/Hero/format";            //更换武将站位
        /// <summary>
        /// commondata, commondata_hight and commondata_red differ only by suffix, so a prefix test
        /// on Index/Common/commondata matches all three.
        /// </summary>
        public const string C2S_COMMON_MONSTER_DATA = "Index/Common/commondata";//获取战场数据
        public const string C2S_COMMON_MONSTER_PASS = "Index/Common/passcommon"; //通关战场数据发送
        public const string C2S_COMMON_MONSTER_REWARD = "Index/Common/reward";//获取转盘奖励
        public const string C2S_COMMON_MONSTER_DROP_BET_ITEM = "Index/Common/betreward"; //战场转盘红色图标触发的领取
        public const string C2S_COMMON_BET_INFO = "Index/Common/betinfo"; //战场转盘押注信息
        public const string C2S_COMMON_MONSTER_DATA_HIGHT = "Index/Common/commondata_hight";//获取挑战战场数据
        /// <summary>
        /// This carries a C2C prefix, yet its value is an ordinary Index/Common path like those
        /// around it.
        /// </summary>
        public const string C2C_COMMON_MONSTER_REWARD_RESULT = "Index/Common/reward_result";//获取杀怪掉落结果
        public const string C2S_COMMON_MONSTER_DATA_RED = "Index/Common/commondata_red";//战场入口红点
        /// <summary>
        /// The Forge actions are open, up, getreward and index. None of them matches its constant
        /// name word for word.
        /// </summary>
        public const string C2S_ACTIVE_STOVE = "Index/Forge/open";//激活炉子
        public const string C2S_UP_STOVE = "Index/Forge/up";//化矿
        public const string C2S_GET_STOVE_PRODUCT = "Index/Forge/getreward";//获取炼出来的物品
        public const string C2S_GET_STOVE_DATA = "Index/Forge/index";//获取炼金炉子数据
        /// <summary>
        /// Task rewards use the Task controller with the actions dofinish and dayactivityreward.
        /// </summary>
        public const string C2S_GET_TASK_REWARD = "Index/Task/dofinish";//获取任务奖励
        public const string C2S_GET_DAY_ACTIVE_REWARD = "Index/Task/dayactivityreward";//获取日常活跃奖励
        public const string C2S_GET_MONTH_CARD_REWARD = "Index/Event/yk_reward";//请求领取月卡奖励
        /// <summary>
        /// Breaking the pig goes to the User controller as buyPiggy, not to Shop or Event.
        /// </summary>
        public const string C2S_BREAK_PIG = "Index/User/buyPiggy"; // 金猪点破
        public const string C2S_GET_ACT_TIME = "Index/Event/conf"; //获取活动列表
        public const string C2S_BREAK_EGG = "Index/Event/egg_break"; //砸蛋(点破金蛋)
        public const string C2S_BREAK_EGG_INDEX = "Index/Event/egg_index"; //砸蛋历史记录
        public const string C2S_TURN_TABEL = "Index/Event/turntable"; // 大转盘
        public const string C2S_GET_WORLD_NOTICE = "Index/Gsystem/notice";     //获取通知信息（喇叭）（跑马灯）
        /// <summary>
        /// The action words do not all follow the constant names: AUCTION_BUY sends pay and
        /// AUCTION_REMOVE sends down.
        /// </summary>
        public const string C2S_AUCTION_ADD = "Index/Auction/add"; // 上架拍卖
        public const string C2S_AUCTION_GET = "Index/Auction/get"; // 拍卖列表
        public const string C2S_AUCTION_BUY = "Index/Auction/pay"; // 购买拍卖物品
        public const string C2S_AUCTION_SEARCH = "Index/Auction/search"; // 搜索拍卖列表
        public const string C2S_AUCTION_REMOVE = "Index/Auction/down"; //下架自己的拍卖商品

        /// <summary>
        /// betinfo is the bet-area action on Common, Fruit, God, Luckygod, Fruitgoodlucky,
        /// Fruitsuper and Treelucky.
        /// </summary>
        public const string C2S_FRUIT_REWARD = "Index/Fruit/reward";//吃鸡进度领取
        public const string C2S_FRUIT_BET = "Index/Fruit/betinfo";//吃鸡投注区

        /// <summary>
        /// The lucky and honor chicken modes expose the same three actions (reward, info, swap_red)
        /// on the Luckyfruit and Honorfruit controllers. Their paths differ only in the controller
        /// segment.
        /// </summary>
        public const string C2S_LUCKY_FRUIT_REWARD = "Index/Luckyfruit/reward";//幸运请求吃鸡积分奖
        public const string C2S_LUCKY_FRUIT_INFO = "Index/Luckyfruit/info";//幸运吃鸡排行榜与红点
        public const string C2S_LUCKY_GET_RANK_REWARD = "Index/Luckyfruit/swap_red";//幸运吃鸡排行奖励领取

		public const string C2S_HONOR_FRUIT_REWARD = "Index/Honorfruit/reward";//至尊请求吃鸡积分奖
		public const string C2S_HONOR_FRUIT_INFO = "Index/Honorfruit/info";//至尊吃鸡排行榜与红点
		public const string C2S_HONOR_FRUIT_SWAP_RED = "Index/Honorfruit/swap_red";//至尊吃鸡排行奖励领取

        /// <summary>
        /// The God and Luckygod controllers offer the same four actions: betinfo, endreward, reward
        /// and nextreward.
        /// </summary>
        public const string C2S_GOD_BET = "Index/God/betinfo";//西游神界发
        public const string C2S_GOD_END_FIRST = "Index/God/endreward";//获得第一
        public const string C2S_GOD_REWARD = "Index/God/reward";//获取奖励
		public const string C2S_GOD_NEXT_REWARD = "Index/God/nextreward"; //下一轮通知奖励 

        public const string C2S_LUCKY_GOD_BET = "Index/Luckygod/betinfo";//西游神界幸运场
        public const string C2S_LUCKY_GOD_END_FIRST = "Index/Luckygod/endreward";//获得第一
        public const string C2S_LUCKY_GOD_REWARD = "Index/Luckygod/reward";//获取奖励
        public const string C2S_LUCKY_GOD_NEXT_REWARD = "Index/Luckygod/nextreward"; //下一轮通知奖励

        /// <summary>
        /// Unlike God and Luckygod, the honor bet constant sends info, not betinfo. Its value is
        /// identical to C2S_HONOR_GOD_INFO, so a comparison on the string cannot tell the two names
        /// apart.
        /// </summary>
        public const string C2S_HONOR_GOD_BET = "Index/Honorgod/info";//西游神界至尊场
        public const string C2S_HONOR_GOD_END_FIRST = "Index/Honorgod/endreward";//获得第一
        public const string C2S_HONOR_GOD_REWARD = "Index/Honorgod/reward";//获取奖励
        public const string C2S_HONOR_GOD_NEXT_REWARD = "Index/Honorgod/nextreward"; //下一轮通知奖励
        public const string C2S_HONOR_GOD_INFO = "Index/Honorgod/info";//至尊西游神界排行榜与红点
        public const string C2S_HONOR_GOD_SWAP_RED = "Index/Honorgod/swap_red";//至尊西游神界排行奖励领取

        /// <summary>
        /// The Tree controller serves reward_result, swap_red and info. The gold-coin tree uses the
        /// separate Treelucky controller.
        /// </summary>
        public const string C2S_MAGIC_GET_RESULT = "Index/Tree/reward_result";//库存摇奖结果
		public const string C2S_MAGIC_TREE_SWAP_RED = "Index/Tree/swap_red";//库存魔法树排行奖励领取
		public const string C2S_MAGIC_TREE_INFO = "Index/Tree/info";//库存魔法树排行榜信息

        /// <summary>
        /// The YAOCHI names map to the controller segment Joydestory. The matching server keys
        /// below spell it JOYDESTORY in one value and JOY_DESTORY in others.
        /// </summary>
        public const string C2S_YAOCHI_INFO = "Index/Joydestory/info"; //神仙大作战信息
		public const string C2S_YAOCHI_RESULT = "Index/Joydestory/reward_result"; //神仙大作战摇奖测试

        /// <summary>
        /// Both of these live on the Common controller, next to the battlefield data and bet
        /// actions.
        /// </summary>
        public const string C2S_WAR_REDPACKT_GET_REWARD = "Index/Common/redpack";//战场红包奖励
		public const string C2S_WAR_WEAPON_RATE = "Index/Common/unlock_weapon_level";//特殊武器解锁信息

        public const string C2S_GET_HAPPY_JOY_DATA = "Index/Happy/rank"; //获取小明大作战数据
        /// <summary>
        /// Both video rewards share the Video controller as reward and other_reward. In code, the
        /// trailing 1 is the only difference between the two names.
        /// </summary>
        public const string C2S_GET_VIDEO_REWARD = "Index/Video/reward"; //获取视频奖励(分享)
        public const string C2S_GET_VIDEO_REWARD1 = "Index/Video/other_reward"; //获取视频奖励(视频)
        public const string C2S_QUERY_VIDEO_COUNT = "Index/Video/info"; //获取视频领取次数
        public const string C2S_QUERY_NEW_REWARD = "Index/User/new_player_reward"; //获取新手奖励
        #endregion

        #region 消息用于中英文对比

        // web端有改动  ！！！强制更新 20170321添加
        public const string S2C_HotInfo = "hot_info";//热跟新信息
        //----登录 20170306添加
        public const string GET_SERVER_TIME = "update_server_time";//更新服务端时间
        /// <summary>
        /// Keys from here on mix lowercase snake_case values with all-caps ones such as
        /// USER_CHICK_FRUIT_BEFORE_RANK. A single case-insensitive rule would merge keys that
        /// differ only by case, such as update_user_cnt and UPDATE_USER_CNT.
        /// </summary>
        public const string GET_SMS_CODE = "setting_send_sms"; // 更新短信验证码
        //-------排行榜 20170307添加
        public const string GET_RANK_LIST = "get_rank_list";//获取排行榜
        public const string GET_RANK_LIST_HISTORY = "get_rank_history";//排行榜历史数据
        public const string SHOW_RANK_VAL = "get_rank_show_val";//显示挑战按钮
        //-------------吃鸡--------------20170310添加
        public const string UPDATE_CHIJI_RANK = "USER_CHICK_FRUIT_BEFORE_RANK";//吃鸡排行榜
        public const string UPDATE_CHIJI_SELF = "USER_CHICK_FRUIT_RANK_SELF";//吃鸡自己
        //-------------用户 20170306添加
        public const string UPDATE_USER = "update_user";//更新用户数据
        public const string UPDATE_USER_PETS = "update_user_pets";//更新用户数据
        public const string UPDATE_USER_HEROS = "update_user_heros";//更新英雄武将
        /// <summary>
        /// The value is spelled fromat, not format. Code reading this key must use the constant or
        /// that exact spelling.
        /// </summary>
        public const string UPDATE_USER_HERO_FORMAT = "update_user_hero_fromat";//更新武将站位
        public const string UPDATE_TALK_MSG = "update_talk_msg";//更新聊天信息
		public const string RECHARGE_FINISH = "recharge_finish";//充值完成成功
        public const string UPDATE_USER_ITEM = "update_user_item";//更新用户物品
        /// <summary>
        /// This holds the same value as S2C_UpdateMail further down, so both names denote one key.
        /// </summary>
        public const string UPDATE_UESR_MAIL = "update_user_mail";//更新用户邮件
        public const string UPDATE_GAME_NOTICE = "update_game_notice";//更新游戏通知信息
        public const string UPDATE_USER_FORGE = "update_user_forge";    //更新炼金炉
        public const string UPDATE_MONTH_CARD = "update_user_month_card";  //更新月卡
        /// <summary>
        /// The value repeats the constant name. UPDATE_UserRedPackSwapRecordModel in the activity
        /// region is a separate string.
        /// </summary>
        public const string REDPACK_SWAP_HISTORY = "REDPACK_SWAP_HISTORY"; //红包兑换历史记录
        public const string UPDATE_FIGHT_CHANGER = "UPDATE_FIGHT_DATA_CHANGER"; //更新伤害
        /// <summary>
        /// The rank pushes share the USER_RANK_ prefix. Their suffixes name periods (WEEK, MONTH,
        /// DAY) or groups (RICH, LUCKY, JOY, HONOR).
        /// </summary>
        public const string S2C_RANK_RICH = "USER_RANK_RICH";//富豪榜推送
        public const string S2C_RANK_LUCKY = "USER_RANK_LUCKY_WEEK";//幸运星推送
		public const string S2C_RANK_JOY_MONTH = "USER_RANK_JOY_MONTH";//月榜
		public const string S2C_RANK_JOY_WEEK = "USER_RANK_JOY_WEEK";//神仙大作战推送
		public const string S2C_RANK_JOY_DAY = "USER_RANK_JOY_DAY";//小明大作战推送
		public const string S2C_RANK_HONOR_WEEK = "USER_RANK_HONOR_WEEK";//至尊幸运星推送
		public const string USER_COMMON_REDPACK_SWAP_COUNT = "USER_COMMON_REDPACK_SWAP_COUNT"; //战场红包已领取数目
        /// <summary>
        /// The value, update_event_list, shares no words with the name. Finding uses needs the
        /// name, and matching traffic needs the value.
        /// </summary>
        public const string UPDATE_ACT_TIME = "update_event_list";//更新活动时间
        public const string UPDATE_BREAK_EGG = "update_user_egg_reward"; //更新砸蛋(点破金蛋)
        public const string UPDATE_BREAK_EGG_LOG = "update_user_egg_log"; // 更新历史记录
        public const string UPDATE_TURN_TABLE_REWARD = "update_user_turntable_reward"; //大转盘
        /// <summary>
        /// On the wire these are UPDATE_SUPER_HIGHT_RANK and UPDATE_RANK_HAPPY_CONFIG; neither
        /// contains HAPPYJOY.
        /// </summary>
        public const string UPDATE_HAPPYJOY_DATA = "UPDATE_SUPER_HIGHT_RANK"; //更新小明大作战数据
        public const string UPDATE_HAPPYJOY_GAME_CONFIG = "UPDATE_RANK_HAPPY_CONFIG"; //小明大作战配置

        //---------消息---------
        public const string ERROR_MSG = "error_msg";//登陆出错返回文本

        //---------拍卖功能---------
        public const string UPDATE_USER_SALE_ITEMS = "update_user_sale_items";//自己的拍卖物品信息
        /// <summary>
        /// Here the name says SCALE while the value says sale.
        /// </summary>
        public const string UPDATE_MARKET_SCALE_ITEMS = "update_market_sale_items";//拍卖行列表
        public const string DELETE_SELF_USER_AUCTION_ITEM = "delete_self_auction_item";//删除自己拍卖上架得物品

        //---------充值---------
        public const string UPDATE_RECHARGE_ORDERID = "update_recharge_orderid";// 返回充值订单
        /// <summary>
        /// This value differs from UPDATE_USER_CNT in the activity region only by letter case.
        /// Under case-sensitive equality or switch they are two distinct keys.
        /// </summary>
        public const string UPDATE_SHOP_BUY_COUNT = "update_user_cnt"; //更新 充值 道具使用 购买 物品进入游戏时刷新次数

        //--------邀请好友---------
        public const string S2C_Generaliz_Name_Log = "update_user_invite_reward_log";//更新中奖名单
        public const string S2C_Generaliz_Invite_Status = "update_user_invite_status";//更新领取进度
        public const string S2C_Generaliz_Invite_Share = "update_user_invite_share";//更新分享信息
        
        // 前后端未统一  网络协议 ！！！
        //---------排行榜---------
        public const string S2C_PlayerInfo = "player_info";//排行榜信息

        //---------邮件---------
        public const string S2C_UpdateMail = "update_user_mail";//更新邮件 update_user_mail 有改动

        //---------跑马灯---------
        public const string S2C_UPDATE_WORLD_NOTICE = "UPDATE_GAME_EXCEL_NOTICE";//全服跑马灯

        //---------战场---------
        public const string S2C_UPDATE_BATTLE_REWARD = "UPDATE_COMMON_RED_TURN_PALTE_RESULT";//战场红包奖励

        //---------阿里支付-------------------------
        public const string ALI_PAY_COMMAND_DATA = "ALI_PAY_COMMAND_DATA";//阿里支付信息

        //---------微信支付-------------------------
        public const string WECHAT_PAY_COMMAND_DATA = "WECHAT_PAY_COMMAND_DATA";//微信支付信息
        //---------分享数据-------------------------
        public const string UPDATE_SHARE_DATA = "UPDATE_SHARE_DATA";//进来游戏更新分享数据

        //--------战场------------------------------
        public const string UPDATE_COMMON_MONSTER = "UPDATE_COMMON_MONSTER";   //更新战场数据
        /// <summary>
        /// The child-battlefield key extends UPDATE_COMMON_MONSTER, so a prefix test on the parent
        /// key also matches this one.
        /// </summary>
        public const string UPDATE_COMMON_MONSTER_CHILD_MONSTER = "UPDATE_COMMON_MONSTER_CHILD_MONSTER"; //更新子战场数据
        public const string UPDATE_USER_BET_COMMON_DROP_ITEM = "UPDATE_USER_BET_COMMON_DROP_ITEM";//通关战场战场掉落转盘红点
        
        /// <summary>
        /// This is the only lowercase value among the battlefield keys.
        /// </summary>
        public const string UPDATE_USER_COMMON_BET_REWARD_DATA = "update_user_common_bet_reward_data";//战场领取转盘奖励	
        public const string UPDATE_USER_COMMON_BET = "UPDATE_USER_COMMON_BET"; // 战场转盘押注时间以及当前期数
        public const string UPDATE_USER_COMMON_RCD_INFO = "UPDATE_USER_COMMON_RCD_INFO";//杀怪得红包记录
        /// <summary>
        /// The gold config and gold weapon keys below use the prefix UPDATE_GAME_CONFIG_.
        /// UPDATE_GAME_SYS_CONFIG in the video region shares only UPDATE_GAME_.
        /// </summary>
        public const string UPDATE_USER_COMMON_KILL_INFO = "UPDATE_USER_COMMON_KILL_INFO"; //获取武器掉落
        public const string UPDATE_GAME_CONFIG_GOLD_CONFIG = "UPDATE_GAME_CONFIG_GOLD_CONFIG";//掉落概率与掉落库配置信息
        public const string UPDATE_GAME_CONFIG_GOLD_WEAPON = "UPDATE_GAME_CONFIG_GOLD_WEAPON"; //特殊武器解锁信息

        //-------------吃鸡--------------
        public const string UPDATE_USER_FRUIT_DATA = "update_user_fruit_data";//更新获取吃鸡进度领取信息
        public const string UPDATE_USER_FRUIT_REWARD_DATA = "update_user_fruit_reward_data";//吃鸡进度领取后场景信息
        public const string UPDATE_USER_FRUIT_BET = "update_user_fruit_bet";//吃鸡投注区信息从新获取
        /// <summary>
        /// The name is written lowercase, like its value. The same holds for the God and honor God
        /// bet reward keys further down.
        /// </summary>
        public const string update_user_fruit_bet_reward_data = "update_user_fruit_bet_reward_data";//吃鸡投注区领取奖励后场景信息

        //-------幸运吃鸡---------------------
        public const string UPDATE_User_Lucky_Fruit_DataRed = "UPDATE_User_Lucky_Fruit_DataRed";//进入游戏幸运吃鸡信息
        public const string CONFIG_LUCKY_FRUIT_REWARD = "CONFIG_LUCKY_FRUIT_REWARD";//幸运吃鸡排行配置表
        public const string UPDATE_USER_LUCKY_FRUIT_DATA = "UPDATE_USER_LUCKY_FRUIT_DATA";//幸运吃鸡覆盖红点
        public const string UPDATE_USER_LUCKY_FRUIT_REWARD_DATA = "UPDATE_USER_LUCKY_FRUIT_REWARD_DATA";//幸运吃鸡积分奖更新
        public const string UPDATE_USER_LUCKY_FRUIT_BET = "UPDATE_USER_LUCKY_FRUIT_BET";//幸运吃鸡请求场景
        public const string UPDATE_USER_LUCKY_FRUIT_BET_REWARD_DATA = "UPDATE_USER_LUCKY_FRUIT_BET_REWARD_DATA";//幸运吃鸡投注区领取奖励后场景信息

		//---------至尊吃鸡----------------
		public const string UPDATE_User_Honor_Fruit_DataRed = "UPDATE_User_Honor_Fruit_DataRed";//进入游戏至尊吃鸡信息
		public const string CONFIG_HONOR_FRUIT_REWARD = "CONFIG_HONOR_FRUIT_REWARD";//至尊吃鸡排行配置表
		public const string UPDATE_USER_HONOR_FRUIT_DATA = "UPDATE_USER_HONOR_FRUIT_DATA";//至尊吃鸡覆盖红点
		public const string UPDATE_USER_HONOR_FRUIT_REWARD_DATA = "UPDATE_USER_HONOR_FRUIT_REWARD_DATA";//至尊吃鸡积分奖更新
		public const string UPDATE_USER_HONOR_FRUIT_BET = "UPDATE_USER_HONOR_FRUIT_BET";//至尊吃鸡请求场景
		public const string UPDATE_USER_HONOR_FRUIT_BET_REWARD_DATA = "UPDATE_USER_HONOR_FRUIT_BET_REWARD_DATA";//至尊吃鸡投注区领取奖励后场景信息

        //----------------------西游神界----------------------
        //-------全体-------
		public const string UPDATE_USER_GOD_LIMIT_RANK = "UPDATE_USER_GOD_LIMIT_RANK";//推送限时回馈
        /// <summary>
        /// The plain God mode mixes lowercase values (update_user_god_data, update_user_god_bet)
        /// with uppercase ones. The lucky God keys below are all uppercase.
        /// </summary>
        public const string UPDATE_USER_GOD_DATA = "update_user_god_data";//获取第一红点推送
        public const string UPDATE_USER_GOD_FIRST_REWARD_RESULT = "UPDATE_USER_GOD_FIRST_REWARD_RESULT";//投注第一领取奖励
        public const string UPDATE_USER_GOD_BET = "update_user_god_bet";//投注区信息从新获取
        public const string update_user_god_bet_reward_data = "update_user_god_bet_reward_data";//领取投注区奖励，刷新投注区信息
        /// <summary>
        /// In the plain mode the next-round key is lowercase. The honor and lucky versions spell it
        /// NextREWARD in uppercase.
        /// </summary>
        public const string UPDATE_USER_GOD_NEXT_REWARD_RESULT = "update_user_god_next_reward_result"; //下一轮奖励

        //-------至尊-------
        //---西游神界排行榜与红点
		public const string UPDATE_USER_HONOR_GOD_LIMIT_RANK = "UPDATE_USER_HONOR_GOD_LIMIT_RANK";//推送限时回馈
        public const string UPDATE_USER_HONOR_GOD_DATA = "UPDATE_USER_HONOR_GOD_DATA";//获取第一红点推送
        public const string UPDATE_USER_HONOR_GOD_FIRST_REWARD_RESULT = "UPDATE_USER_HONOR_GOD_FIRST_REWARD_RESULT";//投注第一领取奖励1
        public const string UPDATE_USER_HONOR_GOD_BET = "UPDATE_USER_HONOR_GOD_BET";//投注区信息从新获取
        public const string update_user_honor_god_bet_reward_data = "update_user_honor_god_bet_reward_data";//领取投注区奖励，刷新投注区信息
        public const string UPDATE_USER_HONOR_GOD_NextREWARD_RESULT = "UPDATE_USER_HONOR_GOD_NextREWARD_RESULT"; //神界下一轮奖励
        //---至尊西游神界
		public const string UPDATE_User_Honor_God_DataRed = "UPDATE_User_Honor_God_DataRed";//进入游戏自己至尊西游神界信息
		/// <summary>
		/// Rank reward tables use a CONFIG_ prefix: CONFIG_LUCKY_FRUIT_REWARD,
		/// CONFIG_HONOR_FRUIT_REWARD, this one and CONFIG_TREE_REWARD. The gold tree's table
		/// reverses it as LUCKY_CONFIG_TREE_REWARD.
		/// </summary>
		public const string CONFIG_HONOR_GOD_REWARD = "CONFIG_HONOR_GOD_REWARD";//至尊西游神界排行配置表
   

        //--------幸运西游神界------------------
		public const string UPDATE_USER_LUCKY_GOD_LIMIT_RANK = "UPDATE_USER_LUCKY_GOD_LIMIT_RANK";//推送限时回馈
		public const string UPDATE_USER_LUCKY_GOD_DATA = "UPDATE_USER_LUCKY_GOD_DATA";// 推送红点信息
		public const string UPDATE_USER_LUCKY_GOD_FIRST_REWARD_RESULT = "UPDATE_USER_LUCKY_GOD_FIRST_REWARD_RESULT";//拿到投注第一领取奖励

        public const string UPDATE_USER_LUCKY_GOD_BET = "UPDATE_USER_LUCKY_GOD_BET"; //投注区信息从新获取
        public const string UPDATE_USER_LUCKY_GOD_BET_REWARD_DATA = "UPDATE_USER_LUCKY_GOD_BET_REWARD_DATA";//领取投注区奖励，刷新投注区信息
        public const string UPDATE_USER_LUCKY_GOD_NextREWARD_RESULT = "UPDATE_USER_LUCKY_GOD_NextREWARD_RESULT";//发送下一轮排行榜奖励
        #region 摇奖带红点
        //----摇奖相关
		public const string S2C_UPDATE_USER_MAGIC_TREE_INFO = "UPDATE_USER_TREE_INFO";//服务端主动推送自己个人库存魔法树信息
		public const string S2C_UPDATE_USER_MAGIC_TREE_RED_DATA = "UPDATE_User_TREE_DATARED"; //服务端推送进入游戏后自己和踢出库存魔法树仙果排行榜信息
		public const string S2C_UPDATE_USER_MAGIC_TREE_RED_CONFIG = "CONFIG_TREE_REWARD";//库存魔法树排行配置表
		public const string S2C_UPDATE_USER_MAGIC_TREE_RESULT = "USER_TREE_REWARD_RESULT";//库存魔法树摇奖结果
        public const string S2C_UPDATE_USER_MAGIC_TREE_EGG_HISTORY = "USER_EGG_REWARD_RECORD";//砸蛋历史记录


        //---摇奖相关
        public const string S2C_UPDATE_USER_YAOCHI_INFO = "USER_JOYDESTORY_INFO";    //服务端主动推送自己个人瑶池库存魔法树信息
        public const string S2C_UPDATE_USER_YAOCHI_RESULT = "USER_JOYDESTORY_RESULT";   //瑶池摇奖结果
        /// <summary>
        /// This value drops the USER_ part and splits JOY_DESTORY, unlike USER_JOYDESTORY_INFO and
        /// USER_JOYDESTORY_RESULT above.
        /// </summary>
        public const string S2C_UPDATE_USER_YAOCHI_BET = "UPDATE_JOY_DESTORY_BET"; //投注区信息从新获取
        public const string S2C_UPDATE_USER_YAOCHI_BET_REWARD_DATA = "UPDATE_USER_JOY_DESTORY_BET_REWARD_DATA";//领取投注区奖励，刷新投注区信息
        #endregion
        #region 活动相关
        /// <summary>
        /// These task keys are lowercase, while UPDATE_TASK_MONTH and UPDATE_NEW_PLAYER_TASK_INFO
        /// below are uppercase. One case-sensitive prefix cannot cover both groups.
        /// </summary>
        public const string UPDATE_USER_TASK_DATA = "update_user_task_data";
        public const string UPDATE_USER_TASK_RECORD = "update_user_task_record";
        public const string UPDATE_USER_DAY_RECORD = "update_user_day_record";
        public const string UPDATE_TASK_MONTH = "UPDATE_TASK_MONTH"; // 会员积分
        public const string UPDATE_NEW_PLAYER_TASK_INFO = "UPDATE_NEW_PLAYER_TASK_INFO"; // 新手任务
        public const string UPDATE_UserRedPackSwapRecordModel = "UPDATE_UserRedPackSwapRecordModel"; // 红包兑换历史
        /// <summary>
        /// The name mentions red packet swap counts, but the value is the generic
        /// UPDATE_ITEM_AMOUNT; only the value identifies it on the wire.
        /// </summary>
        public const string UPDATE_UserRedPackSwapCountModel = "UPDATE_ITEM_AMOUNT"; // 红包余量
        public const string UPDATE_USER_CNT = "UPDATE_USER_CNT";
        public const string UPDATE_USER_MONTH_RECHARGE_AMOUNT = "update_user_month_recharge_amount"; //会员月充值数
        #endregion

        #region 广告视频
        /// <summary>
        /// 系统配置
        /// </summary>
        public const string UPDATE_GAME_SYS_CONFIG = "UPDATE_GAME_SYS_CONFIG"; // 登录推送系统配置
        public const string UPDATE_USER_VIDEO_INFO = "UPDATE_USER_VIDEO_INFO"; // 首页详情
        #endregion

        #endregion

        #region 礼金紅包厅系统公告

        /// <summary>
        /// 系统公告
        /// </summary>
        public const string UPDATE_GAME_SYS_INFO = "UPDATE_GAME_SYS_INFO";

        /// <summary>
        /// 游戏公告
        /// </summary>
        public const string UPDATE_GAME_NOTE = "UPDATE_GAME_NOTE";


        #endregion


        #region 喜从天降

        /// <summary>
        /// 获取喜从天降红点数据
        /// </summary>
        public const string C2S_GOOD_LUCKY_BET = "Index/Fruitgoodlucky/betinfo";

        /// <summary>
        /// 获取喜从天降红点数据（此红点非彼红点）
        /// </summary>
        public const string C2S_GOOD_LUCKY_REWARD = "Index/Fruitgoodlucky/reward";    

        /// <summary>
        /// 喜从天降投注区
        /// </summary>
        public const string UPDATE_GOOD_LUCKY_FRUIT_BET = "UPDATE_GOOD_LUCKY_FRUIT_BET";

        /// <summary>
        /// 喜从天降投注领取
        /// </summary>
        public const string UPDATE_GOOD_LUCKY_BET_REWARD_DATA = "UPDATE_GOOD_LUCKY_BET_REWARD_DATA";

        /// <summary>
        /// 喜从天降红点
        /// </summary>
        public const string UPDATE_GOOD_LUCKY_DATA = "UPDATE_GOOD_LUCKY_DATA";

        /// <summary>
        /// 喜从天降积分领取
        /// </summary>
        public const string UPDATE_GOOD_LUCKY_REWARD_DATA = "UPDATE_GOOD_LUCKY_REWARD_DATA";

        /// <summary>
        /// 玩家数据
        /// </summary>
        public const string GOOD_LUCKY_CHICK_FRUIT_RANK_SELF = "GOOD_LUCKY_CHICK_FRUIT_RANK_SELF";
        /// <summary>
        /// 排行数据
        /// </summary>
        public const string GOOD_LUCKY_CHICK_FRUIT_BEFORE_RANK = "GOOD_LUCKY_CHICK_FRUIT_BEFORE_RANK";
        /// <summary>
        /// 请求普通场吃鸡排行
        /// </summary>
        public const string C2S_NOrmal_Chiji_Rank = "Index/Fruitgoodlucky/chickFruitRank";


        /// <summary>
        /// 旱地拔葱 投注区
        /// </summary>
        public const string C2S_SUPER_LUCKY_BET = "Index/Fruitsuper/betinfo";

        /// <summary>
        /// 喜从天降返回结果
        /// </summary>
        public const string C2S_SUPER_LUCKY_REWARD = "Index/Fruitsuper/reward";

        /// <summary>
        /// 超级场吃鸡投注
        /// </summary>
        public const string UPDATE_SUPER_LUCKY_FRUIT_BET = "UPDATE_SUPER_LUCKY_FRUIT_BET";

        /// <summary>
        /// 超级场吃鸡投注领取
        /// </summary>
        public const string UPDATE_SUPER_LUCKY_BET_REWARD_DATA = "UPDATE_SUPER_LUCKY_BET_REWARD_DATA";
        /// <summary>
        /// 超级场吃鸡
        /// </summary>
        public const string UPDATE_SUPER_LUCKY_DATA = "UPDATE_SUPER_LUCKY_DATA";
        /// <summary>
        /// 超级场吃鸡积分
        /// </summary>
        public const string UPDATE_SUPER_LUCKY_REWARD_DATA = "UPDATE_SUPER_LUCKY_REWARD_DATA";

        #endregion

        #region 金币魔法树

        /// <summary>
        /// 摇树请求摇奖结果
        /// </summary>
        public const string C2S_LUCKY_TREE_GET_RESULT = "Index/Treelucky/reward_result";

        /// <summary>
        /// 金币魔法树红点
        /// </summary>
        public const string C2S_LUCKY_TREE_BET = "Index/Treelucky/betinfo";

        /// <summary>
        /// 奖队列惊喜红点
        /// </summary>
        public const string C2S_LUCKY_TREE_RECHARGE = "Index/Treelucky/getRechargeInfo";

        /// <summary>
        /// 奖队列领取惊喜奖励
        /// </summary>
        public const string C2S_LUCKY_TREE_RECHARGE_GET = "Index/Treelucky/getReward";
    
        /// <summary>
        /// 喜从天降金币魔法树排行榜信息
        /// </summary>
        public const string S2C_UPDATE_LUCKY_MAGIC_TREE_INFO = "UPDATE_LUCKY_TREE_INFO";

        /// <summary>
        /// 喜从天降金币魔法树排行榜奖励配置
        /// </summary>
        public const string S2C_UPDATE_LUCKY_MAGIC_TREE_RED_CONFIG = "LUCKY_CONFIG_TREE_REWARD";


        /// <summary>
        /// 金币魔法树摇奖记录
        /// </summary>
        public const string S2C_UPDATE_LUCKY_MAGIC_TREE_RESULT = "LUCKY_TREE_REWARD_RESULT";

        /// <summary>
        /// 金币魔法树摇奖记录
        /// </summary>
        public const string S2C_UPDATE_LUCKY_MAGIC_TREE_EGG_HISTORY = "LUCKY_EGG_REWARD_RECORD";

        /// <summary>
        /// 金币魔法树红点下发
        /// </summary>
        public const string UPDATE_LUCKY_TREE_BET = "UPDATE_LUCKY_TREE_BET";

        /// <summary>
        /// 魔法树红点下发排行版
        /// </summary>
        public const string UPDATE_LUCKY_TREE_BET_RANK = "UPDATE_LUCKY_TREE_BET_RANK";
     
        /// <summary>
        /// 充值队列下发
        /// </summary>
        public const string UPDATE_LUCKY_TREE_RECHARGE = "UPDATE_LUCKY_TREE_RECHARGE";


        #endregion

        #region 旱地拔葱

        /// <summary>
        /// 旱地吃鸡积分领取
        /// </summary>
        public const string UPDATE_SUPER_FRUIT_INFO = "UPDATE_SUPER_FRUIT_INFO";

        /// <summary>
        /// 玩家数据
        /// </summary>
        public const string UPDATE_SUPER_FRUIT_RANK_SELF = "UPDATE_SUPER_FRUIT_RANK_SELF";
        /// <summary>
        /// 排行数据
        /// </summary>
        public const string UPDATE_SUPER_CHICK_FRUIT_BEFORE_RANK = "UPDATE_SUPER_CHICK_FRUIT_BEFORE_RANK";

        /// <summary>
        /// 请求超级场吃鸡排行
        /// </summary>
        public const string C2S_SUPER_Chiji_Rank = "Index/Fruitsuper/chickFruitRank";


        /// <summary>
        /// 富豪场基金
        /// </summary>
        public const string SUPER_FUND_NUM = "SUPER_FUND_NUM";
        /// <summary>
        /// 富豪场排行
        /// </summary>
        public const string SUPER_FUND_RANK = "SUPER_FUND_RANK";

        /// <summary>
        /// 富豪场自己排行
        /// </summary>
        public const string SUPER_FUND_RANK_SELF = "SUPER_FUND_RANK_SELF";
        /// <summary>
        /// 富豪场上次排行
        /// </summary>
        public const string SUPER_FUND_BEFORE_RANK = "SUPER_FUND_BEFORE_RANK";
        /// <summary>
        /// 请求富豪场比上次排行榜
        /// </summary>
        public const string C2S_SUPER_BEFORE_FUND_Rank = "Index/Fruitsuper/beforeFundRank";

        /// <summary>
        /// 请求富豪场基金排行
        /// </summary>
        public const string C2S_SUPER_FUND_Rank = "Index/Fruitsuper/superFundRank";


        /// <summary>
        /// 请求富豪场获取红点中奖记录现在排行
        /// </summary>
        public const string C2S_LUCKY_SUYPER_GET_RED = "Index/Fruitsuper/getRedReward";

        /// <summary>
        /// 富豪场配置
        /// </summary>
        public const string UPDATE_SUPER_TREE_RED = "UPDATE_SUPER_TREE_RED";

        /// <summary>
        /// 总日排行榜
        /// </summary>
        public const string SUPER_RANK_DAY = "SUPER_RANK_DAY";

        /// <summary>
        /// 总周排行榜
        /// </summary>
        public const string SUPER_RANK_WEEK = "SUPER_RANK_WEEK";

        /// <summary>
        /// 总月排行榜
        /// </summary>
        public const string SUPER_RANK_MONTH = "SUPER_RANK_MONTH";

        #endregion
    }

}
