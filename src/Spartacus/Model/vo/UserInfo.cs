/*
 * Keeps one shared UserInfo per user id in a static dictionary, created on first lookup, so every
 * caller sees the same object for an id. Two static lists hold friend and neighbour ids without
 * duplicates. cleanAll empties the dictionary and both lists.
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// Another player as the friend list knows them; one instance per user id, kept in a static registry
    /// with the ids of the player's friends and neighbours.
    /// </summary>
    public class UserInfo
    {
        private static Dictionary<int, UserInfo> users = new Dictionary<int, UserInfo>();
        public static ArrayList FriendIds = new ArrayList();
        public static ArrayList NeighborIds = new ArrayList();

        public int Id;
        public string Name;
        public int HeadIcon;
        public int Level;
        public bool Isget;
        public bool isReady;
        public bool isLoading;
        public bool isExists = true;

        public static UserInfo getUserInfo(int id)
        {
            UserInfo user;
            // A missing id gets a new entry holding only its Id, so a lookup never returns null.
            if (!users.TryGetValue(id, out user))
            {
                user = new UserInfo();
                user.Id = id;
                users[id] = user;
            }
            return user;
        }

        public static void addFriendId(int id)
        {
            // Contains compares the boxed ints by value, so adding the same id twice keeps one
            // entry.
            if (!FriendIds.Contains(id))
            {
                FriendIds.Add(id);
            }
        }

        public static void removeFriendId(int id)
        {
            // Removes the first matching id; an id that is not in the list is ignored.
            FriendIds.Remove(id);
        }

        public static void addNeighborId(int id)
        {
            if (!NeighborIds.Contains(id))
            {
                NeighborIds.Add(id);
            }
        }

        public static void cleanAll()
        {
            users.Clear();
            FriendIds.Clear();
            NeighborIds.Clear();
        }
    }
}
