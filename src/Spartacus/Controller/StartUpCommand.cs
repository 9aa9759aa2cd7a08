/*
 * On start-up, caps the Unity frame rate at 30 frames per second and ignores the notification's
 * contents.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.Controller
{
    internal class StartUpCommand : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_StartUpCommand";

        public StartUpCommand()
        {
        }

        public override void Execute(INotification notification)
        {
            Application.targetFrameRate = 30;
        }
    }
}
