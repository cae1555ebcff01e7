// Stand-in for the game server (not rebuilt): the commands of account and social jobs (profile, phone, real name, chat, mail, invite, ranks, fund).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> Social(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
