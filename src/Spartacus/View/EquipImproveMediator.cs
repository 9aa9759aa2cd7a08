/*
 * Runs the improve window for the item at gameStatus.EquipId. OnRegister shows loading and fetches
 * the shared GameStatusVO and MyInfoVo. OnInitializeViewCompleted draws the item on the left,
 * fills the material counter and hides loading. A click on Improvebut shows a tip, offers the
 * shop, or sends a request and blocks repeats through isTrue. On a success reply, the removeEffect
 * coroutine plays an animation and then draws the item on the right. On a failure reply, a
 * DialogTipsMediator shows the error text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;

using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using PureMVC.Interfaces;
using System;

namespace Assets.valdaren.Spartacus.View
{
	internal class EquipImproveMediator : ValdarenMediator
	{
		new public const string MEDIATOR_NAME = "MEDIATOR_EquipImproveMediator";
		public const string SHOW_ICONNUM = "SHOW_ICONNUM";
		
		
		private GameStatusVO gameStatus=null;
		private MyInfoVo myInfo=null;
		
		private GameObject leftmenu = null;
		private GameObject rightmenu = null;
		private GameObject equipimprove = null;
		
		private EquipImproveView equipimproveView = null;
		
		private UILabel labmoney=null;
		private UILabel labgold=null;
		private UILabel iconlabnum=null;
		
		FSpriteAnimation equipimproveanim = null;
		UIPanel equipimprovePanel=null;
		GameObject initequipg=null;
		GameObject shownewequipg=null;
		
		/// <summary>
		/// One reader serves every reply, and processEquipment resets its buffer and position each
		/// time.
		/// </summary>
		private DataInputStream dis=new DataInputStream();
	    /// <summary>
	    /// Cleared when a request is sent. Set again by a failed reply or at the end of the success
	    /// animation.
	    /// </summary>
	    private bool isTrue = true;

		public EquipImproveMediator()
			: base(MEDIATOR_NAME, (new GameObject()).AddComponent< EquipImproveView>(),false)
		{			
		}
		
		public override IList<string> ListNotificationInterests()
		{
			IList<string> returnList=new List<string>();
			returnList.Add(SHOW_ICONNUM);
			returnList.Add("NOTIFICATION_MYINFO_CHANGED");
			// Header 18 is the same header the request in OnClick is built with (Message(18, 6)).
			returnList.Add(MSG_Define.MSG_HEADER_NAME[18]);
			return returnList;			
		}
		
		public override void OnRegister ()
		{
			base.OnRegister ();
			
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo=Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
		}
		
		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted (valdarenView);
			equipimproveView = ViewComponent as EquipImproveView;
			equipimprovePanel = equipimproveView.getPane("EquipImproveView");
			leftmenu = equipimproveView.getSprite("leftMenu");
			rightmenu = equipimproveView.getSprite("rightMenu");
			labmoney=equipimproveView.getLabel("labMoney");
			labgold=equipimproveView.getLabel("labGold");
			iconlabnum=equipimproveView.getLabel("iconlabnum");
			// This mediator listens for that notification, so the money and gold labels fill at
			// once.
			SendNotification("NOTIFICATION_MYINFO_CHANGED");
			
			Equipment equip = myInfo.Equipments[gameStatus.EquipId];
			InitEquip(equip);	
			XmlElement equipConfig=Configration.equipmentAllInfo[equip.configId] as XmlElement;
			int level=int.Parse(equipConfig.GetAttribute("level"));
			// needNum holds four entries per equipment level, indexed by property_lv. For level 2
			// and property_lv 1 the index is (2-1)*4+1 = 5. If needNum[5] is 3 and myInfo holds 2
			// of id 753, the label reads "3/2" in red.
			iconlabnum.text=Configration.needNum[(level-1)*4+equip.property_lv]+"/"+myInfo.countEquipmentById(753);
			if(Configration.needNum[(level-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
			{
				iconlabnum.color=Color.red;
			}
			else
			{
				iconlabnum.color=Color.white;
			}
			
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");

		}
	
		//初始化左边装备信息
		private void InitEquip(Equipment equip)
		{
			if(initequipg!=null)
			{
				GameObject.Destroy(initequipg);
			}
			initequipg = equipimproveView.AddSprite(leftmenu, "InitEquip", Vector3.zero, Vector3.one);
			equipimproveView.AddImage(initequipg, "equipbg", "newgeneralAtlas", "box_"+equip.property_lv, new Vector3(-230, 80, -2), Vector3.one, UISprite.Type.Simple , UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			equipimproveView.AddImage(initequipg, "equipicon", "equipAtlas", "equip_"+Configration.getEquipmentIcon(equip.configId), new Vector3(-230, 80, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			UILabel equipname = equipimproveView.AddLabel(initequipg, "equipname", string.Empty, string.Empty, new Color32(255, 255, 255, 255), new Vector3(-230, 30, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			// The colour prefix is picked by property_lv, and "[-]" closes NGUI's colour tag, so
			// only the name is tinted.
			equipname.text = Configration.equipnameColor[equip.property_lv] + equip.name + "[-]";
            if (equip.equiplv > 0)
            {
                equipimproveView.AddLabel(initequipg, "IncreaseLevel", string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(-200, 60, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
            }
			// Each property entry is [template index, value, colour index]. Rows step 20 units
			// down from y = -10, so row 2 sits at y = -50.
			for (int i = 0; i < equip.property.Length; i++)
			{
				string propertyInfo = Configration.equipmentprotpery[equip.property[i][0]];
				int proper=(int) equip.property[i][1];
				if(Configration.isEngVerBuilding) {
					// English builds fill a "{s}" placeholder. Other builds replace every plain
					// "s" in the template with the value.
					propertyInfo = propertyInfo.Replace("{s}", ""+proper);
				} else {
					propertyInfo = propertyInfo.Replace("s", ""+proper);
				}
				string equippropertycolor = Configration.equippropertyColor[equip.property[i][2]];
				equipimproveView.AddLabel(initequipg, "labProperty_" + i, string.Empty, equippropertycolor + propertyInfo + "[-]", new Color32(255, 255, 255, 255), new Vector3(-305, -10 - i * 20, -2), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			}
		}
		//显示更新右边装备信息
		private void ShowNewEquip(Equipment equip)
		{
			// Mirrors InitEquip on the right side (x 230 instead of -230, rows from x 155) and
			// rebuilds from scratch after each success.
			if(shownewequipg!=null)
			{
				GameObject.Destroy(shownewequipg);
			}
            shownewequipg = equipimproveView.AddSprite(rightmenu, "ShowNewEquip", Vector3.zero, Vector3.one);
			equipimproveView.AddImage(shownewequipg, "equipbg", "newgeneralAtlas", "box_"+equip.property_lv, new Vector3(230, 80, -2), Vector3.one, UISprite.Type.Simple , UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			equipimproveView.AddImage(shownewequipg, "equipicon", "equipAtlas", "equip_"+Configration.getEquipmentIcon(equip.configId), new Vector3(230, 80, -2), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			UILabel equipname = equipimproveView.AddLabel(shownewequipg, "equipname", string.Empty, string.Empty, new Color32(255, 255, 255, 255), new Vector3(230, 30, -2), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Center);
			equipname.text = Configration.equipnameColor[equip.property_lv] + equip.name + "[-]";
            if (equip.equiplv > 0)
            {
                equipimproveView.AddLabel(shownewequipg, "IncreaseLevel", string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(260, 60, -5), Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
            }
			for (int i = 0; i < equip.property.Length; i++)
			{
				string propertyInfo = Configration.equipmentprotpery[equip.property[i][0]];
				int proper=(int) equip.property[i][1];
				if(Configration.isEngVerBuilding) {
					propertyInfo = propertyInfo.Replace("{s}", ""+proper);
				} else {
					propertyInfo = propertyInfo.Replace("s", ""+proper);
				}
				string equippropertycolor = Configration.equippropertyColor[equip.property[i][2]];
				equipimproveView.AddLabel(shownewequipg, "labProperty_" + i, string.Empty, equippropertycolor + propertyInfo + "[-]", new Color32(255, 255, 255, 255), new Vector3(155, -10 - i * 20, -2), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			}
		}

	   private IEnumerator removeEffect()
        {
            // The loop has no exit of its own. StopAllCoroutines below ends it, and the rest of
            // that block still runs up to the next yield.
            bool isTure = true;
            while (isTure)
            {
                // Polls every 0.01 s until the 44 fps animation reaches its last frame.
                if (equipimproveanim.currectFrame == equipimproveanim.lastFrame)
                {
                    equipimproveanim.currectFrame = 0;
                    equipimprove.SetActive(false);
                    equipimproveView.StopAllCoroutines();
                    // The item is read from myInfo again, so the right panel and counter show what
                    // myInfo holds now.
                    Equipment equip = myInfo.Equipments[gameStatus.EquipId];
                    ShowNewEquip(equip);
                    XmlElement equipConfig = Configration.equipmentAllInfo[equip.configId] as XmlElement;
                    int level = int.Parse(equipConfig.GetAttribute("level"));
                    Debug.LogWarning("equip.property_lv=" + equip.property_lv);
                    iconlabnum.text = Configration.needNum[(level - 1) * 4 + equip.property_lv] + "/" + myInfo.countEquipmentById(753);
                    if (Configration.needNum[(level - 1) * 4 + equip.property_lv] > myInfo.countEquipmentById(753))
                    {
                        iconlabnum.color = Color.red;
                    }
                    else
                    {
                        iconlabnum.color = Color.white;
                    }

                    shownewequipg.SetActive(true);
                    // Re-enables the Improvebut click that OnClick disabled before sending.
                    isTrue = true;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }

		private void processEquipment(byte[] data)
		{
			dis.setBuffer(data);
			// Byte 0 is skipped and byte 1 is the command type. Only type 6, the type the request
			// uses, is handled, followed by a short result.
			dis.setPosition(1);
			
			byte cmdType=dis.readByte();
			switch(cmdType)
			{
				case 6:
					short result=dis.readShort();
                    Debug.LogWarning("result=" + result);
					// 0 means success. Any other value is turned into error text by
					// Configration.getString.
					if(result==0)
					{
						if(shownewequipg!=null)
						{
							shownewequipg.SetActive(false);
						}
                      
						// The old animation object is destroyed so only one plays. The new one
						// sits at (230, 60, -300), over the right panel.
						if(equipimprove!=null)
						{
							GameObject.Destroy(equipimprove);
						}
                         equipimprove = equipimproveView.AddSprite(equipimprovePanel.gameObject, "equipimproveanim", new Vector3(230, 60, -300), Vector3.one);
	                     equipimproveanim = equipimproveView.AddAnimation(equipimprove, "equipimproveanim", new Vector3(0, 0, 0), new Vector3(1, 1, 1), "increaseAtlas", "breakanim", true);
                         equipimproveanim.type = FSpriteAnimation.LoopType.ToFirst;
                         equipimproveanim.SetFps(44);
                         equipimproveView.StartCoroutine(removeEffect());
					}
					else
					{
						// TipsType 2 matches no case in DialogTipsMediator, so the text set on the
						// next line is shown unchanged.
						this.gameStatus.TipsType = 2;
						gameStatus.dialogTips=Configration.getString(result);
						// An open tip is removed before SHOW_TIPS is sent. With none open, the
						// popup command creates a DialogTipsMediator, which reads gameStatus on
						// setup.
						if(Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
						{
							Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
							this.SendNotification("SHOW_TIPS");
						}
						else
						{
							this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
						}
						isTrue = true;
					}
						
					break;
			}
		}
		
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch(notification.Name)
			{
				case "NOTIFICATION_MYINFO_CHANGED":
					labmoney.text=""+myInfo.Money;
					labgold.text=""+myInfo.Gold;
					break;
				case "MSG_EQUIPMENT":
					processEquipment(notification.Body as byte[]);
					break;
				// Recomputes the needed/owned counter with the same index formula used on setup.
				case SHOW_ICONNUM:
					Equipment equip = myInfo.Equipments[gameStatus.EquipId];
					XmlElement equipConfig=Configration.equipmentAllInfo[equip.configId] as XmlElement;
					int level=int.Parse(equipConfig.GetAttribute("level"));
					iconlabnum.text=Configration.needNum[(level-1)*4+equip.property_lv]+"/"+myInfo.countEquipmentById(753);
					if(Configration.needNum[(level-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
					{
						iconlabnum.color=Color.red;
					}
					else
					{
						iconlabnum.color=Color.white;
					}
					break;
			}
		}
		
		public override void OnDialogResult (string result)
		{
			string[] args = result.Split('_');
			base.OnDialogResult (result);
				// The whole result string is matched, and "toshop" is the first option of the
				// YesNo dialog opened from OnClick.
				switch(result)
				{
				case "toshop":
					SendNotification("CMD_PopupMenuCommand", typeof(ShopMediator));
					break;
				}
		}
		
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			string[] args=sender.name.Split();
			
			switch(sender.name)
			{
				case "closeButton":
					Facade.RemoveMediator(MEDIATOR_NAME);
					break;
				case "Improvebut":
					// While a request is pending, isTrue is false and clicks are ignored.
					if (isTrue) 
					{
						Equipment equip = myInfo.Equipments[gameStatus.EquipId];
						XmlElement equipConfig = Configration.equipmentAllInfo[equip.configId] as XmlElement;
						int level = int.Parse(equipConfig.GetAttribute("level"));
						// A property_lv of 3 or more is refused with a tip. This also keeps the
						// needNum index within the four entries of a level.
						if (equip.property_lv >= 3)
						{
							gameStatus.TipsType = 2;
							gameStatus.dialogTips = Common.getLocaleString("cs_EquipImproveMediator_251_0");
							if (Facade.HasMediator(DialogTipsMediator.MEDIATOR_NAME))
							{
								Facade.RemoveMediator(DialogTipsMediator.MEDIATOR_NAME);
								this.SendNotification("SHOW_TIPS");
							}
							else
							{
								this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
							}
						}
						else if (Configration.needNum[(level - 1) * 4 + equip.property_lv] > myInfo.countEquipmentById(753))
						{
							SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator),
								OptionDialogMediator.DialogType.YesNo,
								eventDispatcher,
								Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),
								Common.getLocaleString("cs_EquipImproveMediator_271_0"), new string[] { "toshop", "cancel" })
							);
						}
						else
						{
							// Blocks further clicks before the request goes out. The reply handler
							// or the animation coroutine lifts the block.
							isTrue = false;
							Message msg = new Message(18, 6);
							msg.writeInt(gameStatus.EquipId);
							// Assigning the message to the socket proxy's Data hands it over. The
							// request carries only the equipment id.
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}
					break;
			}
		}
	}
}
