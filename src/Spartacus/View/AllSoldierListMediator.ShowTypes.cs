/*
 * Decides, for one soldier, whether the experience it still needs to reach the player's level
 * exceeds a threshold chosen by the current list mode. As a side effect, it stores that soldier's
 * id in the shared game status. The SHOW_TYPE enum names the list modes that
 * gameStatus.ShowSoldierType selects between.
 */
using UnityEngine;
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;



namespace Assets.valdaren.Spartacus.View
{
    ///展示所有武将列表
	public partial class AllSoldierListMediator : ValdarenMediator
	{
		
		
		/// <summary>
		/// Only UseExp and Train can make JudgeGhostUpgrade return true; every other mode returns
		/// false there.
		/// </summary>
		public enum SHOW_TYPE{Train,Formation,AllSoldier,BreakthroughSoldier,BreakthroughSoldierList,Accompany,HolyStoneSoldier,DelectSoldier,InheritSoldier,InheritSoldierNext,UseExp,Upequipment};//>>~~展示武将列表
		///说明：根据武将ID进行升级判断
		///参数：
		///ID:武将ID
		///返回：
		public  bool JudgeGhostUpgrade(int ID)
		{
		gameStatus.soldierId=ID;
		
			// Soldiers above the player's level skip the sum and return false.
			if(myInfo.Soldiers[gameStatus.soldierId].level<= myInfo.Level){
				byte i = (byte)myInfo.Soldiers[gameStatus.soldierId].level;
				
                // Sums what the soldier still needs: the rest of its current level plus every
                // table entry up to the player's level; a level 3 soldier with 100 exp under a
                // level 5 player gives SoldierExp[3] - 100 + SoldierExp[4] + SoldierExp[5].
                temp = Configration.SoldierExp[myInfo.Soldiers[gameStatus.soldierId].level] - myInfo.Soldiers[gameStatus.soldierId].exp;
				//计算出升一级所得到的经验，计算升级还需要的经验
				while (i + 1 <= myInfo.Level)
				{
                    temp += Configration.SoldierExp[(byte)(i + 1)];
					Debug.LogWarning("s###lllllll##ss" + temp);
					i = (byte)(i + 1);
				}
                switch (gameStatus.ShowSoldierType)
                {
                    case SHOW_TYPE.UseExp:
                        if (myInfo.Equipments[gameStatus.EquipId].configId == 690)
                        {
                            if (temp > 30000) { return true; }
                        }
                        else if (myInfo.Equipments[gameStatus.EquipId].configId == 691)
                        {  if (temp > 70000) { return true; }
                        }
                        else if (myInfo.Equipments[gameStatus.EquipId].configId == 692)
                        {if(temp>100000){return true; }
                        }
						// This chain starts a fresh if rather than an else, so both chains are
						// checked, but each config id matches at most one branch; a match returns
						// true only when temp exceeds that item's threshold, and otherwise control
						// falls through to false.
						if (myInfo.Equipments[gameStatus.EquipId].configId == 820)
                        {
                            if (temp > 500) { return true; }
                        }
                        else if (myInfo.Equipments[gameStatus.EquipId].configId == 821)
                        {
                            if (temp > 2500) { return true; }
                        }
                        else if (myInfo.Equipments[gameStatus.EquipId].configId == 822)
                        {
                            if (temp > 9000) { return true; }
                        }
                        break;
					case SHOW_TYPE.Train:
                        // The Train threshold is the trainexp entry at index (level - 1) * 4,
                        // scaled by the player's VIP factor and truncated to int; a level 2
                        // soldier uses trainexp[4].
                        if (temp > (int)(Configration.trainexp[(myInfo.Soldiers[gameStatus.soldierId].level - 1) * 4] * vipTrainExp[myInfo.Vip]))
						{  return true;}
						break;
				}
			}
			return false;
		}
		///0:第一版  1:第二版
		public enum Amend_Show{ TheFirstEdition,TheSecondEdition}
	}
}
