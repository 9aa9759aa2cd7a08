/*
 * Builds the filtered, sorted soldier list for the all-soldiers view and keeps a ring pulsing.
 * showChangeList clears the old list items, then walks myInfo.Soldiers twice. The first pass
 * counts matches to size two parallel arrays, and the second fills them with a sort value from
 * getSortNum and the soldier's sid. In delete mode (isdelect), only idle, unequipped soldiers
 * qualify, and they are sorted ascending instead of descending. isshowLabel and delectIndex carry
 * results between these steps. OnObjectTweenOver flips ringtype, so each finished tween starts the
 * opposite one.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View {
	public partial class AllSoldierListMediator : ValdarenMediator {

		/// <summary>
		/// Maps the sort type to the value soldiers are ordered by: 1 uses the computed combat
		/// number, and 2 to 6 read property slots 0, 2, 3, 6 and 7. Any other type gives 0, so
		/// every soldier ties.
		/// </summary>
		private int getSortNum(byte type, SoldierData sdata) {
			int num = 0;
			if (type==1) {
				num = Configration.getCombatNum(sdata);
			}else if (type==2) {
				num = sdata.property [0];
			}else if (type==3) {
				num = sdata.property [2];
			}else if (type==4) {
				num = sdata.property [3];
			}else if (type==5) {
				num = sdata.property [6];
			}else if (type==6) {
				num = sdata.property [7];
			}
			return num;


		}

		private void showChangeList(byte type,byte starType,byte jobType) {
			// Stopping a running SpringPanel keeps it from moving the grid while its contents are
			// rebuilt and repositioned at the end.
			if (soldierListg.GetComponent<SpringPanel>()!=null) {
				soldierListg.GetComponent<SpringPanel> ().enabled = false;
			}
			BoxCollider[] bcoll=soldierListg.GetComponentsInChildren<BoxCollider> ();
			// Old list items are found by their BoxCollider, and detaching each one removes it
			// from the grid at once, since Destroy only takes effect at the end of the frame.
			foreach (var item in bcoll) {
				item.transform.parent = null;
				GameObject.Destroy (item.gameObject);
			}
			int index = 0;
			int tempIndex = 0;
			int tempDelectCount = 0;
			// Both arrays start as null, so that when no soldier matches a filter the display step
			// below is skipped entirely.
			soldierList=null;
			soldierKeyList=null;
			// Counting pass that sizes the arrays. A starType or jobType of 0 means no filter.
			// jobType is one higher than soldier.job, so jobType 3 selects job 2, while starType
			// is compared to starLV directly.
			if (isdelect) {

				foreach (var item in myInfo.Soldiers) {
					SoldierData soldier = myInfo.Soldiers [item.Key];
					byte haveequip = 0;
					if (starType==0&&jobType==0) {
						
						if (soldier == null) {
							continue;
						}
						// Delete mode admits only soldiers that are not fighting, training or in
						// combat and whose equipment slots are all 0.
						if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
							continue;
						}
						for (int i = 0; i < soldier.equipments.Length; i++) {
							if (soldier.equipments [i] != 0) {
								haveequip = 1;
								break;
							}

						}
						if (haveequip == 1) {
							continue;
						}
					tempDelectCount++;
					}else if (starType==0&&jobType>0) {
						if (soldier != null && soldier.job==jobType-1) {
							
							if (soldier == null) {
								continue;
							}
							if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
								continue;
							}
							for (int i = 0; i < soldier.equipments.Length; i++) {
								if (soldier.equipments [i] != 0) {
									haveequip = 1;
									break;
								}

							}
							if (haveequip == 1) {
								continue;
							}
						tempDelectCount++;
						}else{
							continue;
						}
					}
					else if (starType>0&&jobType==0) {
						if (soldier != null && soldier.starLV==starType) {
							
							if (soldier == null) {
								continue;
							}
							if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
								continue;
							}
							for (int i = 0; i < soldier.equipments.Length; i++) {
								if (soldier.equipments [i] != 0) {
									haveequip = 1;
									break;
								}

							}
							if (haveequip == 1) {
								continue;
							}
						tempDelectCount++;
						}
						else{
							continue;
						}
					}else if (starType>0&&jobType>0) {
						if (soldier != null && soldier.starLV==starType&&soldier.job==jobType-1) {
							
							if (soldier == null) {
								continue;
							}
							if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
								continue;
							}
							for (int i = 0; i < soldier.equipments.Length; i++) {
								if (soldier.equipments [i] != 0) {
									haveequip = 1;
									break;
								}

							}
							if (haveequip == 1) {
								continue;
							}
						tempDelectCount++;
						}else{
							continue;
						}
					}
				}

				if (tempDelectCount==0) {
					isshowLabel = true;
				}

				// delectIndex becomes the number of removable soldiers under the current filter.
				delectIndex = tempDelectCount;
				
				soldierList = new int[tempDelectCount];
				soldierKeyList = new int[tempDelectCount];
				Debug.Log ("tempDelectCount ="+tempDelectCount);
			}else{
				bool isDisplayAll = false;
				// With no filter, the arrays take the full soldier count, and the empty-list label
				// stays hidden even when that count is 0.
				if (starType==0&&jobType==0) {
					isDisplayAll = true;
					soldierList = new int[myInfo.Soldiers.Count];
					soldierKeyList = new int[myInfo.Soldiers.Count];
				}else if (starType==0&&jobType>0) {
					foreach (var item in myInfo.Soldiers) {
						SoldierData soldier = myInfo.Soldiers [item.Key];
						if (soldier.job==jobType-1) {
							tempIndex++;
						}else{
							continue;
						}
					}
				}else if (starType>0&&jobType==0) {
					foreach (var item in myInfo.Soldiers) {
						SoldierData soldier = myInfo.Soldiers [item.Key];
						if (soldier.starLV==starType) {
							tempIndex++;
						}else{
							continue;
						}
					}
				}
				else if (starType>0&&jobType>0) {
					foreach (var item in myInfo.Soldiers) {
						SoldierData soldier = myInfo.Soldiers [item.Key];
						if (soldier.starLV==starType&&soldier.job==jobType-1) {
							tempIndex++;
						}else{
							continue;
						}
					}
				}

				if (isDisplayAll) {
					isshowLabel = false;
				}else{
					// When a filter matches nobody, the arrays stay null and the label is flagged
					// for showing.
					if (tempIndex>0) {
						soldierList = new int[tempIndex];
						soldierKeyList = new int[tempIndex];
					}else{
						isshowLabel = true;
					}
				}
				
			}
			// Fill pass, which must reject exactly what the counting pass rejected so that index
			// stays within the array length. soldierList[i] and soldierKeyList[i] describe the
			// same soldier.
			foreach (var item in myInfo.Soldiers) {
				SoldierData soldier = myInfo.Soldiers [item.Key];
				//============================判断类型
				if (isdelect) {
					byte haveequip = 0;
					if (soldier == null) {
						continue;
					}
					if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
						continue;
					}
					for (int i = 0; i < soldier.equipments.Length; i++) {
						if (soldier.equipments [i] != 0) {
							haveequip = 1;
							break;
						}

					}
					if (haveequip == 1) {
						continue;
					}
				}
				if (starType==0&&jobType==0) {
					soldierList [index] = getSortNum (type, soldier);
					soldierKeyList [index] = soldier.sid;
					index++;
				}else if (starType==0&&jobType>0) {
					if (soldier.job==jobType-1) {
						soldierList [index] = getSortNum (type, soldier);
						soldierKeyList [index] = soldier.sid;
						index++;
					}else{
						continue;
					}
				}
				else if (starType>0&&jobType==0) {
					if (soldier.starLV==starType) {
						soldierList [index] = getSortNum (type, soldier);
						soldierKeyList [index] = soldier.sid;
						index++;
					}
					else{
						continue;
					}
				}
				else if (starType>0&&jobType>0) {
					if (soldier.starLV==starType&&soldier.job==jobType-1) {
						soldierList [index] = getSortNum (type, soldier);
						soldierKeyList [index] = soldier.sid;
						index++;
					}
					else{
						continue;
					}
				}
			}
			if (soldierKeyList!=null&&soldierList!=null) {
				
				if (isdelect) {
					// soldierSort returns the sids reordered by their values, lowest first in
					// delete mode and highest first otherwise. Each position i goes to showAllType
					// with the soldier looked up by sid.
					soldierKeyList = Configration.soldierSort (soldierList,Configration.SortType.ASC, soldierKeyList);
					Debug.Log (" soldierKeyList.Length = "+soldierKeyList.Length);
					for (int i = 0; i < soldierKeyList.Length; i++) {
						Debug.Log ("soldierKeyList[i] ="+soldierKeyList[i]);
						SoldierData soldier = myInfo.Soldiers [soldierKeyList [i]];
						showAllType (type, i, soldier);
					}
				}else {
					soldierKeyList = Configration.soldierSort (soldierList,Configration.SortType.DESC, soldierKeyList);
					Debug.Log (" soldierKeyList.Length = "+soldierKeyList.Length);
					for (int i = 0; i < soldierKeyList.Length; i++) {
						Debug.Log ("soldierKeyList[i] ="+soldierKeyList[i]);
						SoldierData soldier = myInfo.Soldiers [soldierKeyList [i]];
						showAllType (type, i, soldier);
					}
				}
			}
			// isshowLabel is cleared after use, so the next call starts from false unless
			// something sets it again.
			if (isshowLabel) {
				isshowLabel = false;
				jumpChurchLabel.gameObject.SetActive (true);
				jumpChurchButton.gameObject.SetActive (true);
			}else{
				jumpChurchLabel.gameObject.SetActive (false);
				jumpChurchButton.gameObject.SetActive (false);
			}

			// The grid is placed at x -289 and z -3, with y taken from AllSoldierListMediatorPosY.
			NGUIFix26To35.SetGridPositon(listDragPanel, soldierGrid, new Vector3(-289, NGUIFix26To35.AllSoldierListMediatorPosY(), -3));
		}
		/// <summary>
		/// Adds one to delectIndex for each non-null soldier that is idle and unequipped.
		/// delectIndex is not reset first, so the count adds to its current value.
		/// </summary>
		private void chickDelect() {

			foreach (var item in myInfo.Soldiers) {
				SoldierData soldier = myInfo.Soldiers [item.Key];
				byte haveequip = 0;
				Debug.Log ("soldier.Key ="+item.Key);
				if (soldier == null) {
				}else{
					if (soldier.isFighting ||soldier.istrain||soldier.isCombat) {
						continue;
					}
					for (int i = 0; i < soldier.equipments.Length; i++) {
						if (soldier.equipments [i] != 0) {
							haveequip = 1;
							break;
						}

					}
					if (haveequip == 1) {
						continue;
					}
					delectIndex++;
				}
			}
		}


		/// <summary>
		/// Only the object named "ringg" is handled. Each finished tween queues the opposite one,
		/// so the ring alternates between 1.3x at full alpha and 0.8x at alpha 150. A ringtype
		/// other than 1 or 2 ends the loop.
		/// </summary>
		public override void OnObjectTweenOver(GameObject obj)
		{			
			base.OnObjectTweenOver (obj);
			switch (obj.name) {
			case "ringg":
				{
					if (ringg!=null) {
						
					
					if (ringtype==1) {
						//向大缩小
						addScaleAndColorTween (ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 1.3f, new Color32 (255, 255, 255, 255));
						startTween (true);
						ringtype = 2;
					} else if (ringtype==2) {
						//向小缩小
						addScaleAndColorTween (ringg, UITweener.Method.EaseInOut, 0.8f, Vector3.one * 0.8f, new Color32 (255, 255, 255, 150));
						startTween (true);
						ringtype = 1;
					}
				}
				}
				break;

		}

		}
	}
}
