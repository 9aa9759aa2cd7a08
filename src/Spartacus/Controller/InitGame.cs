/*
 * Command named by COMMAND_NAME "CMD_InitGame"; Execute only calls the base SimpleCommand
 * implementation and adds no steps of its own.
 */
using PureMVC.Patterns;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Model;

namespace Assets.valdaren.Spartacus.Controller
{
    class InitGame : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_InitGame";

        public override void Execute(PureMVC.Interfaces.INotification notification)
        {
            base.Execute(notification);
        }
    }
}
