/*
 * Turns a popup request into a popup event on the shared window event object. The notification
 * body may be a string, a Type or an OpenWindowParmVO. The only string recognised is
 * "MEDIATOR_LoginMediator", which opens LoginMediator. A Type opens that type with no parameters.
 * An OpenWindowParmVO supplies both the window type and its parameters. Any other body is ignored.
 */
using System;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Assets.valdaren.Spartacus.Controller
{
    internal class PopupMenuCommand : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_PopupMenuCommand";

        public PopupMenuCommand()
        {
        }

        public override void Execute(INotification notification)
        {
            GameStatusVO gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            WindowEventVO windowEvent = Facade.RetrieveProxy("PROXY_WinEventProxy").Data as WindowEventVO;
            if (notification.Body is string)
            {
                string str = notification.Body as string;
                if (str == null)
                {
                    return;
                }
                // Any other string is ignored and opens nothing.
                if (!(str == "MEDIATOR_LoginMediator"))
                {
                    return;
                }
                windowEvent.addPopupEvent(typeof(LoginMediator), null);
                return;
            }
            if (notification.Body is Type)
            {
                windowEvent.addPopupEvent(notification.Body as Type, null);
                return;
            }
            if (notification.Body is OpenWindowParmVO)
            {
                OpenWindowParmVO parm = notification.Body as OpenWindowParmVO;
                // Only WindowType and Paramers are passed on. The OpenMode in the parameter object
                // is not used here.
                windowEvent.addPopupEvent(parm.WindowType, parm.Paramers);
            }
        }
    }
}
