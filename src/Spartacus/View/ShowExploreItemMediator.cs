/*
 * Shows a fixed set of items selected by GameStatusVO.NewExploreID as a grid of icons with name
 * and count labels. On registration it raises the loading notice and reads the player info and
 * game status from their proxies. When the view is ready, it sets a grid on the ItemList pane,
 * builds six slots and drops the notice. Each slot reads row NewExploreID*6+i of newExploreItemid,
 * whose first field is the item id and third the count. The item's equiptype picks the atlas and,
 * for three types, adds job and star overlays. ExitButton is the only click acted on.
 */
using System;
using System.Xml;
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
    class ShowExploreItemMediator:ValdarenMediator
    {
        public const string MEDIATOR_NAME = "Mediator_ShowExploreItemMediator";
		
		DataInputStream dis=new DataInputStream();
		GameStatusVO gameStatus;
		MyInfoVo myInfo;
		ShowExploreItemView showexploreItemView;

		UIPanel itemlistPanel;
		UIScrollView itemlistDragPanel;
		UIGrid itemlistGrid;
    
        public ShowExploreItemMediator()
			: base(MEDIATOR_NAME, new GameObject("ShowExploreItemView").AddComponent<ShowExploreItemView>())
        { }

        /// <summary>
        /// Besides the guide notice, it listens for the header name at index 30 of
        /// MSG_Define.MSG_HEADER_NAME. HandleNotification has no case of its own for either.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>(); 
			list.Add(MSG_Define.MSG_HEADER_NAME[30]);
            list.Add("NOTIFICATION_GUIDE_CHANGED");
            return list;
        }
		public override void OnRegister()
        {
			base.OnRegister();
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;	
				gameStatus=Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;					
	
		}
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)  
        {
            base.OnInitializeViewCompleted(valdarenView);
			showexploreItemView = ViewComponent as ShowExploreItemView;

			itemlistPanel=showexploreItemView.getPane("ItemList");
			itemlistDragPanel = itemlistPanel.GetComponent<UIScrollView>();   
			// The grid is added at run time. Vertical arrangement with maxPerLine 2 places two 110
			// by 90 cells on each line before starting the next.
			itemlistGrid=itemlistPanel.gameObject.AddComponent<UIGrid>();	
			itemlistGrid.cellWidth=110;
			itemlistGrid.cellHeight=90;
			itemlistGrid.arrangement=UIGrid.Arrangement.Vertical;
			itemlistGrid.maxPerLine=2;


			ShowItemList(6);	
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");	
		}
		// show item list
		void ShowItemList(int num)
		{							
			// Each NewExploreID owns six consecutive rows of newExploreItemid: with NewExploreID
			// 2, slots 0 to 5 read rows 12 to 17. Field 0 of the row is parsed as the item id for
			// every lookup below.
			for(int i=0;i<num;i++)
			{
					GameObject itemlistg=showexploreItemView.AddSprite(itemlistPanel.gameObject,"ShowItemList_"+i,Vector3.zero,Vector3.one);
					showexploreItemView.AddImage(itemlistg,"box_"+i,"newgeneralAtlas","box", new Vector3(-110, 0, -1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);	
					string atlasName=null;
					// equiptype of the item id selects the atlas. Types 0 to 5 use equipAtlas; 6,
					// 7, 10, 18, 20 and 22 use materialAtlas; the listed types from 8 to 21 use
					// mallAtlas. Any other type leaves atlasName null.
					switch(Configration.equiptype[int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])])
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
							atlasName="equipAtlas";
						break;

						case 6:
						case 7:
						case 10:
						case 18:
						case 20:
						case 22:
							atlasName="materialAtlas";
						break;
						
						case 8:
						case 9:
						case 11:
						case 14:
						case 15:
						case 16:
						case 17:
						case 19:
						case 21:
							atlasName="mallAtlas";
						break;
					}
					// This one item id is drawn from newgeneralAtlas whatever its type.
					if(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])==159)
					{
						atlasName="newgeneralAtlas";
					}
					
					// Types 22, 20 and 10 get the icon plus overlays taken from the item's
					// configuration element. All other types get only the icon.
					if(Configration.equiptype[int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])]==22 ||Configration.equiptype[int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])]==20 || Configration.equiptype[int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])]==10)
					{
						var equipimg1=showexploreItemView.AddImage(itemlistg,"equipimg_1",atlasName,"equip_"+Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])), new Vector3(-110, 0, itemlistg.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
						XmlElement eleequip=Configration.getEquipmentConfig(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0]));
						if(eleequip!=null)
						{
							// A positive extendvalue0 adds a job overlay on the icon. Type 10 uses
							// an equip_ sprite sized 33 by 32, while the other two types use a
							// blueprintjob_ sprite.
							if(int.Parse(eleequip.GetAttribute("extendvalue0"))>0)
							{
								if(Configration.equiptype[int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])]==10)
								{
									var job10=showexploreItemView.AddImage(itemlistg,"jobimg",atlasName,"equip_"+int.Parse(eleequip.GetAttribute("extendvalue0")),new Vector3(-110, 0, itemlistg.transform.position.z-1), new Vector3( 33, 32 , 1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
								}
								else 
								{
									var job=showexploreItemView.AddImage(itemlistg,"jobimg",atlasName,"blueprintjob_"+int.Parse(eleequip.GetAttribute("extendvalue0")),new Vector3(-110, 0, itemlistg.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
								}
							}					
							// If extendvalue1 is 1 to 4, the star image is left-pivoted and
							// anchored from the icon's left edge. Any other value, including 0,
							// right-pivots it and anchors it to the icon's right edge.
							if(int.Parse(eleequip.GetAttribute("extendvalue1"))>0&& int.Parse(eleequip.GetAttribute("extendvalue1"))<5)
							{
								var starimg1=showexploreItemView.AddImage(itemlistg,"starimg",atlasName,"blueprintstar_"+int.Parse(eleequip.GetAttribute("extendvalue1")), new Vector3(-30, 1, itemlistg.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left,UISprite.FillDirection.Horizontal);
								Configration.setAnchor(starimg1,equipimg1,0,(int)starimg1.width,3,3+(int)starimg1.height,0f,0f,0f,0f);
							}
							else
							{
								var starimg2=showexploreItemView.AddImage(itemlistg,"starimg",atlasName,"blueprintstar_"+int.Parse(eleequip.GetAttribute("extendvalue1")), new Vector3(29, 1, itemlistg.transform.position.z-1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right,UISprite.FillDirection.Horizontal);
								Configration.setAnchor(starimg2,equipimg1,-(int)starimg2.width,0,3,3+(int)starimg2.height,1f,1f ,0f ,0f);
							}
						}
					}
					else			
					{
						var  soldiericon=showexploreItemView.AddImage(itemlistg,"equip_"+i,atlasName,"equip_"+Configration.getEquipmentIcon(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0])), new Vector3(-110, 0, -1), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
					}		
					// The name label is added only when getEquipmentConfig returns an element for
					// the item id.
					XmlElement ele=Configration.getEquipmentConfig(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][0]));
					if(ele!=null)
					{
						showexploreItemView.AddLabel(itemlistg, "name", string.Empty, ele.GetAttribute("name"),Color.white,new Vector3(-110,-45,-1), Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);	
					}						
					// The count from field 2 is shown only when it is above 1, so single items
					// carry no count label.
					if(int.Parse(Configration.newExploreItemid[gameStatus.NewExploreID*6+i][2])>1)
					{
						showexploreItemView.AddLabel(itemlistg, "count",string.Empty, Configration.newExploreItemid[gameStatus.NewExploreID*6+i][2],Color.yellow,new Vector3(-80,-25,-1), Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Right);
					}						
					showexploreItemView.AddBoxCollider(itemlistg, new Vector3(-110,0,-1), new Vector3(70,70,1f));
					// Cells forward drags to the scroll view only when more than six slots are
					// built. With the 6 passed from OnInitializeViewCompleted, no cell gets the
					// script.
					if(num>6)
					{
						itemlistg.AddComponent<UIDragScrollView>();	
					}					
					// For NewExploreID 3 the loop stops after slot 4, so that set shows five
					// items, from rows 18 to 22.
					if(gameStatus.NewExploreID==3 && i==4)
					{
						break;
					}
			}
				NGUIFix26To35.SetGridPositon(itemlistDragPanel,itemlistGrid,new Vector3(0,63,-2));
		}


        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                default:
                    break;
            }
        }

		// close this window
        public override void OnClick(GameObject sender)
        {
            // Only ExitButton is acted on, by removing this mediator. Every other name falls
            // through to the empty default.
            base.OnClick(sender);          
			 string[] strs=sender.name.Split(new char[1]{'_'});
            switch(sender.name)
            {
              	case "ExitButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                default :
	                break;
            }         
        }
    }

}
