/*
 * Drives a screen for swapping the equipment in one slot of the current soldier. OnRegister shows
 * a loading indicator and reads the player info and game status proxies. OnInitializeViewCompleted
 * then looks up the widgets, draws a "current" panel and a "change" panel according to
 * gameStatus.changeTYPE, and fills a three-column grid with candidate equipment boxes. When the
 * newbie guide is at step 13 or 14, it also adds a pulsing ring and an arrow. A click on a box is
 * matched by the box's GameObject name: its equipment id goes into gameStatus.EquipId and both
 * panels are redrawn. The buttons either send a change-equipment Message through the socket proxy
 * or open another mediator, and then remove this one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.Net;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
	//武器卡片页
	internal class AllChangeEquipMediator : ValdarenMediator 
	{
		/// <summary>
		/// Registration key; `new` hides the base constant, so Facade.RemoveMediator(MEDIATOR_NAME)
		/// in OnClick removes this mediator rather than one registered under the base name.
		/// </summary>
		public new const string MEDIATOR_NAME = "Mediator_AllChangeEquipMediator";
		
		/// <summary>
		/// Filled from proxies in OnRegister; every later method dereferences gameStatus and
		/// myInfo, so OnRegister must run before the view-completed callback.
		/// </summary>
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		private AllChangeEquipView allchangeView;
		
		private UIScrollView equipDragPanel;
		private UIGrid equipGrid;
		private UIScrollBar equipBar;

		/// <summary>
		/// Parent of every candidate equipment box; it carries the UIScrollView and receives the
		/// UIGrid in OnInitializeViewCompleted.
		/// </summary>
		private GameObject equipListg;

		private UILabel jumpLabel;
		private UIImageButton jumpSmithButton;
		private UIImageButton closeMenuButton;
		private FSpriteAnimation arrowFsa;
		private GameObject nowEquipg;
		private GameObject changeEquipg;

		private UIImageButton butDown;
		private UIImageButton butChange;
		private UIImageButton butIncrease;

		private GameObject buttonPanelg;//按鈕

		//新手責任框
		private GameObject ringg;
		/// <summary>
		/// Pulse state of the guide ring: 0 means no ring or reset, 1 means the shrink-and-fade
		/// tween is running, 2 means the grow-back tween is running. OnObjectTweenOver flips it
		/// between 1 and 2.
		/// </summary>
		private byte ringtype = 0;
		
		//显示武器信息
		private GameObject nowEquipMsgObj;
		/// <summary>
		/// Root of the right-hand panel. Each show call destroys this root and builds a new one, so
		/// only one copy exists at a time.
		/// </summary>
		private GameObject changeNowEquipMsgObj;
		/// <summary>
		/// Kept so the opposite panel's show method can shrink this 190-high background to 148 when
		/// that panel becomes the active one.
		/// </summary>
		private UISprite nowBgUI;
		private UISprite changeBgUI;
		
		//是否增加了滚动
		private bool equiplength = false;
		/// <summary>
		/// Creates a new GameObject with an AllChangeEquipView component as the view; the widgets
		/// are looked up later, once the view reports it has finished initializing.
		/// </summary>
		public AllChangeEquipMediator() : base(MEDIATOR_NAME, new GameObject("AllChangeEquipView").AddComponent<AllChangeEquipView>())	
		{
		}
		
		public override IList<string> ListNotificationInterests ()
		{
			// Empty list: this mediator handles no notifications, and all changes come from clicks
			// and tween callbacks.
			List<string> notifications = new List<string> 
			{
				};

			return notifications;
		}
		
		public override void OnRegister()
		{
			base.OnRegister ();
			// Paired with MEDIATOR_NAME_HIDE_LOADING at the end of OnInitializeViewCompleted.
			SendNotification ("MEDIATOR_NAME_SHOW_LOADING");
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			
		}
		
		public override void OnRemove()
		{
			base.OnRemove ();
			// Paired with HIDE_SOLDIER sent when the view finished building, so the soldier
			// display returns whenever this mediator is removed.
			SendNotification("SHOW_SOLDIER");
		}

		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			// Every widget lookup below goes through the view cast here. The names passed to
			// getPane, getLabel and getImageButton must exist in the view, and jumpLabel and
			// jumpSmithButton are only revealed by showEquipList.
			allchangeView = ViewComponent as AllChangeEquipView;
			equipListg = allchangeView.getPane("equipList").gameObject;
			jumpLabel = allchangeView.getLabel("jumpLabel");
			nowEquipg = allchangeView.getPane("nowEquip").gameObject;
			changeEquipg = allchangeView.getPane("changeEquip").gameObject;
			closeMenuButton = allchangeView.getImageButton("closeMenu");
			jumpSmithButton = allchangeView.getImageButton("jumpSmith");
			butDown = allchangeView.getImageButton("butDown");
			butChange = allchangeView.getImageButton("butChange");
			butIncrease = allchangeView.getImageButton("butIncrease");
			buttonPanelg = allchangeView.getPane("buttonPanel").gameObject;

			// changeTYPE 0 means the slot holds gameStatus.EquipId: the right side gets a
			// placeholder and the left side gets that item, whose lookup throws if the id is not
			// in Equipments. changeTYPE 1 means the slot is empty and both sides get placeholders.
			// Any other value draws neither panel.
			if(gameStatus.changeTYPE == 0)
			{
				Equipment nowEquip = myInfo.Equipments[gameStatus.EquipId];
				//加载提升属性界面
				showChangeEquipInfo();
				//加载当前武器属性
				showNowEquipInfo(nowEquip);
			}
			else if(gameStatus.changeTYPE == 1)
			{
				//加载当前武器属性
				showNowEquipInfo();
				//加载提升属性界面
				showChangeEquipInfo();
			}

			equipBar = allchangeView.getScrollBar("scrollbar");
			//本地
			equipDragPanel = equipListg.GetComponent<UIScrollView>();
			//装备
			equipGrid = equipListg.AddComponent<UIGrid>();
			// Cells are 110x110 with three per row, so for example seven boxes form rows of 3, 3
			// and 1.
			equipGrid.cellWidth = 110f;
			equipGrid.cellHeight = 110f;
			equipGrid.maxPerLine = 3;
			equipGrid.arrangement = UIGrid.Arrangement.Horizontal;
			//装备水平滚动条
			equipDragPanel.horizontalScrollBar = equipBar;
			// The horizontal scroll bar is shown only while the list is being dragged.
			equipDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			//加载可替换装备列表
			showEquipList();

			// Guide step 13 disables the close button's collider so the screen cannot be left. It
			// then circles the first slot of the list at (25,110) and points an arrow at it.
			if(gameStatus.NewbieGuideStep == 13)
			{
				//当前
				((BoxCollider)closeMenuButton.GetComponent<BoxCollider>()).enabled = false;
				
				// Any earlier ring is destroyed before a new one is made, so no stale tween keeps
				// pulsing.
				if (ringg != null) 
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				ringg = allchangeView.AddSprite(allchangeView.getPane("AllChangeEquipView").gameObject,"ringg",new Vector3(25,110,-29),Vector3.one);
				allchangeView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				// The first leg goes to 0.7 scale and alpha 150. Setting ringtype to 1 afterwards
				// tells OnObjectTweenOver to play the grow-back leg next.
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one * 0.7f,new Color32(255,255,255,150));
				startTween();
				ringtype = 1;
				
				arrowFsa = allchangeView.AddAnimation(allchangeView.getPane("AllChangeEquipView").gameObject,"arrowAnim",new Vector3(70,100,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5);
				// The arrow is rotated 270 degrees about Z, and GoAndBack makes the frames play
				// forward and then in reverse.
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
			}

			// Guide step 14 also locks the take-off button, and it places the ring and arrow near
			// (-110,10) instead of over the list.
			if(gameStatus.NewbieGuideStep == 14)
			{
				//当前
				((BoxCollider)closeMenuButton.GetComponent<BoxCollider>()).enabled = false;
				((BoxCollider)butDown.gameObject.GetComponent<BoxCollider>()).enabled = false;
				
				if (ringg != null) 
				{
					ringtype = 0;
					GameObject.Destroy(ringg);
				}
				
				ringg = allchangeView.AddSprite(allchangeView.getPane("AllChangeEquipView").gameObject,"ringg",new Vector3(-110,10,-29),Vector3.one);
				allchangeView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one * 0.7f,new Color32(255,255,255,150));
				startTween();
				ringtype = 1;
				
				arrowFsa = allchangeView.AddAnimation(allchangeView.getPane("AllChangeEquipView").gameObject,"arrowAnim",new Vector3(-20,0,-30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5);
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
			}
			
			// Sent last, so the loading indicator stays up until the panels, the list and the
			// guide marks exist.
			SendNotification ("MEDIATOR_NAME_HIDE_LOADING");
			SendNotification("HIDE_SOLDIER");
		}

		//替换或提升武器信息面板
		private void showChangeEquipInfo(Equipment equip)
		{
			//删除
			if (changeNowEquipMsgObj != null) 
			{
				// Removing the old root also removes every label and image built under it on an
				// earlier click.
				GameObject.Destroy(changeNowEquipMsgObj);
			}

			changeNowEquipMsgObj = allchangeView.AddSprite(changeEquipg,"equipMsg",Vector3.zero,Vector3.one);

			// Pivot is Top with a height of 190. The other panel's show method later scales this
			// to 148 from the same top edge.
			changeBgUI = allchangeView.AddImage(changeNowEquipMsgObj,"bg_0","newgeneralAtlas","voltagerect",new Vector3(-53,140,0),new Vector3(286,190,1),UISprite.Type.Sliced,UIWidget.Pivot.Top,UISprite.FillDirection.Horizontal);
			changeBgUI.transform.localPosition = new Vector3(-53,140,0);
			allchangeView.AddImage(changeNowEquipMsgObj,"bg_1","newgeneralAtlas","rect_5",new Vector3(-53,140,0),new Vector3(284,20,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			//改变按鈕的狀態
			butDown.gameObject.SetActive(false);
			// The right panel now holds a chosen item, so the take-off button gives way to the
			// change button.
			butChange.gameObject.SetActive(true);

			// With an empty slot (changeTYPE 1), the change button's child sprite named
			// "buttonlabel" gets a different image.
			if(gameStatus.changeTYPE == 1)
			{
				UISprite[] butlabels = butChange.gameObject.GetComponentsInChildren<UISprite>();
				foreach(UISprite label in butlabels)
				{
					if(label.name.Equals("buttonlabel"))
					{
						label.spriteName = "buttonlab_6";
					}
				}
			}

			// Strengthening is offered only below level 16: level 15 shows the button and level 16
			// hides it.
			if(equip.equiplv<16)
			{
				butIncrease.gameObject.SetActive(true);
			}
			else
			{
				butIncrease.gameObject.SetActive(false);
			}

			// Moves the button row down to y -163, under the right panel.
			// showNowEquipInfo(Equipment) moves it back up to y 5.
			buttonPanelg.transform.localPosition = new Vector3(0,-163,-5);
			//改变武器界面
			if (nowBgUI != null) 
			{
				// The left panel is cut to 148 high so that both panels fit when the right one is
				// active.
				nowBgUI.transform.localScale = new Vector3(286,148,1);
			}

			// The name is wrapped in the color prefix for its property_lv and closed by "[-]",
			// which ends the color. property_lv must index into equipnameColor.
			UILabel changeEquipName = allchangeView.AddLabel(changeNowEquipMsgObj,"changeEquipName",string.Empty,Configration.equipnameColor[(int)equip.property_lv] +  equip.name + "[-]", Color.white, new Vector3(-130,30,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			changeEquipName.width = 102;
			changeEquipName.SetUILabelOverflow("ResizeHeight");
			UISprite changeEquipbg = allchangeView.AddImage(changeNowEquipMsgObj,"equipbg","newgeneralAtlas","box",new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			//显示边框
			if(equip.property_lv > 0)
			{
				// A quality frame "box_<property_lv>" is used for property_lv 1 and up;
				// property_lv 0 keeps the plain "box" sprite.
				changeEquipbg.spriteName = "box_" + equip.property_lv;
				changeEquipbg.MakePixelPerfect();
			}
			
			allchangeView.AddImage(changeNowEquipMsgObj,"equipicon","equipAtlas","equip_" + Configration.getEquipmentIcon(equip.configId),new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			
			//显示强化等级
			if(equip.equiplv > 0)
			{
				//显示强化等级
				allchangeView.AddLabel(changeNowEquipMsgObj,"IncreaseLevel",string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(-100,55,-5),Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);		
			}
			
			Debug.LogWarning("equip.property=" + equip.property.Length);
			//显示属性
			for (int i = 0; i < equip.property.Length; i++) 
			{
				// Each property row is read as [text template index, value, color index]. Row i is
				// placed at y 110 - 20*i, so the third row (i = 2) sits at y 70.
				string propertyInfo = Configration.equipmentprotpery[equip.property[i][0]];
				int value = equip.property[i][1]; 
				Debug.Log("propertyInfo=" + propertyInfo + "value=" + value + "");

				if(Configration.isEngVerBuilding)
				{
					// English templates hold a "{s}" placeholder for the value; for example, a
					// template with "{s}" and value 12 shows 12 in its place. Other builds replace
					// every "s" character with the value.
					propertyInfo = propertyInfo.Replace("{s}",string.Empty + value);
				}
				else
				{
					propertyInfo = propertyInfo.Replace("s",string.Empty + value);
				}
				string propertyColor = Configration.equippropertyColor[equip.property[i][2]];
				//显示属性
				allchangeView.AddLabel(changeNowEquipMsgObj,"labProperty_" + i,string.Empty,propertyColor +  propertyInfo + "[-]", Color.white, new Vector3(-75,110 - i * 20,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			}
			
			UILabel changeEquipStar = allchangeView.AddLabel(changeNowEquipMsgObj,"changeEquipStar",string.Empty,string.Empty,Color.white, new Vector3(-130,8,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			//显示星级
			XmlElement xml = Configration.getEquipmentConfig(equip.configId);
			if(xml!=null)//说明是装备武器，且在武器表中存在该装备
			{	
				// int.Parse throws if "level" is not numeric. Levels 1 to 6 show that many stars,
				// and any other number shows the "none" text.
				switch(int.Parse(xml.GetAttribute("level")))
				{
				case 1:
					changeEquipStar.text = "★";
					break;
				case 2:
					changeEquipStar.text = "★★";
					break;
				case 3:
					changeEquipStar.text = "★★★";
					break;
				case 4:
					changeEquipStar.text = "★★★★";
					break;
				case 5:
					changeEquipStar.text = "★★★★★";
					break;
				case 6:
					changeEquipStar.text = "★★★★★★";
					break;
				default:
					if(Configration.isEngVerBuilding)
						changeEquipStar.text = "Without";
					else
						changeEquipStar.text = "无";
					break;
				}
			}
		}
		
		//装备界面武器信息
		private void showChangeEquipInfo()
		{
			//删除
			if (changeNowEquipMsgObj != null) 
			{
				// Clears any item panel built earlier, so this placeholder replaces it.
				GameObject.Destroy(changeNowEquipMsgObj);
			}
			
			// Placeholder for the right side when nothing is chosen. It leaves the buttons and
			// nowBgUI as they were.
			changeNowEquipMsgObj = allchangeView.AddSprite(changeEquipg,"equipMsg",Vector3.zero,Vector3.one);
			
			allchangeView.AddImage(changeNowEquipMsgObj,"bg_1","newgeneralAtlas","voltagerect",new Vector3(-53,66,0),new Vector3(286,148,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			allchangeView.AddImage(changeNowEquipMsgObj,"bg_1","newgeneralAtlas","rect_5",new Vector3(-53,140,0),new Vector3(284,20,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			//改变界面信息
			//空格
			allchangeView.AddImage(changeNowEquipMsgObj,"equipbg","newgeneralAtlas","box",new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			// The blank icon depends on the slot type; for example, allchangeTYPE 2 uses
			// "equipBlank_2".
			allchangeView.AddImage(changeNowEquipMsgObj,"equipicon","equipAtlas","equipBlank_" + gameStatus.allchangeTYPE,new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			UILabel changeEquipName = allchangeView.AddLabel(changeNowEquipMsgObj,"nowEquipName",string.Empty,Common.getLocaleString("cs_AllSoldierListMediator_179"),Color.white, new Vector3(-130,30,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			changeEquipName.width = 102;
			changeEquipName.SetUILabelOverflow("ResizeHeight");
			// Uses the same locale name key as the left placeholder but its own tip key (_181
			// here, _180 on the left).
			allchangeView.AddLabel(changeNowEquipMsgObj,"equipTip",string.Empty,Common.getLocaleString("cs_AllSoldierListMediator_181"),Color.white, new Vector3(0,75,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
		}
		
		//显示当前武器信息,没有装备武器的情况
		private void showNowEquipInfo()
		{
			//删除
			if (nowEquipMsgObj != null) 
			{
				GameObject.Destroy(nowEquipMsgObj);
			}
			
			// Placeholder for an empty current slot, built with the same layout as the right
			// placeholder.
			nowEquipMsgObj = allchangeView.AddSprite(nowEquipg,"equipMsg",Vector3.zero,Vector3.one);
			
			allchangeView.AddImage(nowEquipMsgObj,"bg_1","newgeneralAtlas","voltagerect",new Vector3(-53,66,0),new Vector3(286,148,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			allchangeView.AddImage(nowEquipMsgObj,"bg_1","newgeneralAtlas","rect_5",new Vector3(-53,140,0),new Vector3(284,20,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			//空格
			allchangeView.AddImage(nowEquipMsgObj,"equipbg","newgeneralAtlas","box",new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			allchangeView.AddImage(nowEquipMsgObj,"equipicon","equipAtlas","equipBlank_" + gameStatus.allchangeTYPE,new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			UILabel nowEquipName = allchangeView.AddLabel(nowEquipMsgObj,"nowEquipName",string.Empty,Common.getLocaleString("cs_AllSoldierListMediator_179"),Color.white, new Vector3(-130,30,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			nowEquipName.width = 102;
			nowEquipName.SetUILabelOverflow("ResizeHeight");
			allchangeView.AddLabel(nowEquipMsgObj,"equipTip",string.Empty,Common.getLocaleString("cs_AllSoldierListMediator_180"),Color.white, new Vector3(0,75,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);		
		}
		
		//显示当前武器信息
		private void showNowEquipInfo(Equipment equip)
		{
			//删除
			if (nowEquipMsgObj != null) 
			{
				GameObject.Destroy(nowEquipMsgObj);
			}

			// Draws the current item on the left. The change button is hidden, take-off is shown,
			// and the button row returns to y 5.
			nowEquipMsgObj = allchangeView.AddSprite(nowEquipg,"equipMsg",Vector3.zero,Vector3.one);

			nowBgUI = allchangeView.AddImage(nowEquipMsgObj,"bg_0","newgeneralAtlas","voltagerect",new Vector3(-53,140,0),new Vector3(286,190,1),UISprite.Type.Sliced,UIWidget.Pivot.Top,UISprite.FillDirection.Horizontal);
			nowBgUI.transform.localPosition = new Vector3(-53,140,0);
			allchangeView.AddImage(nowEquipMsgObj,"bg_1","newgeneralAtlas","rect_5",new Vector3(-53,140,0),new Vector3(284,20,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			//改变按鈕的狀態
			butDown.gameObject.SetActive(true);
			butChange.gameObject.SetActive(false);

			if(equip.equiplv<16)
			{
				butIncrease.gameObject.SetActive(true);
			}
			else
			{
				butIncrease.gameObject.SetActive(false);
			}

			buttonPanelg.transform.localPosition = new Vector3(0,5,-5);
			//如果点击当前界面，可选装备界面的位置也要同时改变
			if (changeNowEquipMsgObj != null) 
			{
				// Pushes the right panel down 42 units. A later showChangeEquipInfo builds a new
				// root at the origin, so this offset only lasts until then.
				changeNowEquipMsgObj.transform.localPosition = new Vector3(0,-42,0);
			}
			if (changeBgUI != null) 
			{
				// Mirrors the step in showChangeEquipInfo: the inactive side's background is cut
				// to 148 high.
				changeBgUI.transform.localScale = new Vector3(286,148,1);
			}
			//改变武器界面
			UILabel nowEquipName = allchangeView.AddLabel(nowEquipMsgObj,"nowEquipName",string.Empty,Configration.equipnameColor[(int)equip.property_lv] +  equip.name + "[-]", Color.white, new Vector3(-130,30,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			nowEquipName.width = 102;
			nowEquipName.SetUILabelOverflow("ResizeHeight");
			//显示边框
			UISprite nowEquipbg = allchangeView.AddImage(nowEquipMsgObj,"equipbg","newgeneralAtlas","box",new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			// Same frame rule as the right panel: property_lv 0 keeps the plain "box".
			if(equip.property_lv > 0)
			{
				nowEquipbg.spriteName = "box_" + equip.property_lv;
				nowEquipbg.MakePixelPerfect();
			}

			allchangeView.AddImage(nowEquipMsgObj,"equipicon","equipAtlas","equip_" + Configration.getEquipmentIcon(equip.configId),new Vector3(-130,80,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);

			//显示强化等级
			if(equip.equiplv > 0)
			{
				//显示强化等级
				allchangeView.AddLabel(nowEquipMsgObj,"IncreaseLevel",string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(-100,55,-5),Vector3.one * 16, UILabel.Effect.Outline, UIWidget.Pivot.Right);	
			}

			Debug.LogWarning("equip.property=" + equip.property.Length);
			//显示属性
			for (int i = 0; i < equip.property.Length; i++) 
			{
				// Property rows are built the same way as in showChangeEquipInfo(Equipment); the
				// labels go under nowEquipMsgObj.
				string propertyInfo = Configration.equipmentprotpery[equip.property[i][0]];
				int value = equip.property[i][1]; 
				Debug.Log("propertyInfo=" + propertyInfo + "value=" + value + "");

				if(Configration.isEngVerBuilding)
				{
					propertyInfo = propertyInfo.Replace("{s}",string.Empty + value);
				}
				else
				{
					propertyInfo = propertyInfo.Replace("s",string.Empty + value);
				}
				string propertyColor = Configration.equippropertyColor[equip.property[i][2]];
				//显示属性
				allchangeView.AddLabel(nowEquipMsgObj,"labProperty_" + i,string.Empty,propertyColor +  propertyInfo + "[-]", Color.white, new Vector3(-75,110 - i * 20,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			}

			UILabel nowEquipStar = allchangeView.AddLabel(nowEquipMsgObj,"nowEquipStar",string.Empty,string.Empty,Color.white, new Vector3(-130,8,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			//显示星级
			XmlElement xml = Configration.getEquipmentConfig(equip.configId);
			if(xml!=null)//说明是装备武器，且在武器表中存在该装备
			{	
				// Same mapping from level to stars as on the right panel, written to nowEquipStar.
				switch(int.Parse(xml.GetAttribute("level")))
				{
				case 1:
					nowEquipStar.text = "★";
					break;
				case 2:
					nowEquipStar.text = "★★";
					break;
				case 3:
					nowEquipStar.text = "★★★";
					break;
				case 4:
					nowEquipStar.text = "★★★★";
					break;
				case 5:
					nowEquipStar.text = "★★★★★";
					break;
				case 6:
					nowEquipStar.text = "★★★★★★";
					break;
				default:
					if(Configration.isEngVerBuilding)
						nowEquipStar.text = "Without";
					else
						nowEquipStar.text = "无";
					break;
				}
			}

		}
		
		//得到所有可替换武器
		public int[] getEquipments()
		{
			int n = 0;
			List<int> editEquipmentsId = new List<int>();
			// An item is skipped when soldier_id is above 0 and names a different soldier. Items
			// with soldier_id 0 and items worn by this soldier remain.
			foreach(Equipment equip in myInfo.Equipments.Values)
			{
				//排除已装备武器
				if(equip.soldier_id > 0 && equip.soldier_id != gameStatus.soldierId)
				{
					continue ;
				}
				Debug.Log("equip.configId =" + equip.configId);
				Debug.Log("gameStatus.soldierId =" + gameStatus.soldierId);
				//判断是否军刀
				if(equip.type == 5)
				{
					gameStatus.SmithJumpJob = 4;
					gameStatus.SmithJumpType = 0;
					//判断是否军刀 		//排除已装备武器
					if(equip.type == gameStatus.allchangeTYPE)
					{
						editEquipmentsId.Add(equip.id);
					}
				}
				//排除职业不一样的
				else if(Configration.equipmentConfig[equip.configId][0] == myInfo.Soldiers[gameStatus.soldierId].job)
				{
					//判断武器类型
					gameStatus.SmithJumpJob = myInfo.Soldiers[gameStatus.soldierId].job;
					gameStatus.SmithJumpType = gameStatus.allchangeTYPE;
					if(equip.type == gameStatus.allchangeTYPE)
					{
						editEquipmentsId.Add(equip.id);
					}
				}
			}
			
			// The returned ids follow the iteration order of the Equipments dictionary.
			return editEquipmentsId.ToArray();
		}
		
		//得到全部武器类型 
		public int[] getEquipmentsType()
		{
			int n = 0;
			List<int> editEquipmentType = new List<int>();
			
			// Makes six passes, for n = 0 to 5, over the same items, so the entries come out
			// grouped by type value in ascending order.
			for(; n <= 5; n++)
			{
				
				foreach(Equipment equip in myInfo.Equipments.Values)
				{
					//排除已装备武器  	//排除非本类武器
					if(equip.soldier_id > 0 && equip.soldier_id != gameStatus.soldierId)
					{
						continue ;
					}
					
					//判读是否军刀
					if(equip.type == 5)
					{
						
						if(equip.type == gameStatus.allchangeTYPE)
						{
							editEquipmentType.Add(equip.id);
						}
					}
					//排除职业不一样的
					else if(Configration.equipmentConfig[equip.configId][0] == myInfo.Soldiers[gameStatus.soldierId].job && equip.type == n)
					{
						editEquipmentType.Add((int)equip.type);
					}
				}
				
				
			}
			
			
			return editEquipmentType.ToArray();
		}
		
		//创建显示装备盒子
		public GameObject AddEquipBox(GameObject parent,string name,Equipment equip,Vector3 position)
		{
			// Every box gets a 70x70 collider at the end, even when equip is null. OnClick
			// identifies a box by the name passed in here.
			GameObject equipObj = allchangeView.AddSprite(parent,name,position,Vector3.one);
			UISprite bgUI = allchangeView.AddImage(equipObj,"box","newgeneralAtlas","box",new Vector3(0,0,-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			if(equip != null)
			{
				//显示边框
				if(equip.property_lv > 0)
				{
					// Quality frame for property_lv 1 and up, as in the info panels.
					bgUI.spriteName = "box_" + equip.property_lv;
					bgUI.MakePixelPerfect();
				}
				
				allchangeView.AddImage(equipObj,"equipimg","equipAtlas","equip_" + Configration.getEquipmentIcon(equip.configId),new Vector3(0,0,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				UISprite boxUI = allchangeView.AddImage(equipObj,"box","newgeneralAtlas","box",new Vector3(0,0,-1),new Vector3(100,66,1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				// Alpha 0 makes this sliced overlay invisible.
				boxUI.color = new Color32(255,255,255,0);

				// English builds give the name label and the last level label a fixed width of 102
				// with ResizeHeight, so long names wrap downward instead of widening the box.
				if(Configration.isEngVerBuilding)
				{
					UILabel equipname = allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty,Configration.equipnameColor[(int)equip.property_lv] +  equip.name + "[-]", Color.white, new Vector3(0,-50,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					equipname.width = 102;
					equipname.SetUILabelOverflow("ResizeHeight");
					
					UILabel eqiup = new UILabel();
					// "E" marks an item already worn. After the filtering in getEquipments, it can
					// only be worn by the current soldier.
					if(equip.soldier_id > 0)
					{
						eqiup = allchangeView.AddLabel(equipObj,"isequip",string.Empty,"E", Color.yellow, new Vector3(-25,18,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					if(equip.equiplv > 0)
					{
						eqiup = allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(25,-23,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
					}
					else
					{
						eqiup = allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty, string.Empty, Color.yellow, new Vector3(25,-23,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
					}
					
					eqiup.width = 102;
					eqiup.SetUILabelOverflow("ResizeHeight");
				}
				else
				{
					allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty,Configration.equipnameColor[(int)equip.property_lv] +  equip.name + "[-]", Color.white, new Vector3(0,-50,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					
					// Same labels as the English branch, without the width and overflow settings.
					if(equip.soldier_id > 0)
					{
						allchangeView.AddLabel(equipObj,"isequip",string.Empty,"E", Color.yellow, new Vector3(-25,18,-2),Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					}
					if(equip.equiplv > 0)
					{
						allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(25,-23,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
					}
					else
					{
						allchangeView.AddLabel(equipObj,"equipLvlab",string.Empty, string.Empty, Color.yellow, new Vector3(25,-23,-2),Vector3.one * 18, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
					}
				}
			}

			allchangeView.AddBoxCollider(equipObj,new Vector3(0,0,-1),new Vector3(70,70,1));
			return equipObj;
		}

		//加载武器列表
		public void showEquipList()
		{
			//显示出武器列表
			int[] equipmentsId = getEquipments();
			int[] equipmentsType = getEquipmentsType();
			
			if(equipmentsId.Length > 0)
			{
				// Set to true for more than one candidate; no other method shown here reads or
				// writes it.
				if(equipmentsId.Length > 1)
				{
					//调整容器位置
					equiplength = true;
				}
				
				for(int i=0;i<equipmentsId.Length;i++)
				{
					string name = string.Empty;
					Equipment equip = myInfo.Equipments[equipmentsId[i]];
					Debug.LogWarning("id=" + equipmentsId[i]);
					Debug.LogWarning("type=" + equipmentsType[i]);
					//判断现装备的衣服名称
					if(equip.soldier_id > 0)
					{
						name = "achangeEquip_" + equipmentsType[i] + "_" + i + "_" + equipmentsId[i];
					}
					else
					{
						name = "changeEquip_" + equipmentsType[i] + "_" + i + "_" + equipmentsId[i];
					}
					//位置计算
					if(equipmentsId.Length < 6)
					{
						//显示本地武器
						AddEquipBox(equipListg,name,equip,Vector3.zero);
					}
					else
					{
						//显示本地武器
						GameObject equipObj = AddEquipBox(equipListg,name,equip,Vector3.zero);
						equipObj.AddComponent<UIDragScrollView>();

					}
				}
				// Runs once all boxes exist, so the grid lays out every child and places them at
				// offset (25,110,0) in the scroll view.
				NGUIFix26To35.SetGridPositon(equipDragPanel,equipGrid,new Vector3(25,110,0));
			}
			else
			{
				//没有对应类型的武器界面显示不足提示信息
				gameStatus.SmithJumpJob = myInfo.Soldiers[gameStatus.soldierId].job;
				gameStatus.SmithJumpType = gameStatus.allchangeTYPE;
				if(gameStatus.allchangeTYPE == 5)
				{
					gameStatus.SmithJumpJob = 4;
					gameStatus.SmithJumpType = 0;
				}
				Debug.Log("跳转职业 = " + gameStatus.SmithJumpJob);
				Debug.Log("跳转武器类别 = " + gameStatus.SmithJumpType);
				//加载跳转提示
				jumpLabel.gameObject.SetActive(true);
				//加载跳转按钮
				jumpSmithButton.gameObject.SetActive(true);
			}
				
		}
		
		public override void OnObjectTweenOver (GameObject obj)
		{
			base.OnObjectTweenOver (obj);
			// Only the guide ring reacts. Each finished 0.8-second tween starts the opposite leg,
			// so the ring keeps pulsing between 0.7 scale at alpha 150 and full scale at alpha
			// 255.
			switch (obj.name) 
			{
			case "ringg":
				//强化按钮处新手提示对话框
				if(ringg != null)
				{
					// When ringtype is 0 or ringg is null, no new tween starts and the pulse
					// stops.
					if(ringtype == 1)
					{
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one,new Color32(255,255,255,255));
						startTween();
						ringtype = 2;
					}
					else if(ringtype == 2)
					{
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one * 0.7f,new Color32(255,255,255,150));
						startTween();
						ringtype = 1;
					}
					
				}
				break;
			default:
				break;
			}
		}
		
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			// Only list boxes use the underscore-separated fields. Fixed buttons are matched first
			// by their full name.
			string[] tKey = sender.name.Split(new char[]{'_'});
			switch(sender.name)
			{
				//关闭武器卡片
			case "closeMenu":
				// Removing the mediator triggers OnRemove, which sends SHOW_SOLDIER before
				// CLOSEBAG goes out here.
				Facade.RemoveMediator(MEDIATOR_NAME);
				//加载背包
				SendNotification("CLOSEBAG");
				break;
				//跳转到武器铺
			case "jumpSmith":
				// This mediator and the soldier menu are removed, and the soldier list too when it
				// is registered. IsJumpSmith is set before the Smith popup opens.
				Facade.RemoveMediator(AllChangeEquipMediator.MEDIATOR_NAME);
				Facade.RemoveMediator("MEDIATOR_SoldierMenuMediator");
				if(Facade.HasMediator("MEDIATOR_AllSoldierListMediator"))
				{
					Facade.RemoveMediator("MEDIATOR_AllSoldierListMediator");
				}
				//升级跳转标识设置为true,打开铁匠铺设置WEAPON
				gameStatus.IsJumpSmith = true;
				SendNotification ("CMD_PopupMenuCommand", typeof(SmithMediator));
				break;
				//按Increase股武器
			case "butIncrease":
				UnityEngine.Debug.LogWarning("in but increase");
				// The strengthen popup receives the selected EquipId before this mediator is
				// removed.
				SendNotification ("CMD_PopupMenuCommand",new OpenWindowParmVO (OpenWindowParmVO.OpenMode.Popup,typeof(IncreaseEquipmentMediator),gameStatus.EquipId));
				Facade.RemoveMediator(MEDIATOR_NAME);
				break;
				//脱下装备
			case "butDown":
				// The message carries the soldier id, the id now in the slot and then 0, where
				// butChange writes the chosen id. The slot index is the type of the item in
				// EquipId; for example, type 2 reads soldier.equipments[2].
				Message upEquipTakeOff = new Message(2,MSG_Define.MSG_HALL_CHANGEEQUIPMENT);
				upEquipTakeOff.writeInt(gameStatus.soldierId);
				upEquipTakeOff.writeInt( myInfo.Soldiers[gameStatus.soldierId].equipments[(int)myInfo.Equipments[gameStatus.EquipId].type]);
				upEquipTakeOff.writeInt(0);
				// The message is handed over by assigning it to the socket proxy's Data.
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = upEquipTakeOff;
				Facade.RemoveMediator(AllChangeEquipMediator.MEDIATOR_NAME);
				break;
			case "butChange":
				//更换装备
				Message upEquip = new Message(2,MSG_Define.MSG_HALL_CHANGEEQUIPMENT);
				upEquip.writeInt(gameStatus.soldierId);
				// Same slot lookup as butDown. The third value is the newly chosen
				// gameStatus.EquipId.
				upEquip.writeInt(myInfo.Soldiers[gameStatus.soldierId].equipments[(int)myInfo.Equipments[gameStatus.EquipId].type]);
				upEquip.writeInt(gameStatus.EquipId);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = upEquip;
				Facade.RemoveMediator(AllChangeEquipMediator.MEDIATOR_NAME);
				break;
				default:
				
			// Free item clicked: its id from the name becomes EquipId, and Convert.ToInt32 throws
			// if that field is not numeric. Only the right panel is redrawn.
			if(tKey[0].Equals("changeEquip"))
			{
				//如果选择更换装备
				gameStatus.EquipId = Convert.ToInt32(tKey[3]);
				Equipment equip = myInfo.Equipments[gameStatus.EquipId];
				showChangeEquipInfo(equip);
				// At guide step 13 the clicked box is locked. The ring and arrow move to the
				// button row at y -163, and the strengthen button is locked, which leaves the
				// change button as the next step.
				if(gameStatus.NewbieGuideStep == 13)
				{
					((BoxCollider)sender.GetComponent<BoxCollider>()).enabled = false;
					//责任框移动
					if (ringg != null) 
					{
						ringg.transform.localPosition = new Vector3(-260,-163,-29);
					}
					if (arrowFsa != null) 
					{
						arrowFsa.transform.localPosition = new Vector3(-200,-175,-30);
					}
					//强化按钮禁止点击
					((BoxCollider)butIncrease.gameObject.GetComponent<BoxCollider>()).enabled = false;
				}
			}
			else if(tKey[0].Equals("achangeEquip"))
			{
				//如果选择再次已装备武器
				gameStatus.EquipId = Convert.ToInt32(tKey[3]);
				Equipment equip = myInfo.Equipments[gameStatus.EquipId];
				showChangeEquipInfo();
				showNowEquipInfo(equip);
			}
			// Names that match neither prefix, including names without an underscore, leave
			// everything unchanged.
			break;
			}
		}
	
	}
}
