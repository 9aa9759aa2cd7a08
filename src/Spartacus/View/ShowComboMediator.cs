/*
 * Shows hero combos from configuration in four tabs, one per combo type, each entry pairing two
 * heroes with their icons, star backgrounds and names. OnInitializeViewCompleted collects the tab
 * buttons butTab_0 to butTab_3, marks tab 0 as selected, sets a one-column grid on the Combolist
 * pane and fills it with type 0. A tab click reselects the tab and rebuilds the list for the same
 * index, so the tab index doubles as the combo type in the XML query and in the comboicon sprite
 * name. Closing removes the mediator and, while the church mediator is registered, sends
 * SHOW_DIAMONDHOLDER.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    class ShowComboMediator:ValdarenMediator
    {
		public const string MEDIATOR_NAME = "MEDIATOR_ShowCombomediator"; 
        /// <summary>
        /// Holds the four tab buttons in index order; selectTab reads all four, so each must be
        /// found in the view.
        /// </summary>
        UIImageButton[] butTab=new UIImageButton[4];

		GameStatusVO gameStatus;
		ShowComboView showcomboView;

		UIPanel showcomboListPanel;
		UIScrollView showcomboListDragPanel;	
		UIGrid showcomboGrid;

       	public ShowComboMediator()
            : base(MEDIATOR_NAME,new GameObject().AddComponent<ShowComboView>())
        { }

		 public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            return list;
        }
        public override void OnRegister()
        {
            base.OnRegister();
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			gameStatus=Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;				
		}
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
			showcomboView = ViewComponent as ShowComboView;

			// Button names must run from butTab_0 to butTab_3, the same form that OnClick splits
			// to get the tab index.
			for(int i=0;i<4;i++)
			{
				butTab[i]=showcomboView.getImageButton("butTab_"+i);
			}  
			// Tab 0 is highlighted before the list is built, so the selected tab matches the
			// type-0 list shown first.
			selectTab(0);

			showcomboListPanel=showcomboView.getPane("Combolist");
			showcomboListDragPanel = showcomboListPanel.GetComponent<UIScrollView>();
			showcomboListDragPanel.disableDragIfFits = true;
			// With vertical arrangement and no per-line limit, entries stack in one column, one
			// 650 by 155 cell per row.
			showcomboGrid=showcomboListPanel.gameObject.AddComponent<UIGrid>();	
			showcomboGrid.cellWidth=650;
			showcomboGrid.cellHeight=155;
			showcomboGrid.arrangement=UIGrid.Arrangement.Vertical;
			ShowCombolist(0);
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");		
		}


		// show combo list
		void ShowCombolist(int type)
		{
			// A spring animation left running on the pane is stopped, so it does not keep moving
			// the panel while the list is replaced.
			if(showcomboListPanel.gameObject.GetComponent<SpringPanel>()!=null)
			{
				showcomboListPanel.gameObject.GetComponent<SpringPanel>().enabled=false;
			}

			// Old entries are found by their box colliders and unparented before Destroy, which
			// Unity defers to the end of the frame. This way the grid stops counting them at once.
			BoxCollider[] boxColliders = showcomboListPanel.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider bc in boxColliders)
			{
				bc.transform.parent = null;
				GameObject.Destroy(bc.gameObject);
			}
					
			// Selects every Combo element whose type attribute equals the tab index; for example,
			// tab 2 gives Combo[@type=2]. An empty result leaves the pane empty.
			XmlNodeList nodeList=Configration.comboXml.SelectNodes("Combo[@type="+type + "]");
			for (int i=0;i<nodeList.Count;i++)
			{
				XmlElement ele=(XmlElement)nodeList[i];
				GameObject showcomboListg=showcomboView.AddSprite(showcomboListPanel.gameObject,"ShowcomboList_"+i.ToString("x2"),Vector3.zero,Vector3.one);
				GameObject comboListg=showcomboView.AddSprite(showcomboListg, "comboList_"+i.ToString("x2"),new Vector3(-50,0,-1), Vector3.one);
				showcomboView.AddImage(comboListg,"bg_"+i,"newgeneralAtlas","voltagerect",new Vector3(10, -10, -3), new Vector3(560, 150, 1),UISprite.Type.Sliced,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				showcomboView.AddImage(comboListg,"comboicon"+i,"soldierAtlas","comboicon_"+type,new Vector3(-190, -25, -4), Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);			
				// The id attribute indexes heroComboName, heroComboInfo and comboHeroid, so each
				// combo id must lie inside those tables.
				showcomboView.AddLabel(comboListg, "labtitle1",string.Empty, Configration.heroComboName[int.Parse(ele.GetAttribute("id"))],Color.yellow,new Vector3(-190,38,-4), Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
				showcomboView.AddLabel(comboListg,"labtitle2",string.Empty,Common.getLocaleString("cs_ShowComboMediator_80_0")+Configration.heroComboInfo[int.Parse(ele.GetAttribute("id"))],Color.yellow,new Vector3(270,38,-4), Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Right);
				// Each combo shows two heroes, at x -60 and 80 (140 apart), taken from
				// comboHeroid[id][0] and comboHeroid[id][1].
				for(int j=0;j<2;j++)
				{
					XmlNodeList hPerNodeList=Configration.heroXml.SelectNodes("Hero[@id="+Configration.comboHeroid[int.Parse(ele.GetAttribute("id"))][j]+"]");
					// Only the first matching Hero element is used, so the hero id must be present
					// in heroXml for the attributes below to be read.
					XmlElement elehpro=(XmlElement)hPerNodeList[0];
					GameObject soldiercomg=showcomboView.AddSprite(comboListg,"soldierCombo_"+j,new Vector3(-60+140*j,-20,-3), Vector3.one*0.7f);
					// The star attribute is one-based: star 3 picks soldierbg_2 here and
					// soldierNameColor[2] for the name label.
					showcomboView.AddImage(soldiercomg,"bgicon_"+j,"soldierAtlas","soldierbg_"+(int.Parse(elehpro.GetAttribute("star"))-1),Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);	
					showcomboView.AddImage(soldiercomg,"head_"+j,"soldierAtlas","herohead_"+int.Parse(elehpro.GetAttribute("icon")),new Vector3(0,-40,0),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Bottom,UISprite.FillDirection.Horizontal);
					showcomboView.AddLabel(comboListg, "name_"+j,string.Empty, elehpro.GetAttribute("name"),Configration.soldierNameColor[int.Parse(elehpro.GetAttribute("star"))-1],new Vector3(-60+140*j,-68,-4), Vector3.one*16,UILabel.Effect.Outline,UIWidget.Pivot.Center);
														
				}
				// The 560 by 160 collider sits on the outer entry, so the next rebuild finds it
				// and removes the whole entry with its children.
				showcomboView.AddBoxCollider(showcomboListg, new Vector3(0,0,0), new Vector3(560,160,showcomboView.getBoxColliderZValue()));
				showcomboListg.AddComponent<UIDragScrollView>();	
			}
			NGUIFix26To35.SetGridPositon(showcomboListDragPanel,showcomboGrid,new Vector3(120,90,-1));
		}


		
		// select tab
		void selectTab(int index)
		{
			for(int i=0;i<4;i++)
			{
				if(i==index)
				{
					// The selected tab shows the pressed sprite in every state and is disabled, so
					// clicking it again does nothing. Its child sprite is set as well, and its
					// label turns white.
					butTab[i].normalSprite="voltagerectpress";              
					butTab[i].pressedSprite="voltagerectpress";
					butTab[i].hoverSprite="voltagerectpress";             
					butTab[i].disabledSprite="voltagerectpress";
				 	var sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
				  	sprite.spriteName="voltagerectpress";  
				  	var label=butTab[i].gameObject.GetComponentInChildren<UILabel>();
					label.color=new Color32(255,255,255,255);
					butTab[i].isEnabled=false;
				}
				else 
				{
					// Every other tab gets the plain sprite in all states and a grey (170) label,
					// and is re-enabled for clicking.
					butTab[i].normalSprite="voltagerect";              
					butTab[i].pressedSprite="voltagerect";
					butTab[i].hoverSprite="voltagerect";             
					butTab[i].disabledSprite="voltagerect";
				 	var sprite = butTab[i].gameObject.GetComponentInChildren<UISprite>();
				  	sprite.spriteName="voltagerect";  
				  	var label=butTab[i].gameObject.GetComponentInChildren<UILabel>();
					label.color=new Color32(170,170,170,255);
					butTab[i].isEnabled=true;
				}
			}
		}


        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // For a name such as butTab_3, strs[1] is the tab index 3. A name without an
            // underscore gives a one-part array and matches no tab.
            string[] strs=sender.name.Split(new char[1]{'_'});
            switch(sender.name)
            {
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
					// The SHOW_DIAMONDHOLDER notification is sent only while the church mediator
					// is registered.
					if(Facade.HasMediator("MEDIATOR_ChurchMediator"))
					{
						SendNotification("SHOW_DIAMONDHOLDER");
					}
                    break;
                 default :
					if(strs[0].Equals("butTab"))
					{
						int type=int.Parse(strs[1]);
						selectTab(type);
						ShowCombolist(type);
					}
                    break;
            }            
        }
    }
}
