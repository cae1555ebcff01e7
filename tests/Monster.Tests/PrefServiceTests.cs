/*
 * Checks that PrefService works as a typed key store. Bools, ints, floats, strings and
 * serializable objects that are set and then saved come back after PlayerLoop.Reset. A key written
 * after save is gone, and absent or removed keys return the type's default or the default passed
 * in. The one test writes, saves, resets and then reads, so that order of calls is what it proves.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Xunit;

namespace Monster.Tests
{
    public class PrefServiceTests : EngineTest
    {
        [Serializable]
        public class Profile
        {
            public string nick;
            public int level;
            public List<int> items;
            /// <summary>
            /// Given an entry before storing, but the copy read back must hold none, so
            /// dictionaries do not travel through setObject. The initializer keeps the copy's field
            /// non-null, which Assert.Empty needs.
            /// </summary>
            public Dictionary<string, int> notStored = new Dictionary<string, int>();
        }

        [Fact]
        public void Typed_values_come_back_from_disk_in_a_new_run_and_missing_keys_give_defaults()
        {
            var prefs = PrefService.Self;
            // Clears keys left by other tests, so hasKey and the default checks see only what this
            // test writes.
            prefs.removeAllKeys();
            prefs.setBool("sound", true);
            prefs.setInt("level", 42);
            prefs.setFloat("volume", 0.75f);
            prefs.setString("nick", "Ann");
            var profile = new Profile { nick = "Ann", level = 7, items = new List<int> { 3, 5 } };
            profile.notStored["x"] = 1;
            prefs.setObject("profile", profile);
            prefs.save();
            // Written after save, so the hasKey check after the reset shows that only saved keys
            // survive.
            prefs.setInt("unsaved", 5);

            PlayerLoop.Reset();

            Assert.True(prefs.getBool("sound"));
            Assert.Equal(42, prefs.getInt("level"));
            Assert.Equal(0.75f, prefs.getFloat("volume"));
            Assert.Equal("Ann", prefs.getString("nick"));
            Assert.False(prefs.hasKey("unsaved"));
            Profile back = prefs.getObject<Profile>("profile");
            Assert.Equal("Ann", back.nick);
            Assert.Equal(7, back.level);
            Assert.Equal(new List<int> { 3, 5 }, back.items);
            Assert.Empty(back.notStored);

            Assert.False(prefs.getBool("missing"));
            Assert.True(prefs.getBool("missing", true));
            Assert.Equal(3, prefs.getInt("missing", 3));
            Assert.Equal(0.5f, prefs.getFloat("missing", 0.5f));
            Assert.Equal("", prefs.getString("missing"));
            Assert.Null(prefs.getObject<Profile>("missing"));
            var fallback = new Profile();
            // Assert.Same: for a missing key GetObject hands back the very fallback instance, not
            // a copy.
            Assert.Same(fallback, prefs.GetObject("missing", fallback));

            prefs.removeKey("level");
            Assert.False(prefs.hasKey("level"));
            Assert.Equal(0, prefs.getInt("level"));
        }
    }
}
