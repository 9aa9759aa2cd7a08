namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One buff that a skill gives (Configration.skillBuffDict).
    /// </summary>
    public class SoldierSkillBuff
    {
        public int buffid;
        public int type;
        public int value;
        public int lv_value;
        public int round;
    }
}
