// Stand-in for the game server (not rebuilt): the commands of the main city (windows, notices, relogin).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> City(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
