// Stand-in for the game server (not rebuilt): the commands of battle side jobs (heroes, pets, bet panel, war red packets, stove).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> BattleSide(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
