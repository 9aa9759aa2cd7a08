/*
 * A PureMVC proxy whose data is a WindowEventVO component on a new GameObject named winEventVO;
 * the constructor hands that component the proxy's Facade.
 */
using Assets.valdaren.Spartacus.Model.vo;
using UnityEngine;

namespace Assets.valdaren.Spartacus.Model {
    class WinEventProxy : PureMVC.Patterns.Proxy {
        public new const string PROXY_NAME = "PROXY_WinEventProxy";
        public WinEventProxy() : base(PROXY_NAME, new GameObject("winEventVO").AddComponent<WindowEventVO>()) {
            WindowEventVO winEventVO = (this.Data as WindowEventVO);
            winEventVO.Facade = this.Facade;
        }
    }
}
