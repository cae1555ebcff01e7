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

        static void RewardPopup()
        {
            using (var server = Game.Start())
            {
                server.Player(Game.Account).User["gold"] = "5000";
                var city = Game.Login(server);
                ShopItem good = OpenShop(city, "coinPage", 1)[0];
                Assert.Equal("1000", Label(good.buyBtn, "Image/Num").text);

                Program.Click(good.buyBtn);
                GameObject popup = Game.Window("ResultReward");
                Transform item0 = popup.transform.Find("bg/icons/item0");
                Game.Until(() => item0.gameObject.activeSelf, "the popup shows the reward");
                Assert.Equal("10", Label(item0.gameObject, "num").text);
                Assert.False(popup.transform.Find("bg/icons/item1").gameObject.activeSelf);
                Assert.Equal("4000", server.Player(Game.Account).User["gold"]);
                Assert.Equal("10", server.Player(Game.Account).User["diamonds"]);
                Assert.Equal("4000", city.GetComponent<MainCityView>().coins.text);

                Program.Click(popup);
                Game.Until(() => UIManager.Self.getUIObj("ResultReward") == null && Model<BagModel>.Self.rewards.Count == 0,
                    "a click closes the popup and clears its rewards");
            }
        }
    }
}
