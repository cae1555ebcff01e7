// Stand-in for the game server (not rebuilt): the commands of the mini-games (God, trees, Yaochi, super red packet).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> MiniGames(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
