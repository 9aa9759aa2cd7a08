/*
 * Drives the smith detail dialog: it shows the selected item's name, type, job, stars and
 * properties, and lays out the two materials and the optional blueprint that the recipe for
 * gameStatus.smithID needs, each with owned/required counts. It also sends compound, supplement
 * and jump requests to the server. OnRegister caches the player and game-status data,
 * OnInitializeViewCompleted builds the labels and calls showSmithInfo, and server replies reach
 * processTask or processItem through HandleNotification. Picking an alternative blueprint stores
 * it in tempSendBlueprintID, so every later refresh through showSmithInfo is followed by
 * changeBlueprint to rebuild that choice. The newbie-guide step in gameStatus decides which
 * colliders are live and whether the pulsing ring and arrow appear.
 */
using System;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;
using PureMVC.Interfaces;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.util;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.ui;


namespace Assets.valdaren.Spartacus.View{

	class SmithInfoDialogMediator : ValdarenMediator
	{
		public const String MEDIATOR_NAME = "Mediator_BagItemMSGMediator";	
		/// <summary>
		/// Notification this mediator both listens for and sends itself after a compound reply, so
		/// the dialog rebuilds from current inventory.
		/// </summary>
		public const string CHANGE_SMITHMEDIATOR = "CHANGE_SMITHMEDIATOR";	
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		private SmithInfoDialogView smithInfoView;
		private GameObject smithInfog;
		private GameObject selectSmithInfog;
		private GameObject equipInfog;
		private GameObject tempCompoundg;
		private UILabel labType;
		private UILabel labMsg;
		private UILabel labJob;
		private UILabel equipNameLabel;
		private UILabel labequipPropertyinfo;
		private UILabel labStarInfo;
		/// <summary>
		/// Shortfall of material 1 (required minus owned), recomputed by every showSmithInfo call;
		/// it equals the full requirement when none is owned.
		/// </summary>
		private int supplementCount_1 = 0;
		/// <summary>
		/// Same shortfall as supplementCount_1, for the second material column of produceConfig.
		/// </summary>
		private int supplementCount_2 = 0;
		/// <summary>
		/// Base table indexed by jumpTempID - 1 in processTask; subtracting the entry from
		/// sendJumpID gives the level offset stored in gameStatus.searchlevelID.
		/// </summary>
		private short[] jumpID = new short[] {1,13,28,44,60,83,108,133,157,183,210,237};
		/// <summary>
		/// jumpTempID is the "mid" of the explore place clicked, and sendJumpID is the place id
		/// parsed from a "materialJump_" button name; processTask reads both when the reply comes
		/// back.
		/// </summary>
		int jumpWorldID = 0;
		int jumpTempID = 0;
		int sendJumpID = 0;
		/// <summary>
		/// Drop-place ids ("placeid") listed in MaterialDrops for material 1, material 2 and the
		/// blueprint respectively, in document order; refilled on every rebuild.
		/// </summary>
		int[] tempJumpID_1;
		int[] tempJumpID_2;
		int[] tempJumpID_3;
		byte jumpSearchlevelID = 0;
		/// <summary>
		/// Guide arrow created at guide step 11; destroyed by a compound or blueprint click or by
		/// NOTIFICATION_DELETE_ARROW.
		/// </summary>
		private FSpriteAnimation arrowFsa;
		private UIImageButton supplementButton;
		private UIImageButton CompoundButton;
		private GameObject changeListg;
		private GameObject tempchangeblueg;
		private UIImageButton jumpButton;
		private UIImageButton jumpComposeButton;
		/// <summary>
		/// Blueprint id from produceConfig column 14; its extendvalue2 to extendvalue5 attributes
		/// list the four alternatives shown in the change list.
		/// </summary>
		int blueprintID;
		private GameObject allMaterialg;
		private GameObject equipImgg;
		private UILabel coinNumLabel;
		private GameObject tempbluebuttong;
		/// <summary>
		/// Set when the recipe has a blueprint column; CompoundButton then appends the blueprint id
		/// and type to the compound request.
		/// </summary>
		private bool isblueprint;
		/// <summary>
		/// True while the change list is scaling shut; the tween-over handler destroys the list
		/// only when this is set.
		/// </summary>
		private bool isscalebox;
		private GameObject blueprintg;
		private GameObject ringg;
		/// <summary>
		/// Ring pulse state: 1 and 2 alternate between the shrink-fade and grow tweens in
		/// OnObjectTweenOver, and 0 stops the cycle before the ring is destroyed.
		/// </summary>
		private byte ringtype;
		private byte changeBoxID;
		/// <summary>
		/// Blueprint id and type sent with the compound request; showSmithInfo resets them, and a
		/// change-list pick overwrites them.
		/// </summary>
		private short sendblueprintID;
		private byte sendblueprintType;
		/// <summary>
		/// Blueprint button whose collider is disabled while the change list is open and re-enabled
		/// when the list closes or a box is picked.
		/// </summary>
		private GameObject tempg;
		/// <summary>
		/// Non-zero only after the player picks a blueprint from the change list; refresh paths
		/// then call changeBlueprint again so the pick survives the rebuild.
		/// </summary>
		private short tempSendBlueprintID = 0;
		/// <summary>
		/// Four alternative blueprint ids read from extendvalue2 to extendvalue5; the talk hint
		/// compares owned equipment against them.
		/// </summary>
		private short[] tempID = new short[4];
		public SmithInfoDialogMediator() : base(MEDIATOR_NAME, new GameObject("SmithInfoDialogView").AddComponent<SmithInfoDialogView>(), false)
		{

		}
		/// <summary>
		/// Cost text sent by the server in a subtype 11 reply and shown in the confirm dialog.
		/// </summary>
		private String supplementgold = string.Empty;
		/// <summary>
		/// One reader shared by processTask and processItem; each call resets its buffer, so a
		/// reply is parsed from the start of its own bytes.
		/// </summary>
		private DataInputStream dis = new DataInputStream();
		/// <summary>
		/// Notification names this mediator receives; HandleNotification routes "MSG_TASK" and
		/// "MSG_HALL" payloads to processTask and processItem.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			IList<string> list = new List<string>();
			list.Add(CHANGE_SMITHMEDIATOR);
			list.Add(MSG_Define.MSG_HEADER_NAME[2]);
			list.Add(MSG_Define.MSG_HEADER_NAME[16]);
			list.Add(NotificationDefine.NOTIFICATION_MYINFO_CHANGED);
			list.Add(NotificationDefine.NOTIFICATION_GUIDE_CHANGED);
			list.Add(NotificationDefine.NOTIFICATION_CHANGE_SMITH);
			return list;

		}

		/// <summary>
		/// Caches the player info and game status here because OnInitializeViewCompleted and every
		/// handler read them.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
			myInfo = (Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			gameStatus = (this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);

		}



		/// <summary>
		/// Builds the static part of the dialog once the view exists, then fills the recipe area
		/// through showSmithInfo.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
			smithInfoView = this.ViewComponent as SmithInfoDialogView;
			smithInfog = smithInfoView.getPane("SmithInfoDialog").gameObject;
			equipInfog = smithInfoView.getSprite("equipInfo");
			equipNameLabel = smithInfoView.getLabel("equipName");
			// English builds fix the name width to 102 and let the label grow downward instead of
			// overflowing.
			if (Configration.isEngVerBuilding) {
				equipNameLabel.width = 110 - 8;
				NGUIFix26To35.SetUILabelOverflow (equipNameLabel, "ResizeHeight");
			}
			labType = smithInfoView.getLabel("labTypeInfo");
			labMsg = smithInfoView.getLabel("labMsgInfo");
			labMsg.spacingY=3;
			labJob = smithInfoView.getLabel("labJobInfo");
			labequipPropertyinfo = smithInfoView.getLabel("labPropertyInfo");
			labequipPropertyinfo.spacingY = 5;
			labStarInfo = smithInfoView.getLabel("labStarInfo");
			supplementButton = smithInfoView.getImageButton("supplementButton");
			// English builds shrink the supplement button image to 0.6 by 0.8 of its size.
			if (Configration.isEngVerBuilding) {
				UISprite[] childSprites = supplementButton.gameObject.GetComponentsInChildren<UISprite> ();
				foreach (UISprite childSprite in childSprites) {
					if (childSprite.name.Equals ("buttonImg")) {
						childSprite.gameObject.transform.localScale = new Vector3 (0.6f, 0.8f, 1f);
					}
				}
			}
			CompoundButton = smithInfoView.getImageButton("CompoundButton");
			// Items whose equiptype is 5 get no supplement button.
			if (Configration.equiptype[gameStatus.itemInfoID] == 5) {
				supplementButton.gameObject.SetActive (false);
			}
			showSmithInfo(gameStatus.smithID);
			// Walks the 11 property slots of the item; each positive value becomes one line, with
			// the placeholder ("{s}" in English builds, "s" otherwise) replaced by the number.
			// Slot values 0, 12, 0 give only the second template line with 12 substituted.
			for (int i = 0; i < 11; i++) {
				if (Configration.equipmentinitprotpery [gameStatus.itemInfoID] [i] > 0) {
					if(Configration.isEngVerBuilding){
						labequipPropertyinfo.text += Configration.equipmentprotpery [i].Replace ("{s}", "" + Configration.equipmentinitprotpery [gameStatus.itemInfoID] [i]) + "\n";
					}else{
						labequipPropertyinfo.text += Configration.equipmentprotpery [i].Replace ("s", "" + Configration.equipmentinitprotpery [gameStatus.itemInfoID] [i]) + "\n";
					}
				}
			}
			Debug.Log ("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
			// At guide step 11 every collider under the dialog is disabled, then the root collider
			// is re-enabled so stray taps are absorbed, and the NPC guide pops up.
			if (gameStatus.NewbieGuideStep == 11) {
				BoxCollider[] collider = smithInfog.GetComponentsInChildren<BoxCollider> ();
				foreach (BoxCollider boxcollider in collider) {
					boxcollider.enabled = false;
				}
				smithInfog.GetComponent<BoxCollider> ().enabled = true;
				SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(NpcGuideMediator));
			}
		}


		/// <summary>
		/// Opens the blueprint change list beside the dialog with four alternative blueprints,
		/// growing it from scale 0.01 to 1 over 0.2 seconds.
		/// </summary>
		public void showChangeList(){

			changeListg = smithInfoView.AddSprite(this.smithInfog,"changeList",new Vector3(250,0,-6),Vector3.one);
			changeListg.AddComponent<UIPanel>();
			GameObject changeBG = smithInfoView.AddSprite(changeListg,"changebgbox",new Vector3(0,0,0),Vector3.one);
			// The 1600 by 800 background collider catches taps outside the boxes; OnClick treats
			// them as "changebgbox" and closes the list.
			changeBG.AddComponent<BoxCollider>().size = new Vector3(1600,800,1);
			NGUIFix26To35.AddWidgetForBoxCollider (changeBG);
			changeBG.AddComponent<Assets.valdaren.framework.impl.EventHandler>().EventDispatcher=eventDispatcher;
			smithInfoView.AddImage(changeListg,"changerect","newgeneralAtlas","rect_9",Vector3.down*48,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);

			// Each slot i reads attribute extendvalue(i+2) of the current blueprint, so slots 0 to
			// 3 show extendvalue2 to extendvalue5.
			for(int i = 0;i < 4;++i){
				XmlElement equipmentConfig = Configration.getEquipmentConfig(blueprintID);
				string extendvalue = "extendvalue"+(i+2);
				Debug.Log(extendvalue);
				int tempblueprintID = int.Parse(equipmentConfig.GetAttribute(extendvalue));
				addBlueprintBox(i,tempblueprintID);
			}

			// Colliders stay off during the opening tween; OnObjectTweenOver switches them back
			// on, but only from guide step 25 onward.
			BoxCollider[] collider = changeListg.GetComponentsInChildren<BoxCollider> ();
			foreach (BoxCollider boxcollider in collider) {
				boxcollider.enabled = false;
			}

			changeListg.transform.localScale = Vector3.one*0.01f;
			addTween(TweenType.Scale,changeListg,UITweener.Method.EaseInOut,0.2f,Vector3.one);
			startTween(false);
			NGUIFix26To35.SetUIPanelDepth (changeListg.GetComponent<UIPanel>());
		}

		/// <summary>
		/// Adds one selectable box for a blueprint. The name
		/// "changebox_&lt;num&gt;_&lt;blueprintID&gt;" carries the slot and id, and OnClick parses
		/// them back: "changebox_2_305" becomes type 2 and id 305.
		/// </summary>
		private void addBlueprintBox(int num,int blueprintID){

			// Slots are stacked 75 units apart, from y 75 for slot 0 down to y -150 for slot 3.
			GameObject blueprintg = smithInfoView.AddSprite(changeListg,"changebox_"+num+"_"+blueprintID,new Vector3(20,75-num*75,-1),Vector3.one);
			XmlElement equipmentConfig = Configration.getEquipmentConfig(blueprintID);
			if(equipmentConfig != null){
				smithInfoView.AddImage(blueprintg,"Materialbg_3","newgeneralAtlas","box",Vector3.down*10,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				UISprite equipimg = smithInfoView.AddImage(blueprintg,"equipimg","materialAtlas","equip_"+Configration.getEquipmentIcon(blueprintID),new Vector3(0,-8,blueprintg.transform.position.z - 5),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				// extendvalue0 above zero adds a job badge.
				if(int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0){
					smithInfoView.AddImage(blueprintg,"jobimg","materialAtlas","blueprintjob_"+int.Parse(equipmentConfig.GetAttribute("extendvalue0")),new Vector3(0,-10,blueprintg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				}
				// A star value of 1 to 4 places a left-pivoted badge anchored to the icon's left
				// edge; any other value places a right-pivoted one anchored to the right edge.
				if(int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5){
					UISprite starimg = smithInfoView.AddImage(blueprintg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(-30,-10,blueprintg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left,UISprite.FillDirection.Horizontal);
					Configration.setAnchor(starimg,equipimg,0,starimg.width,3,3+starimg.height,0,0,0,0);
				}else{
					UISprite starimg = smithInfoView.AddImage(blueprintg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(29,-10,blueprintg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right,UISprite.FillDirection.Horizontal);
					Configration.setAnchor(starimg,equipimg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
				}
			}
			// The collider is added even when the config lookup returns null, so an empty box can
			// still be clicked.
			smithInfoView.AddBoxCollider(blueprintg,new Vector3(0,0,-1),new Vector3(66,66,-2));
		}

		/// <summary>
		/// Rebuilds the blueprint box for a chosen blueprint id. The type is the change-list slot;
		/// type 0 shows the drop-jump button and any other type shows the compose-jump button.
		/// </summary>
		private void changeBlueprint(short id,byte type){

			if(blueprintg != null){
				UnityEngine.Object.Destroy(blueprintg);
			}

			short equipAmount = 0;
			int equipScene = 0;
			// Collects the drop places of the chosen id, scanning them in order and stopping at
			// the first one past gameStatus.LastJumpID.
			XmlNodeList materialConfig = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + id+"]");
			tempJumpID_3 = new int[materialConfig.Count];
			Debug.Log ("materialConfig.Count ="+materialConfig.Count);
			for (int num1 = 0; num1 < materialConfig.Count; num1++) {
				XmlElement item = (XmlElement)materialConfig[num1];
				tempJumpID_3[num1] = int.Parse(item.GetAttribute("placeid"));
			}

			// Reloads the four alternatives from the base blueprint in blueprintID, not from the
			// chosen id.
			for(int i = 0;i < 4;++i){
				XmlElement blueprintConfig = Configration.getEquipmentConfig(blueprintID);
				string extendvalue = "extendvalue"+(i+2);
				tempID[i] = short.Parse(blueprintConfig.GetAttribute(extendvalue));
			}

			for (int i = 0; i < tempJumpID_3.Length; i++) {
				if(tempJumpID_3[i] < gameStatus.LastJumpID){
					equipScene = tempJumpID_3[i];
				}else{
					if(tempJumpID_3[i] == gameStatus.LastJumpID){
						equipScene = tempJumpID_3[i];
						break;
					}else if(tempJumpID_3[i] > gameStatus.LastJumpID){
						break;
					}
				}
			}

			if(type == 0){
				jumpButton.gameObject.SetActive(true);
				jumpComposeButton.gameObject.SetActive(false);
			}else{
				jumpButton.gameObject.SetActive(false);
				jumpComposeButton.gameObject.SetActive(true);
			}
			// Uses the same name and position as the box built by showSmithInfo, so OnClick and
			// MyButtonSet index 3 treat it the same way.
			GameObject blueprintUIg = smithInfoView.AddSprite(allMaterialg,"blueprintButton",new Vector3(140,-55,0),Vector3.one);
			smithInfoView.AddImage(blueprintUIg,"Materialbg_3","newgeneralAtlas","box",Vector3.down*10,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			UISprite equipimg = smithInfoView.AddImage(blueprintUIg,"equipimg","materialAtlas","equip_"+Configration.getEquipmentIcon(id),new Vector3(0,-8,blueprintUIg.transform.position.z - 5),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			XmlElement equipmentConfig = Configration.getEquipmentConfig(id);
			if(equipmentConfig != null){
				if(int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0){
					smithInfoView.AddImage(blueprintUIg,"jobimg","materialAtlas","blueprintjob_"+int.Parse(equipmentConfig.GetAttribute("extendvalue0")),new Vector3(0,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				}
				if(int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5){
					UISprite starimg = smithInfoView.AddImage(blueprintUIg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(-30,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left,UISprite.FillDirection.Horizontal);
					Configration.setAnchor(starimg,equipimg,0,starimg.width,3,3+starimg.height,0,0,0,0);
				}else{
					UISprite starimg = smithInfoView.AddImage(blueprintUIg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(29,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right,UISprite.FillDirection.Horizontal);
					Configration.setAnchor(starimg,equipimg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
				}
			}
			if (Configration.isEngVerBuilding) {
				UILabel Materialname1 = smithInfoView.AddLabel (blueprintUIg, "MaterialName_3", string.Empty, Configration.allequipmentName [id], Color.white, new Vector3 (0, 34, -1), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				Materialname1.width = 110 - 8;
				NGUIFix26To35.SetUILabelOverflow (Materialname1, "ResizeHeight");
			} else {
				smithInfoView.AddLabel (blueprintUIg, "MaterialName_3", string.Empty, Configration.allequipmentName [id], Color.white, new Vector3 (0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			}

			// The blueprint requirement is always one; the count starts at "0/1" and is
			// overwritten from inventory below.
			UILabel Materialnum = smithInfoView.AddLabel (blueprintUIg, "MaterialNum_3", string.Empty, 0 + "/" + 1, Color.white, new Vector3 (0, -58, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			blueprintUIg.AddComponent<MyButtonSet>().buttonIndex = 3;
			smithInfoView.AddBoxCollider(blueprintUIg,new Vector3(0,-9,-1),new Vector3(70,70,1));
			this.blueprintg = blueprintUIg;

			// Talk hint shown when the player owns, with a count above zero, an alternative
			// blueprint whose id is greater than the chosen one.
			bool laba = false;
			GameObject laba3 = smithInfoView.AddSprite(blueprintUIg,"talkHint",new Vector3(57,0,0),Vector3.one);
			UISprite talk = smithInfoView.AddImage(laba3,"talk","monstercardAtlas","talkbutton_0",Vector3.zero,new Vector3(110,76,1),UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			UILabel tips = smithInfoView.AddLabel(laba3,"MaterialNum_3",string.Empty,Common.getLocaleString("cs_SmithInfoDialogMediator_250_0"),Color.white,new Vector3(0,4,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
			tips.width = 72 - 16;
			NGUIFix26To35.SetUILabelOverflow (tips, "ResizeHeight");
			talk.gameObject.transform.localScale = new Vector3(-1,1,1);

			// Once a qualifying item is found, the hint stays on and later items skip the check;
			// until then each non-matching comparison hides it. A match with zero count changes
			// nothing.
			foreach (Equipment equip in myInfo.Equipments.Values) {
				if(!laba){
					for (int i = 0; i < 4; i++){
						if(equip.configId == tempID[i] && tempID[i] > id){
							if(equip.count > 0){
								Debug.LogWarning("@@@@@@@@@@@@@@@@@@@@@@@@@");
								laba3.SetActive(true);
								laba = true;
								break;
							}
						}else{
							laba3.SetActive(false);
						}
					}
				}
				// Each owned entry of the chosen blueprint rewrites the count text and turns it
				// red when its count is below one.
				if (equip.configId == id) {
					equipAmount++;
					if(equip.count < 1){
						Materialnum.color=Color.red;
					}
					Materialnum.text = equip.count + "/" + 1;
				}
			}
			if (equipAmount == 0) {
				Materialnum.text = 0 + "/" + 1;
				Materialnum.color = Color.red;
			}

			equipAmount = 0;
			// The chosen id becomes the blueprint sent with the next compound request, whatever
			// count is owned.
			sendblueprintID = id;
		}

		/// <summary>
		/// Rebuilds the recipe area for smith recipe id. produceConfig[id] supplies the cost
		/// (column 3), material 1 id and need (4, 5), material 2 id and need (6, 7), and blueprint
		/// id (14); zero in a material or blueprint column skips that box.
		/// </summary>
		private void showSmithInfo(short id){

			short equipAmount_1 = 0;
			short equipAmount_2 = 0;
			short blueprintAmount = 0;
			int equipScene_1 = 0;
			int equipScene_2 = 0;
			int equipScene_3 = 0;
			// Shortfalls start at zero each rebuild, so they only reflect the current inventory.
			supplementCount_1 = 0;
			supplementCount_2 = 0;

			// Destroying the old container also removes allMaterialg, the jump buttons and the
			// blueprint box created under it.
			if(selectSmithInfog != null){
				UnityEngine.Object.Destroy(this.selectSmithInfog);
			}
			selectSmithInfog = smithInfoView.AddSprite(this.smithInfog,"selectSmithInfo",Vector3.right*22,Vector3.one);

			smithInfoView.AddLabel(selectSmithInfog,"coinLabel",string.Empty,Common.getLocaleString("cs_SmithInfoDialogMediator_223_0"),Color.yellow,new Vector3(-70,-145,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
			// The cost label's text is parsed back by the CompoundButton click and compared with
			// the player's money.
			coinNumLabel = smithInfoView.AddLabel(selectSmithInfog, "coinNumLabel", string.Empty, "" + Configration.produceConfig[id][3], Color.white, new Vector3(-5, -145, -1), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Left);
			equipNameLabel.text=Configration.allequipmentName[(short)gameStatus.itemInfoID];
			labType.text=Configration.partNames[Configration.equiptype[gameStatus.itemInfoID]];
			// A job value of -1 shows a fixed "no job" locale string; any other value indexes
			// jobNames.
			labJob.text=Configration.equipmentConfig[(short)gameStatus.itemInfoID][0]==-1?Common.getLocaleString("cs_SmithInfoDialogMediator_227_0"):Configration.jobNames[Configration.equipmentConfig[(short)gameStatus.itemInfoID][0]];
			labMsg.text=Configration.allequipmentInfo[(short)gameStatus.itemInfoID];
			XmlElement equipment = Configration.getEquipmentConfig (gameStatus.itemInfoID);
			if (equipment != null) {
				Debug.LogWarning("equip.level="+equipment.GetAttribute ("level"));
				// The "level" attribute maps 1 to 6 onto that many stars; any other value shows a
				// fallback text.
				switch (int.Parse (equipment.GetAttribute ("level"))) {
				case 1:
					labStarInfo.text="★";
					break;
				case 2:
					labStarInfo.text="★★";
					break;
				case 3:
					labStarInfo.text="★★★";
					break;
				case 4:
					labStarInfo.text="★★★★";
					break;
				case 5:
					labStarInfo.text="★★★★★";
					break;
				case 6:
					labStarInfo.text="★★★★★★";
					break;
				default:
					if(Configration.isEngVerBuilding){
						labStarInfo.text="Without";
					}else{
						labStarInfo.text="无";
					}
					break;
				}
			}

			if (equipImgg != null) {
				UnityEngine.Object.Destroy(this.equipImgg);
			}
			// Item image is rebuilt each time and named with the current smith id.
			equipImgg = smithInfoView.AddSprite(this.equipInfog, "smithEquip_"+ gameStatus.smithID, new Vector3(-218, -58, 0), Vector3.one);
			smithInfoView.AddImage(equipImgg,"equipbg","newgeneralAtlas","box",new Vector3(0,0,-1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
			smithInfoView.AddImage(equipImgg,"equipicon","equipAtlas","equip_"+gameStatus.itemInfoID,new Vector3(0,0,-2),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);

			allMaterialg = smithInfoView.AddSprite(selectSmithInfog,"MaterialInfo",new Vector3(0,0,0),Vector3.one);
			if (Configration.produceConfig [id] [4] != 0) {
				XmlNodeList materialConfig = Configration.configXML.SelectNodes ("MaterialDrops/Material[@id=" + Configration.produceConfig [id] [4] + "]");
				tempJumpID_1 = new int[materialConfig.Count];
				for (int num1 = 0; num1 < materialConfig.Count; num1++) {
					XmlElement item = (XmlElement)materialConfig [num1];
					tempJumpID_1 [num1] = int.Parse (item.GetAttribute ("placeid"));
				}
				// Scans drop places in document order: each id below LastJumpID replaces the pick,
				// an equal id is taken and ends the scan, and larger ids are skipped. For ids 3,
				// 9, 20 and LastJumpID 10, the pick is 9; with no id at or below it, it stays 0.
				for (int i = 0; i < tempJumpID_1.Length; i++) {
					Debug.Log ("tempJumpID_1[" + i + "] =" + tempJumpID_1 [i]);
					if(tempJumpID_1[i] < gameStatus.LastJumpID){
						equipScene_1 = tempJumpID_1[i];
					}else{
						if(tempJumpID_1[i] == gameStatus.LastJumpID){
							equipScene_1 = tempJumpID_1[i];
							break;
						}else if(tempJumpID_1[i] > gameStatus.LastJumpID){
							continue;
						}
					}
				}


				// The chosen place id is embedded in the name "materialJump_<id>"; OnClick turns a
				// 0 there into a tip instead of a jump.
				GameObject materialUIg = smithInfoView.AddSprite (allMaterialg, "materialJump_" + equipScene_1, new Vector3 (-240, -55, 0),Vector3.one);
				smithInfoView.AddImage (materialUIg, "Materialbg_1", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				smithInfoView.AddImage (materialUIg, "MaterialPic_1", "materialAtlas", "equip_" + Configration.produceConfig [id] [4], new Vector3 (0, -10, -5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				if (Configration.isEngVerBuilding) {
					UILabel Materialname1 = smithInfoView.AddLabel (materialUIg, "MaterialName_1", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [4]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					Materialname1.width = 110 - 8;
					NGUIFix26To35.SetUILabelOverflow (Materialname1, "ResizeHeight");
				} else {
					smithInfoView.AddLabel (materialUIg, "MaterialName_1", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [4]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				}
				UILabel Materialnum1 = smithInfoView.AddLabel (materialUIg, "MaterialNum_1", string.Empty, 0 + "/" + Configration.produceConfig [id] [5], Color.white, new Vector3 (0, -58, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				materialUIg.AddComponent<MyButtonSet> ().buttonIndex = 1;
				smithInfoView.AddBoxCollider (materialUIg, new Vector3 (0, -9, -1), new Vector3 (70, 70, 1));

				// Only the first inventory entry with the material's id is counted. Needing 5 and
				// owning 2 gives "2/5" in red and a shortfall of 3.
				foreach (Equipment equip in myInfo.Equipments.Values) {
					if (equip.configId == Configration.produceConfig [id] [4]) {
						equipAmount_1++;
						Debug.Log ("equip.configId =" + equip.configId);
						Debug.Log ("equip.count =" + equip.count);
						if (equip.count < Configration.produceConfig [id] [5]) {
							Materialnum1.color = Color.red;
							supplementCount_1 = Configration.produceConfig [id] [5] - equip.count;
						}
						Materialnum1.text = equip.count + "/" + Configration.produceConfig [id] [5];
						break;
					}
				}
				// With no entry owned, the text shows 0 and the shortfall becomes the full
				// requirement.
				if (equipAmount_1 == 0) {
					Materialnum1.text = 0 + "/" + Configration.produceConfig [id] [5];
					Materialnum1.color = Color.red;
					if (supplementCount_1 == 0) {
						supplementCount_1 = Configration.produceConfig [id] [5];
					}
				}

				equipAmount_1 = 0;
			}
			// Second material, handled exactly like the first but with columns 6 and 7 and button
			// index 2.
			if (Configration.produceConfig [id] [6] != 0) {
				XmlNodeList materialConfig = Configration.configXML.SelectNodes ("MaterialDrops/Material[@id=" + Configration.produceConfig [id] [6] + "]");
				Debug.Log ("Configration.produceConfig[id][6] =" + Configration.produceConfig [id] [6]);
				Debug.Log ("materialConfig.Count =" + materialConfig.Count);
				tempJumpID_2 = new int[materialConfig.Count];
				for (int num1 = 0; num1 < materialConfig.Count; num1++) {
					XmlElement item = (XmlElement)materialConfig [num1];
					tempJumpID_2 [num1] = int.Parse (item.GetAttribute ("placeid"));
					Debug.Log ("tempJumpID_2[" + num1 + "] =" + tempJumpID_2 [num1]);
				}
				
				for (int i = 0; i < tempJumpID_2.Length; i++) {
					Debug.Log ("tempJumpID_2[" + i + "] =" + tempJumpID_2 [i]);
					if(tempJumpID_2[i] < gameStatus.LastJumpID){
						equipScene_2 = tempJumpID_2[i];
					}else{
						if(tempJumpID_2[i] == gameStatus.LastJumpID){
							equipScene_2 = tempJumpID_2[i];
							break;
						}else if(tempJumpID_2[i] > gameStatus.LastJumpID){
							continue;
						}
					}
				}

				GameObject materialUIg = smithInfoView.AddSprite (allMaterialg, "materialJump_"+ equipScene_2, new Vector3 (-140,-55,0),Vector3.one);
				smithInfoView.AddImage (materialUIg, "Materialbg_2", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				smithInfoView.AddImage (materialUIg, "MaterialPic_2", "materialAtlas", "equip_" + Configration.produceConfig [id] [6], new Vector3 (0, -10, -5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				if (Configration.isEngVerBuilding) {
					UILabel Materialname2 = smithInfoView.AddLabel (materialUIg, "MaterialName_2", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [6]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					Materialname2.width = 110 - 8;
					NGUIFix26To35.SetUILabelOverflow (Materialname2, "ResizeHeight");
				} else {
					smithInfoView.AddLabel (materialUIg, "MaterialName_2", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [6]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				}
				UILabel Materialnum2 = smithInfoView.AddLabel (materialUIg, "MaterialNum_2", string.Empty, 0 + "/" + Configration.produceConfig [id] [7], Color.white, new Vector3 (0, -58, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				materialUIg.AddComponent<MyButtonSet> ().buttonIndex = 2;
				smithInfoView.AddBoxCollider (materialUIg, new Vector3 (0, -9, -1), new Vector3 (70, 70, 1));

				foreach (Equipment equip in myInfo.Equipments.Values) {
					if (equip.configId == Configration.produceConfig [id] [6]) {
						equipAmount_2++;
						if (equip.count < Configration.produceConfig [id] [7]) {
							Materialnum2.color = Color.red;
							supplementCount_2 = Configration.produceConfig [id] [7] - equip.count;
						}
						Materialnum2.text = equip.count + "/" + Configration.produceConfig [id] [7];
						break;
					}
				}
				if (equipAmount_2 == 0) {
					Materialnum2.text = 0 + "/" + Configration.produceConfig [id] [7];
					Materialnum2.color = Color.red;
					if (supplementCount_2 == 0) {
						supplementCount_2 = Configration.produceConfig [id] [7];
					}
				}

				equipAmount_2 = 0;
			}

			// Blueprint column present: records the id for change-list and compound use, then
			// reloads the four alternatives from it.
			if (Configration.produceConfig [id] [14] != 0) {
				isblueprint = true;
				blueprintID = Configration.produceConfig [id] [14];
				XmlNodeList materialConfig = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + Configration.produceConfig [id] [14]+"]");
				tempJumpID_3 = new int[materialConfig.Count];
				Debug.Log ("materialConfig.Count ="+materialConfig.Count);
				for (int num1 = 0; num1 < materialConfig.Count; num1++) {
					XmlElement item = (XmlElement)materialConfig[num1];
					tempJumpID_3[num1] = int.Parse(item.GetAttribute("placeid"));
				}

				for(int i = 0;i < 4;++i){
					XmlElement blueprintConfig = Configration.getEquipmentConfig(blueprintID);
					string extendvalue = "extendvalue"+(i+2);
					tempID[i] = short.Parse(blueprintConfig.GetAttribute(extendvalue));
				}

				for (int i = 0; i < tempJumpID_3.Length; i++) {
					Debug.Log ("tempJumpID_3[" + i + "] =" + tempJumpID_3 [i]);
					if(tempJumpID_3[i] < gameStatus.LastJumpID){
						equipScene_3 = tempJumpID_3[i];
					}else{
						if(tempJumpID_3[i] == gameStatus.LastJumpID){
							equipScene_3 = tempJumpID_3[i];
							break;
						}else if(tempJumpID_3[i] > gameStatus.LastJumpID){
							continue;
						}
					}
				}

				// The drop-jump and compose-jump buttons share one position; only one is active at
				// a time, and the drop button starts visible.
				jumpButton = smithInfoView.AddSpriteImageButton(allMaterialg,"materialJump_"+ equipScene_3,"newgeneralAtlas","buttonlab_3","button_0","button_0","pressbutton_0",
				                                                "button_0",new Vector3(140,-140,0),new Vector3(100,31,1));
				jumpComposeButton = smithInfoView.AddSpriteImageButton(allMaterialg,"jumpComposeButton","newgeneralAtlas","buttonlab_25","button_0","button_0","pressbutton_0",
				                                                       "button_0",new Vector3(140,-140,0),new Vector3(100,31,1));
				jumpComposeButton.gameObject.SetActive(false);

				GameObject blueprintUIg = smithInfoView.AddSprite(allMaterialg,"blueprintButton",new Vector3(140,-55,0),Vector3.one);
				smithInfoView.AddImage(blueprintUIg,"Materialbg_3","newgeneralAtlas","box",Vector3.down*10,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				UISprite equipimg = smithInfoView.AddImage(blueprintUIg,"equipimg","materialAtlas","equip_"+Configration.getEquipmentIcon(Configration.produceConfig[id][14]),new Vector3(0,-8,blueprintUIg.transform.position.z - 5),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				XmlElement equipmentConfig = Configration.getEquipmentConfig(Configration.produceConfig[id][14]);
				if(equipmentConfig != null){
					if(int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0){
						smithInfoView.AddImage(blueprintUIg,"jobimg","materialAtlas","blueprintjob_"+int.Parse(equipmentConfig.GetAttribute("extendvalue0")),new Vector3(0,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
					}
					if(int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5){
						UISprite starimg = smithInfoView.AddImage(blueprintUIg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(-30,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Left,UISprite.FillDirection.Horizontal);
						Configration.setAnchor(starimg,equipimg,0,starimg.width,3,3+starimg.height,0,0,0,0);
					}else{
						UISprite starimg = smithInfoView.AddImage(blueprintUIg,"starimg","materialAtlas","blueprintstar_"+int.Parse(equipmentConfig.GetAttribute("extendvalue1")),new Vector3(29,-10,blueprintUIg.transform.position.z - 1),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Right,UISprite.FillDirection.Horizontal);
						Configration.setAnchor(starimg,equipimg,-starimg.width,0,3,3+starimg.height,1,1,0,0);
					}
				}
				if (Configration.isEngVerBuilding) {
					UILabel Materialname1 = smithInfoView.AddLabel (blueprintUIg, "MaterialName_3", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [14]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 14, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					Materialname1.width = 110 - 8;
					NGUIFix26To35.SetUILabelOverflow (Materialname1, "ResizeHeight");
				} else {
					smithInfoView.AddLabel (blueprintUIg, "MaterialName_3", string.Empty, Configration.allequipmentName [(short)Configration.produceConfig [id] [14]], Color.white, new Vector3 (0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				}

				UILabel Materialnum3 = smithInfoView.AddLabel (blueprintUIg, "MaterialNum_3", string.Empty, 0 + "/" + 1, Color.white, new Vector3 (0, -58, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
				blueprintUIg.AddComponent<MyButtonSet>().buttonIndex = 3;
				smithInfoView.AddBoxCollider(blueprintUIg,new Vector3(0,-9,-1),new Vector3(70,70,1));
				this.blueprintg = blueprintUIg;

				bool laba = false;
				GameObject laba3 = smithInfoView.AddSprite(blueprintUIg,"talkHint",new Vector3(57,0,0),Vector3.one);
				UISprite talk = smithInfoView.AddImage(laba3,"talk","monstercardAtlas","talkbutton_0",Vector3.zero,new Vector3(110,76,1),UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				UILabel tips = smithInfoView.AddLabel(laba3,"MaterialNum_3",string.Empty,Common.getLocaleString("cs_SmithInfoDialogMediator_250_0"),Color.white,new Vector3(0,4,-1),Vector3.one*16,UILabel.Effect.Shadow,UIWidget.Pivot.Center);
				tips.width = 72 - 16;
				NGUIFix26To35.SetUILabelOverflow (tips, "ResizeHeight");
				talk.gameObject.transform.localScale = new Vector3(-1,1,1);

				// Same talk-hint rule as changeBlueprint, comparing alternatives against the
				// recipe's own blueprint id.
				foreach (Equipment equip in myInfo.Equipments.Values) {
					if(!laba){
						for (int i = 0; i < 4; i++){
							if(equip.configId == tempID[i] && tempID[i] > Configration.produceConfig[id][14]){
								if(equip.count > 0){
									laba3.SetActive(true);
									laba = true;
									break;
								}
							}else{
								laba3.SetActive(false);
							}
						}
					}
					//设置图纸
					if (equip.configId == Configration.produceConfig [id] [14]) {
						blueprintAmount++;
						if(equip.count < 1){
							Materialnum3.color=Color.red;
						}
						else{
							sendblueprintID = (short)Configration.produceConfig [id] [14];
							sendblueprintType = 0;
							Debug.Log("sendblueprintID =" + sendblueprintID);
							Debug.Log("sendblueprintType =" + sendblueprintType);
						}
						Materialnum3.text = equip.count + "/" + 1;
					}
				}
				// No owned entry clears the blueprint id sent with the compound request. Any owned
				// entry, even with zero count, sets it to the recipe's blueprint with type 0.
				if (blueprintAmount == 0) {
					Materialnum3.text = 0 + "/" + 1;
					Materialnum3.color = Color.red;
					sendblueprintID = 0;
				}else{
					sendblueprintID = (short)Configration.produceConfig [id] [14];
					sendblueprintType = 0;
					Debug.Log("sendblueprintID =" + sendblueprintID);
					Debug.Log("sendblueprintType =" + sendblueprintType);
				}
				blueprintAmount = 0;
			}
		}

		/// <summary>
		/// Handles task-channel replies. Byte 0 is the header and byte 1 the subtype; only subtype
		/// 7, the jump answer, is handled.
		/// </summary>
		private void processTask(byte[] data){
			dis.setBuffer(data);
			dis.setPosition(1);//扔掉head字节
			byte subType = dis.readByte();

			switch (subType)
            {
               
                case 7:
                    {
                       
                        bool success = dis.readBool();
						if (success) {
							gameStatus.searchtempid = jumpTempID;
							// jumpTempID is 1-based into jumpID. With jumpTempID 2 (base 13) and
							// sendJumpID 20, the level id is 7.
							gameStatus.searchlevelID = (byte)(sendJumpID - jumpID [jumpTempID - 1]);
							gameStatus.searchlevel = 0;
							// The first PlaceInfo value of the target map selects the level type:
							// 3 or more gives 2, 1 or 2 gives 1, and 0 gives 0. A negative value
							// leaves the old type.
							if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] >= 3) {
								gameStatus.searchLevelType = 2;
							} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] < 3 && gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] > 0) {
								gameStatus.searchLevelType = 1;
							} else if (gameStatus.MapPlaceInfoList [gameStatus.searchtempid - 1].PlaceInfo [0] == 0) {
								gameStatus.searchLevelType = 0;
							}
							gameStatus.IsReturnSearch = true;
							SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(SearchDialogMediator));
							gameStatus.isJumpFromTask = true;
							// On success the search dialog replaces the hall, this dialog and the
							// smith list.
							Facade.RemoveMediator ("MEDIATOR_GameHallMediator");
							Facade.RemoveMediator (MEDIATOR_NAME);
							Facade.RemoveMediator ("MEDIATOR_SmithMediator");
						} else {
							// Failure removes any open tip first, then shows tip type 0 through
							// the popup command.
							Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
							gameStatus.TipsType = 0;
							if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
								SendNotification (DialogTipsMediator.SHOW_TIPS);
							} else {
								SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
							}
						}
                    }
                    break;

            }
		}
		
		
		/// <summary>
		/// Reacts to choices made in the confirm dialogs this mediator opens, keyed by the result
		/// strings passed to them.
		/// </summary>
		public override void OnDialogResult(String result)
		{
			String[]str=result.Split('_');
			base.OnDialogResult(result);
			if (result.Equals("supplementok")) {
				// A confirmed supplement sends message 2/12 with the smith id and a zero byte;
				// processItem subtype 12 handles the answer.
				Message m = new Message (2, 12);
				m.writeShort (gameStatus.smithID);
				m.writeByte(0);
				Facade.RetrieveProxy ("PROXY_SocketProxy").Data = m;
			}else if(result.Equals("upequipment")){
				gameStatus.ShowSoldierType = AllSoldierListMediator.SHOW_TYPE.Upequipment;
				OpenWindowParmVO openWindowData = new OpenWindowParmVO();
				openWindowData.openMode = OpenWindowParmVO.OpenMode.Popup;
				openWindowData.WindowType= typeof(AllSoldierListMediator);
				// Opens the soldier list in equip mode with parameter 2, then closes this dialog.
				openWindowData.Paramers= new object[]{(sbyte)2};
				SendNotification (PopupMenuCommand.COMMAND_NAME, openWindowData);
				Facade.RemoveMediator (SmithInfoDialogMediator.MEDIATOR_NAME);
			}
		}

		/// <summary>
		/// Handles hall-channel replies. Byte 0 is the header and byte 1 the subtype that selects
		/// the branch; every failure branch shows the server's text as a type 2 tip.
		/// </summary>
		public void processItem(byte[] data){
			dis.setBuffer(data);
			dis.setPosition(1);//扔掉head字节
			byte subType = dis.readByte();
			switch (subType)
			{
			// Supplement quote: on success the server's cost string goes into a Yes/No dialog
			// whose "supplementok" answer reaches OnDialogResult.
			case 11:
				bool success = dis.readBool();
				if (success)
				{
					supplementgold = dis.readString();
					SendNotification (PopupMenuCommand.COMMAND_NAME, new OpenWindowParmVO (OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] {
						OptionDialogMediator.DialogType.YesNo,
						eventDispatcher,
						Common.getLocaleString("cs_SmithInfoDialogMediator_505_0"),
						supplementgold,
						new String[] { "supplementok", "cancel" }
					}));

				}else{
					// An existing tip mediator is removed and SHOW_TIPS is sent; otherwise a new
					// one is opened. The same pattern repeats below.
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}
				break;
			// Supplement result: on success the dialog is rebuilt and a type 3 tip is shown.
			case 12:
				bool success1 = dis.readBool();
				if (!success1)
				{
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}else{
					// showSmithInfo resets sendblueprintType to 0, so the value is saved first and
					// restored when a change-list choice has to be rebuilt.
					byte keptBlueprintType = sendblueprintType;
					showSmithInfo(gameStatus.smithID);
					if(tempSendBlueprintID != 0){
						sendblueprintType = keptBlueprintType;
						changeBlueprint(tempSendBlueprintID,sendblueprintType);
						// After a change-list pick, the compose-jump button replaces the drop-jump
						// one, whatever type changeBlueprint chose.
						jumpButton.gameObject.SetActive(false);
						jumpComposeButton.gameObject.SetActive(true);
					}else if(jumpButton != null){
						jumpButton.gameObject.SetActive(true);
						jumpComposeButton.gameObject.SetActive(false);
					}

					gameStatus.TipsType=3;
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}
				break;
			// Another supplement-style quote: the server's number is inserted between two locale
			// strings in a Yes/No dialog that answers "replenishok" or "cancel".
			case 21:
				bool success2 = dis.readBool();
				if (success2)
				{
					int supplementNum = dis.readNumber();
					Debug.Log ("supplementNum =="+supplementNum);
					SendNotification (PopupMenuCommand.COMMAND_NAME, new OpenWindowParmVO (OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] {
						OptionDialogMediator.DialogType.YesNo,
						eventDispatcher,
						Common.getLocaleString("cs_SmithInfoDialogMediator_505_0"),
						Common.getLocaleString("cs_SmithInfoDialogMediator_558_0")+supplementNum+Common.getLocaleString("cs_SmithInfoDialogMediator_558_1"),
						new String[] { "replenishok", "cancel" }
					}));


				}else{
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}
				break;
			// Only failures of subtype 22 produce a visible result here.
			case 22:
				bool success3 = dis.readBool();
				if (!success3)
				{
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}
				break;
			// Compound result: type 0 is a failure. The button collider disabled by the click is
			// re-enabled before the tip is shown.
			case 6:
				byte type = dis.readByte();
				if (type == 0) {
					if(tempCompoundg != null){
						tempCompoundg.GetComponent<BoxCollider> ().enabled = true;
					}
					gameStatus.TipsType=2;
					gameStatus.dialogTips=dis.readString();
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				} else {
					Debug.Log ("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
					// At guide step 11 the step advances, is saved locally, and is sent to the
					// server as message 1/17 before the type 1 tip shows the smith text.
					if (gameStatus.NewbieGuideStep == 11) {
						SendNotification (NotificationDefine.NOTIFICATION_DELETE_ARROW);
						gameStatus.NewbieGuideStep++;
						gameStatus.saveUserProfile ();
						Message m1 = new Message (1, 17);
						m1.writeByte (gameStatus.NewbieGuideStep);
						Facade.RetrieveProxy ("PROXY_SocketProxy").Data = m1;

						gameStatus.TipsType = 1;
						gameStatus.dialogTips = gameStatus.smithlab;
						if (Facade.HasMediator ("MEDIATOR_DialogTipsMediator")) {
							Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
							SendNotification (DialogTipsMediator.SHOW_TIPS);
						} else {
							SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
						}
					} else {
						if(tempCompoundg != null){
							tempCompoundg.GetComponent<BoxCollider> ().enabled = true;
						}

						// Outside the guide, success offers to equip the result; "upequipment" is
						// handled in OnDialogResult.
						SendNotification (PopupMenuCommand.COMMAND_NAME, new OpenWindowParmVO (OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] {
							OptionDialogMediator.DialogType.YesNo,
							eventDispatcher,
							Common.getLocaleString ("cs_ChurchMediator_710_0"),
							gameStatus.smithlab+",是否装备？",
							new String[] { "upequipment", "cancel" }
						}));
					}
					// Every non-failure compound reply asks this mediator to rebuild so counts
					// reflect the consumed materials.
					SendNotification (CHANGE_SMITHMEDIATOR);
				}
				break;
			
			}
		}

		/// <summary>
		/// Runs when a tween started here finishes, keyed by the tweened object's name.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj){
			base.OnObjectTweenOver (obj);
			switch(obj.name){
			case "changeList":
				// From guide step 25, every collider in the list is flipped; after opening, this
				// turns them on.
				if(gameStatus.NewbieGuideStep >= 25){
					BoxCollider[] collider = changeListg.GetComponentsInChildren<BoxCollider> ();
					foreach (BoxCollider boxcollider in collider) {
						boxcollider.enabled = !boxcollider.enabled;
					}
				}
				// A closing list is destroyed here, after its shrink tween, and the blueprint
				// button becomes clickable again.
				if(isscalebox){
					isscalebox = false;
					UnityEngine.Object.Destroy(changeListg);
					tempg.GetComponent<BoxCollider>().enabled = true;
				}
				break;
			case "ringg":
				if(ringg != null){
					// Ping-pongs the guide ring: state 1 grows to 1.2 at full alpha, state 2
					// shrinks to 0.8 at alpha 150. State 0 ends the loop.
					if(ringtype == 1){
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*1.2f,new Color32(255,255,255,255));
						startTween(true);
						ringtype = 2;
					}else if(ringtype == 2){
						addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.8f,new Color32(255,255,255,150));
						startTween(true);
						ringtype = 1;
				}
				}
				break;
			}
		}

		/// <summary>
		/// Only step 11 has guide visuals: it unlocks the compound button and adds the pulsing ring
		/// and the looping arrow, pointing down by a 270-degree turn.
		/// </summary>
		public void changeGuideStep(int stepCount){
			switch (stepCount) {
			case 11:
				CompoundButton.GetComponent<BoxCollider>().enabled = true;
				// Any earlier ring is stopped and destroyed so only one pulse loop runs.
				if(ringg != null){
					ringtype = 0;
					UnityEngine.Object.Destroy(ringg);
				}
				ringg = smithInfoView.AddSprite(smithInfog,"ringg",new Vector3(0,-62,-29),Vector3.one);
				smithInfoView.AddImage(ringg,"ringui","npcAtlas","ringrect",Vector3.zero,Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				addScaleAndColorTween(ringg,UITweener.Method.EaseInOut,0.8f,Vector3.one*0.8f,new Color32(255,255,255,150));
				startTween(true);
				ringtype = 1;
				arrowFsa = smithInfoView.AddAnimation(smithInfog,"arrowAnim",new Vector3(100.0f, -75, -30),Vector3.one,"npcAtlas","arrowgogo",true);
				arrowFsa.SetFps(5.0f);
				arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270f));
				arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
				break;
			}
		}

		/// <summary>
		/// Routes server payloads and app notifications to the handlers above.
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
		switch (notification.Name)
		{



			case "MSG_TASK":
				processTask (notification.Body as byte[]);
				break;
			case "MSG_HALL":
				processItem(notification.Body as byte[]);
				break;
			// Rebuild after compound, repeating the blueprint-restore logic of processItem subtype
			// 12. In guide step 11 the compose-jump button is also made unclickable.
			case CHANGE_SMITHMEDIATOR:
				byte keptBlueprintType = sendblueprintType;
				showSmithInfo(gameStatus.smithID);
				if(tempSendBlueprintID != 0){
					sendblueprintType = keptBlueprintType;
					changeBlueprint(tempSendBlueprintID,sendblueprintType);
					jumpButton.gameObject.SetActive(false);
					jumpComposeButton.gameObject.SetActive(true);
					if(gameStatus.NewbieGuideStep == 11){
						jumpComposeButton.gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}else if(jumpButton != null){
					jumpButton.gameObject.SetActive(true);
					jumpComposeButton.gameObject.SetActive(false);
				}
				break;
			case NotificationDefine.NOTIFICATION_DELETE_ARROW:
				if (arrowFsa != null)
				{
					UnityEngine.Object.Destroy (arrowFsa.gameObject);
				}
				break;
			case NotificationDefine.NOTIFICATION_GUIDE_CHANGED:
				Debug.Log ("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
				changeGuideStep (gameStatus.NewbieGuideStep);
				break;
			case NotificationDefine.NOTIFICATION_CHANGE_SMITH:
				Debug.Log ("gameStatus.NewbieGuideStep =" + gameStatus.NewbieGuideStep);
				// At guide step 12 the smith screens close and the guide is told to return.
				if (gameStatus.NewbieGuideStep == 12) {
					Facade.RemoveMediator (MEDIATOR_NAME);
					Facade.RemoveMediator("MEDIATOR_SmithMediator");
					SendNotification (NotificationDefine.NOTIFICATION_GUIDE_RETURN);
				}
				break;
			}
		}

		/// <summary>
		/// Removes the current blueprint box if one exists.
		/// </summary>
		private void changeMaterial(){
			if(blueprintg != null){
				UnityEngine.Object.Destroy(blueprintg);
			}
		}

		/// <summary>
		/// Dispatches clicks by the sender's GameObject name; names with "_" carry data split into
		/// str. Any open tip is closed first.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] str=sender.name.Split('_');
			Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
			switch (sender.name)
			{

                case "closeMenu":
                    Facade.RemoveMediator(SmithInfoDialogMediator.MEDIATOR_NAME);
                    break;
				case "CompoundButton":
				if(arrowFsa != null){
					UnityEngine.Object.Destroy(arrowFsa.gameObject);
				}
				if(ringg != null){
					ringtype = 0;
					UnityEngine.Object.Destroy(ringg);
				}
				// From guide step 25 the cost shown in coinNumLabel is checked against the
				// player's money; if it is too high, the money dialog opens instead of a request.
				if(gameStatus.NewbieGuideStep >= 25){
				if(Int32.Parse(coinNumLabel.text) > myInfo.Money){
						SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(GetMoneyMediator));
				}else{
					if(isblueprint){
						Debug.Log("insendmsg有图纸");
						// Compound request 2/6: smith id, byte 1, then the blueprint id and type
						// when the recipe has a blueprint.
						Message m1 = new Message(2,6);
					m1.writeShort(gameStatus.smithID);
					m1.writeByte(1);
					m1.writeShort(sendblueprintID);
					m1.writeByte(sendblueprintType);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = m1;

					}else{
						Debug.Log("insendmsg");
						Message m = new Message(2,6);
					m.writeShort(gameStatus.smithID);
					m.writeByte(1);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
					}
				}
				}else{
					// Before step 25 the request is sent without the money check.
					if(isblueprint){
						Debug.Log("insendmsg有图纸");
						Message m1 = new Message(2,6);
						m1.writeShort(gameStatus.smithID);
						m1.writeByte(1);
						m1.writeShort(sendblueprintID);
						m1.writeByte(sendblueprintType);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = m1;
						
					}else{
						Debug.Log("insendmsg");
						Message m = new Message(2,6);
						m.writeShort(gameStatus.smithID);
						m.writeByte(1);
						Facade.RetrieveProxy("PROXY_SocketProxy").Data = m;
					}
				}
					// The button stays disabled until a compound reply in processItem re-enables
					// it.
					tempCompoundg = sender;
					tempCompoundg.GetComponent<BoxCollider>().enabled = false;
					break;
                case "supplementButton":
				// Requests a supplement quote (2/11); the reply arrives as processItem subtype 11.
				Message m2 = new Message(2,11);
				m2.writeShort(gameStatus.smithID);
				m2.writeByte(0);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = m2;
					Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
                    break;

			case "jumpComposeButton":
				// Flags the jump so the compose screen knows where it came from, then replaces the
				// smith screens with it.
				gameStatus.IsJumpCompose = true;
				Debug.Log("tiaozhuan");

				Facade.RemoveMediator(MEDIATOR_NAME);
				Facade.RemoveMediator("MEDIATOR_SmithMediator");
				SendNotification (PopupMenuCommand.COMMAND_NAME, typeof(ComposeMediator));
				break;
			case "blueprintButton":
				if(arrowFsa != null){
					UnityEngine.Object.Destroy(arrowFsa.gameObject);
				}
				if(ringg != null){
					ringtype = 0;
					UnityEngine.Object.Destroy(ringg);
				}
				// Disables the blueprint button while its change list is open.
				tempg = sender;
				tempg.GetComponent<BoxCollider>().enabled = false;
				showChangeList();
				break;
			case "changebgbox":
				// Outside-tap close works only from guide step 25; colliders go off and the list
				// shrinks, and OnObjectTweenOver destroys it.
				if(gameStatus.NewbieGuideStep >= 25){
					isscalebox = true;
					BoxCollider[] collider = changeListg.GetComponentsInChildren<BoxCollider> ();
					foreach (BoxCollider boxcollider in collider) {
						boxcollider.enabled = false;
					}
					addTween(TweenType.Scale,changeListg,UITweener.Method.EaseInOut,0.2f,Vector3.one*0.01f);
					startTween(false);
				}
				break;
			default:

                if (str[0].Equals("materialJump"))
                {
				// A 0 in "materialJump_0" means no drop place was found, so only a tip is shown.
				sendJumpID = System.Convert.ToInt32(str[1]);
				if(sendJumpID == 0){
					Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
					gameStatus.TipsType=0;
					if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						SendNotification(DialogTipsMediator.SHOW_TIPS);
					}
					else
					{
						SendNotification(PopupMenuCommand.COMMAND_NAME, typeof(DialogTipsMediator));
					}
				}else{
					// The last explore place with this id supplies jumpTempID; with no match, the
					// earlier value remains.
					XmlNodeList paramxml = Configration.exploreConfigXml.SelectNodes("map/place[@id=" + sendJumpID+"]");
					Debug.Log ("places =" + paramxml.Count);
					for (int num = 0; num < paramxml.Count; num++) {
						XmlElement item = (XmlElement)paramxml[num];
						jumpTempID = int.Parse(item.GetAttribute("mid"));
						Debug.Log ("jumpTempID =" + jumpTempID);
					}

					// Jump request 16/7 with the place id and a zero byte; processTask subtype 7
					// reads jumpTempID and sendJumpID when the answer arrives.
					Message m3 = new Message(16,7);
					m3.writeShort(sendJumpID);
					m3.writeByte(0);
					Facade.RetrieveProxy("PROXY_SocketProxy").Data = m3;
				}


                }else if(str[0].Equals("changebox")){
					// A change-list pick: name parts give slot type and blueprint id. The choice
					// is kept in tempSendBlueprintID, and the list closes without a tween.
					sendblueprintType = Convert.ToByte (str [1]);
					sendblueprintID = Convert.ToInt16(str[2]);
					tempSendBlueprintID = sendblueprintID;
					changeBlueprint(sendblueprintID,sendblueprintType);
					UnityEngine.Object.Destroy(changeListg);
					tempg.GetComponent<BoxCollider>().enabled = true;
				}
                break;
            }
		}



	}

}
