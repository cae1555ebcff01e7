// Stand-in for the game server (not rebuilt): the commands of economy jobs (bag, shop, payment, packs, month card, VIP, auction, red-packet exchange).
// Prices, rewards and limits are read from the client's own settings tables (003_Monster/Resources/GameConfig).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Bag items by item id (update_user_item).</summary>
        public readonly Dictionary<int, long> Items = new Dictionary<int, long>();
        /// <summary>Buy counts by cnt_type ("shop_&lt;id&gt;", "relief"): { today's count, total count, first buy of the day (unix s) }.</summary>
        public readonly Dictionary<string, long[]> Counts = new Dictionary<string, long[]>();
        /// <summary>The month cards (update_user_month_card): expire_date1/2 and reward_date1/2, as client day numbers.</summary>
        public readonly Dictionary<string, string> MonthCard = new Dictionary<string, string>();
        /// <summary>Ticket exchanges: today's count by ShopStore id, and every exchange (REDPACK_SWAP_HISTORY records).</summary>
        public readonly Dictionary<int, int> Swaps = new Dictionary<int, int>();
        public readonly List<Dictionary<string, string>> SwapHistory = new List<Dictionary<string, string>>();
        /// <summary>Real-money orders by recharge id: the product and whether the payment provider says it is paid.</summary>
        public readonly Dictionary<string, (int product, bool paid, bool done)> Orders = new Dictionary<string, (int, bool, bool)>();
    }

    public sealed partial class Server
    {
        int nextOrder = 1;
        /// <summary>The auction house's listings by id (update_market_sale_items records), every player's.</summary>
        public readonly Dictionary<int, Dictionary<string, string>> Auctions = new Dictionary<int, Dictionary<string, string>>();
        int nextListing = 1;

        /// <summary>Puts a listing of the player's items up for sale (as Index/Auction/add does).</summary>
        public Dictionary<string, string> ListForSale(Account seller, int item, long count, long price, string desc)
        {
            int id = nextListing++;
            return Auctions[id] = new Dictionary<string, string> { ["id"] = id.ToString(), ["long_id"] = (100000 + id).ToString(),
                ["user_id"] = seller.Id, ["user_name"] = seller.User["user_name"], ["item_id"] = item.ToString(), ["count"] = count.ToString(),
                ["price"] = price.ToString(), ["desc"] = desc ?? "", ["add_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["down_time"] = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") };
        }

        /// <summary>The payment provider's notice that an order is paid. Nothing but a test calls it: a payment
        /// is never made here, so Index/Shop/Payfinish refuses every other order.</summary>
        public void MarkPaid(string rechargeId)
        {
            lock (accounts)
                foreach (var a in accounts.Values)
                    if (a.Orders.TryGetValue(rechargeId, out var o)) a.Orders[rechargeId] = (o.product, true, o.done);
        }

        Dictionary<string, object> Economy(string cmd, Account player, NameValueCollection f)
        {
            switch (cmd)
            {
                case "Index/Shop/Pay":
                {
                    var row = Row("shop_recharge", f["product_id"]);
                    if (row == null) return Reply(20003, "no product");
                    if (!string.IsNullOrEmpty(f["pay_type"]))
                    {
                        // Real money: an order the payment SDK pays; the client finishes it with Payfinish.
                        string id = (nextOrder++).ToString();
                        player.Orders[id] = (int.Parse(row["ID"]), false, false);
                        // The pay data is a placeholder: appid and mch_id are fixed strings, and
                        // the order id is reused as prepay id, nonce and both signs. WeChat Pay
                        // expects the registered app and merchant ids and a signature computed
                        // over the fields. Alipay likewise expects a signed order string, not
                        // "order=…&total=…". So neither SDK can complete these orders, and they
                        // become paid only through MarkPaid.
                        var payInfo = f["pay_type"] == "2"
                            ? Block("WECHAT_PAY_COMMAND_DATA", new Dictionary<string, string> { ["id"] = player.Id, ["appid"] = "app", ["mch_id"] = "mch",
                                ["prepay_id"] = id, ["nonce_str"] = id, ["timestamp"] = Now().ToString(), ["package"] = "Sign=WXPay", ["sign"] = id, ["sign2"] = id })
                            : Block("ALI_PAY_COMMAND_DATA", new Dictionary<string, string> { ["id"] = player.Id, ["pay_info"] = "order=" + id + "&total=" + row["money2"] });
                        return Reply(0, "", payInfo, Block("update_recharge_orderid", new Dictionary<string, string> { ["id"] = player.Id, ["recharge_id"] = id }));
                    }
                    string payType = row["pay_type"];
                    string key = payType == "1" ? "gold" : payType == "2" ? "diamonds" : null;
                    if (key == null) return Reply(10010, "not for sale");
                    long cost = Num(row[payType == "1" ? "cost_coin" : "cost_diamond"]);
                    if (long.Parse(player.User[key]) < cost) return Reply(payType == "1" ? 1001 : 1002, "too little");
                    string err = CountBuy(player, "shop_" + row["ID"], row);
                    if (err != null) return Reply(err == "day" ? 10009 : 10008, "limit");
                    player.User[key] = (long.Parse(player.User[key]) - cost).ToString();
                    return Granted(player, row["reward"], 1, Block("update_user_cnt", CountRecord(player, "shop_" + row["ID"])));
                }
                case "Index/Shop/Buy":
                {
                    var row = Row("item_base", f["item_id"]);
                    if (row == null) return Reply(20006, "no item");
                    long count = Math.Max(1, Num(f["item_count"]));
                    long cost = Num(row["cost_diamond"]) * count;
                    if (long.Parse(player.User["diamonds"]) < cost) return Reply(1002, "too few diamonds");
                    player.User["diamonds"] = (long.Parse(player.User["diamonds"]) - cost).ToString();
                    return Granted(player, "1," + row["ID"] + "," + count, 1);
                }
                case "Index/Shop/useitem":
                {
                    int item = (int)Num(f["item_id"]);
                    if (!player.Items.TryGetValue(item, out var n) || n <= 0) return Reply(20008, "no item left");
                    player.Items[item] = n - 1;
                    return Reply(0, "", ItemBlock(player, new[] { item }));
                }
                case "Index/Event/yk_reward":
                {
                    var row = Row("shop_monthcard", f["yk_id"]);
                    if (row == null) return Reply(-2, "no card");
                    string n = row["ID"] == "310001" ? "1" : "2";
                    long today = Today();
                    if (!CardValid(player, n)) return Reply(1004, "no card");
                    if (Num(player.MonthCard.GetValueOrDefault("reward_date" + n)) >= today) return Reply(1004, "claimed today");
                    player.MonthCard["reward_date" + n] = today.ToString();
                    return Granted(player, row["reward"], 1, MonthCardBlock(player));
                }
                case "Index/Auction/get":
                    return Reply(0, "", Block("update_market_sale_items", Auctions.Values.Select(r => new Dictionary<string, string>(r)).ToArray()));
                case "Index/Auction/add":
                {
                    int item = (int)Num(f["item_id"]);
                    long count = Num(f["item_count"]);
                    if (Num(player.User["vip"]) < 7) return Reply(30001, "vip");
                    if (Auctions.Values.Count(r => r["user_id"] == player.Id) >= 5) return Reply(30002, "full");
                    if (count <= 0 || !player.Items.TryGetValue(item, out var n) || n < count) return Reply(20008, "too few");
                    player.Items[item] = n - count;
                    var listing = ListForSale(player, item, count, Num(f["price"]), f["desc"]);
                    return Reply(0, "", ItemBlock(player, new[] { item }), Block("update_user_sale_items", new Dictionary<string, string>(listing)));
                }
                case "Index/Auction/pay":
                {
                    if (!Auctions.TryGetValue((int)Num(f["id"]), out var listing)) return Reply(30005, "no listing");
                    if (listing["user_id"] == player.Id) return Reply(30005, "own listing");
                    long price = Num(listing["price"]);
                    if (Num(player.User["gold"]) < price) return Reply(1001, "too little gold");
                    Auctions.Remove(int.Parse(listing["id"]));
                    player.User["gold"] = (Num(player.User["gold"]) - price).ToString();
                    var seller = accounts.Values.First(a => a.Id == listing["user_id"]);
                    seller.User["gold"] = (Num(seller.User["gold"]) + price).ToString();
                    return Granted(player, "1," + listing["item_id"] + "," + listing["count"], 1);
                }
                case "Index/Auction/down":
                {
                    if (!Auctions.TryGetValue((int)Num(f["id"]), out var listing) || listing["user_id"] != player.Id) return Reply(30004, "not own");
                    Auctions.Remove(int.Parse(listing["id"]));
                    int item = int.Parse(listing["item_id"]);
                    player.Items[item] = (player.Items.TryGetValue(item, out var n) ? n : 0) + Num(listing["count"]);
                    return Reply(0, "", ItemBlock(player, new[] { item }), Block("delete_self_auction_item", new Dictionary<string, string> { ["id"] = listing["id"] }));
                }
                case "Index/redpack/amount_info":
                {
                    var row = Row("shop_store", f["redpack_id"]);
                    if (row == null) return Reply(-2, "no good");
                    return Reply(0, "", SwapBlocks(player, row));
                }
                case "Index/redpack/swap":
                {
                    var row = Row("shop_store", f["redpack_id"]);
                    if (row == null) return Reply(-2, "no good");
                    int id = int.Parse(row["ID"]);
                    long count = Math.Max(1, Num(f["swap_count"])), cost = Num(row["num"]) * count;
                    if (Num(player.User["red_gold"]) < cost) return Reply(20008, "too few tickets");
                    if (Num(player.User["vip"]) < Num(row["vip_lvl"])) return Reply(1005, "vip");
                    if (row["flag"] == "1" && Num(player.User.GetValueOrDefault("sms_verify")) == 0) return Reply(1004, "no phone");
                    if (player.Swaps.GetValueOrDefault(id) + count > Num(row["day_buying_time"])) return Reply(10009, "day limit");
                    if (Stock(row) < count) return Reply(10009, "no stock");
                    long before = Num(player.User["red_gold"]);
                    player.User["red_gold"] = (before - cost).ToString();
                    player.Swaps[id] = player.Swaps.GetValueOrDefault(id) + (int)count;
                    swapStock[id] = Stock(row) - count;
                    if (row["flag"] == "2") Give(player, 101, Num(row["item_num"]) * count, new List<int>());
                    player.SwapHistory.Add(new Dictionary<string, string> { ["id"] = (player.SwapHistory.Count + 1).ToString(), ["user_id"] = player.Id,
                        ["pre_red_pack"] = before.ToString(), ["op_red_pack"] = cost.ToString(), ["last_red_pack"] = player.User["red_gold"],
                        ["op_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["desc"] = row["flag"] == "2" ? "swap_red_gold" : "swap_red_wechat",
                        ["item_num"] = (Num(row["item_num"]) * count).ToString(), ["red_id"] = row["ID"], ["once_count"] = count.ToString() });
                    return Reply(0, "", new[] { UserBlock(player) }.Concat(SwapBlocks(player, row)).ToArray());
                }
                case "Index/redpack/history":
                    return Reply(0, "", Block("REDPACK_SWAP_HISTORY", player.SwapHistory.Select(r => new Dictionary<string, string>(r)).ToArray()));
                case "Index/Event/relief":
                {
                    var limit = new Dictionary<string, string> { ["total_time"] = "", ["day_buying_time"] = Row("config", "3")["value"] };
                    if (CountBuy(player, "relief", limit) != null) return Reply(10009, "relief used up today");
                    // A holder of a valid month card gets it config 11 times (SaveView, ClickEvent changeName 103).
                    bool card = CardValid(player, "1") || CardValid(player, "2");
                    return Granted(player, "1,101," + Row("config", "1")["value"], card ? Num(Row("config", "11")["value"]) : 1,
                        Block("update_user_cnt", CountRecord(player, "relief")));
                }
                case "Index/Shop/Payfinish":
                {
                    string id = f["recharge_id"] ?? "";
                    if (!player.Orders.TryGetValue(id, out var order)) return Reply(20003, "no order");
                    if (order.done) return Reply(20005, "order finished");
                    if (!order.paid) return Reply(20004, "not paid");
                    player.Orders[id] = (order.product, true, true);
                    var row = Row("shop_recharge", order.product.ToString());
                    CountBuy(player, "shop_" + row["ID"], row);
                    var count = Block("update_user_cnt", CountRecord(player, "shop_" + row["ID"]));
                    player.User["vip_exp"] = (Num(player.User.TryGetValue("vip_exp", out var exp) ? exp : "0") + Num(row["money"])).ToString();
                    if (row["type"] != "5") return Granted(player, row["reward"], 1, count);
                    // The piggy bank: its gold, up to the pot's size, goes to the player; one more break today.
                    long pot = Math.Min(long.Parse(player.User["piggy_bank"]), long.Parse(row["reward"].Split(';')[0].Split(',')[2]));
                    bool today = player.User["piggy_date"].StartsWith(DateTime.Now.ToString("yyyy-MM-dd"));
                    player.User["piggy_buy"] = ((today ? Num(player.User["piggy_buy"]) : 0) + 1).ToString();
                    player.User["piggy_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    player.User["piggy_bank"] = "0";
                    return Granted(player, "1,101," + pot, 1, count);
                }
            }
            return null;
        }

        /// <summary>What the login pushes of the player's economy: the bag's items, the month cards, the buy counts.</summary>
        static IEnumerable<(string, Dictionary<string, string>[])> EconomyLogin(Account a)
        {
            if (a.Items.Count > 0) yield return ItemBlock(a, a.Items.Keys);
            if (a.MonthCard.Count > 0) yield return MonthCardBlock(a);
            if (a.Counts.Count > 0) yield return Block("update_user_cnt", a.Counts.Keys.Select(t => CountRecord(a, t)).ToArray());
        }

        /// <summary>Whether month card n (1 or 2) has not expired today.</summary>
        static bool CardValid(Account a, string n)
        {
            return Num(a.MonthCard.GetValueOrDefault("expire_date" + n)) >= Today();
        }

        static (string, Dictionary<string, string>[]) MonthCardBlock(Account a)
        {
            return Block("update_user_month_card", new Dictionary<string, string>(a.MonthCard) { ["id"] = a.Id, ["user_id"] = a.Id });
        }

        /// <summary>Today's day number as the client counts days (Functions.time2Day): whole days since 1970,
        /// one more before 8 o'clock.</summary>
        public static long Today()
        {
            return Now() / 86400 + (DateTime.Now.Hour < 8 ? 1 : 0);
        }

        readonly Dictionary<int, long> swapStock = new Dictionary<int, long>();

        /// <summary>What is left today of a ShopStore good (its day_stock to start with).</summary>
        long Stock(Dictionary<string, string> row)
        {
            return swapStock.TryGetValue(int.Parse(row["ID"]), out var n) ? n : Num(row["day_stock"]);
        }

        /// <summary>The player's exchanges today and the good's stock left.</summary>
        (string, Dictionary<string, string>[])[] SwapBlocks(Account a, Dictionary<string, string> row)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            string counts = "{" + string.Join(",", a.Swaps.Select(kv => "\"" + kv.Key + "\":" + kv.Value)) + "}";
            return new[] {
                Block("UPDATE_UserRedPackSwapRecordModel", new Dictionary<string, string> { ["id"] = a.Id, ["user_id"] = a.Id, ["open_date"] = today, ["swap_count"] = counts }),
                Block("UPDATE_ITEM_AMOUNT", new Dictionary<string, string> { ["id"] = row["ID"], ["item_id"] = row["item_id"], ["type"] = "day", ["amount"] = Stock(row).ToString(), ["open_date"] = today }) };
        }

        static long Num(string s) { return string.IsNullOrEmpty(s) ? 0 : long.Parse(s); }

        /// <summary>Counts one buy of the row under cnt_type; "day" or "total" when a limit of the row is reached.</summary>
        static string CountBuy(Account a, string type, Dictionary<string, string> row)
        {
            // The day's count runs from the day's midnight (the client counts 24 hours from entry_time).
            long midnight = Now() / 86400 * 86400;
            if (!a.Counts.TryGetValue(type, out var c)) a.Counts[type] = c = new long[] { 0, 0, midnight };
            if (Now() >= c[2] + 24 * 3600) { c[0] = 0; c[2] = midnight; }
            if (Num(row["total_time"]) > 0 && c[1] >= Num(row["total_time"])) return "total";
            if (Num(row["day_buying_time"]) > 0 && c[0] >= Num(row["day_buying_time"])) return "day";
            c[0]++; c[1]++;
            return null;
        }

        static Dictionary<string, string> CountRecord(Account a, string type)
        {
            var c = a.Counts[type];
            return new Dictionary<string, string> { ["id"] = (Math.Abs(type.GetHashCode()) % 1000000).ToString(), ["user_id"] = a.Id,
                ["cnt_type"] = type, ["cnt"] = c[0].ToString(), ["cnt_total"] = c[1].ToString(), ["entry_time"] = c[2].ToString() };
        }

        /// <summary>Gives a reward string of the settings ("1,101,1000;1,112,10": kind, item id, count) times
        /// rate, and answers the player's changed resources and items, then the extra blocks.</summary>
        static Dictionary<string, object> Granted(Account a, string reward, long rate, params (string, Dictionary<string, string>[])[] extra)
        {
            var items = new List<int>();
            foreach (var part in (reward ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var p = part.Split(',');
                Give(a, int.Parse(p[1]), long.Parse(p[2]) * rate, items);
            }
            return Reply(0, "", new[] { UserBlock(a), ItemBlock(a, items) }.Concat(extra).ToArray());
        }

        /// <summary>Resources live on the player's record (101 gold, 102 soul, 103 diamonds, 112 red packet),
        /// other items in the bag.</summary>
        static void Give(Account a, int item, long count, List<int> items)
        {
            string key = item == 101 ? "gold" : item == 102 ? "soul" : item == 103 ? "diamonds" : item == 112 ? "red_gold" : null;
            if (key != null) { a.User[key] = (long.Parse(a.User[key]) + count).ToString(); return; }
            a.Items[item] = (a.Items.TryGetValue(item, out var n) ? n : 0) + count;
            items.Add(item);
        }

        static (string, Dictionary<string, string>[]) UserBlock(Account a)
        {
            return Block("update_user", new Dictionary<string, string>(a.User));
        }

        static (string, Dictionary<string, string>[]) ItemBlock(Account a, IEnumerable<int> ids)
        {
            return Block("update_user_item", ids.Distinct().Select(i => new Dictionary<string, string> {
                ["id"] = (int.Parse(a.Id) * 1000 + i).ToString(), ["user_id"] = a.Id, ["item_id"] = i.ToString(),
                ["item_count"] = (a.Items.TryGetValue(i, out var n) ? n : 0).ToString() }).ToArray());
        }
    }
}
