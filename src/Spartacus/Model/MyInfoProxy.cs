/*
 * Registers a new MyInfoVo under "Proxy_MyInfoProxy", and ChatSocketProxy reads the user id from
 * it when it logs in.
 */
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Patterns;

namespace Assets.valdaren.Spartacus.Model
{
    internal class MyInfoProxy : Proxy
    {
        public const string PROXY_NAME = "Proxy_MyInfoProxy";

        public MyInfoProxy() : base("Proxy_MyInfoProxy", new MyInfoVo())
        {
        }
    }
}
