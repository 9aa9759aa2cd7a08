using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

namespace  Assets.valdaren.Spartacus.View.Component
{
	public class DamageInfo{
		public sbyte id;
		public byte[] buf;
		public int damage;//伤害数值
		//type 伤害级别 1 normal 2 crit 3 miss 9 heal
		public byte type = 1;
		public int steal=0; //生命窃取的值
		
	}
	
	public class Behavior{
		public byte[] startbuf;//开始前buf消耗的数据
		public byte[] endbuf;  //结束后buf造成的伤害数据
		public bool specialidx = false;//在播放起始动作的时候往前跳一帧，避免重复播放
		public sbyte id = -1;  //施法者 id
		public short behaviorid = -2;  //技能ID
		public string msg;
		public sbyte targeid=-1; //目标ids
		/// <summary>
		/// <int[],int> 复活的目标 和 复活的血量
		/// </summary>
		public List<int[]> relivelist = new List<int[]>();
		/// <summary>
		/// Starts empty rather than null, so callers can add entries without first creating the
		/// list.
		/// </summary>
		public List<DamageInfo> damagelist = new List<DamageInfo>();
		/// <summary>
		/// Unlike the two lists above, this one is never created here and stays null until
		/// something assigns it.
		/// </summary>
		public List<BufDamage> bufdamagelist; 
	}
	public class BufDamage{
		public byte id;
		public int damage;
	}
}
