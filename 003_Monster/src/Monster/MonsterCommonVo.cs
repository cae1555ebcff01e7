/*
 * Parses one monster's battle data: ids, drop and consume gold, levels, tax ratio and absolute hp,
 * plus rs_ fields that carry a reward result computed by the server. read fills id and monster_id
 * first. The rest is read inside a try block that turns any exception into one generic exception.
 * isReward reports the server's reward result.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;

namespace Monster
{
	public class MonsterCommonVo : BaseGameVo
	{
		public string monster_id;
		public long base_drop_gold;
		public int drop_timer;
		public string parent_monster_id = string.Empty;
		public string drop_soul;
		public long base_consume_gold;
		public string only_id;

		public string game_result = string.Empty;

		public int kowing;
		public int id;
		public int level;
		public int child_level;
		public int second;
		public int bet_drop_item_normal;
		public string common_type;
		public float effect_hight;
		public double all_tax_par;

		public int defaultDieWeaponLevel;
		public int is_child_level_last;
		public bool isMake;

		public int is_relive_monster;

		public long absHp;

		//服务端快速算奖后增加的返回的奖励属性
		public long rs_rate;
		public int rs_reward;
		public long rs_reward_view_gold;
		public long rs_real_spend_gold;
		public int rs_weapon_level;

		public MonsterCommonVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			id = getInt ("id", id);
			monster_id = getStr ("monster_id", monster_id);
			// base_drop_gold is a long but is read with getInt, and 0 is passed instead of its
			// prior value.
			base_drop_gold = getInt ("base_drop_gold", 0);
			try {
				drop_timer = getInt ("drop_timer", drop_timer);
				drop_soul = getStr ("drop_soul", "0");
				base_consume_gold = getInt ("base_consume_gold", 0);
				only_id = getStr ("only_id", only_id);
				kowing = getInt ("kowing", 0);
				bet_drop_item_normal = getInt ("bet_drop_item_normal", 0);
				level = getInt ("level", 0);
				child_level = getInt ("child_level", 0);
				second = getInt ("second", 0);
				is_child_level_last = getInt ("is_child_level_last", 0);
				// isMake and defaultDieWeaponLevel are reset to false and -1 on every read; they
				// are not taken from the data.
				isMake = false;
				common_type = getStr ("common_type", common_type);
				is_relive_monster = getInt ("is_relive_monster", is_relive_monster);
				defaultDieWeaponLevel = -1;
				all_tax_par = getDouble ("all_tax_par", all_tax_par);
				absHp = getLong ("absHp", absHp);
				parent_monster_id = getStr ("parent_monster_id", parent_monster_id);

				// game_result is read only when kowing is 605 or 403. For any other kowing it
				// keeps whatever it held before.
				if (kowing == 605 || kowing == 403) {
					game_result = getStr ("game_result", game_result);
				}
					
				rs_rate = getLong ("rs_rate", 0);
				rs_reward = getInt ("rs_reward", 0);
				rs_reward_view_gold = getLong ("rs_reward_view_gold", 0);
				rs_real_spend_gold = getLong ("rs_real_spend_gold", 0);
				rs_weapon_level = getInt ("rs_weapon_level", 0);

			} catch (Exception) {
				// Any failure in the block above surfaces as this single exception type and
				// message.
				throw new Exception ("error@heihei");
			}
		}

		public bool isReward(int weapon_level){
			// True only when rs_reward equals 1; any other value, including 0, gives false.
			return rs_reward == 1;
		}
			
	}
}
