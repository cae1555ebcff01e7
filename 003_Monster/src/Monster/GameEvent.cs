/*
 * Defines event keys used across the game as compile-time constants. Some are string keys and some
 * are int codes. Each string key's value equals its identifier, except REMOVE_MERGE_TIP. The int
 * codes are negative except READY_READ_DATA, and no two share a value. Code using an event must
 * use the same constant type as the code on the other side, since an int code and a string key
 * never compare equal.
 */
namespace Monster
{
	public class GameEvent
	{
		public const string GAME_PAY_CALLBACK = "GAME_PAY_CALLBACK";//游戏内容支付回调

		/// <summary>
		/// Int codes are grouped by hundred-thousands: -100000s for auction, -110000s for tab and
		/// touch, -111000s for guide, -112000 and -113000s for red point, hero and video, and
		/// -120000 and -130000 for TX video and the coin bar. A new code must not reuse any
		/// existing value.
		/// </summary>
		public const int UP_AUCTION_ITME_SUCCESS = -100000; //上架拍卖物成功
		public const int REFRESH_AUCTION = -100001;	//刷新拍卖行
		public const int ACTIVE_TAB = -110002; 
		public const int RECEIVE_DATA_SUCCESS = -110003;

		/// <summary>
		/// Shares the -1100xx block with ACTIVE_TAB and RECEIVE_DATA_SUCCESS, so the four codes
		/// there run -110000 to -110003.
		/// </summary>
		public const int TOUCH_LONG_PRESS = -110000;	//开启长按预警提示
		public const int TOUCH_LONG_UP = -110001; //抬起
		public const int GUIDE_CLOSE = -111001; //关闭引导
		public const int GUIDE_PAUSE_BATTLE = -111002;//暂停战斗
		public const int GUIDE_RESUME_BATTLE = -111003;//开始战斗
		public const int CTRL_RED_POINT = -112000;  //更引导小红点
		public const int HERO_DIE = -113000;	//英雄挂了
		public const int VIDOE_TIME_REFRESH = -113100; //视频倒计时
		public const int VIEW_TX_VIDEO = -120000;	//看视频领取TX次数
		/// <summary>
		/// The string value differs from the identifier ("removeTip"), so it has to be matched
		/// through this constant and not by spelling out the name.
		/// </summary>
		public const string REMOVE_MERGE_TIP = "removeTip"; //移除合成提示
		public const int CLOSE_GETCOIN_ANIM = -130000; //关闭金币进度条

        public const string UPDATE_USER_INFO = "UPDATE_USER_INFO";

        /// <summary>
        /// Key set for the God mode. Every key here has a HONOR counterpart below, except
        /// GAME_GOD_START.
        /// </summary>
        public const string GAME_GOD_START = "GAME_GOD_START";
		public const string UPDATE_GOLD_LIMIT_RANK_DATA = "UPDATE_GOLD_LIMIT_RANK_DATA";
		public const string GAME_GOD_START_TURN_ANIMATOR = "GAME_GOD_START_TURN_ANIMATOR";
		public const string GAME_GOD_ADD_GOLD_LEVEL_BTN = "GAME_GOD_ADD_GOLD_LEVEL_BTN";
		public const string GAME_GOD_SUB_GOLD_LEVEL_BTN = "GAME_GOD_SUB_GOLD_LEVEL_BTN";

		public const string GAME_GOD_PLAY_GUIDE_PAGE = "GAME_GOD_PLAY_GUIDE_PAGE";
		public const string GAME_GOD_PLAY_RANK_PAGE = "GAME_GOD_PLAY_RANK_PAGE";
		public const string GAME_GOD_REWARD_INFO_PAGE = "GAME_GOD_REWARD_INFO_PAGE";

		public const string GAME_GOD_GET_REWARD = "GAME_GOD_GET_REWARD";
		public const string GOD_OPEN_LAST_RESULT = "GOD_OPEN_LAST_RESULT";
		public const string GAME_GOD_GET_NEXT_REWARD = "GAME_GOD_GET_NEXT_REWARD";
		public const string GAME_GOD_SHOW_NEXT_REWARD_RESULT = "GAME_GOD_SHOW_NEXT_REWARD_RESULT";
		public const string GAME_GOD_ONCE_END = "GAME_GOD_ONCE_END";
		public const string GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL = "GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL";
		public const string GAME_GOD_SKIP_CARD_ANI_BTN = "GAME_GOD_SKIP_CARD_ANI_BTN";
		public const string GAME_GOD_CANCLE_AUTO = "GAME_GOD_CANCLE_AUTO";
		public const string GAME_GOD_CLEAR_SUPER_GOD_VIEW = "GAME_GOD_CLEAR_SUPER_GOD_VIEW";
		
		public const string GOD_FINISH_ALL_ANI = "GOD_FINISH_ALL_ANI";

         /// <summary>
         /// Honor counterparts of the God keys above, in the same order. Their values are distinct
         /// from the God values, so listeners of one mode do not receive events of the other.
         /// </summary>
         public const string UPDATE_HONOR_GOLD_LIMIT_RANK_DATA = "UPDATE_HONOR_GOLD_LIMIT_RANK_DATA";
		public const string GAME_HONOR_GOD_START_TURN_ANIMATOR = "GAME_HONOR_GOD_START_TURN_ANIMATOR";
		public const string GAME_HONOR_GOD_ADD_GOLD_LEVEL_BTN = "GAME_HONOR_GOD_ADD_GOLD_LEVEL_BTN";
		public const string GAME_HONOR_GOD_SUB_GOLD_LEVEL_BTN = "GAME_HONOR_GOD_SUB_GOLD_LEVEL_BTN";

		public const string GAME_HONOR_GOD_PLAY_GUIDE_PAGE = "GAME_HONOR_GOD_PLAY_GUIDE_PAGE";
		public const string GAME_HONOR_GOD_PLAY_RANK_PAGE = "GAME_HONOR_GOD_PLAY_RANK_PAGE";
		public const string GAME_HONOR_GOD_REWARD_INFO_PAGE = "GAME_HONOR_GOD_REWARD_INFO_PAGE";

		public const string GAME_HONOR_GOD_GET_REWARD = "GAME_HONOR_GOD_GET_REWARD";
		public const string HONOR_GOD_OPEN_LAST_RESULT = "HONOR_GOD_OPEN_LAST_RESULT";
		public const string GAME_HONOR_GOD_GET_NEXT_REWARD = "GAME_HONOR_GOD_GET_NEXT_REWARD";
		public const string GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT = "GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT";
		public const string GAME_HONOR_GOD_ONCE_END = "GAME_HONOR_GOD_ONCE_END";
		public const string GAME_HONOR_GOD_CLEAR_LAST_RESULT_VIEW_MODAL = "GAME_HONOR_GOD_CLEAR_LAST_RESULT_VIEW_MODAL";
		public const string GAME_HONOR_GOD_SKIP_CARD_ANI_BTN = "GAME_HONOR_GOD_SKIP_CARD_ANI_BTN";
		public const string GAME_HONOR_GOD_CANCLE_AUTO = "GAME_HONOR_GOD_CANCLE_AUTO";
		public const string GAME_HONOR_GOD_CLEAR_SUPER_GOD_VIEW = "GAME_HONOR_GOD_CLEAR_SUPER_GOD_VIEW";
		
		public const string HONOR_GOD_FINISH_ALL_ANI = "HONOR_GOD_FINISH_ALL_ANI";

		/// <summary>
		/// These two use lower camel case, but their values still equal their identifiers.
		/// </summary>
		public const string triggerBattleBaseHurtMulit = "triggerBattleBaseHurtMulit";
		public const string triggerSkillMagicEffect = "triggerSkillMagicEffect";

		public const string UPDATE_PET_FIELD_VIEW = "UPDATE_PET_FIELD_VIEW";
		public const string USE_BATTLE_EFFECT_ITEM = "USE_BATTLE_EFFECT_ITEM";
		public const string HIDDEN_REWARD_EFFECT = "HIDDEN_REWARD_EFFECT";
		public const string BUY_PET_SUCC = "BUY_PET_SUCC";
		public const string WARFIELD_PASS = "WARFIELD_PASS";
		public const string SKILL_TRIGGER_IMAGE_VIEW = "SKILL_TRIGGER_IMAGE_VIEW";


		public const string OPEN_COMMON_BET_UI = "OPEN_COMMON_BET_UI";

		//战争秘境
		public const string GAME_WAR_CONTINUE_NEXT_COMMAND = "GAME_WAR_CONTINUE_NEXT_COMMAND";
		public const string GAME_BATTLE_CANCEL = "GAME_BATTLE_CANCEL";
		public const string GAME_BATTLE_SKILL_BTN_1 = "GAME_BATTLE_SKILL_BTN_1";
		public const string GAME_BATTLE_SKILL_BTN_2 = "GAME_BATTLE_SKILL_BTN_2";
		public const string GAME_BATTLE_SKILL_BTN_3 = "GAME_BATTLE_SKILL_BTN_3";
		public const string GAME_BATTLE_SKILL_BTN_4 = "GAME_BATTLE_SKILL_BTN_4";

		/// <summary>
		/// Login screen keys: the start button and the open, select and close steps of the login
		/// link description.
		/// </summary>
		public const string BTN_START_LOGIN = "BTN_START_LOGIN";
		public const string OPEN_USER_LOGIN_LINK_DESC = "OPEN_USER_LOGIN_LINK_DESC";
		public const string SELECT_USER_LOGIN_LINK_DESC = "SELECT_USER_LOGIN_LINK_DESC";
		public const string CLOSE_USER_LOGIN_LINK_DESC = "CLOSE_USER_LOGIN_LINK_DESC";

		public const string RESET_BATTLE_UI = "RESET_BATTLE_UI";

		public const string GAME_PAYFINISH = "GAME_PAYFINISH";
		public const string FRUIT_SHOW_GOLD_FLY_ANI = "FRUIT_SHOW_GOLD_FLY_ANI";
		public const string FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh = "FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh";
		public const string OPEN_FRUIT_BET_VIEW = "OPEN_FRUIT_BET_VIEW";
		public const string FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh = "FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh";
		public const string USER_COIN_C2S_AskSave = "USER_COIN_C2S_AskSave";

		public const string CLICK_SLIDER = "CLICK_SLIDER";


		/// <summary>
		/// The only positive int code, so it cannot clash with the negative block above. Its name
		/// has the same spelling as FINISH_REDA_DATA below, but the two have different types.
		/// </summary>
		public const int READY_READ_DATA = 10086;
		public const string FINISH_REDA_DATA = "FINISH_REDA_DATA";
		public const string SHOW_FIGHT_BET_REWARD = "SHOW_FIGHT_BET_REWARD";
		/// <summary>
		/// RESUME_BATTLE and PAUSE_BATTLE are string keys. They are separate from the int codes
		/// GUIDE_PAUSE_BATTLE and GUIDE_RESUME_BATTLE, so each pair reaches only code that uses its
		/// own constant.
		/// </summary>
		public const string RESUME_BATTLE = "RESUME_BATTLE";
		public const string PAUSE_BATTLE = "PAUSE_BATTLE";
		public const string BATTLE_NORMAL_BOSS_COMMING = "BATTLE_NORMAL_BOSS_COMMING";
		public const string BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT = "BATTLE_FIGHT_POWER_ENOUGH_DENY_NEXT";
	}
}
