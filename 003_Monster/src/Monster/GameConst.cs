/*
 * Holds compile-time constants shared across the client. These are string names for UI panels
 * grouped by feature, numeric limits and config ids, a resource folder path, touch event names and
 * two string suffixes. No code runs here. Every member is const, so callers compile the values
 * into their own code, and a changed value only takes effect in code rebuilt against it.
 */
using System;
using FrameWork;

namespace Monster
{
    public class GameConst
    {
        /// <summary>
        /// Only the string value matters at run time, and several names do not echo their value:
        /// UI_BATTLE is "WarField" and UI_BULLETIN is "Notice". When tracing where a panel is used,
        /// search for the value as well as the constant.
        /// </summary>
        public const string UI_GAME_EFFECT = "GameEffect";
        public const String UI_POP_UP = "PopWindow";
        public const String UI_POP_CONFIRM = "PopCancle";
        public const String UI_POP_TIP = "PopTip";
        public const String UI_SYSTEM_TIP = "SystemTip";
        public const String UI_MAIN_CITY = "MainCity";
        public const string UI_BATTLE = "WarField";
        public const string UI_PATTERN_SELECT = "PatternSelect";
        public const String UI_POWER_BAG = "PowerBag";
        public const string UI_WAR_RED_PACKET = "WarRedPacket";
        public const String UI_WEAPON_RATE = "WeaponRate";
        public const String UI_AUCTION = "Auction";
        public const String UI_MY_AUCTION = "MyAuction";
        public const String UI_AUCTION_MY_ITEM = "shangjiashangpin";
        public const String UI_AUCTION_DETAIL = "shangpinxiangqing";
        public const String UI_MAIL = "Mail";
        public const string UI_RED_TASK = "RedPacketTask";
        public const string UI_RED_TASK_INFO = "RedPacketTaskInfo";
        public const string UI_RED_TASK_HAPPY = "RedPacketTaskHappy";
        public const String UI_GET_REWARD = "GetReward";
        public const String UI_GET_REWARD_INFO = "GetRewardInfo";
        public const String UI_GET_REWARD_CONFIRM = "GetRewardConfirm";
        public const String UI_RANK = "Rank";
        public const String UI_RANK_HISTORY = "RankHistory";
        public const String UI_ACHIEVEMENT = "Achievement";
        public const String UI_BULLETIN = "Notice";
        public const String UI_DAILY_TASK = "DailyTask";
        public const String UI_FRIENDS = "InviteFriends";
        public const String UI_SHARE_FRIENDS = "ShareFriends";
        public const String UI_SHARE = "ShareGift";
        public const String UI_GENERALIZE = "Generalize";
        public const String UI_GENERALIZE_INFO = "GeneralizeInfo";
        public const String UI_BAG = "Bag";
        public const String UI_HERO = "HeroAltar";
        public const String UI_SHOP = "Shop";
        public const string UI_FIRST_CHARGE = "FirstCharge";
        public const string UI_RED_PACKET = "RedPacketComing";
        public const String UI_ONE_YUAN_SALE = "OneYuanSale";
        public const String UI_HOLIDAY_SALE = "HolidaySale";
        public const String UI_BREAK_EGG = "BreakEgg";
        public const String UI_BREAK_EGG_INFO = "BreakEggInfo";
        public const String UI_TURNTABLE = "TurnTable";
        public const String UI_TURNTABLE_INFO = "TurnTableInfo";
        public const String UI_GIRL_GIFT = "GirlGift";
        public const String UI_HAPPY_JOY = "HappyJoy";
        public const String UI_HAPPY_JOY_INFO = "HappyJoyInfo";
        public const String UI_FRESHJOY = "FreshJoy";
        public const String UI_SAVINGPOT = "SavingPot";
        public const String UI_SAVINGPOT_INFO = "SavingPotInfo";
        public const String UI_DAILY_SALE = "DailySale";
        public const String UI_MONTH_CARD = "MonthCard";
        public const String UI_MONSTER_STOVE = "MonsterStove";
        public const String UI_STOVE_UP_LV = "StoveUpLv";
        public const String UI_STOVE_UP_DURABLE = "StoveUpDurable";
        public const String UI_STOVE_INFO = "StoveInfo";
        public const String UI_CHAT = "Chat";
        public const String UI_PLAYER_INFO = "PlayerInfo";
        public const String UI_BIND_PHONE = "BindingPhone";
        public const String UI_ID_CARD = "Identity";
        public const String UI_PLAYER_ICON = "PlayerIcon";
        public const String UI_WECHAT_ACCOUNT = "WeChatAccount";
        public const String UI_GAME_SETTING = "GameSetting";
        public const String UI_PAY = "PayView";
        public const String UI_SAVE = "Save";
        public const string UI_PET_SHOP = "petShop";
        public const string UI_VIP = "VIP";
        public const string UI_VIDEO_GIFT = "VideoGift";
        public const string UI_VIDEO_MONEY = "VideoMoney";
        public const string UI_ITEM_INFO = "ItemInfo";
        public const string UI_NEW_HERO = "NewHero";
        public const string UI_RESULT_WIN = "ResultWin";
        public const string UI_RESULT_FAILED = "ResultFailed";
        public const string UI_RESULT_REWARD = "ResultReward";
        public const string UI_RESULT_INFO = "ResultInfo";
        public const string UI_BOSS_HANDBOOK = "BossHandbook";

        public const string UI_HONOR = "Honor";
        public const string UI_HONOR_FRUIT = "HonorFruit";
        public const string UI_HONOR_GOD = "HonorGod";
        public const string UI_HONOR_FRUIT_RULE = "HonorFruitRule";
        public const string UI_HONOR_FRUIT_INFO = "HonorFruitInfo";
        public const string UI_HONOR_GOD_INFO = "HonorGodInfo";
        public const string UI_HONOR_GOD_RULE = "HonorGodRule";
        public const string UI_HONOR_QIFU = "HonorQifu";

        //果汁
        public const String UI_JOY = "Joy";
        /// <summary>
        /// Fruit1Green here, Fruit3Green, Fruit4Green and Fruit5Green below, and God1Green all
        /// follow one naming pattern but sit in separate groups.
        /// </summary>
        public const string UI_FRUIT = "Fruit1Green";
        public const String UI_FRUIT_RANK = "FruitRewardInfo";
        public const String UI_FRUIT_GUIDE = "FruitRule";
        public const string UI_FRUIT_CHIJI = "FruitChiji";
        public const string UI_FRUIT_CHIJI_RANK = "RankChiji";
        public const string UI_INFO_CHIJI = "ChijiInfo";

        //人参果
        public const String UI_LUCKY = "Lucky";
        public const string UI_LUCKY_NORMAL_FRUIT = "Fruit4Green";
        public const string UI_LUCKY_SUPER_FRUIT = "Fruit5Green";
        public const string UI_LUCKY_MAGICTREE = "LuckyMagicTree";

        public const string UI_GOOD_LUCKY_FRUIT_REWARD = "GoodLuckyRewardInfo";
        public const String UI_GOOD_LUCKY_FRUIT_RULE = "NormalFruitRule";
        public const string UI_GOOD_LUCKY_FRUIT_CHIJI = "NormalChiji";
        public const string UI_GOOD_LUCKY_FRUIT_CHIJI_RANK = "RankNormalChiji";
        public const string UI_GOOD_LUCKY_INFO_CHIJI = "NormalChijiInfo";

        public const string UI_SUPER_LUCKY_FRUIT_REWARD = "SuperLuckyRewardInfo";
        public const string UI_SUPER_LUCKY_FRUIT_RULE = "SuperFruitRule";
        /// <summary>
        /// Holds the same value as UI_SUPER_INFO_CHIJI below, "SuperChijiInfo". The two constants
        /// are interchangeable as values, so anything keyed by the string cannot tell them apart.
        /// </summary>
        public const string UI_SUPER_LUCKY_INFO_CHIJI = "SuperChijiInfo";

        public const string UI_SUPER_CHIJI = "SuperFruitChiji";
        public const string UI_SUPER_CHIJI_RANK = "SuperRankChiji";
        public const string UI_SUPER_INFO_CHIJI = "SuperChijiInfo";
        public const string UI_SUPER_INFO_RED = "SuperRedInfo";
        public const string UI_SUPER_OPEN_RED = "SuperRedOpen";

        public const string UI_LUCKY_TREE_REWARD = "LuckyTreeReward";
        public const string UI_LUCKY_TREE_CHARGE = "LuckyTreeCharge";
        public const string UI_LUCKY_JIJIN_HAPPY = "LuckyJiJin";
        public const string UI_LUCKY_JIJIN_HAPPY_RANK = "LuckyJiJinRank";

        public const string UI_LUCKY_TREE_RULE = "LuckyTreeRule";
        public const string UI_LUCKY_TREE_HISTORY = "LuckyTreeEggHistory";

        //大富翁
        public const String UI_GOD = "God1Green";
        public const string UI_GOD_REWARD = "GodReward";
        public const string UI_GOD_GUIDE_INFO = "GodInfo";
        public const String UI_GOD_BET_INFO = "GodBetInfo";

        //欢乐水果
        public const String UI_BATTLE_HIGHT_LEVEL_SELECT_PAGE = "JoyA";
        /// <summary>
        /// The four JoyA to JoyD values share one group and differ only in their last letter.
        /// </summary>
        public const String UI_BATTLE_HIGHT_LEVEL_BOSS_PAGE = "JoyB";
        public const String UI_BATTLE_HIGHT_FANGPAI = "JoyC";
        public const String UI_BATTLE_HIGHT_LAOHU = "JoyD";

        //人生果
        public const String UI_LUCKY_FRUIT = "Fruit3Green";
        public const String UI_LUCKY_FRUIT_RULE = "LuckyFruitRule";
        public const String UI_LUCKY_FRUIT_INFO = "LuckyFruitInfo";
        /// <summary>
        /// "MagicTree" is distinct from UI_LUCKY_MAGICTREE's "LuckyMagicTree", so the two tree
        /// panels use different strings.
        /// </summary>
        public const string UI_MAGIC_TREE = "MagicTree";
        public const string UI_MAGIC_TREE_RULE = "MagicTreeRule";
        public const String UI_MAGIC_TREE_INFO = "MagicTreeInfo";
        public const string UI_MAGIC_TREE_HISTORY = "MagicTreeEggHistory";

        //瑶池神宴
        public const String UI_YAOCHI_SHENGYAN = "YaochiShengyan";
        public const String UI_YAOCHI_RULE = "YaochiRule";
        public const String UI_YAOCHI_INFO = "YaochiInfo";
        public const String UI_YAOCHI_GOLD_INFO = "YaochiGoldInfo";

        //red
        public const string UI_BATTLE_RED_TURNTABLE = "RedPacketTurntable";
        public const string UI_CHARGE_SUCCESS = "ChargeRedSuccess";

        //视频炮台
        public const string UI_ADS_MERGE_PET = "VideoPet";

        //视频怪物死亡
        public const string UI_ADS_MONSTER_DIE = "VideoMonsterDie";

        public const string UI_BATTLE_BET_VIEW = "BattleBetView";

        public const int DEFAULT_LINE = 9;
        public const int SPECIAL_MONSTER = 13004;
        public const int EQUIP_ORG_ID = 31000;                  // 综合装备ID
        /// <summary>
        /// AUCTION_ORDER_BASE and AUCTION_USER_BASE are bare offsets with no code shown here that
        /// applies them. Check their users before changing either.
        /// </summary>
        public const int AUCTION_ORDER_BASE = 10000000;
        public const int AUCTION_USER_BASE = 0;
        public const int AUCTION_REMOVE_TIME = 1800;
        /// <summary>
        /// The two price bounds are 50,000 and 50,000,000, a factor of 1000 apart. Both fit well
        /// inside int.
        /// </summary>
        public const int AUCTION_MIN_PRICE = 50000;
        public const int AUCTION_MAX_PRICE = 50000000;
        public const int AUCTION_MY_COUNT = 5;                 // 拍卖行上架的物品数量
        public const int AUCTION_NEED_VIP = 2;
        public const int UP_HERO_LONG_LV = 5;
        /// <summary>
        /// 20003 is one of the hero ids that GameAudio.BattleHeroAttack handles, where it plays
        /// sound 203 (and 204 for its skill).
        /// </summary>
        public const int CHARGE_HERO_ID = 20003;
        /// <summary>
        /// These charge-related config ids sit in bands 10000 apart: 300001, then 310001 and
        /// 310002, then 320001. The one-yuan sale ids below use a separate four-digit scheme, 1301
        /// and 1302.
        /// </summary>
        public const int FIRST_CHARGE_CONFIG_ID = 300001;     // 404 配置 两个是对应的 
        public const int MONTH_CARD_30_CONFIG_ID = 310001;     // 405 配置 两个是对应的
        public const int MONTH_CARD_300_CONFIG_ID = 310002;     // 405 配置 两个是对应的
        public const int RED_PACKET_COMING_CONFIG_ID = 320001;     // 418 & 415 配置 两个是对应的
        public const int ONE_YUAN_SALE1_CONFIG_ID = 1301;
        public const int ONE_YUAN_SALE2_CONFIG_ID = 1302;
        /// <summary>
        /// The trailing slash lets callers append a bare name, so "Coin" gives "Prefab/Items/Coin".
        /// </summary>
        public const string ITEM_DIR = "Prefab/Items/";

        /// <summary>
        /// Each touch constant's value equals its own name, so a logged or compared string maps
        /// straight back to the constant.
        /// </summary>
        public const string WAR_SCENE_TOUCH_DOWN = "WAR_SCENE_TOUCH_DOWN";
        public const string WAR_SCENE_TOUCH_UP = "WAR_SCENE_TOUCH_UP";
        public const string WAR_SCENE_TOUCH_DRAG = "WAR_SCENE_TOUCH_DRAG";

        /// <summary>
        /// Both suffixes carry a leading underscore, so appending one to a key such as "GOLD" gives
        /// "GOLD_BEFORE" or "GOLD_SELF".
        /// </summary>
        public const string SUFFIX_BEFORE = "_BEFORE";
        public const string SUFFIX_SELF = "_SELF";
    }
}
