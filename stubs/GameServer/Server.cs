// Stand-in for the game server (not rebuilt): an HTTP server on 127.0.0.1 that keeps a small in-memory state
// per player and answers the commands the client sends, in the plain wire format FrameWork.HttpClient reads:
//   request:  POST <url><cmd>, form fields (the command's key/value pairs, user_id, token)
//   reply:    {"code":0,"msg":"","data":[{"cmd":"update_user","data":[{"id":"1001",...}]}, ...]}
// A non-zero code is an error code of the game's ErrorMsg. It also serves the hot-update files (GET <url><path>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The player's record as update_user sends it: strings, as the client's Vo reads them.</summary>
        public readonly Dictionary<string, string> User = new Dictionary<string, string>();
        /// <summary>A banned account is refused at login (error -5).</summary>
        public bool Banned;
        /// <summary>What the statistics address got for this player (login, logout), in order.</summary>
        public readonly List<string> Statistics = new List<string>();
        public string Id { get { return User["id"]; } }
    }

    public sealed partial class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        int nextId = 1001;

        /// <summary>Files of the hot-update server, by path under the root (e.g. "hotfix/android.txt").</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>The commands received, in order.</summary>
        public readonly List<string> Commands = new List<string>();
        public string Url { get; }

        public Server()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose() { listener.Close(); }

        /// <summary>The account of a platform id, made on first use as a new player.</summary>
        public Account Player(string platformUid)
        {
            lock (accounts)
            {
                if (accounts.TryGetValue(platformUid, out var a)) return a;
                a = new Account();
                string id = (nextId++).ToString();
                foreach (var kv in new Dictionary<string, string> {
                    ["id"] = id, ["user_id"] = id, ["long_user_id"] = id, ["platform_uid"] = platformUid, ["user_name"] = platformUid,
                    ["token_uuid"] = Guid.NewGuid().ToString("N"), ["level"] = "1", ["exp"] = "0", ["vip"] = "0",
                    ["common_level"] = "1", ["gold"] = "0", ["diamonds"] = "0", ["red_gold"] = "0", ["soul"] = "0", ["piggy_bank"] = "0",
                    ["vip_exp"] = "0", ["piggy_buy"] = "0", ["piggy_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ["guide_index"] = "0", ["avatar"] = "", ["avatar_border"] = "", ["head_url"] = "", ["channel"] = "" })
                    a.User[kv.Key] = kv.Value;
                accounts[platformUid] = a;
                return a;
            }
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); ctx.Response.StatusCode = 500; ctx.Response.Close(); }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            byte[] body;
            if (ctx.Request.HttpMethod == "GET")
            {
                lock (Files) Files.TryGetValue(path, out body);
                if (body == null) { ctx.Response.StatusCode = 404; ctx.Response.Close(); return; }
            }
            else
            {
                string form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var fields = HttpUtility.ParseQueryString(form);
                lock (accounts)
                {
                    Commands.Add(path);
                    body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Command(path, fields)));
                }
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static Dictionary<string, object> Reply(int code, string msg, params (string cmd, Dictionary<string, string>[] records)[] blocks)
        {
            return new Dictionary<string, object> {
                ["code"] = code, ["msg"] = msg,
                ["data"] = blocks.Select(b => new Dictionary<string, object> { ["cmd"] = b.cmd, ["data"] = b.records }).ToArray() };
        }

        static (string, Dictionary<string, string>[]) Block(string cmd, params Dictionary<string, string>[] records) { return (cmd, records); }

        static string configRoot;

        /// <summary>The rows of a client settings table (GameConfig/name.k), each by its column names.</summary>
        static List<Dictionary<string, string>> Rows(string table)
        {
            if (configRoot == null)
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null && configRoot == null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "003_Monster", "Resources", "GameConfig")))
                        configRoot = Path.Combine(d.FullName, "003_Monster", "Resources", "GameConfig");
            string[] lines = File.ReadAllLines(Path.Combine(configRoot, table + ".k")).Where(l => l.Trim() != "").ToArray();
            string[] names = lines[0].Split('\t');
            return lines.Skip(1).Select(l => l.Split('\t')).Select(v => names.Select((n, i) => (n, i))
                .ToDictionary(c => c.n, c => c.i < v.Length ? v[c.i] : "")).ToList();
        }

        static Dictionary<string, string> Row(string table, string id)
        {
            return Rows(table).FirstOrDefault(r => r.First().Value == id);
        }

        /// <summary>The server's clock, in seconds since the epoch.</summary>
        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        /// <summary>How far the server's clock stands from this machine's (a test may set it to just before a
        /// midnight that has passed: the client only ever moves its clock back).</summary>
        public TimeSpan ClockOffset;

        Dictionary<string, string> ServerTime()
        {
            return new Dictionary<string, string> { ["time"] = (DateTime.Now + ClockOffset).ToString("yyyy-MM-dd HH:mm:ss") };
        }

        Dictionary<string, object> Command(string cmd, System.Collections.Specialized.NameValueCollection f)
        {
            switch (cmd)
            {
                case "Index/User/login":
                case "Index/User/wechatLogin":
                    string uid = cmd == "Index/User/login" ? f["platform_uid"] : f["openid"];
                    if (string.IsNullOrEmpty(uid)) return Reply(-2, "missing account");
                    Account a = Player(uid);
                    if (a.Banned) return Reply(-5, "account banned");
                    return CityLogin(Reply(0, "", new[] {
                        Block("update_user", new Dictionary<string, string>(a.User)),
                        Block("update_user_mail", a.Mails.Select(m => new Dictionary<string, string>(m)).ToArray()),
                        Block("update_server_time", ServerTime()),
                        Block("update_user_day_record", DayRecord(a)) }
                        .Concat(EconomyLogin(a)).Concat(TasksAtLogin(a)).Concat(BattleSideLogin(a)).Concat(MiniGamesLogin(a)).Concat(SlotsLogin(a)).ToArray()));
            }
            if (cmd.StartsWith("xiyou/RecordGameData/"))
            {
                // The statistics address: it takes user_id and channel_id, no token.
                Account who = accounts.Values.FirstOrDefault(x => x.Id == f["user_id"]);
                if (who == null) return Reply(-1, "unknown user");
                who.Statistics.Add(cmd.Substring("xiyou/RecordGameData/".Length));
                return Reply(0, "");
            }
            Account player = accounts.Values.FirstOrDefault(x => x.Id == f["user_id"] && x.User["token_uuid"] == f["token"]);
            if (player == null) return Reply(-1, "login invalid");
            switch (cmd)
            {
                case "Index/Gsystem/info":
                    return CityPing(player, Reply(0, "", Block("update_server_time", ServerTime()), NewTalks(player)));
            }
            // Each group of jobs answers its own commands in its own file, null for a command not its own.
            var answer = City(cmd, player, f) ?? Social(cmd, player, f) ?? Economy(cmd, player, f) ?? Tasks(cmd, player, f)
                ?? Battle(cmd, player, f) ?? BattleSide(cmd, player, f) ?? Slots(cmd, player, f) ?? MiniGames(cmd, player, f);
            if (answer != null) return answer;
            return Reply(99999, "unknown command " + cmd);
        }
    }
}
