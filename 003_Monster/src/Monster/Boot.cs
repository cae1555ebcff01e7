/*
 * Bootstraps the game on top of KSGame and keeps a few things running every frame. Awake sets up
 * one Boot, adds server time sync, then initializes loading, audio, touch and screen settings.
 * OnGameStart runs the Lua entry script. initConf binds each Model singleton to its value type and
 * the server update keys it listens to. Update always ticks the network mask. Once isReady is set,
 * it also ticks a ping timer that sends a system info request every pingTime seconds and
 * recomputes red-point badges through checkNew. Unless paused, it then ticks the Timer and audio.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using KEngine;
using KSFramework;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using MyPlugin;
using Pathfinding;
using System;
using ZXing;
using XLua;
using MsgPack.Serialization;

namespace Monster
{
    public class Boot : KSGame
    {
        #region 对外属性及方法

        /// <summary>
        /// Gate for everything in Update after the NetMask tick. While false, there is no pinging,
        /// no badge checks, no Timer and no audio update. Nothing in this class sets it.
        /// </summary>
        public bool isReady;
        /// <summary>
        /// Uses an as cast, so it is null when no instance exists yet or when Instance is not a
        /// Boot.
        /// </summary>
        public static Boot I { get { return Instance as Boot; } }
        public bool IsLocal { get; set; }
        /// <summary>
        /// Pausing only stops Timer and AudioManager updates in Update. The NetMask tick, server
        /// pings and badge checks keep running.
        /// </summary>
        public bool IsPause
        {
            get { return _isPause; }
            set { _isPause = value; }
        }
        public Camera uiCamera;

        #endregion

        #region 重载函数
        public Boot()
        {
        }

        /// <summary>
        /// Returns early when a Boot instance is already registered, so a duplicate does not add a
        /// second GameSysUpdate or repeat the setup below.
        /// </summary>
        protected override void Awake()
        {
            if (I != null) return;

            //同步服务器时间
            gameObject.AddComponent<GameSysUpdate>();

            // Base setup runs after the time sync component is attached and before the loading,
            // audio and input steps that follow.
            base.Awake();

            // Hands the loading manager the GameObject of this object's Canvas child, so a Canvas
            // must exist under the Boot object.
            LoadingMgr.Self.init(this.GetChild<Canvas>().gameObject);
            // Turns off multi-touch, so the game handles one touch at a time.
            Input.multiTouchEnabled = false;
            // Stops the device screen from dimming or sleeping while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            AudioManager.Self.init(gameObject);
            // The debugger opens only when the _showDebug field and the bootConfig develop flag
            // are both true.
            if (_showDebug && GameContext.bootConfig.isDevelop) showDebugger();
        }

        /// <summary>
        /// Returns the base module list unchanged. Modules can be appended to it here before it is
        /// returned.
        /// </summary>
        protected override IList<IModuleInitable> CreateModules()
        {
            IList<IModuleInitable> modules = base.CreateModules();
            return modules;
        }
        #endregion

        #region KSGame 声明周期函数
        /// <summary>
        /// Yields nothing, so this pre-init step completes immediately.
        /// </summary>
        public override IEnumerator OnBeforeInit()
        {
            yield break;
        }

        public override IEnumerator OnGameStart()
        {
            // Defers by one iteration before the Lua entry script runs.
            yield return null;
            // Starts the Lua side through its GameApp script. After that, KResourceModule.Collect
            // runs resource collection.
            KSGame.Instance.LuaModule.CallScript("GameApp");
            KResourceModule.Collect();
        }

        #endregion

        #region 私有方法
        #region 初始数据

        /// <summary>
        /// The only path to model registration. Nothing in this class calls it, so its caller
        /// decides when the models get bound.
        /// </summary>
        public void initConf()
        {
            initModel();
        }

        /// <summary>
        /// Each call binds a Model singleton to a value type and one or more server update keys.
        /// Several value types are shared across game modes, for example UserFruitVo for the
        /// normal, lucky, honor, good-luck and super fruit models. The key update_talk_msg is
        /// registered for both ChatModel and WorldNoticeModel. AuctionModel takes two keys.
        /// </summary>
        void initModel()
        {
            //全局游戏
            Model<UserModel>.Self.init<UserVo>("update_user");
            //短信发送成功
            Model<SmsModel>.Self.init<SmsVo>("setting_send_sms");
            // ChijiRankVo is reused further down by NormalChijiModel, SuperRankModel and the two
            // SuperFund models, each on its own key.
            Model<ChijiRankModel>.Self.init<ChijiRankVo>("USER_CHICK_FRUIT_BEFORE_RANK");
            // Rank models are registered here, between the other models, with keys derived by
            // initRankeModel rather than listed inline.
            initRankeModel();
            // Pet data arrives under update_user_pets.
            Model<PetModel>.Self.init<PetVo>("update_user_pets");
            // ShopModel is bound to the recharge order id update.
            Model<ShopModel>.Self.init<ShopVo>("update_recharge_orderid");

            //商城充值次数
            Model<ShopCountModel>.Self.init<ShopCountVo>("update_user_cnt");

            //背包信息 monsterPool
            Model<BagModel>.Self.init<BagVo>("update_user_item");
            // Mail, forge, heroes, formation, notices and month card each map to one key in the
            // lines below.
            Model<MailModel>.Self.init<MailVo>("update_user_mail");
            Model<MonsterStoveModel>.Self.init<MonsterStoveVo>("update_user_forge");
            Model<HeroModel>.Self.init<HeroVo>("update_user_heros");
            Model<HeroFormationModel>.Self.init<HeroFormatVo>("update_user_hero_fromat");
            Model<NoticeModel>.Self.init<NoticeVo>("UPDATE_GAME_NOTE");
            Model<MonthCardModel>.Self.init<MonthCardVo>("update_user_month_card");

            //聊天
            Model<ChatModel>.Self.init<ChatVo>("update_talk_msg");
            //交易所
            Model<AuctionModel>.Self.init<AuctionVo>("update_market_sale_items", "update_user_sale_items");
            //世界消息
            Model<WorldNoticeModel>.Self.init<WorldNoticeVo>("update_talk_msg");
            // Event list updates go to ActModel.
            Model<ActModel>.Self.init<ActVo>("update_event_list");

            //砸金蛋
            Model<BreakEggModel>.Self.init<BreakEggVo>("update_user_egg_reward");
            //转转盘
            Model<TurnTableModel>.Self.init<TurnTableVo>("update_user_turntable_reward");

            //积分榜
            Model<HappyJoyModel>.Self.init<HappyJoyVo>("UPDATE_SUPER_HIGHT_RANK");

            // Config data for the score board, separate from HappyJoyModel's rank data above.
            Model<GameConfigHappyJoyModel>.Self.init<GameConfigHappyJoyVo>("UPDATE_RANK_HAPPY_CONFIG");

            // Swap count data for common red packets.
            Model<UserCommonRedSwapCountModel>.Self.init<UserCommonRedSwapCountVo>("USER_COMMON_REDPACK_SWAP_COUNT");
            //邀请好友进度
            Model<GeneralizeFriendsModel>.Self.init<GeneralizeFriendsVo>("update_user_invite_share");
            // Invite reward log and invite status are held in two separate models.
            Model<GeneralizeNameListModel>.Self.init<GeneralizeNameListVo>("update_user_invite_reward_log");
            Model<GeneralizeStatuModel>.Self.init<GeneralizeStatusVo>("update_user_invite_status");

            // The only registration here that passes no key; it binds just the value type.
            Model<GetRewardModel>.Self.init<GetRewardVo>();

            // Swap history sits in its own model, apart from the reward model above.
            Model<GetRewardHistoryModel>.Self.init<GetRewardHistoryVo>("REDPACK_SWAP_HISTORY");
            //捉捉乐
            //普通水果类数据
            Model<UserFruitModel>.Self.init<UserFruitVo>("update_user_fruit_data");
            // Reward pool data for the normal fruit mode. It shares UserFruitRewardVo with the
            // lucky, honor, good-luck and super fruit reward models.
            Model<UserFruitRewardModel>.Self.init<UserFruitRewardVo>("update_user_fruit_reward_data");
            
            //普通捉捉乐下注信息
            Model<UserFruitBetModel>.Self.init<UserFruitBetVo>("update_user_fruit_bet");

            //普通捉住乐领奖协议
            Model<UserFruitBetRewardData>.Self.init<UserFruitBetRewardVo>("update_user_fruit_bet_reward_data");
            
            //幸运水果类型数据
            Model<UserLuckyFruitModel>.Self.init<UserFruitVo>("UPDATE_USER_LUCKY_FRUIT_DATA");

            //幸运奖池数据
            Model<UserLuckyFruitRewardModel>.Self.init<UserFruitRewardVo>("UPDATE_USER_LUCKY_FRUIT_REWARD_DATA");  

            //幸运捉捉乐下注数据
            Model<UserLuckyFruitBetModel>.Self.init<UserFruitBetVo>("UPDATE_USER_LUCKY_FRUIT_BET");

            //幸运捉捉乐领奖数据
            Model<UserLuckyFruitBetRewardData>.Self.init<UserFruitBetRewardVo>("UPDATE_USER_LUCKY_FRUIT_BET_REWARD_DATA");  

            //幸运奖池红点
            Model<UserLuckyFruitDataRedModel>.Self.init<UserLuckyFruitDataRedVo>("UPDATE_User_Lucky_Fruit_DataRed");  
                    
            //幸运水果类型奖池配置
            Model<ConfigLuckyFruitRewardModel>.Self.init<ConfigLuckyFruitRewardVo>("CONFIG_LUCKY_FRUIT_REWARD");

            //荣耀水果类型数据
            Model<UserHonorFruitModel>.Self.init<UserFruitVo>("UPDATE_USER_HONOR_FRUIT_DATA");

            //荣耀奖池数据
            Model<UserHonorFruitRewardModel>.Self.init<UserFruitRewardVo>("UPDATE_USER_HONOR_FRUIT_REWARD_DATA");  

            //荣耀捉捉乐下注数据
            Model<UserHonorFruitBetModel>.Self.init<UserFruitBetVo>("UPDATE_USER_HONOR_FRUIT_BET");

            //荣耀捉捉乐领奖数据
            Model<UserHonorFruitBetRewardData>.Self.init<UserFruitBetRewardVo>("UPDATE_USER_HONOR_FRUIT_BET_REWARD_DATA");
            //荣耀奖池红点
            Model<UserHonorFruitDataRedModel>.Self.init<UserHonorFruitDataRedVo>("UPDATE_User_Honor_Fruit_DataRed");  

            //荣耀水果类型奖池配置
            Model<ConfigHonorFruitRewardModel>.Self.init<ConfigHonorFruitRewardVo>("CONFIG_HONOR_FRUIT_REWARD");  

            //奖池赌神类型数据
            Model<UserGodBetModel>.Self.init<UserGodBetVo>("update_user_god_bet");

            //新手奖励赌神数据
            Model<UserGodFirstRewardResultModel>.Self.init<UserGodFirstRewardResultVo>("UPDATE_USER_GOD_FIRST_REWARD_RESULT");

            //奖池赌神限时排行榜
            Model<UserGodLimitRankModel>.Self.init<UserGodLimitRankVo>("UPDATE_USER_GOD_LIMIT_RANK");

            //赌神游戏数据
            Model<UserGodModel>.Self.init<UserGodVo>("update_user_god_data");

            //赌神结算领取
            Model<UserGodNextRewardModel>.Self.init<UserGodNextRewardVo>("update_user_god_next_reward_result"); 

            //下注成功返回数据
            Model<UserGodBetRewardDataModel>.Self.init<UserGodBetRewardDataVo>("update_user_god_bet_reward_data");

            //幸运赌神类型数据
            Model<UserLuckyGodBetModel>.Self.init<UserGodBetVo>("UPDATE_USER_LUCKY_GOD_BET");

            //幸运赌神新手
            Model<UserLuckyGodFirstRewardResultModel>.Self.init<UserGodFirstRewardResultVo>("UPDATE_USER_LUCKY_GOD_FIRST_REWARD_RESULT");
            
            //幸运赌神限时排行榜
            Model<UserLuckyGodLimitRankModel>.Self.init<UserGodLimitRankVo>("UPDATE_USER_LUCKY_GOD_LIMIT_RANK");
            
            //幸运赌神游戏数据
            Model<UserLuckyGodModel>.Self.init<UserGodVo>("UPDATE_USER_LUCKY_GOD_DATA");

            //幸运赌神结算领取
            Model<UserLuckyGodNextRewardModel>.Self.init<UserGodNextRewardVo>("UPDATE_USER_LUCKY_GOD_NextREWARD_RESULT");

            //幸运赌神下注成功返回数据
            Model<UserLuckyGodBetRewardDataModel>.Self.init<UserGodBetRewardDataVo>("UPDATE_USER_LUCKY_GOD_BET_REWARD_DATA");

            //荣耀赌神类型数据
            Model<UserHonorGodBetModel>.Self.init<UserGodBetVo>("UPDATE_USER_HONOR_GOD_BET");

            //荣耀赌神新手
            Model<UserHonorGodFirstRewardResultModel>.Self.init<UserGodFirstRewardResultVo>("UPDATE_USER_HONOR_GOD_FIRST_REWARD_RESULT");
            
            //荣耀赌神限时排行榜
            Model<UserHonorGodLimitRankModel>.Self.init<UserGodLimitRankVo>("UPDATE_USER_HONOR_GOD_LIMIT_RANK");
            
            //荣耀赌神游戏数据
            Model<UserHonorGodModel>.Self.init<UserGodVo>("UPDATE_USER_HONOR_GOD_DATA");

            //荣耀赌神结算领取
            Model<UserHonorGodNextRewardModel>.Self.init<UserGodNextRewardVo>("UPDATE_USER_HONOR_GOD_NextREWARD_RESULT");

            //荣耀赌神下注成功返回数据
            Model<UserHonorGodBetRewardDataModel>.Self.init<UserGodBetRewardDataVo>("update_user_honor_god_bet_reward_data");

            //荣耀赌神红点
            Model<UserHonorGodDataRedModel>.Self.init<UserHonorGodDataRedVo>("UPDATE_User_Honor_God_DataRed");  

            //荣耀赌神奖池配置
            Model<ConfigHonorGodRewardModel>.Self.init<ConfigHonorGodRewardVo>("CONFIG_HONOR_GOD_REWARD");  

            //摇钱树数据
            Model<UserMagicTreeResultModel>.Self.init<UserMagicTreeResultVo>("USER_TREE_REWARD_RESULT");  

            //积分摇钱树
            Model<UserMagicTreeModel>.Self.init<UserMagicTreeVo>("UPDATE_USER_TREE_INFO");  

            //积分摇钱树红点
            Model<UserMagicTreeDataRedModel>.Self.init<UserMagicTreeDataRedVo>("UPDATE_User_TREE_DATARED");  

            //积分砸蛋摇钱树砸蛋历史记录
            Model<UserMagicTreeEggHistoryModel>.Self.init<UserMagicTreeEggHistoryVo>("USER_EGG_REWARD_RECORD");  

            //积分摇钱树结果
            Model<ConfigMagicTreeRewardModel>.Self.init<ConfigMagicTreeRewardVo>("CONFIG_TREE_REWARD");  

            //妖池数据信息
            Model<YaochiModel>.Self.init<YaochiVo>("USER_JOYDESTORY_INFO");  

            //妖池的结果
            Model<YaochiResultModel>.Self.init<YaochiResultVo>("USER_JOYDESTORY_RESULT");  

            //拉霸普通妖池奖励数据
            Model<UserYaochiBetRewardData>.Self.init<UserYaochiBetRewardVo>("UPDATE_USER_JOY_DESTORY_BET_REWARD_DATA");  

            //妖池压分
            Model<UserYaochiBetModel>.Self.init<UserYaochiBetVo>("UPDATE_JOY_DESTORY_BET");

            // Task data for the user. checkNew reads this model's checkFinish and getTaskInfo for
            // most badges.
            Model<UserTaskModel>.Self.init<UserTaskVo>("update_user_task_data");  

            //记录
            Model<UserTaskRecordModel>.Self.init<UserTaskRecordVo>("update_user_task_record");  

            // Daily record data, kept apart from the task record model above.
            Model<UserDayRecordModel>.Self.init<UserDayRecordVo>("update_user_day_record");  

            //月数据
            Model<UserTaskMonthModel>.Self.init<UserTaskMonthVo>("UPDATE_TASK_MONTH");  

            // Monthly recharge amount.
            Model<RechargeMonthAmountModel>.Self.init<RechargeMonthAmountVo>("update_user_month_recharge_amount");  

            // MonsterCommonVo is shared with MonsterCommonExtModel below, which listens on the
            // child-monster key.
            Model<MonsterCommonModel>.Self.init<MonsterCommonVo>("UPDATE_COMMON_MONSTER");  

            //公共怪物儿子数据
            Model<MonsterCommonExtModel>.Self.init<MonsterCommonVo>("UPDATE_COMMON_MONSTER_CHILD_MONSTER");  

            //道具数据
            Model<UserBetCommonDropItemModel>.Self.init<UserBetCommonDropItemVo>("UPDATE_USER_BET_COMMON_DROP_ITEM");  

            //公共怪物下注信息
            Model<UserCommonBetRewardDataModel>.Self.init<UserCommonBetRewardDataVo>("update_user_common_bet_reward_data");  

            //公共怪物下注
            Model<UserCommonBetModel>.Self.init<UserCommonBetVo>("UPDATE_USER_COMMON_BET");  

            //公共怪物杀怪信息
            Model<UserCommonKillInfoModel>.Self.init<UserCommonKillInfoVo>("UPDATE_USER_COMMON_KILL_INFO");  

            //公共怪物记录信息
            Model<UserCommonRcdInfoModel>.Self.init<UserCommonRcdInfoVo>("UPDATE_USER_COMMON_RCD_INFO");  

            //填金币游戏
            Model<GameConfigGoldConfigModel>.Self.init<GAME_CONFIG_GOLD_CONFIG_VO>("UPDATE_GAME_CONFIG_GOLD_CONFIG");  

            //填金币武器
            Model<GameConfigGoldWeaponModel>.Self.init<GAME_CONFIG_GOLD_WEAPON_VO>("UPDATE_GAME_CONFIG_GOLD_WEAPON");  
            
            //普通红包转盘
            Model<RedPacketTurntableModel>.Self.init<RedPacketTurntableVo>("UPDATE_COMMON_RED_TURN_PALTE_RESULT"); 

            // The two payment models and the share model each take a single command or update key.
            Model<PayAliModel>.Self.init<AliPayInfoVo>("ALI_PAY_COMMAND_DATA"); 
            Model<PayWechatModel>.Self.init<WechatPayInfoVo>("WECHAT_PAY_COMMAND_DATA"); 
            Model<ShareModel>.Self.init<ShareInfoVo>("UPDATE_SHARE_DATA"); 

            //战斗调试数据
            Model<FightChangeModel>.Self.init<FightChangeDataVo>("UPDATE_FIGHT_DATA_CHANGER"); 

            //新手任务
            Model<NewPlayerTaskModel>.Self.init<NewPlayerTaskVo>("UPDATE_NEW_PLAYER_TASK_INFO"); 

            //红包兑现历史
            Model<UserRedPackSwapRecordModel>.Self.init<UserRedPackSwapRecordVo>("UPDATE_UserRedPackSwapRecordModel"); 

            //红包兑现领取数据
            Model<UserRedPackSwapCountModel>.Self.init<UserRedPackSwapCountVo>("UPDATE_ITEM_AMOUNT"); 

            //视频信息
            Model<VideoModel>.Self.init<VideoVo>("UPDATE_USER_VIDEO_INFO"); 

            // Game system configuration data.
            Model<GameSysConfigModel>.Self.init<GameSysConfigVo>("UPDATE_GAME_SYS_CONFIG"); 

            //好运捉捉乐下注协议的响应协议
            Model<GoodLuckyBetReward>.Self.init<UserFruitBetRewardVo>("UPDATE_GOOD_LUCKY_BET_REWARD_DATA");

            //好运下注Mode
            Model<GoodLuckyBetModel>.Self.init<UserFruitBetVo>("UPDATE_GOOD_LUCKY_FRUIT_BET");

            //好运捉住乐数据
            Model<GoodLuckyModel>.Self.init<UserFruitVo>("UPDATE_GOOD_LUCKY_DATA");

            //好运奖池Model
            Model<GoodLuckyRewardModel>.Self.init<UserFruitRewardVo>("UPDATE_GOOD_LUCKY_REWARD_DATA");

            //好运捉住乐排行榜数据
            Model<NormalChijiModel>.Self.init<ChijiRankVo>("GOOD_LUCKY_CHICK_FRUIT_BEFORE_RANK");

            //至尊捉捉乐下注协议的响应协议
            Model<SuperLuckyBetReward>.Self.init<UserFruitBetRewardVo>("UPDATE_SUPER_LUCKY_BET_REWARD_DATA");

            //至尊下注Mode
            Model<SuperLuckyBetModel>.Self.init<UserFruitBetVo>("UPDATE_SUPER_LUCKY_FRUIT_BET");

            //至尊捉捉乐数据
            Model<SuperLuckyModel>.Self.init<UserFruitVo>("UPDATE_SUPER_LUCKY_DATA");

            //至尊奖池Model
            Model<SuperLuckyRewardModel>.Self.init<UserFruitRewardVo>("UPDATE_SUPER_LUCKY_REWARD_DATA");

            //至尊捉捉乐排行榜数据
            Model<SuperRankModel>.Self.init<ChijiRankVo>("UPDATE_SUPER_CHICK_FRUIT_BEFORE_RANK");

            //至尊基基活动上期排行榜数据
            Model<SuperFundBeforeModel>.Self.init<ChijiRankVo>("SUPER_FUND_BEFORE_RANK");

            //至尊基基活动排行榜数据
            Model<SuperFundModel>.Self.init<ChijiRankVo>("SUPER_FUND_RANK");

            //至尊红包雨数据
            Model<SuperRedPacketModel>.Self.init<SuperRedPacketVo>("UPDATE_SUPER_TREE_RED");
            //幸运摇钱树
            //摇钱树数据
            Model<LuckyTreeResultModel>.Self.init<UserMagicTreeResultVo>("LUCKY_TREE_REWARD_RESULT");  

            //摇钱树
            Model<LuckyTreeModel>.Self.init<UserMagicTreeVo>("UPDATE_LUCKY_TREE_INFO");  

            //幸运摇钱树排名数据
            Model<LuckyTreeBetRankModel>.Self.init<UserFruitBetRewardVo>("UPDATE_LUCKY_TREE_BET_RANK");  

            //幸运摇钱树下注数据
            Model<LuckyTreeBetModel>.Self.init<UserFruitBetVo>("UPDATE_LUCKY_TREE_BET");

            //充值活动double
            Model<LuckyRechargeModel>.Self.init<LuckyRechargeVo>("UPDATE_LUCKY_TREE_RECHARGE");

            //摇钱树砸蛋摇钱树砸蛋历史记录
            Model<LuckyTreeEggHistoryModel>.Self.init<LuckyTreeEggHistoryVo>("LUCKY_EGG_REWARD_RECORD"); 

            //摇钱树结果
            Model<ConfigLuckyTreeRewardModel>.Self.init<ConfigMagicTreeRewardVo>("LUCKY_CONFIG_TREE_REWARD"); 
        }

        /// <summary>
        /// Registers three rank models from one base key list. The current-rank keys are used as
        /// given, and the previous-period and own-rank keys are built by suffixing. Because the
        /// three arrays stay index-aligned, adding a key to the base list adds it to all three
        /// models.
        /// </summary>
        void initRankeModel()
        {
            // Nine base keys. For example, USER_RANK_RICH yields USER_RANK_RICH_BEFORE for
            // RankLastModel and USER_RANK_RICH_SELF for MyRankModel.
            var keys = new string[] { "USER_RANK_RICH", "USER_RANK_JOY_DAY", "USER_RANK_JOY_WEEK", "USER_RANK_JOY_MONTH", "USER_RANK_LUCKY_WEEK", "USER_RANK_HONOR_WEEK", "SUPER_RANK_DAY", "SUPER_RANK_WEEK", "SUPER_RANK_MONTH" };
            var keysBefore = new string[keys.Length];
            var keysSelf = new string[keys.Length];
            // keysBefore and keysSelf are sized from keys.Length, so this bound covers every base
            // key.
            for (var i = 0; i < keysBefore.Length; i++)
            {
                keysBefore[i] = keys[i] + "_BEFORE";
                keysSelf[i] = keys[i] + "_SELF";
            }
            // RankModel receives the nine base keys unchanged.
            Model<RankModel>.Self.init<BaseGameRankVo>(keys);
            // Previous-period ranks use the same BaseGameRankVo as current ranks.
            Model<RankLastModel>.Self.init<BaseGameRankVo>(keysBefore);
            // The own-rank entries use BaseGameRankSelfVo instead.
            Model<MyRankModel>.Self.init<BaseGameRankSelfVo>(keysSelf); 
        }

        #endregion
        #region 模块管理
        /// <summary>
        /// Unity per-frame update. The order of the guards decides what runs before readiness and
        /// what runs during a pause.
        /// </summary>
        void Update()
        {
            // Runs before the readiness check, so the network mask keeps updating during startup
            // and while paused.
            Singleton<NetMask>.Self.update();
            if (!isReady) return;
            // Pinging and badge checks run even when paused, because the pause check comes after
            // this call.
            pingServer();
            if (IsPause) return;
            Timer.update();
            AudioManager.Self.update();
        }
        /// <summary>
        /// Accumulates frame time toward pingTime and sends the system info request when it is
        /// reached. With pingTime at 5 and 60 frames per second, the request fires after about 300
        /// frames, and _pingTime then restarts from 0.
        /// </summary>
        void pingServer()
        {
            // When pingTime is 0 or negative, the accumulator starting at 0 never passes this
            // test, so no request is sent and no badges are checked.
            if (_pingTime < pingTime)
            {
                _pingTime += Time.deltaTime;
                // Checked right after adding, so the request goes out on the frame that crosses
                // the threshold rather than one frame later.
                if (_pingTime >= pingTime)
                {
                    // Reset to 0 rather than reduced by pingTime, so any overshoot beyond the
                    // interval is dropped.
                    _pingTime = 0;
                    // The current GameContext.mode is sent as text in the scene field of the
                    // request.
                    var modelParam = GameContext.mode.ToString();
                    HttpClient.request("Index/Gsystem/info", "scene", modelParam);
                }

                // These six checks sit inside the branch but outside the threshold test, so they
                // run on every frame that enters the branch, not only when a request is sent.
                checkNew(E_NewFlag.monsterStove);
                checkNew(E_NewFlag.achievement);
                checkNew(E_NewFlag.dailyTask);
                checkNew(E_NewFlag.redTask);
                checkNew(E_NewFlag.redTaskSF);
                checkNew(E_NewFlag.freshJoy);
            }
        }
        #endregion

        void showDebugger()
        {
        }
        #endregion
        /// <summary>
        /// Recomputes one badge, dispatches it as CTRL_RED_POINT with the flag and its state, and
        /// returns that state. The compound flags redTask and redTaskSF call this method for their
        /// parts, so each part dispatches its own event as well as the combined one.
        /// </summary>
        public bool checkNew(E_NewFlag flag)
        {
            // Starts false, so a flag that matches no branch returns false and dispatches nothing.
            var isNew = false;
            if (flag == E_NewFlag.monsterStove)
            {
                // The last coin collection time plus the model's getTime interval is compared with
                // the server time. For example, 1000 plus 300 is 1300, which is below a server
                // time of 1400, so the badge is raised.
                var time = Model<MonsterStoveModel>.Self.Vo.getCoinTime;
                if (time + Model<MonsterStoveModel>.Self.getTime < GameContext.getServerTime())
                {
                    // This branch dispatches only the true case and leaves isNew false. Its return
                    // value is therefore always false, and it never sends a false event.
                    EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.monsterStove, true);
                }
            }
            else if (flag == E_NewFlag.achievement)
            {
                // Stops at the first finished achievement. An empty item list leaves isNew false
                // and dispatches false.
                for (var i = 0; i < Controller<AchievementCtrl>.Self.Items.Count; i++)
                {
                    var id = Controller<AchievementCtrl>.Self.Items[i].ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(flag, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.achievement, isNew);
            }
            else if (flag == E_NewFlag.dailyTask)
            {
                // Sums rewards2 over the listed daily tasks whose reward was already claimed. The
                // loop can break early, so num only includes tasks up to the first one that is
                // finished and ready.
                var num = 0;
                for (var i = 0; i < Controller<DailyTaskCtrl>.Self.Items.Count; i++)
                {
                    var id = Controller<DailyTaskCtrl>.Self.Items[i].ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(flag, id);
                    var userTaskInfo = Model<UserTaskModel>.Self.getTaskInfo(id, "day");
                    // Uses the day task info for the same id whose finish state was just checked.
                    if (userTaskInfo.isGetReward)
                    {
                        var task = AppSettings.GameConfigTaskDaySettings.Get(id);
                        num += task.rewards2;
                    }
                    if (isNew) break;
                }
                // Activity rewards are checked only when no single task is ready. Each reward ID
                // is treated as a point threshold. For example, claimed tasks worth 20 and 30 give
                // num 50, so reward IDs 20 and 40 qualify, and one of them not yet claimed raises
                // the badge.
                if (!isNew)
                {
                    var items = AppSettings.GameConfigTaskDayRewardSettings.GetAll();
                    foreach (AppSettings.GameConfigTaskDayRewardSetting item in items)
                    {
                        // Stops at the first qualifying reward.
                        if (item.ID <= num && !Model<UserTaskModel>.Self.isFinishDayActivityReward(item.ID))
                        {
                            isNew = true;
                            break;
                        }
                    }
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.dailyTask, isNew);
            }
            else if (flag == E_NewFlag.redTaskCharge)
            {
                // The red packet task lists all follow one pattern. The first finished id ends the
                // search, and the badge for the flag reflects whether one was found.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.ChargeItems.Count; i++)
                {
                    // Each list element is cast to the setting type for that list, so an element
                    // of another type throws InvalidCastException.
                    var item = (AppSettings.GameConfigTaskRechargeSetting)Controller<RedPacketTaskCtrl>.Self.ChargeItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.redTaskCharge, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskCharge, isNew);
            }
            else if (flag == E_NewFlag.redTaskDay)
            {
                // Same pattern for the daily red packet task list.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.RedDayItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedpacketDaySetting)Controller<RedPacketTaskCtrl>.Self.RedDayItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.redTaskDay, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskDay, isNew);
            }
            else if (flag == E_NewFlag.redTaskMonth)
            {
                // Same pattern for the monthly red packet task list.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.RedMonthItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedpacketSetting)Controller<RedPacketTaskCtrl>.Self.RedMonthItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.redTaskMonth, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskMonth, isNew);
            }
            else if (flag == E_NewFlag.luckTaskDay)
            {
                // Same pattern for the daily lucky task list. This flag and the remaining list
                // flags are not in the per-frame checks in pingServer, so they update only when
                // called directly or through a compound flag.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.LuckDayItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedpacketDayLuckySetting)Controller<RedPacketTaskCtrl>.Self.LuckDayItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.luckTaskDay, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.luckTaskDay, isNew);
            }
            else if (flag == E_NewFlag.luckTaskMonth)
            {
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.LuckMonthItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedpacketLuckySetting)Controller<RedPacketTaskCtrl>.Self.LuckMonthItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.luckTaskMonth, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.luckTaskMonth, isNew);
            }
            else if (flag == E_NewFlag.honorTaskDay)
            {
                // Honor task lists are checked against their own day and month settings types.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.HonorDayItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskHonourDaySetting)Controller<RedPacketTaskCtrl>.Self.HonorDayItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.honorTaskDay, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.honorTaskDay, isNew);
            }
            else if (flag == E_NewFlag.honorTaskMonth)
            {
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.HonorMonthItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskHonourMonthSetting)Controller<RedPacketTaskCtrl>.Self.HonorMonthItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.honorTaskMonth, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.honorTaskMonth, isNew);
            }
            else if (flag == E_NewFlag.superDay)
            {
                // The super day and month lists are read as Goodluck settings types.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.SuperDayItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskGoodluckDaySetting)Controller<RedPacketTaskCtrl>.Self.SuperDayItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.superDay, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.superDay, isNew);
            }
            else if (flag == E_NewFlag.superMonth)
            {
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.SuperMonthItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskGoodluckMonthSetting)Controller<RedPacketTaskCtrl>.Self.SuperMonthItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.superMonth, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.superMonth, isNew);
            }
            else if (flag == E_NewFlag.redTaskDayShuangfang)
            {
                // The Shuangfang lists come from HappyDayItems and HappyMonthItems.
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.HappyDayItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedsuangfangDaySetting)Controller<RedPacketTaskCtrl>.Self.HappyDayItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.redTaskDayShuangfang, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskDayShuangfang, isNew);
            }
            else if (flag == E_NewFlag.redTaskMonthShuangfang)
            {
                for (var i = 0; i < Controller<RedPacketTaskCtrl>.Self.HappyMonthItems.Count; i++)
                {
                    var item = (AppSettings.GameConfigTaskRedsuangfangMonthSetting)Controller<RedPacketTaskCtrl>.Self.HappyMonthItems[i];
                    var id = item.ID;
                    isNew = Model<UserTaskModel>.Self.checkFinish(E_NewFlag.redTaskMonthShuangfang, id);
                    if (isNew) break;
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskMonthShuangfang, isNew);
            }
            else if (flag == E_NewFlag.redTask)
            {
                // Parts are tried in order, and the first true result skips the rest. The skipped
                // parts dispatch no event this time, and their badges keep their earlier state.
                isNew = checkNew(E_NewFlag.redTaskDay);
                if (!isNew)
                {
                    isNew = checkNew(E_NewFlag.redTaskMonth);
                }
                if (!isNew)
                {
                    isNew = checkNew(E_NewFlag.superDay);
                }
                if (!isNew)
                {
                    isNew = checkNew(E_NewFlag.superMonth);
                }
                // The charge part is checked only when PlayerModel reports IsLocal, and only if
                // nothing earlier was found.
                if (Model<PlayerModel>.Self.IsLocal && !isNew)
                {
                    isNew = checkNew(E_NewFlag.redTaskCharge);
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTask, isNew);
            }
            else if (flag == E_NewFlag.redTaskSF)
            {
                // Same short-circuit over the two Shuangfang parts. The month part runs only when
                // the day part is false.
                isNew = checkNew(E_NewFlag.redTaskDayShuangfang);
                if (!isNew)
                {
                    isNew = checkNew(E_NewFlag.redTaskMonthShuangfang);
                }
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.redTaskSF, isNew);
            }
            else if (flag == E_NewFlag.freshJoy)
            {
                // Its return value is discarded. It is called before currentTaskId is read on the
                // next line.
                Controller<FreshJoyCtrl>.Self.getCurrentTaskId();
                var info = Model<UserTaskModel>.Self.getTaskInfo(Controller<FreshJoyCtrl>.Self.currentTaskId, "new_happy");
                // Raised only for a task that is finished and whose reward is not yet claimed.
                isNew = !info.isGetReward && info.isFinish;
                EventManager.dispatchEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.freshJoy, isNew);
            }
            // The compound branches return the combined result, which is why they can call this
            // method for their parts.
            return isNew;
        }

        /// <summary>
        /// Restarts the ping interval, so the next system info request comes a full pingTime after
        /// this call.
        /// </summary>
        public void setPingTime()
        {
            _pingTime = 0;
        }
        /// <summary>
        /// Seconds accumulated since the last request or reset.
        /// </summary>
        float _pingTime;
        bool _isPause;
        /// <summary>
        /// Ping interval in seconds. It is a public field, so Unity serializes it and it can be set
        /// per object.
        /// </summary>
        public float pingTime = 5;
        /// <summary>
        /// Together with the bootConfig develop flag, this decides whether Awake calls
        /// showDebugger.
        /// </summary>
        bool _showDebug = true;

    }
}
