// Stand-in for the game server (not rebuilt): the commands of the battle (mode select, battle data, kills, weapon level, results, guide).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> Battle(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
