namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One VIP level of the config: what it requires and what it gives.
    /// </summary>
    public class VipInfo
    {
        public int id;
        public int require;
        public string info;
    }
}
