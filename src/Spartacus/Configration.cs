/*
 * Holds the client's global settings and loaded game tables as static members of one class,
 * alongside helpers that read them. Connection hosts, ports and build flags start from inline
 * defaults. The XML nodes, arrays and dictionaries for equipment, heroes, strings and effects
 * start empty or null. Helpers such as getString, getEquipmentConfig, getConfig and
 * SelectEquipmentEffect read those tables, so the tables must be assigned before the helpers run.
 * A second group of helpers resolves where local game files live on each platform, sharing one
 * lazily cached data path; the rest are small utilities for sorting, a combat score and NGUI
 * anchoring.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.IO;

namespace Assets.valdaren.Spartacus
{
    public class Configration
    {
        public static bool isLowMemoryMachine = false;
        /// <summary>
        /// Folder name shared by getUrl, getRootUrl and getFileUrl, so every platform's local game
        /// directory ends in spartacus_mvc/, e.g. /sdcard/spartacus_mvc/ on Android.
        /// </summary>
        public const string GAME_NAME = "spartacus_mvc";

        public static int groupServicePort;

        public static int gameServerPort;

        public static short[][] jiangpin;

        public static string groupServiceHost;

        public static string gameServerHost;

        public static string ServerIP =  "game.example" ;

        public static string password = "<PASSWORD>";

        public static string BULLETIN_URL = "http://192.168.0.3/logingate/bulletin/server/";

        public static int loginGatePort = 8200;

        public static int version = 10009;

        public static string loginGateHost = "gate.example";

        public static string RES_URI = "http://gate.example/resource/index.php/";

        public static bool isTestMode =false;

        public static int clientVersion = 13;

        public static bool isNeedToUpdate = true;

        public static string sdkName = "normal";
        /// <summary>
        /// This flag and the is...Building flags below all default to false; in this class only
        /// InitSdkName changes one of them, setting isSDKAndroidBuilding.
        /// </summary>
        public static bool isAppStoreBuilding = false;

        public static string BundleIdentifier = "cc.valdaren.Spartacus";

        public static bool isCMCCBuilding = false;

        public static bool isKaKaoBuilding = false;

        public static bool isEngVerBuilding = false;

        public static bool isIOSBuilding = false;

        public static bool is91IOSBuilding = false;

        public static bool is91AndroidBuilding = false;

        public static bool isKyIOSBuilding = false;

        public static bool isPPIOSBuilding = false;

        public static bool isI4IOSBuilding = false;

        public static bool isXYIOSBuilding = false;
        
        public static bool isHMIOSBuilding = false;

        public static bool isIYYIOSBuilding = false;

        public static bool isTBTIOSBuilding = false;

        public static bool isDLIOSBuilding = false;

        public static bool isSDKIOSBuilding=false;

        public static bool isSDKAndroidBuilding=false;

        /// <summary>
        /// Defaults to "1001"; InitSdkName replaces it.
        /// </summary>
        public static string QUDAOID = "1001";

        public static string umengAppkeyAndroid = "<UMENG_APP_KEY_ANDROID>";

        public static string umengAppkeyIOS = "<UMENG_APP_KEY_IOS>";

        public static int Port = 7801;

        public static int chatPort = 9000;

        /// <summary>
        /// Unity layers are numbered 0 to 31: 31 is the highest user layer and 0 is Unity's
        /// built-in Default layer.
        /// </summary>
        public static int Layer_GUI = 31;

        public static int Layer_DEFAULT = 0;

        /// <summary>
        /// The two depth bands of the 2D scene as ApplicationMediator fills them: views stack from 0
        /// below the dialogs at 1700, and dialogs from 1700 below the notifications at 2200. Each band
        /// has a name, a first depth and the boundary it stays under.
        /// </summary>
        public const string STR_RESOURCE_LAYER_FIRST = "view";
        public const int NUM_RESOURCE_LAYER_FIRST = 0;
        public const int NUM_RESOURCE_LAYER_BOUNDARY_FIRST = 1700;
        public const string STR_RESOURCE_LAYER_SECOND = "dialog";
        public const int NUM_RESOURCE_LAYER_SECOND = 1700;
        public const int NUM_RESOURCE_LAYER_BOUNDARY_SECOND = 2200;

        public static byte horizontalNum = 3;

        public static byte verticalNum = 3;

        public static float horizontalDistance = 1f;

        public static float verticalDistance = 1f;

        public static float RiverWidth = 1.4f;
        public static int Def_Value = 3276;

        public static int STANDARD_WIDTH = 800;

        public static int STANDARD_HEIGHT = 480;

        public static short PerSoldierSkillCount = 11;

        /// <summary>
        /// These keyed tables start empty, and no method in this class adds entries to them.
        /// </summary>
        public static Dictionary<int, int> herofaceConfig = new Dictionary<int, int>();

        public static Dictionary<int, int> herostarConfig = new Dictionary<int, int>();

        public static Dictionary<int, int> herojobConfig = new Dictionary<int, int>();

        public static Dictionary<int, string> heronameConfig = new Dictionary<int, string>();

        public static Dictionary<int, int[]> equipmentinitprotpery = new Dictionary<int, int[]>();

        public static Dictionary<int, int[]> equipmentblueprint = new Dictionary<int, int[]>();

        public static Dictionary<int, int[]> mallitemConfig = new Dictionary<int, int[]>();

        /// <summary>
        /// Values are '|'-separated strings whose first token names a model slot; getConfig looks
        /// them up by equipment id and applies only those starting with "weapon".
        /// </summary>
        public static Dictionary<int, string> equipconfigstr = new Dictionary<int, string>();

        public const byte SoldierPropertyCount = 10;

        /// <summary>
        /// NGUI inline color tags in [rrggbb] hex form; text following such a tag in a label is
        /// drawn in that color.
        /// </summary>
        public static string[] equipnameColor = { "[ffffff]", "[00ff00]", "[0089ff]","[ffff00]" };

        public static string[] equippropertyColor = { "[ffffff]", "[00ff00]", "[ffff00]" };

        /// <summary>
        /// Heal symbol written after a heal amount in the battle's floating numbers.
        /// </summary>
        public const string candySymbol = "+";

        /// <summary>
        /// Keyed by short, so getEquipmentConfig narrows its int id to short before the lookup; ids
        /// outside the short range cannot match as given.
        /// </summary>
        public static Dictionary<short, XmlElement> equipmentAllInfo = new Dictionary<short, XmlElement>();

        public static Dictionary<short, short[]> equipmentConfig = new Dictionary<short, short[]>();

        public static Dictionary<short, string> allequipmentInfo = new Dictionary<short, string>();

        public static Dictionary<short, string> allequipmentName = new Dictionary<short, string>();

        public static short[] skillsRead = { -2, -2, -3, -3 };

        /// <summary>
        /// Each of the five colors is fully opaque (alpha 0xff).
        /// </summary>
        public static Color32[] soldierNameColor =
           {
            new Color32(0xff,0xff,0xff,0xff),
            new Color32(0x00,0xff,0x00,0xff),
            new Color32(0x00,0x89,0xff,0xff),
            new Color32(0xf8,0x0d,0xff,0xff),
            new Color32(0xff,0x19,0x3f,0xff)
             };

        // 星座触发条件表
        public static Dictionary<int, string[]> constellationConfig = new Dictionary<int, string[]>();

        public static Dictionary<int, int[]> constellupConfig = new Dictionary<int, int[]>();

        public static Dictionary<int, int[]> constellSoulConfig = new Dictionary<int, int[]>();

        public static Dictionary<int, int[]> constellValueConfig = new Dictionary<int, int[]>();

        public static Dictionary<int, short> equiptype = new Dictionary<int, short>();

        public static Dictionary<short, int[]> produceConfig = new Dictionary<short, int[]>();

        public static Dictionary<short, int[]> blueprintListConfig = new Dictionary<short, int[]>();

        public static Dictionary<short, SoldierSkill> skillDict = new Dictionary<short, SoldierSkill>();

        public static Dictionary<short, List<SoldierSkillBuff>> skillBuffDict = new Dictionary<short, List<SoldierSkillBuff>>();

        /// <summary>
        /// Private registry of named XML nodes, reached only through getXmlConfig, setXmlConfig and
        /// EquipmentXmlConfig.
        /// </summary>
        static Dictionary<string, XmlNode> xmlConfig = new Dictionary<string, XmlNode>();

        public static XmlNode soldierSkillConfig;

        public static XmlNode monsterConfig;

        public static XmlNode MapRewardConfig;

        public static XmlNode configXML;

        public static SkillConfigData[] skillsConfig;

        public static string[] jobNames;

        /// <summary>
        /// Indexed by job; each entry is a '|'-separated list of model tokens that getConfig
        /// returns as is or edits when weapons are equipped.
        /// </summary>
        public static string[] jobModels;

        public static string[] inSmithJobName;

        public static XmlNode heroConfig;

        public static XmlNode heroArrayConfig;

        public static string[] heroComboInfo;

        public static string[] heroComboMsg;

        public static string[] heroComboName;


        public static int[] heroComboType;

        public static int[][] comboID;

        public static int[][] comboHeroid;

        public static XmlNode improveConfig;

        public static string[] propertyNames;

        public static string[] partNames;

        public static string[] equipmentprotpery;

        public static int[][] payments;

        public static int[][] mallItemList;

        public static int[][] RouletteReward;

        public static int[][] RouletteRewardCount;

        public static int[][] breakthroughMoney;

        public static string[] loadTips;

        public static string[][] helpInfo;

        public static string[] helpName;

        public static int[][] helpjump;

        public static string[][] helptitle;

        public static string[] activityName;

        public static string[] activityTitle;

        public static int[][] activityId;

        public static int[][] activityMissionType;

        public static string[][] activitymsg;

        public static int[][] activity_missionId;

        public static int[][] activity_index;

        public static int[] valid;

        public static int[] newExploremonsterid;

        public static int[][] MapRewardList;

        public static string[][] newExploremonsterlevelname;

        public static string[][] newExplore;

        public static string[][] newExplorePlace;

        public static string[][] newExploreItemid;

        public static string[] rewardName;

        public static string[] rewardIcon;

        public static string[] rewardId;

        public static string[] rewardItem;

        public static int[] rewardType;

        public static int[] rewardsubtype;

        public static int rewardCount;

        public static int[] rewardjump;

        public static int[][] loginBonusitemid;

        public static int[][] loginBonusitemprproperty_lv;

        public static int[][] loginBonusitemcount;

        public static string[] money;

        public static short[] traingold;

        public static short[] trainmoney;

        public static int[] trainexp;

        public static int[] quicktrainmoney;

        public static string[] equipmentAId;

        public static string[] equipmentBId;

        public static int[] needNum;

        public static int[] increaseMoney;

        public static int[][] equipAddpercent;

        public static int[] skillImproveConfigs;

        public static int[][] costValue;

        public static string[][] materials;

        public static Dictionary<short, string[]> equipmentinfo;

        public static string arenacoin;

        public static string arenacash;

        public static XmlNode missionConfigXML;

        /// <summary>
        /// getString selects String children by numeric id and returns their value attribute, so
        /// this must be assigned before getString runs.
        /// </summary>
        public static XmlNode stringConfigXML;

        public static FormationDetail[] myform;

        public static VipInfo[] vipinfo;

        public static XmlNode exploreConfigXml;

        public static XmlNode groupConfigXml;

        public static XmlNode soldierDelXml;

        public static XmlNode signupRewardXml;

        public static XmlNode dailyrequestXml;

        public static XmlNode comboXml;

        public static XmlNode heroXml;

        public static ExploreConfig[] exploreConfig;

        public static int[] SoldierExp;

        public static int[][] SoldierSacrificeReward;

        public static int[] PlayerExp;

        public static byte[] trainTimelist;

        public static XmlNode trainingConfigs;

        public static byte[][] bufflist;

        public static byte[] MailType;

        public static string[] MailTitle;

        public static string[] MailInfo;

        /// <summary>
        /// Null until assigned; SelectEquipmentEffect enumerates it, so it must be set before that
        /// call.
        /// </summary>
        public static List<EquipmentEffect> equipmentEffectList;

        public static Dictionary<int, UnityEngine.WWW> effectDic = new Dictionary<int, UnityEngine.WWW>();

        /// <summary>
        /// An entry's index is its position in this list, so inserting or removing one shifts every
        /// later index; the first 44 names end with their own index, e.g. Wrath-40 at position 40.
        /// </summary>
        public static string[] EffectUrl =
        {
            "effects/Collide-0",
            "effects/BlastChopped-1",
            "effects/Stabbed-2",
            "effects/FatalSting-3",
            "effects/Devastate-4",
            "effects/Violent-5",
            "effects/JumpCut-6",
            "effects/MultipleStab-7",
            "effects/SpeedRenewable-8",
            "effects/StyleCut-9",
            "effects/NuclearStar-10",
            "effects/Hamstring-11",
            "effects/SRC-12",
            "effects/ShieldBash-13",
            "effects/Shattering-14",
            "effects/FortressSturdy-15",
            "effects/CyclotronShield-16",
            "effects/Sasser-17",
            "effects/DropHammerTrial-18",
            "effects/HateBlow-19",
            "effects/Ridicule-20",
            "effects/ShieldShock-21",
            "effects/SmallFireball-22",
            "effects/IceHockey-23",
            "effects/ConeCold-24",
            "effects/FatalBurning-25",
            "effects/CreamShield-26",
            "effects/Sunburst-27",
            "effects/ColdBlasting-28",
            "effects/MeteoriteFall-29",
            "effects/FrostThorn-30",
            "effects/StarShower-31",
            "effects/SnowStorm-32",
            "effects/Divinity-33",
            "effects/Gift-34",
            "effects/LightBlasting-35",
            "effects/Curse-36",
            "effects/BeCured-37",
            "effects/Discipline-38",
            "effects/SacrificeCarols-39",
            "effects/Wrath-40",//40
            "effects/Shelter-41",
            "effects/Recovery-42",
            "effects/LightRain-43",
            "effects/JSMagic",
            "effects/SWMagic",
            "effects/FSMagic",
            "effects/MSMagic",
            "effects/buff8",
            "effects/buff16",
            "effects/Dizziness",//50
            "effects/buff18",
            "effects/Freeze",
            string.Empty,
            string.Empty,
            "effects/buff26",
            "effects/TrainingRoom",
            "effects/Overtraining",
            "effects/QH1",
            "effects/QH2",
            "effects/QH3",//60
            "effects/QH4",
            "effects/QH5",
            "effects/QH6",
            "effects/Appear1",
            "effects/GraveEffect",
            "effects/FSCollide-0",
            "effects/shadow",
            "effects/EvolutionEffect",
            "effects/Skillwage",
            "effects/SpotLight",
            "effects/MagicBall01",
            "effects/MagicBall02",
            "effects/MagicBall03",
            "effects/MagicBall04",
            "effects/MagicBall05",
            "effects/MagicBall06",
            "effects/buff22",
            "effects/buff5",
            "effects/arrow",
            "effects/buff13",
            "effects/buff14",
            "effects/buff29","effects/buff30"



         };

        /// <summary>
        /// Switches the static build identity to the SDK Android channel: it raises
        /// isSDKAndroidBuilding, sets sdkName and BundleIdentifier, and leaves QUDAOID at "2005".
        /// </summary>
        public static void InitSdkName()
        {
            isSDKAndroidBuilding = true;
            QUDAOID = "2001";
            Configration.BundleIdentifier = "cc.valdaren.Spartacus.sdk.uc";
            Configration.sdkName = "uca";
            QUDAOID = "2005";

        }

        /// <summary>
        /// Returns null for a name never set, instead of throwing as the dictionary indexer would.
        /// </summary>
        public static XmlNode getXmlConfig(string name)
        {
            if (xmlConfig.ContainsKey(name))
            {
                return xmlConfig[name];
            }
            return null;
        }
        /// <summary>
        /// Adds or replaces: setting an existing name overwrites its node, and a null node is
        /// stored as is, which getXmlConfig then returns just like a missing entry.
        /// </summary>
        public static void setXmlConfig(string name, XmlNode node)
        {
            xmlConfig[name] = node;
        }

        /// <summary>
        /// Shortcut for the node registered under "equipments"; null until setXmlConfig stores one.
        /// </summary>
        public static XmlNode EquipmentXmlConfig
        {
            get { return getXmlConfig("equipments"); } 
        }

        public const int BUFFLIST_TYPE = 0;

        public const int BUFFLIST_REMOVETIME = 1;

        /// <summary>
        /// Compile-time constant 32400 (3600 * 9).
        /// </summary>
        public const int trainTime = 3600 * 9;

        public enum SceneType
        {
            SOLDIER_CATHEDRAL = 0,
            SOLDIER_FORMATION = 1,
            SOLDIER_HANDBOOK = 2,
            SOLDIER_SOLDIERINFO = 3,
            SOLDIER_SOLDIERUPGRADE = 4,
            SOLDIER_INFIGHT = 5
        }

        /// <summary>
        /// ASC puts smaller values first and DESC larger ones, in Sort, SortRecommend, soldierSort
        /// and soldierDelectSort.
        /// </summary>
        public enum SortType
        {
            ASC,
            DESC
        }

        public enum SoldierShowType
        {
            In_Church,
            In_HandBook,
            In_SoldierMenu_Equip,
            In_SoldierMenu_Food,
            In_Formation,
            In_Battle,
            In_Improve,
            In_Explore
            
        }

        /// <summary>
        /// Item type codes, the @type of an Equipment config element (Equipment.type): 0 to 5 use
        /// equipAtlas; 6, 7, 10, 18, 20 and 22 materialAtlas; the others mallAtlas.
        /// </summary>
        public enum EquipmentType
        {
            DRIVERLICENSE = 0, CLOTH = 1, FUNCTION = 2, SPECIALitem = 3, SPECIALcake = 4, SPECIALradio = 5,
            NUMBER = 6, NUMBERnocp = 7, COUPON = 10, SPECIALblueprint = 18, SPECIALengine = 20, EQUIPMENT = 22,
            NUMBEROTHNBR = 8, SPECIALshop = 9, BULL = 11, SPECIALback = 14, SPECIALhouse = 15, CONSUMABLE = 16,
            SPECIALjid = 17, number = 19, SPECIALtools = 21
        }

       /// <summary>
       /// Maps a star level to its level cap in steps of 20: 0 gives 0, 3 gives 60, 5 gives 100;
       /// any starLv outside 0 to 5 throws IndexOutOfRangeException.
       /// </summary>
       public static int getSoldierMaxLevel(int starLv)
        {
            int[] LevelPond = { 0, 20, 40, 60, 80, 100 };
            return LevelPond[(int)starLv];
        }

       


        /// <summary>
        /// Looks up display text by id in stringConfigXML, which must be assigned first; a missing
        /// id does not throw but returns a fallback string.
        /// </summary>
        public static string getString(int dialogId)
        {
            // The id is inserted unquoted, so XPath compares the id attribute as a number: [@id=5]
            // also matches id="05".
            XmlElement node = Configration.stringConfigXML.SelectSingleNode("String[@id=" + dialogId + "]") as XmlElement;
            if (node != null)
            {
                return node.GetAttribute("value");
            }
            // Missing ids fall back to the prefix 错误代码 ("error code:") plus the id, e.g. 错误代码:42.
            return "错误代码:" + dialogId;
        }

        /// <summary>
        /// Reads equipmentAllInfo and returns null when the id is absent, since TryGetValue sets
        /// the out value to its default.
        /// </summary>
        public static XmlElement getEquipmentConfig(int equipid)
        {
            XmlElement node;
            equipmentAllInfo.TryGetValue((short)equipid, out node);
            return node;
        }

        /// <summary>
        /// Returns the config's icon attribute as an int, which must parse or int.Parse throws; an
        /// id with no config returns itself, e.g. 1234 gives 1234.
        /// </summary>
        public static int getEquipmentIcon(int equipid)
        {
            XmlElement node = getEquipmentConfig(equipid);
            if (node != null)
            {
                return int.Parse(node.GetAttribute("icon"));
            }
            else
            {
                return equipid;
            }
        }

        /// <summary>
        /// Anchors all four edges of ui to bgui's transform with new NGUI anchor points, replacing
        /// any anchors ui already had. Each edge takes a relative position on the target (the
        /// custom value: 0 at the left or bottom edge, 1 at the right or top) plus a pixel offset
        /// (the num value). Because every custom value defaults to 0, each edge is measured from
        /// bgui's left or bottom unless set. For example, nums (10, -10, 10, -10) with customs (0,
        /// 1, 0, 1) inset ui by 10 pixels on each side.
        /// </summary>
        public static void setAnchor(UISprite ui, UISprite bgui, int leftnum, int rightnum, int bottomnum, int topnum, float leftcustom = 0, float rightcustom = 0, float bottomcustom = 0, float topcustom = 0)
        {
            ui.leftAnchor = new UIRect.AnchorPoint();
            ui.leftAnchor.target = bgui.transform;
            ui.leftAnchor.Set(leftcustom, leftnum);

            ui.rightAnchor = new UIRect.AnchorPoint();
            ui.rightAnchor.target = bgui.transform;
            ui.rightAnchor.Set(rightcustom, rightnum);

            ui.bottomAnchor = new UIRect.AnchorPoint();
            ui.bottomAnchor.target = bgui.transform;
            ui.bottomAnchor.Set(bottomcustom, bottomnum);

            ui.topAnchor = new UIRect.AnchorPoint();
            ui.topAnchor.target = bgui.transform;
            ui.topAnchor.Set(topcustom, topnum);

            // Applies the new anchors at once instead of waiting for NGUI's next anchor update.
            ui.UpdateAnchors();
        }
        /// <summary>
        /// 计算战斗力
        /// </summary>
        public static int getCombatNum(SoldierData _sdata)
        {
            // Weighted sum of the first ten properties. Index 0 counts a third with integer
            // division, so 31 adds 10. Indexes 1, 5, 8 and 9 count double, and 4, 6 and 7 count
            // 1.5. Indexes 2 and 3 get weights 1 and 1.5 in an order set by job.
            int[] _pty = _sdata.property;
            int _num;
            // Jobs 0 and 1 weight index 2 by 1 and index 3 by 1.5; every other job swaps those two
            // weights.
            if (_sdata.job < (byte)2)
            {
                // With all ten properties at 30: 10 + 30 + 4 × 45 + 4 × 60 = 460, the same in
                // either branch; the int cast truncates the double total toward zero.
                _num = (int)(_pty[0] / 3 + _pty[2] + _pty[6] * 1.5 + _pty[3] * 1.5 + _pty[7] * 1.5 + _pty[1] * 2 + _pty[5] * 2 + _pty[8] * 2 + _pty[4] * 1.5 + _pty[9] * 2);
            }
            else
            {
                _num = (int)(_pty[0] / 3 + _pty[3] + _pty[6] * 1.5 + _pty[2] * 1.5 + _pty[7] * 1.5 + _pty[1] * 2 + _pty[5] * 2 + _pty[8] * 2 + _pty[4] * 1.5 + _pty[9] * 2);
            }

            return _num;
        }
        /// <summary>
        /// index,value
        /// </summary>
        public static int[][] SortRecommend(int[][] array, SortType type)
        {
            // Bubble-sorts rows of [index, value] in place by value (column 1) and returns the
            // same array; each row needs at least two elements. Equal values are never swapped, so
            // ties keep their order. For example, [[0,5],[1,2],[2,8]] ascending becomes
            // [[1,2],[0,5],[2,8]]. An empty or single-row array comes back unchanged.
            for (int i = 0; i < array.Length - 1; i++)
            {
                for (int j = 0; j < array.Length - 1 - i; j++)
                {
                    if (type == SortType.ASC && array[j][1] <= array[j + 1][1])
                        continue;
                    if (type == SortType.DESC && array[j][1] >= array[j + 1][1])
                        continue;
                    // Swaps the contents of the two rows, not the row references, so the row
                    // objects stay in place while their values move.
                    int temp = array[j][1];
                    int temp1 = array[j][0];
                    array[j][0] = array[j + 1][0];
                    array[j][1] = array[j + 1][1];
                    array[j + 1][1] = temp;
                    array[j + 1][0] = temp1;

                }
            }

            return array;
        }


        /// <summary>
        /// In-place bubble sort that returns the same array it was given; equal neighbors are left
        /// alone, and an empty array passes through untouched.
        /// </summary>
        public static int[] Sort(int[] array, SortType type)
        {
            for (int i = 0; i < array.Length - 1; i++)
            {
                for (int j = 0; j < array.Length - 1 - i; j++)
                {
                    if (type == SortType.ASC && array[j] <= array[j + 1])
                        continue;
                    if (type == SortType.DESC && array[j] >= array[j + 1])
                        continue;
                    int tmp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = tmp;
                }
            }

            return array;
        }

        /// <summary>
        /// Sorts array in place and applies each swap to idArray too, so ids follow their values;
        /// idArray must be at least as long as array. Returns idArray, the same instance passed in.
        /// For example, values [3,1,2] with ids [10,11,12], sorted ascending, end as [1,2,3] and
        /// [11,12,10].
        /// </summary>
        public static int[] soldierSort(int[] array, SortType type, int[] idArray)
        {
            for (int i = 0; i < array.Length - 1; i++)
            {
                for (int j = 0; j < array.Length - 1 - i; j++)
                {
                    if (type == SortType.ASC && array[j] <= array[j + 1])
                        continue;
                    if (type == SortType.DESC && array[j] >= array[j + 1])
                        continue;
                    int tmp = array[j];
                    int index = idArray[j];
                    array[j] = array[j + 1];
                    idArray[j] = idArray[j + 1];
                    array[j + 1] = tmp;
                    idArray[j + 1] = index;
                }
            }

            return idArray;
        }

        /// <summary>
        /// Same algorithm as soldierSort: sorts array in place, carries idArray along and returns
        /// it.
        /// </summary>
        public static int[] soldierDelectSort(int[] array, SortType type, int[] idArray)
        {
            for (int i = 0; i < array.Length - 1; i++)
            {
                for (int j = 0; j < array.Length - 1 - i; j++)
                {
                    if (type == SortType.ASC && array[j] <= array[j + 1])
                        continue;
                    if (type == SortType.DESC && array[j] >= array[j + 1])
                        continue;
                    int tmp = array[j];
                    int index = idArray[j];
                    array[j] = array[j + 1];
                    idArray[j] = idArray[j + 1];
                    array[j + 1] = tmp;
                    idArray[j + 1] = index;
                }
            }

            return idArray;
        }


        /// <summary>
        /// Instance method, unlike the rest of this class: allocates a buffer the size of the
        /// FileInputStream's fs stream and fills it with one Read call from offset 0.
        /// </summary>
        public byte[] loadFile(string url)
        {
            FileInputStream file = new FileInputStream(url);
            byte[] temp = new byte[file.fs.Length];
            file.fs.Read(temp, 0, temp.Length);

            return temp;
        }

        /// <summary>
        /// Lazily cached base path shared by getUrl, getRootUrl and getFileUrl: persistentDataPath
        /// on iPhone, Application.dataPath elsewhere; whichever of them runs first sets it.
        /// </summary>
        static string dataPath = null;

        public static string getUrl(string url)
        {
            if (dataPath == null)
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                    dataPath = Application.dataPath;
                else
                    dataPath = Application.persistentDataPath;
            }

            if (Application.platform == RuntimePlatform.WindowsWebPlayer
                || Application.platform == RuntimePlatform.OSXWebPlayer
                )
            {
                return dataPath + "/" + Configration.GAME_NAME + "/" + url;
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string p = dataPath.Substring(0, dataPath.Length - "Assets".Length);
                return "file://" + p + Configration.GAME_NAME + "/" + url;
            }//IPhonePlayer
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                )
            {
                // Drops five characters, then everything from the last '/', which climbs one
                // folder: /var/app/Documents becomes /var/app/Docu, then /var/app, giving
                // /var/app/Library/Caches/spartacus_mvc/.
                string p = dataPath.Substring(0, dataPath.Length - "/Data".Length); ;
                p = p.Substring(0, p.LastIndexOf('/')) + "/Library/Caches/" + Configration.GAME_NAME + "/";
                return "file://" + p + url;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // Android prefers a spartacus_mvc folder on /sdcard and creates it when missing;
                // the URL has three slashes because the path itself starts with one.
                string p = "file:///sdcard/" + Configration.GAME_NAME + "/";
                if (System.IO.Directory.Exists("/sdcard/" + Configration.GAME_NAME))
                {
                    //有
                }
                else
                {
                    try
                    {
                        //创建
                        System.IO.Directory.CreateDirectory("/sdcard/" + Configration.GAME_NAME);
                    }
                    catch (System.Exception)
                    {
                        // Any exception from CreateDirectory switches to the app's
                        // persistentDataPath instead of failing the call.
                        p = "file://" + Application.persistentDataPath + "/" + Configration.GAME_NAME + "/";
                    }
                }
                return p + url;
            }
            else
            {
                // Other platforms, such as Windows standalone, put the folder next to the data
                // folder, one level up via /../.
                return "file://" + dataPath + "/../" + Configration.GAME_NAME + "/" + url;
            }

        }

        public static string getRootUrl()
        {
            if (dataPath == null)
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                    dataPath = Application.dataPath;
                else
                    dataPath = Application.persistentDataPath;
            }

            if (Application.platform == RuntimePlatform.WindowsWebPlayer
                || Application.platform == RuntimePlatform.OSXWebPlayer
                )
            {
                return dataPath + "/" + Configration.GAME_NAME + "/";
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string p = dataPath.Substring(0, dataPath.Length - "Assets".Length);
                return p + Configration.GAME_NAME + "/";
            }//IPhonePlayer
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                )
            {
                string p = dataPath.Substring(0, dataPath.Length - "/Data".Length); ;
                p = p.Substring(0, p.LastIndexOf('/')) + "/Library/Caches/" + Configration.GAME_NAME + "/";
                return p;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string p = "/sdcard/" + Configration.GAME_NAME + "/";
                if (System.IO.Directory.Exists("/sdcard/" + Configration.GAME_NAME))
                {
                    //有
                }
                else
                {
                    try
                    {
                        //创建
                        System.IO.Directory.CreateDirectory("/sdcard/" + Configration.GAME_NAME);
                    }
                    catch (System.Exception)
                    {
                        p = Application.persistentDataPath + "/" + Configration.GAME_NAME + "/";
                    }
                }
                return p;
            }
            else
            {
                // Only this fallback branch logs the platform.
                Debug.Log("Platform:" + Application.platform);
                return dataPath + "/../" + Configration.GAME_NAME + "/";
            }
        }

        public static string getFileUrl(string url)
        {
            if (dataPath == null)
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                    dataPath = Application.dataPath;
                else
                    dataPath = Application.persistentDataPath;
            }

            if (Application.platform == RuntimePlatform.WindowsWebPlayer
                || Application.platform == RuntimePlatform.OSXWebPlayer
                )
            {
                return dataPath + "/" + Configration.GAME_NAME + "/" + url;
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string p = dataPath.Substring(0, dataPath.Length - "Assets".Length);
                return p + Configration.GAME_NAME + "/" + url;
            }//IPhonePlayer
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                )
            {
                string p = dataPath.Substring(0, dataPath.Length - "/Data".Length); ;
                p = p.Substring(0, p.LastIndexOf('/')) + "/Library/Caches/" + Configration.GAME_NAME + "/";
                return p + url;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string p = "/sdcard/" + Configration.GAME_NAME + "/";
                if (System.IO.Directory.Exists("/sdcard/" + Configration.GAME_NAME))
                {
                    //有
                }
                else
                {
                    try
                    {
                        //创建
                        System.IO.Directory.CreateDirectory("/sdcard/" + Configration.GAME_NAME);
                    }
                    catch (System.Exception)
                    {
                        p = Application.persistentDataPath + "/" + Configration.GAME_NAME + "/";
                    }
                }
                return p + url;
            }
            else
            {
                return dataPath + "/../" + Configration.GAME_NAME + "/" + url;
            }
        }

        public static string getStreamAssetsPath()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return Application.streamingAssetsPath + "/";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return "file://" + Application.streamingAssetsPath + "/";
            }
            else
            {
                return "file://" + Application.streamingAssetsPath + "/";
            }
        }

        /// <summary>
        /// Builds the '|'-separated model string for a soldier: the job's entry in jobModels when
        /// hero is 0, otherwise the model attribute of the matching Hero in heroConfig. With no
        /// configs, that base string is returned as is; otherwise equipped items can replace the
        /// tokens that follow the weapon token.
        /// </summary>
        public static string getConfig(byte job, int[] configs, int hero)
        {
            if (configs == null)
            {
                if (hero == 0)
                {
                    return Configration.jobModels[job];
                }
                else
                {
                    // Needs a Hero child with this id; if none matches, SelectSingleNode returns
                    // null and GetAttribute throws NullReferenceException.
                    XmlElement hmodel = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + hero + "']");
                    return hmodel.GetAttribute("model");
                }
            }
            // Ids without an equipconfigstr entry leave a null slot, which the replacement loop
            // below skips.
            String[] cfgs = new string[configs.Length];
            for (int i = 0; i < configs.Length; i++)
            {
                if (Configration.equipconfigstr.ContainsKey(configs[i]))
                {
                    cfgs[i] = Configration.equipconfigstr[configs[i]];
                }
            }
            // 根据不同的id替换装备到string

            String[] strs = null;
            if (hero == 0)
            {
                strs = Configration.jobModels[job].Split('|');
            }
            else
            {
                // 伙伴模型
                XmlElement hmodel = (XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id='" + hero + "']");
                strs = hmodel.GetAttribute("model").Split('|');
            }

            for (int i = 0; i < cfgs.Length; i++)
            {
                if (cfgs[i] != null)
                {
                    String[] obj = cfgs[i].Split('|');
                    // For a config starting with "weapon", each "weapon" token in the base has the
                    // tokens after it overwritten by the config's remaining tokens. For example,
                    // base body|weapon|sword01|fx0 with weapon|axe02|fx3 gives
                    // body|weapon|axe02|fx3. The base needs at least that many tokens after the
                    // match, or the index runs past strs and throws.
                    for (int j = 0; j < strs.Length; j++)
                    {
                        // 替换武器模型
                        if (obj[0].Equals("weapon") && strs[j].Equals(obj[0]))
                        {
                            for (int m = 1; m < obj.Length; m++)
                            {
                                strs[j + m] = obj[m];
                            }
                        }
                    }
                }
            }
            // Rejoins the tokens with '|'; Split always yields at least one token, so strs.Length
            // - 1 is never negative.
            String res = string.Empty;
            for (int i = 0; i < strs.Length - 1; i++)
            {
                res += strs[i] + "|";
            }
            res += strs[strs.Length - 1];
            return res;
        }

        /// <summary>
        /// Linear scan that copies every effect with a matching EquipmentId into a new list; it
        /// returns an empty list when none match and leaves equipmentEffectList unchanged.
        /// </summary>
        public static List<EquipmentEffect> SelectEquipmentEffect(int equipmentID)
        {
            List<EquipmentEffect> newEffectList = new List<EquipmentEffect>();
            foreach (EquipmentEffect equipmentEffect in equipmentEffectList)
            {
                if (equipmentEffect.EquipmentId == equipmentID)
                {
                    newEffectList.Add(equipmentEffect);
                }
            }
            return newEffectList;
        }
    }
}
