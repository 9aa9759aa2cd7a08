/*
 * Plain fields for one fight entry: name, icon, id, rank, level, fought flag and win flag.
 */
namespace Assets.valdaren.Spartacus.Model.vo {
    class FightInfo {
        public string name;
        public byte headicon;
        public int id;
        public int rank;
        public byte level;
        public byte isFighted;
        public bool iswin;
    }
}
