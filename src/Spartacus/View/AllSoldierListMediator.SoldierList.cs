/*
 * Rebuilds the scrollable soldier list from scratch. It first stops any spring motion on the list
 * root and destroys every child that carries a BoxCollider. It then walks myInfo.Soldiers and
 * creates one row per soldier through drawSoldierInfo and the allSoldierView helpers. Flag strings
 * for each soldier are computed up front from the soldier's busy state, the soldierId selection
 * collection and the breakthrough and inherit ids held in gameStatus. gameStatus.ShowSoldierType
 * then picks which flags are packed into the row name, which sprites and icons are added, and
 * whether tutorial markers appear. After the loop the grid is repositioned and
 * gameStatus.IsTrainbutpress is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
    public partial class AllSoldierListMediator : ValdarenMediator
    {
        /// <summary>
        /// Takes no arguments and returns nothing; every input is a field. soldierListg is both the
        /// parent of the new rows and the root searched for old ones. myInfo.Soldiers supplies the
        /// soldiers, soldierId holds the currently picked sids, and gameStatus holds the display
        /// mode and the reference ids. Because each call starts by removing the existing rows,
        /// calling it again after a change redraws the list rather than stacking a second copy of
        /// every row.
        /// </summary>
        private void showSoldierList()
        {
            // SpringPanel is the NGUI component that eases a scroll panel toward a target
            // position. Disabling it here stops a move left over from the previous list, so it
            // does not keep shifting the panel while rows are torn down and re-created. The
            // component may not be present on soldierListg at all, hence the null check before
            // touching it.
            if (soldierListg.GetComponent<SpringPanel>() != null)
            {
                soldierListg.GetComponent<SpringPanel>().enabled = false;
            }
            
            // Every object under soldierListg that holds a BoxCollider is treated as an old row
            // and removed. The parameterless GetComponentsInChildren also checks soldierListg
            // itself and skips inactive children, so a row that was deactivated elsewhere would
            // survive this cleanup.
            BoxCollider[] tempBoxCollider = soldierListg.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider nextBoxCollider in tempBoxCollider)
            {
                // Unity's Destroy only takes effect at the end of the frame, so the object is
                // unparented first. That takes it out of soldierListg immediately, and the grid
                // positioning at the end of this same call no longer finds the old rows among the
                // list's children.
                nextBoxCollider.transform.parent = null;
                GameObject.Destroy(nextBoxCollider.gameObject);
            }
            // Visits every entry of myInfo.Soldiers. Rows are created in the order this
            // enumeration yields them, and each new row is parented to soldierListg. Inside the
            // loop, continue skips a soldier entirely; otherwise exactly one switch case runs for
            // it.
            foreach (KeyValuePair<int, SoldierData> item in myInfo.Soldiers)
            {
                // The soldier is fetched again through the indexer using the entry's key. Every
                // flag and branch below reads this sdata reference.
                SoldierData sdata = myInfo.Soldiers[item.Key];
                // An entry whose value is null produces no row. It still counts toward
                // myInfo.Soldiers.Count, which the drag checks further down compare against 5.
                if (sdata == null)
                {
                    continue;
                }

                // The job filter applies only in Upequipment mode. A Soldierjob of 4 lets every
                // job through; any other value keeps only soldiers whose job equals it. Example:
                // with Soldierjob 2, a soldier with job 1 is skipped before any flag is computed,
                // while with Soldierjob 4 both soldiers are listed. No other mode filters by job.
                if (gameStatus.ShowSoldierType == SHOW_TYPE.Upequipment)
                {
                    if (gameStatus.Soldierjob != 4)
                    {
                        if (sdata.job != gameStatus.Soldierjob)
                        {
                            continue;
                        }
                    }
                }

                // The row-name prefix starts empty for each soldier and every switch case
                // overwrites it. In the cases where the prefix depends on starLV, only the values
                // 1 to 4 set it, so any other starLV leaves this starting value in place.
                // isFightingStatus mirrors sdata.isFighting, iscombatStatus mirrors sdata.istrain,
                // and isFormationStatus defaults to "1".
                string boxColliderName = string.Empty;
                //是否掛機
                string isFightingStatus = sdata.isFighting ? "1" : "0";
                //是否出征
                string iscombatStatus = sdata.istrain ? "1" : "0";
                //是否在陣形中
                string isFormationStatus = "1";
                // isFormationStatus is recalculated only when gameStatus.IsFormation is set. It is
                // then "1" exactly when the soldier's sid is in soldierId, and "0" otherwise. With
                // IsFormation false every soldier keeps "1". Only the Formation case reads this
                // flag, placing it right after the star digit.
                if (gameStatus.IsFormation)
                {
                    // Membership is tested by sid, so how often a sid appears in soldierId makes
                    // no difference to the flag.
                    if (soldierId.Contains(sdata.sid))
                    {
                        isFormationStatus = "1";
                    }
                    else
                    {
                        isFormationStatus = "0";
                    }
                }
                // isBreakthroughStatus starts at "0" and is worked out only when
                // gameStatus.IsBreakthrough is set. Only the BreakthroughSoldierList case reads
                // it, as the second group of the row name.
                string isBreakthroughStatus = "0";
                if (gameStatus.IsBreakthrough)
                {
                    // With a non-zero BreakthroughSoldierid, the soldier is compared with that
                    // soldier's starLV and breakthrough. A match gives "0" only if the soldier is
                    // not training, not fighting and not in soldierId; anything else, including a
                    // mismatch, gives "1". Example: the reference soldier has starLV 3 and
                    // breakthrough 1. A free soldier at 3 and 1 gets "0", the same soldier while
                    // istrain gets "1", and a starLV 2 soldier gets "1". The reference soldier
                    // also matches itself.
                    if (gameStatus.BreakthroughSoldierid != 0)
                    {
                        if ((sdata.starLV == myInfo.Soldiers[gameStatus.BreakthroughSoldierid].starLV) && (sdata.breakthrough == myInfo.Soldiers[gameStatus.BreakthroughSoldierid].breakthrough))
                        {
                            //灰階
                            if (!sdata.istrain && !sdata.isFighting && !soldierId.Contains(sdata.sid))
                            {
                                isBreakthroughStatus = "0";
                            }
                            else
                            {
                                isBreakthroughStatus = "1";
                            }
                        }
                        else
                        {
                            isBreakthroughStatus = "1";
                        }
                    }
                    else if (gameStatus.BreakthroughSoldierTempID != 0)
                    {
                        // This path runs when BreakthroughSoldierid is 0 but
                        // BreakthroughSoldierTempID is set. The stat comparison is skipped and the
                        // flag just mirrors soldierId membership: picked sids get "1" and the rest
                        // "0". If both ids are 0, every soldier gets "0".
                        if (soldierId.Contains(sdata.sid))
                        {
                            isBreakthroughStatus = "1";
                        }
                        else
                        {
                            isBreakthroughStatus = "0";
                        }
                    }
                    else
                    {
                        isBreakthroughStatus = "0";
                    }
                }
                // isInheritStatus starts at "0" and depends on which of InheritSoldierid and
                // InheritAfterSoldierid are non-zero. Unlike the breakthrough flag, it ignores
                // istrain and isFighting and looks only at breakthrough values and soldierId. Only
                // the InheritSoldierNext and InheritSoldier cases read it.
                string isInheritStatus = "0";
                if (gameStatus.InheritSoldierid != 0 || gameStatus.InheritAfterSoldierid != 0)
                {
                    // With both ids set, the flag is "0" only for soldiers whose breakthrough
                    // equals that of the InheritSoldierid soldier and whose sid is not in
                    // soldierId; all others get "1". The InheritAfterSoldierid soldier is not
                    // consulted in this branch. Example: the InheritSoldierid soldier has
                    // breakthrough 2. An unpicked soldier at 2 gets "0"; a picked soldier at 2, or
                    // any soldier at 1, gets "1".
                    if (gameStatus.InheritSoldierid != 0 && gameStatus.InheritAfterSoldierid != 0)
                    {
                        if ((sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough) && !soldierId.Contains(sdata.sid))
                        {
                            isInheritStatus = "0";
                        }
                        else
                        {
                            isInheritStatus = "1";
                        }

                    }
                    else if (gameStatus.InheritSoldierid != 0 && gameStatus.InheritAfterSoldierid == 0)
                    {
                        //灰階
                        if (gameStatus.ShowSoldierType == SHOW_TYPE.InheritSoldierNext)
                        {
                            // With only InheritSoldierid set and the list in InheritSoldierNext
                            // mode, the same test as above runs: breakthrough must match that
                            // soldier's and the sid must be unpicked to get "0". In any other mode
                            // the test is replaced by plain membership, so picked sids get "1" and
                            // everyone else "0".
                            if ((sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough) && !soldierId.Contains(sdata.sid))
                            {
                                isInheritStatus = "0";
                            }
                            else
                            {
                                isInheritStatus = "1";
                            }
                        }
                        else
                        {
                            //有陣形先看有沒有被勾
                            if (soldierId.Contains(sdata.sid))
                            {
                                isInheritStatus = "1";
                            }
                            else
                            {
                                isInheritStatus = "0";
                            }
                        }
                    }
                    else if (gameStatus.InheritSoldierid == 0 && gameStatus.InheritAfterSoldierid != 0)
                    {
                        //灰階
                        if (gameStatus.ShowSoldierType == SHOW_TYPE.InheritSoldier)
                        {
                            // With only InheritAfterSoldierid set, the breakthrough test runs in
                            // InheritSoldier mode and compares against that soldier; other modes
                            // fall back to soldierId membership. Example: in InheritSoldier mode,
                            // with the InheritAfterSoldierid soldier at breakthrough 3, an
                            // unpicked soldier at 3 gets "0" and one at 2 gets "1". With neither
                            // inherit id set, the flag stays "0" for every soldier.
                            if ((sdata.breakthrough == myInfo.Soldiers[gameStatus.InheritAfterSoldierid].breakthrough) && !soldierId.Contains(sdata.sid))
                            {
                                isInheritStatus = "0";
                            }
                            else
                            {
                                isInheritStatus = "1";
                            }
                        }
                        else
                        {
                            //有陣形先看有沒有被勾
                            if (soldierId.Contains(sdata.sid))
                            {
                                isInheritStatus = "1";
                            }
                            else
                            {
                                isInheritStatus = "0";
                            }
                        }

                    }
                }
                else
                {
                    isInheritStatus = "0";
                }
                //用來做判斷是否在戰鬥中
                string isCombatBattleStatus = sdata.isCombat ? "1" : "0";
                // SoldierStarLVStatus is assigned only inside the Train case, which is also the
                // only place that reads it. The other cases that encode stars use their own locals
                // or append the digit directly to the name.
                int SoldierStarLVStatus;
                // gameStatus.ShowSoldierType decides how each row is named and decorated. There is
                // no default branch, so a mode not listed here adds no row for any soldier, even
                // though all the flags above are still computed.
                switch (gameStatus.ShowSoldierType)
                {
                    case SHOW_TYPE.Train:
                        // Reversed star mapping used across modes: starLV 4 gives 0, 3 gives 1, 2
                        // gives 2 and 1 gives 3. Any other starLV keeps the initial 0, which makes
                        // it indistinguishable from starLV 4 in the row name.
                        SoldierStarLVStatus = 0;
                        if (sdata.starLV == 4)
                        {
                            SoldierStarLVStatus = 0;

                        }
                        else if (sdata.starLV == 3)
                        {
                            SoldierStarLVStatus = 1;
                        }
                        else if (sdata.starLV == 2)
                        {
                            SoldierStarLVStatus = 2;
                        }
                        else if (sdata.starLV == 1)
                        {
                            SoldierStarLVStatus = 3;
                        }
                        boxColliderName = "soldierList_" + 0 + "_" + isFightingStatus + "_" + iscombatStatus + "_";
                        // Train mode tests the soldier's busy state in a fixed priority: fighting
                        // and training, then combat and training, then training, then fighting,
                        // then combat, then idle. The first name group records which branch ran (1
                        // fighting, 2 combat, 3 training, 4 idle), the second whether istrain is
                        // set, and the third the star digit. Example: isFighting and istrain with
                        // starLV 3 and sid 57 gives "soldierList_1_1_1_57".
                        if (sdata.isFighting && sdata.istrain)
                        {
                            boxColliderName = "soldierList_" + 1 + "_" + 1 + "_" + SoldierStarLVStatus + "_";
                            // Throughout Train mode, the fourth drawSoldierInfo argument is 0 for
                            // soldiers with istrain set and 1 for all others.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                          
                            // UIDragScrollView makes drags that start on the row scroll the
                            // surrounding NGUI scroll view. It is added only when myInfo.Soldiers
                            // holds more than five entries, counting null and filtered ones. With
                            // fewer entries, dragging on a row does not scroll the list.
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }

                            
                            // Fighting soldiers get a gold frame: every UISprite under the row
                            // named "bg" is switched to the goldrect sprite and tinted yellow.
                            // This has to run after drawSoldierInfo, because the sprites exist
                            // only once the row is built. It searches all children, so every
                            // sprite with that name changes, not just the first.
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }

                            // Status icons are 24 by 24 and placed at x -75. The first icon goes
                            // at y 40 and a second one at y 15. When a row shows two states, the
                            // fight or combat icon takes the top slot and the train icon goes
                            // below it. A lone train icon moves up to the top slot.
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            // The row's click area is a 190 by 140 box centred at z -1, with its
                            // depth taken from getBoxColliderZValue. In Train mode it is added
                            // last, after the frame and icons, in each branch separately.
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            // Combat with training uses the same two-icon layout, with the combat
                            // icon on top. There is no gold frame, because in this mode only
                            // isFighting rows are recoloured.
                            boxColliderName = "soldierList_" + 2 + "_" + 1 + "_" + SoldierStarLVStatus + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (!sdata.isFighting && sdata.istrain)
                        {
                            boxColliderName = "soldierList_" + 3 + "_" + 1 + "_" + SoldierStarLVStatus + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isFighting && !sdata.istrain)
                        {
                            // Fighting without training passes 1 as the fourth argument, unlike
                            // the fighting-and-training branch. It still gets the gold frame and a
                            // single fight icon in the top slot.
                            boxColliderName = "soldierList_" + 1 + "_0_" + SoldierStarLVStatus + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }

                            
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat)
                        {
                            // This plain isCombat branch is reached only when the soldier is
                            // neither fighting nor training, because every combination involving
                            // those flags was caught by an earlier branch.
                            boxColliderName = "soldierList_" + 2 + "_0_" + SoldierStarLVStatus + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            // Idle soldiers get group 4, no icon and no frame, only the click box.
                            boxColliderName = "soldierList_" + 4 + "_0_" + SoldierStarLVStatus + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    case SHOW_TYPE.Formation:
                        // The first soldier to reach this case also creates one extra backSoldier
                        // entry before its own row. isFirstFormation is cleared right away, so
                        // later soldiers in the loop do not add a second entry. If no soldier
                        // reaches this case, for example because the list is empty, the entry is
                        // not created.
                        if (isFirstFormation)
                        {
                            isFirstFormation = false;
                            // The entry is a removesoldier image at the origin with a localized
                            // label 16 units high at y -65 beneath it. Its click box is 140 by
                            // 160, taller and narrower than the soldier rows.
                            GameObject tempGameObject0 = allSoldierView.AddSprite(soldierListg, "backSoldier", Vector3.zero, Vector3.one);
                            allSoldierView.AddImage(tempGameObject0, "bg", "soldierAtlas", "removesoldier", Vector3.zero, Vector3.one, UISprite.Type.Simple);
                            allSoldierView.AddLabel(tempGameObject0, "name", string.Empty, Common.getLocaleString("cs_AllSoldierListMediator_340"), Color.white, new Vector3(-3, -65, -1), Vector3.one * 16, UILabel.Effect.Shadow);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(140, 160, allSoldierView.getBoxColliderZValue()));
                            // AddWidgetForBoxCollider is applied only to this extra entry, here
                            // and in Accompany mode; soldier rows in every mode skip it.
                            NGUIFix26To35.AddWidgetForBoxCollider(tempGameObject0);
                        }
                        // Formation names are the star digit, then isFormationStatus, then
                        // isCombatBattleStatus. Example: starLV 2, with IsFormation set and the
                        // sid in soldierId, not in combat, sid 9, gives "soldierList_2_1_0_9". A
                        // starLV outside 1 to 4 leaves the prefix as it was set at the top of the
                        // loop.
                        if (sdata.starLV == 4)
                        {
                            boxColliderName = "soldierList_" + 0 + "_" + isFormationStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 3)
                        {
                            boxColliderName = "soldierList_" + 1 + "_" + isFormationStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 2)
                        {
                            boxColliderName = "soldierList_" + 2 + "_" + isFormationStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 1)
                        {
                            boxColliderName = "soldierList_" + 3 + "_" + isFormationStatus + "_" + isCombatBattleStatus + "_";
                        }

                        // Formation branches look at soldierId membership rather than isFighting.
                        // A picked soldier shows the fight icon, plus the train icon when
                        // training, and combat shows the combat icon. Order matters: a picked
                        // soldier who is also in combat lands in the first or third branch and
                        // shows fight, not combat. The fourth argument is 1 only for unpicked
                        // training soldiers and for the final catch-all.
                        if (soldierId.Contains(sdata.sid) && sdata.istrain)
                        {
                            // No row in Formation mode gets the gold frame; only icons distinguish
                            // states here.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (soldierId.Contains(sdata.sid) && !sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (!soldierId.Contains(sdata.sid) && sdata.istrain)
                        {
                            // An unpicked training soldier shows only the train icon, in the top
                            // slot.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                            
                        }
                        else
                        {
                            // The catch-all branch covers soldiers that are unpicked, not training
                            // and not in combat. They may still be fighting, but show no fight
                            // icon because membership, not isFighting, drives the icons in this
                            // mode.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                            //新手引導
                            if (gameStatus.NewbieGuideStep == 20)
                            {
                                // Tutorial hook: when NewbieGuideStep is 20, each catch-all row is
                                // stored in tempNewBieg and gets a ring and an arrow. Because
                                // every matching soldier repeats these steps, tempNewBieg ends up
                                // holding the last such row in enumeration order.
                                tempNewBieg = tempGameObject0;
                                // Any ring from an earlier row is destroyed first. ringtype drops
                                // to 0 during the swap and returns to 1 once the new ring and its
                                // tween exist, so ringg refers to only one ring at a time.
                                if (ringg != null)
                                {
                                    ringtype = 0;
                                    GameObject.Destroy(ringg);
                                }
                                ringg = allSoldierView.AddSprite(tempNewBieg, "ringg", new Vector3(0, 0, -2), Vector3.one);
                                allSoldierView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple);
                                // The ring's tween is set up with EaseInOut, a 0.8 duration, a 0.8
                                // scale and white at alpha 150 of 255, then started with
                                // startTween(true).
                                addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                                startTween(true);
                                ringtype = 1;
                                // The arrow animation sits 90 units to the right of the row
                                // centre, one unit in front of it. It plays the arrowgogo frames
                                // at 5 fps, rotated 270 degrees about z, looping back and forth.
                                arrowFsa = allSoldierView.AddAnimation(tempNewBieg, "arrowAnim", new Vector3(90, 0, -1), Vector3.one, "npcAtlas", "arrowgogo", true);
                                arrowFsa.SetFps(5);
                                arrowFsa.transform.localRotation = Quaternion.Euler( new Vector3(0, 0, 270));
                                arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                            }
                        }
                        break;
                    case SHOW_TYPE.AllSoldier: 
                            // In AllSoldier mode, a delecttype of 0 makes selectDelect visible.
                            // This runs for each listed soldier, so with no soldiers it is never
                            // shown from here.
                            if (delecttype == 0)
                            {
                                selectDelect.gameObject.SetActive(true);
                            }

                            // The soldier matching gameStatus.soldierId is drawn as selected, with
                            // fourth argument 0 and name suffix _1; all others use 1 and _0. The
                            // state group is chosen by overwriting in the order combat, train,
                            // fighting, so the last true flag wins: fighting gives 0, else
                            // training gives 1, else combat gives 2, else 3.
                            if (gameStatus.soldierId == sdata.sid)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_3_";
                                // Only for the selected soldier does combat also set the first
                                // group to 2; the unselected path keeps 0 there. Example:
                                // selected, in combat only, starLV 4, sid 30 gives
                                // "soldierList_2_0_2_0_30", then _1 is appended to the object
                                // name. Unselected, the same soldier gives
                                // "soldierList_0_0_2_0_30" and _0.
                                if (sdata.isCombat)
                                {
                                    boxColliderName = "soldierList_2_" + 0 + "_2_";
                                }
                                if (sdata.istrain)
                                {
                                    boxColliderName = "soldierList_0_" + 0 + "_1_";
                                }
                                if (sdata.isFighting)
                                {
                                    boxColliderName = "soldierList_0_" + 0 + "_0_";
                                }
                                // The star digit is appended after the state group, using the
                                // reversed mapping. A starLV outside 1 to 4 appends nothing, so
                                // the name has one group fewer before the sid.
                                if (sdata.starLV == 4)
                                {
                                    boxColliderName += "0_";
                                }
                                else if (sdata.starLV == 3)
                                {
                                    boxColliderName += "1_";
                                }
                                else if (sdata.starLV == 2)
                                {
                                    boxColliderName += "2_";
                                }
                                else if (sdata.starLV == 1)
                                {
                                    boxColliderName += "3_";
                                }
                                GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                                // The suffix is added to the returned object's name after
                                // creation, so it is not part of the string passed to
                                // drawSoldierInfo.
                                tempGameObject0.name = tempGameObject0.name + "_" + 1;
                                if (myInfo.Soldiers.Count > 5)
                                {
                                    tempGameObject0.AddComponent<UIDragScrollView>();
                                }

                                //出征中背景換顏色
                                if (sdata.isFighting && sdata.istrain)
                                {
                                    // The same gold frame as in Train mode. Here the icon choice
                                    // uses the same priority chain as Train mode, but the click
                                    // box is added once after the whole chain.
                                    UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite i in sprites0)
                                    {
                                        if (i.name.Equals("bg"))
                                        {
                                            i.spriteName = "goldrect";
                                            i.color = Color.yellow;
                                        }
                                    }
                                    allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isCombat && sdata.istrain)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isFighting && !sdata.istrain)
                                {
                                    UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite i in sprites0)
                                    {
                                        if (i.name.Equals("bg"))
                                        {
                                            i.spriteName = "goldrect";
                                            i.color = Color.yellow;
                                        }
                                    }
                                    allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (!sdata.isFighting && sdata.istrain)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isCombat)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                // Because the click box is outside the icon chain, every row in
                                // this mode gets one, whatever the soldier's state.
                                allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                            }
                            else
                            {
                                // Unselected soldiers build the state group with the same
                                // overwrite order as the selected one, except that combat leaves
                                // the first group at 0.
                                boxColliderName = "soldierList_0_" + 0 + "_3_";
                                if (sdata.isCombat)
                                {
                                    boxColliderName = "soldierList_0_" + 0 + "_2_";
                                }
                                if (sdata.istrain)
                                {
                                    boxColliderName = "soldierList_0_" + 0 + "_1_";
                                }
                                if (sdata.isFighting)
                                {
                                    boxColliderName = "soldierList_0_" + 0 + "_0_";
                                }
                                if (sdata.starLV == 4)
                                {
                                    boxColliderName += "0_";
                                }
                                else if (sdata.starLV == 3)
                                {
                                    boxColliderName += "1_";
                                }
                                else if (sdata.starLV == 2)
                                {
                                    boxColliderName += "2_";
                                }
                                else if (sdata.starLV == 1)
                                {
                                    boxColliderName += "3_";
                                }
                                GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                                tempGameObject0.name = tempGameObject0.name + "_" + 0;
                                // Tutorial hook for NewbieGuideStep 12. Only the row whose sid
                                // equals gameStatus.soldierFirstId gets the ring and arrow and
                                // becomes tempNewBieg, and only if it is not the selected soldier.
                                // The ring swap follows the same destroy-then-recreate steps as in
                                // Formation mode, and the sid is written to the Unity log.
                                if (gameStatus.NewbieGuideStep == 12 && gameStatus.soldierFirstId == sdata.sid)
                                {
                                    Debug.Log("sdata.sid =" + sdata.sid);
                                    tempNewBieg = tempGameObject0;
                                    if (ringg != null)
                                    {
                                        ringtype = 0;
                                        GameObject.Destroy(ringg);
                                    }
                                    ringg = allSoldierView.AddSprite(tempNewBieg, "ringg", new Vector3(0, 0, -2), Vector3.one);
                                    allSoldierView.AddImage(ringg, "ringui", "npcAtlas", "ringrect", Vector3.zero, Vector3.one, UISprite.Type.Simple);
                                    addScaleAndColorTween(ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32(255, 255, 255, 150));
                                    startTween(true);
                                    ringtype = 1;
                                    arrowFsa = allSoldierView.AddAnimation(tempNewBieg, "arrowAnim", new Vector3(90, 0, -1), Vector3.one, "npcAtlas", "arrowgogo", true);
                                    arrowFsa.SetFps(5);
                                    arrowFsa.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                                    arrowFsa.type = FSpriteAnimation.LoopType.GoAndBack;
                                }
                                if (myInfo.Soldiers.Count > 5)
                                {
                                    tempGameObject0.AddComponent<UIDragScrollView>();
                                }

                                //出征中背景換顏色
                                if (sdata.isFighting && sdata.istrain)
                                {
                                    UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite i in sprites0)
                                    {
                                        if (i.name.Equals("bg"))
                                        {
                                            i.spriteName = "goldrect";
                                            i.color = Color.yellow;
                                        }
                                    }
                                    allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isCombat && sdata.istrain)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isFighting && !sdata.istrain)
                                {
                                    UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                    foreach (UISprite i in sprites0)
                                    {
                                        if (i.name.Equals("bg"))
                                        {
                                            i.spriteName = "goldrect";
                                            i.color = Color.yellow;
                                        }
                                    }
                                    allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (!sdata.isFighting && sdata.istrain)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }
                                else if (sdata.isCombat)
                                {
                                    allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                }

                                allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                            }
                        break;
                        
                    case SHOW_TYPE.HolyStoneSoldier:
                        // In HolyStoneSoldier mode, the selected soldier is named
                        // "soldierList_0_1_" plus isFightingStatus, an underscore and the sid,
                        // with fourth argument 0. No star digit is encoded in this mode.
                        if (gameStatus.soldierId == sdata.sid)
                        {
                            boxColliderName = "soldierList_0_" + 1 + "_" + isFightingStatus + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }

                            //出征中背景換顏色
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            // Unselected soldiers use "soldierList_0_0_0_" when fighting or
                            // training and "soldierList_0_0_1_" when free, with argument 1.
                            // Example: an unselected free soldier with sid 4 gives
                            // "soldierList_0_0_1_4". Icons follow the usual priority chain.
                            if (sdata.isFighting || sdata.istrain)
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_0_";
                            }
                            else
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_1_";

                            }
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            //出征中背景換顏色
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    // BreakthroughSoldier mode has two paths. Picked sids get a fixed name
                    // carrying their sid. All other soldiers get a short prefix, then their state
                    // digit, star digit and sid are appended to the object name.
                    // SoldierStarLVStatus2 holds the reversed star digit for that second path.
                    case SHOW_TYPE.BreakthroughSoldier:
                        //如果是進化
                        int SoldierStarLVStatus2 = 0;
                        if (sdata.starLV == 4)
                        {
                            SoldierStarLVStatus2 = 0;

                        }
                        else if (sdata.starLV == 3)
                        {
                            SoldierStarLVStatus2 = 1;
                        }
                        else if (sdata.starLV == 2)
                        {
                            SoldierStarLVStatus2 = 2;
                        }
                        else if (sdata.starLV == 1)
                        {
                            SoldierStarLVStatus2 = 3;
                        }
                        // A sid in soldierId gets "soldierList_0_1_1_5_0_" plus the sid and
                        // argument 0, whatever its own star or state. Its icons and gold frame
                        // still follow its state.
                        if (soldierId.Contains(sdata.sid))
                        {
                            boxColliderName = "soldierList_0_" + 1 + "_1_" + 5 + "_" + 0 + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            // Unpicked soldiers get only "soldierList_0_0_0_" (fighting or
                            // training) or "soldierList_0_0_1_" (free), passed without the sid and
                            // with argument 1. Inside each branch a state digit, the star digit
                            // and the sid are appended afterwards: 1 for fighting, 3 for training,
                            // 2 for combat, 4 for idle.
                            if (sdata.isFighting || sdata.istrain)
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_0_";
                            }
                            else
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_1_";

                            }
                            // Example: an idle starLV 4 soldier with sid 8 is created from
                            // "soldierList_0_0_1_", and then "4_0_8" is appended to its name.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                // Fighting with training and fighting alone both append state 1
                                // and get the gold frame. Combat with training appends 3, the same
                                // digit as training alone.
                                tempGameObject0.name = tempGameObject0.name + 1 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 3 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 1 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 3 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                tempGameObject0.name = tempGameObject0.name + 2 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else
                            {
                                // Idle soldiers append state 4 and get no icon, only the click box
                                // added after the chain.
                                tempGameObject0.name = tempGameObject0.name + 4 + "_" + SoldierStarLVStatus2 + "_" + sdata.sid;
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    case SHOW_TYPE.BreakthroughSoldierList:
                        // BreakthroughSoldierList puts a 0, then the breakthrough, combat,
                        // fighting and training flags, into one prefix shared by every branch; the
                        // branches differ only in decoration and the fourth argument. Example:
                        // breakthrough "1", not in combat, fighting, not training, sid 12 gives
                        // "soldierList_0_1_0_1_0_12".
                        boxColliderName = "soldierList_" + 0 + "_" + isBreakthroughStatus + "_" + isCombatBattleStatus + "_" + isFightingStatus + "_" + iscombatStatus + "_";
                        if (sdata.isFighting && sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            // Fighting-with-training and fighting-only rows both get the gold
                            // frame. Here the frame is applied before the drag component is added.
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isFighting)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.istrain)
                        {
                            // Training without fighting shows only the train icon, in the top
                            // slot.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (soldierId.Contains(sdata.sid))
                        {
                            // Picked sids that are not fighting or training get no icon, only the
                            // click box. Because they are tested before isCombat, a picked soldier
                            // in combat shows no combat icon.
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat)
                        {
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.starLV == myInfo.Soldiers[gameStatus.BreakthroughSoldierTempID].starLV && sdata.breakthrough == myInfo.Soldiers[gameStatus.BreakthroughSoldierTempID].breakthrough)
                        {
                            // This row is for soldiers that match the BreakthroughSoldierTempID
                            // soldier's starLV and breakthrough and are free of every state tested
                            // above. It is the only row in this mode drawn with argument 1. The
                            // first such row in the loop is kept in tempNewBieg, and tempIndex
                            // moves off 0, so later matches leave it alone while tempIndex stays
                            // non-zero.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (tempIndex == 0)
                            {
                                tempIndex++;
                                tempNewBieg = tempGameObject0;
                            }
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {

                            // Remaining soldiers, which are free, unpicked and not matching, get
                            // argument 0 and no icon.
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }

                        break;
                    // InheritSoldierNext has three paths: picked sids, soldiers whose breakthrough
                    // differs from the InheritSoldierid soldier's, and the rest. The first two
                    // pass argument 0 and embed the sid directly. The last passes a short prefix
                    // and appends state, star and sid afterwards, using SoldierStarLVStatus3 for
                    // the star digit.
                    case SHOW_TYPE.InheritSoldierNext:
                        int SoldierStarLVStatus3 = 0;
                        if (sdata.starLV == 4)
                        {
                            SoldierStarLVStatus3 = 0;

                        }
                        else if (sdata.starLV == 3)
                        {
                            SoldierStarLVStatus3 = 1;
                        }
                        else if (sdata.starLV == 2)
                        {
                            SoldierStarLVStatus3 = 2;
                        }
                        else if (sdata.starLV == 1)
                        {
                            SoldierStarLVStatus3 = 3;
                        }
                        if (soldierId.Contains(sdata.sid))
                        {
                            // Picked sids are named "soldierList_0_", isInheritStatus,
                            // isFightingStatus, then "6_0_" and the sid. Example: isInheritStatus
                            // "1", not fighting, sid 21 gives "soldierList_0_1_0_6_0_21".
                            boxColliderName = "soldierList_" + 0 + "_" + isInheritStatus + "_" + isFightingStatus + "_" + 6 +"_"+0+"_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (gameStatus.InheritSoldierid != 0 && sdata.breakthrough != myInfo.Soldiers[gameStatus.InheritSoldierid].breakthrough)
                        {
                            // Reached only when InheritSoldierid is non-zero and this soldier's
                            // breakthrough differs from that soldier's; with an id of 0, the &&
                            // stops before the lookup. The inherit digit is fixed at 1 and the
                            // fourth group is 5. Example: a fighting soldier with sid 3 gives
                            // "soldierList_0_1_1_5_0_3".
                            boxColliderName = "soldierList_" + 0 + "_" + 1 + "_" + isFightingStatus + "_" + 5 + "_" + 0 + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject1.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            // Everything else follows the BreakthroughSoldier naming. The prefix
                            // is fixed by busy state, then the object's name gains the state
                            // digit, the star digit and the sid.
                            if (sdata.isFighting || sdata.istrain)
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_0_";
                            }
                            else
                            {
                                boxColliderName = "soldierList_" + 0 + "_" + 0 + "_1_";

                            }
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                // Example: fighting and training, starLV 1, sid 40. The row is
                                // created from "soldierList_0_0_0_", and then "1_3_40" is appended
                                // to its name.
                                tempGameObject0.name = tempGameObject0.name + 1 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;

                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 3 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 1 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;

                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                tempGameObject0.name = tempGameObject0.name + 3 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                tempGameObject0.name = tempGameObject0.name + 2 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else
                            {
                                // Idle soldiers append 4 and get no icon. They are the same
                                // soldiers that received the free prefix "soldierList_0_0_1_"
                                // above.
                                tempGameObject0.name = tempGameObject0.name + 4 + "_" + SoldierStarLVStatus3 + "_" + sdata.sid;
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    // InheritSoldier builds one prefix from the inherit, fighting, training and
                    // combat flags. Each branch then appends a state digit and the star digit from
                    // SoldierStarLVStatus4 before the sid. State digits: 1 fighting, 3 training, 5
                    // picked or breakthrough differing from the InheritAfterSoldierid soldier's, 2
                    // combat, 4 idle. Only the idle branch passes 1 as the fourth argument.
                    case SHOW_TYPE.InheritSoldier:
                        int SoldierStarLVStatus4 = 0;
                        if (sdata.starLV == 4)
                        {
                            SoldierStarLVStatus4 = 0;

                        }
                        else if (sdata.starLV == 3)
                        {
                            SoldierStarLVStatus4 = 1;
                        }
                        else if (sdata.starLV == 2)
                        {
                            SoldierStarLVStatus4 = 2;
                        }
                        else if (sdata.starLV == 1)
                        {
                            SoldierStarLVStatus4 = 3;
                        }
                        // Example: isInheritStatus "0", not fighting, training, not in combat,
                        // starLV 3, sid 11. The prefix is "soldierList_0_0_0_1_0_", the training
                        // branch adds "3_1_", and the result is "soldierList_0_0_0_1_0_3_1_11".
                        boxColliderName = "soldierList_" + 0 + "_" + isInheritStatus + "_" + isFightingStatus + "_" + iscombatStatus + "_" + isCombatBattleStatus + "_";
                        // Busy states are tested before soldierId membership, so a picked soldier
                        // who is training is named with 3, not 5, and shows the train icon.
                        if (sdata.isFighting && sdata.istrain)
                        {
                            boxColliderName = boxColliderName + 1 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            boxColliderName = boxColliderName + 3 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject1, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isFighting)
                        {
                            boxColliderName = boxColliderName + 1 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.istrain)
                        {
                            boxColliderName = boxColliderName + 3 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (soldierId.Contains(sdata.sid))
                        {
                            boxColliderName = boxColliderName + 5 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (gameStatus.InheritAfterSoldierid != 0 && sdata.breakthrough != myInfo.Soldiers[gameStatus.InheritAfterSoldierid].breakthrough)
                        {
                            // Unpicked soldiers whose breakthrough differs from the
                            // InheritAfterSoldierid soldier's share digit 5 with picked ones. This
                            // test comes before isCombat, so such a soldier in combat gets no
                            // combat icon.
                            boxColliderName = boxColliderName + 5 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat)
                        {
                            boxColliderName = boxColliderName + 2 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject1, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            // Idle soldiers append state 4 and are the only rows in this mode
                            // drawn with argument 1.
                            boxColliderName = boxColliderName + 4 + "_" + SoldierStarLVStatus4 + "_";
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }

                        break;
                    case SHOW_TYPE.Accompany:
                        
                        // Accompany mode adds the backSoldier entry once, guarded by isFirstCombo
                        // as Formation is guarded by isFirstFormation. Here the image is Sliced at
                        // 110 by 110 and the label sits at y -70 instead of -65.
                        if (isFirstCombo)
                        {
                            isFirstCombo = false;
                            GameObject tempGameObject0 = allSoldierView.AddSprite(soldierListg, "backSoldier", Vector3.zero, Vector3.one);
                            allSoldierView.AddImage(tempGameObject0, "bg", "soldierAtlas", "removesoldier", Vector3.zero, new Vector3(110, 110, 1), UISprite.Type.Sliced);
                            allSoldierView.AddLabel(tempGameObject0, "name", string.Empty, Common.getLocaleString("cs_AllSoldierListMediator_340"), Color.white, new Vector3(-3, -70, -1), Vector3.one * 16, UILabel.Effect.Shadow);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(140, 160, allSoldierView.getBoxColliderZValue()));
                            NGUIFix26To35.AddWidgetForBoxCollider(tempGameObject0);
                        }
                        
                        // Names are the star digit, then isFightingStatus, then
                        // isCombatBattleStatus. Example: starLV 1, fighting, not in combat, sid 6
                        // gives "soldierList_3_1_0_6". A starLV outside 1 to 4 keeps the prefix
                        // from the top of the loop.
                        if (sdata.starLV == 4)
                        {
                            boxColliderName = "soldierList_" + 0 + "_" + isFightingStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 3)
                        {
                            boxColliderName = "soldierList_" + 1 + "_" + isFightingStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 2)
                        {
                            boxColliderName = "soldierList_" + 2 + "_" + isFightingStatus + "_" + isCombatBattleStatus + "_";
                        }
                        else if (sdata.starLV == 1)
                        {
                            boxColliderName = "soldierList_" + 3 + "_" + isFightingStatus + "_" + isCombatBattleStatus + "_";
                        }

                        // Unlike the other modes, Accompany never applies the gold frame, and it
                        // adds icons before the drag component. The fourth argument is 1 for
                        // training-only and idle soldiers and 0 otherwise.
                        if (sdata.isFighting && sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isFighting && !sdata.istrain)
                        {
                            GameObject tempGameObject1 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            allSoldierView.AddImage(tempGameObject1, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject1.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject1, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (!sdata.isFighting && sdata.istrain)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else if (sdata.isCombat)
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0, 0);
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    case SHOW_TYPE.UseExp:
                        // UseExp repeats the AllSoldier naming and decoration for selected and
                        // unselected soldiers, without the selectDelect toggle or the tutorial
                        // markers. Example: unselected, fighting, starLV 2, sid 17 gives
                        // "soldierList_0_0_0_2_17", with _0 appended to the name.
                        if (gameStatus.soldierId == sdata.sid)
                        {
                            boxColliderName = "soldierList_0_" + 0 + "_3_";
                            if (sdata.isCombat)
                            {
                                // As in AllSoldier mode, only the selected soldier's combat state
                                // moves the first group to 2, and a later training or fighting
                                // flag resets it to 0.
                                boxColliderName = "soldierList_2_" + 0 + "_2_";
                            }
                            if (sdata.istrain)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_1_";
                            }
                            if (sdata.isFighting)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_0_";
                            }
                            if (sdata.starLV == 4)
                            {
                                boxColliderName += "0_";
                            }
                            else if (sdata.starLV == 3)
                            {
                                boxColliderName += "1_";
                            }
                            else if (sdata.starLV == 2)
                            {
                                boxColliderName += "2_";
                            }
                            else if (sdata.starLV == 1)
                            {
                                boxColliderName += "3_";
                            }
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 0, 0,0);
                            tempGameObject0.name = tempGameObject0.name + "_" + 1;
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        else
                        {
                            boxColliderName = "soldierList_0_" + 0 + "_3_";
                            if (sdata.isCombat)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_2_";
                            }
                            if (sdata.istrain)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_1_";
                            }
                            if (sdata.isFighting)
                            {
                                boxColliderName = "soldierList_0_" + 0 + "_0_";
                            }
                            if (sdata.starLV == 4)
                            {
                                boxColliderName += "0_";
                            }
                            else if (sdata.starLV == 3)
                            {
                                boxColliderName += "1_";
                            }
                            else if (sdata.starLV == 2)
                            {
                                boxColliderName += "2_";
                            }
                            else if (sdata.starLV == 1)
                            {
                                boxColliderName += "3_";
                            }
                            GameObject tempGameObject0 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                            tempGameObject0.name = tempGameObject0.name + "_" + 0;
                            if (myInfo.Soldiers.Count > 5)
                            {
                                tempGameObject0.AddComponent<UIDragScrollView>();
                            }
                            if (sdata.isFighting && sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isFighting && !sdata.istrain)
                            {
                                UISprite[] sprites0 = tempGameObject0.GetComponentsInChildren<UISprite>();
                                foreach (UISprite i in sprites0)
                                {
                                    if (i.name.Equals("bg"))
                                    {
                                        i.spriteName = "goldrect";
                                        i.color = Color.yellow;
                                    }
                                }
                                allSoldierView.AddImage(tempGameObject0, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (!sdata.isFighting && sdata.istrain)
                            {
                                allSoldierView.AddImage(tempGameObject0, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            else if (sdata.isCombat)
                            {
                                allSoldierView.AddImage(tempGameObject0, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            }
                            allSoldierView.AddBoxCollider(tempGameObject0, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));
                        }
                        break;
                    case SHOW_TYPE.Upequipment:
                        // Upequipment hides selectDelect and the StarButton, JobButton and
                        // PropertyButton image buttons. This runs once per listed soldier, so if
                        // no soldier passes the job filter the buttons keep whatever visibility
                        // they had.
                        selectDelect.gameObject.SetActive(false);
                        allSoldierView.getImageButton("StarButton").gameObject.SetActive(false);
                        allSoldierView.getImageButton("JobButton").gameObject.SetActive(false);
                        allSoldierView.getImageButton("PropertyButton").gameObject.SetActive(false);
                        // Naming matches the unselected AllSoldier path. Every row uses argument 1
                        // and the _0 suffix, since this mode does not single out a selected
                        // soldier.
                        boxColliderName = "soldierList_0_" + 0 + "_3_";
                        if (sdata.isCombat)
                        {
                            boxColliderName = "soldierList_0_" + 0 + "_2_";
                        }
                        if (sdata.istrain)
                        {
                            boxColliderName = "soldierList_0_" + 0 + "_1_";
                        }
                        if (sdata.isFighting)
                        {
                            boxColliderName = "soldierList_0_" + 0 + "_0_";
                        }
                        if (sdata.starLV == 4)
                        {
                            boxColliderName += "0_";
                        }
                        else if (sdata.starLV == 3)
                        {
                            boxColliderName += "1_";
                        }
                        else if (sdata.starLV == 2)
                        {
                            boxColliderName += "2_";
                        }
                        else if (sdata.starLV == 1)
                        {
                            boxColliderName += "3_";
                        }
                        GameObject tempGameObject2 = drawSoldierInfo(soldierListg, boxColliderName + sdata.sid, sdata, 1, 0,0);
                        tempGameObject2.name = tempGameObject2.name + "_" + 0;
                        if (myInfo.Soldiers.Count > 5)
                        {
                            tempGameObject2.AddComponent<UIDragScrollView>();
                        }
                        if (sdata.isFighting && sdata.istrain)
                        {
                            UISprite[] sprites0 = tempGameObject2.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            allSoldierView.AddImage(tempGameObject2, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject2, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                        }
                        else if (sdata.isCombat && sdata.istrain)
                        {
                            allSoldierView.AddImage(tempGameObject2, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                            allSoldierView.AddImage(tempGameObject2, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 15, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                        }
                        else if (sdata.isFighting && !sdata.istrain)
                        {

                            UISprite[] sprites0 = tempGameObject2.GetComponentsInChildren<UISprite>();
                            foreach (UISprite i in sprites0)
                            {
                                if (i.name.Equals("bg"))
                                {
                                    i.spriteName = "goldrect";
                                    i.color = Color.yellow;
                                }
                            }
                            allSoldierView.AddImage(tempGameObject2, "fighticon", "soldierAtlas", "fighticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                        }
                        else if (!sdata.isFighting && sdata.istrain)
                        {
                            allSoldierView.AddImage(tempGameObject2, "trainicon", "soldierAtlas", "trainicon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                        }
                        else if (sdata.isCombat)
                        {
                            allSoldierView.AddImage(tempGameObject2, "combaticon", "soldierAtlas", "combaticon", new Vector3(-75, 40, 0), new Vector3(24, 24, 1), UISprite.Type.Sliced);
                        }
                        allSoldierView.AddBoxCollider(tempGameObject2, new Vector3(0, 0, -1), new Vector3(190, 140, allSoldierView.getBoxColliderZValue()));

                        break;
                }
            }//foreach
            
            // After all rows exist, the grid inside listDragPanel is positioned at x -289, with y
            // from AllSoldierListMediatorPosY and z -3. This runs once after the loop rather than
            // once per row.
            NGUIFix26To35.SetGridPositon(listDragPanel, soldierGrid, new Vector3(-289f, NGUIFix26To35.AllSoldierListMediatorPosY(), -3));

            // The flag is set at the end of every call, whatever the mode and even when no row was
            // drawn.
            gameStatus.IsTrainbutpress = true;
        }
    }
}
