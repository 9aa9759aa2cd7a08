/*
 * Runs the blacksmith screen. When the view finishes loading it looks up its widgets and builds
 * the side child-tab buttons. It then fills a paged grid of craftable equipment from the
 * Configration tables, and clicks, drags and tween endings come back through OnClick,
 * OnPress/OnDrag and OnObjectTweenOver. Tab 5 swaps in an EquipImproveView, whose own load
 * callback fills the improve panel; the Improvebut click sends a socket message, and
 * processEquipment reads a result code, plays an effect through removeEffect and then shows the
 * upgraded item. The fields are shared state: GetSmithList or GetWingList must fill smithnum and
 * allsmithList before showChildren or showWingChildren reads them, and nowpage/maxpage drive
 * paging.
 */
using System.Xml;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using System.Collections.Generic;

namespace Assets.valdaren.Spartacus.View
{
	internal class SmithMediator : ValdarenMediator
	{
		/// <summary>
		/// Registration key passed to the base constructor as a literal; the close, money and gold
		/// handlers remove the mediator by the same string.
		/// </summary>
		public const string MEDIATOR_NAME = "MEDIATOR_SmithMediator";

		/// <summary>
		/// Notification that slides whichever panel is in front off screen and brings the
		/// equipment-improve view forward.
		/// </summary>
		public const string SHOW_EQUIPIMPOREVIEW = "SHOW_EQUIPIMPOREVIEW";

		/// <summary>
		/// Notification that refreshes the material counter and rebuilds the left improve panel for
		/// gameStatus.EquipId.
		/// </summary>
		public const string SHOW_EQUIP = "SHOW_EQUIP";

		/// <summary>
		/// Notification that refreshes the material counter and stock label without rebuilding the
		/// improve panel.
		/// </summary>
		public const string SHOW_ICON = "SHOW_ICON";

		public const string CREATE_EQUIPMENT = "CREATE_EQUIPMENT";

		public const string CHANGE_SMITHMEDIATOR = "CHANGE_SMITHMEDIATOR";

		/// <summary>
		/// Fetched from the PROXY_GAMESTATUS proxy in OnRegister; almost every handler reads it, so
		/// notifications must not arrive before registration.
		/// </summary>
		private GameStatusVO gameStatus;

		/// <summary>
		/// Player data fetched in OnRegister; it supplies money, gold, level, smith level and the
		/// equipment dictionary keyed by gameStatus.EquipId.
		/// </summary>
		private MyInfoVo myInfo;

		/// <summary>
		/// Cast from ViewComponent in OnInitializeViewCompleted; all widget lookups and widget
		/// creation for the smith list go through it.
		/// </summary>
		public SmithView smithView;
		
		/// <summary>
		/// Destroyed and recreated each time the improve tab opens, parented under allMenu; its
		/// load callback lands in the last branch of OnInitializeViewCompleted.
		/// </summary>
		public EquipImproveView equipImproveView ;

		/// <summary>
		/// Reusable reader; processEquipment resets its buffer and position on every message, so no
		/// state carries between messages.
		/// </summary>
		private DataInputStream dis = new DataInputStream();

		/// <summary>
		/// The six top tabs, looked up as "butTab_0" to "butTab_5"; selectTab indexes every slot,
		/// so all six must exist.
		/// </summary>
		private UIImageButton[] butTab = new UIImageButton[6];

		/// <summary>
		/// Side category buttons built by initUI and rebuilt after a smith upgrade; a slot can be
		/// empty when a lock stops the build loop early.
		/// </summary>
		private UIImageButton[] butChildTab = new UIImageButton[6];

		/// <summary>
		/// Grid holding the current list; it is destroyed and recreated whenever the list changes,
		/// and DragMove tweens it sideways to turn pages.
		/// </summary>
		private FGrid smithGrid;

		/// <summary>
		/// Mouse position captured on the first OnDrag event of a gesture.
		/// </summary>
		private Vector2 dragMoveV1;

		/// <summary>
		/// Mouse position captured on release; onBoxDragMove compares its x with dragMoveV1.
		/// </summary>
		private Vector2 dragMoveV2;

		/// <summary>
		/// Set by onBoxDragMove and read when the "allbaggrid" tween ends; reset to NONE after the
		/// page display is updated.
		/// </summary>
		private DragVO.DragDirection dragDirection;
		
		private UILabel labMoney;

		private UILabel labGold;

		//装备强化材料
		private UILabel labequipimprove;
		
		/// <summary>
		/// Shows "current / max" page numbers.
		/// </summary>
		private UILabel pagelabel;

		/// <summary>
		/// Description text filled by showEquipInfo.
		/// </summary>
		private UILabel labequipmsginfo;

		/// <summary>
		/// Stat lines filled by showEquipInfo, one per positive stat.
		/// </summary>
		private UILabel labequipPropertyinfo;

		/// <summary>
		/// Star rating that showEquipInfo derives from the equipment level.
		/// </summary>
		private UILabel labStarInfo;

		private UIImageButton closeButton;

		/// <summary>
		/// Large icon for the selected item; its sprite name is "equip_" plus
		/// gameStatus.itemInfoID.
		/// </summary>
		private UISprite uiequipicon;

		/// <summary>
		/// Its sprite swaps between "leftarrow" and "unleftarrow" to show whether an earlier page
		/// exists.
		/// </summary>
		private UISprite leftarrowUI;

		/// <summary>
		/// Its sprite swaps between "rightarrow" and "unrightarrow" to show whether a later page
		/// exists.
		/// </summary>
		private UISprite rightarrowUI;

		/// <summary>
		/// Destroyed when the "greaticon" tween ends, before the result tip is shown.
		/// </summary>
		private UISprite greatui;

		private GameObject tempCompoundg;

		/// <summary>
		/// The list button clicked last; a second click on the same button stops before the item
		/// lookup runs again.
		/// </summary>
		private GameObject tempobj;

		private GameObject tempg;

		/// <summary>
		/// GameObject of the "Smithdialog" pane; during the guide every collider under it is
		/// disabled except the ones the guide points at.
		/// </summary>
		private GameObject smithDialogGO;

		/// <summary>
		/// Parent of the list grid and of the BGBOX swipe catcher.
		/// </summary>
		private GameObject smithListg;

		/// <summary>
		/// Counts OnDrag calls since the last release; only the call made while it is 0 records the
		/// start position.
		/// </summary>
		private int dragCount = 0;

		/// <summary>
		/// Per-category entry counts; the list builders also use each slot as a write cursor, so it
		/// ends equal to the number of ids stored.
		/// </summary>
		private int[] smithnum;

		/// <summary>
		/// Per-category arrays of produce ids (the produce row's value[12]); they are rebuilt from
		/// scratch on every GetSmithList/GetWingList call.
		/// </summary>
		private short[][] allsmithList;

		/// <summary>
		/// True once a drag gesture has started and until onBoxDragMove handles the release.
		/// </summary>
		private bool isDrag = false;

		/// <summary>
		/// True while a page tween runs; OnPress ignores input until the "allbaggrid" tween-over
		/// clears it.
		/// </summary>
		private bool isOnDrag = false;

		/// <summary>
		/// Marks that a start position was captured and the release has not yet been evaluated.
		/// </summary>
		private bool isDragMove = false;

		/// <summary>
		/// One-based page being shown; onBoxDragMove keeps it between 1 and maxpage.
		/// </summary>
		private byte nowpage;

		/// <summary>
		/// Page count, the entry count divided by 10 and rounded up.
		/// </summary>
		private byte maxpage;

		/// <summary>
		/// Guide arrow animation; several paths destroy it before drawing a new one, so only one
		/// exists at a time.
		/// </summary>
		private FSpriteAnimation arrowFsa;

		/// <summary>
		/// Job of the first soldier, read at guide step 10; it picks where the guide ring sits and
		/// which list button ChildrenList records in tempSelectg.
		/// </summary>
		private byte smithJob;

		/// <summary>
		/// Pulsing guide ring; its tween-over events keep it animating until it is destroyed.
		/// </summary>
		private GameObject ringg;

		/// <summary>
		/// Ring animation phase: 1 means shrinking to 0.7 scale and half alpha, 2 means growing
		/// back to 1.1, and 0 is set just before the ring is destroyed.
		/// </summary>
		private byte ringtype;

		/// <summary>
		/// Gate for Improvebut; it is false while an improve request is in flight, and
		/// processEquipment's error path or removeEffect sets it back to true.
		/// </summary>
		private bool isTrue = true;

		/// <summary>
		/// Guide target; English builds squash its "buttonImg" child vertically.
		/// </summary>
		private UIImageButton toSmithDialogButon;

		/// <summary>
		/// The "SmithMenu" sprite, the panel that holds the craft list; it is also the parent of
		/// the child tabs built in initUI.
		/// </summary>
		private GameObject smithmenu;

		/// <summary>
		/// The "Smithdialog" pane, used as the parent of each new EquipImproveView.
		/// </summary>
		private UIPanel allMenu;
		
		/// <summary>
		/// Root pane of the improve view; the improve effect is attached under it.
		/// </summary>
		private UIPanel equipimprovePanel;

		/// <summary>
		/// The panel currently in front at z -6; switching first pushes it to x -960 and then
		/// reassigns it, so the old panel is moved out before the new one comes in.
		/// </summary>
		private GameObject tweenoverg;

		private int[] needgold = new int[]
		{
			0,
			0,
			0,
			100,
			400,
			800,
			1200
		};
		
		 /// <summary>
		 /// Left half of the improve view; InitEquip attaches the current-item display here.
		 /// </summary>
		 private GameObject leftmenu;

        /// <summary>
        /// Right half of the improve view; ShowNewEquip attaches the post-upgrade display here.
        /// </summary>
        private GameObject rightmenu;

        /// <summary>
        /// Holder of the improve effect animation; each successful result destroys it and creates a
        /// new one.
        /// </summary>
        private GameObject equipimprove;

        /// <summary>
        /// Label that reads "needed/owned"; it turns red when the needed amount is more than the
        /// owned count.
        /// </summary>
        private UILabel needlabnum;

        /// <summary>
        /// Shown only when no equipment is selected, so the player can open the equipment picker.
        /// </summary>
        private UIImageButton equipbut;

        /// <summary>
        /// Enabled only when InitEquip is drawing a selected item.
        /// </summary>
        private UIImageButton Improvebut;

        /// <summary>
        /// Set when the screen opens with gameStatus.EquipimproveView set; the improve view's load
        /// callback reads it once and clears it.
        /// </summary>
        private bool isequipimprove;

        /// <summary>
        /// True while the improve view is in front; tab clicks other than 5 use it to slide
        /// smithmenu back.
        /// </summary>
        private bool isequipView;

        /// <summary>
        /// Content of the left improve panel; InitEquip destroys the previous one before building
        /// it again.
        /// </summary>
        private GameObject initequipg;

        /// <summary>
        /// Content of the right improve panel; it is hidden at the start of a new improve and shown
        /// when the effect ends.
        /// </summary>
        private GameObject shownewequipg;

        /// <summary>
        /// Effect animation polled by removeEffect for its last frame.
        /// </summary>
        private FSpriteAnimation equipimproveanim;

        /// <summary>
        /// The list button whose config id matches the guide soldier's job; ChildrenList sets it
        /// only for buttons after the first.
        /// </summary>
        private GameObject tempSelectg;

        private static Dictionary<string, int> tempStar;

        /// <summary>
        /// Indexed by the clicked child-tab index in the unlock dialog text; in English builds the
        /// unlock path replaces it with an English array.
        /// </summary>
        private string[] starLevel = new string[]
        {
            "一",
            "二",
            "三",
            "四",
            "五",
            "六",
            "七"
        };

        /// <summary>
        /// Index parsed from the last clicked "butChildTab_" name, before the level checks run.
        /// </summary>
        private byte childidx = 0;

		/// <summary>
		/// Last child tab that passed the level checks; top-tab switches reopen this category.
		/// </summary>
		private byte tempchildidx;

		/// <summary>
		/// List button currently highlighted; it is returned to the normal box look when another
		/// button is clicked.
		/// </summary>
		private GameObject tempSender;

        private static Dictionary<string, int> nl;

        private static Dictionary<string, int> nm;

        private static Dictionary<string, int> nn;

		/// <summary>
		/// The view component is a new GameObject named "SmithView" carrying a SmithView;
		/// OnInitializeViewCompleted tells it apart from the improve view by that name.
		/// </summary>
		public SmithMediator() : base("MEDIATOR_SmithMediator", new GameObject("SmithView").AddComponent<SmithView>(), false)
		{
		}

		/// <summary>
		/// Only names that have a case in HandleNotification cause any action; the MSG_Define
		/// entries are looked up from the header-name table.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			List<string> list = new List<string>();
			list.Add("CREATE_EQUIPMENT");
			list.Add("CHANGE_SMITHMEDIATOR");
			list.Add("SHOW_EQUIPIMPOREVIEW");
			list.Add("SHOW_EQUIP");
			list.Add("SHOW_ICON");
			list.Add("NOTIFICATION_MYINFO_CHANGED");
			list.Add(MSG_Define.MSG_HEADER_NAME[2]);
			list.Add(MSG_Define.MSG_HEADER_NAME[16]);
			list.Add(MSG_Define.MSG_HEADER_NAME[18]);
			list.Add("NOTIFICATION_DELETE_ARROW");
			list.Add("NOTIFICATION_GUIDE_CHANGED");
			return list;
		}

		/// <summary>
		/// The loading indicator sent here is hidden by the last line of OnInitializeViewCompleted,
		/// so every load path ends by hiding it.
		/// </summary>
		public override void OnRegister()
		{
			this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			base.OnRegister();
			// Both proxy data values are cast with as, so a proxy holding some other type leaves
			// the field null.
			this.myInfo = (this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			this.gameStatus = (this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
			string name = notification.Name;
			switch (name)
			{
			// Writes to the three labels directly, so they must already be looked up;
			// OnInitializeViewCompleted sends this notification only after assigning them.
			case "NOTIFICATION_MYINFO_CHANGED":
				this.labMoney.text = string.Empty + this.myInfo.Money;
				this.labGold.text = string.Empty + this.myInfo.Gold;
				this.labequipimprove.text = string.Empty + myInfo.countEquipmentById(753);
				return;
			case "MSG_EQUIPMENT":
				this.processEquipment(notification.Body as byte[]);
				return;
			case "NOTIFICATION_GUIDE_CHANGED":
				Debug.Log("gameStatus.NewbieGuideStep ="+this.gameStatus.NewbieGuideStep );
				this.changeGuideStep(this.gameStatus.NewbieGuideStep);
				return;
			case "NOTIFICATION_DELETE_ARROW":
				if(this.arrowFsa!=null)
				{
					UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				}
				return;
			// The current panel is moved off screen before tweenoverg is reassigned; in the
			// reverse order the improve view itself would be pushed away.
			case "SHOW_EQUIPIMPOREVIEW":
				this.tweenoverg.transform.localPosition = Vector3.left*960f;
				this.tweenoverg = this.equipImproveView.gameObject;
				this.tweenoverg.transform.localPosition = new Vector3(0f, 0f, -6f);
				return;
			// The need index is (level - 1) * 4 + property_lv; a level 3 item with property_lv 2
			// reads needNum[10]. The label is red when that value is more than the count from
			// countEquipmentById(753).
			case "SHOW_EQUIP":
				Equipment equip1 = this.myInfo.Equipments[gameStatus.EquipId];
				XmlElement xmlElement1 = (XmlElement)Configration.equipmentAllInfo[equip1.configId];
				int equiplv1 = int.Parse(xmlElement1.GetAttribute("level"));
				if(Configration.needNum[(equiplv1-1)*4+equip1.property_lv]>myInfo.countEquipmentById(753))
				{
					needlabnum.color = Color.red;
				}
				else{
					needlabnum.color = Color.white;
				}
				needlabnum.text = Configration.needNum[(equiplv1-1)*4+equip1.property_lv]+"/"+myInfo.countEquipmentById(753);
				// Rebuilds the left panel with the chosen item and enables Improvebut.
				InitEquip(true);
				return;
			case "SHOW_ICON":
				// Same needed/owned calculation as SHOW_EQUIP; here the stock label is refreshed
				// and the panel is left as it is.
				Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
				XmlElement xmlElement = (XmlElement)Configration.equipmentAllInfo[equip.configId];
				int equiplv = int.Parse(xmlElement.GetAttribute("level"));
				if(Configration.needNum[(equiplv-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
				{
					needlabnum.color = Color.red;
				}
				else{
					needlabnum.color = Color.white;
				}
				needlabnum.text = Configration.needNum[(equiplv-1)*4+equip.property_lv]+"/"+myInfo.countEquipmentById(753);
				this.labequipimprove.text = string.Empty + myInfo.countEquipmentById(753);
				return;
			}
		}

		/// <summary>
		/// Skips the first byte, then reads a subtype byte and a short result code, where 0 means
		/// success. Subtypes 6 and 7 are handled, and any other subtype is ignored.
		/// </summary>
		private void processEquipment(byte[] data)
		{
			this.dis.setBuffer(data);
			this.dis.setPosition(1);
			byte b = this.dis.readByte();
			switch (b)
			{
			case 6:
			{
				short num2 = this.dis.readShort();
				UnityEngine.Debug.LogWarning("result="+num2);
				if (num2 == 0)
				{
					// Success: the needed/owned label is recomputed from the item now stored in
					// myInfo, using the same index formula as SHOW_EQUIP.
					Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
					XmlElement xmlElement = (XmlElement)Configration.equipmentAllInfo[equip.configId];
					int equiplv = int.Parse(xmlElement.GetAttribute("level"));
					// Looked up again because the improve view may have been recreated since
					// needlabnum was last set.
					this.needlabnum = equipImproveView.getLabel("needlab");
					if(Configration.needNum[(equiplv-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
					{
						needlabnum.color = Color.red;
					}
					else{
						needlabnum.color = Color.white;
					}
					needlabnum.text = Configration.needNum[(equiplv-1)*4+equip.property_lv]+"/"+myInfo.countEquipmentById(753);
					// Makes HandleNotification refresh money, gold and the material stock label.
					SendNotification("NOTIFICATION_MYINFO_CHANGED");
					// The previous result panel is hidden while the effect plays; removeEffect
					// rebuilds and shows it afterwards.
					if(shownewequipg!=null)
					{
						shownewequipg.SetActive(false);
					}
					if(equipimprove !=null)
					{
						UnityEngine.Object.Destroy(equipimprove);
					}
					// A fresh effect holder is placed over the right panel at (230, 60, -300) so
					// it draws in front of the item.
					equipimprove = equipImproveView.AddSprite(equipimprovePanel.gameObject, "equipimproveanim", new Vector3(230f,60, -300.0f), Vector3.one);
					equipimproveanim = equipImproveView.AddAnimation(equipimprove, "equipimproveanim",Vector3.zero, Vector3.one, "increaseAtlas", "breakanim", true);
					// ToFirst looping and 44 fps are what removeEffect relies on when it waits for
					// the last frame.
					equipimproveanim.type = FSpriteAnimation.LoopType.ToFirst;
				    equipimproveanim.SetFps(44f);
					// Started on equipImproveView so that removeEffect's StopAllCoroutines on that
					// view ends this coroutine.
					equipImproveView.StartCoroutine(this.removeEffect());
				}
				else
				{
					// Failure: the code is turned into text by Configration.getString and shown as
					// a type 2 tip. An open tips mediator is removed and SHOW_TIPS is sent;
					// otherwise the tips popup is opened.
					gameStatus.TipsType=2;					
	                gameStatus.dialogTips = Configration.getString(num2);
	                if(Facade.HasMediator( "MEDIATOR_DialogTipsMediator" )){
				   	   Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
						SendNotification("SHOW_TIPS");					
				    }else{
						SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					}
					// Re-arms Improvebut so the player can try again.
					isTrue=true;
				}
				return;
			}
			case 7:
			{
				// Subtype 7 answers the unlock request sent from OnDialogResult's "opensmith"
				// branch.
				short num = this.dis.readShort();
				if (num == 0)
				{
					// Smith level is capped at 6.
					if(myInfo.SmithLevel <6)
					{
						myInfo.SmithLevel++;
					}
					// Existing child buttons are destroyed so the set can be rebuilt with the new
					// lock state.
					for (int j = 0; j < 6; j++)
					{
						if(butChildTab[j]!=null)
						{
							UnityEngine.Object.Destroy(butChildTab[j].gameObject);
						}
					}
		            string[] array = new string[]
		            {
			    	    Common.getLocaleString( "cs_SmithMediator_961_0" ),
			    	    Common.getLocaleString( "cs_SmithMediator_961_1" ),
			    	    Common.getLocaleString( "cs_SmithMediator_961_2" ),
			    	    Common.getLocaleString( "cs_SmithMediator_961_3" ),
			    	    Common.getLocaleString( "cs_SmithMediator_961_4" ),
			    	    Common.getLocaleString( "cs_SmithMediator_961_6" )
		            };
					// Button 0 is drawn pressed at y 140, and button i at y 140 - i * 50, so i = 3
					// sits at -10. The first index above SmithLevel gets a lock image and the loop
					// stops, so later slots are not recreated; with SmithLevel 3 buttons 0 to 4
					// exist and 4 is locked.
					for(int i=0;i<6;i++)
					{
						if(i==0)
						{
							butChildTab[i]=this.smithView.AddColorButton(this.smithDialogGO, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, (float)(140), -5.0f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						}
						else
						{
							butChildTab[i]=this.smithView.AddColorButton(this.smithDialogGO, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292f, (float)(140 - i * 50), -5.0f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
							if(i>this.myInfo.SmithLevel)
							{
								UnityEngine.Debug.Log("加锁 ="+i);
								this.smithView.AddImage(butChildTab[i].gameObject, "blank",  "newgeneralAtlas","blank",new Vector3(60f, 0f, -1f), new Vector3(30f, 32f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								break;
							}
						}
					}
				}
				else{
					gameStatus.TipsType=2;					
	                gameStatus.dialogTips = Configration.getString(num);
	                if(Facade.HasMediator( "MEDIATOR_DialogTipsMediator" )){
				   	   Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
						SendNotification("SHOW_TIPS");					
				    }else{
						SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					}
				}
				return;
			}
			}
		}

		/// <summary>
		/// Only guide step 10 does anything. It points the player at the next control, which
		/// depends on the first soldier's job.
		/// </summary>
		public void changeGuideStep(int stepCount)
		{
			switch (stepCount)
			{
			case 10:
			{
				SoldierData soldierData = this.myInfo.Soldiers[this.gameStatus.soldierFirstId];
				this.smithJob = soldierData.job;
				// Job 0: every collider under the dialog is disabled, then only the dialog's own
				// collider and the toSmithDialog button are enabled again, so those are the only
				// clickable targets.
				if(smithJob ==0)
				{
					BoxCollider[] array = this.smithDialogGO.GetComponentsInChildren<BoxCollider>();
					foreach(BoxCollider bc in array)
					{
						bc.enabled =false;
					}
					this.toSmithDialogButon.GetComponent<BoxCollider>().enabled = true;
					this.smithDialogGO.GetComponent<BoxCollider>().enabled=true;
					// ringtype is cleared before the old ring is destroyed; OnObjectTweenOver also
					// checks ringg for null before tweening.
					if(this.ringg!=null)
					{
						this.ringtype=0;
						UnityEngine.Object.Destroy(this.ringg);
					}
					if(this.arrowFsa!=null)
					{
						UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
					}
					this.ringg = smithView.AddSprite(smithDialogGO, "ringg",new Vector3(305.0f,-130.0f, -9.0f), Vector3.one);
					smithView.AddImage(this.ringg, "ringui",  "npcAtlas","ringrect",Vector3.zero,  Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					// First pulse shrinks the ring to 0.7 scale and alpha 150; setting ringtype to
					// 1 lets OnObjectTweenOver alternate the following pulses.
					this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.7f,new Color32((byte)255,(byte)255,(byte)255,(byte)150));
					this.startTween(true);
					this.ringtype=1;
					this.arrowFsa = smithView.AddAnimation(smithDialogGO, "arrowAnim", new Vector3(315.0f,-95, -10.0f), Vector3.one, "npcAtlas", "arrowgogo", true);
					this.arrowFsa.SetFps(5f);
					this.arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				}
				else{
					// Other jobs: only that job's top tab is made clickable, and the ring sits
					// over it. Job 2 gives ring x = -199 + 110 = -89 and arrow x = -140 + 110 =
					// -30.
					this.butTab[smithJob].GetComponent<BoxCollider>().enabled =true;
					if(this.ringg!=null)
					{
						this.ringtype=0;
						UnityEngine.Object.Destroy(this.ringg);
					}
					this.ringg = smithView.AddSprite(smithDialogGO, "ringg",new Vector3(-199+((int)(smithJob-1))*110,198.0f, -9.0f), Vector3.one);
					smithView.AddImage(this.ringg, "ringui",  "npcAtlas","ringrect",Vector3.zero,  Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.7f,new Color32((byte)255,(byte)255,(byte)255,(byte)150));
					this.startTween(true);
					this.ringtype=1;
					this.arrowFsa = smithView.AddAnimation(smithDialogGO, "arrowAnim", new Vector3(-140+((int)(smithJob-1))*110,185.0f, -10.0f), Vector3.one, "npcAtlas", "arrowgogo", true);
					this.arrowFsa.SetFps(5f);
					// Rotating by 270 degrees points the arrow at the tab instead of along its
					// default direction.
					this.arrowFsa.transform.localRotation= Quaternion.Euler(new Vector3(0,0,270));
					this.arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				}

				break;
			}
			}
		}

		/// <summary>
		/// Called once for each loaded view. The first branch handles SmithView when the improve
		/// view was requested, and it clears that flag so the improve view's own callback falls
		/// through to the last branch. The second branch is the normal SmithView path, and the last
		/// branch fills the improve panel.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			this.smithView = (this.ViewComponent as SmithView);
		    if(gameStatus.EquipimproveView)
		    {
				gameStatus.EquipimproveView = false;
				this.isequipimprove = true;
				for (int i = 0; i < 6; i++)
					{
						// First branch: the same widget setup as the SmithView branch, followed by
						// an immediate improve view.
						this.butTab[i] = this.smithView.getImageButton("butTab_" + i);
					}
					this.allMenu = this.smithView.getPane("Smithdialog");
					this.smithmenu = this.smithView.getSprite("SmithMenu");
					this.tweenoverg = smithmenu;
					this.smithDialogGO = this.smithView.getPane("Smithdialog").gameObject;
					this.smithListg = this.smithView.getPane("smithList").gameObject;
					this.uiequipicon = this.smithView.getImage("equipicon");
					this.labequipmsginfo = this.smithView.getLabel("labMsgInfo");
					labequipmsginfo.spacingY = 5;
					this.labequipPropertyinfo = this.smithView.getLabel("labPropertyInfo");
					labequipPropertyinfo.spacingY = 5;
					this.labStarInfo = this.smithView.getLabel("labStarInfo");
					this.closeButton = this.smithView.getImageButton("closeButton");
					this.labMoney = this.smithView.getLabel("labMoney");
					this.labGold = this.smithView.getLabel("labGold");
		            this.labequipimprove = this.smithView.getLabel("labequipimprove");
					// Sent only after labMoney, labGold and labequipimprove are assigned, because
					// the handler writes to them.
					this.SendNotification("NOTIFICATION_MYINFO_CHANGED");
					this.pagelabel = this.smithView.getLabel("pagelabel");
					this.leftarrowUI = this.smithView.getImage("leftarrow");
					this.rightarrowUI = this.smithView.getImage("rightarrow");
					this.toSmithDialogButon = this.smithView.getImageButton("toSmithDialog");
					// In English builds the button's "buttonImg" child is scaled to 0.8 in height.
					if(Configration.isEngVerBuilding )
					{
		                UISprite[] uisprite = this.toSmithDialogButon.gameObject.GetComponentsInChildren<UISprite>();
		                foreach(UISprite spr  in uisprite)
		                {
			                if(spr.name.Equals("buttonImg"))
			                {
				                spr.gameObject.transform.localScale=new Vector3(1,0.8f,1);
			                }
		                }
					}
					// BGBOX must exist before the list is built, so a swipe on the empty grid area
					// still reaches OnPress/OnDrag.
					this.showBGBOX();
					this.initUI();
					isequipView = true;
					// Any previous improve view is destroyed, so only one is parented under
					// allMenu.
					if(this.equipImproveView!=null)
					{
						UnityEngine.Object.Destroy(this.equipImproveView.gameObject);
					}
					equipImproveView = new GameObject().AddComponent<EquipImproveView>();
					Unity_Ex.GameObjectToParent(this.equipImproveView.gameObject, this.allMenu.gameObject);
					this.equipImproveView.InitializeView(this.eventDispatcher);
					// Drawn five depth units above the smith view so it covers it.
					this.equipImproveView.Depth = (this.ViewComponent as ValdarenView).getDepth() + 5;
			}
			else if (view.name.Equals("SmithView"))
			{
				for (int i = 0; i < 6; i++)
				{
					this.butTab[i] = this.smithView.getImageButton("butTab_" + i);
				}
				this.allMenu = this.smithView.getPane("Smithdialog");
				this.smithmenu = this.smithView.getSprite("SmithMenu");
				this.tweenoverg = smithmenu;
				this.smithDialogGO = this.smithView.getPane("Smithdialog").gameObject;
				this.smithListg = this.smithView.getPane("smithList").gameObject;
				this.uiequipicon = this.smithView.getImage("equipicon");
				this.labequipmsginfo = this.smithView.getLabel("labMsgInfo");
				labequipmsginfo.spacingY = 5;
				this.labequipPropertyinfo = this.smithView.getLabel("labPropertyInfo");
				labequipPropertyinfo.spacingY = 5;
				this.labStarInfo = this.smithView.getLabel("labStarInfo");
				this.closeButton = this.smithView.getImageButton("closeButton");
				this.labMoney = this.smithView.getLabel("labMoney");
				this.labGold = this.smithView.getLabel("labGold");
	            this.labequipimprove = this.smithView.getLabel("labequipimprove");
				this.SendNotification("NOTIFICATION_MYINFO_CHANGED");
				this.pagelabel = this.smithView.getLabel("pagelabel");
				this.leftarrowUI = this.smithView.getImage("leftarrow");
				this.rightarrowUI = this.smithView.getImage("rightarrow");
				this.toSmithDialogButon = this.smithView.getImageButton("toSmithDialog");
				if(Configration.isEngVerBuilding )
				{
	                UISprite[] uisprite = this.toSmithDialogButon.gameObject.GetComponentsInChildren<UISprite>();
	                foreach(UISprite spr  in uisprite)
	                {
		                if(spr.name.Equals("buttonImg"))
		                {
			                spr.gameObject.transform.localScale=new Vector3(1,0.8f,1);
		                }
	                }
				}
				this.showBGBOX();
				this.initUI();
				// At guide step 10 every collider in the dialog is disabled and the NPC guide
				// popup is opened.
				if (gameStatus.NewbieGuideStep == 10)
				{
					BoxCollider[] array = this.smithDialogGO.GetComponentsInChildren<BoxCollider>();
					foreach(BoxCollider bc in array)
					{
						bc.enabled =false;
					}
					this.SendNotification("CMD_PopupMenuCommand", typeof(NpcGuideMediator));
				}
			}
			else{
				// Improve view loaded: tab 5 is highlighted and the improve widgets are looked up
				// by name.
				this.selectTab(5);
				this.equipimprovePanel = this.equipImproveView.getPane("EquipImproveView");
				this.leftmenu = equipImproveView.getSprite("leftMenu");
                rightmenu = equipImproveView.getSprite("rightMenu");
                equipbut = equipImproveView.getImageButton("Equip");
                Improvebut = equipImproveView.getImageButton("Improvebut");
				needlabnum = equipImproveView.getLabel("needlab");
				// Opened for a chosen item: the needed/owned counter and the item are shown, and
				// the one-shot flag is consumed.
				if(isequipimprove)
				{
					Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
					XmlElement xmlElement = (XmlElement)Configration.equipmentAllInfo[equip.configId];
					int equiplv = int.Parse(xmlElement.GetAttribute("level"));
					if(Configration.needNum[(equiplv-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
					{
						needlabnum.color = Color.red;
					}
					else{
						needlabnum.color = Color.white;
					}
					needlabnum.text = Configration.needNum[(equiplv-1)*4+equip.property_lv]+"/"+myInfo.countEquipmentById(753);
					InitEquip(true);
					isequipimprove=false;
				}
				else{
				    // No item chosen: the needed part shows 0 and the empty prompt is drawn.
				    needlabnum.text = "0/"+myInfo.countEquipmentById(753);
				    InitEquip(false);
				}
			    // Brings the improve view to the front through the HandleNotification case.
			    SendNotification("SHOW_EQUIPIMPOREVIEW");
			}
			// Hides the loading indicator sent from OnRegister; each branch reaches this line.
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}

        /// <summary>
        /// Clears both improve panels and rebuilds the left one. With isequipid true it draws
        /// gameStatus.EquipId's box, icon, colored name and stats; otherwise it draws a prompt and
        /// shows the pick button.
        /// </summary>
        private void InitEquip(bool isequipid)
        {
            if(this.initequipg!=null)
			{
				UnityEngine.Object.Destroy(this.initequipg);
			}
			if(this.shownewequipg!=null)
			{
				UnityEngine.Object.Destroy(this.shownewequipg);
			}
			initequipg = this.equipImproveView.AddSprite(leftmenu, "InitEquip", Vector3.zero, Vector3.one);
			if(isequipid)
			{
				this.equipbut.gameObject.SetActive(false);
				Improvebut.isEnabled=true;
				Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
				// The frame sprite is "box_" plus property_lv, so the item's property level picks
				// the frame.
				this.equipImproveView.AddImage(this.initequipg , "equipbg", "newgeneralAtlas", "box_"+equip.property_lv, new Vector3(-230f, 80f, -2.0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				this.equipImproveView.AddImage(this.initequipg , "equipicon", "equipAtlas", "equip_"+Configration.getEquipmentIcon(equip.configId), new Vector3(-230f, 80f, -2.0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				UILabel itemName = this.equipImproveView.AddLabel(this.initequipg, "equipname", string.Empty, string.Empty, Color.white, new Vector3(-230f, 30f, -2.0f), Vector3.one * 16f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
				// The color prefix comes from equipnameColor by property_lv, and "[-]" ends NGUI's
				// color markup.
				itemName.text = Configration.equipnameColor[equip.property_lv]+equip.name+"[-]";
				if(equip.equiplv>0)
				{
					this.equipImproveView.AddLabel(initequipg, "IncreaseLevel", string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(-200f, 60, -5.0f), Vector3.one * 16f, UILabel.Effect.Outline, UIWidget.Pivot.Right);
				}
				// Each property row is {stat index, value, color index}; rows run down from y -10
				// in steps of 20, so row 2 sits at -50.
				for (int j = 0; j < equip.property.Length; j++)
	            {
		            string tempp = Configration.equipmentprotpery[equip.property[j][0]];
		            int nums = equip.property[j][1];
		            // English templates use a "{s}" placeholder; other builds replace every bare "s".
		            tempp = tempp.Replace(Configration.isEngVerBuilding ? "{s}" : "s", string.Empty + nums);
		            string tempc = Configration.equippropertyColor[equip.property[j][2]];
		            this.equipImproveView.AddLabel(this.initequipg, "labProperty_" + j, string.Empty, tempc+tempp+"[-]", Color.white, new Vector3(-305f, -10f+-20*j, -2.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
	            }
				// Clicking the item area hits the "InitEquip" sprite, which OnClick routes to the
				// equipment picker.
				this.equipImproveView.AddBoxCollider(this.initequipg, new Vector3(-230, 80, -1), new Vector3(70,70,1));
			}
			else{
				// With no item chosen, Improvebut is disabled and the pick button is shown
				// instead.
				Improvebut.isEnabled=false;
				this.equipbut.gameObject.SetActive(true);
				UILabel idemtype = this.equipImproveView.AddLabel(this.initequipg, "lab", string.Empty, Common.getLocaleString( "cs_SmithMediator_435_0" ), Color.red, new Vector3(-305f, -1f, -2.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.TopLeft);
				// Fixed width of 160 with height resizing makes long prompts wrap downward.
				idemtype.width=160;
				NGUIFix26To35.SetUILabelOverflow(idemtype, "ResizeHeight");
			}
        }

        /// <summary>
        /// Draws the improved item on the right side, laid out like InitEquip's left side but
        /// shifted: the icon at x 230 and the stats at x 155. It has no collider.
        /// </summary>
        private void ShowNewEquip(Equipment equip)
        {
            if (this.shownewequipg != null)
            {
                UnityEngine.Object.Destroy(this.shownewequipg);
            }
            this.shownewequipg = this.equipImproveView.AddSprite(this.rightmenu, "ShowNewEquip", Vector3.zero, Vector3.one);
            this.equipImproveView.AddImage(this.shownewequipg, "equipbg", "newgeneralAtlas", "box_" + equip.property_lv, new Vector3(230f, 80f, -2.0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            this.equipImproveView.AddImage(this.shownewequipg, "equipicon", "equipAtlas", "equip_" + Configration.getEquipmentIcon(equip.configId), new Vector3(230f, 80f, -2.0f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            UILabel itemName = this.equipImproveView.AddLabel(this.shownewequipg, "equipname", string.Empty, string.Empty, Color.white, new Vector3(230f, 30f, -2.0f), Vector3.one * 16f, UILabel.Effect.Outline, UIWidget.Pivot.Center);
            itemName.text = Configration.equipnameColor[equip.property_lv] + equip.name + "[-]";
            if (equip.equiplv > 0)
            {
                this.equipImproveView.AddLabel(shownewequipg, "IncreaseLevel", string.Empty, "+" + equip.equiplv, Color.yellow, new Vector3(260f, 60, -5.0f), Vector3.one * 16f, UILabel.Effect.Outline, UIWidget.Pivot.Right);
            }
            for (int j = 0; j < equip.property.Length; j++)
            {
                string tempp = Configration.equipmentprotpery[equip.property[j][0]];
                int nums = equip.property[j][1];
                // Same placeholder rule as InitEquip: English templates replace "{s}", others
                // replace each "s".
                tempp = tempp.Replace(Configration.isEngVerBuilding ? "{s}" : "s", string.Empty + nums);
                string tempc = Configration.equippropertyColor[equip.property[j][2]];
                this.equipImproveView.AddLabel(this.shownewequipg, "labProperty_" + j, string.Empty, tempc + tempp + "[-]", Color.white, new Vector3(155f, -10f + -20 * j, -2.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
            }
        }

        /// <summary>
        /// Polls the effect every 0.01 s. When the last frame is reached it rewinds the effect,
        /// hides the holder, shows the upgraded item and re-arms Improvebut.
        /// </summary>
        private IEnumerator removeEffect()
        {
            bool isTure=true;
            while (isTure)
            {
                if(equipimproveanim.currectFrame == equipimproveanim.lastFrame)
                {
                    this.equipimproveanim.currectFrame =0;
                    equipimprove.SetActive(false);
                    // This stops every coroutine on the improve view, this one included; the
                    // remaining lines run before the next yield, where the loop is ended.
                    equipImproveView.StopAllCoroutines();
                    Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
					ShowNewEquip(equip);
                    shownewequipg.SetActive(true);
					isTrue=true;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

		/// <summary>
		/// Builds an invisible 580 x 195 collider named BGBOX under the list area. Its MyButtonSet
		/// moveType 2 passes onBoxDragMove's check, and its EventHandler sends events to this
		/// mediator.
		/// </summary>
		private void showBGBOX()
		{
			GameObject boxckg = new GameObject("BGBOX");
			boxckg.transform.parent = this.smithListg.transform;
			boxckg.layer = this.smithListg.layer;
			boxckg.transform.localPosition = new Vector3(0f, 0f, 0f);
			boxckg.transform.localScale = Vector3.one;
			BoxCollider bxc = boxckg.AddComponent<BoxCollider>();
			bxc.size = new Vector3(580f, 195f, smithView.getBoxColliderZValue());
			boxckg.AddComponent<MyButtonSet>().moveType = 2;
			boxckg.AddComponent<EventHandler>().EventDispatcher = eventDispatcher;
		}

		/// <summary>
		/// Builds only category 0, for tab 4. Pass one counts equipment rows whose value[2] is 5
		/// and sizes the array; pass two writes value[12] of each produce row (nonzero key) whose
		/// value[1] names one of those rows.
		/// </summary>
		private void GetWingList()
		{
			this.smithnum = null;
			this.allsmithList = null;
			this.smithnum = new int[5];
			this.allsmithList = new short[5][];
			foreach (KeyValuePair<short, short[]> keyValuePair in Configration.equipmentConfig)
			{
				short[] value = keyValuePair.Value;
				if ((int)value[2] == 5)
				{
					this.smithnum[0] += 1;
				}
			}
			Debug.Log("smithnum[0] ="+this.smithnum[0]);
			this.allsmithList[0] = new short[this.smithnum[0]];
			// The count is reset and reused as the write position, so it ends equal to the number
			// of ids written.
			this.smithnum[0] = 0;
			foreach (KeyValuePair<short, int[]> keyValuePair2 in Configration.produceConfig)
			{
				int[] value2 = keyValuePair2.Value;
				foreach (KeyValuePair<short, short[]> keyValuePair3 in Configration.equipmentConfig)
				{
					short[] value3 = keyValuePair3.Value;
					if ((int)value3[2] == 5 && value2[1] == (int)keyValuePair3.Key && keyValuePair2.Key != 0)
					{
						this.allsmithList[0][this.smithnum[0]] = (short)value2[12];
						var num = this.smithnum[0] + 1;
					    this.smithnum[0] = num;
					}
				}
			}
		}

		/// <summary>
		/// Sorts craftable items of top tab index into six categories: an equipment row belongs
		/// when value[0] equals index and value[1] is 1 to 6. For example, value[1] = 3 goes to
		/// slot 2. Equipment keys above 490 are skipped.
		/// </summary>
		private void GetSmithList(byte index)
		{
			this.smithnum = null;
			this.allsmithList = null;
			this.smithnum = new int[6];
			this.allsmithList = new short[6][];
			foreach (KeyValuePair<short, short[]> keyValuePair in Configration.equipmentConfig)
			{
				if ((int)keyValuePair.Key > 490)
				{
					continue;
				}
				short[] value = keyValuePair.Value;
				int num;
				for (int i = 0; i < 6; i = num)
				{
					if (value[0] == (short)index && (int)value[1] - 1 == i)
					{
						this.smithnum[i]++;
						break;
					}
					num = i + 1;
				}

			}
			// Arrays are sized from pass one, then the counts are zeroed to serve as write cursors
			// in pass two.
			for (int j = 0; j < 6; j++)
			{
				this.allsmithList[j] = new short[this.smithnum[j]];
			}
			for (int k = 0; k < 6; k++)
			{
				this.smithnum[k] = 0;
			}
			// Pass two takes produce rows with value[0] == 0 and a nonzero key, finds their
			// equipment row and stores the produce id value[12] in its category.
			foreach (KeyValuePair<short, int[]> keyValuePair2 in Configration.produceConfig)
			{
				int[] value2 = keyValuePair2.Value;
				if (value2[0] == 0)
				{
					foreach (KeyValuePair<short, short[]> keyValuePair3 in Configration.equipmentConfig)
					{
						short[] value3 = keyValuePair3.Value;
						if (value3[0] == (short)index && value2[1] == (int)keyValuePair3.Key)
						{
							for (int l = 0; l < 6; l++)
							{
								if (value3[1] - 1 == l)
								{
									if (keyValuePair2.Key != 0 && (int)keyValuePair3.Key < 490)
									{
										this.allsmithList[l][this.smithnum[l]] = (short)value2[12];
										var num2 = this.smithnum[l];
										this.smithnum[l] = num2 + 1;
									}
									// Each equipment row has one category, so scanning stops at
									// the match, and the outer break stops after the first
									// equipment row that matches.
									break;
								}
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same paging and grid setup as showChildren, but fills the grid with the wing-list
		/// builder.
		/// </summary>
		public void showWingChildren(int num, short[] temps)
		{
			this.pagelabel.gameObject.SetActive(true);
			this.leftarrowUI.gameObject.SetActive(true);
			this.rightarrowUI.gameObject.SetActive(true);
			this.maxpage = 0;
			// Ten items per page, rounded up: 23 items gives 3 pages and 20 gives 2.
			if (num %10 == 0)
			{
				this.maxpage = (byte)(num / 10);
			}
			else
			{
				this.maxpage = (byte)(num / 10 + 1);
			}
			// The view always opens on page 1, so the left arrow starts disabled; the right arrow
			// is enabled only when there is more than one page.
			if (this.maxpage <= 1)
			{
				this.nowpage = 1;
				this.pagelabel.text = this.nowpage + " / " + this.maxpage;
				this.leftarrowUI.spriteName = "unleftarrow";
				this.rightarrowUI.spriteName = "unrightarrow";
			}
			else
			{
				this.nowpage = 1;
				this.pagelabel.text = this.nowpage + " / " + this.maxpage;
				this.leftarrowUI.spriteName = "unleftarrow";
				this.rightarrowUI.spriteName = "rightarrow";
			}
			// A new grid named "allbaggrid" is created each time; OnObjectTweenOver matches that
			// name after a page tween.
			this.smithGrid = this.smithView.AddFGrid(this.smithListg, "allbaggrid", 114f, 100f, 70f, 70f, 5, FGrid.Arrange.Horizontal);
			this.smithGrid.repositiontype = 1;
			this.smithGrid.pagenum = 10;
			this.smithGrid.repv = new Vector3(-230f, 60f, 0f);
			this.WingChildrenList(this.smithGrid, num, temps);
		}

		/// <summary>
		/// Creates one scaled, swipeable button per id. For the produce row with value[0] == 10
		/// whose key equals the id, it adds the icon and name and renames the button
		/// "smithList_&lt;level&gt;_&lt;hex id&gt;". Id 300 at level 3 becomes "smithList_3_012c",
		/// and OnClick parses the last part as hex.
		/// </summary>
		public void WingChildrenList(FGrid gird, int num, short[] temps)
		{
			Debug.Log("num ="+num);
			for (int i = 0; i < num; i++)
			{
			    Debug.Log("temps[i] ="+temps[i]);
				GameObject btn = this.smithView.AddSprite(gird.gameObject, "smithList_" + temps[i].ToString("x4"), Vector3.zero, Vector3.one);
				btn.AddComponent<UIButtonScale>();
				btn.AddComponent<MyButtonSet>().moveType = 2;
				this.smithView.AddBoxCollider(btn, new Vector3(0.0f, 0.0f, -1f), new Vector3(70f, 70f, smithView.getBoxColliderZValue()));
				this.smithView.AddImage(btn, "box",  "newgeneralAtlas","box",Vector3.zero,  Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				foreach (KeyValuePair<short, int[]> keyValuePair in Configration.produceConfig)
				{
					int[] value = keyValuePair.Value;
					if (value[0] == 10)
					{
						// The first entry also becomes the current selection: gameStatus.smithID
						// and itemInfoID are set and the info panel is filled.
						if (i == 0)
						{
							if ((int)keyValuePair.Key == (int)temps[i])
							{
								XmlElement equipmentConfig = Configration.getEquipmentConfig(value[1]);
								if (equipmentConfig != null)
								{
									int num2 = int.Parse(equipmentConfig.GetAttribute("level"));
									btn.name = "smithList_"+num2+"_"+ temps[i].ToString("x4");
								}
								Debug.Log("temps[i] ="+temps[i]);
								this.gameStatus.smithID = (short)keyValuePair.Key;
								Debug.Log("gameStatus.smithID ="+this.gameStatus.smithID);
								this.gameStatus.itemInfoID = (short)value[1];
								Debug.Log("gameStatus.itemInfoID ="+this.gameStatus.itemInfoID);
								this.smithView.AddImage(btn, "itembg_" + temps[i].ToString("x4"), "equipAtlas", "equip_" + value[1], new Vector3(0f, 0f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								// English names get a fixed 124 width and resize in height so they
								// wrap under the icon.
								if(Configration.isEngVerBuilding)
		        				{
									UILabel idemtype = this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
									idemtype.width=124;
									NGUIFix26To35.SetUILabelOverflow(idemtype, "ResizeHeight");
								}
								else{
									this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
								}
								this.showEquipInfo();
							}
						}
						else if((int)keyValuePair.Key == (int)temps[i])
						{
							XmlElement equipmentConfig2 = Configration.getEquipmentConfig(value[1]);
							if (equipmentConfig2 != null)
							{
								int num3 = int.Parse(equipmentConfig2.GetAttribute("level"));
								btn.name = "smithList_"+num3+"_"+ temps[i].ToString("x4");
							}
							this.smithView.AddImage(btn, "itembg_" + temps[i].ToString("x4"), "equipAtlas", "equip_" + value[1], new Vector3(0f, 0f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							if(Configration.isEngVerBuilding)
		        			{
								UILabel idemtype = this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
								idemtype.width=124;
								NGUIFix26To35.SetUILabelOverflow(idemtype, "ResizeHeight");
							}
							else{
								this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							}
						}
					}
				}
			}
			// Sorting runs after all buttons exist, so the layout uses their final names.
			gird.Sort();
		}

		/// <summary>
		/// Shows the page counter and arrows, works out the page count from num and builds a new
		/// grid for ChildrenList. It depends on the list builders having filled num and temps.
		/// </summary>
		public void showChildren(int num, short[] temps)
		{
			this.pagelabel.gameObject.SetActive(true);
			this.leftarrowUI.gameObject.SetActive(true);
			this.rightarrowUI.gameObject.SetActive(true);
			this.maxpage = 0;
			if (num %10 == 0)
			{
				this.maxpage = (byte)(num / 10);
			}
			else
			{
				this.maxpage = (byte)(num / 10 + 1);
			}
			if (this.maxpage <= 1)
			{
				this.nowpage = 1;
				this.pagelabel.text = this.nowpage + " / " + this.maxpage;
				this.leftarrowUI.spriteName = "unleftarrow";
				this.rightarrowUI.spriteName = "unrightarrow";
			}
			else
			{
				this.nowpage = 1;
				this.pagelabel.text = this.nowpage + " / " + this.maxpage;
				this.leftarrowUI.spriteName = "unleftarrow";
				this.rightarrowUI.spriteName = "rightarrow";
			}
			this.smithGrid = this.smithView.AddFGrid(this.smithListg, "allbaggrid", 114f, 100f, 70f, 70f, 5, FGrid.Arrange.Horizontal);
			this.smithGrid.repositiontype = 1;
			this.smithGrid.pagenum = 10;
			this.smithGrid.repv = new Vector3(-230f, 60f, 0f);
			this.ChildrenList(this.smithGrid, num, temps);
		}

		/// <summary>
		/// Fills the info panel for gameStatus.itemInfoID: icon, description, stars and stat lines.
		/// </summary>
		private void showEquipInfo()
		{
			this.uiequipicon.spriteName = "equip_" + this.gameStatus.itemInfoID;
			this.uiequipicon.MakePixelPerfect();
			this.labequipmsginfo.text = Configration.allequipmentInfo[(short)this.gameStatus.itemInfoID];
			this.labequipPropertyinfo.text = string.Empty;
			XmlElement equipmentConfig = Configration.getEquipmentConfig(this.gameStatus.itemInfoID);
			if (equipmentConfig != null)
			{
				UnityEngine.Debug.LogWarning("equip.level=" + equipmentConfig.GetAttribute("level"));
				// Levels 1 to 6 show that many stars; any other level shows the localized "none"
				// text.
				switch (int.Parse(equipmentConfig.GetAttribute("level")))
				{
				case 1:
					this.labStarInfo.text = "★";
					break;
				case 2:
					this.labStarInfo.text = "★★";
					break;
				case 3:
					this.labStarInfo.text = "★★★";
					break;
				case 4:
					this.labStarInfo.text = "★★★★";
					break;
				case 5:
					this.labStarInfo.text = "★★★★★";
					break;
				case 6:
					this.labStarInfo.text = "★★★★★★";
					break;
				default:
					if(Configration.isEngVerBuilding )
		        	{
		            	this.labStarInfo.text = "Without";
		        	}
		        	else{
		            	this.labStarInfo.text = "无";
		        	}
					break;
				}
			}
			UnityEngine.Debug.LogWarning("id=" + this.gameStatus.itemInfoID);
			// Stat indexes 0 to 10 are checked, and each positive value is put into its template
			// on its own line. If stat 2 has value 15, its template's placeholder becomes "15".
			for (int i = 0; i < 11; i++)
			{
				Debug.Log ("Configration.equipmentinitprotpery[gameStatus.itemInfoID][j] ="+Configration.equipmentinitprotpery[this.gameStatus.itemInfoID][i]);
				if (Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i] > 0)
				{
					if(Configration.isEngVerBuilding )
		        	{
		            	this.labequipPropertyinfo.text += Configration.equipmentprotpery[i].Replace("{s}", string.Empty + Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i]) + "\n";
		        	}
		        	else{
		            	this.labequipPropertyinfo.text += Configration.equipmentprotpery[i].Replace("s", string.Empty + Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i]) + "\n";
		        	}
				}
			}
		}

		/// <summary>
		/// Same as WingChildrenList but matches produce rows with value[0] == 0. Buttons after the
		/// first also record tempSelectg when the config id fits the guide soldier's job.
		/// </summary>
		public void ChildrenList(FGrid gird, int num, short[] temps)
		{
			Debug.Log("num ="+num);
			for (int i = 0; i < num; i++)
			{
			    GameObject btn = this.smithView.AddSprite(gird.gameObject, "smithList_" + temps[i].ToString("x4"), Vector3.zero, Vector3.one);
			    btn.AddComponent<UIButtonScale>();
				btn.AddComponent<MyButtonSet>().moveType = 2;
				this.smithView.AddBoxCollider(btn, new Vector3(0.0f, 0.0f, -1f), new Vector3(70f, 70f, smithView.getBoxColliderZValue()));
				this.smithView.AddImage(btn, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				foreach (KeyValuePair<short, int[]> keyValuePair in Configration.produceConfig)
				{
					int[] value = keyValuePair.Value;
					if (value[0] == 0)
					{
						if (i == 0)
						{
							if ((int)keyValuePair.Key == (int)temps[i])
							{
								XmlElement equipmentConfig = Configration.getEquipmentConfig(value[1]);
								if (equipmentConfig != null)
								{
									int num2 = int.Parse(equipmentConfig.GetAttribute("level"));
									btn.name = "smithList_"+num2+"_"+ temps[i].ToString("x4");
									Debug.LogWarning("g.name="+ btn.name);
								}
								this.gameStatus.smithID =(short)keyValuePair.Key;
								Debug.Log("gameStatus.smithID ="+this.gameStatus.smithID);
								this.gameStatus.itemInfoID = (short)value[1];
								Debug.Log("gameStatus.itemInfoID ="+this.gameStatus.itemInfoID);								
								this.smithView.AddImage(btn, "itembg_" + temps[i].ToString("x4"), "equipAtlas", "equip_" + value[1], new Vector3(0f, 0f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								if(Configration.isEngVerBuilding )
		        				{
									UILabel idemtype = this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
									idemtype.width=124;
									NGUIFix26To35.SetUILabelOverflow(idemtype, "ResizeHeight");
								}
								else{
									this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
								}
								this.showEquipInfo();
							}
						}
						else if((int)keyValuePair.Key == (int)temps[i])
						{
							// Job 0, 1, 2 and 3 map to config ids 3, 11, 19 and 27.
							if (smithJob == 0)
				            {
					            if (value[1] == 3)
					            {
					              tempSelectg  = btn ;
					            }
				            }
				            else if (smithJob == 1)
				            {
					              if (value[1] == 11)
					            {
					              tempSelectg  = btn ;
					            }
				            }
				            else if (smithJob == 2)
				            {
					              if (value[1] == 19)
					            {
					              tempSelectg  = btn ;
					            }
				            }
				            else if (smithJob == 3)
				            {			    
					            if (value[1] == 27)
					            {
					              tempSelectg  = btn ;
					            }
				            }	
							XmlElement equip111 = Configration.getEquipmentConfig(value[1]);
							if (equip111 != null)
							{
								int num4 = int.Parse(equip111.GetAttribute("level"));
								btn.name = "smithList_"+num4+"_"+ temps[i].ToString("x4");
							}
							this.smithView.AddImage(btn, "itembg_" + temps[i].ToString("x4"), "equipAtlas", "equip_" + value[1], new Vector3(0f, 0f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							if(Configration.isEngVerBuilding )
		        			{
								UILabel idemtype = this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
								idemtype.width=124;
								NGUIFix26To35.SetUILabelOverflow(idemtype, "ResizeHeight");
							}
							else{
								this.smithView.AddLabel(btn, "equipLabel", string.Empty, Configration.allequipmentName[(short)value[1]], Color.white, new Vector3(0f, -50, 0.0f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
							}
						}
					}
				}
			}
			gird.Sort();
		}

		/// <summary>
		/// The selected tab gets the pressed sprite, a white label and a disabled collider, so
		/// clicking it again does nothing; the other tabs get grey (170) labels and stay clickable.
		/// </summary>
		private void selectTab(int index)
		{
			for (int i = 0; i < this.butTab.Length; i++)
			{
				if (i == index)
				{
					this.butTab[i].normalSprite = "voltagepressbutton";
					this.butTab[i].pressedSprite = "voltagepressbutton";
					this.butTab[i].hoverSprite = "voltagepressbutton";
					this.butTab[i].disabledSprite = "voltagepressbutton";
					UISprite componentInChildren = this.butTab[i].gameObject.GetComponentInChildren<UISprite>();
					componentInChildren.spriteName = "voltagepressbutton";
					UILabel componentInChildren2 = this.butTab[i].gameObject.GetComponentInChildren<UILabel>();
					componentInChildren2.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
					this.butTab[i].gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					this.butTab[i].normalSprite = "voltagebutton";
					this.butTab[i].pressedSprite = "voltagebutton";
					this.butTab[i].hoverSprite = "voltagebutton";
					this.butTab[i].disabledSprite = "voltagebutton";
					UISprite componentInChildren3 = this.butTab[i].gameObject.GetComponentInChildren<UISprite>();
					componentInChildren3.spriteName = "voltagebutton";
					UILabel componentInChildren4 = this.butTab[i].gameObject.GetComponentInChildren<UILabel>();
					componentInChildren4.color = new Color32(170, 170, 170, byte.MaxValue);
					this.butTab[i].gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
		}

		private void selectChildTab(int index)
		{
			// Child highlighting only happens from guide step 25 on; earlier steps leave the
			// buttons as they were built.
			if (this.gameStatus.NewbieGuideStep >= 25)
			{
				for (int i = 0; i < 6; i++)
				{
					if (i == index)
					{
						this.butChildTab[i].normalSprite = "voltagerectpress";
						this.butChildTab[i].pressedSprite = "voltagerectpress";
						this.butChildTab[i].hoverSprite = "voltagerectpress";
						this.butChildTab[i].disabledSprite = "voltagerectpress";
						UISprite componentInChildren = this.butChildTab[i].gameObject.GetComponentInChildren<UISprite>();
						componentInChildren.spriteName = "voltagerectpress";
						UILabel componentInChildren2 = this.butChildTab[i].gameObject.GetComponentInChildren<UILabel>();
						componentInChildren2.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
						// The selected slot must hold a button; only the non-selected slots are
						// checked for null.
						this.butChildTab[i].gameObject.GetComponent<BoxCollider>().enabled = false;
					}
					else if (this.butChildTab[i] != null)
					{
						this.butChildTab[i].normalSprite = "voltagerect";
						this.butChildTab[i].pressedSprite = "voltagerect";
						this.butChildTab[i].hoverSprite = "voltagerect";
						this.butChildTab[i].disabledSprite = "voltagerect";
						UISprite componentInChildren3 = this.butChildTab[i].gameObject.GetComponentInChildren<UISprite>();
						componentInChildren3.spriteName = "voltagerect";
						UILabel componentInChildren4 = this.butChildTab[i].gameObject.GetComponentInChildren<UILabel>();
						componentInChildren4.color = new Color32(170, 170, 170, byte.MaxValue);
						this.butChildTab[i].gameObject.GetComponent<BoxCollider>().enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Builds the six child buttons under smithmenu and opens the first list. Guide step 25 and
		/// later adds level locks and honors a jump to a tab; earlier steps build every button
		/// unlocked and open tab 0.
		/// </summary>
		private void initUI()
		{
			string[] array = new string[]
			{
				Common.getLocaleString( "cs_SmithMediator_961_0" ),
				Common.getLocaleString( "cs_SmithMediator_961_1" ),
				Common.getLocaleString( "cs_SmithMediator_961_2" ),
				Common.getLocaleString( "cs_SmithMediator_961_3" ),
				Common.getLocaleString( "cs_SmithMediator_961_4" ),
				Common.getLocaleString( "cs_SmithMediator_961_6" )
			};
			string smithTabDeluxeTxt = Common.getLocaleString( "cs_SmithMediator_961_5" );
			if (gameStatus.NewbieGuideStep >= 25)
			{
				UnityEngine.Debug.LogError("myInfo.SmithLevel="+myInfo.SmithLevel);
				for (int i = 0; i < array.Length; i++)
				{
					// Jumping to tab 4: button 0 shows the deluxe text and the others are created
					// hidden.
					if(gameStatus.IsJumpSmith && gameStatus.SmithJumpJob ==4){
						if(i==0)
						{
							this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", smithTabDeluxeTxt, Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, (float)(140), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						}
						else
						{
						   this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292f, (float)(140 - i * 50), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						   this.butChildTab[i].gameObject.SetActive(false);
						}
					}
					else if (i == 0)
					{
						this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, (float)(140), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
					}
					else
					{
						this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292f, (float)(140 - i * 50), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						if (gameStatus.NewbieGuideStep >= 25)
						{
							// Buttons 1 and 2 lock when Level < i * 10; at Level 15 button 1 is
							// open and button 2 is locked. The break stops the loop, so buttons 3
							// to 5 are not created.
							if(i<3)
							{
			                    if (myInfo.Level < i*10)
			                    {
				                   UnityEngine.Debug.Log("加锁 ="+i);
				                   this.smithView.AddImage(this.butChildTab[i].gameObject, "blank",  "newgeneralAtlas","blank",new Vector3(60f, 0f, -1f), new Vector3(30f, 32f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				                   break;
			                    }
							}
							else{
								 // Buttons 3 to 5 lock only when both the player level is too low
								 // and SmithLevel is below the index; a lock also stops the loop.
								 if (myInfo.Level < i*10 && myInfo.SmithLevel<i)
			                     {
				                    this.smithView.AddImage(this.butChildTab[i].gameObject, "blank",  "newgeneralAtlas","blank",new Vector3(60f, 0f, -1f), new Vector3(30f, 32f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				                    break;
			                     }
							}
						}
					}
				}
				// Soldierjob follows the jump target. Tab 4 shows the wing list, and other tabs
				// build the tab's categories and show category 0.
				if(gameStatus.IsJumpSmith)
				{
					gameStatus.Soldierjob=(byte) this.gameStatus.SmithJumpJob;
					if(gameStatus.SmithJumpJob==4)
					{
					   this.selectTab(this.gameStatus.SmithJumpJob);
					   this.GetWingList();
					   this.showWingChildren(this.smithnum[0], this.allsmithList[0]);
					   
					}
				    else{
						this.selectTab(this.gameStatus.SmithJumpJob);
				        this.selectChildTab(0);
				        this.GetSmithList(gameStatus.SmithJumpJob);
						UnityEngine.Debug.Log("allsmithList[gameStatus.SmithJumpType] ="+allsmithList[(int)gameStatus.SmithJumpType].Length);
				        this.showChildren(allsmithList[0].Length, allsmithList[0]);
						
				    }
				}
				else{
				    // With no jump, tab 0 and category 0 are selected.
				    gameStatus.Soldierjob=0;
				    this.selectTab(0);
				    this.selectChildTab(0);
				    this.GetSmithList(0);
				    this.showChildren(this.smithnum[0], this.allsmithList[0]);
				}
			}
			else
			{
				// Before step 25 every button is created and nothing is locked or hidden unless
				// jumping to tab 4.
				for (int i = 0; i < array.Length; i++)
				{
					if(gameStatus.IsJumpSmith && gameStatus.SmithJumpJob ==4){
						if(i==0)
						{
							this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", smithTabDeluxeTxt, Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, (float)(140), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						}
						else
						{
						   this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292f, (float)(140 - i * 50), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
						   this.butChildTab[i].gameObject.SetActive(false);
						}
					}
					else if (i == 0)
					{
						this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerectpress", "voltagerectpress", "voltagerectpress", "voltagerectpress", new Vector3(-292f, (float)(140), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
					}
					else
					{
						this.butChildTab[i] = this.smithView.AddColorButton(this.smithmenu, "butChildTab_" + i, "newgeneralAtlas", array[i], Color.white, "voltagerect", "voltagerect", "voltagerect", "voltagerect", new Vector3(-292f, (float)(140 - i * 50), -5f), new Vector3(160f, 40f, 1f), new Vector3(0f, -2f, -5f), Vector3.one * 18f);
					}
				}
				this.selectTab(0);
				this.selectChildTab(0);
			    this.GetSmithList(0);
			    this.showChildren(this.smithnum[0], this.allsmithList[0]);
			}

		}

		/// <summary>
		/// "opensmith" sends the unlock request, whose answer processEquipment handles as subtype
		/// 7, and "toshop" opens the shop. Any answer clears IsUnLockSmith.
		/// </summary>
		public override void OnDialogResult(string result)
		{
			string[] array = result.Split(new char[]
			{
				'_'
			});
			base.OnDialogResult(result);
			if (result.Equals("opensmith"))
			{
				Message value = new Message(18, 7);
				// Giving a Message to the socket proxy's Data is how this mediator sends network
				// requests.
				this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = value;
			}
			else if (result.Equals("toshop"))
			{
				this.SendNotification("CMD_PopupMenuCommand", typeof(ShopMediator));
			}
			gameStatus.IsUnLockSmith = false;
		}

		/// <summary>
		/// Routes clicks by the sender's name: fixed names first, then the prefixes "butTab_",
		/// "butChildTab" and "smithList" in the default branch.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] array = sender.name.Split(new char[]
			{
				'_'
			});
			string name = sender.name;
			switch (name)
			{
			case "closeButton":
				// Closing clears the jump flag, removes this mediator and any tips, and opens the
				// game hall unless the explore or game hall mediator is already present.
				this.gameStatus.IsJumpSmith = false;
				this.Facade.RemoveMediator("MEDIATOR_SmithMediator");
				if(this.arrowFsa!=null)
				{
					UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				}
				this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
				if (this.Facade.HasMediator("MEDIATOR_ExploreMediator"))
				{
				}
				else if (!this.Facade.HasMediator("MEDIATOR_GameHallMediator"))
				{
					this.SendNotification("CMD_PopupMenuCommand", typeof(GameHallMediator));
				}
				break;
			case "addmoney":
				// Only from the game hall: the smith screen closes, and players below level 7 get
				// a tip instead of the mystery shop.
				if (this.Facade.HasMediator("MEDIATOR_GameHallMediator"))
				{
					this.Facade.RemoveMediator("MEDIATOR_SmithMediator");
					if (this.myInfo.Level < 7)
					{
						this.gameStatus.TipsType = 2;
						this.gameStatus.dialogTips = Common.getLocaleString( "cs_GameHallMediator_788_0");
						if(this.Facade.HasMediator( "MEDIATOR_DialogTipsMediator" ))
					    {
				            this.Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
					        SendNotification( "SHOW_TIPS" );
					    }else{
						    this.SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					    }
					}
				    else
					{
						this.SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
					}
				}
				break;
			case "addgold":
				if (this.Facade.HasMediator("MEDIATOR_GameHallMediator"))
				{
					this.Facade.RemoveMediator("MEDIATOR_SmithMediator");
					this.gameStatus.IsVip = false;
					this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
				}
				break;
			case "toSmithDialog":
				this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
				// At guide step 10 the guide visuals are removed, the step is increased, saved
				// locally and sent to the server, and then the info dialog opens.
				if (this.gameStatus.NewbieGuideStep == 10)
				{
					if(this.arrowFsa!=null)
				    {
					    UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				    }
					if(this.ringg!=null)
					{
						this.ringtype=0;
						UnityEngine.Object.Destroy(this.ringg);
					}
					this.SendNotification("NOTIFICATION_DELETE_ARROW");
					this.gameStatus.NewbieGuideStep = this.gameStatus.NewbieGuideStep + 1;
					this.gameStatus.saveUserProfile();
					Message message = new Message(1, 17);
					message.writeByte(this.gameStatus.NewbieGuideStep);
					this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;
				}
				this.SendNotification("CMD_PopupMenuCommand", typeof(SmithInfoDialogMediator));
				break;
			case "Equip":
			case "InitEquip":
				this.SendNotification("CMD_PopupMenuCommand", typeof(ShowAllEquipmentMediator));
				break;
			case "Improvebut":
				// Checks run in order: property_lv 3 or more gives a tip. Too few materials by the
				// needNum formula opens a yes/no dialog whose "toshop" answer OnDialogResult
				// handles. Otherwise the request is sent.
				if(isTrue)
				{
					Equipment equip = this.myInfo.Equipments[gameStatus.EquipId];
					XmlElement xmlElement = (XmlElement)Configration.equipmentAllInfo[equip.configId];
					int equiplv = int.Parse(xmlElement.GetAttribute("level"));
					if(equip.property_lv>=3)
					{
						gameStatus.TipsType=2;					
	                    gameStatus.dialogTips = Common.getLocaleString( "cs_SmithMediator_1195_0");
						if(Facade.HasMediator( "MEDIATOR_DialogTipsMediator" )){
				   	       Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
						   SendNotification("SHOW_TIPS");					
					    }else{
						   SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					    }
					}
					else if(Configration.needNum[(equiplv-1)*4+equip.property_lv]>myInfo.countEquipmentById(753))
					{		
	                    this.SendNotification( "CMD_PopupMenuCommand", new OpenWindowParmVO( OpenWindowParmVO.OpenMode.Popup, typeof( OptionDialogMediator ), new object[]
						{
							OptionDialogMediator.DialogType.YesNo,
							this.eventDispatcher,
							Common.getLocaleString( "cs_SoldierMenuMediator_1344_0" ),
							Common.getLocaleString("cs_SmithMediator_1206_0"),
							new string[]
							{
								"toshop",
								"cancel"
							}
						} ) );
					}
					else{
					// Blocks repeated sends until processEquipment reports an error or
					// removeEffect finishes.
					isTrue = false;
					Message value = new Message(18, 6);
					value.writeInt(gameStatus.EquipId);
					this.Facade.RetrieveProxy("PROXY_SocketProxy").Data = value;
					}
				}
				break;
			default:
				if (sender.name.StartsWith("butTab_"))
				{
					if(this.arrowFsa!=null)
				    {
					    UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				    }
					if(this.ringg!=null)
				    {
						this.ringtype=0;
					   UnityEngine.Object.Destroy(this.ringg);
				    }
					// The index follows the 7-character "butTab_" prefix, so "butTab_4" gives 4.
					byte b = byte.Parse(sender.name.Substring(7));
					this.gameStatus.Soldierjob = b;
					// Tab 4: if the improve view is in front, smithmenu is slid back. Button 0 is
					// relabelled and pressed, the other buttons are hidden, and the wing list
					// replaces the grid.
					if (b == 4)
					{
						this.selectTab((int)b);
						if(this.isequipView)
						{
							this.tweenoverg.transform.localPosition = Vector3.left*960f;
	                        this.tweenoverg = this.smithmenu.gameObject;
	                        this.tweenoverg.transform.localPosition = new Vector3(0f, 0f, -6f);
							this.isequipView=false;
						}
						for (int i = 0; i < 6; i++)
						{
							if (i == 0)
							{
								this.butChildTab[i].gameObject.GetComponentInChildren<UILabel>().text = Common.getLocaleString( "cs_SmithMediator_669_0");
								this.butChildTab[i].normalSprite = "voltagerectpress";
								this.butChildTab[i].pressedSprite = "voltagerectpress";
								this.butChildTab[i].hoverSprite = "voltagerectpress";
								this.butChildTab[i].disabledSprite = "voltagerectpress";
								UISprite componentInChildren = this.butChildTab[i].gameObject.GetComponentInChildren<UISprite>();
								componentInChildren.spriteName = "voltagerectpress";
								UILabel componentInChildren2 = this.butChildTab[i].gameObject.GetComponentInChildren<UILabel>();
								componentInChildren2.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
								this.butChildTab[i].gameObject.GetComponent<BoxCollider>().enabled = false;
								

							}
							else if (this.butChildTab[i] != null)
							{
								this.butChildTab[i].gameObject.SetActive(false);
								
							}
						}
						this.GetWingList();
						if (this.smithGrid.gameObject != null)
						{
							UnityEngine.Object.Destroy(this.smithGrid.gameObject);
						}
						this.showWingChildren(this.smithnum[0], this.allsmithList[0]);
						
					}
					else if(b ==5)
					{
						// Tab 5 needs level 21. The view is recreated, and its load callback sets
						// up the panel and brings it forward.
						if(this.myInfo.Level<21)
						{
							gameStatus.TipsType=2;					
	                        gameStatus.dialogTips = Common.getLocaleString( "cs_SmithMediator_1372_0");
						    if(Facade.HasMediator( "MEDIATOR_DialogTipsMediator" )){
				   	           Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
							   SendNotification("SHOW_TIPS");					
					        }else{
						       SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					        }
						}
						else{
						this.isequipView = true;
						this.selectTab((int)b);
						if(equipImproveView!=null)
						{
							UnityEngine.Object.Destroy(equipImproveView.gameObject);
						}
						equipImproveView = new GameObject().AddComponent<EquipImproveView>();
						Unity_Ex.GameObjectToParent(this.equipImproveView.gameObject, this.allMenu.gameObject);
						this.equipImproveView.InitializeView(this.eventDispatcher);
						this.equipImproveView.Depth = (ViewComponent as ValdarenView).getDepth() + 5;
						}
					}
					else
					{
						// Other tabs: the child buttons are shown again and the remembered
						// category tempchildidx is rebuilt for the new tab.
						if(this.isequipView)
						{
							this.tweenoverg.transform.localPosition = Vector3.left*960f;
	                        this.tweenoverg = this.smithmenu.gameObject;
	                        this.tweenoverg.transform.localPosition = new Vector3(0f, 0f, -6f);
							this.isequipView=false;
						}
						for (int i = 0; i < 6; i++)
						{
							if (this.butChildTab[i] != null)
							{
								this.butChildTab[i].gameObject.SetActive(true);
							}
						}
						this.selectTab((int)b);
						this.butChildTab[0].gameObject.GetComponentInChildren<UILabel>().text = Common.getLocaleString( "cs_SmithMediator_961_0");
						this.selectChildTab((int)this.tempchildidx);
						this.GetSmithList(b);
						if (this.smithGrid.gameObject != null)
						{
							UnityEngine.Object.Destroy(this.smithGrid.gameObject);
						}
						this.showChildren(this.smithnum[(int)this.tempchildidx], this.allsmithList[(int)this.tempchildidx]);
						// At guide step 10 the ring and arrow are drawn again on the dialog
						// button, and every other collider in the dialog stays disabled.
						if (this.gameStatus.NewbieGuideStep == 10)
						{
							BoxCollider[] array2 = this.smithDialogGO.GetComponentsInChildren<BoxCollider>();
							foreach(BoxCollider bc in array2)
							{
								bc.enabled =false;
							}
			                this.toSmithDialogButon.GetComponent<BoxCollider>().enabled = true;
			                this.smithDialogGO.GetComponent<BoxCollider>().enabled=true;
			                if(this.ringg!=null)
				            {
					           	this.ringtype=0;
					           	UnityEngine.Object.Destroy(this.ringg);
				            }
							if(this.arrowFsa!=null)
				            {
					             UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				            }
			                this.ringg = smithView.AddSprite(smithDialogGO, "ringg",new Vector3(305,-130,-9), Vector3.one);
			                smithView.AddImage(this.ringg, "ringui",  "npcAtlas","ringrect",Vector3.zero,  Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			                this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.7f,new Color32((byte)255,(byte)255,(byte)255,(byte)150));
			                this.startTween(true);
				            this.ringtype=1;
			               this.arrowFsa = smithView.AddAnimation(smithDialogGO, "arrowAnim", new Vector3(315.0f,-95, -10.0f), Vector3.one, "npcAtlas", "arrowgogo", true);
			               this.arrowFsa.SetFps(5f);
			               this.arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
						}	
					}
					this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
				}
				else if (array[0].Equals("butChildTab"))
				{
					// The index comes from the part after the underscore, e.g. "butChildTab_3"
					// gives 3.
					this.childidx = System.Convert.ToByte(array[1]);
					if (this.gameStatus.NewbieGuideStep >= 25)
					{
						if(this.childidx <3)
						{
			                // Categories 0 to 2 need level index * 10; category 2 at level 15
			                // gives 20 > 15, so a tip is shown instead of the list.
			                if ((int)(this.childidx * 10) > (int)this.myInfo.Level)
			                {
				                this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
				                this.gameStatus.TipsType = 2;
				                this.gameStatus.dialogTips =Common.getLocaleString( "cs_SmithMediator_1200_0") + (this.childidx*10) + Common.getLocaleString( "cs_SmithMediator_1200_1");
					            if(this.Facade.HasMediator( "MEDIATOR_DialogTipsMediator" ))
					            {
					                this.SendNotification( "SHOW_TIPS" );
					            }else{
						           this.SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
					            }
			                }
			                else
			                {
				                this.tempchildidx = this.childidx;
				                this.selectChildTab((int)this.tempchildidx);
				                if (this.smithGrid.gameObject != null)
				                {
					                UnityEngine.Object.Destroy(this.smithGrid.gameObject);
				                }
				                this.showChildren(this.smithnum[(int)this.tempchildidx], this.allsmithList[(int)this.tempchildidx]);
			                }
						}
						else{
							// Categories 3 to 5 with too low a level offer a paid unlock when
							// SmithLevel is below the index. The cost comes from costValue[35][1]
							// and the text uses starLevel[index]; otherwise the list is shown.
							if ((int)(this.childidx * 10) > (int)this.myInfo.Level)
			                {
				                if (this.myInfo.SmithLevel<this.childidx)
								{
									this.gameStatus.IsUnLockSmith =true;
									if(Configration.isEngVerBuilding)
		        					{
									string[] temp = new string[]
								    {
								    	 "One",
								    	 "two",
								    	 "Three",
								    	 "Four",
								    	 "Five",
								    	 "Six",
								    	 " "
								    };
									starLevel =temp ;
		        					}
									this.SendNotification( "CMD_PopupMenuCommand", new OpenWindowParmVO( OpenWindowParmVO.OpenMode.Popup, typeof( OptionDialogMediator ), new object[]
								    {
									    OptionDialogMediator.DialogType.YesNo,
									    eventDispatcher,
									    Common.getLocaleString( "cs_ChurchMediator_710_0" ),
									    Common.getLocaleString( "cs_SmithMediator_1382_0")+Configration.costValue[35][1]+Common.getLocaleString( "cs_SmithMediator_1382_1")+this.starLevel[this.childidx]+Common.getLocaleString( "cs_SmithMediator_1382_2"),
									    new string[]
									    {
											"opensmith",
											"cancel"
									    }
								     } ) );
								}
								else{
				                this.tempchildidx = this.childidx;
				                this.selectChildTab((int)this.tempchildidx);
				                if (this.smithGrid.gameObject != null)
				                {
					               UnityEngine.Object.Destroy(this.smithGrid.gameObject);
				                }
				                this.showChildren(this.smithnum[(int)this.tempchildidx], this.allsmithList[(int)this.tempchildidx]);
								}
			                }
			                else
			                {
				                this.tempchildidx = this.childidx;
				                this.selectChildTab((int)this.tempchildidx);
				                if (this.smithGrid.gameObject != null)
				                {
					                UnityEngine.Object.Destroy(this.smithGrid.gameObject);
				                }
				                this.showChildren(this.smithnum[(int)this.tempchildidx], this.allsmithList[(int)this.tempchildidx]);
			                }
						}
					}
					else
					{
						// Before step 25 any category opens directly without checks.
						this.selectChildTab((int)this.childidx);
						if (this.smithGrid.gameObject != null)
						{
							UnityEngine.Object.Destroy(this.smithGrid.gameObject);
						}
						this.showChildren(this.smithnum[(int)this.childidx], this.allsmithList[(int)this.childidx]);
					}
				}
				else if (array[0].Equals("smithList"))
				{
					if(this.arrowFsa!=null)
				    {
					   UnityEngine.Object.Destroy(this.arrowFsa.gameObject);
				    }
					if(this.ringg!=null)
				    {
						this.ringtype=0;
						UnityEngine.Object.Destroy(this.ringg);
				    }
					// The previous button goes back to the 66 x 66 box with a white label, and the
					// new one gets the 80 x 80 pressed look with a yellow label.
					if(this.tempSender != null)
					{
				          this.tempSender.GetComponentInChildren<UILabel>().color=Color.white;
				          this.tempSender.GetComponentInChildren<UISprite>().spriteName = "box";
                          NGUIFix26To35.SetSize(this.tempSender.GetComponentInChildren<UISprite>(), new Vector3(66f, 66f, 1f));
					}
					this.tempSender =sender;
					sender.GetComponentInChildren<UILabel>().color=Color.yellow;
				    sender.GetComponentInChildren<UISprite>().spriteName = "voltagerectpress";
                    NGUIFix26To35.SetSize(sender.GetComponentInChildren<UISprite>(), new Vector3(80f, 80f, 1f));
					// Clicking the same button again only refreshes the highlight.
					if (this.tempobj == sender)
					{
						break;
					}
					this.tempobj = sender;
					// The third name part is the hex produce id; the first produce row whose
					// value[12] matches gives the item shown in the info panel.
					this.gameStatus.smithID = System.Convert.ToInt16(array[2], 16);
					foreach (KeyValuePair<short, int[]> keyValuePair in Configration.produceConfig)
					{
						int[] value = keyValuePair.Value;
						if (this.gameStatus.smithID == (int)value[12])
						{
							this.gameStatus.itemInfoID =(short) value[1];
							break;
						}
					}
					this.showEquipInfo();
					// During guide step 10 the ring and arrow point at the dialog button after an
					// item is chosen.
					if (this.gameStatus.NewbieGuideStep == 10)
					{
						BoxCollider[] array2 = this.smithDialogGO.GetComponentsInChildren<BoxCollider>();
						foreach(BoxCollider bc in array2)
						{
							bc.enabled =false;
						}
						this.smithDialogGO.GetComponent<BoxCollider>().enabled=true;
			            this.ringg = smithView.AddSprite(smithDialogGO, "ringg",new Vector3(305,-130,-9), Vector3.one);
			            smithView.AddImage(this.ringg, "ringui",  "npcAtlas","ringrect",Vector3.zero,  Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
			            this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.7f,new Color32((byte)255,(byte)255,(byte)255,(byte)150));
			            this.startTween(true);
				        this.ringtype=1;
						this.arrowFsa = smithView.AddAnimation(smithDialogGO, "arrowAnim", new Vector3(315.0f,-95, -10.0f), Vector3.one, "npcAtlas", "arrowgogo", true);
					    this.arrowFsa.SetFps(5f);
					    this.arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Ignored while a page tween runs. Releasing on a list button or on BGBOX ends a swipe and
		/// is evaluated by onBoxDragMove.
		/// </summary>
		public override void OnPress(GameObject sender, bool isDown)
		{
			base.OnPress(sender, isDown);
			if (this.isOnDrag)
			{
				return;
			}
			string name = sender.name;
			if (name.StartsWith("smithList_") || name.Equals("BGBOX"))
			{
				if (!isDown)
				{
					this.onBoxDragMove(sender);
				}
			}
		}

		/// <summary>
		/// Only the first drag event of a gesture counts: delta is replaced by the current mouse
		/// position, stored as the start, and later events just raise dragCount.
		/// </summary>
		public override void OnDrag(GameObject sender, Vector2 delta)
		{
			base.OnDrag(sender, delta);
			string name = sender.name;
			if (name.StartsWith("smithList_") || name.Equals("BGBOX"))
			{
				if(!this.isDrag)
				{
				if (this.dragCount == 0)
				{
					this.isDrag = true;
					delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					this.dragMoveV1 = delta;
					this.isDragMove = true;
				}
				this.dragCount++;
				}
			}
		}

		/// <summary>
		/// Turns a release into a page change when x moved more than 40 px. Start 500 and end 560
		/// is a right swipe to the previous page when nowpage &gt; 1; start 560 and end 500 is a
		/// left swipe to the next page when nowpage &lt; maxpage.
		/// </summary>
		private void onBoxDragMove(GameObject o)
		{
			this.dragCount = 0;
			this.isDrag = false;
			this.dragMoveV2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			if (this.isDragMove)
			{
				if (this.dragMoveV2.x - this.dragMoveV1.x > 40f)
				{
					// The release target must carry MyButtonSet with moveType 2, as list buttons
					// and BGBOX do.
					if (o.GetComponent<MyButtonSet>() != null && o.GetComponent<MyButtonSet>().moveType == 2 && (int)this.nowpage > 1)
					{
						this.dragDirection = DragVO.DragDirection.RIGHT;
						this.nowpage -= 1;
						this.DragMove(this.dragDirection);
					}
				}
				else if (this.dragMoveV1.x - this.dragMoveV2.x > 40f && o.GetComponent<MyButtonSet>() != null && o.GetComponent<MyButtonSet>().moveType == 2 && (int)this.nowpage < (int)this.maxpage)
				{
					this.dragDirection = DragVO.DragDirection.LEFT;
					this.nowpage += 1;
					this.DragMove(this.dragDirection);
				}
				this.isDragMove = false;
			}
		}

		/// <summary>
		/// Moves the grid 800 units in 0.3 s: left for the next page and right for the previous
		/// one. isOnDrag blocks presses until the tween's end callback clears it.
		/// </summary>
		private void DragMove(DragVO.DragDirection dragDirection)
		{
			switch (dragDirection)
			{
			case DragVO.DragDirection.LEFT:
				this.addTween(ValdarenMediator.TweenType.Position, this.smithGrid.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(this.smithGrid.gameObject.transform.localPosition.x-800f, this.smithGrid.gameObject.transform.localPosition.y, this.smithGrid.gameObject.transform.localPosition.z));
				break;
			case DragVO.DragDirection.RIGHT:
				this.addTween(ValdarenMediator.TweenType.Position, this.smithGrid.gameObject, UITweener.Method.EaseInOut, 0.3f, new Vector3(this.smithGrid.gameObject.transform.localPosition.x+800f, this.smithGrid.gameObject.transform.localPosition.y, this.smithGrid.gameObject.transform.localPosition.z));
				break;
			}
			this.isOnDrag = true;
			this.startTween(false);
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}

		/// <summary>
		/// Handles tween endings by object name: the result icon, the guide ring and the list grid.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			string name = obj.name;
			switch (name)
			{
			case "greaticon":
				UnityEngine.Object.Destroy(this.greatui.gameObject);
				this.gameStatus.TipsType=1;
				this.gameStatus.dialogTips = this.gameStatus.smithlab;
				if(this.Facade.HasMediator( "MEDIATOR_DialogTipsMediator" )){
					 this.Facade.RemoveMediator( "MEDIATOR_DialogTipsMediator" );
					 SendNotification("SHOW_TIPS");
				}else{
				    SendNotification( "CMD_PopupMenuCommand", typeof( DialogTipsMediator ) );
				}
				this.SendNotification("CHANGE_SMITHMEDIATOR");
				break;
			case "ringg":
				// Alternates between the shrink pulse (0.7 scale, alpha 150) and the grow pulse
				// (1.1 scale, full alpha) until the ring is destroyed.
				if(this.ringg!=null)
				{
					if(this.ringtype ==1)
					{
						this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*1.1f,new Color32((byte)255,(byte)255,(byte)255,(byte)255));
			            this.startTween(true);
				        this.ringtype=2;
					}
					else if(this.ringtype ==2)
					{
						this.addScaleAndColorTween(this.ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.7f,new Color32((byte)255,(byte)255,(byte)255,(byte)150));
			            this.startTween(true);
				        this.ringtype=1;
					}
				}
				break;
			case "allbaggrid":
				// Runs only when dragDirection is RIGHT or has the enum value 0. It re-enables the
				// grid colliders, updates the arrows and page label, and clears the drag state.
				if (this.dragDirection == DragVO.DragDirection.RIGHT || this.dragDirection == 0)
				{
					Collider[] array = this.smithGrid.gameObject.GetComponentsInChildren<Collider>();
					foreach(Collider bc in array)
					{
						bc.enabled =true;
					}
				    // Page 1 disables the left arrow and the last page disables the right arrow;
				    // page 2 of 3 enables both.
				    if (this.nowpage ==1)
				    {
					    this.leftarrowUI.spriteName = "unleftarrow";
					    this.rightarrowUI.spriteName = "rightarrow";
				    }
				    else if (this.nowpage == this.maxpage)
				    {
					    this.leftarrowUI.spriteName = "leftarrow";
					    this.rightarrowUI.spriteName = "unrightarrow";
				    }
				    else
				    {
					    this.leftarrowUI.spriteName = "leftarrow";
					    this.rightarrowUI.spriteName = "rightarrow";
				    }
					this.pagelabel.text = this.nowpage + " / " + this.maxpage;
					this.dragDirection = DragVO.DragDirection.NONE;
					this.isOnDrag = false;
				}
				break;
			}
		}
	}
}
