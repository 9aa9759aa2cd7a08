/*
 * Integer and byte codes for message groups and their sub-commands, chat channels and fight
 * results, all declared as compile-time constants. Messages are organised in groups: a group
 * constant such as MSG_HALL = 2 or MSG_SHOP = 3 is followed by its sub-codes. Sub-code numbers
 * repeat from group to group (MSG_SHOP_SOLDIERINFO and MSG_SOLDIER_SKILLCHANG are both 1), so a
 * sub-code only means something together with its group number. MSG_HEADER_NAME turns a group
 * number into its text name by position. Because the fields are const, their values are copied
 * into each compiled caller, so changing one means rebuilding every assembly that uses it.
 */
using System;

namespace Assets.valdaren.Spartacus.impl
{
    public class MSG_Define
    {
        /// <summary>
        /// Chat channel codes run 0 to 9 with no gap; they are int, unlike the byte fight codes
        /// below.
        /// </summary>
        public const int CHATER_LOGIN = 0;
        public const int CHAT_SYSTEM = 1;
        public const int CHAT_BUTTIN = 2;
        public const int CHAT_SPEAKER = 3;
        public const int CHAT_UNIT = 4;
        public const int CHAT_TEAM = 5;
        public const int CHAT_PRIVATE_SEND = 6;
        public const int CHAT_NORMAL = 7;
        public const int CHAT_PRIVATE_RECIVE = 8;
        public const int CHAT_SCROLLINGMSG = 9;

        /// <summary>
        /// Fight result codes are typed byte, so each fits in one byte; the ordinary results run 0
        /// to 7 with no gap.
        /// </summary>
        public const byte FIGHT_HIT = 0;
        public const byte FIGHT_DAMAGED = 1;
        public const byte FIGHT_RELIVE = 2;
        public const byte FIGHT_CRIT = 3;
        public const byte FIGHT_DODGE = 4;
        public const byte FIGHT_IDLE = 5;
        public const byte FIGHT_BUFDAMAGE = 6;
        public const byte FIGHT_NOTREACH = 7;
        /// <summary>
        /// FIGHT_OVER sits apart at 255, the largest value a byte can hold, well clear of the 0–7
        /// results.
        /// </summary>
        public const byte FIGHT_OVER = 255;

        /// <summary>
        /// Group number for login, 1, which is also the index of "MSG_LOGIN" in MSG_HEADER_NAME;
        /// the MSGSORT_ and login constants after it are its sub-codes.
        /// </summary>
        public const int MSGSORT_LOGIN = 1;
        /// <summary>
        /// Login sub-codes start at 0, while every group from resload onward starts at 1.
        /// </summary>
        public const int MSGSORT_GETBULLETIN = 0;
        public const int MSGSORT_LOGIN_LOGIN = 1;
        public const int MSGSORT_REG = 2;
        public const int MSGSORT_QUICKREG = 3;
        public const int MSGSORT_SECURITY_LOGIN = 4;
        public const int MSGSORT_SECURITY_SETQUESTION = 5;
        public const int MSGSORT_SECURITY_GETQUESTION = 6;
        public const int MSGSORT_SECURITY_GETPWD = 7;
        public const int MSGSORT_SECURITY_ACTIVATEGAMELIST = 8;
        public const int MSGSORT_SECURITY_ACTIVATEGAME = 9;
        /// <summary>
        /// The sequence jumps from 9 to 14; no login sub-code in this class uses 10 to 13.
        /// </summary>
        public const int MSGSORT_SECURITY_SMS = 14;
        public const int MSGSORT_SECURITY_SETPWD = 15;
        public const int MSGSORT_SECURITY_CHANGEPWD = 16;
        /// <summary>
        /// 17 continues the MSGSORT_ run even though this constant uses the MSG_ prefix.
        /// </summary>
        public const int MSG_LOGIN_NEWBIESTATUS = 17;

        /// <summary>
        /// A second login run at 20 and 50 to 55; none of these collide with the 0–17 values above.
        /// </summary>
        public const int CLI_MSG_LOGIN_LOGINSERVER = 20;
        public const int CLI_MSG_LOGIN_GROUPLIST = 50;
        public const int CLI_MSG_LOGIN_GROUPPEOPLECOUNT = 51;
        /// <summary>
        /// CLI_MSG_LOGIN_SERVERLOGIN and MSGSORT_LOGIN_GAME are both 52, so a received 52 cannot
        /// tell them apart, and a switch listing both as case labels does not compile.
        /// </summary>
        public const int CLI_MSG_LOGIN_SERVERLOGIN = 52;
        public const int MSGSORT_LOGIN_GAME = 52;
        public const int MSG_ACCOUNT_INTOSERVER = 53;
        public const int MSG_LOGIN_CREATE = 54;
        public const int MSG_LOGIN_CHOOSEUSER = 55;

        /// <summary>
        /// Hall group number 2; its sub-codes together cover every value from 0 to 29.
        /// </summary>
        public const int MSG_HALL = 2;
        public const int MSG_HALL_INFO = 0;
        public const int MSG_HALL_SOLSHOPTIME = 1;
        public const int MSG_HALL_DELSOLDIER = 2;
        public const int MSG_HALL_DELEQUIPMENT = 3;
        public const int MSG_HALL_SKILLTIME = 4;
        public const int MSG_HALL_EQUIPMENTPROPERTY = 5;
        public const int MSG_HALL_CREATEEQUIPMENT = 6;
        public const int MSG_HALL_CHANGEEQUIPMENT = 7;
        public const int MSG_HALL_INCREASEEQUIPMENT_INFO = 8;
        public const int MSG_HALL_INCREASEEQUIPMENT = 9;
        public const int MSG_HALL_USEEQUIPMENT = 10;
        public const int MSG_HALL_QUICKANNEX_INFO = 11;
        public const int MSG_HALL_QUICKANNEX = 12;
        public const int MSG_HALL_UPGRADEBAG = 14;
        public const int MSG_HALL_SUPPLEMENTPOWER = 15;
        public const int MSG_HALL_EXCHANGE = 16;
        public const int MSG_HALL_CHURCHREFRESHTIME = 17;
        public const int MSG_HALL_SOMEONELOGINYOURACCOUNT = 18;
        public const int MSG_HALL_NEWBIE7DAYSREWARD = 19;
        public const int MSG_HALL_PLAYEREXPLOREPROGRESS = 20;
        public const int MSG_HALL_QUICKANNEX_MATERIAL_INFO = 21;
        public const int MSG_HALL_QUICKANNEX_MATERIAL = 22;
        public const int MSG_HALL_SOLDIERLIST = 23;
        public const int MSG_HALL_DEL_MULTI_SOLDIER = 24;
        public const int MSG_HALL_FIGHTSCORE_TOP100 = 25;
        public const int MSG_HALL_LEVEL_TOP100 = 26;
        public const int MSG_HALL_OFFLINE = 27;
        public const int MSG_HALL_GETPOWER = 28;
        public const int MSG_HALL_TEST = 29;
        /// <summary>
        /// Declared last, but 13 fills the slot between MSG_HALL_QUICKANNEX (12) and
        /// MSG_HALL_UPGRADEBAG (14).
        /// </summary>
        public const int MSG_HALL_CHANGENICKNAME = 13;

        /// <summary>
        /// Shop group number 3. Its sub-codes are sparse and not declared in numeric order: 0 to 61
        /// with 14 and 25 unused, then 95, 96, 100 to 105 and 206 to 208.
        /// </summary>
        public const int MSG_SHOP = 3;
        public const int MSG_SHOP_SOLDIERREFRESH = 0;
        public const int MSG_SHOP_SOLDIERINFO = 1;
        public const int MSG_SHOP_BUYSOLDIER = 2;
        public const int MSG_SHOP_ITEM = 3;
        public const int MSG_SHOP_ITEMDETAIL = 4;
        public const int MSG_SHOP_BUYITEM = 5;
        public const int MSG_SHOP_CHURCHINFO = 6;
        public const int MSG_SHOP_CHARGE = 7;
        public const int MSG_SHOP_GASHAPONINFO = 8;
        public const int MSG_SHOP_GASHAPON = 9;
        public const int MSG_SHOP_GASHAPONMACHINE_INTO = 10;
        public const int MSG_SHOP_GASHAPONMACHINE_OUT = 11;
        public const int MSG_SHOP_GASHAPONMACHINE_LIST = 12;
        public const int MSG_SHOP_CHINAMOBILE_CHARGE = 13;
        public const int MSG_SHOP_BUY_VIP_BAG = 15;
        public const int MSG_SHOP_BUY_VIP_BAG_STATUS = 16;
        public const int MSG_SHOP_CALLSOLDIER = 17;
        public const int MSG_SHOP_REFRESH10TIMES = 18;
        public const int MSG_SHOP_NEWITOOLSTRADE = 19;
        public const int MSG_SHOP_NEW91IOSSTRADE = 20;
        public const int MSG_SHOP_KYIOSSTRADE = 21;
        public const int MSG_SHOP_PPIOSSTRADE = 22;
        public const int MSG_SHOP_TBTIOSSTRADE = 23;
        public const int MSG_SHOP_DLIOSSTRADE = 24;
        /// <summary>
        /// 95 although declared among the 20s; the value 25 itself has no constant.
        /// </summary>
        public const int MSG_SHOP_IOSSTRADE = 95;
        public const int MSG_SHOP_UCIOSSTRADE = 26;
        public const int MSG_SHOP_APPSTORESTRADE_CREATE = 27;
        public const int MSG_SHOP_DJANDROIDSTRADE = 28;
        public const int MSG_SHOP_91ANDROIDSTRADE = 29;
        /// <summary>
        /// Likewise 96, declared between 29 and 30.
        /// </summary>
        public const int MSG_SHOP_ANDROIDSTRADE = 96;
        public const int MSG_SHOP_UCANDROIDSTRADE = 30;
        /// <summary>
        /// From 31 to 61 the *TRADECREATE constants take one consecutive value each.
        /// </summary>
        public const int MSG_SHOP_APPCHINACREATE = 31;
        public const int MSG_SHOP_GFTRADECREATE = 32;
        public const int MSG_SHOP_ANZHITRADECREATE = 33;
        public const int MSG_SHOP_WANDOUJIATRADECREATE = 34;
        public const int MSG_SHOP_360TRADECREATE = 35;
        public const int MSG_SHOP_OPPOTRADECREATE = 36;
        public const int MSG_SHOP_XIAOMITRADECREAT = 37;
        public const int MSG_SHOP_MEISHIANDROIDSTRADECREATE = 38;
        public const int MSG_SHOP_MEISHIIOSTRADECREATE = 39;
        public const int MSG_SHOP_HUAWEITRADECREATE = 40;
        public const int MSG_SHOP_DCTRADECREATE = 41;
        public const int MSG_SHOP_49TRADECREATE = 42;
        public const int MSG_SHOP_SYTRADECREATE = 43;
        public const int MSG_SHOP_I4TRADECREATE = 44;
        public const int MSG_SHOP_37WANTRADECREATE = 45;
        public const int MSG_SHOP_MUMAYITRADECREATE = 46;
        public const int MSG_SHOP_BAORUANTRADECREATE = 47;
        public const int MSG_SHOP_ANFANTRADECREATE = 48;
        public const int MSG_SHOP_LEWANDOUTRADECREATE = 49;
        public const int MSG_SHOP_MUZHIWANTRADECREATE = 50;
        public const int MSG_SHOP_QIXIAZITRADECREATE = 51;
        public const int MSG_SHOP_PKPKTRADECREATE = 52;
        public const int MSG_SHOP_XYTRADECREATE = 53;
        public const int MSG_SHOP_MPKTRADECREATE = 54;
        public const int MSG_SHOP_HMTRADECREATE = 55;
        public const int MSG_SHOP_IYYTRADECREATE = 56;
        public const int MSG_SHOP_KNBYTRADECREATE = 57;
        public const int MSG_SHOP_TCLTRADECREATE = 58;
        public const int MSG_SHOP_SKMPTRADECREATE = 59;
        public const int MSG_SHOP_YYBTRADECREATE = 60;
        public const int MSG_SHOP_WUCAITRADECREATE = 61;
        /// <summary>
        /// 103 is declared before 100 to 102; the 100–105 block is complete but out of order.
        /// </summary>
        public const int MSG_SHOP_APPSTORESTRADE_VERIFY = 103;
        public const int MSG_SHOP_GOLDCARD_DEADLINE = 104;
        public const int MSG_SHOP_GOLDCARD_GETGOLD = 105;
        public const int MSG_SHOP_BUYGOLDTICKET_INFO = 100;
        public const int MSG_SHOP_BUYGOLDTICKET = 101;
        public const int MSG_SHOP_CDKEY = 102;
        /// <summary>
        /// The mystery codes jump to 206–208, far past every other shop value.
        /// </summary>
        public const int MSG_SHOP_MYSTERY = 206;
        public const int MSG_SHOP_MYSTERY_BUY = 207;
        public const int MSG_SHOP_MYSTERY_REFRESH = 208;
        

        /// <summary>
        /// Soldier group number 4; sub-codes run 0 to 34 in order with no gap.
        /// </summary>
        public const int MSG_SOLDIER = 4;
        public const int MSG_SOLDIER_SKILLREFRESH = 0;
        public const int MSG_SOLDIER_SKILLCHANG = 1;
        public const int MSG_SOLDIER_INFO = 2;
        public const int MSG_SOLDIER_READY = 3;
        public const int MSG_SOLDIER_BACK = 4;
        public const int MSG_SOLDIER_GETARRAY = 5;
        public const int MSG_SOLDIER_SAVEARRAY = 6;
        public const int MSG_SOLDIER_FEED = 7;
        public const int MSG_SOLDIER_TRAINING = 8;
        public const int MSG_SOLDIER_STOPTRAINING = 9;
        public const int MSG_SOLDIER_FININSHTRAINING = 10;
        public const int MSG_SOLDIER_QUICKFININSHTRAINING = 11;
        public const int MSG_SOLDIER_REFRESHTRAININGTIME = 12;
        public const int MSG_SOLDIER_SKILLLEVELUP = 13;
        public const int MSG_SOLDIER_IMPROVE = 14;
        public const int MSG_SOLDIER_GUIDE = 15;
        public const int MSG_SOLDIER_FIRE = 16;
        public const int MSG_SOLDIER_EMPLOY = 17;
        public const int MSG_SOLDIER_CONSTELLATION_REFRESH = 18;
        public const int MSG_SOLDIER_CONSTELLATION_INCREASE = 19;
        public const int MSG_SOLDIER_CONSTELLATION_REFRESH_CONFIRM = 20;
        public const int MSG_SOLDIER_BREAKTHROUGH = 21;
        public const int MSG_SOLDIER_NEWBREAKTHROUGH = 22;
        public const int MSG_SOLDIER_SERVANT_EMPLOY = 23;
        public const int MSG_SOLDIER_SERVANT_FIRE = 24;
        public const int MSG_SOLDIER_SERVANT_INFO = 25;
        public const int MSG_SOLDIER_ADDSTONE = 26;
        public const int MSG_SOLDIER_STONEINFO = 27;
        public const int MSG_SOLDIER_INHERIT = 28;
        public const int MSG_SOLDIER_NEWBREAKTHROUGH_INFO = 29;
        public const int MSG_SOLDIER_NEWINHERIT_INFO = 30;
        public const int MSG_SOLDIER_CONSTELLATION_REFRESH_INFO = 31;
        public const int MSG_SOLDIER_SKILLREFRESH_INFO = 32;
        public const int MSG_SOLDIER_OPENCONSTELLATION = 33;
        public const int MSG_SOLDIER_OPENSERVANT = 34;

        /// <summary>
        /// Fight group 5 has four sub-codes, 0 to 3; these are int and separate from the byte
        /// FIGHT_ result codes even where the numbers match.
        /// </summary>
        public const int MSG_FIGHT = 5;
        public const int MSG_FIGHT_INIT = 0;
        public const int MSG_FIGHT_DATA = 1;
        public const int MSG_FIGHT_REWARD = 2;
        public const int MSG_FIGHT_CONFIRM = 3;

        /// <summary>
        /// Explore group 6; sub-codes 0 to 12, consecutive.
        /// </summary>
        public const int MSG_EXPLORE = 6;
        public const int MSG_EXPLORE_REGION_STATUS = 0;
        public const int MSG_EXPLORE_MAP_STATUS = 1;
        public const int MSG_EXPLORE_PLACE_STATUS = 2;
        public const int MSG_EXPLORE_PLACE_FIGHT = 3;
        public const int MSG_EXPLORE_PLACE_AUTOFIGHT = 4;
        public const int MSG_EXPLORE_PLACE_AUTOFIGHT_STOP = 5;
        public const int MSG_EXPLORE_PLACE_STATUS_CHANGE = 6;
        public const int MSG_EXPLORE_MAP_STATUS_CHANGE = 7;
        public const int MSG_EXPLORE_REGION_STATUS_CHANGE = 8;
        public const int MSG_EXPLORE_STATUS = 9;
        public const int MSG_EXPLORE_ALL3STARREWARD = 10;
        public const int MSG_EXPLORE_MAP_ALL3STARREWARD = 11;
        public const int MSG_EXPLORE_MAP_ALL3STARREWARD_INFO = 12;


        /// <summary>
        /// Game group 7; sub-codes 0 to 4.
        /// </summary>
        public const int MSG_GAME = 7;
        public const int MSG_GAME_GETREWORDLIST = 0;
        public const int MSG_GAME_WATCHRAWORD = 1;
        public const int MSG_GAME_GETREWORD = 2;
        public const int MSG_GAME_TURNTABLE_INFO = 3;
        public const int MSG_GAME_TURNTABLE = 4;

        /// <summary>
        /// Friend group 8; sub-codes 0 to 10, then MSG_FRIEND_PKPERSON alone at 17.
        /// </summary>
        public const int MSG_FRIEND = 8;
        public const int MSG_FRIEND_LIST = 0;
        public const int MSG_FRIEND_REQUEST = 1;
        public const int MSG_FRIEND_SEARCH = 2;
        public const int MSG_FRIEND_SEARCHBYNAME = 3;
        public const int MSG_FRIEND_RESPONSE = 4;
        public const int MSG_FRIEND_CLEARREQUEST = 5;
        public const int MSG_FRIEND_REQUESTLIST = 6;
        public const int MSG_FRIEND_DELETEFRIEND = 7;
        public const int MSG_FRIEND_FRIENDINFO = 8;
        public const int MSG_FRIEND_PK = 9;
        public const int MSG_FRIEND_BOX = 10;
        public const int MSG_FRIEND_PKPERSON = 17;

        /// <summary>
        /// Training group 9; 4 has no constant, so the set is 0–3 and 5–13.
        /// </summary>
        public const int MSG_TRAINING = 9;
        public const int MSG_TRAINING_ROOMLIST = 0;
        public const int MSG_TRAINING_ROOM = 1;
        public const int MSG_TRAINING_STARTTRAIN = 2;
        public const int MSG_TRAINING_ENDTRAIN = 3;
        public const int MSG_TRAINING_FIGHT = 5;
        public const int MSG_TRAINING_SOLDIERLIST = 6;
        public const int MSG_TRAINING_REFRESHROOM = 7;
        public const int MSG_TRAINING_REAP = 8;
        public const int MSG_TRAINING_HELPREAP = 9;
        public const int MSG_TRAINING_KICKOUT = 10;
        public const int MSG_TRAINING_REVIVE = 11;
        public const int MSG_TRAINING_QUICKEAP = 12;
        public const int MSG_TRAINING_OPEN = 13;

        /// <summary>
        /// Fight-field group 10; 7 has no constant, so the set is 0–6, 8 and 9.
        /// </summary>
        public const int MSG_FIGHTFIELD = 10;
        public const int MSG_FIGHTFIELD_FIGHT = 0;
        public const int MSG_FIGHTFIELD_INIT = 1;
        public const int MSG_FIGHTFIELD_REF = 2;
        public const int MSG_FIGHTFIELD_FRIEND = 3;
        public const int MSG_FIGHTFIELD_REWARD = 4;
        public const int MSG_FIGHTFIELD_TOP10 = 5;
        public const int MSG_FIGHTFIELD_BUYTIME = 6;
        public const int MSG_FIGHTFIELD_FIGHTRECORD = 8;
        public const int MSG_FIGHTFIELD_RANDAUSER = 9;

        /// <summary>
        /// Arena group 11 numbers its sub-codes from 1; there is no arena sub-code 0.
        /// </summary>
        public const int MSG_ARENA = 11;
        public const int MSG_ARENA_INFO = 1;
        public const int MSG_ARENA_REGISTER = 2;
        public const int MSG_ARENA_CHALLENGE = 3;
        public const int MSG_ARENA_REWARD = 4;

        /// <summary>
        /// Mail group 12. Group number 13 is skipped, which MSG_HEADER_NAME records as
        /// "MSG_UNKNOWN" at index 13.
        /// </summary>
        public const int MSG_MAIL = 12;
        public const int MSG_MAIL_HASNEWMAIL = 0;
        public const int MSG_MAIL_LIST = 1;
        public const int MSG_MAIL_INFO = 2;
        public const int MSG_MAIL_DEL = 3;
        public const int MSG_MAIL_GETATTACHMENT = 4;

        /// <summary>
        /// Resload is group 14; from here on every group numbers its sub-codes from 1.
        /// </summary>
        public const int MSG_RESLOAD = 14;
        public const int MSG_RESLOAD_FILENAME = 1;
        public const int MSG_RESLOAD_PROGRESS = 2;

        public const int MSG_SCRIPT = 15;
        public const int MSG_SCRIPT_SAY = 1;
        public const int MSG_SCRIPT_DIALOG = 2;
        public const int MSG_SCRIPT_INPUT = 3;
        public const int MSG_SCRIPT_MSG = 4;

        /// <summary>
        /// Task group 16; sub-codes 1 to 8, consecutive.
        /// </summary>
        public const int MSG_TASK = 16;
        public const int MSG_TASK_LIST = 1;
        public const int MSG_TASK_DETAIL = 2;
        public const int MSG_TASK_FINISH = 3;
        public const int MSG_TASK_NEWTASK = 4;
        public const int MSG_TASK_ISFINISHED = 5;
        public const int MSG_TASK_REMOVE = 6;
        public const int MSG_TASK_CANJUMP = 7;
        public const int MSG_TASK_CLIENTFINISH = 8;

        public const int MSG_REWARD = 17;
        public const int MSG_REWARD_GO = 1;
        public const int MSG_REWARD_LIST = 2;
        public const int MSG_REWARD_NEWREWARD = 3;
        public const int MSG_REWARD_REWARDRECIVE = 4;

        /// <summary>
        /// Equipment group 18; sub-codes 1 to 7.
        /// </summary>
        public const int MSG_EQUIPMENT = 18;
        public const int MSG_EQUIPMENT_LIST = 1;
        public const int MSG_EQUIPMENT_NEW = 2;
        public const int MSG_EQUIPMENT_CHANGE = 3;
        public const int MSG_EQUIPMENT_DEL = 4;
        public const int MSG_EQUIPMENT_CHANGECOUNT = 5;
        public const int MSG_EQUIPMENT_RISEPROPERTY = 6;
        public const int MSG_EQUIPMENT_RISECREATEEQUIPLV = 7;

        public const int MSG_ARRAY = 19;
        public const int MSG_ARRAY_LIST = 1;
        public const int MSG_ARRAY_LEVELUP = 2;

        public const int MSG_DAILYREQUEST = 20;
        public const int MSG_DAILYREQUEST_LIST = 1;
        public const int MSG_DAILYREQUEST_REWARD = 2;
        /// <summary>
        /// Different prefix, but 3 is simply the next daily-request sub-code.
        /// </summary>
        public const int MSG_DAYMISSION_ONLINEREWARD = 3;

        public const int MSG_SIGNIN = 21;
        public const int MSG_SIGNIN_SHOW = 1;
        public const int MSG_SIGNIN_SUPPLEMENT = 2;
        public const int MSG_SIGNIN_SUPPLEMENT_CONFIRM = 3;
        public const int MSG_SIGNIN_REWARD = 4;

        /// <summary>
        /// User-info group 22; 16 and 20 have no constant, so the set is 1–15, 17–19 and 21–30.
        /// </summary>
        public const int MSG_USERINFO = 22;
        public const int MSG_USERINFO_INFO = 1;
        public const int MSG_USERINFO_POWERCHANGE = 2;
        public const int MSG_USERINFO_MONEYCHANGE = 3;
        public const int MSG_USERINFO_GOLDCHANGE = 4;
        public const int MSG_USERINFO_LEVELCHANGE = 5;
        public const int MSG_USERINFO_SKILLEXPCHANGE = 6;
        public const int MSG_USERINFO_SOLDIER_REFRESHINFO = 7;
        public const int MSG_USERINFO_VIP = 8;
        /// <summary>
        /// 21 and 22 are declared here, between 8 and 9, not in numeric position.
        /// </summary>
        public const int MSG_USERINFO_STONE_CHANGE = 21;
        public const int MSG_USERINFO_ARENABUFF_CHANGE = 22;
        public const int MSG_USERINFO_SOLDIER_REFRESHEXP = 9;
        public const int MSG_USERINFO_USEREXP = 10;
        public const int MSG_USERINFO_SOLDIER_REMOVE = 11;
        public const int MSG_USERINFO_SOULCHANGE = 12;
        public const int MSG_USERINFO_HEROBAGSIZECHANGE = 13;
        public const int MSG_USERINFO_BOSSMAPCHANGED = 14;
        public const int MSG_USERINFO_EXCHANGETIMESCHANGED = 15;
        public const int MSG_USERINFO_REWARDPOOL_CHANGE = 17;
        public const int MSG_USERINFO_SUPPLEMENTPOWERTIMES_CHANGE = 18;
        public const int MSG_USERINFO_FIGHTFIELDBUYTIMES_CHANGE = 19;
        public const int MSG_USERINFO_POWERTIMEANDFIGHTFIELDLV = 23;
        public const int MSG_USERINFO_BAGSIZE_CHANGE = 24;
        public const int MSG_USERINFO_REMOVE_SOLDIER = 25;
        public const int MSG_USERINFO_BUTTON = 26;
        public const int MSG_USERINFO_EVENTQUERY = 27;
        public const int MSG_USERINFO_OFFLINEVALUECHANGE = 28;
        public const int MSG_USERINFO_ONLINEREWARDTIME = 29;
        public const int MSG_USERINFO_SOLDIERLUCKYVALUECHANGE = 30;

        /// <summary>
        /// Newbie group 23; group numbers 24 and 25 are unused and appear as "MSG_UNKNOWN" in
        /// MSG_HEADER_NAME.
        /// </summary>
        public const int MSG_NEWBIE = 23;
        public const int MSG_NEWBIE_FINISH = 1;
        public const int MSG_NEWBIE_PRESETVIEW = 2;
        public const int MSG_NEWBIE_NEWBIETASK = 3;

        /// <summary>
        /// Fighting-tower group 26; sub-codes 1–7, 10 and 11, with 8 and 9 unused.
        /// </summary>
        public const int MSG_FIGHTINGTOWER = 26;
        public const int MSG_FIGHTINGTOWER_INTO = 1;
        public const int MSG_FIGHTINGTOWER_FIGHT = 2;
        public const int MSG_FIGHTINGTOWER_FIGHTCONTINUE = 3;
        public const int MSG_FIGHTINGTOWER_AUTOFIGHT = 4;
        public const int MSG_FIGHTINGTOWER_IMPROVEATTRIB = 5;
        /// <summary>
        /// 10 is declared between 5 and 6.
        /// </summary>
        public const int MSG_FIGHTINGTOWER_IMPROVEATTRIB_INFO = 10;
        public const int MSG_FIGHTINGTOWER_STOP = 6;
        public const int MSG_FIGHTINGTOWER_TOP10 = 7;
        public const int MSG_FIGHTINGTOWER_REWARD = 11;

        /// <summary>
        /// Activity jumps to 29; group numbers 27 and 28 are unused.
        /// </summary>
        public const int MSG_ACTIVITY = 29;
        public const int MSG_ACTIVITYMISSION_STATUS = 1;
        public const int MSG_ACTIVITY_INVITER_ID = 2;
        public const int MSG_ACTIVITY_REWARD = 3;
        public const int MSG_ACTIVITY_NEWBIE = 4;
        public const int MSG_ACTIVITY_NEWBIE_REWARD = 5;
        public const int MSG_ACTIVITY_INVITER_COUNTER = 6;

        /// <summary>
        /// New-explore group 30; sub-codes 1 to 12, consecutive.
        /// </summary>
        public const int MSG_NEW_EXPLORE = 30;
        public const int MSG_NEW_EXPLORE_EXPLORE = 1;
        public const int MSG_NEW_EXPLORE_OPENBOX = 2;
        public const int MSG_NEW_EXPLORE_USER_FIGHT = 3;
        public const int MSG_NEW_EXPLORE_USE_ADDFRIEND = 4;
        public const int MSG_NEW_EXPLORE_MONSTER_FIGHT = 5;
        public const int MSG_NEW_EXPLORE_MONSTER_LAUD = 6;
        public const int MSG_NEW_EXPLORE_CARD_INIT = 7;
        public const int MSG_NEW_EXPLORE_CARD_OPEN = 8;
        public const int MSG_NEW_EXPLORE_INFO = 9;
        public const int MSG_NEW_EXPLORE_INTO = 10;
        public const int MSG_NEW_EXPLORE_INTO_PRICE = 11;
        public const int MSG_NEW_EXPLORE_ADDTIME = 12;

        public const int MSG_DAYMONSTER = 31;
        public const int MSG_DAYMONSTER_INFO = 1;
        public const int MSG_DAYMONSTER_FIGHT = 2;

        public const int MSG_NEWACTIVITY = 32;
        public const int MSG_NEWACTIVITY_LIST = 1;
        public const int MSG_NEWACTIVITY_DETAIL = 2;

        /// <summary>
        /// World boss is the highest group number, 33, which is also the last index of
        /// MSG_HEADER_NAME.
        /// </summary>
        public const int MSG_WORLD_BOSS = 33;
        public const int MSG_WORLD_BOSS_INFO = 1;
        public const int MSG_WORLD_BOSS_FIGHT = 2;
        public const int MSG_WORLD_BOSS_RELIVE = 3;

        /// <summary>
        /// Text name per group number, found by using the group value as an index:
        /// MSG_HEADER_NAME[MSG_SHOP] is "MSG_SHOP" because MSG_SHOP is 3 and entry 3 is "MSG_SHOP".
        /// Unused numbers 0, 13, 24, 25, 27 and 28 hold "MSG_UNKNOWN" so later names keep their
        /// positions. With 34 entries, an index below 0 or above 33 throws
        /// IndexOutOfRangeException. Being a static array rather than a const, it is not copied
        /// into callers.
        /// </summary>
        public static String[] MSG_HEADER_NAME = {"MSG_UNKNOWN", 
"MSG_LOGIN", 
"MSG_HALL", 
"MSG_SHOP", 
"MSG_SOLDIER", 
"MSG_FIGHT", 
"MSG_EXPLORE", 
"MSG_GAME", 
"MSG_FRIEND", 
"MSG_TRAINING", 
"MSG_FIGHTFIELD", 
"MSG_ARENA", 
"MSG_MAIL", 
"MSG_UNKNOWN", 
"MSG_RESLOAD", 
"MSG_SCRIPT", 
"MSG_TASK", 
"MSG_REWARD", 
"MSG_EQUIPMENT", 
"MSG_ARRAY", 
"MSG_DAILYREQUEST", 
"MSG_SIGNIN", 
"MSG_USERINFO", 
"MSG_NEWBIE", 
"MSG_UNKNOWN", 
"MSG_UNKNOWN", 
"MSG_FIGHTINGTOWER", 
"MSG_UNKNOWN", 
"MSG_UNKNOWN", 
"MSG_ACTIVITY", 
"MSG_NEW_EXPLORE", 
"MSG_DAYMONSTER", 
"MSG_NEWACTIVITY", 
"MSG_WORLD_BOSS"};
    }
}
