/*
 * Holds one soldier's id, name, slot, config, job and hero as public fields; the constructor fills
 * every field except isLoadingOK, which stays false until other code sets it.
 */
using Assets.valdaren.Spartacus.View;

namespace Assets.valdaren.Spartacus.View{
	internal class NewActiveSoldier
	{
		
        public NewActiveSoldier(int sid, string name,sbyte positionid, string config, byte job, short hero)
        {
            this.sid = sid;
            this.name = name;
            this.positionid = positionid;
            this.config = config;
            this.job = job;
            this.hero = hero;
        }
		public int sid;
        public string name;
        public sbyte positionid;
        public string config;
        public byte job;
        public bool isLoadingOK;//资源是否加载结束
        public short hero;
	}
}
