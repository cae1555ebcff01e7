// Stand-in for the game server (not rebuilt): the commands of economy jobs (bag, shop, payment, packs, month card, VIP, auction, red-packet exchange).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> Economy(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
