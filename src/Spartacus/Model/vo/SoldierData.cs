using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// One soldier (hero) of a player, as the server sends it; the battle fields are filled by Fight. The arrays
    /// that the readers fill by index come with their slots: ten properties, six equipment parts, and a slot for
    /// each property and buff id.
    /// </summary>
    public class SoldierData
    {
        public class Skill
        {
            public short id;
            public byte level;
            public byte type;
            public int delay;
        }

        public static int tmpLife;

        public int sid;
        public byte job;
        public short hero;
        public int heroface;
        public string name;
        public int level;
        public int starLV;
        public int breakthrough;
        public int exp;
        public int[] equipments = new int[6];
        public int[] property = new int[10];
        public int[] equipment_property = new int[40];
        public byte[][] constellation;
        public Skill[] skills;
        public Skill[] availibleSkills;
        public int skillcount;
        public int changeskillid;
        /// <summary>
        /// In the battle formation: it holds a formation slot (a position below 0 is none).
        /// </summary>
        public bool isFighting
        {
            get { return position >= 0; }
        }
        public bool istrain;
        public bool isCombat;
        public bool isdead;
        public bool isdelect;
        public int traintime;
        public int traintype;
        public int accompany;
        public byte IncreaseLevel;
        public short grownum;
        public sbyte buffProperty;
        public short buffValue;
        public byte buffround;
        public byte[] buff;
        public int[] buff_value = new int[40];
        public List<int[]> buff_list = new List<int[]>();

        public byte side;
        public sbyte position;
        public int teamIndex;
        public int fight_index;
        public int actdistance;
        public int acttype;
        private int? battleLife;
        /// <summary>
        /// The life left: the first property (hp) as the server sent it, until a battle sets it.
        /// </summary>
        public int life
        {
            get { return battleLife ?? property[0]; }
            set { battleLife = value; }
        }
        public int maxHp;
        public int ShowLife;
        public int delay;
        public short nextAction;
        public SoldierData forceAtkSoldier;

        /// <summary>
        /// Keeps the skills whose slot holds a skill (an id below 0 is an empty slot).
        /// </summary>
        public void checkAvailibleSkills()
        {
            List<Skill> list = new List<Skill>();
            if (skills != null)
            {
                foreach (Skill skill in skills)
                {
                    if (skill != null && skill.id >= 0)
                    {
                        list.Add(skill);
                    }
                }
            }
            availibleSkills = list.ToArray();
        }
    }
}
