/*
 * Turns an InformationVO into an information dialog by sending CMD_PopupMenuCommand with a popup
 * request for OptionDialogMediator. The dialog's parameter array is [type, title, caption,
 * buttons], with the event dispatcher inserted as the second element when one is set. The body
 * must be an InformationVO, because otherwise information is null and the log line throws.
 */
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.Controller
{
    internal class ShowInformationCommand : SimpleCommand
    {
        public const string COMMAND_NAME = "command_ShowInformationCommand";

        public ShowInformationCommand()
        {
        }

        public override void Execute(INotification notification)
        {
            base.Execute(notification);
            InformationVO information = notification.Body as InformationVO;
            Debug.LogWarning("information: " + information.title + " " + information.caption);
            if (information.eventDispatcher == null)
            {
                // The single button label defaults to "cancel". For example, a null option gives
                // the button array ["cancel"].
                string option = information.option == null ? "cancel" : information.option;
                SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.Information, information.title, information.caption, new string[] { option } }));
            }
            else
            {
                string option = information.option == null ? "cancel" : information.option;
                // With a dispatcher present, title, caption and the button array each move one
                // position later in the parameter array.
                SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.Information, information.eventDispatcher, information.title, information.caption, new string[] { option } }));
            }
        }
    }
}
