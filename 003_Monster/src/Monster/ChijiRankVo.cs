/*
 * Reads one ranking row for ChijiRankModel: user and period keys, rank, display data, reward item
 * and the spend and coin figures. The last step of read hands the instance to
 * ChijiRankModel.addData, so each call adds an entry to that model.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Monster
{
    public class ChijiRankVo : FrameWork.BaseVo
    {
        public int id;
        public int user_id;
        /// <summary>
        /// Several values that look numeric (maxWInGold, vipNum, isGetReward, rewardItemNum) are
        /// kept as the raw strings read, so any arithmetic on them needs parsing first.
        /// </summary>
        public string maxWInGold;
        public long timeKey;
        public string dateTime;
        public int rankNum;
        public string userName;
        public string avatar;
        public string avatarBorder;
        public string vipNum;
        public string sign;
        public string headUrl;
        public string isGetReward;
        public string gameType;
        public int rewardItemId;
        public string rewardItemNum;
        public long all_spend_gold;
        public long get_coin_num;
        public float get_coin_rate;

        public ChijiRankVo() : base()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            id = getInt("id",id);
            user_id =getInt("user_id",user_id);
            maxWInGold = getStr("max_win_gold",maxWInGold);
            timeKey = getLong("time_key",timeKey);
            dateTime = getStr("date_time",dateTime);
            rankNum = getInt("rank",rankNum);
            userName = getStr("user_name",userName);
            avatar = getStr("avatar",avatar);
            avatarBorder = getStr("avatar_border",avatarBorder);
            vipNum = getStr("vip",vipNum);
            sign = getStr("sign",sign);
            headUrl = getStr("head_url",headUrl);
            isGetReward = getStr("is_get_reward",isGetReward);
            gameType = getStr("game_type",gameType);
            // The key is reward_item, not reward_item_id.
            rewardItemId = getInt("reward_item",rewardItemId);
            rewardItemNum = getStr("reward_item_num",rewardItemNum);

            all_spend_gold = getLong("all_spend_gold",all_spend_gold);
            get_coin_num = getLong("get_coin_num",get_coin_num);
            get_coin_rate = getFloat("get_coin_rate",get_coin_rate);
            // Runs after every field is set, so the model receives a fully filled row.
            FrameWork.Model<ChijiRankModel>.Self.addData(this);
        }
    }
}
