namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One skill as the skill config describes it for the skill screens.
    /// </summary>
    public class SkillConfigData
    {
        public int skillid;
        public string name;
        public byte job;
        public byte roletype;
        public int moneycost;
        public int soulcost;
        public int studylv;
        public byte[] rd = new byte[10];
        public string des;
        public float[] desConfig;
        public int act_dest;
        public int type;
        public int lv_value;
        public short property_value;
        public float level;
    }
}
