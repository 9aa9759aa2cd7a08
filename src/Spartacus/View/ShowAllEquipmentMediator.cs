/*
 * Lists the player's low-grade equipment that no soldier holds as a clickable icon grid. Clicking
 * an item closes the window and passes that item's id on to the equipment screen. OnRegister
 * raises the loading notice and takes the player info and game status from their proxies.
 * OnInitializeViewCompleted then fits a grid to the view's scroll pane, fills it and drops the
 * loading notice. Each cell's name carries its item id in hex, which OnClick decodes into
 * GameStatusVO.EquipId before sending SHOW_EQUIP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    class ShowAllEquipmentMediator:ValdarenMediator
    {
        public const string MEDIATOR_NAME = "Mediator_ShowAllEquipmentMediator";

        MyInfoVo myInfo;
		GameStatusVO gamestatus;
		ShowAllEquipmentView showallequipmentView;

        UIGrid grdshowequip;
		UIScrollView showequipDraPanel;
		GameObject showequipg;
		DataInputStream dis = new DataInputStream();
		public ShowAllEquipmentMediator()
            : base(MEDIATOR_NAME,new GameObject("ShowAllEquipmentView").AddComponent<ShowAllEquipmentView>())
        { }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add("NOTIFICATION_MYINFO_CHANGED");
            return list;
        }
        public override void OnRegister()
        {
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
            base.OnRegister();
         	myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;		
			gamestatus=Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
		}

        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
			showallequipmentView = ViewComponent as ShowAllEquipmentView;
		
			showequipDraPanel = showallequipmentView.getPane("ShowEquiplist").GetComponent<UIScrollView>();
			showequipDraPanel.disableDragIfFits = true;
			// The grid is added at run time to the scroll pane's object. With horizontal
			// arrangement and 9 per line, 20 items fill rows of 9, 9 and 2 cells, each 80 by 100.
			grdshowequip = showequipDraPanel.gameObject.AddComponent<UIGrid>();	
			grdshowequip.cellWidth=80;
			grdshowequip.cellHeight=100;
			grdshowequip.maxPerLine=9;
			grdshowequip.arrangement=UIGrid.Arrangement.Horizontal;
			ShowEquipmentList();			
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");		
        }



		// show equiptment list
		void ShowEquipmentList()
		{
			// Earlier cells are found through their box colliders and unparented before Destroy.
			// Unity destroys objects only at the end of the frame, so without the unparenting the
			// grid would still lay them out.
			BoxCollider[] boxColliders = grdshowequip.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider bc in boxColliders)
			{
				bc.transform.parent = null;
				GameObject.Destroy(bc.gameObject);
			}
					
			foreach(Equipment equipment in myInfo.Equipments.Values)
			{
				
				// Only items of type below 5, with soldier_id 0 and property level 0 to 2 are
				// listed. property_lv also picks the box sprite and indexes equipnameColor below.
				if (equipment.type<5&& equipment.soldier_id==0 &&equipment.property_lv<3)				
				{
					// The name encodes the type as two hex digits and the id as ten. For example,
					// type 3 with id 255 gives SHOWEQUIPLIST_03_00000000ff, and OnClick reads the
					// third part back in base 16.
					GameObject showequipg=showallequipmentView.AddSprite(grdshowequip.gameObject,"SHOWEQUIPLIST_"+equipment.type.ToString("x2")+"_"+equipment.id.ToString("x10"),Vector3.zero,Vector3.one);
					showallequipmentView.AddImage(showequipg,"box","newgeneralAtlas","box_"+equipment.property_lv,new Vector3(0,-10,0), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
					showallequipmentView.AddImage(showequipg,"equipimg","equipAtlas","equip_"+Configration.getEquipmentIcon(equipment.configId),new Vector3(0,-10,0), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
					if(equipment.equiplv>0)
					{
						// The enhancement label appears only for a level above zero, drawn as +N
						// at the lower right of the icon.
						showallequipmentView.AddLabel(showequipg, "equip", string.Empty, "+"+equipment.equiplv,new Color32(255,254,27,255),new Vector3(30,-35,0),Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.BottomRight);
					}
					// The name is wrapped in the colour prefix for its property level and NGUI's
					// [-] closing tag, so only the name takes that colour.
					showallequipmentView.AddLabel(showequipg, "equipname", string.Empty, Configration.equipnameColor[equipment.property_lv]+equipment.name+"[-]",Color.white,new Vector3(0,-55,0),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
					// The collider makes the cell clickable and also marks it for removal on the
					// next rebuild. The drag script lets drags on a cell scroll the pane.
					showallequipmentView.AddBoxCollider(showequipg, new Vector3(0,-10,0), new Vector3(70,70,showallequipmentView.getBoxColliderZValue()));	
					showequipg.AddComponent<UIDragScrollView>();	
				}					
			}	
			NGUIFix26To35.SetGridPositon(showequipDraPanel,grdshowequip,new Vector3(-320,120,-1));
		}

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case "NOTIFICATION_MYINFO_CHANGED":
                  break;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // The switch tests the full name, while strs holds its underscore-separated parts. A
            // cell name yields three parts, so strs[2] is the hex id.
            string[] strs=sender.name.Split(new char[1]{'_'});
            switch(sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                  default :
                   if(strs[0].Equals("SHOWEQUIPLIST"))
					 {
					 	// EquipId is written before SHOW_EQUIP is sent, so the id is already in
					 	// the shared game status when the notification goes out.
					 	Facade.RemoveMediator(MEDIATOR_NAME);
						gamestatus.EquipId=Convert.ToInt32(strs[2],16);
						SendNotification("SHOW_EQUIP");
					 }
					 break;
            }            
        }
    }
}
