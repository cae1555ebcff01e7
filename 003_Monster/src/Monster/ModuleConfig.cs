/*
 * Keeps the list of UI module names and the rules for how modules open. AllModules builds the name
 * array once and caches it. isOverlay tests a name against a fixed set of overlay modules.
 * createConf turns a name into a ModuleConfig whose flags come from that test and from the two
 * base windows. canOverLay combines isOverlay with per-module limits on which current window may
 * sit underneath. All comparisons are exact, case-sensitive string matches.
 */
using System;
using game.service.starter.basis;

namespace Monster
{
	/// <summary>
	/// Instances carry only the three per-module flags; everything else is static.
	/// </summary>
	public class ModuleConfig
	{
		/// <summary>
		/// Backing cache for AllModules; it stays null until the getter first runs.
		/// </summary>
		private static string[] _allModules = null;

		/// <summary>
		/// Built on first access and then returned as the same array every time. A caller that
		/// writes into an element therefore changes the list for all later callers.
		/// </summary>
		public static string[] AllModules
		{
			get{
				// The null check runs on each get; once the array is assigned, it is never
				// rebuilt.
				if(ModuleConfig._allModules == null){

					// Callers see names in this order. The list mixes base windows, dialogs and
					// info panels, and being listed here does not make a name an overlay; only
					// isOverlay decides that.
					ModuleConfig._allModules = new string[]{

						"MainCity",
						"WarField",

						"Achievement",         //我的-成就
						"Notice",              //我的-公告
						"DailySale",           //活动
						"Mail",                //我的邮件
						"Auction",             //拍卖
						"FreshJoy",            //欢乐

						"Identity",            //首页-右下角-玩家-设置认证信息  我的-设置认证信息       

						"BindingPhone",        // 绑定手机弹窗
						"PlayerIcon",          //玩家-换头像弹窗
						"PlayerInfo",          //玩家信息面板
						"WeChatAccount",       //首页-右下角-玩家-微信账户绑定面板  我的-微信账户绑定面板  修改微信账户面板
						"GameSetting",         //游戏设置
						"RedPacketTask",       //红包任务
						"RedPacketTaskInfo",   //红包任务 --开红包面板
						"RedPacketTaskHappy",  //红包任务 --领得红包面板
                        "Bag",                 //拓展, 背包
						"HeroAltar",        //首页-底部--战士祭坛（翻卡片面板）
						"BreakEgg",            //砸金蛋
						"HolidaySale",		   //节日优惠
						"BreakEggInfo",        //砸金蛋的内部面板
						"TurnTable",           //大转盘
						"TurnTableInfo",       //大转盘规则
                        "GirlGift",            // 美女送红包
                        "HappyJoy",			   // 新手抽奖
                        "HappyJoyInfo",		   // 新手抽奖规则
                        "DailyTask",            //每日任务
						"MonsterStove",           //妖怪熔炉
						"InviteFriends",       //邀请好友
						"ShareFriends",       //一键分享好友，分享礼包
						"Generalize",          //推广赚钱
						"GeneralizeInfo",      //推广赚钱 规则
						"ShareGift",           //分享给好友游戏内感兴趣的图片给你送福利
						"Rank",                //排行榜
						"RankHistory",         //排行榜- 历史榜
						"Shop",                //商城
                        "MonthCard",           //月卡
						"PopWindow",           //弹窗
						"PopCancle",           //
						"GetReward",            // 领取奖励面板（美女领取，成就领取）
						"GetRewardInfo",       // 领取奖励面板（规则）
						"GetRewardConfirm",    // 领取奖励面板（确认领取）

						"SavingPot",           //存钱罐
						"SavingPotInfo",        //存钱罐子面板

                        "Chat",			        // 快速聊天界面
						"petShop",				// 宠物商店
						"PowerBag",	//体力背包
						
                         "WarRedPacket",		    // 战场红包（OptionPlant）
						 "WeaponRate",				// 武器吸引《我的-》
                         "ResultWin",               //弹出 结算界面 胜利
						 "ResultFailed",            //       失败
						 "ResultReward",            //       资源找回
						 "ResultInfo",              //       规则

						 "BossHandbook",				// boss手册
						 "PatternSelect",				//
						 
						 "StoveUpLv",                    //妖怪熔炉升级
						 "StoveUpDurable",                //妖怪熔炉耐久度修复

							"StoveInfo",	//妖怪熔炉规则

						 "FirstCharge",           //首充界面
						 "OneYuanSale",           //一元抢购界面
						 "RedPacketComing",       //连续红包来袭
						 "VIP",                   //VIP

						"MyAuction",        //我的-我的竞拍
						"shangjiashangpin",      //我的-我上架的商品
						"shangpinxiangqing",       // 我的 娃娃详情 
                       "PayView",

                       "Save",		//	购物大厅-保存节

						"VideoGift",					//视频领取红包
						"VideoMoney",

						"HonorFruit",					// 尊水果机
						"HonorGod",					// 尊神针
						"HonorQifu",					// 尊神祈福
						"Joy",						// 欢乐赠金
						"Honor",						// 尊神赠金
						"Lucky",						// 超级赠金

						"Fruit4Green",					//水果机 小中皮
						"Fruit5Green",					//水果机 大中皮

						"LuckyMagicTree",				//超级魔法树
						
						"Fruit1Green",					// 妖池水果机收集类常驻按钮
						"FruitRewardInfo",				// 收集赔率表面板
						"FruitRule",					// 收集规则面板
						"FruitChiji",					// 收集排行榜面板
                        "RankChiji",					// 收集排行榜 排行榜面板

						"LuckyFruitRule",				// 水果机子面板 规则

						"LuckyFruitInfo",					// 水果机子面板 赔率表
						"HonorFruitInfo",					// 尊水果机子面板 赔率表
						"HonorFruitRule",					// 尊水果机子面板 规则

						"HonorGodInfo",					// 尊神子面板 赔率表
						"HonorGodRule",					// 尊神子面板 规则

						"MagicTree",					// 魔法树
						"MagicTreeEggHistory",			// 砸蛋-中奖历史
						"MagicTreeInfo",				// 魔法树 赔率
						"MagicTreeRule",				// 魔法树 规则

						"YaochiShengyan",			// 升妖
						"YaochiRule",				// 妖池规则
						"YaochiInfo",				// 妖池赔率
						"YaochiGoldInfo",			// 妖池赔率

						"God1Green",					//神 水晶球 常驻图标
						"GodReward",					// 神 奖励
						"GodInfo",					// 升妖赔率
						"GodBetInfo",					// 自由选择妖-赔率

						"BattleBetView",				//关卡中宠物选择

						"JoyA",						//欢乐赠金关卡选择
						"JoyB",						//关卡中宠物选择
						"JoyC",						//对决
						"JoyD",						//对决关卡中武器选择

						"RedPacketTurntable", //转盘红包功能界面
						"ItemInfo",//拓展，查看他人信息
						"ChijiInfo",

                        "GameEffect",                   //界面特效mario
						
						"Fruit3Green",					// 妖池水果机收集类常驻按钮

						"ChargeRedSuccess",				//26.	战场界面：充值领取红包领取成功界面
						"NewHero",						//27.	战场 角色升级/升荣耀

						"SystemTip",                     //公共弹出tip界面
						"VideoPet",						//宠物视频 宠物提供
						"VideoMonsterDie",				//妖怪死亡 视频奖励

						"NormalFruitRule",				// 规则
						"GoodLuckyRewardInfo",			// 鲜花群
						"LuckyTreeReward",				// 鲜花奖励

						// 超级机
						"SuperFruitChiji",				// 收集排行榜面板
                        "SuperRankChiji",						// 收集排行榜 排行榜面板

						// 普通机
						"SuperLuckyRewardInfo",			// 收集赔率表面板
						"SuperChijiInfo",				// 规则
                        "SuperChijiInfo",               //排行榜

						"LuckyJiJin",			// 超级幸运机 奖励
						"LuckyJiJinRank",//超级幸运机排行

						"LuckyTreeCharge",	// 充值继续转												

						"NormalChiji",				// 收集排行榜面板
                        "RankNormalChiji",						// 收集排行榜 排行榜面板

						"NormalChijiInfo",				// 规则
						"SuperRedInfo",	//search红包选择
						"SuperRedOpen",	//search拆红包
						"LuckyTreeRule",				// 规则
						"LuckyTreeEggHistory",			// 中奖历史
					};


				}

				return ModuleConfig._allModules;
			}
		}


		/// <summary>
		/// Name this configuration was created for, copied unchanged from createConf.
		/// </summary>
		public string moduleName;
		/// <summary>
		/// True only for MainCity and WarField.
		/// </summary>
		public bool isBaseWin;
		/// <summary>
		/// Result of isOverlay for the name. It is never true together with isBaseWin, since
		/// neither base window is in the overlay set.
		/// </summary>
		public bool isDialog;

		/// <summary>
		/// Builds a new configuration on each call; nothing is cached. For example,
		/// createConf("Shop") gives isDialog true and isBaseWin false, createConf("MainCity") gives
		/// the reverse, and an unknown name gives both false.
		/// </summary>
		public static ModuleConfig createConf(string moduleName)
		{

			// A null name is allowed here, because every == comparison with null is simply false.
			ModuleConfig _conf = new ModuleConfig(){moduleName = moduleName, 
						isDialog = isOverlay(moduleName), 
						isBaseWin = moduleName == "MainCity" || moduleName == "WarField" };
			
			return _conf;
		}

		public static bool notOpen(string uiName)
		{
			return false;
		}

		/// <summary>
		/// Decides whether moduleName may open on top of curWin. A name that is not an overlay
		/// always gets false. Shop, JoyA, FruitRule and FruitRewardInfo each accept only one
		/// current window, and every other overlay name gets true whatever curWin is. For example,
		/// canOverLay("VIP", "MainCity") is true, canOverLay("Shop", "MainCity") is false, and
		/// canOverLay("Mail", "Fruit1Green") is false.
		/// </summary>
		public static bool canOverLay(string moduleName, string curWin)
		{
			if (isOverlay(moduleName))
			{
				if (moduleName == "Shop")
				{
					// Any curWin other than Fruit1Green returns false here, PatternSelect
					// included, so Shop overlays only Fruit1Green.
					if (curWin != "Fruit1Green" || curWin == "PatternSelect")
					{
						return false;
					}
				}
				else if (moduleName == "HeroAltar")
				{
					if (curWin != "Fruit1Green" || curWin == "PatternSelect")
					{
						return false;
					}
				}
				else if (moduleName == "JoyA")
				{
					// JoyA may open only while PatternSelect is the current window.
					if (curWin != "PatternSelect")
					{
						return false;
					}
				}
				else if (moduleName == "FruitRule" || moduleName == "FruitRewardInfo")
				{
					// Both of these Fruit1Green sub-panels require Fruit1Green underneath.
					if (curWin != "Fruit1Green")
					{
						return false;
					}
				}
                else if (moduleName == "PlayerInfo")
                {
                    if(curWin != "PlayerIcon" || curWin !="BindingPhone" || curWin != "WeChatAccount" || curWin != "Identity" ||curWin != "GameSetting")
                    {
                        return false;
                    }
                }


				// Reached by every overlay name that passed its branch or has no branch of its
				// own.
				return true;
			}

			// Non-overlay names, the base windows included, are never allowed to overlay.
			return false;
		}

		/// <summary>
		/// Exact match against the fixed overlay set. Names are case-sensitive, so "shop" gives
		/// false while "Shop" gives true. MainCity and WarField are not in the set, and neither are
		/// several listed modules such as Mail.
		/// </summary>
		public static bool isOverlay(String moduleName)
		{
			return moduleName == "PopWindow"
				|| moduleName == "PopCancle"
				|| moduleName == "BindingPhone"
				|| moduleName == "Identity"
				|| moduleName == "PlayerIcon"
				|| moduleName == "WeChatAccount"
				|| moduleName == "GameSetting"
                || moduleName == "StoveUpDurable"
                || moduleName == "StoveUpLv" 
				|| moduleName == "StoveInfo" 
				|| moduleName == "SavingPotInfo" 
				|| moduleName == "MyAuction" 
				|| moduleName == "shangjiashangpin" 
				|| moduleName == "shangpinxiangqing" 
				|| moduleName == "RedPacketTaskInfo" 
				|| moduleName == "BreakEggInfo"
				|| moduleName == "FruitRewardInfo"
				|| moduleName == "FruitRule"
				|| moduleName == "FruitChiji"
				|| moduleName == "RankChiji"
                || moduleName == "LuckyFruitRule"
				|| moduleName == "HonorFruitInfo"
				|| moduleName == "HonorFruitRule"
				|| moduleName == "HonorFruit"
				|| moduleName == "HonorGod"
				|| moduleName == "HonorQifu"
				|| moduleName == "HonorGodInfo"
				|| moduleName == "HonorGodRule"
				|| moduleName == "VIP"

                || moduleName == "Shop"
				|| moduleName == "HappyJoyInfo"

				|| moduleName == "MagicTree"
				|| moduleName == "MagicTreeEggHistory"
				|| moduleName == "MagicTreeInfo"
				|| moduleName == "MagicTreeRule"

				|| moduleName == "YaochiShengyan"
				|| moduleName == "YaochiRule"
				|| moduleName == "YaochiInfo"
				|| moduleName == "YaochiGoldInfo"

				|| moduleName == "GodReward"
				|| moduleName == "GodInfo"
				|| moduleName == "GodBetInfo"

				|| moduleName == "BattleBetView"

				|| moduleName == "ResultReward"

				|| moduleName == "PayView"
				|| moduleName == "Save"

				|| moduleName == "RedPacketComing"
				|| moduleName == "FirstCharge"
				|| moduleName == "DailySale"
				|| moduleName == "RankHistory"
				|| moduleName == "GetRewardInfo"
				|| moduleName == "GetRewardConfirm"
				|| moduleName == "ShareFriends"
				|| moduleName == "JoyA"

				|| moduleName == "GeneralizeInfo"
				|| moduleName == "TurnTableInfo"
				|| moduleName == "Rank"
				|| moduleName == "GetReward"
				|| moduleName == "HappyJoy"

				|| moduleName == "RedPacketTask"
				|| moduleName == "ResultInfo"
				|| moduleName == "BossHandbook"

				|| moduleName == "ChijiInfo"
				|| moduleName == "LuckyFruitInfo"
				|| moduleName == "NewHero"


				|| moduleName == "Fruit1Green"
				|| moduleName == "God1Green"
				|| moduleName == "Fruit3Green"
				|| moduleName == "SavingPot"

				|| moduleName == "GameEffect"

				|| moduleName == "VideoMoney"
				|| moduleName == "ItemInfo"
				|| moduleName == "MonthCard"


				|| moduleName == "NormalFruitRule"
				|| moduleName == "GoodLuckyRewardInfo"
				|| moduleName == "LuckyTreeReward"

				|| moduleName == "SuperFruitChiji"
				|| moduleName == "SuperRankChiji"

				|| moduleName == "SuperLuckyRewardInfo"
				|| moduleName == "SuperChijiInfo"

				|| moduleName == "Fruit4Green"
				|| moduleName == "Fruit5Green"
				|| moduleName == "LuckyMagicTree"

				|| moduleName == "SuperChijiInfo"

				|| moduleName == "LuckyJiJin"
				|| moduleName == "LuckyJiJinRank"

				|| moduleName == "LuckyTreeCharge"
				|| moduleName == "NormalChiji"
				|| moduleName == "RankNormalChiji"
				
				|| moduleName == "NormalChijiInfo"
				|| moduleName == "SuperRedInfo"
				|| moduleName == "SuperRedOpen"
				|| moduleName == "LuckyTreeRule"
				|| moduleName == "LuckyTreeEggHistory"
				
                ;
		}

	}
}
