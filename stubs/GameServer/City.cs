// Stand-in for the game server (not rebuilt): the commands of the main city (windows, notices, relogin).
// What the server's operator publishes (notices, running events, the system message, world messages) is set
// by the host or a test; the login answer carries the notices and events, a player's next ping the messages.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Messages waiting for this player's next ping.</summary>
        internal readonly List<(string, Dictionary<string, string>[])> Pushes = new List<(string, Dictionary<string, string>[])>();
    }

    public sealed partial class Server
    {
        /// <summary>The notice board (UPDATE_GAME_NOTE: id, name, content) each login carries.</summary>
        public readonly List<Dictionary<string, string>> Notices = new List<Dictionary<string, string>>();
        /// <summary>The events (update_event_list: id, is_open, start_time, end_time...) each login carries.</summary>
        public readonly List<Dictionary<string, string>> Events = new List<Dictionary<string, string>>();
        int nextTalk = 1;

        /// <summary>The system message (UPDATE_GAME_SYS_INFO) shown, or taken down, at every player's next ping.</summary>
        public void SystemMessage(string msg, bool show)
        {
            PushAll("UPDATE_GAME_SYS_INFO", new Dictionary<string, string> { ["server_msg"] = msg, ["server_msg_status"] = show ? "1" : "0" });
        }

        /// <summary>A system message of the world channel (update_talk_msg, talk_type 3) for every player's next ping.</summary>
        public void WorldMessage(string msg)
        {
            lock (accounts)
                PushAll("update_talk_msg", new Dictionary<string, string> { ["id"] = (nextTalk++).ToString(), ["msg"] = msg, ["talk_type"] = "3", ["sender_id"] = "0" });
        }

        void PushAll(string cmd, Dictionary<string, string> record)
        {
            lock (accounts)
                foreach (Account a in accounts.Values) a.Pushes.Add(Block(cmd, record));
        }

        /// <summary>The login answer with the notices and events added, when there are any.</summary>
        Dictionary<string, object> CityLogin(Dictionary<string, object> reply)
        {
            return Append(reply, new[] { Block("UPDATE_GAME_NOTE", Notices.ToArray()), Block("update_event_list", Events.ToArray()) }
                .Where(b => b.Item2.Length > 0));
        }

        /// <summary>The ping answer with the messages waiting for the player.</summary>
        Dictionary<string, object> CityPing(Account player, Dictionary<string, object> reply)
        {
            Append(reply, player.Pushes);
            player.Pushes.Clear();
            return reply;
        }

        static Dictionary<string, object> Append(Dictionary<string, object> reply, IEnumerable<(string cmd, Dictionary<string, string>[] records)> more)
        {
            reply["data"] = ((Dictionary<string, object>[])reply["data"])
                .Concat(more.Select(b => new Dictionary<string, object> { ["cmd"] = b.cmd, ["data"] = b.records })).ToArray();
            return reply;
        }

        Dictionary<string, object> City(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
