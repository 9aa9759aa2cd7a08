/*
 * Plain fields for one chat message: type, two nicknames, body and id.
 */
namespace Assets.valdaren.Spartacus.Model.vo {
    class ChatMessageVO {
        public byte type;
        public string realnickname;
        public string nickname;
        public string msgBody;
        public int id;   
    }
}
