/*
 * Shows a detail popup for one bag item and handles the player's action on it. OnRegister caches
 * the player-info and game-status proxies, and OnInitializeViewCompleted then reads the item at
 * gameStatus.EquipId and passes it to showItemInfo. showItemInfo fills the labels, icons and
 * context buttons, picking the buttons by gameStatus.BagItemType. Button clicks open another
 * popup, send a socket message by assigning it to the socket proxy's Data, or ask for a
 * confirmation whose answer comes back through OnDialogResult. Server replies arrive in
 * HandleNotification, are loaded into the shared dis reader and parsed by processHall, and most
 * paths end by removing this mediator.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.framework.ui;
namespace Assets.valdaren.Spartacus.View
{
	// 背包物品信息控件，是Model-View-Controller模式中的一个Mediator部分。
	class BagItemMSGMediator : ValdarenMediator
	{
        public const string MEDIATOR_NAME="Mediator_BagItemMSGMediator";
		/// <summary>
		/// SHOW_INCREASELEVEL rebuilds the item panel from the current game status; the show and
		/// hide names only toggle the view object.
		/// </summary>
		public const string SHOW_BAGITEMMSGMEDIATOR = "SHOW_BAGITEMMSGMEDIATOR";
		public const string HIDE_BAGITEMMSGMEDIATOR = "HIDE_BAGITEMMSGMEDIATOR";
		public const string SHOW_INCREASELEVEL = "SHOW_INCREASELEVEL";
		/// <summary>
		/// One reader reused for every reply: HandleNotification loads each packet into it just
		/// before processHall reads it, so it only ever holds the latest reply.
		/// </summary>
		DataInputStream dis = new DataInputStream();
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		private BagItemMSGView bagItemMSGView;
		private GameObject bagItemMSG;
		private GameObject equipMsgObj;
		private UILabel labType;
		private UILabel labMsg;
		private UILabel labJob;
		private UILabel equipNameLabel;
		private UILabel labSellGoldInfo;
		private UILabel labCount;
		private UIImageButton butIncrease;
		private UIImageButton butSell;
		private UIImageButton butUse;
		private UIImageButton butUp;
		private UIImageButton butDown;
		private UIImageButton butChange;
		private FSpriteAnimation arrowFsa;
		private UILabel labStarInfo;
		private UIImageButton butEquipImprove;
		private GameObject ringg;
		/// <summary>
		/// Pulse phase read by OnObjectTweenOver: 1 grows the ring to full opacity, 2 shrinks it to
		/// alpha 150, and 0 starts no tween.
		/// </summary>
		private byte ringtype=(byte)0;
		/// <summary>
		/// Item currently displayed; showItemInfo sets it, and the use button and the use reply
		/// both read it.
		/// </summary>
		Equipment showingEquip = null;
		/// <summary>
		/// Count label, created by showItemInfo only for items whose type is above 5; while it is
		/// null, count-change notifications change nothing.
		/// </summary>
		private UILabel numLabel;
		/// <summary>
		/// Blocks repeated use clicks: the use branch clears it, and processHall sets it again once
		/// the use reply has been handled.
		/// </summary>
		private bool isUse=true;
		/// <summary>
		/// Set when a type 18 item is shown, so that a successful use reply adds an extra tip.
		/// </summary>
		private bool issoldiertype=false;
        /// <summary>
        /// Each instance builds a new GameObject carrying the view component and registers it under
        /// MEDIATOR_NAME.
        /// </summary>
        public BagItemMSGMediator():base(MEDIATOR_NAME, new GameObject("BagItemMSGView").AddComponent<BagItemMSGView>(), false)
		{
		}

		// 接受的notification列表
		public override IList<string> ListNotificationInterests()
		{
			// PureMVC passes only the names in this list to HandleNotification.
			List<string> notificationlist = new List<string>();
            notificationlist.Add(SHOW_BAGITEMMSGMEDIATOR);
			notificationlist.Add(HIDE_BAGITEMMSGMEDIATOR);
			notificationlist.Add(MSG_Define.MSG_HEADER_NAME[2]);
			notificationlist.Add("NOTIFICATION_EQUIPMENT_NEW");
			notificationlist.Add("NOTIFICATION_EQUIPMENT_DELETED");
			notificationlist.Add("NOTIFICATION_EQUIPMENT_CHANGE");
			notificationlist.Add("NOTIFICATION_EQUIPMENT_COUNTCHANGE");
			notificationlist.Add(SHOW_INCREASELEVEL);
			return notificationlist;
		}
		// 构造完成
		public override void OnRegister()
		{
			base.OnRegister();
			// The loading indicator stays up until OnInitializeViewCompleted has filled the panel
			// and sends the matching hide.
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			// Both proxies are cached here; OnInitializeViewCompleted reads them, so registration
			// has to come before the view callback.
			myInfo=Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus= Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}
		// 创建视图组件
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			bagItemMSGView = ViewComponent as BagItemMSGView;
			// Every widget that showItemInfo creates later hangs under this pane through the
			// equipMsg container.
			bagItemMSG=bagItemMSGView.getPane("BagItemMSGView").gameObject;
			equipNameLabel=bagItemMSGView.getLabel("equipNameLabel");
			// English builds give the name label a fixed width and let it resize in height, so
			// long names wrap instead of running past the edge.
			if( Configration.isEngVerBuilding ){
				equipNameLabel.width = 116;
				NGUIFix26To35.SetUILabelOverflow( equipNameLabel, "ResizeHeight");
			}
			labType=bagItemMSGView.getLabel("labTypeInfo");

			labMsg = bagItemMSGView.getLabel("labMsgInfo");
			labJob = bagItemMSGView.getLabel("labJobInfo");
			labStarInfo=bagItemMSGView.getLabel("labStarInfo");
			labSellGoldInfo = bagItemMSGView.getLabel("labSellGoldInfo");
			butIncrease = bagItemMSGView.getImageButton("butIncrease");
			butSell = bagItemMSGView.getImageButton("butSell");
			butUse = bagItemMSGView.getImageButton("butUse");
			butUp = bagItemMSGView.getImageButton("butUp");
			butDown= bagItemMSGView.getImageButton("butDown");
			butChange = bagItemMSGView.getImageButton("butChange");
			butEquipImprove=bagItemMSGView.getImageButton("butEquipImprove");
		    // The opener must set gameStatus.EquipId before this popup is pushed, because the item
		    // shown is looked up by that id.
		    Equipment equip = myInfo.Equipments[gameStatus.EquipId] as Equipment;

			showItemInfo(gameStatus.BagItemType,equip);
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
 
		}
		/// <summary>
		/// When the object named ringg finishes a tween, the opposite tween is queued, so the ring
		/// keeps pulsing between scales 1.1 and 0.6; tweens on any other object are ignored here.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			switch(obj.name)
			{
				case "ringg":
					if (ringg != null) {
						if (ringtype == 1) {
							addScaleAndColorTween (
								ringg,
								UITweener.Method.EaseInOut,
								0.8f,
								Vector3.one * 1.1f,
								new Color32 ((byte)(255), (byte)(255), (byte)(255), (byte)(255)));
							startTween (true);
							// Flips the phase so that the next completion takes the other branch:
							// 1, then 2, then 1 again.
							ringtype = (byte)(2);
						} else if (ringtype == 2) {
							addScaleAndColorTween (
								ringg,
								UITweener.Method.EaseInOut,
								0.8f,
							Vector3.one * 0.6f,
								new Color32 ((byte)(255), (byte)(255), (byte)(255), (byte)(150)));
							startTween (true);
							ringtype = (byte)(1);
						}
					}
				break;
			}
		}
		/// <summary>
		/// Builds the whole panel for one item: name, job, price, type and description labels; a
		/// new equipMsg container holding the frame, icon, level badge, property rows or count, and
		/// star images; and the context buttons. Buttons are only switched on here, apart from
		/// butUse for config 676, so any button a case does not touch keeps the state it already
		/// had in the view.
		/// </summary>
		private void showItemInfo(int type,Equipment equip)
		{
			showingEquip=equip;
			// The colour prefix is chosen by property_lv, and the trailing [-] closes that NGUI
			// colour tag.
			equipNameLabel.text = Configration.equipnameColor[equip.property_lv] + equip.name + "[-]";
			// Column 0 of equipmentConfig is used as the job-name index; a value of -1 shows a
			// localized fallback text instead.
			labJob.text = Configration.equipmentConfig[(equip.configId)][0] == -1 ? Common.getLocaleString("cs_BagItemMSGMediator_91_0") : Configration.jobNames[(int)(Configration.equipmentConfig[(equip.configId)][0])];
			XmlElement xmlp = Configration.equipmentAllInfo[equip.configId];
			// sellmoney is parsed to an int and printed again, so an attribute that is not numeric
			// throws here.
			labSellGoldInfo.text = "" + int.Parse( xmlp.GetAttribute("sellmoney"));
			string atlasname=null;
			// The item type picks the icon atlas and the type text. For types 0 to 4, column 2 of
			// equipmentConfig names the part when it is below 5, and the label is left empty
			// otherwise. A type with no case leaves atlasname null and labType unchanged.
			switch((sbyte)equip.type)
			{
				case (sbyte)0:
				case (sbyte)1:
				case (sbyte)2:
				case (sbyte)3:
				case (sbyte)4:
					atlasname="equipAtlas";
					labType.text = Configration.equipmentConfig[(equip.configId)][2] < 5? " " + Configration.partNames[(int)(Configration.equipmentConfig[(equip.configId)][2])]:"";
					break;
				case (sbyte)5:
					atlasname="equipAtlas";
					labType.text =Common.getLocaleString("cs_BagItemMSGMediator_119_0");
					break;
				case (sbyte)6:
				case (sbyte)7:
				case (sbyte)22:
					atlasname="materialAtlas";
					labType.text = Common.getLocaleString("cs_BagItemMSGMediator_109_0");
					break;
				case (sbyte)10:
				case (sbyte)18:
				case (sbyte)20:
					atlasname="materialAtlas";
					labType.text = Common.getLocaleString("cs_BagItemMSGMediator_120_0");
					break;
				case (sbyte)11:
				case (sbyte)14:
				case (sbyte)17:
				case (sbyte)19:
				case (sbyte)21:
					atlasname="mallAtlas";
					labType.text = Common.getLocaleString("cs_BagItemMSGMediator_120_0");
					break;
				case (sbyte)8:
				case (sbyte)9:
				case (sbyte)15:
				case (sbyte)16:
					atlasname="mallAtlas";
					labType.text = Common.getLocaleString("cs_BagItemMSGMediator_109_0");
					break;
			}
			// A new container is made on each call; before calling again, the SHOW_INCREASELEVEL
			// handler destroys the previous one.
			equipMsgObj = bagItemMSGView.AddSprite(bagItemMSG,"equipMsg",Vector3.zero,Vector3.one);
			// type is gameStatus.BagItemType, the context that opened the popup. No button is
			// switched on while ShowEquipMsg is true, and types 4 and above 6 have no case.
			switch(type)
			{
				case 0://我的装备
				       if(gameStatus.ShowEquipMsg==false)
					   {
						    // The increase button is offered only while equiplv is below 16; cases
						    // 3, 5 and 6 repeat this test.
						    if (equip.equiplv < 16) {
								((GameObject)butIncrease.gameObject).SetActive(true);
							}
							((GameObject)butSell.gameObject).SetActive(true);
						// The improve button needs property_lv below 3, type below 5 and player
						// level 21 or more; cases 3, 5 and 6 repeat the same three checks.
						if(equip.property_lv<3)
						{
							if(equip.type<5)
							{
								if(myInfo.Level>=21)
								{
								    ((GameObject)butEquipImprove.gameObject).SetActive(true);
								}
							}
						}
					   }
				break;
				case 1://消耗品
					if(gameStatus.ShowEquipMsg==false)
					{
						// Config 676 still gets the sell button but hides the use button.
						if(equip.configId==676)
						{
							((GameObject)butUse.gameObject).SetActive(false);
						}
						else
						{
							((GameObject)butUse.gameObject).SetActive(true);
						}
						((GameObject)butSell.gameObject).SetActive(true);
					}
				break;
				case 2://材料
					if(gameStatus.ShowEquipMsg==false)
					{
						((GameObject)butSell.gameObject).SetActive(true);
					}
				break;
				case 3://武将装备
						if(gameStatus.ShowEquipMsg==false)
						{
							    ((GameObject)butUp.gameObject).SetActive(true);
							    if (equip.equiplv < 16) {
							 	    ((GameObject)butIncrease.gameObject).SetActive(true);
							 	    ((GameObject)butIncrease.gameObject).transform.localPosition=new Vector3(0,-150,0);
							    }
								if(equip.property_lv<3)
								{
									if(equip.type<5)
									{
										if(myInfo.Level>=21)
										{
										    ((GameObject)butEquipImprove.gameObject).SetActive(true);
										}
									}
								}
						}
				break;
				case 5://类似换装备
						if(gameStatus.ShowEquipMsg==false)
						{
							((GameObject)butDown.gameObject).SetActive(true);
							((GameObject)butChange.gameObject).SetActive(true);
							if (equip.equiplv < 16) {
								((GameObject)butIncrease.gameObject).SetActive(true);
								((GameObject)butIncrease.gameObject).transform.localPosition=new Vector3(120,-150,0);
							}
							if(equip.property_lv<3)
							{
								if(equip.type<5)
								{
									if(myInfo.Level>=21)
									{
									    ((GameObject)butEquipImprove.gameObject).SetActive(true);
									}
								}
							}
						}
				break;
				case 6://就在装备界面 更换武将
						if(gameStatus.ShowEquipMsg==false)
						{
							((GameObject)butChange.gameObject).SetActive(true);
							((GameObject)butChange.gameObject).transform.localPosition=new Vector3(-120,-150,0);
							if (equip.equiplv < 16) {
								((GameObject)butIncrease.gameObject).SetActive(true);
								((GameObject)butIncrease.gameObject).transform.localPosition=new Vector3(0,-150,0);
							}
							if(equip.property_lv<3)
							{
								if(equip.type<5)
								{
									if(myInfo.Level>=21)
									{
									    ((GameObject)butEquipImprove.gameObject).SetActive(true);
									}
								}
							}
						}
				break;
			}
			// The frame starts as sprite box. Types up to 5 switch to box_3 for type 5, or to box_
			// plus property_lv when property_lv is above 0; for example, property_lv 2 gives
			// box_2.
			UISprite equipbg=bagItemMSGView.AddImage(equipMsgObj,"equipbg","newgeneralAtlas","box",new Vector3(-115,80,-2),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			if(equip.type<=5)
			{
				if(equip.type==5)
				{
					equipbg.spriteName="box_3";
					equipbg.MakePixelPerfect();
				}
				else
				if(equip.property_lv>0)
				{
					equipbg.spriteName="box_"+equip.property_lv;
					equipbg.MakePixelPerfect();
				}
			}
			else
			{
				// Other types take minpropertylv from the first XML node with this id and use one
				// less, so a value of 3 gives box_2, while 0 keeps the default frame.
				XmlNodeList xnl = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id="+equip.configId+"]");
				XmlElement xmlp1 = (XmlElement)xnl[0];
				if(int.Parse(xmlp1.GetAttribute("minpropertylv"))!=0)
				{
					equipbg.spriteName="box_"+(int.Parse(xmlp1.GetAttribute("minpropertylv"))-1);
					equipbg.MakePixelPerfect();
				}
			}
			// The icon is equip_ plus the getEquipmentIcon result, drawn from the atlas picked
			// above at the same position as the frame.
			UISprite equipIconBG = bagItemMSGView.AddImage(equipMsgObj,"equipicon",atlasname,"equip_"+ Configration.getEquipmentIcon(equip.configId),new Vector3(-115,80,-2),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			// The +N level badge appears only when equiplv is above 0.
			if(equip.equiplv>0)
			{
				bagItemMSGView.AddLabel(equipMsgObj,"IncreaseLevel","" ,"+"+equip.equiplv, Color.yellow, new Vector3(-85, 58, -5), Vector3.one*16, UILabel.Effect.Outline, UIWidget.Pivot.Right);
			}
			if(equip.type<=5)
			{
				bagItemMSGView.AddLabel(equipMsgObj,"Property","", Common.getLocaleString("cs_BagItemMSGMediator_201_0"), Color.yellow, new Vector3(-10, 105, -2), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				// One row per property entry: element 0 picks the text template, element 1 is the
				// value and element 2 picks the colour. Rows step down 20 units from y 105, so row
				// 3 sits at y 45.
				for(int i=0;i<equip.property.Length;i++)
				{
					string temp=Configration.equipmentprotpery[equip.property[i][0]];
					int value=equip.property[i][1];
					// English templates mark the value slot as {s}; other builds replace every
					// letter s in the template with the value.
					if( Configration.isEngVerBuilding ){
						temp=temp.Replace("{s}", ""+value);
					}else{
						temp=temp.Replace("s", ""+value);
					}
					string tempcolor=Configration.equippropertyColor[equip.property[i][2]];
					bagItemMSGView.AddLabel(equipMsgObj,"labProperty_" + i,"" ,tempcolor+temp+"[-]", Color.white, new Vector3(30, 105-i*20, -2), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
				}
			}
			else
			{
				// Types above 5 show a count instead of properties; numLabel is kept so that
				// count-change notifications can update it in place.
				bagItemMSGView.AddLabel(equipMsgObj,"numtitle","", Common.getLocaleString("cs_BagItemMSGMediator_213_0"), Color.yellow, new Vector3(-10, 100, -2), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				numLabel=bagItemMSGView.AddLabel(equipMsgObj,"numLabel","", ""+equip.count, Color.white, new Vector3(100, 100, -2), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			}
			// The star text comes from the level attribute: levels 1 to 6 give that many stars,
			// and any other value shows a "none" text.
			XmlElement xml = Configration.getEquipmentConfig(equip.configId);
			if(xml!=null)
			{
				Debug.LogWarning("equip.level="+xml.GetAttribute("level"));
				Debug.LogWarning("configid="+equip.configId);
				switch(int.Parse(xml.GetAttribute("level"))){
					case 1:
					labStarInfo.text = "★";
						break;
					case 2:
					labStarInfo.text = "★★";
						break;
					case 3:
					labStarInfo.text = "★★★";
						break;
					case 4:
					labStarInfo.text = "★★★★";
						break;
					case 5:
					labStarInfo.text = "★★★★★";
						break;
					case 6:
					labStarInfo.text = "★★★★★★";
						break;
				default:
					if( Configration.isEngVerBuilding ){
						labStarInfo.text = "Without";
					}else{
						labStarInfo.text = "无";
					}
						break;
				}
			}
			// Types 10, 20 and 22 overlay a job image taken from extendvalue0 when it is above 0.
			// Type 10 draws it as a 33 by 32 sliced equip_ sprite, and the other two draw a
			// blueprintjob_ sprite.
			if(equip.type==22 || equip.type==20 || equip.type==10)
			{
				XmlElement xml1 = Configration.getEquipmentConfig(equip.configId);
				if(xml1!=null)
				{
					if(int.Parse(xml1.GetAttribute("extendvalue0"))>0)
					{
						if(equip.type==10)
						{
							bagItemMSGView.AddImage(equipMsgObj,"jobimg",atlasname,"equip_"+int.Parse(xml1.GetAttribute("extendvalue0")),new Vector3(-115f,80f,-2),new Vector3(33f,32f,1f),UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						}
						else
						{
							bagItemMSGView.AddImage(equipMsgObj,"jobimg",atlasname,"blueprintjob_"+int.Parse(xml1.GetAttribute("extendvalue0")),new Vector3(-115f,80f,-2),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						}
					}
					// When extendvalue1 is 1 to 4, the star badge is placed with a left pivot at x
					// -145; otherwise it uses a right pivot at x -85. In both cases it is anchored
					// to the item icon.
					if(int.Parse(xml1.GetAttribute("extendvalue1"))>0 && int.Parse(xml1.GetAttribute("extendvalue1"))<5)
					{
						UISprite starImage=bagItemMSGView.AddImage(equipMsgObj,"starimg",atlasname,"blueprintstar_"+int.Parse(xml1.GetAttribute("extendvalue1")),new Vector3(-145f,82,-2),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
						Configration.setAnchor(starImage,equipIconBG,0,starImage.width,3,3+starImage.height,0,0,0,0);
					}
					else
					{
						UISprite starImage=bagItemMSGView.AddImage(equipMsgObj,"starimg",atlasname,"blueprintstar_"+int.Parse(xml1.GetAttribute("extendvalue1")),new Vector3(-85f,82,-2),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
						Configration.setAnchor(starImage,equipIconBG,-starImage.width,0,3,3+starImage.height,1,1,0,0);
					}
				}
			}
			else
			if(equip.type==18)
			{
				// Type 18 hides the item icon and shows the head of each hero in configXML whose
				// id equals extendvalue0; when extendvalue1 is 1, a patch icon is added for each
				// such hero.
				issoldiertype=true;
				equipIconBG.gameObject.SetActive(false);
				XmlElement xml1 = Configration.getEquipmentConfig(equip.configId);
				if(xml1!=null)
				{
					XmlNodeList xmlNodeList = Configration.configXML.SelectNodes("Heros/Hero[@id="+int.Parse(xml1.GetAttribute("extendvalue0")) + "]");
					for(int i = 0; i < xmlNodeList.Count; i++){
						XmlElement elem = (XmlElement)xmlNodeList[i];
					   	GameObject Iconimg=bagItemMSGView.AddSprite(equipMsgObj,"equipimg",Vector3.zero,Vector3.one*0.6f);
						bagItemMSGView.AddImage(Iconimg,"heroicon","soldierAtlas","herohead_"+elem.GetAttribute("icon"),new Vector3(-195,85,Iconimg.transform.position.z-1),Vector3.one,UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
						if(int.Parse(xml1.GetAttribute("extendvalue1"))==1)
						{
							bagItemMSGView.AddImage(equipMsgObj,"patchicon","soldierAtlas","patchicon",new Vector3(-130,100,equipMsgObj.transform.position.z-5),Vector3.one,UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						}
					}
				}
			}
			// The description text is looked up in allequipmentInfo by configId.
			labMsg.text = "" + Configration.allequipmentInfo[(equip.configId)];
		}
		/// <summary>
		/// Reads the sub-command byte that follows the byte HandleNotification skipped. Only
		/// sub-command 10 is handled, which is the reply to the use request that OnClick sends as
		/// message 2/10.
		/// </summary>
		private void processHall() {

			byte flag = dis.readByte();
			switch (flag) {
			case (byte)10:
				//使用
				byte b=dis.readByte();
				// A status of 0 means failure and is followed by the server's tip string; any
				// other status counts as success.
				if(b==0)
				{
					//操作失败
					Debug.LogWarning("出错");
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					// Tip pattern used throughout: if a tips mediator already exists, it is
					// removed and SHOW_TIPS is sent; otherwise the popup command opens
					// DialogTipsMediator. TipsType and dialogTips are set first in both paths.
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification("SHOW_TIPS");
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
						
					}
				}
				else
				{
					//操作成功
					Debug.LogWarning("成功");
					// Config 324 and type 18 items each add their own success tip before BUT_USER
					// is broadcast.
					if(showingEquip.configId==324)
					{
						Debug.LogWarning("使用体力成功");
						gameStatus.TipsType=2;
						gameStatus.dialogTips=Common.getLocaleString("cs_BagItemMSGMediator_264_0");
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
						}
					}
					if(issoldiertype)
					{
						gameStatus.TipsType=2;
						gameStatus.dialogTips=Common.getLocaleString("cs_BagItemMSGMediator_411_0");
						if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
						{
							Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
							SendNotification("SHOW_TIPS");
						}
						else
						{
							SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
						}
					}
					SendNotification("BUT_USER");
				}
				// The popup closes after both failure and success, and isUse is set again so that
				// use is allowed once more.
				Facade.RemoveMediator(MEDIATOR_NAME);
				isUse=true;
				break;
			}

		}

		// 视图发来的事件响应
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch (notification.Name)
			{
				case "MSG_HALL":
				// Body is the raw packet; position 1 skips its first byte before processHall reads
				// the flag.
				dis.setBuffer(notification.Body as byte[]);
				dis.setPosition(1);
				processHall();
					break;
				case "NOTIFICATION_EQUIPMENT_COUNTCHANGE":
					// Only the count text is refreshed, and only when the item on display created
					// a count label.
					Equipment equiment=notification.Body as Equipment;
					if(numLabel!=null)
					{
						numLabel.text=""+equiment.count;
					}
				break;
				case SHOW_BAGITEMMSGMEDIATOR:
					((GameObject)bagItemMSGView.gameObject).SetActive(true);
				break;
				case HIDE_BAGITEMMSGMEDIATOR:
					((GameObject)bagItemMSGView.gameObject).SetActive(false);
				break;
				case SHOW_INCREASELEVEL:
					// Rebuild after an enhancement: the old container is destroyed, the item is
					// read again by EquipId and showItemInfo runs again, which also re-applies the
					// buttons.
					if(equipMsgObj.gameObject!=null)
					{
						GameObject.Destroy(equipMsgObj.gameObject);
					}
					Equipment equip =myInfo.Equipments[gameStatus.EquipId] as Equipment;
					showItemInfo(gameStatus.BagItemType,equip);
				break;
			}
		}

		public override void OnDialogResult(string result)
		{
			base.OnDialogResult(result);
			if(result.StartsWith("sell_"))
			{
				// The chosen answer is sell_ plus EquipIndex read as hex, so sell_1a gives key 26.
				// Message 2/3 then carries that key and a quantity of 1.
				int key=Convert.ToInt32(result.Substring(5),16);
				Message msg = new Message(2, (byte)3);
				msg.writeInt(key);
				msg.writeShort(1);

				// Sending is done by assigning the message to the socket proxy's Data.
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				Facade.RemoveMediator(MEDIATOR_NAME);
			}
		}

		// 点击事件回调函数
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] state = sender.name.Split('_');
			switch (sender.name)
			{
				// Close clears ShowEquipMsg, removes this popup and any tips popup, and tells the
				// bag to close.
				case "closeMenu":
					gameStatus.ShowEquipMsg=false;
					Facade.RemoveMediator(MEDIATOR_NAME);
					Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
					SendNotification("CLOSEBAG");
					break;
				case "butIncrease":
					Debug.LogWarning("in but increase");
					// The increase popup receives EquipId, and both this popup and the
					// change-equipment list are removed.
					SendNotification("CMD_PopupMenuCommand",new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,typeof(IncreaseEquipmentMediator),gameStatus.EquipId));
					Facade.RemoveMediator(MEDIATOR_NAME);
					Facade.RemoveMediator("Mediator_AllChangeEquipMediator");
					break;
				case "butSell":
					Equipment equip1=myInfo.Equipments[gameStatus.EquipId] as Equipment;
					// A stack of more than one item goes to the sell-quantity popup through
					// SellID. A single item gets a yes/no confirmation whose answer returns
					// through OnDialogResult.
					if(equip1.count>1)
					{
						gameStatus.SellID=gameStatus.EquipId;
						Facade.RemoveMediator(MEDIATOR_NAME);
						SendNotification("CMD_PopupMenuCommand",typeof(SellMediator));
					}
					else
					{
						XmlElement xmlp = Configration.equipmentAllInfo[equip1.configId];
						int level = int.Parse(xmlp.GetAttribute("level"));
						// Enhanced gear (type up to 5 with equiplv above 0) quotes sellmoney plus
						// a third of an increaseMoney entry at index (level-1)*64 + property_lv*16
						// + equiplv-1. For example, level 2, property_lv 1 and equiplv 3 give
						// 64+16+2 = 82.
						if(equip1.type<=5 && equip1.equiplv>0){
							SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
									OpenWindowParmVO.OpenMode.Popup,
									typeof(OptionDialogMediator),
									OptionDialogMediator.DialogType.YesNo,
									eventDispatcher,
									Common.getLocaleString("cs_BagItemMSGMediator_349_0"),
									Common.getLocaleString("cs_BagItemMSGMediator_349_1")
				                              +"["+Configration.equipnameColor[equip1.property_lv]+equip1.name+"[-]]?\n"
				                              +Common.getLocaleString("cs_BagItemMSGMediator_349_2")+(int.Parse( xmlp.GetAttribute("sellmoney"))+Configration.increaseMoney[(level-1)*64+equip1.property_lv*16+equip1.equiplv-1]/3)+Common.getLocaleString("cs_BagItemMSGMediator_349_3"), new string[]{ "sell_"+gameStatus.EquipIndex, "cancel" }
				                              ));
						}else{
							SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(
									OpenWindowParmVO.OpenMode.Popup,
									typeof(OptionDialogMediator),
									OptionDialogMediator.DialogType.YesNo,
									eventDispatcher,
									Common.getLocaleString("cs_BagItemMSGMediator_349_0"),
									Common.getLocaleString("cs_BagItemMSGMediator_349_1")
				                              +"["+Configration.equipnameColor[equip1.property_lv]+equip1.name+"[-]]?\n"
				                              +Common.getLocaleString("cs_BagItemMSGMediator_349_2")+(int.Parse(xmlp.GetAttribute("sellmoney")))+Common.getLocaleString("cs_BagItemMSGMediator_349_3"), new string[]{ "sell_"+gameStatus.EquipIndex, "cancel" }
				                              ));	
						}
					}
					break;
				case "butUse":
					// Further use clicks are blocked until the reply resets isUse; the refusal and
					// soldier-list branches close the popup instead of waiting for a reply.
					if(isUse)
					{
						isUse=false;
						// Config 324 is refused when Power already equals MaxPower, or when
						// AddPower is 0 or less; each case shows its own tip.
						if(showingEquip.configId==324&&myInfo.Power==myInfo.MaxPower)
						{
							gameStatus.TipsType=2;
							gameStatus.dialogTips=Common.getLocaleString("cs_BagItemMSGMediator_363_0");
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
							}
							Facade.RemoveMediator(MEDIATOR_NAME);
						}
						else if(showingEquip.configId==324 && myInfo.AddPower<=0)
						{
							Debug.LogWarning("已到达今日补充体力上限");
							gameStatus.TipsType=2;
							gameStatus.dialogTips=Common.getLocaleString("cs_BagItemMSGMediator_438_0");
							if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
							{
								Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
								SendNotification("SHOW_TIPS");
							}
							else
							{
								SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
							}	
							Facade.RemoveMediator(MEDIATOR_NAME);
						}
						else if(showingEquip.configId==690 || showingEquip.configId==691 || showingEquip.configId==692 || showingEquip.configId==820 || showingEquip.configId==821 || showingEquip.configId==822)
						{
							Debug.Log("使用");
							gameStatus.soldierId=0;
							gameStatus.Eatid=showingEquip.configId;
							gameStatus.Soldiereatid=Convert.ToInt32(gameStatus.EquipIndex,16);
							gameStatus.ShowSoldierType=AllSoldierListMediator.SHOW_TYPE.UseExp;
							OpenWindowParmVO openParm = new OpenWindowParmVO();
							openParm.openMode = OpenWindowParmVO.OpenMode.Popup;
							openParm.WindowType = typeof(AllSoldierListMediator);
							openParm.Paramers = new object[] { (sbyte)2 };
							SendNotification("CMD_PopupMenuCommand", openParm);
							Facade.RemoveMediator(MEDIATOR_NAME);
						}
						else
						{
							Debug.LogWarning("正常 使用"+showingEquip.configId);
							// Every other item sends message 2/10 with the hex-parsed EquipIndex,
							// and processHall handles the reply.
							int key=Convert.ToInt32(gameStatus.EquipIndex,16);
							Message msg = new Message(2, (byte)10);
							msg.writeInt(key);
							Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
						}
					}

					break;
				case "butUp":
					// Equip: message 2/7 carries soldierId, the id the soldier currently holds in
					// the slot for this item's type, and the new EquipId.
					Message msg2=new Message(2,7);
					msg2.writeInt(gameStatus.soldierId);
					msg2.writeInt(myInfo.Soldiers[gameStatus.soldierId].equipments[myInfo.Equipments[gameStatus.EquipId].type]);
					msg2.writeInt(gameStatus.EquipId);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg2;
					Facade.RemoveMediator("Mediator_AllChangeEquipMediator");
					Facade.RemoveMediator(MEDIATOR_NAME);
					break;
				case "butDown":
					Message msg1=new Message(2,7);
					msg1.writeInt(gameStatus.soldierId);
					msg1.writeInt(myInfo.Soldiers[gameStatus.soldierId].equipments[myInfo.Equipments[gameStatus.EquipId].type]);
					// Unequip sends the same message with 0 as the new id.
					msg1.writeInt(0);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg1;
					Facade.RemoveMediator("Mediator_AllChangeEquipMediator");
					Facade.RemoveMediator(MEDIATOR_NAME);
					break;
				case "butChange":
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("CMD_PopupMenuCommand",typeof(AllChangeEquipMediator));
					break;
				case "butEquipImprove":
					// The flag is set in gameStatus before the popup command, so it is already
					// there when SmithMediator is opened.
					gameStatus.EquipimproveView=true;
					Facade.RemoveMediator(MEDIATOR_NAME);
					SendNotification("CMD_PopupMenuCommand",typeof(SmithMediator));
				break;
				default:
					break;
			}
			
		}
	}
}
