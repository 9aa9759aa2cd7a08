/*
 * Holds the client's session-wide state in memory: login credentials and server endpoints, menu
 * history, battle, tower, shop, newbie-guide and navigation values, plus lazily created handles
 * for the Android activity, a native helper class and the CMCC billing object. Nearly every member
 * is a plain get/set pair that other code writes and later reads. The constructor pulls a few
 * values from Unity PlayerPrefs, and saveUserProfile, saveJumpProfile and the IsMusic setter write
 * them back. A proxy table parsed from one string remaps codes through getProxy. Menu names are
 * appended to a list that is read from either end, and three countdowns store deadlines and report
 * the seconds remaining.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// Each new instance reads PlayerPrefs in its constructor. A second instance therefore sees
    /// values changed through the first only if saveUserProfile or saveJumpProfile ran before it
    /// was created.
    /// </summary>
    public class GameStatusVO
    {
        private const string FILE_PROFILE = ".001";
        /// <summary>
        /// Suffix handed to Configration.getFileUrl by isExistsPlaceFile to build the path whose
        /// existence it reports.
        /// </summary>
        private const string FILE_PLACE = ".place";

        /// <summary>
        /// Starts as the same sentinel string that CurrentMenu and TopMenu return when menulayers
        /// is empty, and keeps it until CurrentMediatorName is assigned.
        /// </summary>
        private string _curMediatorName = "undefined!!!";
        /// <summary>
        /// Ordered menu history. PopupMenu appends at the end, PopupAllMenu clears it, CurrentMenu
        /// reads the last entry and TopMenu the first. Duplicates are kept, so adding the same name
        /// twice gives two entries.
        /// </summary>
        private List<String> menulayers = new List<string>();
        private string uuid;
        private Byte[] gameButtonID;
        private Boolean[] isShowButton;
        private List<MapPlaceInfoVO> mapPlaceInfoList;
        /// <summary>
        /// Cached Android activity and native helper class. Both stay null until AJO or
        /// AJCMiscTools first succeeds, and a failed attempt leaves them null so the next read
        /// tries again.
        /// </summary>
        private UnityEngine.AndroidJavaObject ajo;
        private UnityEngine.AndroidJavaClass ajcMiscTools;
        /// <summary>
        /// Assigned only by the CmBillingAndroidDemo getter, and only in CMCC builds; the
        /// property's setter discards its value.
        /// </summary>
        private CmBillingAndroidDemo cmBillingAndroidDemo;
        private String cmBillingAndroidDemoExtraArguments;
        private String cmBillingCPParams;
        private String cmccID;
        private Boolean isNeed2SaveFormation;

        /// <summary>
        /// The initial 1 does not survive construction. loadUserProfile reads LastSelectedServerId
        /// from PlayerPrefs with a fallback of 4, so a first run reports 4, not 1.
        /// </summary>
        private int _lastServerId = 1;
        private string _scriptTitle;
        private string _proxy;
        /// <summary>
        /// Parallel arrays filled by the Proxy setter: slot i of proxyNamelst maps to slot i of
        /// proxyDst. While they are null, getProxy returns every code unchanged.
        /// </summary>
        private string[] proxyNamelst = null;
        private string[] proxyDst = null;
        private Int16[] scriptID;
        private string[] scriptItemName;

        /// <summary>
        /// Ten pay code strings indexed 0 to 9. The array is public, so any caller can replace an
        /// element and every later reader sees the change.
        /// </summary>
        public String[] CMBillingArguments =
        {
			"PAYCODE_01",
			"PAYCODE_02",
			"PAYCODE_03",
			"PAYCODE_04",
			"PAYCODE_05",
			"PAYCODE_06",
			"PAYCODE_07",
			"PAYCODE_08",
			"PAYCODE_09",
			"PAYCODE_10"
		};

        /// <summary>
        /// Two-by-two byte table, zero-filled at construction. Valid indices are 0 and 1 in each
        /// dimension, and any other index throws IndexOutOfRangeException.
        /// </summary>
        public byte[,] formationInfo = new byte[2, 2];

        private string _username;

        private string _password;

        private string _dialogTips;

        private Byte _tempcount;

        private Boolean _isReg;

        private Byte _tipsType;

        private Byte _selectFirendIndex;

        private Byte _babelStaus;

        private Byte _babelfightaddnum;

        private AllSoldierListMediator.SHOW_TYPE _showSoldierType;

        private String _smithLab;

        public string ScriptTitle
        {
            get { return _scriptTitle; }
            set { _scriptTitle = value; }
        }

	/// <summary>
	/// Scans the parsed proxy names in order, and the first exact, case-sensitive match returns the
	/// destination in the same slot. Example: after Proxy = "a=b|c=d", getProxy("c") gives "d" and
	/// getProxy("x") gives "x". With no table set, or with no match, the input code itself comes
	/// back, so the result can always stand in for the input.
	/// </summary>
	public string getProxy(String code)
	{
	    if (proxyNamelst == null)
	    	return code;
	   	
	    for (int i = 0; i < proxyNamelst.Length; i++)
	    {
		if (proxyNamelst[i].Equals(code))
		    return proxyDst[i];
	    }
	   		
	    return code;
	}
	
	/// <summary>
	/// Write-only. The raw string is kept in _proxy and split on '|' into entries, and each entry
	/// is split on '=' into a name and a destination. Both arrays are rebuilt with one slot per
	/// entry, so every assignment replaces the whole table rather than adding to it. Only the first
	/// two pieces of an entry are used, so "a=b=c" maps a to b.
	/// </summary>
	public string Proxy
	{
		set
		{
	    		_proxy = value;
	   
			// A string without '|' still yields one entry; for example "a=b" gives a one-slot
			// table.
			var ss = _proxy.Split('|');

			proxyNamelst = new string[ss.Length];
			proxyDst = new string[ss.Length];
			
			for (int i = 0; i < ss.Length; i++)
		    	{
				var l = ss[i].Split('=');

				proxyNamelst[i] = l[0];
				proxyDst[i] = l[1];

				// Logs each parsed pair in the form Proxy[i] [name]=[destination], e.g. Proxy[0]
				// [a]=[b] for the first entry of "a=b|c=d".
				UnityEngine.Debug.Log("Proxy[" + i + "] [" + proxyNamelst[i]+ "]=["+proxyDst[i]+"]");
		    	}
		}
    	}

        public Int16[] ScriptID
	{
            	get { return scriptID ; }
            	set { scriptID = value ; }
        	}

        public string[] ScriptItemName
        {
            	get { return scriptItemName; }
            	set { scriptItemName = value; }
        }
        
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        public string dialogTips
        {
            get { return _dialogTips; }
            set { _dialogTips = value; }
        }
        public byte tempcount
        {
            get { return _tempcount; }
            set { _tempcount = value; }
        }
        /// <summary>
        /// Pre-sized to 255 slots, as are _RoleName, _RoleLv and _RoleIcon. The setters accept
        /// arrays of any length, so the valid index range follows whichever array was last
        /// assigned.
        /// </summary>
        private int[] _RoleID = new int[255];

        public int[] RoleID
        {
            get { return _RoleID; }
            set { _RoleID = value; }
        }
        private string[] _RoleName = new string[255];

        public string[] RoleName
        {
            get { return _RoleName; }
            set { _RoleName = value; }
        }
        private byte[] _RoleLv = new byte[255];

        public byte[] RoleLv
        {
            get { return _RoleLv; }
            set { _RoleLv = value; }
        }
        private byte[] _RoleIcon = new byte[255];

        public byte[] RoleIcon
        {
            get { return _RoleIcon; }
            set { _RoleIcon = value; }
        }
        public bool isReg
        {
            get { return _isReg; }
            set { _isReg = value; }
        }
        public Byte TipsType
        {
            get { return _tipsType; }
            set { _tipsType = value; }
        }
        public Byte SelectFirendIndex
        {
            get { return _selectFirendIndex; }
            set { _selectFirendIndex = value; }
        }
        public Byte BabelStaus
        {
            get { return _babelStaus; }
            set { _babelStaus = value; }
        }
        public Byte Babelfightaddnum
        {
            get { return _babelfightaddnum; }
            set { _babelfightaddnum = value; }
        }
        public AllSoldierListMediator.SHOW_TYPE ShowSoldierType
        {
            get { return _showSoldierType; }
            set { _showSoldierType = value; }
        }
        public String smithlab
        {
            get { return _smithLab; }
            set { _smithLab = value; }
        }
        public String Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private bool isSkillrefreshType;
        public bool IsSkillrefreshType
        {
            get { return isSkillrefreshType; }
            set { isSkillrefreshType = value; }
        }
        public int LastSelectedServerId
        {
            get { return _lastServerId; }
            set { _lastServerId = value; }
        }

        private Byte challengeType;
        public Byte ChallengeType
        {
            get { return challengeType; }
            set { challengeType = value; }
        }
        /// <summary>
        /// Backed by _npcOver, declared further down with the initial value false; C# field
        /// initializers run before the constructor body regardless of where the field is declared.
        /// </summary>
        public Boolean NpcOver
        {
            get { return _npcOver; }
            set { _npcOver = value; }
        }

        public bool isJumpFromTask = false;

        private Byte _npcType = 1;
        private Boolean _npcOver = false;

        public Byte NpcType
        {
            get { return _npcType; }
            set { _npcType = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so StoryString can be read and concatenated
        /// before anything assigns it.
        /// </summary>
        private string _storyString = string.Empty;
        public string StoryString
        {
            get { return _storyString; }
            set { _storyString = value; }
        }
        private Byte _missonType;
        public Byte MissonType
        {
            get { return _missonType; }
            set { _missonType = value; }
        }
        private int babelTowerNum;
        public int BabelTowerNum
        {
            get { return babelTowerNum; }
            set { babelTowerNum = value; }
        }
        private int babelMaxTowerNum;
        public int BabelMaxTowerNum
        {
            get { return babelMaxTowerNum; }
            set { babelMaxTowerNum = value; }
        }
        private int babelStarNum;
        public int BabelStarNum
        {
            get { return babelStarNum; }
            set { babelStarNum = value; }
        }
        private int babelGetStarNum;
        public int BabelGetStarNum
        {
            get { return babelGetStarNum; }
            set { babelGetStarNum = value; }
        }
        private int babelGetMaxStarNum;
        public int BabelGetMaxStarNum
        {
            get { return babelGetMaxStarNum; }
            set { babelGetMaxStarNum = value; }
        }
        private int babelGetMaxTowerNum;
        public int BabelGetMaxTowerNum
        {
            get { return babelGetMaxTowerNum; }
            set { babelGetMaxTowerNum = value; }
        }
        private Byte selectIndex;
        public Byte SelectIndex
        {
            get { return selectIndex; }
            set { selectIndex = value; }
        }
        private Byte selectHead;
        public Byte SelectHead
        {
            get { return selectHead; }
            set { selectHead = value; }
        }
        private int _newbieStrType;
        public int NewbieStrType
        {
            get { return _newbieStrType; }
            set { _newbieStrType = value; }
        }
        private int _newbieGuideStep;
        public int NewbieGuideStep
        {
            get { return _newbieGuideStep; }
            set { _newbieGuideStep = value; }
        }
        private int _jumpFormationID;
        public int JumpFormationID
        {
            get { return _jumpFormationID; }
            set { _jumpFormationID = value; }
        }
        private Boolean _isSetFormation;
        public Boolean IsSetFormation
        {
            get { return _isSetFormation; }
            set { _isSetFormation = value; }
        }
        private Boolean _isJumpSmith;
        public Boolean IsJumpSmith
        {
            get { return _isJumpSmith; }
            set { _isJumpSmith = value; }
        }
        private Boolean _isJumpCompose;
        public Boolean IsJumpCompose
        {
            get { return _isJumpCompose; }
            set { _isJumpCompose = value; }
        }
        private Boolean _isJumpMenu;
        public Boolean isJumpMenu
        {
            get { return _isJumpMenu; }
            set { _isJumpMenu = value; }
        }
        private Byte _soldierMenuType;
        public Byte soldierMenuType
        {
            get { return _soldierMenuType; }
            set { _soldierMenuType = value; }
        }
        private Byte _smithJumpJob;
        public Byte SmithJumpJob
        {
            get { return _smithJumpJob; }
            set { _smithJumpJob = value; }
        }
        private Byte _smithJumpType;
        public Byte SmithJumpType
        {
            get { return _smithJumpType; }
            set { _smithJumpType = value; }
        }
        private int _storyGuideStep = 1;
        public int StoryGuideStep
        {
            get { return _storyGuideStep; }
            set { _storyGuideStep = value; }
        }
        private Byte _loginBonseNum;
        public Byte LoginBonseNum
        {
            get { return _loginBonseNum; }
            set { _loginBonseNum = value; }
        }
        private Boolean _isLoginBonse;
        public Boolean IsLoginBonse
        {
            get { return _isLoginBonse; }
            set { _isLoginBonse = value; }
        }
        private Byte _newbieType;
        public Byte NewbieType
        {
            get { return _newbieType; }
            set { _newbieType = value; }
        }
        private Int16 _lastJumpID;
        public Int16 LastJumpID
        {
            get { return _lastJumpID; }
            set { _lastJumpID = value; }
        }
        private bool isGetJumpID;
        public bool IsGetJumpID
        {
            get { return isGetJumpID; }
            set { isGetJumpID = value; }
        }

        /// <summary>
        /// Read through to Configration on every access and has no setter, unlike GroupServiceHost
        /// and GameServerHost, which stay null until assigned.
        /// </summary>
        public String LoginGateHost { get { return Configration.loginGateHost; } }

        private String _groupServiceHost;
        private String _gameServerHost;

        public String GroupServiceHost { get { return _groupServiceHost; } set { _groupServiceHost = value; } }
        public String GameServerHost { get { return _gameServerHost; } set { _gameServerHost = value; } }

        /// <summary>
        /// Like LoginGateHost, taken from Configration on each read. GroupServicePort,
        /// GameServerPort and ChatPort start at 0 until assigned.
        /// </summary>
        public Int32 LoginGatePort { get { return Configration.loginGatePort; } }

        private Int32 _groupServicePort;
        private Int32 _gameServerPort;
        private Int32 chatport;
        public Int32 GroupServicePort { get { return _groupServicePort; } set { _groupServicePort = value; } }
        public Int32 GameServerPort { get { return _gameServerPort; } set { _gameServerPort = value; } }
        public Int32 ChatPort { get { return chatport; } set { chatport = value; } }
        private Int32 _passportId;
        public Int32 PassportId
        {
            get { return _passportId; }
            set { _passportId = value; }
        }
        private Byte _constellID;
        public Byte constellID
        {
            get { return _constellID; }
            set { _constellID = value; }
        }
        private Byte _constellStar;
        public Byte constellStar
        {
            get { return _constellStar; }
            set { _constellStar = value; }
        }
        private Int16 _skillID;
        public Int16 skillID
        {
            get { return _skillID; }
            set { _skillID = value; }
        }
        private Byte _skillStar;
        public Byte skillStar
        {
            get { return _skillStar; }
            set { _skillStar = value; }
        }
        private Byte _skillselectid;
        public Byte skillselectid
        {
            get { return _skillselectid; }
            set { _skillselectid = value; }
        }
        private Int32 _soldierId;
        public Int32 soldierId
        {
            get { return _soldierId; }
            set { _soldierId = value; }
        }
        private Int32 _soldierFirstId;
        public int soldierFirstId
        {
            get { return _soldierFirstId; }
            set { _soldierFirstId = value; }
        }
        private int _soldiercomboId;
        public int soldiercomboId
        {
            get { return _soldiercomboId; }
            set { _soldiercomboId = value; }
        }
        private int combosoldierid;
        public int Combosodlierid
        {
            get { return combosoldierid; }
            set { combosoldierid = value; }
        }
        private Byte _allchangeTYPE;
        public Byte allchangeTYPE
        {
            get { return _allchangeTYPE; }
            set { _allchangeTYPE = value; }
        }
        private Byte _changeTYPE;
        public Byte changeTYPE
        {
            get { return _changeTYPE; }
            set { _changeTYPE = value; }
        }
        private Byte _selectConstellID;
        public Byte selectConstellID
        {
            get { return _selectConstellID; }
            set { _selectConstellID = value; }
        }
        private string _rkey;
        public string RKey
        {
            get { return _rkey; }
            set { _rkey = value; }
        }
        private string _buyItemName;
        public string buyItemName
        {
            get { return _buyItemName; }
            set { _buyItemName = value; }
        }
        private string _buyInfo;
        public string buyInfo
        {
            get { return _buyInfo; }
            set { _buyInfo = value; }
        }
        private Int32 _searchworldid;
        public Int32 searchworldid
        {
            get { return _searchworldid; }
            set { _searchworldid = value; }
        }
        private Int32 _searchtempid;
        public Int32 searchtempid
        {
            get { return _searchtempid; }
            set { _searchtempid = value; }
        }
        private Byte _searchlevel;
        public Byte searchlevel
        {
            get { return _searchlevel; }
            set { _searchlevel = value; }
        }
        private Int32 _currentLevelID;
        public Int32 CurrentLevelID
        {
            get { return _currentLevelID; }
            set { _currentLevelID = value; }
        }
        private Byte _searchlevelID;
        public Byte searchlevelID
        {
            get { return _searchlevelID; }
            set { _searchlevelID = value; }
        }
        private Byte _searchLevelType;
        public Byte searchLevelType
        {
            get { return _searchLevelType; }
            set { _searchLevelType = value; }
        }
        private Byte _newMapType;
        public Byte NewMapType
        {
            get { return _newMapType; }
            set { _newMapType = value; }
        }
        private Int32 tempeasyPropertyLv;
        public Int32 TempeasyPropertyLv
        {
            get { return tempeasyPropertyLv; }
            set { tempeasyPropertyLv = value; }
        }
        private Int32 temphardPropertyLv;
        public Int32 TemphardPropertyLv
        {
            get { return temphardPropertyLv; }
            set { temphardPropertyLv = value; }
        }
        private Byte _musicType;
        public Byte musicType
        {
            get { return _musicType; }
            set { _musicType = value; }
        }
        private Byte _changeFormationID;
        public Byte changeFormationID
        {
            get { return _changeFormationID; }
            set { _changeFormationID = value; }
        }
        /// <summary>
        /// The initial true is overwritten in the constructor, from PlayerPrefs or, in CMCC builds,
        /// from the billing SDK.
        /// </summary>
        private bool isMusic = true;
        public bool IsMusic
        {
            get { return isMusic; }
            // Each assignment is persisted at once. saveUserProfile writes all five saved keys, so
            // the current Username, Password, LastSelectedServerId and NewbieGuideStep are stored
            // along with the music flag.
            set { isMusic = value; saveUserProfile(); }
        }
        private float musicValue;
        public float MusicValue
        {
            get { return musicValue; }
            set { musicValue = value; }
        }
        private bool isSkipFight;
        public bool IsSkipFight
        {
            get { return isSkipFight; }
            set { isSkipFight = value; }
        }
        /// <summary>
        /// Null until assigned, like exploreSoldiers, unlike the configs and players lists below,
        /// which start empty.
        /// </summary>
        private SoldierView[] soldiers;
        public SoldierView[] Soldiers
        {
            get { return soldiers; }
            set { soldiers = value; }
        }
        private SoldierView[] exploreSoldiers;
        public SoldierView[] ExploreSoldiers
        {
            get { return exploreSoldiers; }
            set { exploreSoldiers = value; }
        }
        private Int32 multipleDmg = 1;
        public Int32 MultipleDmg
        {
            get { return multipleDmg; }
            set { multipleDmg = value; }
        }
        /// <summary>
        /// Stored as a byte but exposed as Int32, starting at 2. The setter's cast keeps only the
        /// low 8 bits in the default unchecked context, so 3 stays 3 while 258 becomes 2.
        /// </summary>
        private Byte fightSpeed = 2;
        public Int32 FightSpeed
        {
            get { return fightSpeed; }
            set { fightSpeed = (byte)value; }
        }

        /// <summary>
        /// Starts as an empty list, so Configs can be iterated before any assignment. The setter
        /// replaces the list object itself, and earlier references to the old list no longer follow
        /// it.
        /// </summary>
        List<string> configs = new List<string>();

        public List<string> Configs
        {
            get { return configs; }
            set { configs = value; }
        }
        List<string> exploreConfigs = new List<string>();

        public List<string> ExploreConfigs
        {
            get { return exploreConfigs; }
            set { exploreConfigs = value; }
        }
        List<SoldierData> players = new List<SoldierData>();

        public List<SoldierData> Players
        {
            get { return players; }
            set { players = value; }
        }
        List<SoldierData> explorePlayer = new List<SoldierData>();

        public List<SoldierData> ExplorePlayer
        {
            get { return explorePlayer; }
            set { explorePlayer = value; }
        }

        private byte fightingType;//副本怪物的兵团类型
        public byte FightingType
        {
            get { return fightingType; }
            set { fightingType = value; }
        }
        private byte fightLevel;
        public byte FightLevel
        {
            get { return fightLevel; }
            set { fightLevel = value; }
        }
        private byte fightNum;
        public byte FightNum
        {
            get { return fightNum; }
            set { fightNum = value; }
        }
        private byte fightStone;
        public byte FightStone
        {
            get { return fightStone; }
            set { fightStone = value; }
        }
        private int fightRank;
        public int FightRank
        {
            get { return fightRank; }
            set { fightRank = value; }
        }
        private int fightScore;
        public int FightScore
        {
            get { return fightScore; }
            set { fightScore = value; }
        }
        private byte fightType;
        public byte FightType
        {
            get { return fightType; }
            set { fightType = value; }
        }
        private byte matchresult;
        public byte Matchresult
        {
            get { return matchresult; }
            set { matchresult = value; }
        }
        private byte matchtimes;
        public byte Matchtimes
        {
            get { return matchtimes; }
            set { matchtimes = value; }
        }
        private bool isskillrefresh;
        public bool Isskillrefresh
        {
            get { return isskillrefresh; }
            set { isskillrefresh = value; }
        }
        private Int32 skillrefreshnum;
        public Int32 SkillrefreshNum
        {
            get { return skillrefreshnum; }
            set { skillrefreshnum = value; }
        }
        private Int32 constellRefreshnum;
        public Int32 ConstellRefreshNum
        {
            get { return constellRefreshnum; }
            set { constellRefreshnum = value; }
        }
        private bool refreshSkill = true;

        public bool RefreshSkill
        {
            get { return refreshSkill; }
            set { refreshSkill = value; }
        }

        private bool refreshConstell = true;
        public bool RefreshConstell
        {
            get { return refreshConstell; }
            set { refreshConstell = value; }
        }
        private Boolean isExplore;
        public Boolean IsExplore
        {
            get { return isExplore; }
            set { isExplore = value; }
        }
        private Boolean isExploreOpenBag;
        public Boolean IsExploreOpenBag
        {
            get { return isExploreOpenBag; }
            set { isExploreOpenBag = value; }
        }
        private Byte openTrainNum;
        public Byte OpenTrainNum
        {
            get { return openTrainNum; }
            set { openTrainNum = value; }
        }

        private Byte targetCount;
        public Byte TargetCount
        {
            get { return targetCount; }
            set { targetCount = value; }
        }
        private Byte sceneType;
        public Byte SceneType
        {
            get { return sceneType; }
            set { sceneType = value; }
        }

        private long seed;
        public long Seed
        {
            get { return seed; }
            set { seed = value; }
        }

        private Byte winSide;
        public Byte WinSide
        {
            get { return winSide; }
            set { winSide = value; }
        }

        private Byte evaluation;
        public Byte Evaluation
        {
            get { return evaluation; }
            set { evaluation = value; }
        }

        private byte babelType;
        public byte BabelType
        {
            get { return babelType; }
            set { babelType = value; }
        }
        private int[] score;
        public int[] Score
        {
            get { return score; }
            set { score = value; }
        }

        private Byte guideLabelCount;
        public Byte GuideLabelCount
        {
            get { return guideLabelCount; }
            set { guideLabelCount = value; }
        }

        private Boolean isReturnSearch;
        public Boolean IsReturnSearch
        {
            get { return isReturnSearch; }
            set { isReturnSearch = value; }
        }
        /// <summary>
        /// Jagged array left null until assigned; each inner array can have its own length.
        /// </summary>
        private int[][] winExp;
        public int[][] WinExp
        {
            get { return winExp; }
            set { winExp = value; }
        }
        private int playerExp;
        private int lastLife;
        private int gameRewardMoney;
        private int lastSoldierLife;
        public int GameRewardMoney
        {
            get { return gameRewardMoney; }
            set { gameRewardMoney = value; }
        }
        public int LastLife
        {
            get { return lastLife; }
            set { lastLife = value; }
        }
        public int LastSoldierLife
        {
            get { return lastSoldierLife; }
            set { lastSoldierLife = value; }
        }
        public int PlayerExp
        {
            get { return playerExp; }
            set { playerExp = value; }
        }
        private int[][] gameReward;
        public int[][] GameReward
        {
            get { return gameReward; }
            set { gameReward = value; }
        }
        private byte[] searchStar;
        public byte[] searchstar
        {
            get { return searchStar; }
            set { searchStar = value; }
        }
        private byte[] mapisOpen;
        public byte[] mapisopen
        {
            get { return mapisOpen; }
            set { mapisOpen = value; }
        }
        private sbyte[] levelOpen;
        public sbyte[] levelopen
        {
            get { return levelOpen; }
            set { levelOpen = value; }
        }
        private byte _ranktype;
        public byte ranktype
        {
            get { return _ranktype; }
            set { _ranktype = value; }
        }
        private byte _getitemtype;
        public byte getitemtype
        {
            get { return _getitemtype; }
            set { _getitemtype = value; }
        }
        private int _itemInfoID;
        public int itemInfoID
        {
            get { return _itemInfoID; }
            set { _itemInfoID = value; }
        }
        private Int16 _buyitemID;
        public Int16 buyitemID
        {
            get { return _buyitemID; }
            set { _buyitemID = value; }
        }
        private bool shopitem;
        public bool ShopItem
        {
            get { return shopitem; }
            set { shopitem = value; }
        }
        private Int16 shopitemID;
        public Int16 ShopitemID
        {
            get { return shopitemID; }
            set { shopitemID = value; }
        }
        private Byte shopitemtype;
        public Byte Shopitemtype
        {
            get { return shopitemtype; }
            set { shopitemtype = value; }
        }
        private Int32 shopitemcount;
        public Int32 Shopitemcount
        {
            get { return shopitemcount; }
            set { shopitemcount = value; }
        }
        private Int16 _smithID;
        public Int16 smithID
        {
            get { return _smithID; }
            set { _smithID = value; }
        }
        private int _buynum;
        public int buynum
        {
            get { return _buynum; }
            set { _buynum = value; }
        }
        private int sellID;
        public int SellID
        {
            get { return sellID; }
            set { sellID = value; }
        }
        private int mailCount;
        public int MailCount
        {
            get { return mailCount; }
            set { mailCount = value; }
        }
        private int helpType = -1;
        public int HelpType
        {
            get { return helpType; }
            set { helpType = value; }
        }
        private bool isButBuy;
        public bool IsButBuy
        {
            get { return isButBuy; }
            set { isButBuy = value; }
        }
        private bool toshopGold;
        public bool ToshopGold
        {
            get { return toshopGold; }
            set { toshopGold = value; }
        }
        /// <summary>
        /// Starts true, and nothing in this class changes it except the IsVip setter.
        /// </summary>
        private bool isVip =true;
        public bool IsVip
        {
            get { return isVip; }
            set { isVip = value; }
        }
        private bool isAddPower;
        public bool IsAddPower
        {
            get { return isAddPower; }
            set { isAddPower = value; }
        }
        private bool isAddFightNum;
        public bool IsAddFightNum
        {
            get { return isAddFightNum; }
            set { isAddFightNum = value; }
        }
        private bool isUnLockSmith;
        public bool IsUnLockSmith
        {
            get { return isUnLockSmith; }
            set { isUnLockSmith = value; }
        }
        private bool isAddFightNumP;
        public bool IsAddFightNumP
        {
            get { return isAddFightNumP; }
            set { isAddFightNumP = value; }
        }
        private bool isFristSearch;
        public bool IsFristSearch
        {
            get { return isFristSearch; }
            set { isFristSearch = value; }
        }
        private bool isTaskJump;
        public bool IsTskJump
        {
            get { return isTaskJump; }
            set { isTaskJump = value; }
        }
        private bool istodayFirstGame = true;
        /// <summary>
        /// 是否今天第一次打开游戏
        /// </summary>
        public bool IstodayFirstGame
        {
            get { return istodayFirstGame; }
            set { istodayFirstGame = value; }
        }
        /// <summary>
        /// Separate from istodayFirstGame, with its own setter. Both start true and changing one
        /// does not change the other.
        /// </summary>
        private bool todayFirstGame = true;
        public bool TodayFirstGame
        {
            get { return todayFirstGame; }
            set { todayFirstGame = value; }
        }
        private int bagItemType;
        public int BagItemType
        {
            get { return bagItemType; }
            set { bagItemType = value; }
        }
        private int equipId;
        public int EquipId
        {
            get { return equipId; }
            set { equipId = value; }
        }
        private string equipIndex;
        public string EquipIndex
        {
            get { return equipIndex; }
            set { equipIndex = value; }
        }
        private bool isFormation;
        public bool IsFormation
        {
            get { return isFormation; }
            set { isFormation = value; }
        }
        private bool setFormation;
        public bool SetFormation
        {
            get { return setFormation; }
            set { setFormation = value; }
        }
        private bool ispresstempui;
        public bool Ispresstempui
        {
            get { return ispresstempui; }
            set { ispresstempui = value; }
        }
        private bool isBackFormation;
        public bool IsBackFormation
        {
            get { return isBackFormation; }
            set { isBackFormation = value; }
        }
        private bool isLevelUp;
        public bool IsLevelUp
        {
            get { return isLevelUp; }
            set { isLevelUp = value; }
        }
        private bool isLearnUp;
        public bool IsLearnUp
        {
            get { return isLearnUp; }
            set { isLearnUp = value; }
        }
        private bool isCDKey;
        public bool IsCDKey
        {
            get { return isCDKey; }
            set { isCDKey = value; }
        }
        private Byte taskFinishCount;
        public Byte TaskFinishCount
        {
            get { return taskFinishCount; }
            set { taskFinishCount = value; }
        }
        private int _dailyquestcount;
        public int Dailyquestcount
        {
            get { return _dailyquestcount; }
            set { _dailyquestcount = value; }
        }
        /// <summary>
        /// A public field that also backs incentivecount, so writes through either the field or the
        /// property are seen through both.
        /// </summary>
        public int _incentivecount;
        public int incentivecount
        {
            get { return _incentivecount; }
            set { _incentivecount = value; }
        }
        private Byte newbietaskFinishCount;
        public Byte NewBietaskFinishCount
        {
            get { return newbietaskFinishCount; }
            set { newbietaskFinishCount = value; }
        }
        private int mouseSoldierID;
        public int MouseSoldierID
        {
            get { return mouseSoldierID; }
            set { mouseSoldierID = value; }
        }
        private int breakthroughSoldierid;
        public int BreakthroughSoldierid
        {
            get { return breakthroughSoldierid; }
            set { breakthroughSoldierid = value; }
        }
        private int breakthroughSoldierTempID;
        public int BreakthroughSoldierTempID
        {
            get { return breakthroughSoldierTempID; }
            set { breakthroughSoldierTempID = value; }
        }
        private bool soldierToBreakthrough;
        public bool SoldierToBreakthrough
        {
            get { return soldierToBreakthrough; }
            set { soldierToBreakthrough = value; }
        }
        private bool isBreakthrough;
        public bool IsBreakthrough
        {
            get { return isBreakthrough; }
            set { isBreakthrough = value; }
        }
        private bool isInherit;
        public bool IsInherit
        {
            get { return isInherit; }
            set { isInherit = value; }
        }
        private int inheritSoldierid;
        public int InheritSoldierid
        {
            get { return inheritSoldierid; }
            set { inheritSoldierid = value; }
        }
        private int inheritAfterSoldierid;
        public int InheritAfterSoldierid
        {
            get { return inheritAfterSoldierid; }
            set { inheritAfterSoldierid = value; }
        }
        private bool isInheritSoldier;
        public bool IsInheritSoldier
        {
            get { return isInheritSoldier; }
            set { isInheritSoldier = value; }
        }
        private bool isInheritSoldierNext;
        public bool IsInheritSoldierNext
        {
            get { return isInheritSoldierNext; }
            set { isInheritSoldierNext = value; }
        }
        private bool isInheritNext;
        public bool IsInheritNext
        {
            get { return isInheritNext; }
            set { isInheritNext = value; }
        }
        private bool isLevelchange;
        public bool Islevelchange
        {
            get { return isLevelchange; }
            set { isLevelchange = value; }
        }
        private int soldiereatid;
        public int Soldiereatid
        {
            get { return soldiereatid; }
            set { soldiereatid = value; }
        }
        private int eatid;
        public int Eatid
        {
            get { return eatid; }
            set { eatid = value; }
        }
        private int curMapLength = 1;
        public int CurMapLength
        {
            get { return curMapLength; }
            set { curMapLength = value; }
        }
        private int curMapStarNum;
        public int CurMapStarNum
        {
            get { return curMapStarNum; }
            set { curMapStarNum = value; }
        }
        private bool newBuildOpen = false;
        public bool NewBuildOpen
        {
            get { return newBuildOpen; }
            set { newBuildOpen = value; }
        }
        private bool firstarenafight;
        // 是否第一次竞技场对战
        public bool Firstarenafight
        {
            get { return firstarenafight; }
            set { firstarenafight = value; }
        }
        private byte newBuildOpenStep = 0;
        public byte NewBuildOpenStep
        {
            get { return newBuildOpenStep; }
            set { newBuildOpenStep = value; }
        }
        private int skipValue;
        public int SkipValue
        {
            get { return skipValue; }
            set { skipValue = value; }
        }
        private bool isTrainbutpress = true;
        public bool IsTrainbutpress
        {
            get { return isTrainbutpress; }
            set { isTrainbutpress = value; }
        }
        private byte lotteryACount;

        public Byte LotteryACount
        {
            get { return lotteryACount; }
            set { lotteryACount = value; }
        }
        private int offlinemins;
        public int Offlinemins
        {
            get { return offlinemins; }
            set { offlinemins = value; }
        }
        private int offlineValue;
        public int OfflineValue
        {
            get { return offlineValue; }
            set { offlineValue = value; }
        }
        private bool toofflineshop;
        public bool Toofflineshop
        {
            get { return toofflineshop; }
            set { toofflineshop = value; }
        }
        private bool toequipshop;
        public bool Toequipshop
        {
            get { return toequipshop; }
            set { toequipshop = value; }
        }
        private Byte[] newbieTask;
        public Byte[] NewbieTask
        {
            get { return newbieTask; }
            set { newbieTask = value; }
        }
        private bool newbiebuyequip;
        public bool Newbiebuyequip
        {
            get { return newbiebuyequip; }
            set { newbiebuyequip = value; }
        }
        private int newbieTaskIndex = -1;
        public int NewBieTaskIndex
        {
            get { return newbieTaskIndex; }
            set { newbieTaskIndex = value; }
        }
        private int buyIndex;
        public int BuyIndex
        {
            get { return buyIndex; }
            set { buyIndex = value; }
        }
        private byte soldiermenuType;
        public byte SoldiermenuType
        {
            get { return soldiermenuType; }
            set { soldiermenuType = value; }
        }
        private bool showEquipMsg;
        public bool ShowEquipMsg
        {
            get { return showEquipMsg; }
            set { showEquipMsg = value; }
        }
        private int newExploreID;
        public int NewExploreID
        {
            get { return newExploreID; }
            set { newExploreID = value; }
        }
        private byte newExploreType;
        public byte NewExploreType
        {
            get { return newExploreType; }
            set { newExploreType = value; }
        }
        private int newExploreMete;
        public int NewExploreMete
        {
            get { return newExploreMete; }
            set { newExploreMete = value; }
        }
        private int quickResultid;
        public int QuickResultid
        {
            get { return quickResultid; }
            set { quickResultid = value; }
        }
        private byte quickResultcount;
        public byte QuickResultcount
        {
            get { return quickResultcount; }
            set { quickResultcount = value; }
        }
        private bool equipimproveView;
        public bool EquipimproveView
        {
            get { return equipimproveView; }
            set { equipimproveView = value; }
        }
        private byte soldierjob;
        public byte Soldierjob
        {
            get { return soldierjob; }
            set { soldierjob = value; }
        }
        bool isWorldBossfight;
        public bool IsWorldBossfight
        {
            get { return isWorldBossfight; }
            set { isWorldBossfight = value; }
        }
        int onlinetype = 1;
        public Int32 Onlinetype
        {
            get { return onlinetype; }
            set { onlinetype = value; }
        }
        /// <summary>
        /// Holds DateTime.MinValue, the default for DateTime, until Onlinetime is assigned.
        /// </summary>
        private DateTime onlinetime;
        public DateTime Onlinetime
        {
            get { return onlinetime; }
            set { onlinetime = value; }
        }
        private bool firstLoading = true;
        public bool FirstLoading
        {
            get { return firstLoading; }
            set { firstLoading = value; }
        }
        private int errorCode;
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }
        private sbyte churchValue;
        public sbyte ChurchValue
        {
            get { return churchValue; }
            set { churchValue = value; }
        }
        /// <summary>
        /// Stores an absolute deadline, not a duration. new DateTime() is DateTime.MinValue, so
        /// before the first assignment ChurchRefreshTime2 reports 0 seconds left.
        /// </summary>
        private DateTime churchRefreshTime2 = new DateTime();
        /// <summary>
        /// Reports whole seconds until the stored deadline, clamped at 0 and truncated by the int
        /// cast. Set to 90 and read 30.4 seconds later, it gives 59. Assigning n stores
        /// DateTime.Now plus n seconds, so a negative n sets a past deadline that reads as 0.
        /// </summary>
        public int ChurchRefreshTime2
        {
            get
            {
                TimeSpan tempTimeSpan = churchRefreshTime2 - DateTime.Now;
                return (int)Math.Max(0, tempTimeSpan.TotalSeconds);
            }
            set
            {
                churchRefreshTime2 = DateTime.Now + new TimeSpan(0, 0, value);
            }
        }
        private DateTime churchRefreshTime1 = new DateTime();
        /// <summary>
        /// Same countdown scheme as ChurchRefreshTime2 over its own deadline, churchRefreshTime1.
        /// The three timers are independent of one another.
        /// </summary>
        public int ChurchRefreshTime1
        {
            get
            {
                // Both the getter and the setter use local DateTime.Now, so the remaining time
                // follows any change to the device clock between setting and reading.
                TimeSpan tempTimeSpan = churchRefreshTime1 - DateTime.Now;
                return (int)Math.Max(0, tempTimeSpan.TotalSeconds);
            }
            set
            {
                churchRefreshTime1 = DateTime.Now + new TimeSpan(0, 0, value);
            }
        }
        private DateTime churchRefreshTime0 = new DateTime();
        /// <summary>
        /// Third independent countdown, over churchRefreshTime0, with the same set-as-seconds,
        /// read-as-remaining-seconds behaviour.
        /// </summary>
        public int ChurchRefreshTime0
        {
            get
            {
                TimeSpan tempTimeSpan = churchRefreshTime0 - DateTime.Now;
                return (int)Math.Max(0, tempTimeSpan.TotalSeconds);
            }
            set
            {
                churchRefreshTime0 = DateTime.Now + new TimeSpan(0, 0, value);
            }
        }

        public string CurrentMediatorName
        {
            get { return _curMediatorName; }
            set { _curMediatorName = value; }
        }

        /// <summary>
        /// Appends rather than replacing, and checks neither for duplicates nor for null names.
        /// </summary>
        public void PopupMenu(string menuname)
        {
            menulayers.Add(menuname);
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so callers that add or remove entries change what
        /// CurrentMenu and TopMenu report.
        /// </summary>
        public List<String> Menulayers 
        {
            get { return menulayers; }
        }

        /// <summary>
        /// Empties the history. Afterwards CurrentMenu and TopMenu both return the sentinel until
        /// PopupMenu runs again.
        /// </summary>
        public void PopupAllMenu()
        {
            menulayers.Clear();
        }

        /// <summary>
        /// Most recently added name. After PopupMenu("A") and then PopupMenu("B") it gives "B"
        /// while TopMenu gives "A"; with a single entry both give the same name.
        /// </summary>
        public String CurrentMenu
        {
            get
            {
                if (menulayers.Count == 0)
                    return "undefined!!!";

                return menulayers[menulayers.Count-1];
            }
        }

        /// <summary>
        /// Oldest entry, at index 0. Later PopupMenu calls leave it unchanged; it changes only when
        /// PopupAllMenu clears the list or a caller edits the list from Menulayers.
        /// </summary>
        public String TopMenu
        {
            get
            {
                if (menulayers.Count == 0)
                    return "undefined!!!";

                return menulayers[0];
            }
        }

	    /// <summary>
	    /// Profile values are loaded first. loadUserProfile writes backing fields directly, so the
	    /// IsMusic setter and its saveUserProfile call do not run during construction. The ten
	    /// button ids and flags are then allocated through their properties.
	    /// </summary>
	    public GameStatusVO()
	        {
		        loadUserProfile();
		        // Reads the saved jump id through loadJumpProfile; a missing key yields 0.
		        LastJumpID = loadJumpProfile();
		        GameButtonID = new Byte[10];
		        IsShowButton = new Boolean[10];
		        // The loop bound comes from GameButtonID, so isShowButton must be at least as
		        // long. Here both arrays have 10 slots, and every slot is set to 0 and false.
		        for (int i = 0; i < GameButtonID.Length; i++)
		        {
			        gameButtonID[i] = 0;
			        isShowButton[i] = false;
		        }
	        }

	public String Uuid
	        {
		        get { return uuid; }
		        set { uuid = value; }
	        }
	public Byte[] GameButtonID
	        {
		        get { return gameButtonID; }
		        set { gameButtonID = value; }
	        }
	public Boolean[] IsShowButton
	        {
		        get { return isShowButton; }
		        set { isShowButton = value; }
	        }
	public List<MapPlaceInfoVO> MapPlaceInfoList
	        {
		        get { return mapPlaceInfoList; }
		        set { mapPlaceInfoList = value; }
	        }
	/// <summary>
	/// Builds one MapPlaceInfoVO for each map node under Configration.exploreConfigXml that has at
	/// least one place child; maps without places are left out. Results collect in a local list
	/// that shadows the field and replace MapPlaceInfoList only after the loop. An exception while
	/// parsing therefore leaves the previous list in place.
	/// </summary>
	public void initMapPlaceInfo()
		        {
			        // A bare name in SelectNodes matches direct children of the context node only,
			        // not deeper descendants.
			        System.Xml.XmlNodeList xn = Configration.exploreConfigXml.SelectNodes("map");
			        List<MapPlaceInfoVO> mapPlaceInfoList = new List<MapPlaceInfoVO>();
			        foreach (XmlNode tmpXMLNode in xn)
			        {
				        XmlNodeList placeNode = tmpXMLNode.SelectNodes("place");
				        if (placeNode.Count > 0)
				        {
					        MapPlaceInfoVO mapPlaceInfoVO = new MapPlaceInfoVO();
					        XmlElement xe1 = tmpXMLNode as XmlElement;
					        // Byte.Parse accepts 0 to 255. A non-numeric id throws FormatException
					        // and one above 255 throws OverflowException, either of which aborts
					        // the whole build.
					        mapPlaceInfoVO.MapID = System.Byte.Parse(xe1.GetAttribute("id"));
					        mapPlaceInfoVO.MapName = xe1.GetAttribute("name");
					        // The per-place arrays share the place count. A map with 5 place
					        // children gets five-slot PlaceInfo, EasyStar, HardStar,
					        // EasyRewardType and HardRewardType arrays, all zero, while RewardType
					        // always has six slots.
					        mapPlaceInfoVO.PlaceInfo = new Byte[placeNode.Count];
				
					        mapPlaceInfoVO.EasyStar = new Byte[placeNode.Count];
					        mapPlaceInfoVO.HardStar = new Byte[placeNode.Count];
					        mapPlaceInfoVO.EasyRewardType = new Byte[placeNode.Count];
					        mapPlaceInfoVO.HardRewardType = new Byte[placeNode.Count];
					        mapPlaceInfoVO.RewardType = new Byte[6];
					
					        mapPlaceInfoList.Add(mapPlaceInfoVO);
				        }
			        }
			        MapPlaceInfoList = mapPlaceInfoList;
		        }
	/// <summary>
	/// True only if a file exists at the path Configration.getFileUrl builds from the .place
	/// suffix; the file is not opened or read.
	/// </summary>
	public Boolean isExistsPlaceFile()
		        {
			        return System.IO.File.Exists(Configration.getFileUrl(FILE_PLACE));
		        }
	        #region user profile
	/// <summary>
	/// Reads the saved keys with fallbacks for a first run: empty username and password, server 4,
	/// newbie step 45 and music on. In CMCC builds the music flag comes from CmBillingAndroid
	/// instead, so a saved isMusic value is not consulted there.
	/// </summary>
	private void loadUserProfile()
		        {
			        _username = UnityEngine.PlayerPrefs.GetString("Username", string.Empty);
			        _password = UnityEngine.PlayerPrefs.GetString("Password", string.Empty);
			        _lastServerId = UnityEngine.PlayerPrefs.GetInt("LastSelectedServerId", 4);
			        _newbieGuideStep = UnityEngine.PlayerPrefs.GetInt("NewbieGuideStep", 45);
			        if(Configration.isCMCCBuilding){
			        	this.isMusic = CmBillingAndroid.Instance.IsMusicEnabled();
			        } else {
			        	this.isMusic = UnityEngine.PlayerPrefs.GetInt("isMusic", 1) == 1 ? true : false;
			        }
			        
			        
		        }
	 /// <summary>
	 /// Clears the credentials and sets the newbie step to 33, not the load fallback of 45, then
	 /// saves. LastSelectedServerId and the music flag are written back unchanged.
	 /// </summary>
	 public void emptyUserProfile()
		        {
			        Username = string.Empty;
			        Password = string.Empty;
			        NewbieGuideStep = 33;
			        saveUserProfile();
		        }
	/// <summary>
	/// Writes five keys under the same names loadUserProfile reads, so these values round-trip
	/// between runs. LastJumpID is kept apart and saved only by saveJumpProfile.
	/// </summary>
	public void saveUserProfile()
		        {
			        UnityEngine.PlayerPrefs.SetString("Username", Username);
			        UnityEngine.PlayerPrefs.SetString("Password", Password);
			        UnityEngine.PlayerPrefs.SetInt("LastSelectedServerId", LastSelectedServerId);
			        UnityEngine.PlayerPrefs.SetInt("NewbieGuideStep", NewbieGuideStep);
			        UnityEngine.PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
		        }
	/// <summary>
	/// Stores LastJumpID under its own key; nothing else in this class saves it, so it persists
	/// only when this is called.
	/// </summary>
	public void saveJumpProfile()
		        {
			        UnityEngine.PlayerPrefs.SetInt("LastJumpID", LastJumpID);
		        }
	/// <summary>
	/// GetInt with no fallback returns 0 for a missing key. The short cast keeps the low 16 bits,
	/// so a stored 70000 would read back as 4464.
	/// </summary>
	public Int16 loadJumpProfile()
		        {
			        return (short)(UnityEngine.PlayerPrefs.GetInt("LastJumpID"));
		        }
	        #endregion
	/// <summary>
	/// Lazily fetches the current activity from the static currentActivity field of
	/// com.unity3d.player.UnityPlayer. Any exception is logged and swallowed, so the getter returns
	/// null on failure and tries again on the next read.
	/// </summary>
	public UnityEngine.AndroidJavaObject AJO
	        {
		        get
		        {
			        if (ajo == null)
			        {
				        try
				        {
					        UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
					        ajo = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
				        }
				        catch (Exception e)
				        {
					        UnityEngine.Debug.Log(e);
				        }
			        }
			        return ajo;
		        }
	        }

	        /// <summary>
	        /// Returns the AndroidJavaClass handle through its base type AndroidJavaObject,
	        /// creating it on the first successful read. The setter ignores its value, so the
	        /// cached handle cannot be replaced from outside.
	        /// </summary>
	        public UnityEngine.AndroidJavaObject AJCMiscTools
		        {
			        get
			        {

				        if (ajcMiscTools == null)
				        {
				  
					        try
					        {

                                // Logged on every attempt while the handle is still null, so
                                // repeated failures log repeatedly.
                                UnityEngine.Debug.Log("init ajcMiscTools");
						        ajcMiscTools = new UnityEngine.AndroidJavaClass("cc.valdaren.Spartacus.MiscTools");
					        }
					        catch (Exception e)
					        {
						        UnityEngine.Debug.Log(e);
					        }
				        }

				        return ajcMiscTools;
			        }
		        set { }
	        }

	/// <summary>
	/// Outside CMCC builds this always returns null, even if an instance exists. In CMCC builds one
	/// instance is created on first read and reused after that. The empty setter discards any
	/// assignment.
	/// </summary>
	public CmBillingAndroidDemo CmBillingAndroidDemo
	        {
		        get
		        {
			        if(Configration.isCMCCBuilding){
			        	if(this.cmBillingAndroidDemo==null){
			        		this.cmBillingAndroidDemo = new CmBillingAndroidDemo();
			        	}
			        	return this.cmBillingAndroidDemo;
			        } else {
			        	return null;
			        }
		        }
		        set { }
	        }
	/// <summary>
    /// CmBilling Native Interface
	/// 中国移动SDK接口
	/// </summary>
	/// <value>The cm billing android demo extra arguments.</value>
	public String CmBillingAndroidDemoExtraArguments
	        {
		        get
		        {
			        return this.cmBillingAndroidDemoExtraArguments;
		        }
		        set
		        {
			        this.cmBillingAndroidDemoExtraArguments = value;
		        }
	        }

	public String CmBillingCPParams
	        {
		        get
		        {
			        return this.cmBillingCPParams;
		        }
		        set
		        {
			        this.cmBillingCPParams = value;
		        }
	        }
	public String CmccID
	        {
		        get
		        {
			        return this.cmccID;
		        }
		        set
		        {
			        this.cmccID = value;
		        }
	        }
	/// <summary>
	/// Plain flag with no default other than false; nothing in this class reads or sets it except
	/// through this property.
	/// </summary>
	public Boolean IsNeed2SaveFormation
	        {
		        get
		        {
			        return this.isNeed2SaveFormation;
		        }
		        set
		        {
			        this.isNeed2SaveFormation = value;
		        }
	        }
    }
}
