/*
 * Replaces the socket proxy on request: any proxy registered as PROXY_SocketProxy is removed, with
 * a warning logged, before a new SocketProxy is registered, built from the notification body,
 * which must hold a SocketProxy.ServerType value.
 */
using UnityEngine;
using PureMVC.Patterns;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.Controller
{
    class ConnectToServer : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_ConnectToServer";

        public override void Execute(PureMVC.Interfaces.INotification notification)
        {
            base.Execute(notification);
            if (Facade.HasProxy("PROXY_SocketProxy"))
            {
                Debug.LogWarning("REMOVE PROXY:" + Facade.RetrieveProxy("PROXY_SocketProxy"));
                Facade.RemoveProxy("PROXY_SocketProxy");
            }

            WaitForSeconds delay = new WaitForSeconds(1.5f);      

            Facade.RegisterProxy(new SocketProxy((SocketProxy.ServerType)notification.Body));
        }
    }
}
