/*
 * Holds shared game settings as constants and static fields: commit counts, timings in seconds,
 * render order, resource path prefixes, role status strings and fruit machine animation values.
 * Const members are compiled into every caller. The static fields can be reassigned at runtime,
 * and every reader in the process sees the same value. Only PLAYPREFS is an instance field, so it
 * needs a GameConfig object.
 */
using System;
using UnityEngine;
using FrameWork;
using game.service.starter.basis;

namespace Monster {
    public class GameConfig {
        /** 小怪最终普攻提交次数 */
        public const int MONSTER_COMMON_NORMAL_COMMIT_COUNT = 10;
        /** 红色怪物普攻提交次数 */
        public const int MONSTER_COMMON_RED_COMMIT_COUNT = 12;
        /** 高级小怪最终普攻提交次数 */
        public const int MONSTER_COMMON_HIGH_COMMIT_COUNT = 12;
        /** boss战之前需要打的小怪次数（小怪完全退场 没有死 才算） */
        public const int MONSTER_COMMON_LAST_MONSTER_COUNT = 0;
        
        /// <summary>
        /// These four rates are mutable statics that start at zero until some code assigns them,
        /// and every reader shares the same value.
        /// </summary>
        public static float ExtTempItem_ATTACK_RATE = 0.0f;
        public static float ExtTempItem_HIGHT_ATTACK_RATE = 0.0f;
        public static float ExtTempItem_HIGHT_ATTACK_HURT_RATE = 0.0f;
        public static float ExtTempItem_GET_SOUL_RATE = 0.0f;
        
        /** 新手小游戏ID 1的子弹步数 */
        public static int BATTLE_MINIGAME_403 = 403;
        /// <summary>
        /// Like the 403 field above, this is static rather than const. It can be changed at runtime
        /// and cannot serve as a compile-time constant in switch labels.
        /// </summary>
        public static int BATTLE_MINIGAME_605 = 605;

        /// <summary>
        /// Uniform 1.5 scale on all three axes. Vector3 is a struct, so copying it into a local and
        /// editing that copy leaves this field unchanged.
        /// </summary>
        public static Vector3 GAME_HERO_SKILL_SCALE = new Vector3(1.5f, 1.5f, 1.5f);

        //游戏界面特效需要特效作用层大于Main
        public const int EffectLayerOrder = 200;
        /// <summary>
        /// Because it is const, branches that test it are fixed at compile time, and changing it
        /// needs a rebuild of the code that uses it.
        /// </summary>
        public const bool IS_DEBUG = true;
        public const string AUDIO_PATH = "Audios/";
        public const string MONSTER_PATH = "Prefab/Unit_Prefab/yaoguai/";
        public const string PET_PATH = "Prefab/Unit_Prefab/chongwu/";
        public const string FLASH_EFFECT_PATH = "Art/Effect/FX_UI/FX_xianshoukuanghuan";
        /// <summary>
        /// Both SDK references are null until some code assigns them, so they must be set before
        /// use.
        /// </summary>
        public static QShareSDK sharesdk;
        public static QPaySDK qpaysdk;
        public const int PING_TIME = 3;

        //游戏时间单位为 秒
        // 怪物刷新机制
        public const int MAKE_ENEMY_TIMER = 100;

        // 怪物视野范围
        public const float GAME_AI_SEEK_DISTANCE = 100;

        // 游戏里 人物的状态 attack/放技能状态、run/跑动状态、die/死亡状态、idle/空闲状态
        public const String GAME_ROLE_STATUS_ATTACK = "attack";
        public const String GAME_ROLE_STATUS_RUN = "run";
        public const String GAME_ROLE_STATUS_DIE = "die";
        public const String GAME_ROLE_STATUS_IDLE = "idle";

        // 怪物攻击死亡时间差。 摄像机做攻击后会震屏，震屏0.5秒后人物会掉血
        public const float GAME_ROLE_ATTACK_HURT_DELAY = 0.5f;

        // 游戏里 各种prefab前缀 英雄。模型前缀
        public const String GAME_HERO_MODEL_PATH = "Art/Prefab/Unit_Prefab/Hero_new/";
        // 游戏里 各种prefab前缀 npc模型前缀
        public const String GAME_NPC_MODEL_PATH = "Art/Prefab/Unit_Prefab/NPC/";
        // 游戏里 各种prefab前缀 宠物模型前缀
        public const String GAME_PET_MODEL_PATH = "Art/Prefab/Unit_Prefab/chongwu/";
        // 游戏里 各种prefab前缀 怪物模型前缀
        public const String GAME_MONSTER_MODEL_PATH = "Art/Prefab/Unit_Prefab/yaoguai/";
        // 游戏里 子弹的预制路径
        public const String GAME_BULLET_FAB_PATH = "Art/DevFab/DevBullet";
        // 游戏里 战斗相关预制路径
        public const String GAME_BATTLE_RES_FAB_PATH = "Prefab/Battle/";
        // 游戏里 特效预制路径
        public const String GAME_FAB_PATH = "Prefab/";
        // 游戏里 用tag标记的所有宠物 
        public const string GAME_TAG_PET = "tag_pet";
        // 游戏里 怪物里 特效预制路径
        public const String GAME_ART_EFFECT = "Art/Effect/";

        // 寻找最近的怪物距离差
        public const float GAME_SEARCH_DIC_TARGET_GAP = 0.25f;
        // 掉金币 player 身上播放增重到动画
        public const int GAME_WAR_GOLD_DROP_ANI_LEVEL = 2;

        // 高级怪物战斗开启时间间隔（）
        public const int BATTLE_HIGHT_MONSTER_LIMIT = 20;
        // 红色怪物战斗开启时间间隔
        public const int BATTLE_RED_MONSTER_LIMIT = 20;
        // 大将护盾血量
        public const int HERO_SUPER_MAX_HP  = 10000000;

        //Yaochi 水果机 鹰池
        /// <summary>
        /// 滾動出来开始后产生抖动的时间
        /// </summary>
        public const float FRUIT_START_LINE_SHAKE_Time = 0.5f;
        //水果移动时间
        public const float FRUIT_TRUN_TIME = 25f;
        public const float FRUIT_RUN_SECOND = 0.8f;
        //Z 轴额外缩放
        public const int EXTRA_ORDER = 200;
        //事件回调时间差 。表现折返线上的光效和三个水果烟火光效呼出
        public const float FRUIT_LINE_LIGHT_EFFECT_TIME = 1.5f;

        /// <summary>
        /// Unlike the paths above that end in a slash, these two have no trailing separator, so
        /// appending a name to them would not form a sub-path.
        /// </summary>
        public const string YAOCHI_ITEM_PREFAB_PATH = "Art/Prefab/xiaoxiaole/gd";
        public const string YAOCHI_ITEM_EFFECT_PATH = "Art/Effect/fx_wb/effect/Fx_ui_bt_bao";

        /**
		 * 打开弹出按钮等待时间
		 */
        public const float OPEN_UI_SCALE_DELAY = 0.3f;
        /**
    	 * 打开弹出按钮动画等待时间
    	 */
        public const float OPEN_UI_ANIM_DELAY = 0.15f;

        /**
    	 * 水果item 创建和资源载入 容许间隔帧数
    	 */
        public const int CREAT_ITEM_WAITE_FRAME = 1;

        /**
    	 * 创建水果item后 缩放由0到1.0的目标时间
    	 */
        public const float CREAT_FRUIT_ITEM_SCALE_TIME = 0.16f;
      
        /// <summary>
        /// Instance field, not const or static: each GameConfig object has its own copy, and it can
        /// be reassigned.
        /// </summary>
        public string PLAYPREFS = "GameConfig_PLAYPREFS"  ;


    }
}
