namespace FrameWork
{
    /// <summary>
    /// Event codes must stay unique, since a shared value would deliver one event to another's
    /// listeners.
    /// </summary>
    public class EventID
    {
        public const int SWITCH_LANG = 0x0000;
        public const int START_GAME = 0x0001;
        public const int EXIT_GAME = 0x0002;
        public const int LOAD_ASYNC_FINISH = 0x0003;

        // 1秒触发1次;
        public const int PASS_ONE_SECOND = -0x05;

        public const int OPEN_UI_SUCCESS = -0x06;

        //  倒计时结束的时间;
        public const int END_COUNT_DOWN = 0x07;

        /// <summary>
        /// 进入状态
        /// </summary>
        public const int ENTER_STATE = 0x0A;

        /// <summary>
        /// 退出状态
        /// </summary>
        public const int EXIT_STATE = 0x0B;

        /// <summary>
        /// 执行状态
        /// </summary>
        public const int EXECUTE_STATE = 0x0C;

        //*** ---------->  后台的Touch事件注册表;
        public const int FTOUCH_TOUCH_DOWN = 0x3E9;
        /// <summary>
        /// Touch events use the run from 0x3E9, which is 1001.
        /// </summary>
        public const int FTOUCH_TOUCH_UP = 0x3EA;
        public const int FTOUCH_LONG_PRESS = 0x3EB;
        public const int FTOUCH_TOUCH_DRAG = 0x3EC;
        public const int FTOUCH_TOUCH_CLICK = 0x3ED;
        public const int FTOUCH_UP = 0x3EE;

        //*** ---------->  战斗的相关事件注册表;
        /// <summary>
        /// 孩子关卡当前怪物产生完毕;
        /// </summary>
        public const int WAR_CHILD_LEVEL_MONSTER_MAKE_FINISh = 0x4E21;

        /// <summary>
        /// 当前关卡的怪物刷完 和 怪物死完了;
        /// </summary>
        public const int WAR_CHILD_LEVEL_MONSTER_FINISh = 0x4E22;

        /// <summary>
        /// 暴击动画触发回调;
        /// </summary>
        public const int WAR_TARGET_HURT_TRIGGER = 0x4E23;

        /// <summary>
        /// 更新英雄的HP，显示在点击头像的提示面板上;
        /// </summary>
        public const int WAR_UPDATE_HP_BAR = 0x4E24;

        /// <summary>
        /// 战斗-英雄挂了;
        /// </summary>
        public const int WAR_HERO_DIE = 0x4E25;

        /// <summary>
        /// NPC挂了;
        /// </summary>
        public const int WAR_NPC_DIE = 0x4E26;

        /// <summary>
        /// 怪物挂了;
        /// </summary>
        public const int WAR_MONSTER_DIE = 0x4E27;

        /// <summary>
        /// 更新宠物信息;
        /// </summary>
        public const int WAR_UPDATE_PET = 0x4E28;

        /// <summary>
        /// 击杀怪物;
        /// </summary>
        public const int WAR_KILL_MONSTER = 0x4E29;

        /// <summary>
        /// 显示跳血数字;
        /// </summary>
        public const int WAR_FLY_HURT_HPNUM = 0x4E2A;

        /// <summary>
        /// 战斗界面更新 UI相关（刷新金币数量  刷新魂数量等相关 主要是战斗结算用的）;
        /// </summary>
        public const int WAR_UPDATE_UI_INFO = 0x4E2B;

        /// <summary>
        /// 武器升级;
        /// </summary>
        public const int WAR_WEAPON_Level_UPDATE = 0x4E2C;

        /// <summary>
        /// 飘魂数字;
        /// </summary>
        public const int WAR_FLY_SOUL_NUM = 0x4E2D;

        /// <summary>
        /// 战斗里面飘金币数字;
        /// </summary>
        public const int WAR_FLY_GOLD_NUM = 0x4E2E;

        /// <summary>
        /// 战斗结束;
        /// </summary>
        public const int WAR_FINISh = 0x4E2F;

        public const int GAME_BATTLE_DROP_BET_TEIM = 0x4E30;

        public const int GAME_BATTLE_TRIGGER_SKILL = 0x4E31;

        //*** ---------->  游戏界面信息回包 事件注册表;
        /// <summary>
        /// 更新角色基本数据信息;
        /// </summary>
        public const int USER_INFO_UPDATE = 0x7531;
    }
}
