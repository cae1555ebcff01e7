/*
 * Each fact hands one static scenario to FreshProgram.Run, so the core's static tables start empty
 * every time. The scenarios then drive EventManager, Timer, the Model singletons and
 * GamePlayerPrefs directly, with no server. They check the outcome through the Listener's log,
 * local counters or the records that were kept. Listener and RecordModel are the only types here
 * that hook into the core, through onEvent/onMsg and the recvDataSuccess override.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using UnityEngine;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The rules of the FrameWork core that every job rests on, each in a fresh program (the core keeps
    /// its tables in statics).</summary>
    public class FrameWorkCoreTests
    {
        [Fact]
        public void The_int_bus_gives_entities_every_argument_then_actions_the_first_newest_first_until_removed()
        {
            FreshProgram.Run(IntBus);
        }

        [Fact]
        public void The_string_bus_runs_one_argument_actions_before_plain_ones_and_server_messages_reach_their_entities()
        {
            FreshProgram.Run(StringAndMessageBuses);
        }

        [Fact]
        public void A_timer_fires_after_its_delay_later_by_its_pause_never_once_cancelled_and_the_clock_ticks_each_second()
        {
            FreshProgram.Run(Timers);
        }

        [Fact]
        public void A_record_is_kept_under_id_then_user_id_then_the_player_and_a_block_end_tells_only_its_models()
        {
            FreshProgram.Run(KeptRecords);
        }

        [Fact]
        public void Prefs_are_kept_per_player_after_the_player_block_and_day_keys_follow_the_server_day()
        {
            FreshProgram.Run(PrefsAndDays);
        }

        /// <summary>An entity that records what reaches it.</summary>
        class Listener : Entity
        {
            /// <summary>
            /// Entries are added in arrival order, and the assertions compare the whole sequence,
            /// so the order of delivery is itself under test.
            /// </summary>
            public readonly List<string> Log = new List<string>();
            /// <summary>
            /// The handler takes two arguments. The int bus passes an entity both dispatch
            /// arguments, while plain actions see only the first.
            /// </summary>
            public void Event(int id) { onEvent(id, (Action<object, object>)((a, b) => Log.Add("entity " + a + " " + b))); }
            /// <summary>
            /// The handler indexes "v" directly, so every message dispatched to this id in these
            /// scenarios carries that key.
            /// </summary>
            public void Message(string id) { onMsg(id, (Action<Dictionary<string, string>>)(d => Log.Add("message " + d["v"]))); }
        }

        class RecordModel : Model<RecordModel>
        {
            public int Done;
            /// <summary>
            /// This counts recvDataSuccess calls. KeptRecords expects exactly one, and only after
            /// the success event names this model's own block.
            /// </summary>
            protected override void recvDataSuccess() { Done++; }
        }

        static void IntBus()
        {
            var entity = new Listener();
            entity.Event(990001);
            Action<object> first = o => entity.Log.Add("first " + o);
            Action<object> second = o => entity.Log.Add("second " + o);
            EventManager.addAction(990001, first);
            EventManager.addAction(990001, second);
            EventManager.addAction(990001, second);

            // Expected order: the entity first with "a b", then the plain actions newest first
            // ("second a" before "first a"), each given only "a".
            EventManager.dispatchEvent(990001, "a", "b");
            Assert.Equal(new[] { "entity a b", "second a", "first a" }, entity.Log);

            entity.Log.Clear();
            // One removeAction is enough to drop second even though it was added twice.
            // Unregistering the entity leaves only "first c".
            EventManager.removeAction(990001, second);
            EventManager.unregisterEntity(entity);
            EventManager.dispatchEvent(990001, "c", "d");
            Assert.Equal(new[] { "first c" }, entity.Log);
        }

        static void StringAndMessageBuses()
        {
            var log = new List<string>();
            // A dispatch without an argument reaches one-argument actions as null, which is logged
            // as "one null".
            Action<object> withArgument = o => log.Add("one " + (o ?? "null"));
            Action plain = () => log.Add("plain");
            EventManager.addObjectEvent("CORE_TEST", withArgument);
            EventManager.addAction("CORE_TEST", plain);

            // Trace: the object dispatch logs "one 7", "plain"; the bare dispatch logs "one null",
            // "plain"; after removal, "x" reaches only plain, giving the five entries.
            EventManager.dispatchObjectEvent("CORE_TEST", 7);
            EventManager.dispatchEvent("CORE_TEST");
            EventManager.removeObjectEvent("CORE_TEST", withArgument);
            EventManager.dispatchEvent("CORE_TEST", "x");
            Assert.Equal(new[] { "one 7", "plain", "one null", "plain", "plain" }, log);

            var entity = new Listener();
            entity.Message("update_core_test");
            // Only the matching message id reaches the entity. "update_other" is ignored, and "3"
            // arrives after unregistering, so the log ends with "message 1".
            EventManager.dispatchMsg("update_core_test", new Dictionary<string, string> { ["v"] = "1" });
            EventManager.dispatchMsg("update_other", new Dictionary<string, string> { ["v"] = "2" });
            EventManager.unregisterEntity(entity);
            EventManager.dispatchMsg("update_core_test", new Dictionary<string, string> { ["v"] = "3" });
            Assert.Equal(new[] { "message 1" }, entity.Log);
        }

        static void Timers()
        {
            // The reset comes before any timer is made, so the deadlines passed to run below are
            // read on the loop's clock from its reset.
            PlayerLoop.Reset();
            int plain = 0, cancelled = 0, paused = 0, ticks = 0, now = 0;
            EventManager.addAction(EventID.PASS_ONE_SECOND, o => ticks++);
            // The first timer created gets id 0. A zero delay fires on the first update, so now is
            // 1 by 0.95 s.
            Assert.Equal(0, Timer.create(() => now++, 0f));
            Timer.create(() => plain++, 1f);
            // A timer cancelled right after creation never fires; cancelled stays 0 through 1.6 s.
            Timer.cancle(Timer.create(() => cancelled++, 1f));
            int p = Timer.create(() => paused++, 1f);
            // Paused from creation and resumed at 0.5 s, its one-second delay ends after 1.2 s but
            // by 1.6 s, about 0.5 s later than plain's.
            Timer.pause(p);
            // This advances whole frames and calls Timer.update after each one until Time.time
            // reaches the deadline, so a step may overshoot it by up to one frame.
            Action<float> run = until => { while (Time.time < until) { PlayerLoop.Frame(); Timer.update(); } };

            run(0.5f);
            Timer.resume(p);
            run(0.95f);
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, new[] { now, plain, cancelled, paused, ticks });
            run(1.2f);
            // By 1.2 s the one-second timer has fired and PASS_ONE_SECOND has ticked once; the
            // paused timer is still waiting.
            Assert.Equal(new[] { 1, 1, 0, 0, 1 }, new[] { now, plain, cancelled, paused, ticks });
            run(1.6f);
            Assert.Equal(new[] { 1, 1, 0, 1, 1 }, new[] { now, plain, cancelled, paused, ticks });
        }

        static void KeptRecords()
        {
            RecordModel.Self.init<BaseVo>("update_core_rec");
            // The player's id 9 is the fallback key for records that carry neither id nor user_id.
            Model<PlayerModel>.Self.Vo.init(new Dictionary<string, string> { ["id"] = "9", ["soul"] = "0" });
            // Trace: "a" goes under its id 5; "b" goes under id 9 despite user_id 5; "c" has no
            // id, so user_id 5 is used; "d" has neither, so the player's 9 is used.
            EventManager.dispatchMsg("update_core_rec", new Dictionary<string, string> { ["id"] = "5", ["user_id"] = "9", ["v"] = "a" });
            EventManager.dispatchMsg("update_core_rec", new Dictionary<string, string> { ["id"] = "9", ["user_id"] = "5", ["v"] = "b" });
            EventManager.dispatchMsg("update_core_rec", new Dictionary<string, string> { ["user_id"] = "5", ["w"] = "c" });
            EventManager.dispatchMsg("update_core_rec", new Dictionary<string, string> { ["x"] = "d" });

            BaseVo five = RecordModel.Self.getVo<BaseVo>(5), nine = RecordModel.Self.getVo<BaseVo>(9);
            // Keys never sent to a record read back as an empty string, so getStr returns ""
            // rather than failing.
            Assert.Equal(new[] { "a", "c", "" }, new[] { five.getStr("v"), five.getStr("w"), five.getStr("x") });
            Assert.Equal(new[] { "b", "", "d" }, new[] { nine.getStr("v"), nine.getStr("w"), nine.getStr("x") });
            // The id-less getVo returns the very object kept under 5 (Assert.Same), not an equal
            // copy.
            Assert.Same(five, RecordModel.Self.getVo<BaseVo>());

            // A success naming another block leaves Done at 0, so a model reacts only to its own
            // block name.
            EventManager.dispatchEvent(GameEvent.RECEIVE_DATA_SUCCESS, "update_other");
            Assert.Equal(0, RecordModel.Self.Done);
            EventManager.dispatchEvent(GameEvent.RECEIVE_DATA_SUCCESS, "update_core_rec");
            Assert.Equal(1, RecordModel.Self.Done);
        }

        static void PrefsAndDays()
        {
            PlayerPrefs.DeleteAll();
            Model<UserModel>.Self.init<UserVo>("update_user");
            foreach (string id in new[] { "41", "42" })
            {
                // Clearing the records before each user message lets the second player replace the
                // first, as a new login would.
                GameContext.clearVos(); // as a logout does
                EventManager.dispatchMsg("update_user", new Dictionary<string, string> { ["id"] = id, ["user_id"] = id, ["soul"] = "0" });
                EventManager.dispatchEvent(GameEvent.RECEIVE_DATA_SUCCESS, "update_user");
                // SetInt stores under a key that includes the current player's id. Player 41's
                // value therefore survives as key_id41_sound while GetInt returns 42 for the
                // current player.
                GamePlayerPrefs.SetInt("sound", int.Parse(id));
            }
            Assert.Equal(42, GamePlayerPrefs.GetInt("sound"));
            Assert.Equal(41, PlayerPrefs.GetInt("key_id41_sound"));

            // The server time is set two days behind the local stamp. getDateTime takes
            // milliseconds, hence the ×1000.
            long twoDaysAgo = Utils.getTimeStamp() - 2 * 24 * 3600;
            GameContext.setDiffTime(new Dictionary<string, string> { ["time"] = Utils.getDateTime(twoDaysAgo * 1000).ToString("yyyy-MM-dd HH:mm:ss") });
            // The day key is the name plus the server stamp integer-divided by 86400. For example,
            // a stamp of 1,000,000 s gives day 11 (11.57 truncated).
            Assert.Equal("video" + twoDaysAgo / 86400, Utils.makeTodayKey("video"));
        }
    }
}
