using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// The signed-in player: status, soldiers and items; the Data of MyInfoProxy.
    /// </summary>
    public class MyInfoVo
    {
        public Dictionary<int, SoldierData> Soldiers = new Dictionary<int, SoldierData>();
        public Dictionary<int, Equipment> Equipments = new Dictionary<int, Equipment>();
        public int Level;
        public int Gold;
        public int Money;
        public int Vip;
        public int VipPercent;
        public int Power;
        public int MaxPower;
        public int Exp;
        public int Userid;
        public string Nickname;
        public byte Head;
        public int BagSize;
        public int HeroBagSize;
        public int GoldCount;
        public int ShopValue;
        public int Soul;
        public int[] HolyStone;
        public int SmithLevel;
        public int MaxFriend;
        public int MaxFriendBoxNum;
        public int AddPower;
        public byte AddFightNum;
        public byte BuffID;
        public byte WishByte;
        public byte StoryGuideStep;
        public byte PlayType;
        public byte GetItemType;
        public int ServerID;
        public string ServerName;

        /// <summary>
        /// Whether the bag has room: it holds fewer items than BagSize, worn items aside.
        /// </summary>
        public bool isNotFull
        {
            get
            {
                int inBag = 0;
                foreach (Equipment equip in Equipments.Values)
                {
                    if (equip.soldier_id == 0)
                    {
                        inBag++;
                    }
                }
                return inBag < BagSize;
            }
        }

        /// <summary>
        /// How many items of the given config id the bag holds.
        /// </summary>
        public int countEquipmentById(int configId)
        {
            int count = 0;
            foreach (Equipment equip in Equipments.Values)
            {
                if (equip.configId == configId)
                {
                    count += equip.count;
                }
            }
            return count;
        }
    }
}
