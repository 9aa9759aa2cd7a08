/*
 * Switches the active screen when notified. Execute reads the shared GameStatusVO and
 * WindowEventVO from their proxies and queues removal of the current mediator. It then stores the
 * next mediator's name in CurrentMediatorName and queues an event to open it; this command queues
 * events only and builds no mediator itself. The next screen comes from the notification: either
 * the network-error name, or a body that is a known name string, a Type, or an OpenWindowParmVO.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;

namespace Assets.valdaren.Spartacus.Controller
{
    class ChangeScreenCommand : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_ChangeScreenCommand";
        public const string SHOWNETERR_COMMAND = "SHOWNETERR_COMMAND";



        public override void Execute(PureMVC.Interfaces.INotification notification)
        {
            GameStatusVO gsvo = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;

            WindowEventVO wvo = Facade.RetrieveProxy("PROXY_WinEventProxy").Data as WindowEventVO;
            Debug.Log("CurMediator :" + gsvo.CurrentMediatorName + " -> " + notification.Body);

            Debug.Log("changer found the exitsmeditor[" + gsvo.CurrentMediatorName + "] ,removing...");
            // Queued before CurrentMediatorName is overwritten below, since it must name the
            // screen being left; this happens for every notification, even when the body matches
            // no case and no change event follows.
            wvo.addRemoveEvent(gsvo.CurrentMediatorName);

            switch (notification.Name)
            {
                case ChangeScreenCommand.SHOWNETERR_COMMAND:
                    gsvo.CurrentMediatorName = "MEDIATOR_NetworkErrorMediator";
                    wvo.addChangeEvent(typeof(NetworkErrorMediator), new object[] { notification.Body });
                    break;
                default:
                    if (notification.Body is string)
                    {
                        gsvo.CurrentMediatorName = notification.Body as string;
                        switch (notification.Body as string)
                        {

                            case "MEDIATOR_LoginMediator": wvo.addChangeEvent(typeof(LoginMediator), null); break;
                            case "MEDIATOR_MainMediator":
                                {
                                    wvo.addChangeEvent(typeof(MainMediator), null);
                                    break;
                                }
                            case "MEDIATOR_UpdateResourceMediator":
                                {
                                    wvo.addChangeEvent(typeof(UpdateResourceMediator), null);
                                    break;
                                }
                            // An unlisted name still becomes CurrentMediatorName, and
                            // UnknownMediator receives that name as its parameter.
                            default: wvo.addChangeEvent(typeof(Assets.valdaren.Spartacus.View.UnknownMediator), new object[] { notification.Body }); break;
                        }
                    }
                    else if (notification.Body is Type)
                    {

                        gsvo.CurrentMediatorName = mediatorNameOf(notification.Body as Type);
                        wvo.addChangeEvent(notification.Body as Type, null);
                    }
                    else if (notification.Body is OpenWindowParmVO)
                    {
                        OpenWindowParmVO owvo = notification.Body as OpenWindowParmVO;
                        gsvo.CurrentMediatorName = mediatorNameOf(owvo.WindowType);
                        wvo.addChangeEvent(owvo.WindowType, owvo.Paramers);
                    }
                    break;
            }
        }

        // The name the mediator registers under: its own MEDIATOR_NAME, which is not always
        // "MEDIATOR_" + its class name (ExploreDialogMediator's is "Mediator_ExploreDialogMSGMediator").
        private static string mediatorNameOf(Type type)
        {
            // Type.GetField(name) finds public fields, const ones included, and GetValue(null)
            // reads a static or const value; a type Foo without the field yields MEDIATOR_Foo.
            System.Reflection.FieldInfo name = type.GetField("MEDIATOR_NAME");
            return name != null ? (string)name.GetValue(null) : "MEDIATOR_" + type.Name;
        }
    }
}
