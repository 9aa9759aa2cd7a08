/*
 * Shows one skill, chosen by gameStatus, in a dialog and lets the player swap it in. Registration
 * reads the player and game-status proxies, and view setup fills in the coloured skill name, a
 * description with numbers inserted, and the star box and icon. Clicking changeskill hands a
 * type-4 message to the socket proxy. HandleNotification passes MSG_SOLDIER bodies to
 * processSkill, which either writes the skill into the selected soldier slot or closes the dialog
 * and shows the server's tip text. A ring tween pulses back and forth through OnObjectTweenOver.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using System;
using System.Collections;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.IO;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    class SkillDialogMediator:ValdarenMediator
    {
        public const string MEDIATOR_NAME = "MEDIATOR_SkillDialogMediator"; 
        GameStatusVO gameStatus;
        MyInfoVo myInfo;	
        SkillDialogView dialogView;
		UIImageButton changeskill;
		GameObject dialogg;
		FSpriteAnimation arrowFsa;
		GameObject ringg; 
        /// <summary>
        /// Switches between 1 and 2 each time the ring tween ends, which picks the next pulse. Any
        /// other value starts no tween.
        /// </summary>
        byte ringtype;
        private int[] skillValue = new int[] { 1, 4, 7, 10 };
        /// <summary>
        /// Reused for every reply, with setBuffer pointing it at each new payload.
        /// </summary>
        DataInputStream dis = new DataInputStream();
        public SkillDialogMediator()
            : base(MEDIATOR_NAME, new GameObject("SkillDialogView").AddComponent<SkillDialogView>(),false)
        {

        }
        public override void OnRegister()
        {
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            base.OnRegister();
        }
        public override IList<string> ListNotificationInterests()
        {
            IList<string> interests = new List<string>();
            // Subscribes to header name 4, the same message number that changeskill sends.
            interests.Add(MSG_Define.MSG_HEADER_NAME[4]); 
            return interests;
        }
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
			dialogView=this.ViewComponent as SkillDialogView;
			dialogg=dialogView.getPane("SkillDialogView").gameObject;
			changeskill=dialogView.getImageButton("changeskill");
            // skillStar is counted from 1, so star 1 uses equipnameColor[0] and box_0.
            dialogView.getLabel("skillnamelab").text = Configration.equipnameColor[gameStatus.skillStar - 1] + Configration.skillsConfig[gameStatus.skillID].name + "[-]";
            string temp=string.Empty;
            // The template is split on "{s}" or on the character 's', depending on this flag, and
            // a number goes into each gap, so n pieces take n-1 numbers. The first number is
            // |desConfig[0] + desConfig[1]*level + (star-1)*|property_value||. For example, 10, 2,
            // level 3, star 2 and property_value -5 give 10+6+5 = 21, coloured by star.
            if(Configration.isEngVerBuilding)
            {
                string[] sArray = Configration.skillsConfig[gameStatus.skillID].des.Split(new string[] { "{s}" }, StringSplitOptions.None);
                for (int j = 0; j < sArray.Length - 1; j++)
                {
                    if (j == 0)
                    {
                        temp = temp + sArray[j] + Configration.equipnameColor[gameStatus.skillStar - 1] + Math.Abs(Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2] + Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2 + 1] * Configration.skillsConfig[gameStatus.skillID].level + (gameStatus.skillStar - 1) * Math.Abs(Configration.skillsConfig[gameStatus.skillID].property_value)) + "[-]";
                    }
                    else
                    {
                        // Later gaps multiply by 0, so they show desConfig[2j] alone, with no
                        // colour.
                        temp = temp + sArray[j] + (Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2] + Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2 + 1] * 0);
                    }
                }
                temp += sArray[sArray.Length - 1];
            }
            else
            {
                // Splits at every 's' character in the description text.
                string[] sArray = Configration.skillsConfig[gameStatus.skillID].des.Split(new char[] { 's' });
                for (int j = 0; j < sArray.Length - 1; j++)
                {
                    if (j == 0)
                    {
                        temp = temp + sArray[j] + Configration.equipnameColor[gameStatus.skillStar - 1] + Math.Abs(Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2] + Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2 + 1] * Configration.skillsConfig[gameStatus.skillID].level + (gameStatus.skillStar - 1) * Math.Abs(Configration.skillsConfig[gameStatus.skillID].property_value)) + "[-]";
                    }
                    else
                    {
                        temp = temp + sArray[j] + (Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2] + Configration.skillsConfig[gameStatus.skillID].desConfig[j * 2 + 1] * 0);
                    }
                }
                temp += sArray[sArray.Length - 1];
            }
            dialogView.getLabel("skillinfolab").text = temp;
            // The width is fixed at 180 and the overflow set to ResizeHeight, so long text grows
            // downward, not sideways.
            dialogView.getLabel("skillinfolab").width = 180;
            NGUIFix26To35.SetUILabelOverflow(dialogView.getLabel("skillinfolab"), "ResizeHeight");

            // Box and icon share one position; the box sprite comes from the star and the icon
            // from the skill id.
            dialogView.AddImage(dialogg, "skill", "newgeneralAtlas", "box_" + (gameStatus.skillStar-1), new UnityEngine.Vector3(-90, 40, 0), UnityEngine.Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            dialogView.AddImage(dialogg, "skill_" + gameStatus.skillID, "skillAtlas", "skill_" + gameStatus.skillID, new UnityEngine.Vector3(-90, 40, 0), UnityEngine.Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
        }
		

        
        /// <summary>
        /// Each time the ring's tween finishes, the opposite one starts, 0.8 s each. One grows to
        /// full scale and full opacity, the other shrinks to 0.7 scale and alpha 150, which makes a
        /// repeating pulse.
        /// </summary>
        public override void OnObjectTweenOver(UnityEngine.GameObject obj)
        {
            base.OnObjectTweenOver(obj);
            switch (obj.name)
            {
                case "ringg":
                if (ringg != null)
                {
                    if (ringtype == 1)
                    {
                        addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, UnityEngine.Vector3.one, new UnityEngine.Color32(255, 255, 255, 255));
                        startTween(true);
                        ringtype = 2;
                    }
                    else if (ringtype == 2)
                    {
                        addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, UnityEngine.Vector3.one * 0.7f, new UnityEngine.Color32(255, 255, 255, 150));
                        startTween(true);
                        ringtype = 1;
                    }
                }
                break;
            }
        }
        /// <summary>
        /// RefreshSkill is set after every click, including returnbut and names that match no case.
        /// </summary>
        public override void OnClick(UnityEngine.GameObject sender)
        {
            base.OnClick(sender);               
            string[] n = sender.name.Split('_');
            switch (sender.name)
            {
                case "changeskill":  
                    {    
                        // Nothing changes until the reply comes back in processSkill, and the
                        // dialog stays open meanwhile.
                        Message m = new Message(4, 1);
                        Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
                    }
                    break;
                case "returnbut":
					{
                        Facade.RemoveMediator(MEDIATOR_NAME);
                    }
                    break;
            }
            gameStatus.RefreshSkill=true;
        }

        public void processSkill(byte[] data)
        {
            dis.setBuffer(data);
            // Byte 0 is skipped and byte 1 is the subtype. Only subtype 1 is handled: a result
            // flag, then a tip string on failure.
            dis.setPosition(1);
            byte type = dis.readByte();
            switch (type)
            {
                case 1:
                    {
                        bool result = dis.readBool();
                        if (result == true)
                        {
                            // The selected soldier's slot takes the skill id, the level goes back
                            // to 1, and the type becomes the star. The change is announced before
                            // the dialog closes.
                            myInfo.Soldiers[gameStatus.soldierId].skills[gameStatus.skillselectid].id = gameStatus.skillID;
                            myInfo.Soldiers[gameStatus.soldierId].skills[gameStatus.skillselectid].level = 1;
                            myInfo.Soldiers[gameStatus.soldierId].skills[gameStatus.skillselectid].type = gameStatus.skillStar;                  
                            SendNotification("NOTIFICATION_SKILL_CHANGED");
                            Facade.RemoveMediator(MEDIATOR_NAME); 
                        }
                        else
                        {
                            // On failure the dialog closes first, then the reply text becomes a
                            // type-2 tip. An open tips dialog is removed and SHOW_TIPS is sent;
                            // otherwise the popup command opens DialogTipsMediator.
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            gameStatus.TipsType = 2;                       
                            gameStatus.dialogTips = dis.readString();
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))                           	
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }	
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }	
                            
                        }
                    }
                    break;
                default:break;
            }
        }
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            // Only MSG_SOLDIER is acted on, and its body must be the raw reply bytes.
            switch (notification.Name)
            {
                case "MSG_SOLDIER":
                    processSkill(notification.Body as byte[]);
                    break;
            }
        }
    }
}
