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
            FreshProgram.Run(RewardPopup);
        }

        [Fact]
        public void The_shop_opens_on_the_page_asked_shows_a_good_sold_out_at_its_limit_and_refuses_too_few_diamonds()
        {
            FreshProgram.Run(ShopLimits);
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
        static string Tip()
        {
            GameObject tip = null;
            Game.Until(() => (tip = GameObject.Find("PopTip")) != null, "a tip shows");
            return Label(tip, "bg/tips").text;
        }

        static Text Label(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

        /// <summary>Opens the shop on a page from the main city and waits for the page's tiles.</summary>
        static ShopItem[] OpenShop(GameObject city, string page, int tiles)
        {
            Game.Click(city, "shopBtn");
            GameObject shop = Game.Window("Shop");
            Transform content = shop.transform.Find("bg/" + page + "/content");
            Game.Until(() => content.childCount == tiles && content.gameObject.activeInHierarchy, "the shop page shows its goods");
            return content.GetComponentsInChildren<ShopItem>();
        }

        /// <summary>From the main city to the payment window of the piggy bank (a pot not yet full asks first).</summary>
        static GameObject OpenPiggyPayment(GameObject city)
        {
            Game.Click(city, "savingPotBtn");
            GameObject pot = Game.Window("SavingPot");
            Game.Click(pot, "bg/chargeBtn");
            GameObject confirm = Game.Window("PopCancle");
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
                Assert.Equal("6000", Label(pay, "bg/item0/num").text);

                Game.Click(pay, "bg/aliBtn");
                Game.Until(() => player.Orders.Count == 1 && !HttpClient.inModal, "the pay request made an order");
                Assert.Contains("order=", PayAliModel.Self.Vo.pay_info);
                // The payment answers unpaid: nothing comes back, the order stays open.
                Assert.False(PlayerLoop.RunUntil(() => server.Commands.Contains("Index/Shop/Payfinish"), 3f));
                Assert.NotNull(UIManager.Self.getUIObj("PayView"));

                string order = player.Orders.Keys.Single();
                server.MarkPaid(order);
                GameConfig.qpaysdk.aliPayCallback("9000");
                GameObject popup = Game.Window("ResultReward");
                Game.Until(() => popup.transform.Find("bg/icons/item0").gameObject.activeSelf, "the popup shows the pot's gold");
                Assert.Equal("6000", Label(popup, "bg/icons/item0/num").text);
                Assert.Null(UIManager.Self.getUIObj("PayView"));
                Assert.Equal("6000", player.User["gold"]);
                Assert.Equal("0", player.User["piggy_bank"]);
                GameObject pot = UIManager.Self.getUIObj("SavingPot");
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
                OpenShop(city, "coinPage", 1);
                GameObject shop = UIManager.Self.getUIObj("Shop");
                Game.Click(shop, "bg/diamondTab");
                Transform content = shop.transform.Find("bg/diamondPage/content");
                Game.Until(() => content.childCount == 1 && content.gameObject.activeInHierarchy, "the diamond page shows its good");
                ShopItem good = content.GetComponentInChildren<ShopItem>();
                Assert.Equal("10", Label(good.buyBtn, "Image/Num").text);

                Program.Click(good.buyBtn);
                GameObject popup = Game.Window("ResultReward");
                Transform item0 = popup.transform.Find("bg/icons/item0");
                Game.Until(() => item0.gameObject.activeSelf, "the popup shows the reward");
                Assert.Equal("2000", Label(item0.gameObject, "num").text);
                Assert.False(popup.transform.Find("bg/icons/item1").gameObject.activeSelf);
                Assert.Equal("20", server.Player(Game.Account).User["diamonds"]);
                Assert.Equal("2000", city.GetComponent<MainCityView>().coins.text);

                Program.Click(popup);
                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null && Model<BagModel>.Self.rewards.Count == 0,
                    "a click closes the popup and clears its rewards");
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
                Program.Click(good.buyBtn);
                Program.Click(Game.Window("ResultReward"));
                // One a day: the buy count the server sent marks it sold out.
                Game.Until(() => Label(good.buyBtn, "Image/Num").text == "售罄", "the good shows sold out");
                Assert.Equal("500", player.User["gold"]);
                Assert.Equal("5", player.User["diamonds"]);

                // Too few diamonds for the diamond good: refused before any request.
                GameObject shop = UIManager.Self.getUIObj("Shop");
                Game.Click(shop, "bg/diamondTab");
                Transform content = shop.transform.Find("bg/diamondPage/content");
                Game.Until(() => content.childCount == 1, "the diamond page shows its good");
                int sent = server.Commands.Count(c => c == "Index/Shop/Pay");
                Program.Click(content.GetComponentInChildren<ShopItem>().buyBtn);
                Assert.Equal("石油不足，可以前往商店购买", Tip());
                Assert.Equal(sent, server.Commands.Count(c => c == "Index/Shop/Pay"));
            }
        }
    }
}
