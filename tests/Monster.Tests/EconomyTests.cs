/*
 * Drives the game's shop, bag, month card, VIP, auction, ticket exchange, piggy bank, packs and
 * relief screens end to end against an in-process game server. Each scenario is a static method
 * run by FreshProgram.Run. It seeds the server's player record (User strings, Items, Counts,
 * MonthCard, Orders) before Game.Login, then clicks through windows with Game.Click and polls with
 * Game.Until. Assertions read both UI labels and the server's state. server.Commands logs every
 * request path, which lets refusals prove that no request was sent.
 */
using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The economy jobs from the main city: the reward popup, the shop, the bag, payment and the piggy
    /// bank, packs and relief, the month card, VIP, the auction and the red-packet exchange.</summary>
    public class EconomyTests
    {
        [Fact]
        public void A_shop_buy_pops_the_reward_window_listing_what_it_gave_and_a_click_closes_it()
        {
            // Every fact below hands one scenario method to FreshProgram.Run instead of running
            // its body inline.
            FreshProgram.Run(RewardPopup);
        }

        [Fact]
        public void The_shop_opens_on_the_page_asked_shows_a_good_sold_out_at_its_limit_and_refuses_too_few_diamonds()
        {
            FreshProgram.Run(ShopLimits);
        }

        [Fact]
        public void The_bag_lists_the_items_the_server_holds_and_buys_one_with_diamonds()
        {
            FreshProgram.Run(Bag);
        }

        [Fact]
        public void The_bag_uses_no_item_outside_a_battle_and_buys_none_with_too_few_diamonds()
        {
            FreshProgram.Run(BagRefusals);
        }

        [Fact]
        public void A_held_month_card_claims_its_daily_reward_once_a_day()
        {
            FreshProgram.Run(MonthCard);
        }

        [Fact]
        public void The_VIP_window_shows_the_progress_to_the_next_level_and_each_pack_of_the_settings()
        {
            FreshProgram.Run(Vip);
        }

        [Fact]
        public void The_auction_button_lists_the_sales_and_a_buy_pays_the_seller_and_gives_the_items()
        {
            FreshProgram.Run(AuctionBuy);
        }

        [Fact]
        public void A_VIP7_player_sells_an_item_of_the_bag_at_a_price_over_the_floor_in_the_auction_and_takes_it_down_again()
        {
            FreshProgram.Run(AuctionSell);
        }

        [Fact]
        public void A_listing_of_ones_own_opens_its_detail_where_buying_it_is_refused()
        {
            FreshProgram.Run(AuctionListingDetail);
        }

        [Fact]
        public void The_sell_window_opens_only_for_VIP7()
        {
            FreshProgram.Run(AuctionRefusals);
        }

        [Fact]
        public void Tickets_exchange_for_gold_and_for_a_red_packet_and_the_history_lists_both()
        {
            FreshProgram.Run(TicketExchange);
        }

        [Fact]
        public void A_red_packet_needs_its_VIP_level_and_a_bound_phone()
        {
            FreshProgram.Run(TicketRefusals);
        }

        [Fact]
        public void Too_little_gold_for_a_good_offers_the_relief_which_gives_gold()
        {
            FreshProgram.Run(Relief);
        }

        [Fact]
        public void A_month_cards_holder_is_offered_the_relief_times_the_setting_and_gets_it()
        {
            FreshProgram.Run(HolderRelief);
        }

        [Fact]
        public void Todays_buys_kept_by_the_server_show_after_a_restart()
        {
            FreshProgram.Run(KeptCounts);
        }

        [Fact]
        public void The_packs_and_sales_list_their_goods_from_the_settings_and_a_buy_says_payment_is_not_open()
        {
            FreshProgram.Run(Packs);
        }

        [Fact]
        public void An_item_used_from_the_bag_in_a_battle_starts_its_boost()
        {
            FreshProgram.Run(UseInBattle);
        }

        [Fact]
        public void Breaking_the_piggy_bank_pays_through_Alipay_and_only_a_paid_order_empties_the_pot_into_gold()
        {
            FreshProgram.Run(PiggyBank);
        }

        [Fact]
        public void A_payment_the_provider_never_confirmed_is_refused_at_Payfinish()
        {
            FreshProgram.Run(UnpaidOrder);
        }

        /// <summary>The text of UIManager's short message, once it shows.</summary>

        static Text Label(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

        /// <summary>Opens the shop on a page from the main city and waits for the page's tiles.</summary>
        static ShopItem[] OpenShop(GameObject city, string page, int tiles)
        {
            Game.Click(city, "shopBtn");
            GameObject shop = Game.Window("Shop");
            Transform content = shop.transform.Find("bg/" + page + "/content");
            // Waits for both the tile count and activeInHierarchy, because a page's content can be
            // filled before the page itself is shown.
            Game.Until(() => content.childCount == tiles && content.gameObject.activeInHierarchy, "the shop page shows its goods");
            return content.GetComponentsInChildren<ShopItem>();
        }

        /// <summary>Opens the bag from the main city and waits for its items, by item id.</summary>
        static System.Collections.Generic.Dictionary<int, BagItem> OpenBag(GameObject city)
        {
            Game.Click(city, "bagBtn");
            Transform content = Game.Window("Bag").transform.Find("bg/scroll/content");
            // The bag always lists six items here, so a missing or late item keeps the wait going.
            // ToDictionary throws if two tiles share an Id.
            Game.Until(() => content.childCount == 6, "the bag shows its items");
            return content.GetComponentsInChildren<BagItem>().ToDictionary(i => i.Id);
        }

        static void Bag()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Seeds 2 of item 301 and 15 diamonds, so 301 shows a use button and 302, held 0
                // times, shows a buy button costing 10.
                player.Items[301] = 2;
                player.User["diamonds"] = "15";
                var items = OpenBag(Game.Login(server));
                Assert.Equal("item301 X 2", items[301].nameText.text);
                Assert.True(items[301].useBtn.activeSelf);
                Assert.Equal("item302 X 0", items[302].nameText.text);
                Assert.True(items[302].buyBtn.activeSelf);
                Assert.Equal("10", items[302].costNum.text);

                // Buying 302 takes the diamonds from 15 to 5 and the count from 0 to 1. The popup
                // shows 1, and the tile switches from the buy button to the use button.
                Game.Click(items[302].buyBtn, "");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the item");
                Assert.Equal("1", Label(popup, "bg/icons/item0/num").text);
                Game.Until(() => items[302].nameText.text == "item302 X 1", "the bag counts the item bought");
                Assert.True(items[302].useBtn.activeSelf);
                Assert.Equal(1, player.Items[302]);
                Assert.Equal("5", player.User["diamonds"]);
            }
        }

        static void UseInBattle()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.Items[301] = 2;
                // Game.EnterBattle returns the battle view, and the bag is opened from there so
                // that using an item is allowed.
                GameObject war = Game.EnterBattle(Game.Login(server));
                var items = OpenBag(war);

                Game.Click(items[301].useBtn, "");
                GameObject boost = war.transform.Find("itemEffect/atk").gameObject;
                Game.Until(() => boost.activeSelf, "the attack boost shows");
                // The boost sets the attack rate to 0.5, the server count drops from 2 to 1, and
                // the bag label refreshes on its own.
                Assert.Equal(0.5f, GameConfig.ExtTempItem_ATTACK_RATE);
                Assert.Equal("使用成功", Game.Tip());
                Assert.Equal(1, player.Items[301]);
                Game.Until(() => items[301].nameText.text == "item301 X 1", "the bag counts the item used");
            }
        }

        static void BagRefusals()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.Items[301] = 2;
                player.User["diamonds"] = "5";
                var items = OpenBag(Game.Login(server));
                // Notes how many commands the server already holds, so Skip(sent) checks only the
                // requests caused by the clicks below.
                int sent = server.Commands.Count;

                // Outside a battle, use is refused in a popup. Buying 302 with 5 diamonds against
                // its price of 10 is refused with a tip.
                Game.Click(items[301].useBtn, "");
                Assert.Equal("在战场上才能使用物品", Label(Game.Window("PopWindow"), "bg/desc").text);
                Game.Click(items[302].buyBtn, "");
                Assert.Equal("石油不足，可以前往商店购买", Game.Tip());
                Assert.DoesNotContain(server.Commands.Skip(sent), c => c.StartsWith("Index/Shop/"));
                Assert.Equal(2, player.Items[301]);
            }
        }

        static void MonthCard()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // The card expires 10 server days from today. The remaining-days label is expected
                // to show 9 for that.
                player.MonthCard["expire_date1"] = (GameServer.Server.Today() + 10).ToString();
                var city = Game.Login(server);
                Game.Click(city, "monthCardBtn");
                GameObject card = Game.Window("MonthCard");
                Assert.Equal("剩余9天", Label(card, "bg/normal/tips").text);
                Assert.Equal("领 取", Label(card, "bg/normal/getBtn/Image/Num").text);
                Assert.True(card.transform.Find("bg/super/buyBtn").gameObject.activeSelf);

                Game.Click(card, "bg/normal/getBtn");
                GameObject popup = Game.Window("ResultReward");
                // Waiting for item1 makes sure the day's second reward is drawn too. The first
                // reward puts 100 gold on a player who started with none.
                Game.Until(() => popup.transform.Find("bg/icons/item1").gameObject.activeSelf, "the popup shows the day's rewards");
                Assert.Equal("100", Label(popup, "bg/icons/item0/num").text);
                Assert.Equal("100", player.User["gold"]);
                Assert.Equal("已领取", Label(card, "bg/normal/getBtn/Image/Num").text);

                // Claimed today: refused before a request.
                Game.Click(popup, "");
                // The popup must be gone before the command count is taken, so the count covers
                // only the second click on the claim button.
                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null, "the popup closes");
                int sent = server.Commands.Count;
                Game.Click(card, "bg/normal/getBtn");
                // The client remembers the claim and answers with a tip, so no yk_reward request
                // follows.
                Assert.Equal("您已经领取过今天的奖励", Game.Tip());
                Assert.DoesNotContain(server.Commands.Skip(sent), c => c == "Index/Event/yk_reward");
            }
        }

        static void Vip()
        {
            using (var server = Game.Start())
            {
                // 30 VIP experience against 100 needed for VIP1 gives "30/100" and a charge of 100
                // − 30 = 70 still to go.
                server.Player(Game.Account).User["vip_exp"] = "30";
                var city = Game.Login(server);
                Game.Click(city, "vipBtn");
                GameObject vip = Game.Window("VIP");
                Transform content = vip.transform.Find("bg/content");
                Game.Until(() => content.childCount == 2, "the VIP packs show");
                Assert.Equal("v0", Label(vip, "bg/vip1").text);
                Assert.Equal("VIP1", Label(vip, "bg/chargeBg/nextVipNum").text);
                Assert.Equal("30/100", Label(vip, "bg/processNum").text);
                Assert.Equal("70元", Label(vip, "bg/chargeBg/chargeNum").text);
                // The cheapest pack is shown first.
                Assert.Equal("VIP1特权", Label(vip, "bg/title").text);
                Assert.Equal("6元", Label(vip, "bg/currentPrice").text);

                // The second child is the VIP2 pack. Clicking it swaps the title, the reward
                // title, the price of 12 and a first reward of 2000.
                Game.Click(content.GetChild(1).gameObject, "");
                Game.Until(() => Label(vip, "bg/title").text == "VIP2特权", "the other pack shows");
                Assert.Equal("shop12002", Label(vip, "bg/rewardTitle").text);
                Assert.Equal("12元", Label(vip, "bg/currentPrice").text);
                Assert.Equal("2000", Label(vip, "bg/reward0/num").text);
            }
        }

        static GameObject OpenAuction(GameObject city)
        {
            Game.Click(city, "auctionBtn");
            return Game.Window("Auction");
        }

        static void AuctionBuy()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                // VIP 2 is enough to buy. Only selling needs VIP 7, as AuctionRefusals shows.
                player.User["vip"] = "2";
                var seller = server.Player("seller");
                // Lists 2 of item 302 for 1000 with an empty description, which shows as the
                // default seller text.
                server.ListForSale(seller, 302, 2, 1000, "");
                GameObject auction = OpenAuction(Game.Login(server));
                Transform content = auction.transform.Find("bg/content");
                Game.Until(() => content.childCount == 1, "the auction lists the sale");
                AuctionItemView sale = content.GetComponentInChildren<AuctionItemView>();
                Assert.Equal("seller", sale.seller.text);
                Assert.Equal("1000", sale.orderPrice.text);
                Assert.Equal("2", sale.itemCount.text);
                Assert.Equal("卖家很懒，什么信息都没有留下", sale.orderDesc.text);

                Game.Click(sale.buyBtn.gameObject, "");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the items bought");
                Assert.Equal("2", Label(popup, "bg/icons/item0/num").text);
                Assert.True(auction.transform.Find("bg/noItem").gameObject.activeSelf);
                // 1000 is the price of the whole listing of 2 items: the buyer goes from 5000 to
                // 4000 gold, the seller gets 1000, and the listing is removed from
                // server.Auctions.
                Assert.Equal("4000", player.User["gold"]);
                Assert.Equal(2, player.Items[302]);
                Assert.Equal("1000", seller.User["gold"]);
                Assert.Empty(server.Auctions);
            }
        }

        /// <summary>From the main city through the auction and the player's listings to the sell window.</summary>
        static (GameObject mine, GameObject sell) OpenSell(GameObject city)
        {
            Game.Click(OpenAuction(city), "bg/myAuctionBtn");
            GameObject mine = Game.Window("MyAuction");
            // An empty slot hides its "show" node, so the wait confirms the listings have loaded
            // and the slot offers to sell.
            Game.Until(() => !mine.transform.Find("bg/mid/item1/show").gameObject.activeSelf, "the empty slots offer to sell");
            Game.Click(mine, "bg/mid/item1/upItemBtn");
            // Returns the sell window without waiting for it, so a refused open yields null.
            // AuctionSell waits for the window itself.
            return (mine, UIManager.Self.getUIObj("shangjiashangpin"));
        }

        static void AuctionSell()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["vip"] = "7";
                player.Items[301] = 3;
                var (mine, _) = OpenSell(Game.Login(server));
                GameObject sell = Game.Window("shangjiashangpin");
                Assert.Equal("item301", Label(sell, "bg/itemName").text);
                // Shows the held count of 3, before any of it is listed.
                Assert.Equal("3", Label(sell, "bg/ownCount").text);
                // A price under the setting's floor is refused before a request.
                Label(sell, "bg/price").text = "50";
                Game.Click(sell, "bg/sellBtn");
                // The price is checked against a floor of 100 on the client: 50 gives a tip and no
                // Index/Auction/add request.
                Assert.Equal("售卖物品售价不能低于100", Game.Tip());
                Assert.DoesNotContain("Index/Auction/add", server.Commands);
                Label(sell, "bg/price").text = "500";
                // The count starts at 1, and one press of addBtn makes 2.
                Game.Click(sell, "bg/addBtn");
                Assert.Equal("2", Label(sell, "bg/count").text);

                Game.Click(sell, "bg/sellBtn");
                Game.Until(() => UIManager.Self.getUIObj("shangjiashangpin") == null, "the sell window closes");
                AuctionItemView slot = mine.transform.Find("bg/mid/item1").GetComponent<AuctionItemView>();
                Game.Until(() => slot.showItem.activeSelf, "the listing shows in the first slot");
                Assert.Equal("500", slot.orderPrice.text);
                Assert.Equal("2", slot.itemCount.text);
                // Listing 2 of 3 leaves 1 in the bag and one entry on the server.
                Assert.Equal(1, player.Items[301]);
                Assert.Single(server.Auctions);

                Game.Click(slot.downBtn.gameObject, "");
                Game.Click(Game.Window("PopCancle"), "bg/confirmBtn");
                // Taking the listing down through the confirm popup returns both items, bringing
                // the count from 1 back to 3, and clears server.Auctions.
                Game.Until(() => server.Auctions.Count == 0 && player.Items[301] == 3, "the listing is taken down");
                Assert.False(slot.showItem.activeSelf);
            }
        }

        static void AuctionListingDetail()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                player.User["vip"] = "2";
                // The listing belongs to the logged-in player, so it appears in the player's own
                // slots.
                server.ListForSale(player, 302, 2, 1000, "");
                Game.Click(OpenAuction(Game.Login(server)), "bg/myAuctionBtn");
                GameObject mine = Game.Window("MyAuction");
                Game.Until(() => Label(mine, "bg/mid/item1/show/orderPrice").text == "1000", "the listing shows in the first slot");
                Game.Click(mine, "bg/mid/item1");
                AuctionItemView detail = Game.Window("shangpinxiangqing").GetComponent<AuctionItemView>();
                Game.Until(() => detail.orderPrice.text == "1000", "the detail shows the listing");
                Assert.Equal("2", detail.itemCount.text);
                // The detail shows the player's own user_name as seller, which is the case the buy
                // check refuses.
                Assert.Equal(player.User["user_name"], detail.seller.text);

                Game.Click(detail.buyBtn.gameObject, "");
                Assert.Equal("不能购买自己上架的物品，自己物品只能下架处理", Label(Game.Window("PopWindow"), "bg/desc").text);
                // The refusal happens on the client: no pay request, the listing stays, and the
                // gold remains 5000.
                Assert.DoesNotContain("Index/Auction/pay", server.Commands);
                Assert.Single(server.Auctions);
                Assert.Equal("5000", player.User["gold"]);
            }
        }

        static void AuctionRefusals()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["vip"] = "6";
                player.Items[301] = 3;
                var (_, sell) = OpenSell(Game.Login(server));
                // At VIP 6 the sell window never opens, and a confirm popup explains why.
                Assert.Null(sell);
                Assert.Equal("拍卖行交易需要VIP7", Label(Game.Window("PopCancle"), "bg/desc").text);
            }
        }

        /// <summary>Opens the ticket exchange on a page and waits for its cards, by good id.</summary>
        static System.Collections.Generic.Dictionary<int, GameObject> OpenExchange(GameObject city, int page, string content, int cards)
        {
            Game.Click(city, "getRewardBtn");
            GameObject exchange = Game.Window("GetReward");
            Transform reds = exchange.transform.Find("bg/redPage/content");
            // The exchange always opens on the red-packet page, which holds two cards here. Page 2
            // then switches to the coin tab.
            Game.Until(() => reds.childCount == 2, "the exchange opens on its red packets");
            if (page == 2) Game.Click(exchange, "bg/coinTab");
            Transform list = exchange.transform.Find("bg/" + content + "/content");
            Game.Until(() => list.childCount == cards && list.gameObject.activeInHierarchy, "the exchange shows its goods");
            // Keys each card by the intParam of its ClickEvent, which is the good id the scenarios
            // use (8101, 8102, 8201).
            return list.GetComponentsInChildren<GetRewardItem>().ToDictionary(i => i.GetComponent<ClickEvent>().intParam, i => i.gameObject);
        }

        /// <summary>Confirms a count of a good in the confirm window (raised with +, then one -), once it shows today's counts.</summary>
        static void Exchange(GameObject card, int count = 1)
        {
            Game.Click(card, "");
            GameObject confirm = Game.Window("GetRewardConfirm");
            // Today's stock comes from the server, so clicks wait until the todayLast label has
            // been filled.
            Game.Until(() => Label(confirm, "bg/todayLast").text != "", "the confirm window shows today's stock");
            for (int i = 0; i < count; i++) Game.Click(confirm, "bg/addBtn");
            // The counter starts at 1, so count presses of + and one press of − leave count. For
            // 2: 1 + 2 − 1 = 2.
            Game.Click(confirm, "bg/minusBtn");
            Assert.Equal(count.ToString(), Label(confirm, "bg/getCount").text);
            Game.Click(confirm, "bg/btnConfirm");
        }

        static void TicketExchange()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["red_gold"] = "500";
                player.User["vip"] = "1";
                // A set sms_verify counts as a bound phone. TicketRefusals leaves it unset to get
                // the refusal.
                player.User["sms_verify"] = "1";
                var city = Game.Login(server);
                var coins = OpenExchange(city, 2, "coinPage", 1);
                Transform coinList = UIManager.Self.getUIObj("GetReward").transform.Find("bg/coinPage/content");
                // The coin list's height is one row: the absolute deltaY of its AnimMono plus 10.
                Assert.Equal(Mathf.Abs(coinList.GetComponent<AnimMono>().deltaY) + 10, coinList.GetComponent<RectTransform>().sizeDelta.y); // one row of cards
                Assert.Equal("1张", coins[8201].GetComponent<GetRewardItem>().needNum.text);
                Assert.Equal("VIP0 总兑换不限", coins[8201].GetComponent<GetRewardItem>().desc.text);
                // Two gold exchanges give 2000 gold in total and take red_gold from 500 to 300.
                Exchange(coins[8201], 2);
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the gold");
                Assert.Equal("2000", Label(popup, "bg/icons/item0/num").text);
                Assert.Equal("2000", player.User["gold"]);
                Assert.Equal("300", player.User["red_gold"]);
                GameObject confirm = UIManager.Self.getUIObj("GetRewardConfirm");
                // The confirm window updates in place to 2 of 3 taken in total and 8 left today.
                Game.Until(() => Label(confirm, "bg/alreadyGet").text == "2/3" && Label(confirm, "bg/todayLast").text == "8", "the counts show the exchange");

                Game.Click(popup, "");
                Game.Click(confirm, "bg/closeBtn");
                GameObject exchange = UIManager.Self.getUIObj("GetReward");
                Game.Click(exchange, "bg/redTab");
                Transform reds = exchange.transform.Find("bg/redPage/content");
                // Picks the red packet by its good id from the red page's cards, since
                // OpenExchange returned only the coin cards.
                Exchange(reds.GetComponentsInChildren<GetRewardItem>().First(i => i.GetComponent<ClickEvent>().intParam == 8101).gameObject);
                GameObject paid = Game.Window("ChargeRedSuccess");
                // The success text embeds the value of GameConfigConfigParSettings entry 1 from
                // the settings.
                Assert.Equal("关注微信公众号“" + AppSettings.GameConfigConfigParSettings.Get(1).value + "”即可领取红包", Label(paid, "bg/bottom/content").text);
                // The red packet takes red_gold from 300 to 200.
                Assert.Equal("200", player.User["red_gold"]);

                Game.Click(paid.transform.Find("bg/closeBtn").gameObject, "");
                Game.Click(exchange, "bg/infoTab");
                Game.Click(exchange, "bg/infoPage/historyBtn");
                Transform history = Game.Window("GetRewardInfo").transform.Find("bg/content");
                Game.Until(() => history.childCount == 2, "the history lists both exchanges");
                // Sorted by name, because the test does not rely on the history's row order.
                var rows = history.GetComponentsInChildren<GetRewardInfoItem>().Select(i => i.itemName.text).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "红包", "金币" }, rows);
            }
        }

        static void TicketRefusals()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["red_gold"] = "5000";
                player.User["vip"] = "1";
                var reds = OpenExchange(Game.Login(server), 1, "redPage", 2);
                // Card 8102 needs VIP 3, so at VIP 1 it is refused with a tip before any confirm
                // window opens.
                Game.Click(reds[8102], "");
                Assert.Equal("该红包需要VIP3才能兑换", Game.Tip());
                Exchange(reds[8101]);
                // Card 8101 passes the VIP check but stops at the phone check, because sms_verify
                // is unset: no swap request, and red_gold stays 5000.
                Assert.Equal("尚未绑定手机，请绑定", Label(Game.Window("PopCancle"), "bg/desc").text);
                Assert.DoesNotContain("Index/redpack/swap", server.Commands);
                Assert.Equal("5000", player.User["red_gold"]);
            }
        }

        /// <summary>From the main city to the payment window of the piggy bank (a pot not yet full asks first).</summary>
        static GameObject OpenPiggyPayment(GameObject city)
        {
            Game.Click(city, "savingPotBtn");
            GameObject pot = Game.Window("SavingPot");
            Game.Click(pot, "bg/chargeBtn");
            GameObject confirm = Game.Window("PopCancle");
            // A pot below its maximum always asks for confirmation first, so every scenario that
            // pays passes through this popup.
            Assert.Equal("存钱罐未达到最大，是否打开存钱罐", Label(confirm, "bg/desc").text);
            Game.Click(confirm, "bg/confirmBtn");
            return Game.Window("PayView");
        }

        static void PiggyBank()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["piggy_bank"] = "6000";
                var city = Game.Login(server);
                GameObject pay = OpenPiggyPayment(city);
                Assert.Equal("￥6元", Label(pay, "bg/priceNum").text);
                // A pot of 6000 is offered for 6 and pays out 6000 gold.
                Assert.Equal("6000", Label(pay, "bg/item0/num").text);

                Game.Click(pay, "bg/aliBtn");
                // Waits for one order on the server and for HttpClient to leave its modal state,
                // so the pay request has finished.
                Game.Until(() => player.Orders.Count == 1 && !HttpClient.inModal, "the pay request made an order");
                Assert.Contains("order=", PayAliModel.Self.Vo.pay_info);
                // The payment answers unpaid: nothing comes back, the order stays open.
                Assert.False(PlayerLoop.RunUntil(() => server.Commands.Contains("Index/Shop/Payfinish"), 3f));
                Assert.NotNull(UIManager.Self.getUIObj("PayView"));

                string order = player.Orders.Keys.Single();
                server.MarkPaid(order);
                // Only after server.MarkPaid does the callback lead to payout: the pay window
                // closes, gold goes from 0 to 6000, and the pot goes from 6000 to 0.
                GameConfig.qpaysdk.aliPayCallback("9000");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the pot's gold");
                Assert.Equal("6000", Label(popup, "bg/icons/item0/num").text);
                Assert.Null(UIManager.Self.getUIObj("PayView"));
                Assert.Equal("6000", player.User["gold"]);
                Assert.Equal("0", player.User["piggy_bank"]);
                GameObject pot = UIManager.Self.getUIObj("SavingPot");
                // With the pot spent, its charge button reports no uses left.
                Assert.Equal("次数已用完", Label(pot, "bg/chargeBtn/tips").text);
            }
        }

        static void UnpaidOrder()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["piggy_bank"] = "6000";
                GameObject pay = OpenPiggyPayment(Game.Login(server));
                Game.Click(pay, "bg/wechatBtn");
                Game.Until(() => player.Orders.Count == 1 && !HttpClient.inModal, "the pay request made an order");

                // This callback code with no MarkPaid ends in a failure popup. Gold stays 0 and
                // the pot stays 6000.
                GameConfig.qpaysdk.wechatPayCallback("0");
                GameObject refused = Game.Window("PopWindow");
                Assert.Equal("支付失败", Label(refused, "bg/title").text);
                Assert.Equal("0", player.User["gold"]);
                Assert.Equal("6000", player.User["piggy_bank"]);
            }
        }

        static void RewardPopup()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["diamonds"] = "30";
                var city = Game.Login(server);
                // The shop opens on the coin page, so the test switches to the diamond tab itself.
                OpenShop(city, "coinPage", 1);
                GameObject shop = UIManager.Self.getUIObj("Shop");
                Game.Click(shop, "bg/diamondTab");
                Transform content = shop.transform.Find("bg/diamondPage/content");
                Game.Until(() => content.childCount == 1 && content.gameObject.activeInHierarchy, "the diamond page shows its good");
                ShopItem good = content.GetComponentInChildren<ShopItem>();
                Assert.Equal("10", Label(good.buyBtn, "Image/Num").text);

                Game.Click(good.buyBtn, "");
                GameObject popup = Game.Window("ResultReward");
                Transform item0 = popup.transform.Find("bg/icons/item0");
                Game.Until(() => item0.gameObject.activeSelf, "the popup shows the reward");
                // One reward slot only: 2000 gold, with item1 hidden. Diamonds go from 30 to 20,
                // and the city's coin label reads 2000 without a reload.
                Assert.Equal("2000", Label(item0.gameObject, "num").text);
                Assert.False(popup.transform.Find("bg/icons/item1").gameObject.activeSelf);
                Assert.Equal("20", server.Player(Game.Account).User["diamonds"]);
                Assert.Equal("2000", city.GetComponent<MainCityView>().coins.text);

                Game.Click(popup, "");
                // Closing the popup must also empty BagModel's rewards, so the next popup does not
                // show stale rewards.
                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null && Model<BagModel>.Self.rewards.Count == 0,
                    "a click closes the popup and clears its rewards");
            }
        }

        /// <summary>Opens a pack window from the main city's button, waits for its cards and returns them.</summary>
        static Transform[] OpenPacks(GameObject city, string button, string window, int cards)
        {
            Game.Click(city, button);
            Transform content = Game.Window(window).transform.Find("bg/content");
            Game.Until(() => content.childCount == cards, window + " shows its packs");
            // Returns the cards in child order. PowerBag sorts by name afterwards instead of
            // relying on that order.
            return Enumerable.Range(0, cards).Select(content.GetChild).ToArray();
        }

        static void ClosePacks(string window)
        {
            Game.Click(UIManager.Self.getUIObj(window), "bg/closeBtn");
            // Waits for the window to go, so the next button opens a fresh window rather than
            // finding the old one.
            Game.Until(() => UIManager.Self.getUIObj(window) == null, window + " closes");
        }

        static void Packs()
        {
            using (var server = Game.Start())
            {
                var city = Game.Login(server);
                Transform daily = OpenPacks(city, "dailySaleBtn", "DailySale", 1)[0];
                Assert.Equal("shop4001", Label(daily.gameObject, "name").text);
                Assert.Equal("6", Label(daily.gameObject, "buyBtn/Image/Num").text);
                Assert.Equal("1000", Label(daily.gameObject, "item0/num").text);
                Game.Click(daily.gameObject, "buyBtn");
                // Buying a pack with money shows the payment-not-open popup. The popup is closed
                // before the pack window.
                Assert.Equal("支付功能暂未开放", Label(Game.Window("PopWindow"), "bg/desc").text);
                Game.Click(UIManager.Self.getUIObj("PopWindow"), "bg/closeBtn");
                ClosePacks("DailySale");

                Transform holiday = OpenPacks(city, "holidaySaleBtn", "HolidaySale", 1)[0];
                Assert.Equal("shop15001", Label(holiday.gameObject, "name").text);
                // The holiday pack shows 1 left of a limit of 1.
                Assert.Equal("1", Label(holiday.gameObject, "lastCount").text);
                Assert.Equal("/1", Label(holiday.gameObject, "allCount").text);
                ClosePacks("HolidaySale");
                Assert.Equal("shop8001", Label(OpenPacks(city, "girlGiftBtn", "GirlGift", 1)[0].gameObject, "name").text);
                ClosePacks("GirlGift");
                var power = OpenPacks(city, "powerBagBtn", "PowerBag", 2);
                Assert.Equal(new[] { "shop9001", "shop9002" }, power.Select(p => Label(p.gameObject, "name").text).OrderBy(n => n));
                ClosePacks("PowerBag");

                Game.Click(city, "oneYuanSaleBtn");
                GameObject oneYuan = Game.Window("OneYuanSale");
                Assert.Equal("shop1301", Label(oneYuan, "bg/page1/title").text);
                // The one-yuan sale's second page reports a daily limit of 0.
                Assert.Equal("每日限购0次", Label(oneYuan, "bg/page2/tips").text);
                ClosePacks("OneYuanSale");
                Game.Click(city, "firstChargeBtn");
                GameObject first = Game.Window("FirstCharge");
                Assert.Equal("6", Label(first, "bg/price").text);
                Assert.Equal("金币", Label(first, "bg/item0/name").text);
                Assert.True(first.transform.Find("bg/buyBtn").gameObject.activeSelf);
                ClosePacks("FirstCharge");
                Game.Click(city, "redpacketComingBtn");
                Assert.True(Game.Window("RedPacketComing").transform.Find("bg/buyBtn").gameObject.activeSelf);
            }
        }

        static void Relief()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // 300 gold is below the coin good's price of 1000, so buying opens the relief
                // window instead of sending Index/Shop/Pay.
                player.User["gold"] = "300";
                ShopItem good = OpenShop(Game.Login(server), "coinPage", 1)[0];
                Game.Click(good.buyBtn, "");
                GameObject save = Game.Window("Save");
                Assert.Equal("1000救济金", Label(save, "bg/coinText").text);
                Assert.DoesNotContain("Index/Shop/Pay", server.Commands);

                Game.Click(save, "bg/btnGet");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the relief");
                Assert.Equal("1000", Label(popup, "bg/icons/item0/num").text);
                Assert.Null(UIManager.Self.getUIObj("Save"));
                Assert.Equal("1300", player.User["gold"]);
                // Taking the relief adds 1000 gold (300 to 1300) and raises the server's first
                // relief counter to 1.
                Assert.Equal(1, player.Counts["relief"][0]);
            }
        }

        static void HolderRelief()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "300";
                player.MonthCard["expire_date1"] = (GameServer.Server.Today() + 10).ToString();
                ShopItem good = OpenShop(Game.Login(server), "coinPage", 1)[0];
                Game.Click(good.buyBtn, "");
                GameObject save = Game.Window("Save");
                // A month-card holder is offered 2000 rather than 1000, and the plain extra button
                // is hidden.
                Assert.Equal("2000救济金", Label(save, "bg/coinText").text);
                Assert.False(save.transform.Find("bg/btnGetMore").gameObject.activeSelf);

                Game.Click(save, "bg/monthCardGet");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the relief");
                Assert.Equal("2000", Label(popup, "bg/icons/item0/num").text);
                // The holder's button pays the 2000, taking gold from 300 to 2300.
                Assert.Equal("2300", player.User["gold"]);
            }
        }

        static void KeptCounts()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                // Rounds the current Unix time down to a whole UTC day, so 90000 seconds becomes
                // 86400. The seeded counts are then stamped today.
                long midnight = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 * 86400;
                player.Counts["shop_1001"] = new long[] { 1, 1, midnight };
                player.Counts["shop_300001"] = new long[] { 1, 1, midnight };
                var city = Game.Login(server);
                // With today's buys kept on the server, the first-charge button hides and the coin
                // good shows sold out right after login.
                Assert.False(city.transform.Find("firstChargeBtn").gameObject.activeSelf);
                Assert.Equal("售罄", Label(OpenShop(city, "coinPage", 1)[0].buyBtn, "Image/Num").text);
            }
        }

        static void ShopLimits()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "1500";
                var city = Game.Login(server);
                ShopItem good = OpenShop(city, "coinPage", 1)[0];
                Assert.Equal("1000", Label(good.buyBtn, "Image/Num").text);
                Game.Click(good.buyBtn, "");
                GameObject popup = Game.Window("ResultReward");
                // Clicks the popup only after its ClickEvent is enabled, so the click is not made
                // before the popup can take it.
                Game.Until(() => popup.GetComponent<ClickEvent>().enabled, "the popup takes clicks");
                Game.Click(popup, "");
                // One a day: the buy count the server sent marks it sold out.
                Game.Until(() => Label(good.buyBtn, "Image/Num").text == "售罄", "the good shows sold out");
                // The coin good costs 1000 gold, taking 1500 down to 500, and diamonds read 5
                // afterwards.
                Assert.Equal("500", player.User["gold"]);
                Assert.Equal("5", player.User["diamonds"]);

                // Too few diamonds for the diamond good: refused before any request.
                GameObject shop = UIManager.Self.getUIObj("Shop");
                Game.Click(shop, "bg/diamondTab");
                Transform content = shop.transform.Find("bg/diamondPage/content");
                Game.Until(() => content.childCount == 1, "the diamond page shows its good");
                // Counts only Pay requests, so the equality below shows that the diamond buy sent
                // none.
                int sent = server.Commands.Count(c => c == "Index/Shop/Pay");
                Game.Click(content.GetComponentInChildren<ShopItem>().buyBtn, "");
                // 5 diamonds against the diamond good's price of 10 gives a tip, and the Pay count
                // stays the same.
                Assert.Equal("石油不足，可以前往商店购买", Game.Tip());
                Assert.Equal(sent, server.Commands.Count(c => c == "Index/Shop/Pay"));
            }
        }
    }
}
