/*
 * Runs a turn-based battle between two sides, one soldier's turn per nextRound call, and records
 * each turn in a Behavior object for the view layer. The constructor sorts the given soldiers into
 * per-side lists and into two grids indexed by column and row. Each nextRound call checks for a
 * winner and starts a new round once every soldier in playerlist has taken a turn. It then lets
 * the soldier with the highest delay act. A turn picks a skill or a normal attack, resolves
 * targets and splash from grid positions, and applies buffs and hits, which change life, delay and
 * buff state on the shared SoldierData objects. Every random outcome in this code comes from one
 * seeded generator, so results depend on the exact number and order of getRandom calls.
 */
using System;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;


namespace Assets.valdaren.Spartacus.impl{
 	public class Fight{
     	    //我方
         	private const int MY_TEAM = 0; 
     
     	    //敌方
     	    private const int ENEMY_TEAM = 1; 
     
         	/// <summary>
         	/// Record of the turn being resolved. nextRound replaces it on every call, so
         	/// formation-skill hits from RoundStart land in the same record as the turn that
         	/// follows them.
         	/// </summary>
         	public Behavior beh;
         	private GameStatusVO gameStatus;
           	private IFacade facade;    

        	public List<SoldierData> playerlist = new List<SoldierData>();                 //全部计算列表
        	public List<SoldierData> friendlyforces = new List<SoldierData>();             //我方全部角色
        	public List<SoldierData> hostileforces = new List<SoldierData>();              //对方全部角色
        	public List<SoldierData> waitplayerlist = new List<SoldierData>();             //等待战斗角色
        	/// <summary>
        	/// -1 while the fight is running; nextRound sets it to 0 or 1 once an end condition is
        	/// met, and after that no more turns are run.
        	/// </summary>
        	public sbyte winside = -1;
        	/// <summary>
        	/// Grids are indexed [column][row], where column = position % horizontalNum and row =
        	/// position / horizontalNum. Lower row indexes count as "in front" for distance checks
        	/// and range shapes.
        	/// </summary>
        	SoldierData[][] player1 = new SoldierData[Configration.horizontalNum][];//我方
        	SoldierData[][] player2 = new SoldierData[Configration.horizontalNum][];//对方
         	/// <summary>
         	/// Count of living soldiers per side, indexed by side (0 or 1). It is decremented only
         	/// when a soldier is finally marked dead, and nextRound ends the fight when an entry
         	/// reaches zero.
         	/// </summary>
         	private int[] soldier_count = new int[2];
         	/// <summary>
         	/// Percentage multiplier: getDmg scales damage dealt by side-0 attackers by it, and
         	/// buffDmg scales buff-18 damage taken by side-1 soldiers. A value of 100 leaves damage
         	/// unchanged.
         	/// </summary>
         	private int multipleDmg;        //副本倍数
         	private int round;              //战斗回合
         	private SoldierData curSoldier; //当前角色
         	
        	/// <summary>
        	/// State of the random generator. It is overwritten by scand in the constructor and
        	/// advanced by every rand call.
        	/// </summary>
        	long r = 100;                 //战斗随机种
        
        	/// <summary>
        	/// Damage of the most recent hit computed in act_run. It is overwritten on every hit
        	/// where the target is still alive.
        	/// </summary>
        	public int damage = 0; 
        	public string texthp;
        	int currentDrtimes = 0;//debugrange 记录

        	
        	/// <summary>
        	/// Builds the battle state from the roster. Each soldier's side must be 0 or 1, because
        	/// soldier_count has two entries, and each position must fall inside the grid.
        	/// </summary>
        	public Fight(List<SoldierData> players,long seed,int multipleDmg)
            {
            	this.multipleDmg = multipleDmg;
            	facade = Facade.Instance;
            	gameStatus = facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            	
                // Seeding comes first so that all later getRandom calls follow from the given
                // seed.
                scand(seed);
                //初始化数据内存
                for (int i = 0; i < Configration.horizontalNum; i++)
                {
                    // Every column gets a full array of verticalNum rows; empty cells stay null,
                    // and all grid scans skip null cells.
                    player1[i] = new SoldierData[Configration.verticalNum];
                    player2[i] = new SoldierData[Configration.verticalNum];
                }
                
                for (int i = 0; i < players.Count; i++)
                {
                    SoldierData soldierda = players[i];
                    
                    // Soldiers start in waitplayerlist, not playerlist, so the first nextRound
                    // call finds playerlist empty, moves everyone over and starts round 1.
                    waitplayerlist.Add(soldierda);
                    if (soldierda.side == MY_TEAM)
                        friendlyforces.Add(soldierda);
                    else
                        hostileforces.Add(soldierda);
                        
                    // The initial turn order comes from property[1]. SortList runs highest delay
                    // first, so a soldier with property[1] of 300 acts before one with 200.
                    soldierda.delay = soldierda.property[1] ;
                    
                    
                    soldierda.ShowLife = soldierda.life;
                    soldierda.nextAction = -1;
                    byte side = soldierda.side;
                    sbyte position = soldierda.position;
                    soldier_count[side]++;
                    // Places the soldier in its side's grid. For example, with a horizontalNum of
                    // 3, position 7 goes to column 1 (7 % 3) and row 2 (7 / 3).
                    if (side == MY_TEAM)
                        player1[position % Configration.horizontalNum][position / Configration.horizontalNum] = soldierda;
                    else
                        player2[position % Configration.horizontalNum][position / Configration.horizontalNum] = soldierda;
                    
                }
            }
        //前排英雄距离
        private int getdistance(SoldierData[] player, int index)
        {
            // Counts the living soldiers in rows 0 to index-1 of one column, so the result is the
            // number of living units in front of that row. For example, a column holding [alive,
            // dead, alive, X] gives 2 for index 3.
            int result = 0;
            if (index == 0)
                return 0;
            for (int i = index - 1; i >= 0; i--)
            {
                if (player[i] != null && player[i].life > 0)
                    result++;
            }
            return result;
        }
        //选择目标
        private SoldierData getdest(SoldierData[][] player, int distance, Boolean chooseFirst = false, int col = 0)
        {
            // Picks one living target from the opposing grid. distance is the attack range after
            // subtracting the living allies in front of the attacker, so a value of zero or less
            // means nothing can be reached and null is returned.
            if (distance <= 0)
                return null;
            
            List<SoldierData> destlist = new List<SoldierData>();
            if (chooseFirst)   //普通攻击
            {
                // For normal attacks the attacker's own column is scanned first. The first living
                // soldier found has no living soldier before it, so its count is 0 and it is
                // returned directly, with no random draw, whenever that column has anyone alive.
                for (int i = 0; i < player[col].Length; i++)
                {
                    if (player[col][i] != null && player[col][i].life > 0)
                    {
                        int ds = getdistance(player[col], i);//前排英雄距离
                        if (ds < distance)// 英雄距离必须小于攻击距离 所以 必须用小于
                            return player[col][i];
                    }
                }
                
                // Used only when the attacker's column is empty of living soldiers. It walks rows
                // from the front and collects every reachable soldier in the first row that has
                // any, then picks one of them at random.
                for (int row = 0; row < Configration.verticalNum; row++)
                {
                    for (int j = 0; j < player.Length; j++)
                    {
                        for (int i = 0; i < player[j].Length; i++)
                        {
                            if (player[j][i] != null && player[j][i].life > 0 && i == row)
                            {
                                int ds = getdistance(player[j], i);//前排英雄距离
                                if (ds < distance)// 英雄距离必须小于攻击距离 所以 必须用小于
                                    destlist.Add(player[j][i]);
                            }
                        }
                    }
                    if (destlist.Count > 0)
                        break;

                }

            }
            else								 //技能
            {
                // Skill targeting considers every living soldier on the grid whose count of living
                // soldiers in front is below the reach, with no preference for rows.
                for (int j = 0; j < player.Length; j++)
                {
                    for (int i = 0; i < player[j].Length; i++)
                    {
                        if (player[j][i] != null && player[j][i].life > 0)
                        {
                            int ds = getdistance(player[j], i);//前排英雄距离
                            if (ds < distance)// 英雄距离必须小于攻击距离 所以 必须用小于
                                destlist.Add(player[j][i]);
                        }
                    }
                }
            }
            if (destlist.Count == 0)
                return null;
            // This draw advances the generator only when there is at least one candidate; an empty
            // list returns before any random number is used.
            return destlist[getRandom(destlist.Count,"getdest 73")];
        }
        
       
        private int ComparePlayerDelay(SoldierData soldier, SoldierData soldier2)
        {
            // Returns -1, 0 or 1 by the sign of the difference in delay, so the soldier with the
            // lower delay sorts first under this comparison.
            int val = soldier.delay - soldier2.delay;

            if (val == 0)
			    return 0;
		
            if (val < 0)
			    return -1;

		    return 1;
        }
        
        //冒泡排序
        private void SortList()
        {
            // Sorts playerlist in descending order of delay by swapping whenever the earlier
            // element's delay is less than or equal to the later one's. For example, [5, 9, 7]
            // becomes [9, 5, 7] and then [9, 7, 5]. Equal delays are also swapped, which sets the
            // order between ties. The RemoveAt and Insert pairs replace elements in place without
            // changing the list length.
            for (int i = 0; i < playerlist.Count; i++)
            {
                for (int j = i + 1; j < playerlist.Count; j++)
                {
                    

                    if (playerlist[i].delay <= playerlist[j].delay)
                    {
                        SoldierData pl = playerlist[j];
                        SoldierData pl2 = playerlist[i];
                  
                        playerlist.RemoveAt(i);
                        playerlist.Insert(i,pl);
                        playerlist.RemoveAt(j);
                        playerlist.Insert(j, pl2);
                    }
                }
            }

            string statusText = "GameStatus : ";
            for (int i = 0; i < playerlist.Count; i++)
            {
                statusText += playerlist[i].name + "-" + playerlist[i].fight_index + " hp "+playerlist[i].property[0] +" delay "+ playerlist[i].delay+" | ";
            }
        }
        private bool iscri(SoldierData soldier1, SoldierData soldier2)
        {
            // Crit chance is the attacker's property[5] minus the defender's property[9] raised by
            // the defender's buff 10 percent. For example, property[5] 30, property[9] 10 and buff
            // 10 at 50 give suckrate 15 and rate 15. When that difference is zero or less, the
            // method returns before drawing, so no random number is used.
            int suckrate = soldier2.property[9];
            suckrate = suckrate + suckrate * soldier2.buff_value[10] / 100;
            if (soldier1.property[5] - suckrate <= 0)//如果 吸益值 比 暴击值高 则不会暴击
                return false;

            int rate = soldier1.property[5] - suckrate;

            // The attacker's buff 19 adds to the chance only when the defender has both buff 19
            // and buff 20 active.
            int extrarate = (soldier2.buff_value[19] > 0 && soldier2.buff_value[20] > 0) ? soldier1.buff_value[19] : 0;

            // The roll is 0 to 99 and the test is "less than or equal", so a rate of 15 crits on
            // 16 of the 100 values.
            int r = getRandom(100, "iscri");
                
                //R(100) + value
     
            return r <= rate + extrarate;
        }

        private bool isact(SoldierData soldier1, SoldierData soldier2)
        {
            // Hit chance is property[4] of the attacker divided by the sum of that and the
            // defender's property[8], as a whole percent. For example, 60 and 40 give 60, and
            // rolls 0 to 60 hit, which is 61 of the 100 values. The sum must be non-zero.
            int rate = soldier1.property[4] * 100 / (soldier1.property[4] + soldier2.property[8]);

            return getRandom(100, "isact 107") <= rate;
        }
        
        private void getDelay()
        {
            // Sets curSoldier's delay, not that of a passed soldier, so nextRound must assign
            // curSoldier before any turn logic calls this.
            int delay = 0;
            int addvalue = curSoldier.delay;

            delay = curSoldier.property[1];

            if (curSoldier.nextAction == -1)
            {
                // Normal attack: the base property[1] is cut by buff 0 percent. For example, 200
                // with buff 0 at 25 gives 150.
                delay = delay - delay * curSoldier.buff_value[0] / 100;
            }
            else
            {
                // Skill: the skill's delay percent scales the base, and then buff 24 and equipment
                // 24 add percentages of that scaled value. For example, base 200 with a skill
                // delay of 150 gives 300, and buff 24 at 10 raises it to 330.
                int dayValue = Configration.skillDict[curSoldier.nextAction].delay * delay / 100;
                delay = dayValue;
                delay += dayValue * curSoldier.buff_value[24] / 100;
                delay += dayValue * (curSoldier.equipment_property[24]) / 100;
            }
            curSoldier.delay = delay;
        }

        List<SoldierData> getdests(SoldierData soldier)
        {
            
            // Resolves the full target list for soldier.nextAction. act_dest chooses the primary
            // target: 0 for own side, 1 for the enemy and 2 for self. act_type then adds splash
            // targets from the grid of that primary target's side. A nextAction of -1 is a normal
            // attack with no splash.
            List<SoldierData> listdest = new List<SoldierData>(); //目标列表
            
            SoldierData dest = null;
            
            if (soldier.nextAction >= 0)
            {
                int rangetype = Configration.skillDict[soldier.nextAction].act_type; //攻击范围

                switch (Configration.skillDict[soldier.nextAction].act_dest)
                {
                    //目标 己方
                    case 0:

                        SkillConfigData skillconfig = Configration.skillsConfig[soldier.nextAction];

                        List<SoldierData> soldierlist = soldier.side == MY_TEAM ? friendlyforces : hostileforces;
                        
                        // For skill config type 2 the ally with the largest missing life (maxHp -
                        // life) is chosen, and ties keep the earlier one. When every ally is at
                        // full life, no difference exceeds 0, dest stays null and the list ends up
                        // empty.
                        if(skillconfig.type == 2){
                            int minLife = 0;
                            int tempa = 0;
                            foreach (SoldierData sd in soldierlist)
                            {
                                tempa = (sd.maxHp - sd.life);
                                if(minLife < tempa)
                                {
                                    minLife = tempa;
                                    dest = sd;
                                }
                            }
                        }else{
                            // Random ally pick. Each retry draws again while the pick's side
                            // differs from the caster's, for at most 20 extra draws. Every draw
                            // advances the shared generator.
                            dest = soldierlist[getRandom(soldierlist.Count,"getdests 185")];

                            for (int i = 0; soldier.side != dest.side && i < 20; i++)
                                dest = soldierlist[getRandom(soldierlist.Count,"187")];
                        }
                        
                        if (dest != null)
                        {
                            listdest.Add(dest);

                            if (soldier.side == MY_TEAM)
                                getDmgRange(dest, listdest, player1, rangetype);
                            else if (soldier.side == ENEMY_TEAM)
                                getDmgRange(dest, listdest, player2, rangetype);
                        }
                        break;
                    //目标敌方
                    case 1:
                        // The reach passed to getdest is the skill distance minus the living
                        // allies in front of the caster in its own column.
                        if (soldier.side == MY_TEAM)
                            dest = getdest(player2, Configration.skillDict[soldier.nextAction].distance - getdistance(player1[soldier.position % Configration.horizontalNum], (soldier.position / Configration.horizontalNum)));
                        else
                            dest = getdest(player1, Configration.skillDict[soldier.nextAction].distance - getdistance(player2[soldier.position % Configration.horizontalNum], (soldier.position / Configration.horizontalNum)));
                        if (dest != null)
                        {
                            listdest.Add(dest);

                            if (soldier.side == MY_TEAM)
                                getDmgRange(dest, listdest, player2, rangetype);
                            else if (soldier.side == ENEMY_TEAM)
                                getDmgRange(dest, listdest, player1, rangetype);

                        }
                        break;
                    //目标  自己
                    case 2:
                        // Self-targeted skills always have the caster as primary target, and
                        // splash comes from the caster's own grid.
                        listdest.Add(soldier);
                        


                        if (soldier.side == MY_TEAM)
                            getDmgRange(soldier, listdest, player1, rangetype);
                        else if (soldier.side == ENEMY_TEAM)
                            getDmgRange(soldier, listdest, player2, rangetype);
                        break;

                }

            }
            else
            {
                //普通攻击 
                if (soldier.side == MY_TEAM)
                    dest = getdest(player2, soldier.actdistance - getdistance(player1[soldier.position % Configration.horizontalNum], (soldier.position / Configration.horizontalNum)), true, soldier.position % Configration.horizontalNum);
                else
                    dest = getdest(player1, soldier.actdistance - getdistance(player2[soldier.position % Configration.horizontalNum], (soldier.position / Configration.horizontalNum)), true, soldier.position % Configration.horizontalNum);

                if (dest != null)
                    listdest.Add(dest);

            }

            // Callers always get a list, never null: no target yields an empty list.
            List<SoldierData> targets = listdest.Count > 0 ? listdest : null;
            if (targets == null)
                targets = new List<SoldierData>();
            List<SoldierView> destlistsoldier = new List<SoldierView>();
            foreach(SoldierData sd in targets){
                SoldierView sview = gameStatus.Soldiers[sd.fight_index]; 
                destlistsoldier.Add(sview);
            }
            
            SoldierSkill skill = null;

            if(soldier.nextAction >= 0)
                skill = Configration.skillDict[soldier.nextAction];

            // Publishes targets and skill on curSoldier's view. From getAct that is the acting
            // soldier. From RoundStart's formation skill it is the soldier from the previous turn,
            // or nothing happens before the first turn.
            if(curSoldier!=null){
                SoldierView sview = gameStatus.Soldiers[curSoldier.fight_index]; 
                sview.CurDamageTargetList = destlistsoldier;
                sview.CurAttackSkill = skill;
            }
            return targets;
        }


        public void scand(long v)
        {
            // Replaces the generator state, so the next rand call continues from v.
            r = v;
        }
        //rand* 16807L + 100
        public long rand()
        {
            // Each call computes r = (r * 16807 + 100) mod 2147483647. For example, seed 100 gives
            // 1680800. The product stays within long range because r is kept below the modulus.
            r = (r * 16807L + 100) % 2147483647L;
            return r;
        }
        
        public int getRandom(int a,string call)
        {
            // Returns a value from 0 to a-1. The absolute value covers negative remainders, which
            // occur when r is negative, for example after a negative seed. a must be non-zero.
            // Continuing the seed-100 example, getRandom(100) returns 1680800 % 100 = 0.
            int re = (int)Mathf.Abs(rand() % a);
            Debug.Log("Rand["+call+" ] result = "+re+ " a= "+a+" r= "+r );
            return re;
        }

        private void getDmgRange(SoldierData soldier,List<SoldierData> soldierlist,SoldierData[][] player,int type)
        {
            // Appends living soldiers around the given primary target to soldierlist by shape
            // type. The caller has already added the primary target, so each shape excludes that
            // cell. Types outside 1 to 9 add nothing.
            int col,row;
            switch (type)
            {
                //横列爆炸
                case 1:
                    // Type 1: the left and right neighbours in the same row, skipping any outside
                    // the grid.
                    row = soldier.position / Configration.horizontalNum;
                    for (int i = -1; i < 2; i += 2)
                    {
                        col = soldier.position % Configration.horizontalNum + i;
                        if (col < 0 || col >= Configration.horizontalNum)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //直列爆炸
                case 2:
                    // Type 2: the two cells behind the target in its column (row + 1 and row + 2),
                    // ignoring rows past the last one.
                    col = soldier.position % Configration.horizontalNum;
                    for (int i = 1; i < 3; i++)
                    {
                        row = soldier.position / Configration.horizontalNum + i;
                        if (row >= Configration.verticalNum)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //锲形爆炸
                case 3:
                    // Type 3: a wedge spreading with depth. For i of -1, 0 and 1, the column is
                    // col - j * i, so a target at column 2 row 0 covers columns 3, 2 and 1 in row
                    // 1, then 4, 2 and 0 in row 2, then 5, 2 and -1 in row 3. Out-of-grid cells
                    // are skipped.
                    for (int j = 1; j < 4; j++)
                    {
                        row = soldier.position / Configration.horizontalNum + j;
                        if (row >= Configration.verticalNum)
                            continue;
                        for (int i = -1; i < 2; i++)
                        {
                            col = soldier.position % Configration.horizontalNum - j * i;
                            if (col >= Configration.horizontalNum || col < 0)
                                continue;
                            if (player[col][row] == null)
                                continue;
                            if (player[col][row].life <= 0)
                                continue;
                            soldierlist.Add(player[col][row]);
                        }
                    }
                    break;
                //范型爆炸
                case 4:
                    // Type 4: the three cells in the row directly behind the target. It returns at
                    // once when the target is already in the last row.
                    row = soldier.position / Configration.horizontalNum + 1;
                    if (row >= Configration.verticalNum)
                        return;
                    for (int i = -1; i < 2; i++)
                    {
                        col = soldier.position % Configration.horizontalNum + i;
                        if (col >= Configration.horizontalNum || col < 0)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //横列全体
                case 5:
                    // Type 5: every other living soldier in the target's row.
                    row = soldier.position / Configration.horizontalNum;
                    for (int i = 0; i < Configration.horizontalNum; i++)
                    {
                        col = i;
                        if(player[col][row] == soldier)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //直列全体
                case 6:
                    // Type 6: every other living soldier in the target's column, front and back.
                    col = soldier.position % Configration.horizontalNum;
                    for (int i = 0; i < Configration.verticalNum; i++)
                    {
                        row = i;
                        if(player[col][row] == soldier)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //全体爆炸
                case 7:
                    // Type 7: the up to eight cells surrounding the target, clipped to the grid.
                    for (int i = -1; i < 2; i++)
                    {
                        for (int k = -1; k < 2; k++)
                        {
                            if (i == 0 && k == 0)
                                continue;
                            col = soldier.position % Configration.horizontalNum + i;
                            row = soldier.position / Configration.horizontalNum + k;
                            if (col >= Configration.horizontalNum || col < 0)
                                continue;
                            if (row >= Configration.verticalNum || row < 0)
                                continue;
                            if (player[col][row] == null)
                                continue;
                            if (player[col][row].life <= 0)
                                continue;
                            soldierlist.Add(player[col][row]);
                        }
                    }
                    break;
                //前排爆炸
                case 8:
                    // Type 8: only the single cell directly behind the target, because the loop
                    // runs once with i = 1.
                    col = soldier.position % Configration.horizontalNum;
                    for (int i = 1; i < 2; i++)
                    {
                        row = soldier.position / Configration.horizontalNum + i;
                        if (row >= Configration.verticalNum)
                            continue;
                        if (player[col][row] == null)
                            continue;
                        if (player[col][row].life <= 0)
                            continue;
                        soldierlist.Add(player[col][row]);
                    }
                    break;
                //全场
                case 9:
                    // Type 9: every living soldier on that grid except the primary target.
                    for (int j = 0; j < player.Length; j++)
                    {
                        for (int i = 0; i < player[j].Length; i++)
                        {
                            if (player[j][i] == null)
                                continue;
                            if (player[j][i].life <= 0)
                                continue;
                            if (player[j][i] != soldier)
                                soldierlist.Add(player[j][i]);

                        }
                    }
                    break;
                
            }
        }
 
        public int Round
        {
            get
            {
                return round;
            }
        }
        
        public void nextRound()
        {
            
            // End checks run before any turn. winside becomes 0 if side 0 has no living soldiers
            // or 15 rounds have been reached, and 1 if side 1 has none; the side-0 check is tested
            // first. round is incremented later in this method, so the call that starts round 15
            // still runs that round's first turn, and the next call ends the fight.
            if(winside == -1){
                if (soldier_count[0] == 0 || Round >= 15)
                {
                    winside = 0;
                    facade.SendNotification("SHOW_ALL_SOLDIER");
                    facade.SendNotification("SHOW_SCENE");
                }
                else if (soldier_count[1] == 0)
                {
                    winside = 1;
                    facade.SendNotification("SHOW_ALL_SOLDIER");
                    facade.SendNotification("SHOW_SCENE");
                    return;
                }
            }
            if (winside == -1)
            {
                // A fresh Behavior per call; getAct and RoundStart fill it, and the previous one
                // is dropped here.
                beh = new Behavior();

                

                // An empty playerlist means every soldier has taken a turn this round. Everyone is
                // moved back from waitplayerlist before RoundOver and RoundStart, because both
                // iterate playerlist. RoundOver is skipped at round 1 since no round has ended
                // yet.
                if (playerlist.Count == 0)
                {
                    round++;
                    
                    //播放回合变化动画
                    facade.SendNotification("NOTIFICATION_ROUND_CHANGED");
                    
                    playerlist.AddRange(waitplayerlist);
                    waitplayerlist.Clear();
                    if(round > 1){
                        RoundOver();
                    }
                    RoundStart();
                }
                // Sorting runs on every turn, not once per round, because hits can reset delays of
                // soldiers still waiting to act.
                SortList();

                //执行战斗
                SoldierData soldier = curSoldier = playerlist[0];
                
                // Moving the actor to waitplayerlist ensures it acts once per round, even if it is
                // dead or revived on this turn.
                playerlist.RemoveAt(0);
                waitplayerlist.Add(soldier);

                // A soldier at zero life spends its turn on the death check. Unless checkReLive
                // revives it, it is removed from every list and its side count is lowered. A
                // revived soldier does nothing more this turn.
                if (soldier.life <= 0)
                {
                    
                    
                    if (!soldier.isdead && !checkReLive(soldier))
                    {
                        Debug.Log("####next#### " + soldier.name + " dead");
                        soldier.isdead = true;
                        playerlist.Remove(soldier);
                        if (soldier.side == MY_TEAM)
                            friendlyforces.Remove(soldier);
                        else
                            hostileforces.Remove(soldier);
                        waitplayerlist.Remove(soldier);
                        soldier_count[soldier.side]--;
                        if (soldier_count[0] == 0 || soldier_count[1] == 0)
                            facade.SendNotification("SLOW_TIME");
                    }
                }
                else
                    getAct(soldier);
            }
        }
        //每一回合结束更新所有角色的BUFF技能CD
        private void RoundOver(){
            // End-of-round pass: it ticks buffs whose removal timing is 1 and lowers skill
            // cooldowns for every soldier returning to play.
            foreach (SoldierData sd in playerlist){
                //减少回合buff 叠加buf 
    	        //更新技能CD时间
                updateBuffs(sd,1);
                updateSkillDelay(sd);
            }
        }
        //每一回合开始更新所有角色的BUFF
        private void RoundStart(){

            Debug.LogWarning( "Round --------------------------------------------------------------- "+round);
            // Start-of-round pass: it ticks buffs with removal timing 0 before any formation skill
            // fires.
            foreach (SoldierData sd in playerlist){
    	        //增加回合buff 叠加buf 
    	        
                updateBuffs(sd,0);
            }
            for (int side = 0; side < 2; side++)
            {
                // formationInfo[side, 0] is a 1-based index into Configration.myform, where 0
                // means none. The skill fires only in the round that matches trigger_round.
                if (gameStatus.formationInfo[side, 0] > 0)
                {
                    FormationDetail fd = Configration.myform[gameStatus.formationInfo[side, 0] - 1];
                    if (fd.skillConfig.skill_id > 0 && fd.skillConfig.trigger_round == round)
                    {
                        SoldierData soldier = null;
                        // The caster is the first living soldier of that side in playerlist. At
                        // this point the list is in the previous round's action order, because
                        // SortList has not yet run.
                        foreach (SoldierData sd in playerlist)
                        {
                            if (sd.side == side && sd.life > 0)
                            {
                                soldier = sd;
                                break;
                            }
                        }

                        if (soldier != null)
                        {
                            Debug.LogWarning("FormationSkill ========================================== " + fd.skillConfig.skill_id);
                            if (soldier.side == MY_TEAM)
                                facade.SendNotification("SHOW_MY_FORMATION");
                            else if (soldier.side == ENEMY_TEAM)
                                facade.SendNotification("SHOW_EMENY_FORMATION");
                            List<SoldierData> listdest = null;
                            soldier.nextAction = fd.skillConfig.skill_id;
                            Debug.Log(soldier.fight_index + "//选择技能" + soldier.nextAction);
        
                            listdest = getdests(soldier);

                            SoldierData.Skill skill = getSkill(soldier, soldier.nextAction);

                            SkillConfigData sd = soldier.nextAction > -1 ? Configration.skillsConfig[soldier.nextAction] : null;
                            // Formation hits skip the hit roll (isact stays true). Buffs are
                            // applied before the actcount hits, and nextAction is cleared
                            // afterwards so the caster's own turn starts from a normal state.
                            for (int j = 0; j < listdest.Count; j++)
                            {
                                SoldierData soldier2 = listdest[j];
                                Boolean isact = true;
                                if (soldier.nextAction >= 0)
                                {
                                    if (isact)
                                        addBuff(skill, soldier, soldier2);
                                    for (int i = 0; i < Configration.skillDict[soldier.nextAction].actcount; i++)
                                        act_run(soldier, soldier2, isact);
                                }
                                else
                                    act_run(soldier, soldier2, isact);

                            }
                            soldier.nextAction = -1;
                        }
                    }
                }
            }
        }

        private void getAct(SoldierData soldier)
        {
            // Buff heal and damage-over-time apply before any decision, so the soldier can die
            // here. In that case nextAction is cleared and the turn becomes an empty action. The
            // soldier is removed on its next turn in nextRound.
            buffDmg(soldier);
            
            if(soldier.fight_index == 255)
            {
                Debug.Log("error fightindex");
            }
            beh.id = (sbyte)soldier.fight_index;
            List<SoldierData> listdest = null;

            beh.startbuf = getBuff(soldier);
            if (soldier.life <= 0)//
            {
                soldier.nextAction = -1;
            }
            else
            {
                // Buff 17 or 20 (the log labels them stun and freeze) skips the turn. The delay is
                // still recalculated, and behaviorid is set to -2 to mark the skip.
                if (soldier.buff_value[17] > 0 || soldier.buff_value[20] > 0)
                {
                    Debug.Log(soldier.fight_index + "//因为" + (soldier.buff_value[17] > 0 ? "//晕眩" : "//冰冻") + "//状态跳过回合");
                    beh.msg = soldier.buff_value[17] > 0 ? Common.getLocaleString("cs_Fight_653_0") : Common.getLocaleString("cs_Fight_653_1");
                    soldier.nextAction = -1;
                    
                    getDelay();

                    beh.endbuf = getBuff(soldier);
                    beh.behaviorid = -2;
                    return;
                }
				else if (soldier.buff_value[16] > 0 && soldier.forceAtkSoldier.life > 0)
				{
					// While buff 16 is active and its source is alive, the soldier makes a normal
					// attack on that source only. forceAtkSoldier is set by changBuff when buff 16
					// is applied, so it must be non-null whenever buff 16 is positive.
					soldier.nextAction = -1;
					listdest = new List<SoldierData>();
					listdest.Add(soldier.forceAtkSoldier);
                    
                } else
				if (soldier.nextAction == -1)
				{
					// No pending action: one is chosen now, which may be -1 for a normal attack.
					// For skills the scene is hidden except for the targets.
					soldier.nextAction = getAction(soldier);
					Debug.Log(soldier.fight_index + "//选择技能" + soldier.nextAction);

					listdest = getdests(soldier);
                    if (soldier.nextAction >= 0 && listdest != null)
					{
                        facade.SendNotification("HIDE_SCENE");
                        facade.SendNotification("HIDE_SOLDIER_BUTNOTTARGET",listdest);
					}
				} else
				if (soldier.nextAction >= 0)
				{
					listdest = getdests(soldier);
					if (listdest != null)
					{
                        facade.SendNotification("HIDE_SCENE");
                        facade.SendNotification("HIDE_SOLDIER_BUTNOTTARGET",listdest);
					}
				}
            }
            // The payload is sid, "_", side and the config skillid concatenated with no separator
            // between side and skillid.
            if(soldier.nextAction >= 0)
            	facade.SendNotification("SHOW_SKILL_NAME",soldier.sid+"_"+soldier.side+
            	Configration.skillsConfig[soldier.nextAction].skillid);
            beh.behaviorid = soldier.nextAction;
            beh.damagelist.Clear();

            // No targets: the turn is recorded with targeid -1 and only the delay changes.
            if (listdest == null || listdest.Count <= 0)
            {
                beh.targeid = -1;
                soldier.nextAction = -1;
                getDelay();
            }
            else
            {
                beh.targeid = (sbyte)listdest[0].fight_index;

                SoldierData.Skill skill = getSkill(soldier, soldier.nextAction);


                SkillConfigData sd = soldier.nextAction > -1 ? Configration.skillsConfig[soldier.nextAction] : null;
                for (int j = 0; j < listdest.Count; j++)
                {
                    SoldierData soldier2 = listdest[j];
                    // Only normal attacks and enemy-targeted skills (act_dest 1) roll to hit; ally
                    // and self skills always land.
                    Boolean isact = sd == null || sd.act_dest == 1 ? this.isact(soldier, soldier2): true;
                    if (soldier.nextAction >= 0)
                    {
                        if (isact)
                            addBuff(skill, soldier, soldier2);
                        for (int i = 0; i < Configration.skillDict[soldier.nextAction].actcount; i++)
                            act_run(soldier, soldier2, isact);
                    }
                    else
                        act_run(soldier, soldier2, isact);

                }
                // nextAction must stay set through the loop above, because addBuff and getDmg both
                // read it to choose skill behaviour. It is cleared only after all hits.
                soldier.nextAction = -1;
                getDelay();
            
            	for (int j = 0; j < listdest.Count; j++)
                {
					   // Deaths are resolved after all hits, so a target dropped to zero by the
					   // first of several hits still takes the rest. A revive check runs once per
					   // dead target, and isdead stops a soldier from being removed twice.
					   if (listdest[j].life <= 0)
					   {
						   if (!listdest[j].isdead && !checkReLive(listdest[j]))
						   {
							   listdest[j].isdead = true;
							   playerlist.Remove(listdest[j]);
							   if (listdest[j].side == MY_TEAM)
								   friendlyforces.Remove(listdest[j]);
							   else
								   hostileforces.Remove(listdest[j]);
							   waitplayerlist.Remove(listdest[j]);
							   soldier_count[listdest[j].side]--;
							   if (soldier_count[0] == 0 || soldier_count[1] == 0)
								   facade.SendNotification("SLOW_TIME");
						   }
					   }
                }
            }

            beh.endbuf = getBuff(soldier);
        }
 
     	private void act_run(SoldierData soldier,SoldierData soldier2,Boolean isact)
            {
                // Attacker buff 22 strips the target's buffs that bufflist marks with category 1
                // before the hit is resolved.
                if(soldier.buff_value[22] > 0)
                	delBadBuff(soldier2);
                
                // With attacker buff 9, a target holding a pending skill id above 0 can lose it:
                // the roll below buff 9 cancels the skill and resets the target's delay to its
                // base property[1] less buff 0 percent. No random number is drawn unless both buff
                // checks pass.
                if (soldier.buff_value[9]>0 && soldier2.nextAction>0 && getRandom(100,"act_run 495") < soldier.buff_value[9]){
    	        	soldier2.nextAction = -1;
    	        	int val = soldier2.property[1] - soldier2.property[1] * soldier2.buff_value[0] / 100;
                    Debug.LogWarning("val "+val+" delay "+(1/val+1));
    	        	soldier2.delay = val;
    	        }
                DamageInfo di = new DamageInfo();
                di.id = (sbyte)soldier2.fight_index;
                string result = soldier.name + Common.getLocaleString("cs_Fight_822_0") + soldier2.name;
                // Dead targets get no damage calculation, but a DamageInfo entry is still added
                // for them.
                if (soldier2.life > 0)
                {
                    damage = getDmg(soldier, soldier2);

                    if (damage == 0)
                    {
                        di.type = 2;
                        result = result + Common.getLocaleString("cs_Fight_829_0");
                    }
                    else if (!isact && soldier2.buff_value[17] == 0 && soldier2.buff_value[20] == 0 && damage > 0)
                    {
                        // A failed hit roll shows as type 4 and applies no damage, unless the
                        // target has buff 17 or 20. Then the hit goes through anyway. Negative
                        // (healing) values also fall through to the branch below.
                        di.type = 4;
                        result = result + Common.getLocaleString("cs_Fight_834_0");
                    }
                    else
                    {

                        // Crits double the value. The crit roll happens only when the hit was not
                        // a zero or a miss, so the number of random draws per hit varies.
                        if (iscri(soldier, soldier2))
                        {
                            di.type = 3;
                            result = result + Common.getLocaleString("cs_Fight_842_0");
                            damage = damage * 200 / 100;
                        }
                        
                        // Target buff 25 raises incoming damage by that percent. The updateBuffs
                        // call with timing 2 then ticks every buff that counts down per hit
                        // received.
                        if(soldier2.buff_value[25] > 0)
                        {
                            Debug.Log("//原伤害："+damage);
                            damage+= damage*soldier2.buff_value[25]/100;
                            updateBuffs(soldier2,2);
                            Debug.Log("//由buff25 加成 "+soldier2.buff_value[25]+"%//伤害");
                        }
                        di.damage = damage;
                        soldier2.life = soldier2.life - damage;
                        gameStatus.LastSoldierLife = soldier2.life;

                        if (di.damage > 0)
                        {
                            // Lifesteal takes equipment 13 percent of the dealt damage. For
                            // example, 400 damage at 10 heals 40. The attacker's life is capped at
                            // maxHp.
                            di.steal = di.damage * soldier.equipment_property[13] / 100;
                            soldier.life += di.steal;
                            if (soldier.life > soldier.maxHp)
                                soldier.life = soldier.maxHp;

                        }
                        result = result + Common.getLocaleString("cs_Fight_871_0") + damage + Common.getLocaleString("cs_Fight_871_1") + soldier2.life + "/" + soldier2.maxHp;
                        texthp = Common.getLocaleString("cs_Fight_872_0") + soldier2.life + "/" + soldier2.maxHp;

                    }
                }
                di.buf = getBuff(soldier2);
                beh.damagelist.Add(di);

                Debug.Log(result);

            }
        
        private void buffDmg(SoldierData soldier)
        {
            // Resets the per-turn buff effect list, then applies the buff 8 heal, the buff 33 heal
            // and the buff 18 damage in that order. Heals are recorded as negative damage.
            beh.bufdamagelist = new List<BufDamage>();
            if (soldier.buff_value[8]>0)
            {
                BufDamage bd = new BufDamage();
                bd.id = 8;
                bd.damage = -soldier.buff_value[8];
                beh.bufdamagelist.Add(bd);
                soldier.life += soldier.buff_value[8];

                if (soldier.life > soldier.maxHp)
                    soldier.life = soldier.maxHp;
                
                soldier.ShowLife = soldier.life;
                Debug.Log(soldier.fight_index + "//由buff8 回复了" + soldier.buff_value[8] + "//点生命值 剩余生命" + soldier.life + "/" + soldier.maxHp);
            }
            if (soldier.buff_value[33] > 0)
            {
                BufDamage bd = new BufDamage();
                bd.id = 33;
                // Buff 33 heals a percentage of maxHp, recomputed each turn. For example, 5 on a
                // maxHp of 2000 heals 100. Buff 8 is a flat amount that changBuff already
                // converted from a percentage.
                int totalBlood = soldier.buff_value[33] * soldier.maxHp / 100;
                bd.damage = -totalBlood;
                beh.bufdamagelist.Add(bd);
                soldier.life += totalBlood;

                if (soldier.life > soldier.maxHp)
                    soldier.life = soldier.maxHp;
                
                soldier.ShowLife = soldier.life;
                Debug.Log(soldier.name + "//由buff33 回复了" + totalBlood + "//点生命值 剩余生命" + soldier.life + "/" + soldier.maxHp);
            }
            if (soldier.buff_value[18] > 0)
            {
                BufDamage bd = new BufDamage();
                bd.id = 18;
                bd.damage = soldier.buff_value[18];
                beh.bufdamagelist.Add(bd);
                // Buff 18 damage was fixed by changBuff as its value times the caster's
                // property[3] percent; for example, 50 with property[3] 300 gives 150. On side 1
                // it is further scaled by multipleDmg, so 200 makes it 300. Life is not clamped
                // here.
                if(soldier.side == 1)
                    bd.damage = bd.damage*multipleDmg/100;
                soldier.life -= bd.damage;
                soldier.ShowLife = soldier.life;
                
                gameStatus.LastSoldierLife = soldier.life;
                Debug.Log( soldier.fight_index + "//由buff18 造成" + bd.damage + "//点伤害 剩余生命" + soldier.life + "/" + soldier.maxHp);
            }
        }

        private int getDmg(SoldierData soldier1, SoldierData soldier2)
        {
            // Computes one hit's value. a and x hold attack, and b and y hold defence; the type-0
            // branch and the other branch read different stats and modifiers. The result can be 0
            // (evaded), negative (a negative non-zero-type skill value) or positive.
            long a = 0;
            long x = 0;
            long y = 0;
            long b = 0;
            
            int type = 0;
            
            // Normal attack: acttype 0 or 1 uses property[2] against property[6]; acttype 2 or
            // more uses property[3] against property[7].
            if (soldier1.nextAction == -1)
            {
                type = soldier1.acttype < 2 ? 0 : 1;

                x = a = type == 0 ? soldier1.property[2] : soldier1.property[3];
                b = y = type == 0 ? soldier2.property[6] : soldier2.property[7];
            }
            else
            {
                type = Configration.skillDict[soldier1.nextAction].skill_type;
                SoldierData.Skill sk = getSkill(soldier1, soldier1.nextAction);
                SoldierSkill ss = Configration.skillDict[soldier1.nextAction];

                Debug.Log("baseValue " + ss.baseValue + " levelValue " + ss.lv_value + " percent "+ss.percent+" skillLevel "+sk.level+" skillstar "+sk.type + " skillpropertyvalue " + ss.property_value);
                Debug.Log(" phy "+soldier1.property[2]+" mag "+soldier1.property[3]);
                // Skill attack: base value plus lv_value per level above 1 plus property_value per
                // sk.type above 1. A percent of property[2] (type 0) or property[3] (other types)
                // is added next. For example, base 100, lv_value 20 at level 3, sk.type 1 and
                // percent 50 of 400 give 100 + 40 + 0 + 200 = 340.
                a += (ss.baseValue + (ss.lv_value * (sk.level - 1) ) +  (ss.property_value * (sk.type - 1)) );
                Debug.Log("技能基础攻击 "+a+" "+type);
                a +=(type == 0 ? (soldier1.property[2] * ss.percent / 100) : (soldier1.property[3] * ss.percent / 100));
                
                Debug.Log("加成伤害后攻击 "+a);
                x = a;

                b = y = type == 0 ? soldier2.property[6] : soldier2.property[7];

            }
            string buffLog = "SF" + soldier1.sid + " ";
            for (int i = 0; i < soldier1.buff_value.Length; i++)
                buffLog += "B[" + i + "]" + soldier1.buff_value[i] + " , ";
            
            Debug.Log(buffLog);
            
            buffLog = "ST" + soldier2.sid + " ";
            for (int i = 0; i < soldier2.buff_value.Length; i++)
                buffLog += "B[" + i + "]" + soldier2.buff_value[i] + " , ";
            Debug.Log(buffLog);

            int rateA = 100, rateD = 100;

            if (type == 0)
            {

                // A roll below the target's equipment 21 (type 0) or equipment 22 (other types)
                // voids the hit with 0. This draw happens on every call that reaches it.
                if (getRandom(100,"getPHKdmg 615") < soldier2.equipment_property[21])
                    return 0;

                rateA -= soldier1.buff_value[2];
                rateA += soldier1.buff_value[5];//physicsrate
                // Target buff 4 together with buff 17 adds a flat 150 percent to attack.
                if (soldier2.buff_value[4] > 0 && soldier2.buff_value[17] > 0)
                    rateA += 150;

                rateA += soldier1.equipment_property[25];
                rateA += soldier1.buff_value[34];
                rateD += soldier2.buff_value[31];
                rateD += soldier2.buff_value[13];
                rateD -= soldier2.buff_value[12];
                rateD -= soldier1.buff_value[6];

            }
            else
            {

                if (getRandom(100,"getMAGdmg 637") < soldier2.equipment_property[22])
                    return 0;

                // For non-zero types, buff 15 adds a percentage of the target's maxHp, capped at
                // 65536. The 1L forces long multiplication so large maxHp values do not overflow
                // int.
                x += Math.Min(65536, soldier2.maxHp * (1L*soldier1.buff_value[15]) / 100);

                rateA += soldier1.buff_value[21] + soldier1.equipment_property[26];
                rateD += soldier2.buff_value[14] - soldier2.buff_value[11];
                rateD += soldier2.buff_value[32];
                rateA += soldier1.buff_value[35];

                // A negative magic skill value returns early and skips defence, rate and
                // multiplier. Buff 3 changes its size. Callers treat a negative value as healing,
                // since life -= damage adds to it.
                if (a < 0)
                {
                    a = a - a * soldier1.buff_value[3] / 100;
                    return (int)a;
                }
            }
            // Attack and defence are scaled by their summed percentage modifiers, both of which
            // start from 100. For example, x 1000 with rateA 120 gives 1200.
            a = (x * rateA / 100);
            y = b * rateD / 100;

            float[] currentLevelData = { 37,50.4f,63,75.6f,88.2f,100.8f,113.4f,126,138.6f,151.2f,163.8f,176.4f,189,201.6f,214.2f,226.8f,239.4f,252,264.6f,277.2f,289.8f,302.4f,315,327.6f,340.2f,352.8f,365.4f,378,390.6f,403.2f,415.8f,428.4f,441,453.6f,466.2f,478.8f,491.4f,504,516.6f,529.2f,541.8f,554.4f,567,579.6f,592.2f,604.8f,617.4f,630,642.6f,655.2f,667.8f,680.4f,693,705.6f,718.2f,730.8f,743.4f,756,768.6f,781.2f,793.8f,806.4f,819,831.6f,844.2f,856.8f,869.4f,882,894.6f,907.2f,919.8f,932.4f,945,957.6f,970.2f,982.8f,995.4f,1008f,1020.6f,1033.2f,1045.8f,1058.4f,1071f,1083.6f,1096.2f,1108.8f,1121.4f,1134,1146.6f,1159.2f,1171.8f,1184.4f,1197f,1209.6f,1222.2f,1234.8f,1247.4f,1260,1272.6f,1285.2f,1297.8f,1310.4f,1323f,1335.6f,1348.2f,1360.8f,1373.4f,1386,1398.6f,1411.2f,1423.8f,1436.4f,1449f,1461.6f,1474.2f,1486.8f,1499.4f,1512,1524.6f,1537.2f,1549.8f,1562.4f,1575f,1587.6f,1600.2f,1612.8f,1625.4f,1638,1650.6f,1663.2f,1675.8f,1688.4f,1701,1713.6f,1726.2f,1738.8f,1751.4f,1764,1776.6f,1789.2f,1801.8f,1814.4f,1827,1839.6f,1852.2f,1864.8f,1877.4f,1890,1902.6f,1915.2f,1927.8f,1940.4f,1953,1965.6f,1978.2f,1990.8f,2003.4f,2016,2028.6f,2041.2f,2053.8f,2066.4f,2079,2091.6f,2104.2f,2116.8f,2129.4f,2142,2154.6f,2167.2f,2179.8f,2192.4f,2205,2217.6f,2230.2f,2242.8f,2255.4f,2268,2280.6f,2293.2f,2305.8f,2318.4f,2331,2343.6f,2356.2f,2368.8f,2381.4f,2394,2406.6f,2419.2f,2431.8f,2444.4f,2457,2469.6f,2482.2f,2494.8f,2507.4f,2520,2532.6f,2545.2f };

			// dr is the percent of attack that passes defence: 100 - y * 100 / (y + 2 * table
			// entry for the attacker's level). If y equals the doubled entry, dr is 50.
			// soldier1.level must be at least 1 and within the table.
			var dr = (int)(y * 100f / (y + (currentLevelData[soldier1.level - 1] * 2f)));
			dr = 100 - dr;

			// Target buff 7 adds and target equipment 23 subtracts whole percents. Continuing the
			// example, dr 50 with buff 7 at 10 gives 60, and an attack of 1200 becomes 720.
			dr += (soldier2.buff_value[7] - soldier2.equipment_property[23]);
			
            Debug.LogWarning("DR["+(currentDrtimes++)+"] skill["+ soldier1.nextAction +"] ap:" + rateA + "/dp:" + rateD + " av:" + a + "/dv:" + y +" b7:"+soldier2.buff_value[7]+" ep23:"+soldier2.equipment_property[23]+" + v:"+(currentLevelData[soldier1.level - 1] * 2f)+" DR:"+dr);

			a = (dr * a / 100);

            // Only side-0 attackers are scaled by multipleDmg here; a value of 150 turns 720 into
            // 1080.
            if(soldier1.side == 0)
                a = a*multipleDmg/100;
            
            return (int)a;
        }
        //技能释放
        private short getAction(SoldierData soldier)
        {
            // Chooses a skill id or -1 for a normal attack. Dead soldiers, soldiers with buff 23
            // and soldiers without available skills always attack normally.
            if (soldier.life <= 0)
                return -1;
            if (soldier.buff_value[23] > 0)
                return -1;
            if (soldier.availibleSkills.Length == 0)
                return -1;

            List<int> listrd = new List<int>();
            int allrd = 0;

            string str = Common.getLocaleString("cs_Fight_1101_0");
            for (int i = 0; i < soldier.availibleSkills.Length; i++)
            {
                // Builds running totals of each skill's rd_value at its level, so each skill owns
                // the roll range between the previous total and its own. For example, weights 20
                // and 30 give totals 20 and 50.
                allrd += Configration.skillDict[soldier.availibleSkills[i].id].rd_value[soldier.availibleSkills[i].level - 1];
                listrd.Add(allrd);
                str += soldier.availibleSkills[i].id + " : " + allrd + "   ";
            }

            short result = -1;

            Debug.Log(str);

            // The roll range is at least 100. With totals under 100, the remaining values mean a
            // normal attack; with the example totals, a roll of 70 picks nothing.
            allrd = getRandom(Mathf.Max(100, allrd),"getaction 677");

            for (int i = 0; i < listrd.Count; i++)
            {
                int id = i;
                // The first skill whose total exceeds the roll and whose cooldown is over wins. A
                // skill still cooling down passes the roll on, so with roll 10 and the first skill
                // cooling, the second (total 50) is chosen. Choosing a skill starts its cooldown.
                if (allrd < listrd[i] && soldier.availibleSkills[id].delay <= 0)
                {
                    soldier.availibleSkills[id].delay = (byte)Configration.skillDict[soldier.availibleSkills[id].id].delay;
                    result = soldier.availibleSkills[id].id;
                    break;
                }
            }
            if (result != -1)
            {

                SkillConfigData sd = Configration.skillsConfig[result];

                // Config types 2 and 7 need a damaged ally (act_dest 0) or a damaged caster
                // (act_dest 2), and any other act_dest cancels them. If no such target exists, the
                // choice becomes a normal attack; the cooldown set above stays.
                if (sd.type == 2 || sd.type == 7)
                {
                    Boolean istarget = false;

                    Debug.LogWarning("Skill -------------"+ sd.name + "---- " + sd.act_dest+ " side " + soldier.side);

                    switch (sd.act_dest)
                    {
                        case 0:
                            List<SoldierData> playingplayerlist = soldier.side == 0 ? friendlyforces : hostileforces;
                            Debug.LogWarning("playingplayerlist -------------"+ playingplayerlist.Count);
                            foreach (SoldierData ally in playingplayerlist)
                            {
                                if (ally.life < ally.maxHp)
                                {
                                    istarget = true;
                                    break;
                                }
                                Debug.LogWarning("istarget --------------------------------------->" + " "+ally.name +" "+ally.life+"/"+ally.maxHp);
                            }
                            break;
                        case 2:
                            if (soldier.life < soldier.maxHp)
                                istarget = true;
                            break;
                    }
                    if (!istarget)
                    {
                        result = -1;
                        Debug.LogWarning("Skill not found target ,set -1");
                    }
                }
            }

            return result;
        }

        private Byte[] getBuff(SoldierData soldier)
        {
            // Returns the indexes of all positive buff values as bytes, in ascending order, or
            // null when none are active. The first pass sizes the array exactly.
            int j = 0;
            for (int i = 0; i < soldier.buff_value.Length; i++)
            {
                if (soldier.buff_value[i] > 0)
                    j++;
            }
            if (j == 0)
                return null;

            Byte[] b = new Byte[j];

            j = 0;
            string value = soldier.fight_index + Common.getLocaleString("cs_Fight_1144_0");
            for (int i = 0; i < soldier.buff_value.Length; i++)
            {
                if (soldier.buff_value[i] > 0)
                {
                    value = value + i + " " + soldier.buff_value[i] + " ";
                    b[j++] = (byte)i;
                }
            }
            return b;
        }
        
 

        private void changBuff(SoldierData soldier, int[] buff, SoldierData soldier2)
        {

            // buff holds {id, value, rounds} and is changed in place. soldier is the receiver and
            // soldier2 the caster. Buff 18 becomes value times the caster's property[3] percent;
            // buff 8 becomes a percent of the receiver's maxHp, for example 10 on 2000 giving 200.
            if (buff[0] == 18)
                buff[1] = (int)(buff[1] * soldier2.property[3] * 0.01);

            if (buff[0] == 8)
                buff[1] = soldier.maxHp * buff[1] / 100;

			if (buff[0] == 16)
			{
				soldier.forceAtkSoldier = soldier2;
			}
            // A buff with the same id replaces the first existing entry instead of stacking.
            // buff_value[id] is overwritten with the new value, not added to.
            for (int i = 0; i < soldier.buff_list.Count; i++)
            {
                if (soldier.buff_list[i][0] == buff[0])
                {
                    soldier.buff_list.RemoveAt(i);
                    break;
                }
            }
            soldier.buff_list.Add(buff);
            updateBuff(soldier,buff[0], buff[1]);
        }

        private void updateBuff(SoldierData soldier, int index, int value)
        {
			soldier.buff_value[index] = value;
        }


        private void updateBuffs(SoldierData soldier,byte removeTime)
        {

            // Ticks only buffs whose configured removal timing equals removeTime. 0 is used at
            // round start, 1 at round end and 2 per hit taken under buff 25. A buff with 2 rounds
            // at timing 1 drops to 1 after the first round end and expires after the second.
            for (int i = 0; i < soldier.buff_list.Count; i++)
            {
                if(Configration.bufflist[soldier.buff_list[i][0]][1] != removeTime){
                    continue;
                }
                int[] buff = soldier.buff_list[i];
                    if (buff[2] > 0)
                        buff[2]--;
				// An entry starting at 0 rounds is not decremented and expires on its first
				// matching tick. On expiry the value is zeroed, and ids 31 to 35 also hide the
				// formation display for that side.
				if (buff[2] == 0)
				{
                    
                    int f = buff[0];
                    soldier.buff_list.RemoveAt(i);
                    updateBuff(soldier, f, 0);
					if (soldier.side == 0)
					{
                        if(f>= 31 && f<= 35){
                            facade.SendNotification("HIDE_MY_FORMATION");
                        }
						
					}
					else if (soldier.side == 1)
					{
						if (f >= 31 && f <= 35)
						{
                            facade.SendNotification("HIDE_EMENY_FORMATION");

						}

					}
					// Steps back because RemoveAt shifted the next entry into index i.
					i--;
				}
            }
        }

        

        private void updateSkillDelay(SoldierData soldier)
        {
            // Cooldowns are bytes and are lowered only while positive, so they stop at 0. Entries
            // with id 0 or less are left alone.
            for (int i = 0; i < soldier.skills.Length; i++)
            {
                if (soldier.skills[i].id > 0)
                    if (soldier.skills[i].delay > 0)
                        soldier.skills[i].delay--;

            }
        }

        private SoldierData.Skill getSkill(SoldierData soldier, int nextAction)
        {
            switch(nextAction)
            {
                // Ids 69 to 73 are not looked up in the soldier's skills. They are built with the
                // level from formationInfo[side, 1] and type 1, so getDmg's property_value term
                // multiplies by zero.
                case 69:
                case 70:
                case 71:
                case 72:
                case 73:
                    return new SoldierData.Skill
                    {
                        id = (short) nextAction,
                        level = gameStatus.formationInfo[soldier.side, 1],
                        type = 1
                    };
                default:
                    // Returns the first matching skill, or null when the soldier lacks it. getDmg
                    // and addBuff dereference the result, so they need nextAction to be one of the
                    // soldier's skills or an id from 69 to 73.
                    foreach (SoldierData.Skill sk in soldier.skills) {
                        if (sk.id == nextAction) {
                            return sk;
                        }
                    }
                    return null;
            }
        }

        private void addBuff(SoldierData.Skill skill,SoldierData soldier1,SoldierData soldier2)
        {
            // This check must stay before the use of skill.id, because getSkill returns null for a
            // normal attack.
            if (soldier1.nextAction == -1)
                return;
            if (!Configration.skillBuffDict.ContainsKey(skill.id))
                return;

            // One roll is shared by all of the skill's buffs. It is drawn even when none of them
            // uses it.
            int ran = getRandom(100,"addbuf 768");

            for (int i = 0; i < Configration.skillBuffDict[skill.id].Count; i++)
            {
                SoldierSkillBuff soldierSkillBuff = Configration.skillBuffDict[skill.id][i];
                int[] buff = new int[3];
                buff[0] = soldierSkillBuff.buffid;
                buff[1] = soldierSkillBuff.value + (skill.level - 1) * soldierSkillBuff.lv_value;
                buff[2] = soldierSkillBuff.round;

                // For buffs 17, 20 and 23 the value acts as a percent chance: with ran 40 and a
                // value of 30 + 3 * 5 = 45, the buff applies. The same number is stored as the
                // buff value. 17 and 20 also cancel the target's pending skill and reset its delay
                // to the buff-0-reduced base.
                if (buff[0] == 17 || buff[0] == 20 || buff[0] == 23)
                {//发动眩晕与封印
                    if (ran >= buff[1])
                        continue;

                    switch(buff[0]){//只重置冰封和晕眩的技能时间
                        case 17:
                        case 20:
                            //中断对方的技能
                            soldier2.nextAction = -1;
                            int val = soldier2.property[1] - soldier2.property[1] * soldier2.buff_value[0] / 100;
                            Debug.LogWarning("val "+val+" delay "+(1/val+1));
                            soldier2.delay = val;
                        break;
                    }
                }

                // Buff type 0 goes on the caster and any other type on the target. In both calls
                // the caster is passed as the third argument, so changBuff scales buff 18 and sets
                // buff 16's source from the caster.
                if (Configration.skillBuffDict[skill.id][i].type == 0)
                    changBuff(soldier1, buff, soldier1);
                else
                    changBuff(soldier2, buff, soldier1);
            }

        }

        private void delBuff(SoldierData soldier, int id)
        {
            // Removes every entry with this id, stepping back after each removal, and then zeroes
            // the value even if no entry was found.
            for (int i = 0; i < soldier.buff_list.Count; i++)
            {
                if (soldier.buff_list[i][0]==id)
                {
                    soldier.buff_list.RemoveAt(i);
                    i--;
                }
            }
            soldier.buff_value[id] = 0;

        }

        private void delBadBuff(SoldierData soldier)
        {
            // Category 1 in Configration.bufflist marks the buffs removed here; only buffs with a
            // positive value are checked.
            for (int i = 0; i < soldier.buff_value.Length; i++)
            {
                if (soldier.buff_value[i] > 0)
                {
                    if (Configration.bufflist[i][0] == 1)
                    {
                        delBuff(soldier, i);
                    }
                }

            }

        }


        private Boolean checkReLive(SoldierData soldier)
        {
            // Buff 26 is a percent revive chance, drawn only when the buff is active. A success
            // clears buff 26 so it works once, sets life to a tenth of maxHp, and records the
            // revive on the current Behavior.
            if (soldier.buff_value[26] > 0)
            {
                if (getRandom(100,"relive") < soldier.buff_value[26])
                {
                    Debug.Log(soldier.name + "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!//复活");
                    soldier.buff_value[26] = 0;
                    // Integer maths: a maxHp of 1234 gives 123 life.
                    soldier.life = soldier.maxHp * 10 / 100;
                    gameStatus.LastSoldierLife = soldier.life;
                    soldier.ShowLife = soldier.life;
                    lock(beh.relivelist)
                    {
                        beh.relivelist.Add(new int[] { soldier.fight_index, soldier.life });
                        
                    }
                    return true;
                }
            }
            return false;
        }

	}
}
