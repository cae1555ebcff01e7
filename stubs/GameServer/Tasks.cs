// Stand-in for the game server (not rebuilt): the commands of tasks and events (daily tasks, achievements, eggs, wheel, videos).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> Tasks(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
