/*
 * Builds and handles a scrollable list of soldier cards for the all-soldier view.
 * showDelectSoldierList clears the grid under soldierListg, then draws a card through
 * drawSoldierInfo for each soldier in myInfo.Soldiers that passes its filters. It gives each card
 * a collider and sometimes drag scrolling, then repositions the grid. OnDialogResult reacts to two
 * dialog answers by sending a notification and removing this mediator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using System.Runtime.InteropServices;

namespace Assets.valdaren.Spartacus.View
{
	public partial class AllSoldierListMediator : ValdarenMediator
	{	
		/// <summary>
		/// Rebuilds the list from scratch. Each call clears every old card first, so repeated calls
		/// never stack duplicates.
		/// </summary>
		private void showDelectSoldierList()
		{
			// Stops any running spring animation so it cannot move the panel while the grid is
			// rebuilt.
			if(soldierListg.GetComponent<SpringPanel>() != null)
			{
				soldierListg.GetComponent<SpringPanel>().enabled = false;
			}
			BoxCollider[] box = soldierListg.GetComponentsInChildren<BoxCollider>();
			for(int i=0;i<box.Length;i++)
			{
				// Destroy only takes effect at the end of the frame, so each card is detached
				// first to drop it from the hierarchy at once, before the new cards are added.
				box[i].transform.parent = null;
				UnityEngine.Object.Destroy(box[i].gameObject);
			}
			foreach(KeyValuePair<int,SoldierData> data in myInfo.Soldiers)
			{
				byte isTakeOff = 0;
				SoldierData sdata = myInfo.Soldiers[data.Key];
				Debug.Log("soldier.Key =" + data.Key);
				if(sdata == null)
				{
					continue;
				}
				// Soldiers that are fighting, training or in combat are left out of the list.
				if(sdata.isFighting || sdata.istrain || sdata.isCombat)
				{
					continue;
				}
				// Any non-zero equipment slot marks the soldier as equipped, and equipped soldiers
				// are skipped too.
				for(int i=0;i<sdata.equipments.Length;i++)
				{
					if(sdata.equipments[i] != 0)
					{
						isTakeOff = 1;
						break;
					}
				}
				if(isTakeOff == 1)
				{
					continue;
				}
				// The name holds starLV minus one, then the combat number, a 0, then sid. For
				// starLV 3, a combat number of 1200 and sid 57, it becomes
				// "soldierList_2_1200_0_57". A starLV outside 1 to 4 gives just "soldierList_57".
				string defaultName = "soldierList_";
				if(sdata.starLV == 4)
				{
					defaultName += "3" + "_" + Configration.getCombatNum(sdata) + "_" + 0 + "_";
				}
				else if(sdata.starLV == 3)
				{
					defaultName += "2" + "_" + Configration.getCombatNum(sdata) + "_" + 0 + "_";
				}
				else if(sdata.starLV == 2)
				{
					defaultName += "1" + "_" + Configration.getCombatNum(sdata) + "_" + 0 + "_";
				}
				else if(sdata.starLV == 1)
				{
					defaultName += "0" + "_" + Configration.getCombatNum(sdata) + "_" + 0 + "_";
				}
				GameObject box2 = drawSoldierInfo(soldierListg,defaultName + sdata.sid,sdata,1,1,2);
				// This counts every soldier, skipped ones included, so drag scrolling can be added
				// even when five or fewer cards are shown.
				if(myInfo.Soldiers.Count > 5)
				{
					box2.AddComponent<UIDragScrollView>();
				}
				allSoldierView.AddBoxCollider(box2,new Vector3(0,0,-1),new Vector3(190,140,allSoldierView.getBoxColliderZValue()));
			}
			NGUIFix26To35.SetGridPositon(listDragPanel,soldierGrid,new Vector3(-289,NGUIFix26To35.AllSoldierListMediatorPosY(),-3));
		}
		/// <summary>
		/// Builds one card under parent, named cname. type 0 greys the head. delectType 2 adds an
		/// "everyok" mark that is visible and greyed when isdelect is set. showType chooses which
		/// stat the lower label shows.
		/// </summary>
		public GameObject drawSoldierInfo(GameObject parent,string cname,SoldierData sdata,byte type,byte showType,byte delectType)
		{
			GameObject obj = allSoldierView.AddSprite(parent, cname, Vector3.zero, Vector3.one);
			allSoldierView.AddImage(obj, "bg", "soldierAtlas", "grayrect", Vector3.zero, new Vector3(180f, 120f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center);
			GameObject soldierrect = allSoldierView.AddSprite(obj, "soldierrect", new Vector3(-45f, 10f,0f), Vector3.one*0.65f);
			// starLV is used one-based: starLV 1 selects "soldierbg_0", and later
			// soldierNameColor[0].
			UISprite soldierbg = allSoldierView.AddImage(soldierrect, "soldierbg", "soldierAtlas", "soldierbg_" + (sdata.starLV-1), Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
			UISprite headGo = allSoldierView.AddImage(soldierrect,"head","soldierAtlas","herohead_" + sdata.heroface,new Vector3(0,-40,-1),Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Bottom);
			allSoldierView.AddImage(obj,"namebg","newgeneralAtlas","soldierrect_0",new Vector3(0,-40,-1),new Vector3(140,24,1),UISprite.Type.Sliced, UIWidget.Pivot.Center);
			if(type == 0)
			{
				headGo.color = new UnityEngine.Color32((byte)80,(byte)80,(byte)80,(byte)255);
			}
			if(delectType == 2)
			{
				if(sdata.isdelect)
				{
					headGo.color = new UnityEngine.Color32((byte)80,(byte)80,(byte)80,(byte)255);
					soldierbg.color = new UnityEngine.Color32((byte)80,(byte)80,(byte)80,(byte)255);
					allSoldierView.AddImage(obj,"delectok","newgeneralAtlas","everyok",new Vector3(70,-38,-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center);
				}
				else
				{
					// The mark is still created but disabled, so every card drawn with delectType
					// 2 has a "delectok" child.
					allSoldierView.AddImage(obj,"delectok","newgeneralAtlas","everyok",new Vector3(70,-38,-1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center).enabled = false;
				}
			}
			allSoldierView.AddLabel(obj, "name", string.Empty, sdata.name, Configration.soldierNameColor[sdata.starLV-1], new Vector3(0f, -43,-1), Vector3.one*16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
			allSoldierView.AddLabel(obj, "job", string.Empty, Common.getLocaleString("cs_AllSoldierListMediator_1656") + Configration.jobNames[sdata.job], Color.black, new Vector3(-7, 33,-1), Vector3.one*15, UILabel.Effect.None, UIWidget.Pivot.Left);
			allSoldierView.AddLabel(obj, "level", string.Empty, Common.getLocaleString("cs_AllSoldierListMediator_1657") + "Lv" + sdata.level, Color.black, new Vector3(-7, 10,-1), Vector3.one*15, UILabel.Effect.None, UIWidget.Pivot.Left);
			// This combat text stays for any showType other than 1 to 6; those values overwrite it
			// with a stat from sdata.property.
			UILabel showLabel = allSoldierView.AddLabel(obj, "showLabel", string.Empty, Common.getLocaleString("cs_AllSoldierListMediator_1655") + Configration.getCombatNum(sdata), Color.black, new Vector3(-7, -13,-1), Vector3.one*15, UILabel.Effect.None, UIWidget.Pivot.Left);
			if(showType == 1)
			{
				showLabel.text = Common.getLocaleString("cs_AllSoldierListMediator_1586") + Configration.getCombatNum(sdata);
			}
			else if(showType == 2)
			{
				showLabel.text = "Hp : " + sdata.property[0];//Hp
			}
			else if(showType == 3)
			{
				showLabel.text = Common.getLocaleString("cs_AllSoldierListMediator_1590") + sdata.property[2];
			}
			else if(showType == 4)
			{
				showLabel.text = Common.getLocaleString("cs_AllSoldierListMediator_1592") + sdata.property[3];
			}
			else if(showType == 5)
			{
				showLabel.text = Common.getLocaleString("cs_AllSoldierListMediator_1594") + sdata.property[6];
			}
			else if(showType == 6)
			{
				showLabel.text = Common.getLocaleString("cs_AllSoldierListMediator_1596") + sdata.property[7];
			}
			return obj;
		}
		/// <summary>
		/// The base handler runs first. For "toUseExp", temp is stored as the selected soldier
		/// before USE_EXP is sent, and then this mediator is removed.
		/// </summary>
		public override void OnDialogResult (string result)
		{
			string[] dialogresult = result.Split ('_');
			base.OnDialogResult (result);
			if(result.Equals("toUseExp"))
			{
				gameStatus.soldierId = temp;
				SendNotification("USE_EXP");
				Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
			}
			else if(result.Equals("soldierToTrain"))
			{
				SendNotification("SHOW_SOLDIERHEAD");
				Facade.RemoveMediator(AllSoldierListMediator.MEDIATOR_NAME);
			}
		}
	}
}
