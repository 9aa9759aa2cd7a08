using System;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// Which screen to open or pop up, and the arguments of its mediator's constructor.
    /// </summary>
    public class OpenWindowParmVO
    {
        public enum OpenMode
        {
            Open,
            Popup
        }

        public OpenMode openMode;
        public Type WindowType;
        public object[] Paramers;

        public OpenWindowParmVO()
        {
        }

        public OpenWindowParmVO(OpenMode mode, Type windowType, params object[] paramers)
        {
            openMode = mode;
            WindowType = windowType;
            Paramers = paramers;
        }
    }
}
