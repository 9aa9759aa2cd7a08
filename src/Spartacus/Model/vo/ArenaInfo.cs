/*
 * Plain fields for one arena entry: status, fight, user, icon, buff and money.
 */
namespace Assets.valdaren.Spartacus.Model.vo {
    class ArenaInfo {
        public byte status;
        public int fightid;
        public string username;
        public byte headicon;
        public byte buffid;
        public int money;
    }
}
