/*
 * Holds one skill's battle numbers as plain public fields with no logic of its own; rd_value comes
 * allocated with ten slots, so readers can fill it by index.
 */
namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One skill as the battle uses it (Configration.skillDict).
    /// </summary>
    public class SoldierSkill
    {
        public short id;
        public string skillname;
        public int type;
        public int skill_type;
        public int act_type;
        public byte act_dest;
        public byte casting_mode;
        public int actcount;
        public int distance;
        public int baseValue;
        public int percent;
        public int lv_value;
        public int property_value;
        public int[] rd_value = new int[10];
        public short score;
        public int delay;
        public int must_delay_round;
    }
}
