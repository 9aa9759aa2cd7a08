/// <summary>
/// 阵法详细信息
/// </summary>
namespace Assets.valdaren.Spartacus.Model.vo {
    public class FormationDetail {
        public int id;
        public string name;
        public string position;
        public string detail;
        public byte level;
        public int count;

        /// <summary>
        /// Starts as ten zeros, unlike the other arrays, which stay null until assigned.
        /// </summary>
        public int[] levelupexp = new int[10];
        public int[][] levelupnum;
        public string[] buffname;
        public string skillinfo;
        public SKillConfig skillConfig;
        /// <summary>
        /// As a struct, skillConfig always exists with zeroed fields even before anything is
        /// assigned.
        /// </summary>
        public struct SKillConfig {
            public short skill_id;
            public byte trigger_round;
        }

    }
}
