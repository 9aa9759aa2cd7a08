/*
 * Runs the settings menu: a music toggle, a close button, and a logoff button whose action depends
 * on the build's platform and SDK flags. OnRegister caches the game status and player info from
 * their proxies, OnInitializeViewCompleted fetches the buttons and lays them out from that state,
 * and OnClick handles presses. Logoff either hands off to a platform SDK's account call or opens a
 * Yes/No dialog. A "Yes" answer, received in OnDialogResult, clears the user profile and returns
 * to the resource update screen.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks;
using Assets.valdaren.The3rdSide.CommonSDK.IosSdks;
using Assets.valdaren.The3rdSide.DL.DL_ios;
using Assets.valdaren.The3rdSide.HM.Sdkhm;
using Assets.valdaren.The3rdSide.I4.Sdki4;
using Assets.valdaren.The3rdSide.IYY.Sdkiyy;
using Assets.valdaren.The3rdSide.ITools.SdkiTools;
using Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils;
using Assets.valdaren.The3rdSide.PP.PP_ios;
using Assets.valdaren.The3rdSide.TBT.TBT_IOS;
using Assets.valdaren.The3rdSide.XY.Sdkxy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    class GameSettingMediator : ValdarenMediator
    {

        public new const string MEDIATOR_NAME = "MEDIATOR_GameSettingMediator";
        public const string ANDROID_SET_CLAN = "ANDROID_SET_CLAN";
        public const string ANDROID_UN_AUTHORIZE = "ANDROID_UN_AUTHORIZE";
        public const string ANDROID_UN_REGISTER = "ANDROID_UN_REGISTER";
        /// <summary>
        /// Status object from the PROXY_GAMESTATUS proxy. Its IsMusic flag decides the music
        /// button's position and is flipped on each toggle.
        /// </summary>
        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private GameSettingView settingView;
        private UIImageButton musicButton;
        private UIImageButton logoffButton;

        public GameSettingMediator() : base(MEDIATOR_NAME, new GameObject("gameSettingView").AddComponent<GameSettingView>(), false)
        {

        }




        /// <summary>
        /// Caches both proxy data objects at registration, before the view exists, so
        /// OnInitializeViewCompleted can read gameStatus.IsMusic.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;//初始化数据代理
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }

        /// <summary>
        /// Subscribes to the three ANDROID_ constants plus NOTIFICATION_ITOOLS_LOGOUT.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> vi = new List<string>();
            vi.Add(ANDROID_SET_CLAN);
            vi.Add(ANDROID_UN_AUTHORIZE);
            vi.Add(ANDROID_UN_REGISTER);
            vi.Add("NOTIFICATION_ITOOLS_LOGOUT");

            return vi;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            settingView = ViewComponent as GameSettingView;
            musicButton = settingView.getImageButton("musicbutton");
            logoffButton = settingView.getImageButton("logoffButton");

            // The logoff button is hidden outright in builds where is91IOSBuilding is set.
            if (Configration.is91IOSBuilding)
            {
                logoffButton.gameObject.SetActive(false);
            }
            // For the listed SDK names only the button's label text is replaced; the click
            // handling does not change here.
            switch (Configration.sdkName)
            {
                    case "meishi":
                    case "meishiapp":
                    case "360a":
                    case "huawei":
                    case "wdja":
                    case "gfa":
                    case "dc":
                    case "37w":
                    case "br":
                    case "knby":
                        case "skmp":
                        logoffButton.GetComponentInChildren<UILabel>().text = "注 销";
                        break;
            }

            // Places the button at x 95 when music is on and at x 45 when it is off. These are the
            // same targets the toggle tweens to, so the button's starting place matches IsMusic.
            if (gameStatus.IsMusic)
            {
                musicButton.transform.localPosition = new Vector3(95, 20, 0);
            }
            else
            {
                musicButton.transform.localPosition = new Vector3(45, 20, 0);
            }
        }

        /// <summary>
        /// Re-enables the music button's collider that OnClick disabled, so a second press cannot
        /// start while the slide tween is still running.
        /// </summary>
        public override void OnObjectTweenOver(GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "musicbutton":
                    musicButton.GetComponent<BoxCollider>().enabled = true;
                    break;
            }

        }

        /// <summary>
        /// Only "Yes" acts. The dialog's other button, "cancel", matches no case and leaves the
        /// profile untouched.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            switch (result)
            {
                case "Yes":
                    gameStatus.emptyUserProfile();
                    SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_UpdateResourceMediator");
                    break;

            }
        }
        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string[] split = sender.name.Split('_');
            switch (sender.name)
            {
                case "closeMenu":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "logoffButton":
                    // Platform flags are checked in order and the first true one wins, so a build
                    // with two iOS flags set only uses the earlier SDK call. None of these iOS
                    // branches opens the dialog.
                    if (Configration.isIOSBuilding)
                    {
                        SdkiTools.acountManage();
                    }
                    else if (Configration.isKyIOSBuilding)
                    {
                        KUAIYONGutils.UserC();
                    }
                    else if (Configration.isPPIOSBuilding)
                    {
                        PP_ios.UserC();
                    }
                    else if (Configration.isI4IOSBuilding)
                    {
                        Sdki4.acountManage();
                    }
                    else if (Configration.isHMIOSBuilding)
                    {
                        Sdkhm.acountManage();
                    }
                    else if (Configration.isIYYIOSBuilding)
                    {
                        Sdkiyy.acountManage();
                    }
                    else if (Configration.isXYIOSBuilding)
                    {
                        Sdkxy.acountManage();

                    }
                    else if (Configration.isDLIOSBuilding)
                    {
                        DL_ios.UserC();
                    }
                    else if (Configration.isTBTIOSBuilding)
                    {
                        TBT_IOS.UserC();
                    }
                    else if (Configration.isSDKIOSBuilding)//SDK
                    {
                        IosSdks.UserC();
                    }
                    else
                    {
                        // On Android SDK builds whose sdkName is in this list, the SDK's Logout
                        // runs and the break leaves the switch before the dialog opens. Other SDK
                        // names and non-SDK builds fall through to the dialog.
                        if (Configration.isSDKAndroidBuilding)
                        {
                            if ("91".Equals(Configration.sdkName) || "dja".Equals(Configration.sdkName) || "uca".Equals(Configration.sdkName) ||
                                "yyha".Equals(Configration.sdkName) || "anzhia".Equals(Configration.sdkName) || "gfa".Equals(Configration.sdkName) || "meishi".Equals(Configration.sdkName) || "xiaomia".Equals(Configration.sdkName)
                        || "wdja".Equals(Configration.sdkName) || "oppoa".Equals(Configration.sdkName) || "37w".Equals(Configration.sdkName) || "huawei".Equals(Configration.sdkName) || "dc".Equals(Configration.sdkName) || "49".Equals(Configration.sdkName) || "sy".Equals(Configration.sdkName) || "mmy".Equals(Configration.sdkName) || "br".Equals(Configration.sdkName))
                            {
                                AndroidSdks.Logout();
                                break;
                            }
                        }

                        // Opens a Yes/No popup with two localized strings and the button results
                        // "Yes" and "cancel", which OnDialogResult matches.
                        SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                        Common.getLocaleString("cs_SearchDialogMediator_719_0"), Common.getLocaleString("cs_GameSettingMediator_84"), new string[] { "Yes", "cancel" } }));
                    }

                    break;
                case "musicbutton":
                    // The collider stays off until OnObjectTweenOver sees this button's tween
                    // finish.
                    musicButton.GetComponent<BoxCollider>().enabled = false;
                    // Example: with music on, a press stops it, sets IsMusic to false and slides
                    // the button from x 95 to x 45 over 0.2 seconds. The next press reverses both.
                    if (gameStatus.IsMusic)
                    {
                        AudioController.StopMusic();
                        gameStatus.IsMusic = false;
                        addTween(TweenType.Position, musicButton.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(45, 20, 0));
                        startTween(true);
                    }
                    else
                    {
                        gameStatus.IsMusic = true;
                        AudioController.PlayMusic("bg_gamehall");
                        addTween(TweenType.Position, musicButton.gameObject, UITweener.Method.EaseInOut, 0.2f, new Vector3(95, 20, 0));
                        startTween(true);
                    }
                    break;
            }
        }



    }

}
