// Stand-in for the game server (not rebuilt): the commands of the slot games (Fruit1Green, HonorFruit, Fruit3Green, Fruit4Green, Fruit5Green).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServer
{
    public sealed partial class Server
    {
        Dictionary<string, object> Slots(string cmd, Account player, NameValueCollection f)
        {
            return null;
        }
    }
}
