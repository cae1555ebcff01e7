/*
 * Turns game events into sound playback through the AudioManager singleton, using static methods
 * that keep no state between calls. Most methods pass a fixed sound id, either an E_SoundId value
 * or a plain int, straight to playSound. A few choose the id first: by list position, by level, by
 * monster type or by hero id. dropGold also starts a vibration pattern unless SettingCtrl.offShake
 * or SettingCtrl.offBattery is set.
 */
namespace Monster{
using FrameWork;
using System.Collections.Generic;

public class GameAudio
    {
        public static void playFruitEnd(int index)
        {
             // The five ids are rebuilt on every call and picked by position, so index must be 0
             // to 4. For example, 0 plays id35 and 4 plays id39. Any other value makes the List
             // indexer throw ArgumentOutOfRangeException before any sound plays.
             List<E_SoundId> ids = new List<E_SoundId>();
             ids.Add(E_SoundId.id35);
             ids.Add(E_SoundId.id36);
             ids.Add(E_SoundId.id37);
             ids.Add(E_SoundId.id38);
             ids.Add(E_SoundId.id39);
             Singleton<AudioManager>.Self.playSound(ids[index]);
        }
        public static void playJoyConditionAudio(int lv)
        {
            // Starting at gamut_1 makes it the fallback. lv 1 to 12 selects the matching gamut, so
            // lv 7 gives gamut_7. Values of 0, negatives, or 13 and above match no case and still
            // play gamut_1.
            E_SoundId id = E_SoundId.playground_gamut_1;
            switch (lv) {
                case 1:
                    id = E_SoundId.playground_gamut_1;
                    break;
                case 2:
                    id = E_SoundId.playground_gamut_2;
                    break;
                case 3:
                    id = E_SoundId.playground_gamut_3;
                    break;
                case 4:
                    id = E_SoundId.playground_gamut_4;
                    break;
                case 5:
                    id = E_SoundId.playground_gamut_5;
                    break;
                case 6:
                    id = E_SoundId.playground_gamut_6;
                    break;
                case 7:
                    id = E_SoundId.playground_gamut_7;
                    break;
                case 8:
                    id = E_SoundId.playground_gamut_8;
                    break;
                case 9:
                    id = E_SoundId.playground_gamut_9;
                    break;
                case 10:
                    id = E_SoundId.playground_gamut_10;
                    break;
                case 11:
                    id = E_SoundId.playground_gamut_11;
                    break;
                case 12:
                    id = E_SoundId.playground_gamut_12;
                    break;
            }
           Singleton<AudioManager>.Self.playSound(id);
        }
         /// <summary>
         /// BOSS出现
         /// </summary>
        public static void playBossShowing() {
            // Passes a plain int sound id rather than an E_SoundId value, as every method below
            // also does.
            Singleton<AudioManager>.Self.playSound(7);
        }
         /// <summary>
         /// BOSS死亡
         /// </summary>
         public static void playBossDie()
         {
             Singleton<AudioManager>.Self.playSound(8);
         }

         /// <summary>
         /// 怪物死亡(1为301音效，其他为8音效)
         /// </summary>
         public static void playMonsterDie(int type)
         {
             // Only type 1 selects sound 301. Every other value, including 0 and negatives, plays
             // sound 8, which is the same id playBossDie uses.
             if (type == 1)
             {
                 Singleton<AudioManager>.Self.playSound(301);
             }
             else
             {
                 Singleton<AudioManager>.Self.playSound(8);
             }
         }
/// <summary>
/// 大转盘奖励
/// </summary>
        public static void playBigTurnPlat()
        {
            Singleton<AudioManager>.Self.playSound(9);
        }
/// <summary>
/// 怪物掉落
/// </summary>
        public static void dropGold() {
            Singleton<AudioManager>.Self.playSound(10);
            // The sound always plays first. The vibration is skipped when either setting is on, so
            // both flags must be false for VibratePattern to run.
            if(Controller<SettingCtrl>.Self.offShake || Controller<SettingCtrl>.Self.offBattery)
            {
                return;
            }
            Vibration.VibratePattern();
        }
         /// <summary>
         /// 条件不足
         /// </summary> 
        public static void conditionNoEnough() {
            Singleton<AudioManager>.Self.playSound(15);
        }
         /// <summary>
         /// 获取
         /// </summary> 
        public static void getItem()
        {
            Singleton<AudioManager>.Self.playSound(16);
        }
         /// <summary>
         /// 金鸡
         /// </summary> 
        public static void GodBird()
        {
            Singleton<AudioManager>.Self.playSound(17);
        }
        /// <summary>
        /// 果汁胜利
        /// </summary> 
        public static void JoyWin()
        {
            Singleton<AudioManager>.Self.playSound(18);
        }
        /// <summary>
        /// 购买炮台声音
        /// </summary> 
        public static void PetBuy(){
            Singleton<AudioManager>.Self.playSound(104);
        }
        /// <summary>
        /// 合并炮台声音
        /// </summary> 
        public static void PetMerger(){
            Singleton<AudioManager>.Self.playSound(105);
        }
        /// <summary>
        /// 解锁炮台
        /// </summary> 
        public static void UnlockPet(){
            Singleton<AudioManager>.Self.playSound(106);
        }
        /// <summary>
        /// 特工上场
        /// </summary> 
        public static void BattleHeroAttack(int hero_id){
            // Hero ids 20001 to 20007 each map to their own sound, and any other id matches no
            // case and plays nothing. The ids do not follow hero order: 20001 gives 207 and 20002
            // gives 201.
            switch (hero_id)
            {
                case 20001:                    
                    Singleton<AudioManager>.Self.playSound(207);
                    break;
                case 20002:
                    Singleton<AudioManager>.Self.playSound(201);
                    break;
                case 20003:
                    Singleton<AudioManager>.Self.playSound(203);
                    break;
                case 20004:
                    Singleton<AudioManager>.Self.playSound(209);
                    break;
                case 20005:
                    Singleton<AudioManager>.Self.playSound(213);
                    break;
                case 20006:
                    Singleton<AudioManager>.Self.playSound(211);
                    break;
                case 20007:
                    Singleton<AudioManager>.Self.playSound(205);
                    break;
            }
        }
        /// <summary>
        /// 特工技能
        /// </summary> 
        public static void BattleHeroAttackSkill(int hero_id)
        {
            // Mirrors BattleHeroAttack case for case, with each sound id one higher: 207 becomes
            // 208 and 201 becomes 202. A hero added to only one of the two switches stays silent
            // for the other event.
            switch (hero_id)
            {
                case 20001:
                    Singleton<AudioManager>.Self.playSound(208);
                    break;
                case 20002:
                    Singleton<AudioManager>.Self.playSound(202);
                    break;
                case 20003:
                    Singleton<AudioManager>.Self.playSound(204);
                    break;
                case 20004:
                    Singleton<AudioManager>.Self.playSound(210);
                    break;
                case 20005:
                    Singleton<AudioManager>.Self.playSound(214);
                    break;
                case 20006:
                    Singleton<AudioManager>.Self.playSound(212);
                    break;
                case 20007:
                    Singleton<AudioManager>.Self.playSound(206);
                    break;
            }
        }
    }
}
