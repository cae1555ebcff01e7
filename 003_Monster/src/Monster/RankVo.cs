/*
 * Parses a leaderboard response: a type, a rank JSON array turned into rankData rows, and a my
 * JSON string holding the player's own rank and score. The gold board reads a gold value per row.
 * Every other type reads rank_val, rank_date and is_reward instead.
 */
using FrameWork;
using System.Collections.Generic;
using LitJson;

namespace Monster
{
	/// <summary>
	/// One row class serves both board kinds; fields the current board does not fill stay null or
	/// 0.
	/// </summary>
	public class rankData{
		public string user_id;
		public string rankVal;
		public string rankDate;
		public int isReward;
		public string userName;
		public string avatar;
		public string avatarBorder;
		public string vipNum;
		public string sign;
		public string headUrl;
		public string gold;

		public rankData(){}
	}

	public class RankVo : BaseVo
	{
		public string type;
		public List<rankData> ranks;
		public string myRankStr;
		public string myRank;
		public string myScore;

		public RankVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			type = getStr ("type", type);
			LitJson.JsonData rank = getJson ("rank", null);
			// ranks is replaced only when the array has items, so an empty array leaves the list
			// from the previous read in place.
			if (rank.IsArray && rank.Count > 0) {
				ranks = new List<rankData> ();
				if (type == "gold") {
					for (int i = 0; i < rank.Count; i++) {
						rankData rankVo = new rankData ();
						rankVo.user_id = rank [i]["user_id"].ToString ();
						rankVo.gold = rank [i]["gold"].ToString ();
						rankVo.userName = rank [i]["user_name"].ToString ();
						rankVo.avatar = rank [i]["avatar"].ToString ();
						rankVo.avatarBorder = rank [i]["avatar_border"].ToString ();
						rankVo.vipNum = rank [i]["vip"].ToString ();
						rankVo.sign = rank [i]["mark"].ToString ();
						rankVo.headUrl = rank [i]["head_url"].ToString ();
						ranks.Add (rankVo);
					}
				} else {
					for (int i = 0; i < rank.Count; i++) {
						rankData rankVo = new rankData ();
						rankVo.user_id = rank [i]["user_id"].ToString ();
						rankVo.rankVal = rank [i]["rank_val"].ToString ();
						rankVo.rankDate = rank [i]["rank_date"].ToString ();
						// is_reward must be int text; every other row value is kept as a string
						// through ToString.
						rankVo.isReward = int.Parse (rank [i] ["is_reward"].ToString ());
						rankVo.userName = rank [i]["user_name"].ToString ();
						rankVo.avatar = rank [i]["avatar"].ToString ();
						rankVo.avatarBorder = rank [i]["avatar_border"].ToString ();
						rankVo.vipNum = rank [i]["vip"].ToString ();
						rankVo.sign = rank [i]["mark"].ToString ();
						rankVo.headUrl = rank [i]["head_url"].ToString ();
						ranks.Add (rankVo);
					}
				}
			}

			myRankStr = getStr("my", myRankStr);
			// The my value is itself JSON text, parsed again here, and must contain rank and score
			// keys.
			LitJson.JsonData my = LitJson.JsonMapper.ToObject (myRankStr);
			myRank = my ["rank"].ToString ();
			myScore = my ["score"].ToString ();
		}
	}
}
