/*
 * Tests DebugWinManager and DebugWinGroup with a window that records its calls. Paths split on "/"
 * build nested groups, and lookups go by path or by type. The manager forwards calls only while
 * IsActive, a group's SelectedIndex picks the child that is driven, and close empties the tree.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Xunit;

namespace Monster.Tests
{
    public class DebugWinTests
    {
        /// <summary>
        /// Logs each interface call by name and in order, so a test can check exactly which calls
        /// reached which window.
        /// </summary>
        class Win : IDebugWin
        {
            public readonly List<string> calls = new List<string>();
            public void init(params object[] args) { calls.Add("init"); }
            public void onDraw() { calls.Add("draw"); }
            public void update() { calls.Add("update"); }
            public void onEnter() { calls.Add("enter"); }
            public void onExit() { calls.Add("exit"); }
            public void close() { calls.Add("close"); }
        }

        /// <summary>
        /// Gives the type lookup a subclass to find. getDebugWin&lt;OtherWin&gt; must return it,
        /// while getDebugWin&lt;Win&gt; must return null even though two plain Win instances are
        /// registered.
        /// </summary>
        class OtherWin : Win { }

        [Fact]
        public void Windows_registered_under_paths_are_found_and_driven_through_the_manager()
        {
            var manager = new DebugWinManager();
            var log = new Win();
            var gm = new Win();
            var other = new OtherWin();
            manager.registerDebugWin("tools/net/log", log);
            manager.registerDebugWin("tools/gm", gm);
            manager.registerDebugWin("other", other);

            Assert.Same(log, manager.getDebugWin("tools/net/log"));
            Assert.Same(gm, manager.getDebugWin("tools/gm"));
            Assert.Null(manager.getDebugWin("tools/none"));
            Assert.Same(other, manager.getDebugWin<OtherWin>());
            Assert.Null(manager.getDebugWin<Win>());
            var tools = (DebugWinGroup)manager.getDebugWin("tools");
            // "tools" became a group holding "net" (a group around log) and "gm", in registration
            // order.
            Assert.Equal(new[] { "net", "gm" }, tools.WinNames);

            manager.update();
            // While IsActive is false, update reaches no window.
            Assert.Empty(log.calls);

            manager.IsActive = true;
            manager.update();
            // With every group at its first index, update, onEnter and onExit all land on log
            // through tools/net.
            manager.WinRoot.onEnter();
            manager.WinRoot.onExit();
            Assert.Equal(new[] { "update", "enter", "exit" }, log.calls);

            // Index 1 of tools is gm, so only gm gets this update.
            tools.SelectedIndex = 1;
            manager.update();
            Assert.Equal(new[] { "update" }, gm.calls);

            manager.close();
            Assert.False(manager.IsActive);
            Assert.Equal("close", log.calls[log.calls.Count - 1]);
            Assert.Equal("close", other.calls[0]);
            // close reaches windows in every branch, including "other", and then clears the root.
            Assert.Equal(0, manager.WinRoot.DebugWinCount);
            Assert.Null(manager.getDebugWin("tools/gm"));
        }

        [Fact]
        public void Bad_paths_throw_in_the_group_and_are_ignored_by_the_manager()
        {
            var group = new DebugWinGroup();
            Assert.Throws<Exception>(() => group.registerDebugWin("", new Win()));

            var manager = new DebugWinManager();
            // The manager drops an empty path and a null window without throwing, and registers
            // nothing.
            manager.registerDebugWin("", new Win());
            manager.registerDebugWin("a", null);
            Assert.Equal(0, manager.WinRoot.DebugWinCount);

            var first = new Win();
            group.registerDebugWin("plain", first);
            // A second window under a taken name is ignored, so the first one stays.
            group.registerDebugWin("plain", new Win());
            Assert.Same(first, group.getDebugWin("plain"));
            // "plain" holds a window, not a group, so a path that goes through it fails with a
            // cast.
            Assert.Throws<InvalidCastException>(() => group.registerDebugWin("plain/child", new Win()));

            // An index past the last child gives no selected window, and update then calls no
            // child.
            group.SelectedIndex = 5;
            Assert.Null(group.SelectedWindow);
            group.update();
            Assert.Empty(first.calls);
        }
    }
}
