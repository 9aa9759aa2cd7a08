/*
 * Holds a drag flag plus a DragDirection enum whose values run from LEFT 0 to NONE 4.
 */
using UnityEngine;

namespace Assets.valdaren.Spartacus.Model.vo {
    public class DragVO {
        public bool isDrag;

        public enum DragDirection {
            LEFT = 0,
            RIGHT = 1,
            UP = 2,
            DOWN = 3,
            NONE = 4,
        } 
    }
}
