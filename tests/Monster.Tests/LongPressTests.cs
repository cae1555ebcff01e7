/*
 * Builds the slot's Fruit2 window by hand from GameObjects and components and logs a fresh account
 * in against the test server. It then holds the start button through ClickEvent. The frame length
 * set in the constructor turns a number of frames into seconds held. The test checks that the long
 * press has not fired early, that the reward request reaches the server, and that Fruit2Ctrl and
 * the view end up in auto play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>A long press on a slot's start button (ClickEvent sends E_Cmd.sendKeep) reaches Fruit2Ctrl (listens on GameEvent.TOUCH_LONG_PRESS).</summary>
    public class LongPressTests : ServerTest
    {
        public LongPressTests()
        {
            // Each frame advances 0.1 s, so RunFrames(4) after the press is 0.4 s, still short of
            // the half-second hold.
            PlayerLoop.FrameStep = 0.1f;
        }

        /// <summary>
        /// Creates an empty named child under parent, which is enough wherever the view only needs
        /// a GameObject or Transform.
        /// </summary>
        static GameObject Node(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// Adds component T to a new named child and returns it, so each view field gets its own
        /// object.
        /// </summary>
        static T Part<T>(GameObject parent, string name) where T : UnityEngine.Component { return Node(parent, name).AddComponent<T>(); }

        [Fact]
        public void Holding_the_start_button_half_a_second_starts_auto_play_and_asks_the_server_for_a_spin()
        {
            // A new GUID-based name gives each run an account of its own on the server.
            var account = server.Player("slot-" + Guid.NewGuid().ToString("N"));
            account.User["gold"] = "1000000";
            // The user model is set up before login so the login reply's update_user block has a
            // model to land in.
            Model<UserModel>.Self.init<UserVo>("update_user");
            bool loggedIn = false;
            HttpClient.request("Index/User/login", () => loggedIn = true, "platform_uid", account.User["platform_uid"]);
            // RunUntil returns false if the login callback has not fired within its limit of 10,
            // which fails the test here instead of hanging.
            Assert.True(PlayerLoop.RunUntil(() => loggedIn, 10));

            // The window as the slot's view describes it: the shared fruit panel, the slot view, the start button.
            var window = new GameObject("Fruit2");
            window.SetActive(false);
            var panel = Part<FruitGameCommonView>(window, "base");
            panel.userName = Part<Text>(panel.gameObject, "userName");
            panel.userIcon = Part<Image>(panel.gameObject, "userIcon");
            panel.userIconFrame = Part<Image>(panel.gameObject, "userIconFrame");
            // userGold is a NumberChangeer placed on the same object as a Text.
            panel.userGold = Part<Text>(panel.gameObject, "userGold").gameObject.AddComponent<NumberChangeer>();
            panel.lineLv = Part<Text>(panel.gameObject, "lineLv");
            panel.lineCount = Part<Text>(panel.gameObject, "lineCount");
            panel.normalBtn = Node(panel.gameObject, "normalBtn");
            panel.autoBtn = Node(panel.gameObject, "autoBtn");
            panel.freeBtn = Node(panel.gameObject, "freeBtn");
            panel.autoFreeBtn = Node(panel.gameObject, "autoFreeBtn");
            panel.LineCanvas = Part<Canvas>(panel.gameObject, "lines");
            panel.lineList = new List<GameObject>();
            panel.itemList = new List<Transform>();
            var view = window.AddComponent<Fruit2View>();
            view.baseView = panel;
            view.mask = Node(window, "mask");
            view.chilun1 = Part<Animator>(window, "chilun1");
            view.chilun2 = Part<Animator>(window, "chilun2");
            view.chilun3 = Part<Animator>(window, "chilun3");
            view.mainAnim = Part<Animator>(window, "main");
            view.itemFr = Node(window, "items").transform;
            // The ClickEvent goes on normalBtn with GREENFRUIT_START, intParam 2 and long-press
            // checking. This is what turns a held pointer into the long-press command.
            var start = panel.normalBtn.AddComponent<ClickEvent>();
            start.cmd = E_Cmd.GREENFRUIT_START;
            start.intParam = 2;
            start.checkLongPress = true;
            window.SetActive(true);
            // One frame after activation lets the window's start-up run before the pointer goes
            // down.
            PlayerLoop.RunFrames(1);

            // The pointer is pressed and never released. Only the time held decides whether the
            // long press fires.
            start.OnPointerDown(new PointerEventData(null));
            PlayerLoop.RunFrames(4);
            // 0.4 s in, the controller is not running yet, so nothing starts before the long press
            // is reached.
            Assert.False(Fruit2Ctrl.Self.isRuning);
            Assert.True(PlayerLoop.RunUntil(() => server.Commands.Contains("Index/Honorfruit/reward"), 10));

            Assert.True(Fruit2Ctrl.Self.isAuto);
            Assert.True(Fruit2Ctrl.Self.isRuning);
            Assert.True(view.mask.activeSelf);
            // errors gathers the logged output, and no exception text may appear in it.
            Assert.DoesNotContain("Exception", errors.ToString());
        }
    }
}
