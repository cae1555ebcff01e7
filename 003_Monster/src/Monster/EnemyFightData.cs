/*
 * Plain data record for one fighting enemy: two speed values, an attack range defaulting to 0.5,
 * attack power, hit points, gold cost and drop settings, prefab path, identifiers and skill
 * configuration.
 */
using UnityEngine;
using FrameWork.Core;
namespace Monster
{
	public class EnemyFightData
	{
		public float effect_hight;
		public float speed;
		public float move_speed;
		public float atk_distance = 0.5f;
		public long atkPower;
		public int spend_gold;
		public bool isGoldDrop;
		public string prefabPath;
		public long hp;
		public int hp_bet;
		public int drop_bet;
		public float hp_bar_height;
		public bool isFar;
		public string monsterOnlyid = string.Empty;
		public string monster_id;
		public int skill_id;
		public AppSettings.GameConfigSkillBaseSetting skillConf;
	}
}
