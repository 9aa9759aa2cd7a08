/*
 * Reads an index of XML config files, loads each file meant for the currently selected server into
 * Configration under its code, then flattens four of those documents into arrays and tables on
 * Configration. Execute only logs and calls LoadXML. The loaders after the loop look up documents
 * by the codes "root", "equipments", "activity", "paymenttable" and "cost", so those entries must
 * be in the index and must load before the loaders run. Each run allocates new arrays and clears
 * the tables before refilling them, so loading again replaces the earlier data instead of adding
 * to it.
 */
using System.IO;
using System.Text;
using System.Xml;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.Controller
{
    internal class LoadXMLCommand : SimpleCommand
    {
        public const string COMMAND_NAME = "CMD_LoadXMLCommand";

        public LoadXMLCommand()
        {
        }

        public override void Execute(INotification notification)
        {
            base.Execute(notification);
            Debug.LogError("LoadXML..");
            LoadXML();
        }

        public void LoadXML()
        {
            GameStatusVO gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
            string xml = File.ReadAllText(Configration.getFileUrl("config/ServerConffile.xml"), Encoding.UTF8);
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            // The index's root element must be named ServerConf. Otherwise SelectSingleNode
            // returns null and the next line throws.
            XmlNode serverConf = document.SelectSingleNode("ServerConf");
            // The id is spliced into the XPath, so an entry is picked if its server_id is that id
            // or "*". For example, with id 3, entries marked '3' and '*' load and an entry marked
            // '4' is skipped.
            XmlNodeList confFiles = serverConf.SelectNodes("Conffile[@server_id='" + gameStatus.LastSelectedServerId + "' or @server_id='*']");
            Debug.Log("configFiles:" + confFiles.Count);
            foreach (XmlNode confNode in confFiles)
            {
                XmlElement element = (XmlElement)confNode;
                // '#' in the filename attribute stands for a path separator, so "config#equip.xml"
                // becomes "config/equip.xml" before it is resolved through getFileUrl.
                string fileName = element.GetAttribute("filename").Replace('#', '/');
                string content = File.ReadAllText(Configration.getFileUrl(fileName), Encoding.UTF8);
                string code = element.GetAttribute("code");
                Debug.Log("load[" + code + "]:" + fileName);
                XmlDocument configDocument = new XmlDocument();
                configDocument.LoadXml(content);
                // LastChild is the document's last top-level node. That is normally the root
                // element, but a comment placed after the root would be stored instead.
                Configration.setXmlConfig(code, configDocument.LastChild);
            }
            // These run only after every picked file has been stored, because each loader reads
            // its document back by code.
            this.loadEquipment();
            this.loadActivity();
            this.loadPaymentTable();
            this.loadCostValue();
        }

        /// <summary>
        /// Fills parallel arrays on Configration, with index i being the activity's position in the
        /// "activity" document. activityId[i] holds the id, type, icon and jump_param values in
        /// that order. The four mission arrays for activity i share index j. GetAttribute returns
        /// an empty string for a missing attribute, and int.Parse then throws a FormatException,
        /// which stops the rest of LoadXML.
        /// </summary>
        private void loadActivity()
        {
            XmlElement element;
            XmlNode xmlConfig = Configration.getXmlConfig("activity");
            XmlNodeList activities = xmlConfig.SelectNodes("Activity");
            // Every per-activity array is sized to the same count so that index i lines up across
            // all of them.
            Configration.activityName = new string[activities.Count];
            Configration.activityTitle = new string[activities.Count];
            Configration.activityId = new int[activities.Count][];
            Configration.activitymsg = new string[activities.Count][];
            Configration.activityMissionType = new int[activities.Count][];
            Configration.activity_missionId = new int[activities.Count][];
            Configration.activity_index = new int[activities.Count][];
            Configration.valid = new int[activities.Count];
            for (int i = 0; i < activities.Count; i++)
            {
                element = (XmlElement)activities[i];
                Configration.activityName[i] = element.GetAttribute("name");
                Configration.activityTitle[i] = element.GetAttribute("introduction");
                Configration.activityId[i] = new int[4];
                Configration.valid[i] = int.Parse(element.GetAttribute("valid"));
                Configration.activityId[i][0] = int.Parse(element.GetAttribute("id"));
                Configration.activityId[i][1] = int.Parse(element.GetAttribute("type"));
                Configration.activityId[i][2] = int.Parse(element.GetAttribute("icon"));
                Configration.activityId[i][3] = int.Parse(element.GetAttribute("jump_param"));
                // The parsed id goes into the XPath unquoted. For example, id 7 gives
                // "Activities/Activity[@id=7]/ActivityMission". If nothing matches, the mission
                // arrays for that activity have length zero.
                XmlNodeList missions = xmlConfig.SelectNodes("Activities/Activity[@id=" + Configration.activityId[i][0] + "]/ActivityMission");
                Configration.activityMissionType[i] = new int[missions.Count];
                Configration.activitymsg[i] = new string[missions.Count];
                Configration.activity_missionId[i] = new int[missions.Count];
                Configration.activity_index[i] = new int[missions.Count];
                for (int j = 0; j < missions.Count; j++)
                {
                    element = (XmlElement)missions[j];
                    Configration.activityMissionType[i][j] = int.Parse(element.GetAttribute("type"));
                    Configration.activitymsg[i][j] = element.GetAttribute("introduction");
                    Configration.activity_missionId[i][j] = int.Parse(element.GetAttribute("activity_mission_id"));
                    Configration.activity_index[i][j] = int.Parse(element.GetAttribute("index"));
                }
            }
        }

        /// <summary>
        /// The payments array is sized by the number of payment nodes but indexed by each node's id
        /// attribute, so ids must lie in 0..count-1. For example, three nodes with ids 0, 1 and 2
        /// fill every slot. An id of 3 among three nodes throws an IndexOutOfRangeException. A slot
        /// that no id names stays null.
        /// </summary>
        private void loadPaymentTable()
        {
            XmlElement element;
            XmlNode xmlConfig = Configration.getXmlConfig("paymenttable");
            XmlNodeList paymentNodes = xmlConfig.SelectNodes("payment");
            Configration.payments = new int[paymentNodes.Count][];
            for (int i = 0; i < paymentNodes.Count; i++)
            {
                element = (XmlElement)paymentNodes[i];
                // Each row is [payment, amount, gold, id], and the id is also stored in slot 3.
                Configration.payments[int.Parse(element.GetAttribute("id"))] = new int[4];
                Configration.payments[int.Parse(element.GetAttribute("id"))][3] = int.Parse(element.GetAttribute("id"));
                Configration.payments[int.Parse(element.GetAttribute("id"))][0] = int.Parse(element.GetAttribute("payment"));
                Configration.payments[int.Parse(element.GetAttribute("id"))][1] = int.Parse(element.GetAttribute("amount"));
                Configration.payments[int.Parse(element.GetAttribute("id"))][2] = int.Parse(element.GetAttribute("gold"));
            }
        }

        /// <summary>
        /// Reads the property and part names from "root", then builds several tables from the
        /// "equipments" document. The first pass fills tables keyed by equipment id. The second and
        /// third passes build blueprint rows and base property rows. The last step builds three
        /// mall shelves of equipment ids.
        /// </summary>
        private void loadEquipment()
        {
            XmlElement element;
            XmlNode xmlConfig = Configration.getXmlConfig("root");
            // Names are stored in document order, so a property's position in this array is its
            // index.
            XmlNodeList propertyNodes = xmlConfig.SelectNodes("EquipmentProperties/EquipmentProperty");
            Configration.equipmentprotpery = new string[propertyNodes.Count];
            for (int i = 0; i < propertyNodes.Count; i++)
            {
                element = (XmlElement)propertyNodes[i];
                Configration.equipmentprotpery[i] = element.GetAttribute("name");
            }
            XmlNodeList partNodes = xmlConfig.SelectNodes("Partnames/Partname");
            Configration.partNames = new string[partNodes.Count];
            for (int j = 0; j < partNodes.Count; j++)
            {
                element = (XmlElement)partNodes[j];
                Configration.partNames[j] = element.GetAttribute("name");
            }
            XmlNode equipments = Configration.getXmlConfig("equipments");
            XmlNodeList equipmentNodes = equipments.SelectNodes("Equipment");
            // The tables are cleared before filling so that a reload replaces the old entries.
            Configration.equiptype.Clear();
            Configration.allequipmentName.Clear();
            Configration.equipconfigstr.Clear();
            Configration.allequipmentInfo.Clear();
            Configration.equipmentConfig.Clear();
            Configration.equipmentAllInfo.Clear();
            Configration.mallitemConfig.Clear();
            for (int k = 0; k < equipmentNodes.Count; k++)
            {
                element = (XmlElement)equipmentNodes[k];
                string name = element.GetAttribute("name");
                // id, job, level and type are parsed as short, so values outside -32768..32767
                // throw an OverflowException.
                short id = short.Parse(element.GetAttribute("id"));
                short job = short.Parse(element.GetAttribute("job"));
                short level = short.Parse(element.GetAttribute("level"));
                short type = short.Parse(element.GetAttribute("type"));
                int gold = int.Parse(element.GetAttribute("gold"));
                int originalGold = int.Parse(element.GetAttribute("originalgold"));
                // All seven tables in this loop share the same short id as their key.
                Configration.equiptype.Add(id, type);
                Configration.allequipmentName.Add(id, name);
                Configration.equipconfigstr.Add(id, element.GetAttribute("configstr"));
                string info = element.GetAttribute("info");
                Configration.allequipmentInfo.Add(id, info);
                // equipmentConfig rows are [job, level, type]. mallitemConfig rows below are
                // [gold, originalgold].
                Configration.equipmentConfig.Add(id, new short[] { job, level, type });
                // The XmlElement itself is kept, so later code can read any attribute that is not
                // copied into the other tables.
                Configration.equipmentAllInfo.Add(id, element);
                int[] prices = new int[] { gold, originalGold };
                Configration.mallitemConfig.Add(id, prices);
            }
            // The second and third passes run the same query again and key their rows by ints
            // parsed from the attributes.
            XmlNodeList allEquipments = equipments.SelectNodes("Equipment");
            Configration.equipmentblueprint.Clear();
            for (int m = 0; m < allEquipments.Count; m++)
            {
                element = (XmlElement)allEquipments[m];
                int type = int.Parse(element.GetAttribute("type"));
                int id = int.Parse(element.GetAttribute("id"));
                // Only equipment whose type equals 0x16 gets a blueprint row, made of
                // [extendvalue0, extendvalue1, icon] and keyed by id.
                if (type == 0x16)
                {
                    int[] blueprint = new int[] { int.Parse(element.GetAttribute("extendvalue0")), int.Parse(element.GetAttribute("extendvalue1")), int.Parse(element.GetAttribute("icon")) };
                    Configration.equipmentblueprint.Add(id, new int[] { blueprint[0], blueprint[1], blueprint[2] });
                }
            }
            // This table is keyed by icon, not by id, and only takes equipment with type 5 or less
            // and a nonzero icon.
            Configration.equipmentinitprotpery.Clear();
            for (int n = 0; n < allEquipments.Count; n++)
            {
                element = (XmlElement)allEquipments[n];
                int icon = int.Parse(element.GetAttribute("icon"));
                int type = int.Parse(element.GetAttribute("type"));
                if ((type <= 5) && (icon != 0))
                {
                    XmlNodeList propertyList = allEquipments[n].SelectNodes("Property");
                    // Slots 0..10 hold the values for property ids 0..10. Ids outside that range
                    // are dropped, ids that are absent stay 0, and a repeated id keeps its last
                    // value. For example, Property id=2 value=15 and id=12 value=9 give
                    // values[2]=15 and drop the 9.
                    int[] values = new int[11];
                    for (int p = 0; p < propertyList.Count; p++)
                    {
                        XmlElement property = (XmlElement)propertyList[p];
                        int propertyId = int.Parse(property.GetAttribute("id"));
                        int value = int.Parse(property.GetAttribute("value"));
                        if ((propertyId >= 0) && (propertyId <= 10))
                        {
                            values[propertyId] = value;
                        }
                    }
                    // Equipment without any Property children gets no row, even if it passes the
                    // type and icon test.
                    if (propertyList.Count > 0)
                    {
                        Configration.equipmentinitprotpery.Add(icon, new int[] { values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7], values[8], values[9], values[10] });
                    }
                }
            }
            // Shelf 0 holds recommended ids. Shelves 1 and 2 hold ids whose shelfIndex is 1 or 2,
            // in document order.
            Configration.mallItemList = new int[3][];
            // The XPath compares recommend as a number, so entries with 0, a negative value or no
            // recommend attribute are left out.
            XmlNodeList recommended = equipments.SelectNodes("Equipment[@recommend>0]");
            int[][] recommends = new int[recommended.Count][];
            for (int r = 0; r < recommended.Count; r++)
            {
                element = (XmlElement)recommended[r];
                recommends[r] = new int[2];
                recommends[r][0] = int.Parse(element.GetAttribute("id"));
                recommends[r][1] = int.Parse(element.GetAttribute("recommend"));
            }
            // The [id, recommend] rows are passed to SortRecommend with DESC before the ids are
            // copied, so shelf 0 keeps whatever order that sort leaves.
            Configration.SortRecommend(recommends, Configration.SortType.DESC);
            Configration.mallItemList[0] = new int[recommended.Count];
            for (int r = 0; r < recommended.Count; r++)
            {
                Configration.mallItemList[0][r] = recommends[r][0];
            }
            XmlNodeList shelf1 = equipments.SelectNodes("Equipment[@shelfIndex=1]");
            Configration.mallItemList[1] = new int[shelf1.Count];
            for (int s = 0; s < shelf1.Count; s++)
            {
                element = (XmlElement)shelf1[s];
                Configration.mallItemList[1][s] = int.Parse(element.GetAttribute("id"));
            }
            XmlNodeList shelf2 = equipments.SelectNodes("Equipment[@shelfIndex=2]");
            Configration.mallItemList[2] = new int[shelf2.Count];
            for (int s = 0; s < shelf2.Count; s++)
            {
                element = (XmlElement)shelf2[s];
                Configration.mallItemList[2][s] = int.Parse(element.GetAttribute("id"));
            }
        }

        /// <summary>
        /// Each row of costValue is [type, value], in document order.
        /// </summary>
        private void loadCostValue()
        {
            XmlElement element;
            XmlNode xmlConfig = Configration.getXmlConfig("cost");
            XmlNodeList costs = xmlConfig.SelectNodes("Cost");
            Configration.costValue = new int[costs.Count][];
            for (int i = 0; i < costs.Count; i++)
            {
                element = (XmlElement)costs[i];
                Configration.costValue[i] = new int[2];
                Configration.costValue[i][0] = int.Parse(element.GetAttribute("type"));
                Configration.costValue[i][1] = int.Parse(element.GetAttribute("value"));
            }
        }
    }
}
