// Stand-in for the game server (not rebuilt): the commands of account and social jobs (profile, phone, real name, chat, mail, invite, ranks, fund).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The phone a code was last sent to, and that code.</summary>
        public string SmsPhone, SmsCode;
        /// <summary>The player's biggest win in a slot game (by its path: Fruit, Fruitsuper, Fruitgoodlucky) today and
        /// in the last settled day, for the collection ranks.</summary>
        public readonly Dictionary<string, long> ChickBest = new Dictionary<string, long>(), ChickBefore = new Dictionary<string, long>();
        /// <summary>The player's spend in the super fund this period, and the last period's spend and payout.</summary>
        public long FundSpend;
        public (long spend, long got) FundBefore;
        /// <summary>The players this one invited, and how many invites a spin of the invite wheel has not used yet.</summary>
        public readonly List<Account> Invited = new List<Account>();
        public int InvitesUnspent;
        /// <summary>How many of the server's chat lines the player was sent.</summary>
        public int TalksSeen;
        /// <summary>The player's mails as update_user_mail sends them.</summary>
        public readonly List<Dictionary<string, string>> Mails = new List<Dictionary<string, string>>();
        /// <summary>The player's value on each leaderboard (by its type: joy_day, super_week...) this period and
        /// the last; the rich board ranks the gold held.</summary>
        public readonly Dictionary<string, long> RankValues = new Dictionary<string, long>(), RankBefore = new Dictionary<string, long>();
    }

    public sealed partial class Server
    {
        const int ErrorItemNotEnough = 20008, ErrorConditionNotEnough = 1004;
        static readonly Random random = new Random();

        int nextMail = 1;
        /// <summary>The chat lines (update_talk_msg records), in order; each player gets the ones it has not seen.</summary>
        readonly List<Dictionary<string, string>> talks = new List<Dictionary<string, string>>();

        /// <summary>Picks the invite wheel's prize; a test may seed it.</summary>
        public Random SpreadRandom = new Random();

        /// <summary>The invite wheel's wins, newest last (user_name, reward).</summary>
        readonly List<Dictionary<string, string>> spreadLog = new List<Dictionary<string, string>>();

        /// <summary>A new player came through the player's invite (the install's parent id).</summary>
        public void Invite(Account inviter, Account invitee)
        {
            lock (accounts) { inviter.Invited.Add(invitee); inviter.InvitesUnspent++; }
        }

        (string, Dictionary<string, string>[]) InviteStatus(Account player, string reward = "")
        {
            return Block("update_user_invite_status", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id,
                ["spread_cnt"] = player.InvitesUnspent.ToString(), ["spread_total"] = player.Invited.Count.ToString(), ["reward_str"] = reward });
        }

        (string, Dictionary<string, string>[]) SpreadLog()
        {
            return Block("update_user_invite_reward_log", new Dictionary<string, string> { ["id"] = "1",
                ["log"] = System.Text.Json.JsonSerializer.Serialize(spreadLog) });
        }

        /// <summary>A system line (talk_type 1) on the chat.</summary>
        public void Announce(string msg)
        {
            lock (accounts) Talk(null, msg);
        }

        void Talk(Account from, string msg)
        {
            DateTime now = DateTime.Now;
            talks.Add(new Dictionary<string, string> { ["id"] = (talks.Count + 1).ToString(), ["talk_type"] = from == null ? "1" : "2",
                ["sender_id"] = from?.Id ?? "0", ["user_name"] = from?.User["user_name"] ?? "", ["msg"] = msg,
                ["avatar"] = from?.User["avatar"] ?? "", ["avatar_border"] = from?.User["avatar_border"] ?? "", ["head_url"] = from?.User["head_url"] ?? "",
                ["create_time"] = new DateTimeOffset(now).ToUnixTimeSeconds().ToString(), ["create_date"] = now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>The chat lines the player has not been sent yet.</summary>
        (string, Dictionary<string, string>[]) NewTalks(Account player)
        {
            var lines = talks.Skip(player.TalksSeen).Select(t => new Dictionary<string, string>(t)).ToArray();
            player.TalksSeen = talks.Count;
            return Block("update_talk_msg", lines);
        }

        /// <summary>Sends a mail (rewards as "type,item,count;..."); the player gets it with the next login.</summary>
        public void Mail(Account to, string title, string msg, string rewards = "")
        {
            lock (accounts)
                to.Mails.Add(new Dictionary<string, string> { ["id"] = (nextMail++).ToString(), ["user_id"] = to.Id, ["title"] = title, ["msg"] = msg,
                    ["mail_type"] = "1", ["is_read"] = "0", ["rewards"] = rewards, ["is_get"] = "0", ["create_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>The reward of binding a phone or the real name: config 10's gold.</summary>
        static string VerifyReward() { return "1,101," + Row("config", "10")["value"]; }

        Dictionary<string, object> Social(string cmd, Account player, NameValueCollection f)
        {
            var user = player.User;
            switch (cmd)
            {
                case "Index/User/rename":
                    // The rename costs what the client's confirm says: 100000 gold.
                    long gold = long.Parse(user["gold"]);
                    if (gold < 100000) return Reply(1001, "gold not enough");
                    user["gold"] = (gold - 100000).ToString();
                    user["user_name"] = f["user_name"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/User/editUserInfo":
                    user["mark"] = f["mark"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Setting/avatar":
                    user[f["type"] == "1" ? "avatar" : "avatar_border"] = f["id"];
                    return Reply(0, "", Block("update_user", new Dictionary<string, string>(user)));
                case "Index/Setting/sendSms":
                    if (user.TryGetValue("sms_verify", out var v) && v == "1") return Reply(90403, "phone verified");
                    player.SmsPhone = f["phone"];
                    player.SmsCode = random.Next(1000, 10000).ToString();
                    return Reply(0, "", Block("setting_send_sms", new Dictionary<string, string> { ["id"] = player.Id, ["code"] = player.SmsCode }));
                case "Index/Setting/verifySms":
                    if (player.SmsCode == null || f["code"] != player.SmsCode) return Reply(90404, "sms code wrong");
                    user["sms_verify"] = "1";
                    user["phone"] = player.SmsPhone;
                    return Granted(player, VerifyReward(), 1);
                case "Index/Setting/verifyIdcard":
                    user["real_name"] = f["name"];
                    user["id_number"] = f["id"];
                    return Granted(player, VerifyReward(), 1);
                case "Index/Talk/send":
                    // A line costs one horn (item 1101).
                    if (player.Items.GetValueOrDefault(1101) < 1) return Reply(ErrorItemNotEnough, "no horn");
                    player.Items[1101]--;
                    Talk(player, f["msg"]);
                    return Reply(0, "", ItemBlock(player, new[] { 1101 }), NewTalks(player));
                case "Index/Share/share_info":
                    return Reply(0, "", Block("UPDATE_SHARE_DATA", new Dictionary<string, string> { ["id"] = player.Id, ["title"] = user["user_name"],
                        ["content"] = user.GetValueOrDefault("mark", ""), ["titleurl"] = Url + "invite/" + player.Id, ["imageurl"] = "",
                        ["share_url"] = Url + "invite/" + player.Id, ["qr_image_url"] = "" }));
                case "Index/Invite/spread_list":
                    return Reply(0, "", Block("update_user_invite_share", player.Invited.Select(a => new Dictionary<string, string> { ["id"] = a.Id,
                        ["user_id"] = player.Id, ["invite_uid"] = a.Id, ["task_finish"] = "1", ["user_name"] = a.User["user_name"], ["vip"] = a.User["vip"],
                        ["avatar"] = a.User["avatar"], ["avatar_border"] = a.User["avatar_border"], ["head_url"] = a.User["head_url"] }).ToArray()),
                        InviteStatus(player), SpreadLog());
                case "Index/Invite/spread_reward":
                {
                    // A spin takes three invites and wins one of the wheel's prizes (share row 1, reward2).
                    if (player.InvitesUnspent < 3) return Reply(ErrorConditionNotEnough, "three invites needed");
                    player.InvitesUnspent -= 3;
                    var prizes = Rows("share").First(r => r["key"] == "1")["reward2"].Split(';');
                    string prize = prizes[SpreadRandom.Next(prizes.Length)];
                    spreadLog.Add(new Dictionary<string, string> { ["user_name"] = user["user_name"], ["reward"] = prize });
                    return Granted(player, prize, 1, InviteStatus(player, prize), SpreadLog());
                }
                case "Index/Mail/Read":
                {
                    var read = player.Mails.Where(m => m["id"] == f["mail_ids"]).ToArray();
                    foreach (var m in read) m["is_read"] = "1";
                    return Reply(0, "", Block("update_user_mail", read.Select(m => new Dictionary<string, string>(m)).ToArray()));
                }
                case "Index/Mail/Getreward":
                {
                    var claimed = player.Mails.Where(m => (f["mail_id"] == "0" || m["id"] == f["mail_id"]) && m["is_get"] == "0").ToArray();
                    foreach (var m in claimed) m["is_get"] = m["is_read"] = "1";
                    return Granted(player, string.Join(";", claimed.Select(m => m["rewards"])), 1,
                        Block("update_user_mail", claimed.Select(m => new Dictionary<string, string>(m)).ToArray()));
                }
                case "Index/Mail/delete":
                    // What the client counts collected goes: claimed, or with no reward (MailVo.IsGetReadWard).
                    player.Mails.RemoveAll(m => (f["mail_id"] == "0" || m["id"] == f["mail_id"]) && (m["is_get"] == "1" || m["rewards"] == ""));
                    return Reply(0, "");
                case "Index/Fruit/chickFruitRank":
                    return ChickRank(player, "Fruit", "USER_CHICK_FRUIT_BEFORE_RANK", "USER_CHICK_FRUIT_RANK_SELF");
                case "Index/Fruitsuper/chickFruitRank":
                    return ChickRank(player, "Fruitsuper", "UPDATE_SUPER_CHICK_FRUIT_BEFORE_RANK", "UPDATE_SUPER_FRUIT_RANK_SELF");
                case "Index/Fruitgoodlucky/chickFruitRank":
                    return ChickRank(player, "Fruitgoodlucky", "GOOD_LUCKY_CHICK_FRUIT_BEFORE_RANK", "GOOD_LUCKY_CHICK_FRUIT_RANK_SELF");
                case "Index/Fruitsuper/superFundRank":
                {
                    // The pool is this period's spend; each spender's share of it is the spend's part of the whole.
                    long pool = accounts.Values.Sum(a => a.FundSpend);
                    var rows = accounts.Values.Where(a => a.FundSpend > 0).OrderByDescending(a => a.FundSpend).Select((a, i) => new Dictionary<string, string> {
                        ["id"] = a.Id, ["user_id"] = a.Id, ["rank"] = (i + 1).ToString(), ["all_spend_gold"] = a.FundSpend.ToString(),
                        ["get_coin_rate"] = ((double)a.FundSpend / pool).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        ["user_name"] = a.User["user_name"], ["vip"] = a.User["vip"], ["avatar"] = a.User["avatar"],
                        ["avatar_border"] = a.User["avatar_border"], ["head_url"] = a.User["head_url"] }).ToArray();
                    return Reply(0, "", Block("SUPER_FUND_RANK", rows),
                        Block("SUPER_FUND_RANK_SELF", new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id, ["all_spend_gold"] = player.FundSpend.ToString() }),
                        Block("SUPER_FUND_NUM", new Dictionary<string, string> { ["id"] = "1", ["name"] = "super_fund", ["bet_val"] = pool.ToString() }));
                }
                case "Index/Fruitsuper/beforeFundRank":
                    return Reply(0, "", Block("SUPER_FUND_BEFORE_RANK", accounts.Values.Where(a => a.FundBefore.spend > 0)
                        .OrderByDescending(a => a.FundBefore.spend).Select((a, i) => new Dictionary<string, string> {
                            ["id"] = a.Id, ["user_id"] = a.Id, ["rank"] = (i + 1).ToString(), ["user_name"] = a.User["user_name"], ["vip"] = a.User["vip"],
                            ["all_spend_gold"] = a.FundBefore.spend.ToString(), ["get_coin_num"] = a.FundBefore.got.ToString() }).ToArray()));
                case "Index/Rank/index":
                {
                    string type = f["type"] ?? "";
                    string key = type.StartsWith("super_") ? "SUPER_RANK_" + type.Substring(6).ToUpper() : "USER_RANK_" + type.ToUpper();
                    Func<Account, long> now = a => type == "rich" ? long.Parse(a.User["gold"]) : a.RankValues.GetValueOrDefault(type);
                    Func<Account, long> before = a => a.RankBefore.GetValueOrDefault(type);
                    var self = new Dictionary<string, string> { ["id"] = player.Id, ["val"] = now(player).ToString(), ["before_val"] = before(player).ToString() };
                    return Reply(0, "", Block(key, RankRows(now)), Block(key + "_BEFORE", RankRows(before)), Block(key + "_SELF", self));
                }
            }
            return null;
        }

        /// <summary>A collection rank: the last settled day's biggest wins, highest first, each with the reward of its
        /// place (the rank_play_day row, the last one past its end), and the player's own biggest win today.</summary>
        Dictionary<string, object> ChickRank(Account player, string game, string key, string selfKey)
        {
            DateTime yesterday = DateTime.Today.AddDays(-1);
            string day = yesterday.ToString("yyyy-MM-dd"), timeKey = new DateTimeOffset(yesterday).ToUnixTimeSeconds().ToString();
            var rows = accounts.Values.Where(a => a.ChickBefore.GetValueOrDefault(game) > 0).OrderByDescending(a => a.ChickBefore[game]).Select((a, i) =>
            {
                var rewards = Rows("rank_play_day");
                string[] reward = rewards[Math.Min(i, rewards.Count - 1)]["item_reward"].Split(',');
                return new Dictionary<string, string> { ["id"] = a.Id, ["user_id"] = a.Id, ["max_win_gold"] = a.ChickBefore[game].ToString(),
                    ["time_key"] = timeKey, ["date_time"] = day, ["rank"] = (i + 1).ToString(), ["user_name"] = a.User["user_name"],
                    ["avatar"] = a.User["avatar"], ["avatar_border"] = a.User["avatar_border"], ["vip"] = a.User["vip"], ["head_url"] = a.User["head_url"],
                    ["sign"] = "1", ["game_type"] = game, ["reward_item"] = reward[1], ["reward_item_num"] = reward[2] };
            }).ToArray();
            long best = player.ChickBest.GetValueOrDefault(game);
            var self = new Dictionary<string, string> { ["id"] = player.Id, ["user_id"] = player.Id, ["val"] = best.ToString(),
                ["max_win_gold"] = best.ToString(), ["date_time"] = DateTime.Today.ToString("yyyy-MM-dd") };
            return Reply(0, "", Block(key, rows), Block(selfKey, self));
        }

        /// <summary>The players with a value above 0, highest first, as the rank records the client reads.</summary>
        Dictionary<string, string>[] RankRows(Func<Account, long> value)
        {
            return accounts.Values.Where(a => value(a) > 0).OrderByDescending(value).Select((a, i) => new Dictionary<string, string> {
                ["id"] = a.Id, ["user_id"] = a.Id, ["val"] = value(a).ToString(), ["rank"] = (i + 1).ToString(),
                ["user_name"] = a.User["user_name"], ["avatar"] = a.User["avatar"], ["avatar_border"] = a.User["avatar_border"],
                ["vip"] = a.User["vip"], ["mark"] = a.User.GetValueOrDefault("mark", ""), ["head_url"] = a.User["head_url"] }).ToArray();
        }
    }
}
