using System.Linq;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The mini-games (trees, Yaochi, God summons, rank red packets, super red packet), each run from
    /// the program's start to the main city and the game's button.</summary>
    public class MiniGamesTests
    {
        [Fact]
        public void The_magic_tree_spins_the_bet_shows_the_five_fruit_and_keeps_the_gold_and_eggs()
        {
            FreshProgram.Run(MagicTree);
        }

        /// <summary>A tap on a button held for auto play: pressed, a frame, released.</summary>
        static void Tap(GameObject root, string path)
        {
            var button = root.transform.Find(path).GetComponent<ClickEvent>();
            button.OnPointerDown(new PointerEventData(null));
            PlayerLoop.RunFrames(1);
            button.OnPointerUp(new PointerEventData(null));
        }

        static Text Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }

        static void MagicTree()
        {
            using (var server = Game.Start())
            {
                var player = server.Player(Game.Account);
                player.User["gold"] = "5000";
                var city = Game.Login(server);
                Game.Click(city, "magicTreeBtn");
                var tree = Game.Window("MagicTree");
                Game.Until(() => server.Commands.Contains("Index/Tree/info"), "the tree asked for its info");
                Game.Window("MagicTreeInfo");
                Assert.Equal("box1", Text(UIManager.Self.getUIObj("MagicTreeInfo"), "bg/row1/name").text);
                Assert.Equal("100", Text(tree, "bottom/betNum").text);

                Game.Click(tree, "bottom/betUpBtn");
                Assert.Equal("200", Text(tree, "bottom/betNum").text);
                Tap(tree, "bottom/startBtn");
                Game.Until(() => server.Commands.Contains("Index/Tree/reward_result"), "the spin was asked for");
                var mask = tree.transform.Find("mask").gameObject;
                Game.Until(() => mask.activeSelf, "the spin showed");
                Game.Until(() => !mask.activeSelf, "the spin ended");
                Assert.True(tree.transform.Find("result/item5").gameObject.activeSelf);
                var effect = tree.transform.Find("effects").Cast<Transform>().FirstOrDefault(e => e.gameObject.activeSelf);
                if (effect != null) Game.Click(effect.gameObject, "closeBtn");

                long gold = long.Parse(player.User["gold"]);
                Assert.NotEqual(5000, gold);
                Assert.Equal(200, player.GameSpend["Tree"]);
                Assert.Equal(gold, Model<PlayerModel>.Self.Vo.Gold);
                Game.Until(() => Text(tree, "bottom/coin").text == gold.ToString(), "the coins show the gold kept");
                Assert.Equal(player.Eggs["Tree"][2] + "/3", Text(tree, "egg/processText").text);
                Assert.Equal(5, PlayerPrefs.GetString("__MagicResult").Split(',').Length);
                Assert.Equal(2, PlayerPrefs.GetInt("UserMagicTreeModel_currentBetLv"));
                Assert.Equal("200", Text(tree, "top/goldNum").text);
            }
        }
    }
}
