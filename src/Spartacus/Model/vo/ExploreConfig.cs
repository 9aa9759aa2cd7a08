/*
 * Plain config fields for an explore entry: name, x and y, id, cost, count and two jagged reward
 * arrays.
 */
namespace Assets.valdaren.Spartacus.Model.vo {
    public class ExploreConfig {
        public string name;
        public short x;
        public short y;
        public short id;
        public short cost;
        public short c_count;
        public int[][] reward;
        public int[][] result_reward;
    }
}
