/*
 * Runs a PureMVC mediator for the soldier list panel. OnRegister fetches the game status and
 * player info, and OnInitializeViewCompleted then builds the list, either in normal mode or in
 * deletion mode. The newbie-guide steps are also handled during view setup. showSelectRect builds
 * the star, job and property filter popups from the three filter fields. Server replies come in
 * through HandleNotification, which points the shared dis reader past a leading byte. It then
 * hands off to processHall for the deletion result or processSoldier for formation and accompany
 * results. Both of these close or redraw the panel and raise tip dialogs through the same
 * remove-or-popup pattern.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.impl;
using System.Linq;

namespace Assets.valdaren.Spartacus.View
{
	public partial class AllSoldierListMediator : ValdarenMediator
    {
        public AllSoldierListMediator.Amend_Show Versions = AllSoldierListMediator.Amend_Show.TheSecondEdition;

        private float[] vipTrainExp = new float[] { 1.0f, 1.05f, 1.1f, 1.1f, 1.15f, 1.2f, 1.25f, 1.25f, 1.3f, 1.35f, 1.4f };
		public const string MEDIATOR_NAME="MEDIATOR_AllSoldierListMediator";
				
		public const string BREAKTHROUGHLIST="BREAKTHROUGHLIST";	
        private UILabel[] buttonlabel = new UILabel[3];
        /// <summary>
        /// 星级选择字符
        /// </summary>
        string[] selectstr_0 = { Common.getLocaleString("cs_AllSoldierListMediator_183_0"), Common.getLocaleString("cs_AllSoldierListMediator_183_1"), 
                                 Common.getLocaleString("cs_AllSoldierListMediator_183_2"), Common.getLocaleString("cs_AllSoldierListMediator_183_3"), Common.getLocaleString("cs_AllSoldierListMediator_183_4") };

        /// <summary>
        /// 职业选择字符
        /// </summary>
        string[] selectstr_1 = { Common.getLocaleString("cs_AllSoldierListMediator_183_0"), Configration.jobNames[0], Configration.jobNames[1], 
                                 Configration.jobNames[2], Configration.jobNames[3] };

        /// <summary>
        /// 属性类型选择字符
        /// </summary>
        string[] selectstr_2 = { Common.getLocaleString("cs_AllSoldierListMediator_184_0"), "Hp", Common.getLocaleString("cs_AllSoldierListMediator_184_1"), 
        Common.getLocaleString("cs_AllSoldierListMediator_184_2"), Common.getLocaleString("cs_AllSoldierListMediator_184_3"), Common.getLocaleString("cs_AllSoldierListMediator_184_4") };

        /// <summary>
        /// Stores the sbyte passed to either constructor.
        /// </summary>
        private sbyte param;
        private List<int> soldierId;
		private bool isremove=false;
		public const string CLOSEMENU = "CLOSEMENU";
		
		private GameStatusVO gameStatus;
		
		private MyInfoVo myInfo;
		
		private GameObject soldierListg;
		private GameObject allsoldierListg;
		
		private AllSoldierListView allSoldierView;
		/// <summary>
		/// A single reader is shared by both reply handlers. HandleNotification swaps in each
		/// message's bytes before processHall or processSoldier reads, so each handler reads only
		/// the message just set.
		/// </summary>
		private DataInputStream dis  = new DataInputStream();
        private bool isFirstFormation = true;
        private bool isFirstCombo = true; 
		
		private UIScrollBar listBar;
		
		private UIScrollView listDragPanel;
		
		private UIGrid soldierGrid;
		
		private UILabel soldierbag;
		
		private FSpriteAnimation arrowFsa;
		
		private UIImageButton closeListButton;
		
		private UIImageButton selectDelect;
		
		private UIImageButton enterDelect;
		
		private UIImageButton returnDelect;
		
        private GameObject SelectRectg;

        private UILabel jumpChurchLabel; 
		
		private UIImageButton jumpChurchButton;
		
		private GameObject Soldiermenug;
		
		//是否删除英雄
		private bool isdelect=false;
		
		//显示选择层
		private GameObject showSelectRectg;
		
		private UISprite selectbgUI;
		
        /// <summary>
        /// 星级类型
        /// </summary>
        private byte starType = 0;

        /// <summary>
        /// 职业类型
        /// </summary>
        private byte jobType = 0;

        /// <summary>
        /// 属性类型
        /// </summary>
        private byte propertyType = 0;

        /// <summary>
        /// 选择按钮类型
        /// </summary>
        private byte delecttype = 0;

		//标题
        private UILabel titleLabel;
		
		private string[] buttonStr= {Common.getLocaleString("cs_AllSoldierListMediator_1608_0"), Common.getLocaleString("cs_AllSoldierListMediator_1608_1"), "Hp", 
            Common.getLocaleString("cs_AllSoldierListMediator_1608_2"), Common.getLocaleString("cs_AllSoldierListMediator_1608_3"),Common.getLocaleString("cs_AllSoldierListMediator_1608_4"), 
            Common.getLocaleString("cs_AllSoldierListMediator_1608_5"), Common.getLocaleString("cs_AllSoldierListMediator_1608_6"), Common.getLocaleString("cs_AllSoldierListMediator_1608_7"), Common.getLocaleString("cs_AllSoldierListMediator_1608_8")};
		
		private int[] soldierList ;
		
		private int[] soldierKeyList ;
				
		private bool isshowLabel=false;
		
		//显示删除兵种
		private bool isdelectSoldier=true;
		
		//用来记住全部被删除的英雄
		private int[] delectSoldierList;

		//删除英雄的进入按钮Key值
		private int[] delectKeySoldierList;

		private int[] delectEnterNum;
		private int delectIndex;

		private int[] allDelectSoldierList;
		/// <summary>
		/// Starts at 0.
		/// </summary>
		private byte fourTempNum = 0;
		
		private GameObject ringg;
		/// <summary>
		/// Set to 1 while the guide ring built during view setup exists, and reset to 0 when that
		/// ring is destroyed.
		/// </summary>
		private byte ringtype=0;
		private byte tempIndex=0;
		private GameObject tempNewBieg;
		private int temp;
		private bool isSoldierBackInFormation=false;
		private int newReadySoldierID=0;
		
		private byte changType=0;
		
        /// <summary>
        /// The number of leading entries of delectSoldierID that form the pending deletion batch.
        /// processHall walks exactly that many entries and resets this to 0 after a successful
        /// reply.
        /// </summary>
        private byte delectCount = 0;
            
        private int[] delectSoldierID;

        /// <summary>
        /// Builds the view component on a new GameObject and passes it to the base mediator with
        /// this mediator's name.
        /// </summary>
        public AllSoldierListMediator(sbyte type, int[] soldierId): base(MEDIATOR_NAME, new GameObject("allSoldierListView").AddComponent<AllSoldierListView>(), false)
		{
			this.param=type;
			// ToList copies the ids into a new list, so later edits to the caller's array do not
			// reach this mediator. A null array makes ToList throw ArgumentNullException.
			this.soldierId = soldierId.ToList();
        }

        /// <summary>
        /// This overload leaves soldierId null, so code that needs the id list must not assume it
        /// is set.
        /// </summary>
        public AllSoldierListMediator(sbyte type)
            : base(MEDIATOR_NAME, new GameObject("allSoldierListView").AddComponent<AllSoldierListView>(), false)
        {
            this.param = type;
        }

		/// <summary>
		/// The loading indicator shown here is hidden at the end of OnInitializeViewCompleted. The
		/// two proxy lookups must happen here because view setup reads gameStatus and myInfo
		/// straight away.
		/// </summary>
		public override void OnRegister()
		{
            SendNotification(LoadingMediator.SHOW_LOADING);
            base.OnRegister();
			gameStatus=Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
		}

        public override void OnRemove()
        {
            base.OnRemove();
            // Sends SHOW_SOLDIER only when isremove is false and the panel is in AllSoldier mode.
            // This undoes the HIDE_SOLDIER sent at the end of view setup under the same mode.
            if (!isremove)
            {
                if(gameStatus.ShowSoldierType == SHOW_TYPE.AllSoldier)
                    SendNotification("SHOW_SOLDIER");
            }
        }
		
		/// <summary>
		/// Subscribes to two header names from MSG_Define plus CLOSEMENU. HandleNotification acts
		/// only on "MSG_SOLDIER", "MSG_HALL" and CLOSEMENU and ignores any other name.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> notifications= new List<string>();
			notifications.Add(MSG_Define.MSG_HEADER_NAME[4]);
			notifications.Add(MSG_Define.MSG_HEADER_NAME[2]);
			notifications.Add(CLOSEMENU);
			return notifications;
		}
	
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			allSoldierView  = ViewComponent as AllSoldierListView;	
		    
			allsoldierListg=allSoldierView.getPane("AllSoldierList").gameObject;
			
			soldierListg=allSoldierView.getPane("SoldierList").gameObject;
			
			closeListButton=allSoldierView.getImageButton("closeList");
			
			selectDelect=allSoldierView.getImageButton("selectDelect");
			
			enterDelect=allSoldierView.getImageButton("enterDelect");
			
			returnDelect=allSoldierView.getImageButton("returnDelect");
			
            jumpChurchLabel = allSoldierView.getLabel("jumpChurchLabel");
			
			jumpChurchButton = allSoldierView.getImageButton("jumpChurch");
             
            SelectRectg = allSoldierView.getPane("SelectRect").gameObject;
			
			listBar=allSoldierView.getScrollBar("scrollbar");
			
			soldierbag=allSoldierView.getLabel("soldierBag");
			
            for (var i = 0; i < buttonlabel.Length; i++)
            {
                buttonlabel[i] = allSoldierView.getLabel("buttonlabel_" + i);
            }

            // The label shows count/size. For example, 52 soldiers with a bag of 50 reads "52/50"
            // and is turned red by the check below. When the bag is not over capacity, the color
            // is left unchanged.
            soldierbag.text = Common.getLocaleString("cs_AllSoldierListMediator_74") + myInfo.Soldiers.Count + "/" + myInfo.HeroBagSize;
	
			if(myInfo.Soldiers.Count>myInfo.HeroBagSize)
			{
				soldierbag.color = Color.red;
			
			}

            listDragPanel = soldierListg.GetComponent<UIScrollView>();
			
			// Keeps dragging enabled even when every entry fits inside the panel.
			listDragPanel.disableDragIfFits = false;

            // Cells are 193 by 150 with four per row laid out left to right. Ten soldiers
            // therefore fill rows of 4, 4 and 2.
            soldierGrid = soldierListg.AddComponent<UIGrid>();
			
			soldierGrid.cellWidth = 193;
					
			soldierGrid.cellHeight = 150;
			
			soldierGrid.maxPerLine = 4;
			
			soldierGrid.arrangement = UIGrid.Arrangement.Horizontal;
			
			listDragPanel.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
			
			// Deletion mode is entered when the status says DelectSoldier.
			if(gameStatus.ShowSoldierType==SHOW_TYPE.DelectSoldier)
			{
				// Switching back to AllSoldier here means the check at the end of this method
				// still sends HIDE_SOLDIER, and OnRemove can later send SHOW_SOLDIER.
				gameStatus.ShowSoldierType = SHOW_TYPE.AllSoldier;
				
				isdelect=true;
				
                // The list is drawn through the filtered path using the current filter values,
                // which are still 0 after construction.
                showChangeList(propertyType, starType, jobType);
				// Deletion mode shows the confirm and return buttons and hides the select button.
				enterDelect.gameObject.SetActive(true);
				
				returnDelect.gameObject.SetActive(true);
				
				selectDelect.gameObject.SetActive(false);
			}
			else
			{
                showSoldierList();
				// At guide step 20, every collider under the panel is switched off. Only the panel
				// root and tempNewBieg are switched back on, and the close button stays off.
				// tempNewBieg must be non-null once the list is built, or this throws.
				if(gameStatus.NewbieGuideStep==20)
				{
					BoxCollider[] boxCollider=allsoldierListg.GetComponentsInChildren<BoxCollider>();
					
					foreach(BoxCollider box in boxCollider)
					{
						box.enabled=false;
					}
					
					allsoldierListg.GetComponent<BoxCollider>().enabled=true;
					tempNewBieg.GetComponent<BoxCollider>().enabled=true;
					closeListButton.GetComponent<BoxCollider>().enabled=false;
				}
			}
			
			// Step 12 runs in both modes, and the step-20 branch cannot also match. It advances
			// the guide to 13, saves the profile and writes the new step into message (1, 17). The
			// message is handed to the socket proxy through its Data. Input is then locked to
			// tempNewBieg in the same way as step 20.
			if(gameStatus.NewbieGuideStep==12)
			{
				gameStatus.NewbieGuideStep++;
				
				gameStatus.saveUserProfile();
				
				Message message=new Message(1, 17);
				
				message.writeByte(gameStatus.NewbieGuideStep);
				
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
				
				BoxCollider[] boxCollider=allsoldierListg.GetComponentsInChildren<BoxCollider>();
				
				foreach(BoxCollider box in boxCollider)
				{
					box.enabled=false;
				}
				
				allsoldierListg.GetComponent<BoxCollider>().enabled=true;
				
				tempNewBieg.GetComponent<BoxCollider>().enabled=true;
				
				closeListButton.GetComponent<BoxCollider>().enabled=false;
				
				// Any earlier ring is destroyed before a new one is attached, so tempNewBieg
				// carries a single ring. ringtype is kept in step with whether that ring exists.
				if(ringg!=null)
				{
					ringtype=0;
					
					Object.Destroy(ringg);	
				}
				
				ringg = allSoldierView.AddSprite(tempNewBieg, "ringg", new Vector3(0,0,-2), Vector3.one);
				
				allSoldierView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one,  UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				
				addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
				
				startTween(true);
				
				ringtype=1;
				
				arrowFsa = allSoldierView.AddAnimation(tempNewBieg, "arrowAnim", new Vector3(90f, 0f, -1f), Vector3.one, "npcAtlas", "arrowgogo", true);
				
				arrowFsa.SetFps(5);
				
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
				
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
			}
			
			// Because deletion mode was reset to AllSoldier above, this fires after both branches
			// unless the status holds some other type.
			if(gameStatus.ShowSoldierType==SHOW_TYPE.AllSoldier)
			{
				SendNotification("HIDE_SOLDIER");
			}
				
			// Closes the loading indicator opened in OnRegister.
			SendNotification(LoadingMediator.HIDE_LOADING);
		}
		
		/// <summary>
		/// Rebuilds one filter popup: type 0 is star, 1 is job, 2 is property, and any other value
		/// leaves an empty popup. The previous popup is destroyed first, so repeated clicks do not
		/// stack popups. Rows sit 30 units apart, with row i's label at y = 60 - 30i, its highlight
		/// 3 above and its separator 10 below. For example, with starType 2 the label is at y=0,
		/// the highlight at y=3 and the line at y=-10.
		/// </summary>
		private void showSelectRect(byte type)
		{
			if(showSelectRectg!=null)
			{
				Object.Destroy(showSelectRectg);
			}

            showSelectRectg = allSoldierView.AddSprite(SelectRectg, "showSelectRect", Vector3.zero, Vector3.one);

			switch(type)
			{
			case 0:

				showSelectRectg.transform.localPosition=new Vector3(-320,-100,0);

                allSoldierView.AddImage(showSelectRectg, "rectbg", "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(120, 170, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

				for(int i=0;i<selectstr_0.Length;i++)
				{
					// Only the row whose index equals the current starType gets the highlight. Any
					// earlier highlight is destroyed first, so just one remains.
					if(i==starType)
					{
						if(selectbgUI!=null)
						{
							Object.Destroy(selectbgUI.gameObject);
						}
						
						selectbgUI=allSoldierView.AddImage(showSelectRectg, "selectbg", "newgeneralAtlas", "scrollfore_0", new Vector3(0,63-i*30,0), new Vector3(96,26,1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					
                    UILabel label = allSoldierView.AddLabel(showSelectRectg, "selectStar_" + i, string.Empty, selectstr_0[i], Color.white, new Vector3(0, 60 - i * 30, -2), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					
                    allSoldierView.AddImage(showSelectRectg, "rectline", "newgeneralAtlas", "generalline", new Vector3(5, 50 - i * 30, 0), new Vector3(100, 5, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                    // Each label gets a box collider so the row can receive clicks.
                    allSoldierView.AddBoxCollider(label.gameObject, new Vector3(0f, 0.2f, -1f), new Vector3(6f, 1.3f, 1f));
                    label.gameObject.AutoBoxCollider();
				}
			
				break;
			
			case 1:

                showSelectRectg.transform.localPosition = new Vector3(-200, -100, 0);

                allSoldierView.AddImage(showSelectRectg, "rectbg", "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(120, 170, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				
				for(int i=0;i<selectstr_1.Length;i++)
				{
					// Same layout as the star popup, with jobType choosing the highlighted row
					// among the five job entries.
					if(i==jobType)
					{
						if(selectbgUI!=null)
						{
							Object.Destroy(selectbgUI.gameObject);
						}

                        selectbgUI = allSoldierView.AddImage(showSelectRectg, "selectbg", "newgeneralAtlas", "scrollfore_0", new Vector3(0, 63 - i * 30, 0), new Vector3(96, 26, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					
                    UILabel label = allSoldierView.AddLabel(showSelectRectg, "selectJob_" + i, string.Empty, selectstr_1[i], Color.white, new Vector3(0, 60 - i * 30, -2), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
										
					allSoldierView.AddImage(showSelectRectg, "rectline", "newgeneralAtlas", "generalline", new Vector3(5, 50-i*30, 0), new Vector3(100, 5, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                    allSoldierView.AddBoxCollider(label.gameObject, new Vector3(0f, 0.2f, -1f), new Vector3(6f, 1.3f, 1f));
                    label.gameObject.AutoBoxCollider();
				}
				break;
				
			case 2:
                showSelectRectg.transform.localPosition = new Vector3(-80, -85, 0);

                // This background is 200 tall instead of 170 because the property list has six
                // rows. Every row here sits 15 units higher than in the other popups, so labels
                // run from y=75 down to y=-75.
                allSoldierView.AddImage(showSelectRectg, "rectbg", "newgeneralAtlas", "voltagerect", Vector3.zero, new Vector3(120, 200, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			
				// The highlight is offset by one against the rows. A value of 0 highlights row 0
				// at y=78 here, and a value n above 0 highlights row n-1 in the loop, so 0 and 1
				// both mark the first row.
				if(propertyType == 0)
				{
					Debug.Log("2");
					
					if(selectbgUI!=null )
					{
						Object.Destroy(selectbgUI.gameObject);
					}

                    selectbgUI = allSoldierView.AddImage(showSelectRectg, "selectbg", "newgeneralAtlas", "scrollfore_0", new Vector3(0, 78, 0), new Vector3(96, 26, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				
				for(int i=0;i<selectstr_2.Length;i++)
				{
					// When propertyType is 0, propertyType-1 is the int -1 and never matches, so
					// the highlight placed above stays.
					if(i==propertyType-1)
					{
						Debug.Log("1");
						
						if(selectbgUI!=null)
						{
							Object.Destroy(selectbgUI.gameObject);
						}

                        selectbgUI = allSoldierView.AddImage(showSelectRectg, "selectbg", "newgeneralAtlas", "scrollfore_0", new Vector3(0, 78 - i * 30, 0), new Vector3(96, 26, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					UILabel label = allSoldierView.AddLabel(showSelectRectg, "selectProperty_" + i, string.Empty, selectstr_2[i], Color.white, new Vector3(0, 75 - i * 30, -2), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
										
                    allSoldierView.AddImage(showSelectRectg, "rectline", "newgeneralAtlas", "generalline", new Vector3(5, 65 - i * 30, 0), new Vector3(100, 5, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                    allSoldierView.AddBoxCollider(label.gameObject, new Vector3(0f, 0.2f, -1f), new Vector3(6f, 1.3f, 1f));
                    label.gameObject.AutoBoxCollider();
				}
				break;
			}
		}
		
		
		/// <summary>
		/// Each byte[] body gets position 1, which skips its first byte. The handler's first read
		/// is then the command id. A body that is not a byte[] becomes null through the as cast.
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			switch(notification.Name)
			{
			case "MSG_SOLDIER":
				dis.setBuffer(notification.Body as byte[]);
				
				dis.setPosition(1);
				
				processSoldier();
				
				break;
			
			case "MSG_HALL":

                dis.setBuffer(notification.Body as byte[]);
				
				dis.setPosition(1);
				
				processHall();
				
				break;
				
			case CLOSEMENU:
				
				// CLOSEMENU only moves the panel to z=-650. Nothing is destroyed and the mediator
				// stays registered.
				allsoldierListg.transform.localPosition=new Vector3(0, 0, -650);
				
				break;
				
			default:
				break;
			}
		}
		
		/// <summary>
		/// Handles only command 24, the reply to a deletion batch, and ignores other ids. A bool
		/// follows. On failure, a server-supplied string comes after it and is shown as the tip.
		/// </summary>
		private void processHall()
		{
			byte cmdId=dis.readByte();
			switch(cmdId)
			{
			case 24:
							
				bool success = dis.readBool();
				if(success)
				{
					int gold=0;
					
					// Each soldier's reward is SoldierSacrificeReward[starLV-1][level-1] times
					// (breakthrough+1). For example, a table entry of 200 with breakthrough 1
					// gives 400. Star level or level 0 would index -1 and throw. The soldier is
					// read before Remove because it can no longer be looked up by id afterwards.
					for(int i=0;i<delectCount;i++)
					{
						SoldierData tempSoldierData=myInfo.Soldiers[delectSoldierID[i]];
						
						gold+=Configration.SoldierSacrificeReward[tempSoldierData.starLV-1][tempSoldierData.level-1]*(tempSoldierData.breakthrough+1);
						
						myInfo.Soldiers.Remove(delectSoldierID[i]);
						
						Debug.Log("delect ="+delectSoldierID[i]);
					}
					
					SendNotification(SoldierMenuMediator.SHOW_DELECTENTER);
					
					// If deletion-mode status is still set, the return button is hidden. Otherwise
					// both the confirm and return buttons stay visible.
					if(gameStatus.ShowSoldierType == SHOW_TYPE.DelectSoldier)
					{
						enterDelect.gameObject.SetActive(true);
						
						returnDelect.gameObject.SetActive(false);
						
						selectDelect.gameObject.SetActive(false);
					}
					else
					{
						enterDelect.gameObject.SetActive(true);
						
						returnDelect.gameObject.SetActive(true);
						
						selectDelect.gameObject.SetActive(false);
					}

					// Tips use the same pattern as every reply path below. An already registered
					// tips mediator is removed and SHOW_TIPS is sent. Otherwise the popup command
					// is sent with the mediator type to create it.
					gameStatus.TipsType = 2;
					
					gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_176_0") + gold + Common.getLocaleString("cs_AllSoldierListMediator_176_1");
					
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
					
					// After deletion the color is set both ways, red over capacity and yellow
					// otherwise. This undoes a red label left from view setup.
					soldierbag.text=Common.getLocaleString("cs_AllSoldierListMediator_74")+myInfo.Soldiers.Count+"/"+myInfo.HeroBagSize;
	
					if(myInfo.Soldiers.Count > myInfo.HeroBagSize)
					{
						soldierbag.color = Color.red;
					}
					else
					{
						soldierbag.color = Color.yellow;
					}

					// Clearing the counters makes the next selection start with an empty batch.
					delectCount=0;
					
					delecttype = 1;

					changType = 0;

					delectIndex = 0;
					
	                // All three filters at 0 means no filter, so the full deletable list is drawn.
	                // Otherwise the current filters are applied again.
	                if(propertyType==0 && starType==0 && jobType==0)
	                {
	                    showDelectSoldierList();
	                }
	                else
	                {
	                    showChangeList(propertyType, starType, jobType);
	                }
				}
				else
				{
					gameStatus.TipsType = 2;
					
					gameStatus.dialogTips = dis.readString();
					
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
                // Set on both success and failure, so another deletion can proceed after any
                // reply.
                isdelectSoldier = true;
				break;
				
			default:
			
				break;
			}
		}
		
		/// <summary>
		/// Commands 3 and 4 share one path. Status 0 or 2 shows its localized tip and keeps the
		/// panel open, and status 1 is success. Any other status value does nothing.
		/// </summary>
		private void processSoldier()
		{
			byte cmdId = dis.readByte();
			switch (cmdId)
			{
                case 3:
                case 4:
				
				byte success = dis.readByte();
				
				if(success == 0)
                {
					gameStatus.TipsType = 2;
					
					gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_105");
					
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
                    break;
				}
				else if(success == 2)
				{
					gameStatus.TipsType = 2;
					
					gameStatus.dialogTips = Common.getLocaleString("cs_AllSoldierListMediator_116");
					
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				else if(success == 1)
				{
                    // On status 1, gameStatus.soldierId must be present in myInfo.Soldiers or the
                    // lookup fails. Whether or not that soldier is fighting, the formation panel
                    // is shown and this mediator is removed, which runs OnRemove.
                    Debug.LogWarning("soldierid" + gameStatus.soldierId);
					
					if(myInfo.Soldiers[gameStatus.soldierId].isFighting == true)
					{
						SendNotification(NewFormationMediator.SHOW_FORMATION);
						
						Facade.RemoveMediator(MEDIATOR_NAME);
					}
					else if(myInfo.Soldiers[gameStatus.soldierId].isFighting == false)
					{
						SendNotification(NewFormationMediator.SHOW_FORMATION);
						
						Facade.RemoveMediator(MEDIATOR_NAME);
					}
				}
				
				break;
				
			// This 24 belongs to the soldier header and is separate from the hall command 24. The
			// short result is 0 on success. Any other value is turned into tip text through
			// Configration.getString.
			case 24:
				
				short success_ACCOMPANY=dis.readShort();
				
				if(success_ACCOMPANY!=0)
				{
					gameStatus.TipsType=2;
					
					gameStatus.dialogTips=Configration.getString(success_ACCOMPANY);
					
					if(Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification("CMD_PopupMenuCommand",typeof(DialogTipsMediator));
					}
				}
				
				// The accompany menu is shown and this panel closed whatever the result, so a
				// failure tip appears over the accompany menu.
				SendNotification(NewFormationMediator.SHOW_ACCOMPANYMENU);

				Facade.RemoveMediator(MEDIATOR_NAME);
				
				break;
			default:
			
				break;
			}
		}
	}
}
