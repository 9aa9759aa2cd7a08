/*
 * Loads the game's static configuration from XML files into the shared static fields of
 * Configration, then asks for the main screen. Execute is the entry point: it calls loadConfigXML
 * and, only after that returns, sends the screen-change notification. loadConfigXML reads
 * config/config.xml, takes its "configs" root and walks one section after another. It turns each
 * section into arrays or dictionaries, or keeps the raw node for later lookups. Dictionaries are
 * cleared before filling and arrays are replaced, so a second run rebuilds them. A missing numeric
 * attribute or an id outside its array stops the load partway, with earlier sections already
 * replaced and the notification never sent.
 */
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using PureMVC.Interfaces;
namespace Assets.valdaren.Spartacus.Controller
{
    /// <summary>
    /// A PureMVC command that is run by notification; its only work is done synchronously inside
    /// Execute.
    /// </summary>
    public class LoadConfigXMLCommand : SimpleCommand
    {
       
        /// <summary>
        /// The notification name this command is registered under; other code sends this string to
        /// trigger the load.
        /// </summary>
        public const string COMMAND_NAME = "CMD_LoadConfigXMLCommand";
        public LoadConfigXMLCommand()
        {
        }
        /// <summary>
        /// execute 
        /// </summary>
        /// <param name="notification"></param>
        public override void Execute(INotification notification)
        {
            // The base SimpleCommand Execute is called first; everything after it is this
            // command's own work.
            base.Execute(notification);
            Debug.Log("loadingXML.......");

              // Loading runs to completion on the calling thread before anything else happens
              // here. If it throws, the exception leaves Execute and the notification below is not
              // sent.
              loadConfigXML();
            // Sends the screen-change command with the MainMediator type as its body, so the main
            // screen is requested only after every Configration field below has been filled.
            SendNotification("CMD_ChangeScreenCommand", typeof(MainMediator));

            Debug.Log("loadedXML..!!!!!!");
        }
        public void loadConfigXML()
        {

            // Configration.getFileUrl turns the relative config path into the path that
            // File.ReadAllText can open. The whole file is read into memory as UTF-8 text before
            // parsing.
            string filePath = Configration.getFileUrl("config/config.xml");
            string strContent = File.ReadAllText(filePath, Encoding.UTF8);
            XmlDocument xml = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external resources such as DTDs or
            // entity files that the text refers to, so parsing depends only on the file's own
            // content.
            xml.XmlResolver = null;
            xml.LoadXml(strContent);
            // The document element must be named "configs". If it is not, root is null and the
            // first call on it throws NullReferenceException, which aborts the load.
            XmlNode root = xml.SelectSingleNode("configs");
            // The same root node is registered under the key "root" here and is also kept in
            // configXML below, so both lookups return one node.
            Configration.setXmlConfig("root",root);
            string equPath = Configration.getFileUrl("config/equipmenteffectconfig.xml");
            // Equipment effects come from a second file and are built by EquipmentEffect itself; a
            // failure there stops the load before any array below is filled.
            Configration.equipmentEffectList = EquipmentEffect.CreateEquipmentEffectListFromFile(equPath);
            
            Configration.configXML = root;
            XmlNodeList xmlList = root.SelectNodes("PropertyConfig/Property");
            Configration.propertyNames = new string[xmlList.Count];
            XmlElement pro = null;
            // Property names keep document order, so index i is the position of the Property
            // element, not any id attribute.
            for (int i = 0; i < xmlList.Count; i++)
            {
                pro = (XmlElement)xmlList[i];
                Configration.propertyNames[i] = pro.GetAttribute("name");
            }
            Configration.MapRewardConfig = root.SelectSingleNode("ExploreMapRewards");
            XmlNodeList xmlList1 = root.SelectNodes("NewExploreArrayLists/newExploreArrayList");
            Configration.newExploremonsterid = new int[xmlList1.Count];
            Configration.newExploremonsterlevelname = new string[xmlList1.Count][];
            // Each entry is stored at slot id-1, not at its position. The ids must therefore run
            // from 1 to the entry count. For example, three entries with ids 1, 2 and 3 land in
            // slots 0, 1 and 2, while an id of 4 among three entries throws
            // IndexOutOfRangeException.
            for (int i = 0; i < xmlList1.Count; i++)
            {
                pro = (XmlElement)xmlList1[i];
                int strs = int.Parse(pro.GetAttribute("id"));
                // In the inner array of this map, slot 0 holds the level text and slot 1 holds the
                // monster name.
                Configration.newExploremonsterid[strs - 1] = int.Parse(pro.GetAttribute("show_monster"));
                Configration.newExploremonsterlevelname[strs - 1] = new string[2];
                Configration.newExploremonsterlevelname[strs - 1][0] = pro.GetAttribute("level");
                Configration.newExploremonsterlevelname[strs - 1][1] = pro.GetAttribute("monster_name");
            }
            XmlNodeList xmlList2 = root.SelectNodes("NewExploreConfigs/NewExploreMap");
            // There is one row per map, plus flat tables laid out as four place slots and six item
            // slots per map. Map i owns place slots i*4 to i*4+3 and item slots i*6 to i*6+5. For
            // map i=2 that is place slots 8-11 and item slots 12-17.
            Configration.newExplore = new string[xmlList2.Count][];
            Configration.newExplorePlace = new string[xmlList2.Count * 4][];
            Configration.newExploreItemid = new string[xmlList2.Count * 6][];
            for (int i = 0; i < xmlList2.Count; i++)
            {
                pro = (XmlElement)xmlList2[i];
                // The five columns of a map row are name, start_level, start_desc, week and
                // bosspic_site, in that order.
                Configration.newExplore[i] = new string[5];
                Configration.newExplore[i][0] = pro.GetAttribute("name");
                Configration.newExplore[i][1] = pro.GetAttribute("start_level");
                Configration.newExplore[i][2] = pro.GetAttribute("start_desc");
                Configration.newExplore[i][3] = pro.GetAttribute("week");
                Configration.newExplore[i][4] = pro.GetAttribute("bosspic_site");
                // Places are found again from the root by the map's numeric id, not by taking the
                // children of pro. Two maps with the same id would each receive the places of
                // both. The layout assumes at most four places per map.
                XmlNodeList xmlList3 = root.SelectNodes("NewExploreConfigs/NewExploreMap[@id=" + int.Parse(pro.GetAttribute("id")) + "]/NewExplorePlace");
                for (int j = 0; j < xmlList3.Count; j++)
                {
                    XmlElement m = (XmlElement)xmlList3[j];
                    // Place columns are name, id, start_level and cost_power; all four are kept as
                    // strings.
                    Configration.newExplorePlace[i * 4 + j] = new string[4];
                    Configration.newExplorePlace[i * 4 + j][0] = m.GetAttribute("name");
                    Configration.newExplorePlace[i * 4 + j][1] = m.GetAttribute("id");
                    Configration.newExplorePlace[i * 4 + j][2] = m.GetAttribute("start_level");
                    Configration.newExplorePlace[i * 4 + j][3] = m.GetAttribute("cost_power");
                }
                // Drop items are looked up the same way as places, by the map's id attribute.
                XmlNodeList xmlList4 = root.SelectNodes("NewExploreConfigs/NewExploreMap[@id=" + int.Parse(pro.GetAttribute("id")) + "]/DropItem");
                for (int j = 0; j < xmlList4.Count; j++)
                {
                    XmlElement m = (XmlElement)xmlList4[j];
                    Configration.newExploreItemid[i * 6 + j] = new string[3];
                    Configration.newExploreItemid[i * 6 + j][0] = m.GetAttribute("id");
                    Configration.newExploreItemid[i * 6 + j][2] = m.GetAttribute("count");
                    // Leaving the loop after the sixth item (j == 5) keeps every map within its
                    // six item slots, so extra DropItem elements are ignored.
                    if (j == 5)
                    {
                        break;
                    }
                }
            }
            XmlNodeList xmlNodeList5 = root.SelectNodes("ArrayConfigs/ArrayConfig");
            // Formations are kept in document order. Each FormationDetail gets its id, its text
            // fields, ten level-up experience requirements and a per-property table of values for
            // each level.
            Configration.myform = new FormationDetail[xmlNodeList5.Count];
            for (int i = 0; i < xmlNodeList5.Count; i++)
            {
                pro = (XmlElement)xmlNodeList5[i];
                Configration.myform[i] = new FormationDetail();
                Configration.myform[i].id = int.Parse(pro.GetAttribute("id"));
                Configration.myform[i].name = pro.GetAttribute("name");
                Configration.myform[i].position = pro.GetAttribute("position");
                Configration.myform[i].detail = pro.GetAttribute("detail");
                for (int j = 0; j < 10; j++)
                {
                    // Reads the attributes lvup0_require through lvup9_require into levelupexp
                    // slots 0-9. Every one of the ten must be present and numeric.
                    Configration.myform[i].levelupexp[j] = int.Parse(pro.GetAttribute("lvup" + j + "_require"));
                }
                // Properties are found by the formation's id, so count, levelupnum and buffname
                // all share that property's position j.
                XmlNodeList xmlList6 = root.SelectNodes("ArrayConfigs/ArrayConfig[@id=" + Configration.myform[i].id + "]/property");
                Configration.myform[i].count = xmlList6.Count;
                Configration.myform[i].levelupnum = new int[xmlList6.Count][];
                Configration.myform[i].buffname = new string[xmlList6.Count];
                for (int j = 0; j < xmlList6.Count; j++)
                {
                    pro = (XmlElement)xmlList6[j];
                    Configration.myform[i].levelupnum[j] = new int[10];
                    int baseValue = int.Parse(pro.GetAttribute("basevalue"));
                    int addValue = int.Parse(pro.GetAttribute("addvalue"));
                    Configration.myform[i].buffname[j] = pro.GetAttribute("name");
                    for (int k = 0; k < 10; k++)
                    {
                        // The value at each level grows linearly: level k gets basevalue + k *
                        // addvalue. With basevalue 100 and addvalue 20, levels 0 through 9 give
                        // 100, 120, 140 … 280.
                        Configration.myform[i].levelupnum[j][k] = baseValue + k * addValue;
                    }
                }

            }
            XmlNodeList xmlList7 = root.SelectNodes("FormationSkillConfig/formationSkill");
            // Skills are matched to formations by position, not by id. The i-th formationSkill is
            // attached to the i-th ArrayConfig, so this list must not be longer than the formation
            // list.
            for (int i = 0; i < xmlList7.Count; i++)
            {
                pro = (XmlElement)xmlList7[i];
                Configration.myform[i].skillinfo = pro.GetAttribute("detail");
                Configration.myform[i].skillConfig = new FormationDetail.SKillConfig();
                Configration.myform[i].skillConfig.skill_id = short.Parse(pro.GetAttribute("skill_id"));
                // The skill id is parsed as short and the trigger round as byte, so values outside
                // those ranges throw OverflowException.
                Configration.myform[i].skillConfig.trigger_round = byte.Parse(pro.GetAttribute("trigger_round"));
            }
            Configration.SoldierSacrificeReward = new int[5][];
            // Rewards are grouped by star level 1 to 5. Row i holds the counts for starlv = i+1 in
            // document order, and rewards with any other starlv are not read.
            for (int i = 0; i < 5; i++)
            {
                XmlNodeList xx = root.SelectNodes("SoldierSacrificeReward/reward[@starlv=" + (i + 1) + "]");
                Configration.SoldierSacrificeReward[i] = new int[xx.Count];
                for (int j = 0; j < xx.Count; j++)
                {
                    pro = (XmlElement)xx[j];
                    Configration.SoldierSacrificeReward[i][j] = int.Parse(pro.GetAttribute("count"));
                }
            }
            XmlNodeList xmlList8 = root.SelectNodes("VipConfig/vip");
            Configration.vipinfo = new VipInfo[xmlList8.Count];
            // VIP entries keep document order; the id attribute is stored but is not used as the
            // index.
            for (int i = 0; i < xmlList8.Count; i++)
            {
                pro = (XmlElement)xmlList8[i];
                Configration.vipinfo[i] = new VipInfo();
                Configration.vipinfo[i].id = int.Parse(pro.GetAttribute("id"));
                Configration.vipinfo[i].require = int.Parse(pro.GetAttribute("require"));
                Configration.vipinfo[i].info = pro.GetAttribute("intro");
            }
              XmlNodeList xmlList9 = root.SelectNodes("JobConfig/Job");
            Configration.jobNames = new string[xmlList9.Count];
            Configration.jobModels = new string[xmlList9.Count];
            // This holds only jobs flagged in_smith = 1. It is sized by that filtered count, and
            // the loop below fills it in the order the flagged jobs appear.
            XmlNodeList xmlList10 = root.SelectNodes("JobConfig/Job[@in_smith=" + 1 + "]");
            int smithIndex = 0;
            Configration.inSmithJobName = new string[xmlList10.Count];
            Debug.Log("!!!!!!!!!!!!!!!!inSmithConfig.Count =" + xmlList10.Count);
            // Every job sets its name and model at position i. Jobs whose in_smith parses to 1
            // also append their name to inSmithJobName. Because both this test and the filtered
            // query above select in_smith 1, the counter fills that array exactly. A job without a
            // numeric in_smith throws here.
            for (int i = 0; i < xmlList9.Count; i++)
            {
                pro = (XmlElement)xmlList9[i];
                Configration.jobNames[i] = pro.GetAttribute("name");
                Configration.jobModels[i] = pro.GetAttribute("model");
                if (byte.Parse(pro.GetAttribute("in_smith")) == 1)
                {
                    Configration.inSmithJobName[smithIndex++] = pro.GetAttribute("name");
                }
            }

            Configration.heroConfig = root.SelectSingleNode("Heros");
            Configration.heroArrayConfig = root.SelectSingleNode("HeroArrays");
            Configration.improveConfig = root.SelectSingleNode("SoldierImproveConfigs");

            // Hero face, star, job and name are kept in four dictionaries keyed by hero id. They
            // are cleared first so that a repeated load does not collide with old keys. A hero id
            // repeated within the file makes Dictionary.Add throw ArgumentException.
            XmlNodeList herolist = Configration.heroConfig.SelectNodes("Hero");
            Configration.herofaceConfig.Clear();
            Configration.herostarConfig.Clear();
            Configration.herojobConfig.Clear();
            Configration.heronameConfig.Clear();
            for (int i = 0; i < herolist.Count; i++)
            {
                pro = (XmlElement)herolist[i];
                string strs = pro.GetAttribute("name");
                int id = int.Parse(pro.GetAttribute("id"));
                int job = int.Parse(pro.GetAttribute("job"));
                int star = int.Parse(pro.GetAttribute("star"));
                int face = int.Parse(pro.GetAttribute("face"));
                Configration.herofaceConfig.Add(id, face);
                Configration.herostarConfig.Add(id, star);
                Configration.herojobConfig.Add(id, job);
                Configration.heronameConfig.Add(id, strs);
            }
            //获取武将的
            XmlNodeList xmlList11 = root.SelectNodes("Heros/Hero");
            // comboID is indexed directly by hero id, not by position. The array is at least three
            // slots longer than the hero count and grows to fit the largest id below 500.
            // Slots with no hero stay null.
            int comboSize = xmlList11.Count + 3;
            // For example, ten heroes whose largest id below 500 is 42 give comboSize = max(10 +
            // 3, 43) = 43. Heroes with ids of 500 or more do not affect the size.
            foreach (XmlNode heroNode in xmlList11)
            {
                int heroId = int.Parse(((XmlElement)heroNode).GetAttribute("id"));
                if (heroId < 500 && heroId + 1 > comboSize)
                {
                    comboSize = heroId + 1;
                }
            }
            Configration.comboID = new int[comboSize][];
            Debug.LogWarning("herolist.count=" + xmlList11.Count);
            for (int i = 0; i < xmlList11.Count; i++)
            {
                pro = (XmlElement)xmlList11[i];
                int id = int.Parse(pro.GetAttribute("id"));

                //主公返回
                if (id >= 500)
                {
                    continue;
                }
                
                
                // Combo children are read from this hero's own node, and their id attributes are
                // stored in document order.
                XmlNodeList comboList = xmlList11[i].SelectNodes("Combo");
                
                Configration.comboID[id] = new int[comboList.Count];
                for (int j = 0; j < comboList.Count; j++)
                {
                    XmlElement combopro = (XmlElement)comboList[j];
                    int combonum = int.Parse(combopro.GetAttribute("id"));
                    Configration.comboID[id][j] = combonum;
                }
            }
            XmlNodeList xmlList12 = root.SelectNodes("Combos/Combo");
            // These combo tables have one more slot than there are combos and are indexed by the
            // combo id itself. With ids 1 to N, slot 0 stays empty; an id greater than N throws.
            Configration.heroComboName = new string[xmlList12.Count+1];
            Configration.heroComboInfo = new string[xmlList12.Count + 1];
            Configration.heroComboMsg  = new string[xmlList12.Count+1];
            Configration.heroComboType = new int[xmlList12.Count+1];
            Configration.comboHeroid = new int[xmlList12.Count + 1][];
            for (int i = 0; i < xmlList12.Count; i++)
            {
                pro = (XmlElement)xmlList12[i];
                int id = int.Parse(pro.GetAttribute("id"));
               

                Configration.heroComboName[id] = pro.GetAttribute("name");
                // The intro text is split on '|': the part before it becomes the message and the
                // part after it becomes the info. "A|B" gives heroComboMsg "A" and heroComboInfo
                // "B". An intro with no '|' leaves a single element, and strArr[1] then throws
                // IndexOutOfRangeException.
                string[] strArr = pro.GetAttribute("intro").Split(new Char[] { '|' });
                Configration.heroComboInfo[id] = strArr[1];
                Configration.heroComboMsg[id] = strArr[0];
                Configration.heroComboType[id] = int.Parse(pro.GetAttribute("type"));
            }
            XmlNode combo = root.SelectSingleNode("ComboHeros");
            // Combo ids are assumed to be 1 to N here. For each one, the ComboHero rows with that
            // combo_id are collected, and their hero_id values fill comboHeroid[combo_id] in
            // document order.
            for (int i = 0; i < xmlList12.Count; i++)
            {
                
                XmlNodeList comboNum = combo.SelectNodes("ComboHero[@combo_id="+(i+1)+"]");
                Configration.comboHeroid[i + 1] = new int[comboNum.Count];
                for (int j = 0; j < comboNum.Count; j++)
                {
                    pro = (XmlElement)comboNum[j];
                    int id = int.Parse(pro.GetAttribute("combo_id"));
                    // id equals i+1 because the query only selected rows with that combo_id, so
                    // this writes into the array allocated just above.
                    Configration.comboHeroid[id][j] = int.Parse(pro.GetAttribute("hero_id"));
                }
            }
            //武将突破用
            XmlNodeList xmlList13 = root.SelectNodes("SoldierSkillImproveConfigs/SoldierSkillImproveConfig");
            // Costs are kept in document order; index i is the i-th SoldierSkillImproveConfig.
            Configration.skillImproveConfigs = new int[xmlList13.Count];
            for (int i = 0; i < xmlList13.Count; i++)
            {
                pro = (XmlElement)xmlList13[i];
                Configration.skillImproveConfigs[i] = int.Parse(pro.GetAttribute("cost"));
            }
            //海盗技能升级用
            XmlNodeList xmlList16 = root.SelectNodes("SoldierSkill/Skill");
            // Builds SkillConfigData from the SoldierSkill/Skill list. The same elements are read
            // again further down into SoldierSkill objects, for skillDict.
            Configration.skillsConfig = new SkillConfigData[xmlList16.Count];
            for (int i = 0; i < xmlList16.Count; i++)
            {
                pro = (XmlElement)xmlList16[i];
                Configration.skillsConfig[i] = new SkillConfigData();
                Configration.skillsConfig[i].skillid = int.Parse(pro.GetAttribute("id"));
                Configration.skillsConfig[i].name = pro.GetAttribute("name");
                Configration.skillsConfig[i].job = byte.Parse(pro.GetAttribute("job"));
                Configration.skillsConfig[i].moneycost = int.Parse(pro.GetAttribute("moneycost"));
                Configration.skillsConfig[i].soulcost = int.Parse(pro.GetAttribute("soulcost"));
                Configration.skillsConfig[i].studylv = int.Parse(pro.GetAttribute("requiredlv"));
                for (int k = 0; k < 10; k++)
                {
                    // Reads the attributes rd_value0 to rd_value9 as bytes into slots 0-9.
                    Configration.skillsConfig[i].rd[k] = byte.Parse(pro.GetAttribute("rd_value" + k));
                }
                Configration.skillsConfig[i].roletype = byte.Parse(pro.GetAttribute("roletype"));
                Configration.skillsConfig[i].des = pro.GetAttribute("detail");
                Configration.skillsConfig[i].act_dest = byte.Parse(pro.GetAttribute("act_dest"));
                Configration.skillsConfig[i].type = byte.Parse(pro.GetAttribute("type"));
                Configration.skillsConfig[i].lv_value = int.Parse(pro.GetAttribute("lv_value"));
                Configration.skillsConfig[i].property_value = short.Parse(pro.GetAttribute("property_value"));
                // The comma-separated detail_parms are parsed as integers and scaled by 0.01, so
                // "150,25" becomes 1.5 and 0.25. An entry that fails to parse is only logged, and
                // its slot keeps the float default of 0. An empty attribute gives one empty entry,
                // which is logged.
                string[] desStr = pro.GetAttribute("detail_parms").Split(new Char[] { ',' });
                Configration.skillsConfig[i].desConfig = new float[desStr.Length];
                for (int j = 0; j < desStr.Length; j++)
                {
                    try
                    {
                        Configration.skillsConfig[i].desConfig[j] = int.Parse(desStr[j]) * 0.01f;
                    }
                    catch (Exception)
                    {
                        Debug.Log("error skillconfig " + i + "_" + j);
                    }
                }

            }
            // The Missions node is also stored as dailyrequestXml further down, so both fields
            // refer to the same node.
            Configration.missionConfigXML = root.SelectSingleNode("Missions");
            Configration.stringConfigXML = root.SelectSingleNode("Strings");
            XmlNodeList xmlList14 = root.SelectNodes("SoldierBreakthroughConfig/Breakthrough");
            Configration.breakthroughMoney = new int[xmlList14.Count][];
            for (int i = 0; i < xmlList14.Count; i++)
            {
                // Each breakthrough row has two slots: [0] is moneycost and [1] is soulcost.
                Configration.breakthroughMoney[i] = new int[2];
                pro = (XmlElement)xmlList14[i];
                Configration.breakthroughMoney[i][0] = int.Parse(pro.GetAttribute("moneycost"));
                Configration.breakthroughMoney[i][1] = int.Parse(pro.GetAttribute("soulcost"));
            }
            // Roulette rewards are split into three buckets by type 1, 2 or 3 in two passes. The
            // first pass counts each type, the arrays are then sized exactly, and the counters are
            // reset and reused as write positions in the second pass. For example, types 1, 3, 1
            // give sizes [2, 0, 1]. Rewards of any other type are skipped, and the byte counters
            // cap each type's size.
            Configration.RouletteReward = new int[3][];
            Configration.RouletteRewardCount = new int[3][];
            byte[] RouletteReward = new byte[3];
            XmlNodeList xmlList15 = root.SelectNodes("TurnTableRewards/TurnTableReward");
            for (int i = 0; i < xmlList15.Count; i++)
            {
                pro = (XmlElement)xmlList15[i];
                if (int.Parse(pro.GetAttribute("type")) == 1)
                {
                    RouletteReward[0]++;
                }
                else if (int.Parse(pro.GetAttribute("type")) == 2)
                {
                    RouletteReward[1]++;
                }
                else if (int.Parse(pro.GetAttribute("type")) == 3)
                {
                    RouletteReward[2]++;
                }
            }
            for (int i = 0; i < Configration.RouletteReward.Length; i++)
            {
                Configration.RouletteReward[i] = new int[RouletteReward[i]];
                Configration.RouletteRewardCount[i] = new int[RouletteReward[i]];
                // Resetting the counter here is required, because the fill pass below uses the
                // same counters as the next free index of each bucket.
                RouletteReward[i] = 0;
            }
            for (int i = 0; i < xmlList15.Count; i++)
            {
                pro = (XmlElement)xmlList15[i];
                if (int.Parse(pro.GetAttribute("type")) == 1)
                {
                    Configration.RouletteReward[0][RouletteReward[0]] = int.Parse(pro.GetAttribute("item_id"));
                    Configration.RouletteRewardCount[0][RouletteReward[0]] = int.Parse(pro.GetAttribute("count"));
                    RouletteReward[0]++;
                }
                else if (int.Parse(pro.GetAttribute("type")) == 2)
                {
                    Configration.RouletteReward[1][RouletteReward[1]] = int.Parse(pro.GetAttribute("item_id"));
                    Configration.RouletteRewardCount[1][RouletteReward[1]] = int.Parse(pro.GetAttribute("count"));
                    RouletteReward[1]++;
                }
                else if (int.Parse(pro.GetAttribute("type")) == 3)
                {
                    Configration.RouletteReward[2][RouletteReward[2]] = int.Parse(pro.GetAttribute("item_id"));
                    Configration.RouletteRewardCount[2][RouletteReward[2]] = int.Parse(pro.GetAttribute("count"));
                    RouletteReward[2]++;
                }
            }
            XmlNodeList materialList = root.SelectNodes("Materials/Material");
            // Materials are one-based: the material at position i goes to slot i+1, and slot 0
            // stays null.
            Configration.materials = new string[materialList.Count + 1][];
            for (int i = 0; i < materialList.Count; i++)
            {
                pro = (XmlElement)materialList[i];
                Configration.materials[i + 1] = new string[2];
                Configration.materials[i + 1][0] = pro.GetAttribute("name");
                Configration.materials[i + 1][1] = pro.GetAttribute("info");
            }
            //生产
            string[] nameList = new string[15] { "type", "outid", "costG", "costM", "src1id", "count1", "src2id", "count2", "src3id", "count3", "level", "exp", "id", "produce_type", "blueprint" };
            XmlNodeList produceList = root.SelectNodes("Produces/Produce");
            Configration.blueprintListConfig.Clear();
            Configration.produceConfig.Clear();
            for (int i = 0; i < produceList.Count; i++)
            {
                pro = (XmlElement)produceList[i];
                int[] produceValues = new int[15];
                for (int j = 0; j < 15; j++)
                {
                    produceValues[j] = int.Parse(pro.GetAttribute(nameList[j]));
                }
                if (produceValues[0] == 3)
                {
                    // Recipes of type 3 are also listed as blueprints. Both dictionaries receive
                    // the same array instance under the same key. The key is the 1-based position
                    // of the Produce element, not its id attribute.
                    Configration.blueprintListConfig.Add((short)(i + 1), produceValues);
                }
                Configration.produceConfig.Add((short)(i + 1), produceValues);
            }
            Configration.monsterConfig = root.SelectSingleNode("Monsters");
            Configration.exploreConfigXml = root.SelectSingleNode("Explore");
            Configration.groupConfigXml = root.SelectSingleNode("Groups");
            Configration.soldierDelXml = root.SelectSingleNode("SoldierSacrificeReward");
            Configration.signupRewardXml = root.SelectSingleNode("SignupReward");
            // Missions is stored a second time here, as the node for daily requests.
            Configration.dailyrequestXml = root.SelectSingleNode("Missions");
            Configration.comboXml = root.SelectSingleNode("Combos");
            Configration.heroXml = root.SelectSingleNode("Heros");
            // ConstellationsIncrease rows are looked up per constellation. If that node is absent,
            // the first constellation throws NullReferenceException when SelectNodes is called on
            // null.
            XmlNode constellationGainXml = root.SelectSingleNode("ConstellationsIncrease");
            XmlNodeList constellationList = root.SelectNodes("Constellations/Constellation");
            Configration.constellationConfig.Clear();
            Configration.constellSoulConfig.Clear();
            Configration.constellValueConfig.Clear();
            for (int i = 0; i < constellationList.Count; i++)
            {
                pro = (XmlElement)constellationList[i];
                string name = pro.GetAttribute("name");
                string info = pro.GetAttribute("info");
                int id = int.Parse(pro.GetAttribute("id"));
                // Each constellation maps its id to a two-element array holding its name and info;
                // a repeated id throws on Add.
                Configration.constellationConfig.Add(id, new string[] { name, info });
                XmlNodeList gainList = constellationGainXml.SelectNodes("ConstellationIncrease[@constellationid=" + id + "]");
                int[] maxGain=new int[gainList.Count];
                int[] money=new int[gainList.Count];
                for (int j = 0; j < gainList.Count; j++)
                {
                    XmlElement xel = (XmlElement)gainList[j];
                    int addValue = int.Parse(xel.GetAttribute("addvalue"));
                    int money1 = int.Parse(xel.GetAttribute("money"));
                    int addPercent = int.Parse(xel.GetAttribute("addpercent"));
                    money[j] = money1;
                    if (addValue > 0)
                    {
                        maxGain[j] = addValue;
                    }
                    // addpercent wins over addvalue when both are positive: addvalue 50 with
                    // addpercent 10 stores 10. When neither is positive, the slot stays 0.
                    if (addPercent > 0)
                    {
                        maxGain[j] = addPercent;
                    }

                }
                Configration.constellSoulConfig.Add(id, money);
                Configration.constellValueConfig.Add(id, maxGain);
            }

            // Loading tips keep document order, and each one is also written to the Unity log as
            // it is read.
            XmlNodeList tipsList = root.SelectNodes("Tips/tip");
            Configration.loadTips = new string[tipsList.Count];
            
            for (int i = 0; i < tipsList.Count; i++)
            {
                pro = (XmlElement)tipsList[i];
                Configration.loadTips[i] = pro.GetAttribute("string");
                Debug.Log(Configration.loadTips[i]);
            }
            //帮助信息config
            XmlNode helpConfig = root.SelectSingleNode("helpconfigs");
            XmlNodeList helpConfigList = root.SelectNodes("helps/help");
            Configration.helpInfo = new string[helpConfigList.Count][];
            Configration.helpjump = new int[helpConfigList.Count][];
            Configration.helpName = new string[helpConfigList.Count];
            Configration.helptitle = new string[helpConfigList.Count][];
            for (int i = 0; i < helpConfigList.Count; i++)
            {
                pro = (XmlElement)helpConfigList[i];
                // The name is stored by position i, while the help pages below are stored at id-1.
                // The ids must therefore run from 1 to the help count, or the two indexings
                // disagree or go out of range.
                Configration.helpName[i] = pro.GetAttribute("name");
                int id = int.Parse(pro.GetAttribute("id"));
                // Help pages are taken from the helpconfigs node by help_id, and each page's body,
                // jump_param and title share the same index j.
                XmlNodeList helps = helpConfig.SelectNodes("helpconfig[@help_id=" + id + "]");
                Configration.helpInfo[id - 1] = new string[helps.Count];
                Configration.helpjump[id - 1] = new int[helps.Count];
                Configration.helptitle[id - 1] = new string[helps.Count];
                for (int j = 0; j < helps.Count; j++)
                {
                    XmlElement help = (XmlElement)helps[j];
                    Configration.helpInfo[id - 1][j] = help.GetAttribute("body");
                    Configration.helpjump[id - 1][j] = int.Parse(help.GetAttribute("jump_param"));
                    Configration.helptitle[id - 1][j] = help.GetAttribute("title");
                }
            }
            XmlNodeList rewardList = root.SelectNodes("Rewards/Reward");
            // All reward arrays run in parallel: index i describes the i-th Reward element. id,
            // icon and reward stay strings, while type, subtype and jump_param must parse as ints.
            Configration.rewardCount = rewardList.Count;
            Configration.rewardName = new string[rewardList.Count];
            Configration.rewardId = new string[rewardList.Count];
            Configration.rewardIcon = new string[rewardList.Count];
            Configration.rewardItem = new string[rewardList.Count];
            Configration.rewardType = new int[rewardList.Count];
            Configration.rewardsubtype = new int[rewardList.Count];
            Configration.rewardjump = new int[rewardList.Count];
            for (int i = 0; i < rewardList.Count; i++)
            {
                pro = (XmlElement)rewardList[i];
                Configration.rewardName[i] = pro.GetAttribute("name");
                Configration.rewardId[i] = pro.GetAttribute("id");
                Configration.rewardIcon[i] = pro.GetAttribute("icon");
                Configration.rewardItem[i] = pro.GetAttribute("reward");
                Configration.rewardType[i] = int.Parse(pro.GetAttribute("type"));
                Configration.rewardsubtype[i] = int.Parse(pro.GetAttribute("subtype"));
                Configration.rewardjump[i] = int.Parse(pro.GetAttribute("jump_param"));
            }
            Configration.loginBonusitemid = new int[30][];
            Configration.loginBonusitemprproperty_lv = new int[30][];
            Configration.loginBonusitemcount = new int[30][];
            // The fixed list of 30 package ids gives the order of the login bonus tables: slot i
            // holds the items of the package whose id is num2[i]. A package with no PackageItem
            // children gives empty arrays at that slot.
            int[] num2 = new int[30] { 258, 259, 260, 261, 262, 263, 264, 317, 318, 319, 320, 321, 322, 323, 324, 325, 326, 327, 328, 329, 330, 331, 332, 333, 334, 335, 336, 337, 338, 339 };
            for (int i = 0; i < 30; i++)
            {
                XmlNodeList item = root.SelectNodes("Packages/Package[@id=" + num2[i] + "]/PackageItem");
                Configration.loginBonusitemid[i] = new int[item.Count];
                Configration.loginBonusitemprproperty_lv[i] = new int[item.Count];
                Configration.loginBonusitemcount[i] = new int[item.Count];
                for (int j = 0; j < item.Count; j++)
                {
                    pro = (XmlElement)item[j];
                    Configration.loginBonusitemid[i][j] = int.Parse(pro.GetAttribute("item_id"));
                    Configration.loginBonusitemprproperty_lv[i][j] = int.Parse(pro.GetAttribute("property_lv"));
                    Configration.loginBonusitemcount[i][j] = int.Parse(pro.GetAttribute("count"));
                }
            }
            XmlNodeList AmonsterDrop = root.SelectNodes("AEggs/egg");
            Configration.equipmentAId = new string[AmonsterDrop.Count];
            // The items attribute of each egg is stored unparsed, in document order; the B list
            // below is built the same way.
            for (int i = 0; i < AmonsterDrop.Count; i++)
            {
                pro = (XmlElement)AmonsterDrop[i];
                Configration.equipmentAId[i] = pro.GetAttribute("items");
            }
            XmlNodeList BmonsterDrop = root.SelectNodes("BEggs/egg");
            Configration.equipmentBId = new string[BmonsterDrop.Count];
            for (int i = 0; i < BmonsterDrop.Count; i++)
            {
                pro = (XmlElement)BmonsterDrop[i];
                Configration.equipmentBId[i] = pro.GetAttribute("items");
            }
            XmlNodeList exchange = root.SelectNodes("Exchange/Exchange");
            Configration.money = new string[exchange.Count];
            // Exchange prices are kept as strings, without parsing.
            for (int i = 0; i < exchange.Count; i++)
            {
                pro = (XmlElement)exchange[i];
                Configration.money[i] = pro.GetAttribute("money");
            }
            XmlNodeList Xtraining = root.SelectNodes("TrainingConfig/Rewards/Reward");
            Configration.quicktrainmoney = new int[Xtraining.Count];
            Configration.traingold = new short[Xtraining.Count];
            Configration.trainmoney = new short[Xtraining.Count];
            Configration.trainexp = new int[Xtraining.Count];
            for (int i = 0; i < Xtraining.Count; i++)
            {
                pro = (XmlElement)Xtraining[i];
                Configration.quicktrainmoney[i] = int.Parse(pro.GetAttribute("quickcostmoney"));
                // costgold and cost are parsed as short, so a value outside -32768..32767 throws
                // OverflowException.
                Configration.traingold[i] = short.Parse(pro.GetAttribute("costgold"));
                Configration.trainmoney[i] = short.Parse(pro.GetAttribute("cost"));
                Configration.trainexp[i] = int.Parse(pro.GetAttribute("s_exp"));
            }
            XmlNodeList xEquip = root.SelectNodes("EquipmentRisePropertyRequires/EquipmentRisePropertyRequire");
            Configration.needNum = new int[xEquip.Count];
            for (int i = 0; i < xEquip.Count; i++)
            {
                pro = (XmlElement)xEquip[i];
                Configration.needNum[i] = int.Parse(pro.GetAttribute("need"));
            }
            XmlNodeList xIncrease = root.SelectNodes("IncreaseRequires/IncreaseRequire");

            Configration.increaseMoney = new int[xIncrease.Count];
            for (int i = 0; i < xIncrease.Count; i++)
            {
                pro = (XmlElement)xIncrease[i];
                Configration.increaseMoney[i] = int.Parse(pro.GetAttribute("money"));
            }
            XmlNodeList equipAlldd = root.SelectNodes("EqSuitPropertyConfigs/EqSuitPropertyConfig");
            Configration.equipAddpercent = new int[equipAlldd.Count][];
            for (int i = 0; i < equipAlldd.Count; i++)
            {
                pro = (XmlElement)equipAlldd[i];
                Configration.equipAddpercent[i] = new int[2];
                Configration.equipAddpercent[i][0] = int.Parse(pro.GetAttribute("property_id"));
                Configration.equipAddpercent[i][1] = int.Parse(pro.GetAttribute("addpercent"));
            }
            XmlNodeList PlayerEXp = root.SelectNodes("PlayerLevelExpList/Exp");
            Configration.PlayerExp = new int[PlayerEXp.Count];
            // Player level experience is zero-based: the first Exp element goes to slot 0.
            for (int i = 0; i < PlayerEXp.Count; i++)
            {
                pro = (XmlElement)PlayerEXp[i];
                Configration.PlayerExp[i] = int.Parse(pro.GetAttribute("value"));
            }
            XmlNodeList SoldierEXp = root.SelectNodes("SoldierLevelExp/Exp");
            // Soldier level experience is one-based: the first Exp element goes to slot 1, and
            // slot 0 stays 0.
            Configration.SoldierExp = new int[SoldierEXp.Count + 1];
            for (int i = 0; i < SoldierEXp.Count; i++)
            {
                pro = (XmlElement)SoldierEXp[i];
                Configration.SoldierExp[i + 1] = int.Parse(pro.GetAttribute("value"));
            }
            Configration.trainingConfigs = root.SelectSingleNode("TrainingConfig");
            Configration.soldierSkillConfig = root.SelectSingleNode("SoldierSkill");
            XmlNodeList soldierSkillConfigs = root.SelectNodes("SoldierSkill/Skill");
            // Both skill dictionaries are cleared before this second pass over SoldierSkill/Skill,
            // so reloading does not hit duplicate keys. A skill id repeated within the file still
            // throws on Add.
            Configration.skillDict.Clear();
            Configration.skillBuffDict.Clear();
            SoldierSkill tempSkill = null;
            foreach (XmlNode temp in soldierSkillConfigs)
            {
                pro = (XmlElement)temp;
                tempSkill = new SoldierSkill();
                tempSkill.id = short.Parse(pro.GetAttribute("id"));
                tempSkill.skillname = pro.GetAttribute("name");
                tempSkill.act_type = byte.Parse(pro.GetAttribute("act_type"));
                string skillType = pro.GetAttribute("type");
                try
                {
                    // Only the part of type before the first '-' is used, so "3-1" gives 3. If it
                    // does not convert to a byte, the error is logged and type keeps its default,
                    // while the rest of the skill still loads.
                    tempSkill.type = System.Convert.ToByte(skillType.Split(new char[] { '-' })[0]);
                }
                catch (Exception ex)
                {
                    Debug.Log("skillType=" + skillType);
                    Debug.Log(ex.Message + " " + ex.StackTrace);
                }
                tempSkill.baseValue = int.Parse(pro.GetAttribute("basevalue"));
                tempSkill.percent = short.Parse(pro.GetAttribute("percentage"));
                tempSkill.actcount = byte.Parse(pro.GetAttribute("actcount"));
                tempSkill.score = short.Parse(pro.GetAttribute("score"));
                tempSkill.delay = short.Parse(pro.GetAttribute("delay"));
                tempSkill.lv_value = int.Parse(pro.GetAttribute("lv_value"));
                tempSkill.property_value = short.Parse(pro.GetAttribute("property_value"));
                tempSkill.must_delay_round = byte.Parse(pro.GetAttribute("delay_round"));
                tempSkill.distance = byte.Parse(pro.GetAttribute("distance"));
                for (int i = 0; i < 10; i++)
                {
                    // Reads rd_value0 to rd_value9 into the skill's rd_value slots 0-9.
                    tempSkill.rd_value[i] = byte.Parse(pro.GetAttribute("rd_value" + i));
                }
                tempSkill.skill_type = byte.Parse(pro.GetAttribute("skill_type"));
                tempSkill.casting_mode = byte.Parse(pro.GetAttribute("castingmode"));
                tempSkill.act_dest = byte.Parse(pro.GetAttribute("act_dest"));
                Configration.skillDict.Add(tempSkill.id, tempSkill);
                XmlNodeList buffList = temp.SelectNodes("Buff");
                // Buffs are stored only for skills that have Buff children, so skills without
                // buffs have no key in skillBuffDict at all.
                if (buffList.Count > 0)
                {
                    List<SoldierSkillBuff> buffs = new List<SoldierSkillBuff>();
                    SoldierSkillBuff skillbuff = null;
                    foreach (XmlNode xn in buffList)
                    {
                        pro = (XmlElement)xn;
                        skillbuff = new SoldierSkillBuff();
                        skillbuff.buffid = byte.Parse(pro.GetAttribute("id"));
                        skillbuff.value = short.Parse(pro.GetAttribute("value"));
                        skillbuff.lv_value = short.Parse(pro.GetAttribute("lv_value"));
                        skillbuff.round = byte.Parse(pro.GetAttribute("round"));
                        skillbuff.type = byte.Parse(pro.GetAttribute("type"));
                        buffs.Add(skillbuff);
                    }
                    Configration.skillBuffDict.Add(tempSkill.id, buffs);

                }
            }
            XmlNodeList Xbufflist = root.SelectNodes("Buffers/buff");
            // The buff table is one-based: buff i+1 holds [0] type and [1] removetime, and slot 0
            // stays null.
            Configration.bufflist = new byte[Xbufflist.Count + 1][];
            
            for (int i = 0; i < Xbufflist.Count; i++)
            {
                pro = (XmlElement)Xbufflist[i];
                Configration.bufflist[i + 1] = new byte[2];
                Configration.bufflist[i + 1][0] = byte.Parse(pro.GetAttribute("type"));
                Configration.bufflist[i + 1][1] = byte.Parse(pro.GetAttribute("removetime"));
            }
            //邮件标题
            XmlNodeList mainTitleList = root.SelectNodes("UserMails/UserMail");
            // Mail text is indexed by each mail's type attribute, not by position. Types must lie
            // between 0 and the mail count, and a repeated type overwrites the earlier one.
            Configration.MailTitle = new string[mainTitleList.Count + 1];
            Configration.MailInfo = new string[mainTitleList.Count + 1];
            for (int i = 0; i < mainTitleList.Count; i++)
            {
                pro = (XmlElement)mainTitleList[i];
                int id = (short.Parse(pro.GetAttribute("type")));
                Configration.MailTitle[id] = pro.GetAttribute("title");
                Configration.MailInfo[id] = pro.GetAttribute("info");
            }
            XmlNodeList ArenaList = root.SelectNodes("Arena");
            // Only "Arena" elements directly under the root are read. When there are several, the
            // last one's prices win; when there are none, arenacoin and arenacash keep their
            // previous values.
            foreach (XmlNode temp in ArenaList)
            {
                pro = (XmlElement)temp;
                Configration.arenacoin = pro.GetAttribute("money_price");
                Configration.arenacash = pro.GetAttribute("gold_price");
            }

        }
    }
}
