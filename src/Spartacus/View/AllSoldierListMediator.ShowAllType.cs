/*
 * Builds one entry of a soldier list and decorates it according to the display mode in
 * gameStatus.ShowSoldierType. First it turns the soldier's state into "0"/"1" flag strings, using
 * the selected-ids collection soldierId and the pending formation, breakthrough and inherit ids in
 * gameStatus. Each mode then joins some of these digits, in a fixed order, with the index num in
 * hex to form the name passed to drawSoldierInfo. The mode then adds status icons, a gold
 * background for fighting soldiers, a drag-forwarding component when the roster has more than five
 * soldiers, and a box collider. The Formation and Accompany modes also add a leading "backSoldier"
 * entry, guarded by isFirstFormation or isFirstCombo. This code only clears those flags, so they
 * have to be set true again elsewhere before the entry can reappear.
 */
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	public partial class AllSoldierListMediator : ValdarenMediator
	{
		/// <summary>
		/// Creates the list item for sdata under soldierListg and returns nothing. num goes into
		/// the item name as hex. type is forwarded to drawSoldierInfo in every mode except UseExp
		/// and Upequipment, which pass 0. The fifth drawSoldierInfo argument is 0 or 1 and the
		/// sixth is 0 or 2, chosen per branch as noted below. If ShowSoldierType matches no case in
		/// the switch, no item is created.
		/// </summary>
		private void showAllType(byte type, int num, SoldierData sdata)
		{
			// Every switch case that draws an item assigns its own value before use, so this empty
			// default never reaches drawSoldierInfo.
			string listName = string.Empty;
			// The flags are kept as strings because they are only ever concatenated into item
			// names. A set boolean gives "1" and a cleared one gives "0".
			string fightFlag = (!sdata.isFighting) ? "0" : "1";
			string trainFlag = (!sdata.istrain) ? "0" : "1";
			// Defaults to "1", so when gameStatus.IsFormation is false every soldier gets "1".
			// This flag is only read when the Formation case builds its name.
			string formationFlag = "1";
			if (gameStatus.IsFormation)
			{
				// In formation mode the digit marks membership in soldierId: a selected soldier
				// keeps "1" and any other soldier gets "0".
				if (soldierId.Contains(sdata.sid))
				{
					formationFlag = "1";
				}
				else
				{
					formationFlag = "0";
				}
			}
			// Only the BreakthroughSoldierList case reads this flag. The three branches below
			// choose it from whichever breakthrough id in gameStatus is nonzero, checking
			// BreakthroughSoldierid first.
			string breakthroughFlag = "0";
			// A nonzero BreakthroughSoldierid takes precedence over BreakthroughSoldierTempID. If
			// both are set, the temp id is ignored when choosing this flag.
			if (gameStatus.BreakthroughSoldierid != 0)
			{
				// "0" marks a soldier that matches the target soldier's tier and is free. For
				// example, with a target at starLV 3 and breakthrough 1, an idle, unselected
				// soldier at 3/1 gets "0". The same soldier while training, or at starLV 2, gets
				// "1". The indexer lookup needs myInfo.Soldiers to hold an entry for
				// BreakthroughSoldierid.
				if (sdata.starLV == myInfo.Soldiers[gameStatus.BreakthroughSoldierid].starLV && sdata.breakthrough == myInfo.Soldiers[gameStatus.BreakthroughSoldierid].breakthrough && !sdata.istrain && !sdata.isFighting && !soldierId.Contains(sdata.sid))
				{
					breakthroughFlag = "0";
				}
				else
				{
					breakthroughFlag = "1";
				}
			}
			else if (gameStatus.BreakthroughSoldierTempID != 0)
			{
				// When only the temporary id is set, the digit reflects selection alone: soldiers
				// in soldierId get "1" and the rest get "0", with no tier comparison.
				if (soldierId.Contains(sdata.sid))
				{
					breakthroughFlag = "1";
				}
				else
				{
					breakthroughFlag = "0";
				}
			}
			else
			{
				breakthroughFlag = "0";
			}
			// Read by the InheritSoldierNext and InheritSoldier names. The digit depends on which
			// of the two inherit ids is set and on the current ShowSoldierType.
			string inheritFlag = "0";
			// With both inherit ids at 0 the flag stays "0" for every soldier, and no warning is
			// logged.
			if (gameStatus.InheritSoldierid != 0 || gameStatus.InheritAfterSoldierid != 0)
			{
				// Runs once per item drawn while an inherit id is set, so a list of N soldiers
				// writes N identical warnings to the Unity console.
				Debug.LogWarning("继承");
				// With both ids set, "0" goes to an unselected soldier whose breakthrough equals
				// that of the soldier at InheritSoldierid. For example, if that soldier has
				// breakthrough 2, an unselected soldier with 2 gets "0", while a selected one or
				// one with 1 gets "1". The lookup needs an entry for InheritSoldierid.
				if (gameStatus.InheritSoldierid != 0 && gameStatus.InheritAfterSoldierid != 0)
				{
					if (sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough && !soldierId.Contains(sdata.sid))
					{
						inheritFlag = "0";
					}
					else
					{
						inheritFlag = "1";
					}
				}
				else if (gameStatus.InheritSoldierid != 0 && gameStatus.InheritAfterSoldierid == 0)
				{
					// Only the first inherit id is set. In the InheritSoldierNext view the flag
					// follows the breakthrough match against that soldier. In any other view it
					// falls back to selection: "1" if in soldierId, otherwise "0".
					if (gameStatus.ShowSoldierType == SHOW_TYPE.InheritSoldierNext)
					{
						if (sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough && !soldierId.Contains(sdata.sid))
						{
							inheritFlag = "0";
						}
						else
						{
							inheritFlag = "1";
						}
					}
					else if (soldierId.Contains(sdata.sid))
					{
						inheritFlag = "1";
					}
					else
					{
						inheritFlag = "0";
					}
				}
				else if (gameStatus.InheritSoldierid == 0 && gameStatus.InheritAfterSoldierid != 0)
				{
					// The mirror case: only InheritAfterSoldierid is set. The tier comparison is
					// used in the InheritSoldier view, and every other view marks selection only.
					// The lookup needs an entry for InheritAfterSoldierid.
					if (gameStatus.ShowSoldierType == SHOW_TYPE.InheritSoldier)
					{
						if (sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritAfterSoldierid].breakthrough && !soldierId.Contains(sdata.sid))
						{
							inheritFlag = "0";
						}
						else
						{
							inheritFlag = "1";
						}
					}
					else if (soldierId.Contains(sdata.sid))
					{
						inheritFlag = "1";
					}
					else
					{
						inheritFlag = "0";
					}
				}
			}
			else
			{
				inheritFlag = "0";
			}
			// Used by the Formation, BreakthroughSoldierList, InheritSoldier and Accompany names.
			string combatFlag = (!sdata.isCombat) ? "0" : "1";
			// Each case below draws exactly one soldier item, except Formation and Accompany,
			// which may first add the leading back entry. In every case, each drawn item gets the
			// drag component when the roster count exceeds five and a 190x140 box collider offset
			// to z -1.
			switch (gameStatus.ShowSoldierType)
			{
			case SHOW_TYPE.Train:
				// ToString("x2") writes num in lowercase hex, padded to at least two digits. For
				// example 10 gives "0a", 255 gives "ff" and 256 gives "100". Indexes up to 255
				// therefore keep the prefix a fixed width.
				listName = "soldierList_" + num.ToString("x2") + "_" + fightFlag + "_" + trainFlag + "_";
				// The branches are tested in order, so a soldier that is both fighting and
				// training takes this first branch even if isCombat is also set. Every training
				// soldier ends up with the digits "_1_1_" and passes 0 as the fifth
				// drawSoldierInfo argument.
				if (sdata.isFighting && sdata.istrain)
				{
					listName = "soldierList_" + num.ToString("x2") + "_1_1_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					// The component is added only when the roster has more than five soldiers.
					// With exactly five, items do not get it. With six, every item gets one.
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					// GetComponentsInChildren includes the item itself and its active descendants.
					// Every sprite named "bg" among them is switched to the "goldrect" sprite and
					// tinted yellow, which is the fighting highlight used throughout this method.
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					// When two icons are stacked, both sit at x -75 and are 24x24: the first at y
					// 40 and the second at y 15. A soldier with a single icon always has it at y
					// 40.
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					// The collider is added last, after the drag component and the icons have been
					// attached to the item.
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					listName = "soldierList_" + num.ToString("x2") + "_1_1_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (!sdata.isFighting && sdata.istrain)
				{
					listName = "soldierList_" + num.ToString("x2") + "_1_1_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isFighting && !sdata.istrain)
				{
					listName = "soldierList_" + num.ToString("x2") + "_0_0_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat)
				{
					listName = "soldierList_" + num.ToString("x2") + "_0_0_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					listName = "soldierList_" + num.ToString("x2") + "_0_1_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.Formation:
				// The first call of a listing adds a "backSoldier" entry before any soldier. The
				// flag is cleared immediately, so later calls in the same listing skip this block.
				if (isFirstFormation)
				{
					isFirstFormation = false;
					GameObject backItem = allSoldierView.AddSprite(soldierListg, "backSoldier", Vector3.zero, Vector3.one);
					// Here the back image keeps a unit scale with Simple type. Accompany's version
					// uses a 110x110 Sliced image instead.
					allSoldierView.AddImage(backItem, "bg", "soldierAtlas", "removesoldier", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					// The label text comes from the locale table by key and sits 65 units below
					// the image centre, with a shadow effect.
					allSoldierView.AddLabel(backItem, "name", string.Empty, Assets.valdaren.framework.util.Common.getLocaleString("cs_AllSoldierListMediator_340"), Color.white, new Vector3(-3f, -65f, -1f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					allSoldierView.AddBoxCollider(backItem, new Vector3(0f, 0f, -1f), new Vector3(140f, 160f, allSoldierView.getBoxColliderZValue()));
					// Runs on the back entry after its 140x160 collider has been added, in the
					// same order as the Accompany case.
					NGUIFix26To35.AddWidgetForBoxCollider(backItem);
				}
				// The name digits are formationFlag then combatFlag. For example, num 0x1f for a
				// selected soldier in combat while in formation mode gives "soldierList_1f_1_1_"
				// followed by the sid.
				listName = "soldierList_" + num.ToString("x2") + "_" + formationFlag + "_" + combatFlag + "_";
				// Selection in soldierId is tested before isCombat. A selected soldier therefore
				// always shows the fight icon in this view, whether or not isFighting is set, and
				// a selected soldier in training also gets the train icon at y 15.
				if (soldierId.Contains(sdata.sid) && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (soldierId.Contains(sdata.sid) && !sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (!soldierId.Contains(sdata.sid) && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.AllSoldier:
			case SHOW_TYPE.HolyStoneSoldier:
				// Here the match is against the single id gameStatus.soldierId, not the soldierId
				// collection. The matching soldier's name has a literal 0 digit and then
				// fightFlag. Its item name gets "_1" appended after drawSoldierInfo returns, and
				// every other soldier gets "_0".
				if (gameStatus.soldierId == sdata.sid)
				{
					// The int 0 is concatenated as the character "0". For example, num 5 on a
					// fighting soldier gives "soldierList_05_0_1_" followed by the sid, and the
					// item is then renamed with a trailing "_1".
					listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_" + fightFlag + "_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 2);
					item.name = item.name + "_" + 1;
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					// The same chain decides icons in every later case that uses it. The fighting
					// checks come first and add the gold background. Combat plus training comes
					// next. A soldier in combat alone gets just the combat icon. An idle soldier
					// gets none.
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					// For other soldiers the second digit marks availability: fighting or training
					// gives "0" and anything else gives "1". A soldier only in combat therefore
					// still gets "1".
					if (sdata.isFighting || sdata.istrain)
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_0_";
					}
					else
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_1_";
					}
					// Unlike the matched soldier, other soldiers pass 1 as the fifth argument.
					// Both pass 2 as the sixth, which only this pair of modes does.
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 2);
					// The suffix is appended to whatever name drawSoldierInfo gave the item, so
					// "_0" marks a soldier that is not the current one.
					item.name = item.name + "_" + 0;
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.BreakthroughSoldier:
				// Selected soldiers get the fixed digits "_1_1_0_0_" whatever their state. For
				// example, num 0x0c gives "soldierList_0c_1_1_0_0_" followed by the sid. They
				// still get the usual state icons.
				if (soldierId.Contains(sdata.sid))
				{
					listName = "soldierList_" + num.ToString("x2") + "_" + 1 + "_1_" + 0 + "_" + 0 + "_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					// Unselected soldiers use the same availability digits as AllSoldier: "_0_0_"
					// when fighting or training and "_0_1_" otherwise. They pass 1 as the fifth
					// argument and 0 as the sixth, and no suffix is added.
					if (sdata.isFighting || sdata.istrain)
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_0_";
					}
					else
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_1_";
					}
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.BreakthroughSoldierList:
				// The name carries four flags in order: breakthrough, combat, fight, train. For
				// example, num 2 for an idle soldier that matches the breakthrough target gives
				// "soldierList_02_0_0_0_0_" followed by the sid, while a fighting soldier gives
				// "soldierList_02_1_0_1_0_".
				listName = "soldierList_" + num.ToString("x2") + "_" + breakthroughFlag + "_" + combatFlag + "_" + fightFlag + "_" + trainFlag + "_";
				// The chain tests states in order: fighting plus training, combat plus training,
				// fighting, training, selected, combat, and finally a match with the temporary
				// target's tier. Only a soldier reaching that tier test and matching passes 1 as
				// the fifth argument.
				if (sdata.isFighting && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isFighting)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (soldierId.Contains(sdata.sid))
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.starLV == myInfo.Soldiers[gameStatus.BreakthroughSoldierTempID].starLV && sdata.breakthrough == myInfo.Soldiers[gameStatus.BreakthroughSoldierTempID].breakthrough)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.InheritSoldierNext:
				// Selected soldiers use inheritFlag and fightFlag, then two literal zeros. For
				// example, num 7 with inheritFlag "1" and a soldier not fighting gives
				// "soldierList_07_1_0_0_0_" followed by the sid.
				if (soldierId.Contains(sdata.sid))
				{
					listName = "soldierList_" + num.ToString("x2") + "_" + inheritFlag + "_" + fightFlag + "_" + 0 + "_" + 0 + "_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (gameStatus.InheritSoldierid != 0 && sdata.breakthrough != myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough)
				{
					listName = "soldierList_" + num.ToString("x2") + "_" + 1 + "_" + fightFlag + "_" + 0 + "_" + 0 + "_";
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					// The remaining soldiers get "_0_0_0_0_" when fighting or training and
					// "_0_1_0_0_" otherwise. They pass 1 as the fifth argument and show the usual
					// state icons.
					if (sdata.isFighting || sdata.istrain)
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_0_" + 0 + "_" + 0 + "_";
					}
					else
					{
						listName = "soldierList_" + num.ToString("x2") + "_" + 0 + "_1_" + 0 + "_" + 0 + "_";
					}
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.InheritSoldier:
				// The name carries six fields: inherit, fight, train and combat flags, then two
				// literal zeros. For example, num 1 for an idle soldier with inheritFlag "0" gives
				// "soldierList_01_0_0_0_0_0_0_" followed by the sid.
				listName = "soldierList_" + num.ToString("x2") + "_" + inheritFlag + "_" + fightFlag + "_" + trainFlag + "_" + combatFlag + "_" + 0 + "_" + 0 + "_";
				if (sdata.isFighting && sdata.istrain)
				{
					// In this case the gold background is applied before the drag component is
					// added. The result is the same as in the other cases, because the sprite loop
					// only touches "bg" sprites.
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isFighting)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (soldierId.Contains(sdata.sid))
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (gameStatus.InheritAfterSoldierid != 0 && sdata.breakthrough != myInfo.Soldiers[gameStatus.InheritAfterSoldierid].breakthrough)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.Accompany:
				// The same one-time back entry as Formation, but the image is a 110x110 Sliced
				// sprite and the label sits 70 units below centre. isFirstCombo is a separate
				// flag, so clearing one mode's flag does not affect the other.
				if (isFirstCombo)
				{
					isFirstCombo = false;
					GameObject backItem = allSoldierView.AddSprite(soldierListg, "backSoldier", Vector3.zero, Vector3.one);
					allSoldierView.AddImage(backItem, "bg", "soldierAtlas", "removesoldier", Vector3.zero, new Vector3(110f, 110f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddLabel(backItem, "name", string.Empty, Assets.valdaren.framework.util.Common.getLocaleString("cs_AllSoldierListMediator_340"), Color.white, new Vector3(-3f, -70f, -1f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
					allSoldierView.AddBoxCollider(backItem, new Vector3(0f, 0f, -1f), new Vector3(140f, 160f, allSoldierView.getBoxColliderZValue()));
					NGUIFix26To35.AddWidgetForBoxCollider(backItem);
				}
				// The name digits are fightFlag then combatFlag. For example, num 9 for a soldier
				// in combat who is not fighting gives "soldierList_09_0_1_" followed by the sid.
				listName = "soldierList_" + num.ToString("x2") + "_" + fightFlag + "_" + combatFlag + "_";
				if (sdata.isFighting && sdata.istrain)
				{
					// In this case the icons are added before the drag component and the gold
					// background. Every item still ends with its collider.
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isFighting && !sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (!sdata.isFighting && sdata.istrain)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else if (sdata.isCombat)
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, type, 0);
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.UseExp:
				// This view uses a fixed "soldierList_" prefix with no num. The current soldier
				// gets the "_1" suffix and the others get "_0", as in AllSoldier.
				if (gameStatus.soldierId == sdata.sid)
				{
					// Each later check overwrites the earlier one, so the last true state wins:
					// fighting beats training, training beats combat, and combat beats the default
					// "_3_". For example, a soldier who is fighting and training ends with
					// "soldierList_0_0_0_". In this branch the combat assignment also changes the
					// first digit to 2.
					listName = "soldierList_0_" + 0 + "_3_";
					if (sdata.isCombat)
					{
						listName = "soldierList_2_" + 0 + "_2_";
					}
					if (sdata.istrain)
					{
						listName = "soldierList_0_" + 0 + "_1_";
					}
					if (sdata.isFighting)
					{
						listName = "soldierList_0_" + 0 + "_0_";
					}
					// Star levels map in reverse: 4 appends "0_", 3 appends "1_", 2 appends "2_"
					// and 1 appends "3_". Any other starLV appends nothing. For example, a
					// training soldier at starLV 3 gets "soldierList_0_0_1_1_" followed by the
					// sid, then "_1".
					if (sdata.starLV == 4)
					{
						listName += "0_";
					}
					else if (sdata.starLV == 3)
					{
						listName += "1_";
					}
					else if (sdata.starLV == 2)
					{
						listName += "2_";
					}
					else if (sdata.starLV == 1)
					{
						listName += "3_";
					}
					// type is replaced by 0 here, and the selected soldier passes 0 as the fifth
					// argument.
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 0, 0, 0);
					item.name = item.name + "_" + 1;
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				else
				{
					// Other soldiers use the same override order, but combat keeps the leading
					// "0". For example, a soldier in combat only at starLV 1 gets
					// "soldierList_0_0_2_3_" followed by the sid.
					listName = "soldierList_0_" + 0 + "_3_";
					if (sdata.isCombat)
					{
						listName = "soldierList_0_" + 0 + "_2_";
					}
					if (sdata.istrain)
					{
						listName = "soldierList_0_" + 0 + "_1_";
					}
					if (sdata.isFighting)
					{
						listName = "soldierList_0_" + 0 + "_0_";
					}
					if (sdata.starLV == 4)
					{
						listName += "0_";
					}
					else if (sdata.starLV == 3)
					{
						listName += "1_";
					}
					else if (sdata.starLV == 2)
					{
						listName += "2_";
					}
					else if (sdata.starLV == 1)
					{
						listName += "3_";
					}
					// Non-current soldiers pass 1, with type 0, and are renamed with a trailing
					// "_0".
					GameObject item = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, 0, 0);
					item.name = item.name + "_" + 0;
					if (myInfo.Soldiers.Count > 5)
					{
						item.AddComponent<UIDragScrollView>();
					}
					if (sdata.isFighting && sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat && sdata.istrain)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isFighting && !sdata.istrain)
					{
						UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
						foreach (UISprite sprite in sprites)
						{
							if (sprite.name.Equals("bg"))
							{
								sprite.spriteName = "goldrect";
								sprite.color = Color.yellow;
							}
						}
						allSoldierView.AddImage(item, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (!sdata.isFighting && sdata.istrain)
					{
						allSoldierView.AddImage(item, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					else if (sdata.isCombat)
					{
						allSoldierView.AddImage(item, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					}
					allSoldierView.AddBoxCollider(item, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				}
				break;
			case SHOW_TYPE.Upequipment:
				// These four controls are hidden on every call, so drawing N soldiers repeats the
				// same SetActive(false) calls N times. The getImageButton lookups need buttons
				// registered under these names.
				selectDelect.gameObject.SetActive(false);
				allSoldierView.getImageButton("StarButton").gameObject.SetActive(false);
				allSoldierView.getImageButton("JobButton").gameObject.SetActive(false);
				allSoldierView.getImageButton("PropertyButton").gameObject.SetActive(false);
				// Names follow the UseExp pattern for non-current soldiers: the state digit is
				// chosen by the last true check, then the reversed star digit. For example, a
				// fighting soldier at starLV 4 gets "soldierList_0_0_0_0_" followed by the sid,
				// then "_0".
				listName = "soldierList_0_" + 0 + "_3_";
				if (sdata.isCombat)
				{
					listName = "soldierList_0_" + 0 + "_2_";
				}
				if (sdata.istrain)
				{
					listName = "soldierList_0_" + 0 + "_1_";
				}
				if (sdata.isFighting)
				{
					listName = "soldierList_0_" + 0 + "_0_";
				}
				if (sdata.starLV == 4)
				{
					listName += "0_";
				}
				else if (sdata.starLV == 3)
				{
					listName += "1_";
				}
				else if (sdata.starLV == 2)
				{
					listName += "2_";
				}
				else if (sdata.starLV == 1)
				{
					listName += "3_";
				}
				// Every soldier in this view passes 1 and type 0 with no selection test, and every
				// item gets the "_0" suffix.
				GameObject equipItem = drawSoldierInfo(soldierListg, listName + sdata.sid, sdata, 1, 0, 0);
				equipItem.name = equipItem.name + "_" + 0;
				if (myInfo.Soldiers.Count > 5)
				{
					equipItem.AddComponent<UIDragScrollView>();
				}
				// The usual icon chain applies. Fighting soldiers get the gold background, and an
				// idle soldier only gets the collider added below.
				if (sdata.isFighting && sdata.istrain)
				{
					UISprite[] sprites = equipItem.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(equipItem, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(equipItem, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (sdata.isCombat && sdata.istrain)
				{
					allSoldierView.AddImage(equipItem, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
					allSoldierView.AddImage(equipItem, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 15f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (sdata.isFighting && !sdata.istrain)
				{
					UISprite[] sprites = equipItem.GetComponentsInChildren<UISprite>();
					foreach (UISprite sprite in sprites)
					{
						if (sprite.name.Equals("bg"))
						{
							sprite.spriteName = "goldrect";
							sprite.color = Color.yellow;
						}
					}
					allSoldierView.AddImage(equipItem, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (!sdata.isFighting && sdata.istrain)
				{
					allSoldierView.AddImage(equipItem, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				else if (sdata.isCombat)
				{
					allSoldierView.AddImage(equipItem, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75f, 40f, 0f), new Vector3(24f, 24f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				}
				allSoldierView.AddBoxCollider(equipItem, new Vector3(0f, 0f, -1f), new Vector3(190f, 140f, allSoldierView.getBoxColliderZValue()));
				break;
			}
		}
	}
}
