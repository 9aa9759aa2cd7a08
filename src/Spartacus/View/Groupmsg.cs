/*
 * Plain data holders for a server list: a group has a name, bulletin, id and an array of servers,
 * and each server adds a host, a game port, a chat port and a type byte.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View
{
    class Groupmsg
    {
        public string name;
        public string bulletin;
        public int id;
        public Servermsg[] servermsg;

    }
    class Servermsg
    {
        public string name;
        public string host;
        public string bulletin;
        public int id;
        public int gameport;
        public int chatport;
        public byte type;
    }
}
