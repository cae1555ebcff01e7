/*
 * Checks that the config tables load and agree with each other. The day-one new-player task has a
 * task entry and a known item, a month card's reward cell parses into known items, and a table's
 * OnReload listener can read its table during the first load.
 */
using System.Linq;
using AppSettings;
using FrameWork;
using Xunit;

namespace Monster.Tests
{
    public class SettingsDataTests : EngineTest
    {
        [Fact]
        public void The_new_player_task_for_login_day_one_comes_from_its_file()
        {
            var task = GameConfigTaskNewhappySettings.GetAll().First(t => t.login_day == 1);
            Assert.NotNull(Model<UserTaskModel>.Self.getTaskInfo(task.ID, UserTaskModel.TASK_TYPE_NEWHAPPY));
            Assert.NotNull(GameConfigItemBaseSettings.Get(task.item1_id));
        }

        [Fact]
        public void A_month_card_reward_cell_splits_into_items_the_item_table_knows()
        {
            // Each parsed reward entry holds its item id at [0].
            var rewards = Functions.itemStr2IntList(GameConfigShopRechargeSettings.Get(310001).reward);
            Assert.True(rewards.Count >= 2);   // MonthCardView reads entry [1]
            Assert.All(rewards, r => Assert.NotNull(GameConfigItemBaseSettings.Get((int)r[0])));
        }

        [Fact]
        public void A_reload_listener_that_reads_its_table_during_the_first_load_finds_it_loaded()
        {
            FreshProgram.Run(ListenerReadsTheFirstLoad);
        }

        static void ListenerReadsTheFirstLoad()
        {
            GameConfigFriutBetSetting read = null;
            // The listener is set before any Get, so the first Get loads the table and runs it;
            // read then has to be the very row that Get returns.
            GameConfigFriutBetSettings.OnReload = () => read = GameConfigFriutBetSettings.Get(1);
            Assert.NotNull(GameConfigFriutBetSettings.Get(1));
            Assert.Same(GameConfigFriutBetSettings.Get(1), read);

            GameConfigShopRechargeSetting card = null;
            GameConfigShopRechargeSettings.OnReload = () => card = GameConfigShopRechargeSettings.Get(310001);
            // Get(310001) is evaluated before card is read, so the load that call triggers has
            // already set card.
            Assert.Same(GameConfigShopRechargeSettings.Get(310001), card);
        }
    }
}
