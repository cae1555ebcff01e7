/*
 * Drives HttpClient against the server that ServerTest provides and checks where its replies go. A
 * login reply's data blocks are applied to the registered models one at a time. Each block is
 * bracketed by READY_READ_DATA and RECEIVE_DATA_SUCCESS events that carry its key, and all of this
 * happens before the request callback runs and the token and user id are stored. An error code is
 * written to the errors log with the route named, and only a callback that takes isErr hears of
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrameWork;
using FrameWork.Core;
using UnityEngine;
using Xunit;

namespace Monster.Tests
{
    /// <summary>HttpClient against the game server stand-in: reply blocks reach the models, errors reach ErrorMsg.</summary>
    public class ServerMessageTests : ServerTest
    {
        [Fact]
        public void A_login_reply_reaches_the_models_block_by_block_and_then_the_callback()
        {
            // A GUID in the name gives every run its own account, so earlier runs leave no state
            // behind.
            var account = server.Player("login-" + Guid.NewGuid().ToString("N"));
            account.User["gold"] = "12345";
            int id = int.Parse(account.Id);
            GameContext.clearVos(); // as before a re-login: the models hold no records
            Model<UserModel>.Self.init<UserVo>("update_user");
            Model<UserDayRecordModel>.Self.init<UserDayRecordVo>("update_user_day_record");
            var log = new List<string>();
            // Each handler logs the block key and whether the user record exists yet. Read as a
            // pair, "ready … False" then "done … True" means the block filled the model between
            // the two events.
            Action<object> ready = key => log.Add("ready " + key + " " + UserModel.Self.BaseVos.ContainsKey(id));
            Action<object> done = key => log.Add("done " + key + " " + UserModel.Self.BaseVos.ContainsKey(id));
            EventManager.addAction(GameEvent.READY_READ_DATA, ready);
            EventManager.addAction(GameEvent.RECEIVE_DATA_SUCCESS, done);
            // Stays null until the callback runs. RunUntil polls it, and its result is asserted,
            // so a missing reply fails the test.
            bool? failed = null;
            long goldInCallback = -1;
            try
            {
                HttpClient.request("Index/User/login", (bool isErr) =>
                {
                    // Read inside the callback, the gold shows that the models were already filled
                    // before it ran.
                    goldInCallback = Model<PlayerModel>.Self.Vo.Gold;
                    failed = isErr;
                }, "platform_uid", account.User["platform_uid"]);
                Assert.True(PlayerLoop.RunUntil(() => failed != null, 10));
            }
            finally
            {
                // Removed in finally, so a failing run leaves no handlers behind for later tests.
                EventManager.removeAction(GameEvent.READY_READ_DATA, ready);
                EventManager.removeAction(GameEvent.RECEIVE_DATA_SUCCESS, done);
            }

            Assert.False(failed);
            Assert.Equal(12345, goldInCallback);
            Assert.Equal(new[] { "ready update_user False", "done update_user True" }, log.Take(2));
            // Pairs the entries: after the first block the user record already exists, so Replace
            // of " False" changes nothing and ready and done must match apart from the prefix.
            for (int i = 0; i < log.Count; i += 2) // each block read whole before the next one starts
                Assert.Equal(log[i].Replace("ready ", "done ").Replace(" False", " True"), log[i + 1]);
            Assert.Equal(account.User["token_uuid"], HttpClient.token);
            Assert.Equal(account.Id, HttpClient.userId);
        }

        [Fact]
        public void An_error_code_reaches_ErrorMsg_and_tells_only_the_callback_that_takes_isErr()
        {
            var account = server.Player("error-" + Guid.NewGuid().ToString("N"));
            // Sets the session directly instead of logging in, so the test routes below are asked
            // as this account.
            HttpClient.userId = account.Id;
            HttpClient.token = account.User["token_uuid"];
            bool plainCalled = false;
            bool? failed = null;

            HttpClient.request("Index/Test/plain", () => plainCalled = true);
            HttpClient.request("Index/Test/isErr", (bool isErr) => failed = isErr);
            // Waits for two things: the isErr callback, and the plain route's error text. The
            // plain callback never runs, so it cannot signal.
            Assert.True(PlayerLoop.RunUntil(() => failed != null && errors.ToString().Contains("请求的接口为：Index/Test/plain"), 10));

            Assert.True(failed);
            Assert.False(plainCalled);
            Assert.Contains("请求的接口为：Index/Test/isErr,服务器返回错误码 [99999]", errors.ToString());
        }
    }
}
