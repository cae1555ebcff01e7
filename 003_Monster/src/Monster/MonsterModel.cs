/*
 * Builds the combat stats for one monster. Most fields are copied from that monster's config row.
 * Hit points are the monster's hp_bet times the stage row's queue1, scaled by an hp_rate picked
 * from the current common type held by MonsterCommonModel. A skill config is attached only when
 * the monster has a skill.
 */
using UnityEngine;
using FrameWork;
using AppSettings;

namespace Monster
{
	public class MonsterModel:Model<MonsterModel>
    {
		//根据stageLevel创建怪物
		public EnemyFightData makeEnemyData(int monster_id,int stage_level)
        {
			// Stage-monster config rows 1, 2 and 3 supply the rate for the three known type
			// strings. Any other type, including null, leaves hit points unscaled at 1.
			float monster_rate = 1;
			switch(Model<MonsterCommonModel>.Self.currCommonType){
			case "MONSTER_TYPE_NORMAL":
				monster_rate = GameConfigStageMonsterSettings.Get(1).hp_rate;
				break;
			case "MONSTER_TYPE_HIGHT":
				monster_rate = GameConfigStageMonsterSettings.Get(2).hp_rate;
				break;
			case "MONSTER_TYPE_RED":
				monster_rate = GameConfigStageMonsterSettings.Get(3).hp_rate;
				break;
			default:
				monster_rate = 1;
				break;
			}

			GameConfigMonsterSetting monster_config = AppSettings.GameConfigMonsterSettings.Get(monster_id);
			EnemyFightData monster_data = new EnemyFightData ();
			monster_data.move_speed = monster_config.move_speed;
			monster_data.speed = monster_config.speed;
			monster_data.atkPower = monster_config.npc_atk;
			monster_data.spend_gold = monster_config.gold;
			monster_data.isGoldDrop = monster_config.is_gold_drop == 1;
			monster_data.hp_bet = monster_config.hp_bet;

			GameConfigStageCommonSetting bossSettings = GameConfigStageCommonSettings.Get(stage_level);
			// hp_bet is parsed back from its text form and multiplied by the stage's queue1 text;
			// hp_bet 5 and queue1 "2000" give 10000. A negative product, as from a long overflow,
			// is replaced by 1000000000.
			monster_data.hp = long.Parse(monster_data.hp_bet + string.Empty) * long.Parse(bossSettings.queue1); 
			if (monster_data.hp < 0){
				monster_data.hp = 1000000000;
			}
            monster_data.hp_bar_height = monster_config.high;
            monster_data.atk_distance = monster_config.atk_distance;
            monster_data.isFar = monster_config.atk_type == 2;
            monster_data.skill_id = monster_config.skill;
            monster_data.speed = monster_config.speed;
            monster_data.monster_id = monster_id + string.Empty;
			// Scaling runs after the negative check, so the fallback is scaled too. With rate 1.5
			// the 10000 above becomes 15000, and the cast drops any fraction.
			monster_data.hp = (long)(monster_data.hp * monster_rate);
            monster_data.effect_hight = monster_config.effect_hight;
            if (monster_data.skill_id != 0)
                monster_data.skillConf = GameConfigSkillBaseSettings.Get(monster_data.skill_id);

			return monster_data;
		}
    }
}
