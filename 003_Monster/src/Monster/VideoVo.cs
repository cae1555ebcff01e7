/*
 * Holds a user's daily video counters; read fills six fields from the raw data.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
	public class VideoVo : BaseVo
	{
		public string timeDay;
		public int playCount;
		public int playFightCount;
		public int petVideoCount;
		public int specialVideoCount;
		public int unlockPetId;

		public VideoVo()
		{
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			// Defaults are fixed literals, string.Empty or 0, not the fields' current values.
			// time_key feeds timeDay, and reward_unlock_pet_id feeds unlockPetId.
			timeDay = this.getStr("time_key", string.Empty);
			playCount = this.getInt("play_count", 0);
			playFightCount = this.getInt("play_fight_count", 0);
			petVideoCount = this.getInt("pet_video_count", 0);
			specialVideoCount = this.getInt("special_video_count", 0);
			unlockPetId = this.getInt("reward_unlock_pet_id", 0);
		}
	}

}
