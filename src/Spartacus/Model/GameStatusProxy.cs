/*
 * Registers the shared GameStatusVO under "PROXY_GAMESTATUS", the name other code passes to
 * RetrieveProxy to read it.
 */
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Patterns;

namespace Assets.valdaren.Spartacus.Model
{
    internal class GameStatusProxy : Proxy
    {
        public const string PROXY_NAME = "PROXY_GAMESTATUS";

        public GameStatusProxy() : base("PROXY_GAMESTATUS", new GameStatusVO())
        {
        }
    }
}
