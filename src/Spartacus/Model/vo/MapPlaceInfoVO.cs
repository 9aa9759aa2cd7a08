namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One map of the world with the state of its places, stars and rewards.
    /// </summary>
    public class MapPlaceInfoVO
    {
        public byte MapID;
        public string MapName;
        public byte MapType;
        public byte[] PlaceInfo;
        public byte[] EasyStar;
        public byte[] HardStar;
        public byte[] RewardType;
        public byte[] EasyRewardType;
        public byte[] HardRewardType;
        public int EasyReward;
        public int HardReward;
    }
}
