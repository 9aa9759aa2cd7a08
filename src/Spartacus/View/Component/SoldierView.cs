/*
 * Drives one soldier model on screen. It loads a per-job XML animation config, binds its entries
 * as events on the model's clips, and those events play sounds, effects, camera clips and hits. In
 * battle, nextRound hands in a Behavior; setBehavior enters IDLE_BEFORE, Update runs timers and
 * movement, and the clip handler AnimationAtFrames moves the soldier through running, singing or
 * casting, then RunBack or IDLE_AFTER, to FINISH. Hits stored by nextRound reach target views
 * through ProcessHit and ProcessDamage, which update labels, life bar, buffs and reaction clips.
 * Effects come from downloads shared in Configration.effectDic, with one tracked live instance per
 * effect ID in effectObjects.
 */
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.framework.util;
using PureMVC.Interfaces;
using PureMVC.Patterns;


namespace Assets.valdaren.Spartacus.View.Component
{
	/// <summary>
	/// Most members assume soldierData and animationConfig are set. The battle paths also need
	/// gameStatus, panBattle and battleFieldMediator, and of the setup methods here only init
	/// supplies all of them.
	/// </summary>
	public class SoldierView : ValdarenView
	{
	/// <summary>
	/// Behavior IDs are negative and map to per-job clips named "b_" + id + aniSuffix, so
	/// BEHAVIOR_IDLE with aniSuffix "_3" plays "b_-2_3". Non-negative IDs are skill IDs, whose
	/// clips are "b_" + id with no suffix.
	/// </summary>
	public const short BEHAVIOR_VICTORY = -12;
	public const short BEHAVIOR_SHOWTIME = -11;
	public const short BEHAVIOR_DODGE = -10;
	public const short BEHAVIOR_DEAD = -9;
	public const short BEHAVIOR_DIE = -8;
	public const short BEHAVIOR_DAMAGED = -7;
	public const short BEHAVIOR_PUZZ = -6;
	public const short BEHAVIOR_MAGIC = -5;
	public const short BEHAVIOR_RUN = -4;
	public const short BEHAVIOR_SING = -3;
	public const short BEHAVIOR_IDLE = -2;
	public const short BEHAVIOR_HIT = -1;
	/// <summary>
	/// Named behaviors for callers outside the view; an attack is the hit clip.
	/// </summary>
	public enum BehaviorType
	{
		AttackWithArrows = BEHAVIOR_HIT
	}
    /// <summary>
    /// _v is the run speed in local units per second used by startRun, and normalHitDistance is how
    /// far short of the target a RunTarget run stops. Both are static, so a change affects every
    /// soldier.
    /// </summary>
    public static float _v = 3f;
    public static float normalHitDistance = 0.7f;
    private int yieldIdx;
	private Vector3 initPos;
	private Vector3 initDirection;
	private SoldierData soldierData;
	private string fbxConfig;
	private int reLiveLife;
	private float prepareTime;
	/// <summary>
	/// damagelist holds this round's pending hits. nextRound fills it and ProcessHit drains it
	/// entry by entry, while tmpdamagelist gets a second copy of the same entries and is cleared
	/// together with it.
	/// </summary>
	private List<DamageInfo> damagelist = new List<DamageInfo> ();
	private List<DamageInfo> tmpdamagelist = new List<DamageInfo> ();
	/// <summary>
	/// Set to true on each hit target by nextRound and reset by the init methods.
	/// </summary>
	private bool _beTarget;
	/// <summary>
	/// The soldier attacked this round, or null when the behavior has no target. A non-null value
	/// also stops ProcessDamage from playing reaction clips on this soldier and lets Update advance
	/// ProcessRun.
	/// </summary>
	private SoldierView _target;
	private SoldierSkill curAttackSkill;
	private List<SoldierView> curDamageTargetList;
	/// <summary>
	/// The behavior to perform once prepareTime runs out. ReplaceBuf sets it to BEHAVIOR_PUZZ when
	/// buff 17 is present, and AnimationAtFrames reads it to decide where a hit reaction returns
	/// to.
	/// </summary>
	private short behaviorid;
	/// <summary>
	/// Private copy made by setBehavior. Its behaviorid and endbuf are read when clips end.
	/// </summary>
	private Behavior behavior;
	private string soldierType;
	/// <summary>
	/// One slot per effect ID, as long as Configration.EffectUrl. It holds the live untimed
	/// instance so the same effect is not stacked on this soldier and can be stopped later.
	/// </summary>
	private GameObject[] effectObjects = new GameObject[Configration.EffectUrl.Length];
	private Vector3 lifeBarPos;
	private int fightType = 3;
	/// <summary>
	/// Six buff icon slots, built hidden by initLifeBar.
	/// </summary>
	public UISprite[] buffersSprite = new UISprite[6];
        /// <summary>
        /// A camera clip to start startTime seconds after an effect spawns, read from
        /// EffectCameraAnimation nodes. islocal selects the soldier-parented transition path in
        /// PlaySkillCameraAnimation.
        /// </summary>
        public class SkillCameraAnimation
        {
            public float startTime;
            public string clipName;
            public bool islocal;
        }
        /// <summary>
        /// Drops pending hits and releases this view's ActorRender reference, the counterpart of
        /// the AddRef taken in showFBX.
        /// </summary>
        void OnDestroy()
        {
            damagelist.Clear();
            tmpdamagelist.Clear();
            ActorRender.ReleaseRef(this);
        }

    /// <summary>
    /// Coroutine that builds a model through ActorRender and reports it. The reference is released
    /// first so a repeated call does not hold two, taken again for the build, and released once
    /// CreateActor finishes. The new object then gets this view's layer and its own SoldierView.
    /// With a second dispatcher it also gets a capsule collider, and it must already carry an
    /// EventHandler because the GetComponent result is used directly.
    /// </summary>
    public System.Collections.IEnumerator showFBX(string name, string fbxConfig, int layer, EventDispatcher eventDispatcher, EventDispatcher eventDispatcher2 = null)
        {
            ActorRender.ReleaseRef( this ) ;
            ActorRender actorRender = ActorRender.AddRef( this, ActorRender.GetActorRender( ) ) ;
            yield return actorRender.StartCoroutine( actorRender.CreateActor( soldierData, fbxConfig ) ) ;
            ActorRender.ReleaseRef( this ) ;
            GameObject _o = actorRender.actorGo;	
			Common.setLayer ( _o, this.gameObject.layer );
            _o.AddComponent<SoldierView>();
            if (eventDispatcher2 !=null)
            {
                AddCapsuleCollider(_o, new Vector3(0.02f, 0.2f, 0.05f), 0.1f, 0.4f);
                _o.GetComponent<EventHandler>().EventDispatcher = eventDispatcher2;
            }
                
		    // loadCompleted runs last, so listeners receive a model whose layer, view component
		    // and optional collider are already in place.
		    eventDispatcher.loadCompleted ( _o ) ;
    }
		
		public SoldierData SoldierData {
			get {
				return soldierData;
			}
			set {
				soldierData = value;
			}
		}
    Dictionary<string, int> yieldIdxDict = new Dictionary<string, int>();

    string aniSuffix = string.Empty;
    void playSound(string soundname)
    {
        SpartacusFacade facade = SpartacusFacade.getInstance();
        facade.SendNotification("PLAY_SOUND", soundname);
    }

    public SoldierSkill CurAttackSkill
    {
        get { return curAttackSkill; }
        set { curAttackSkill = value; }
    }

    public List<SoldierView> CurDamageTargetList
    {
        get { return curDamageTargetList; }
        set { curDamageTargetList = value; }
    }


    /// <summary>
    /// Busy covers every state except FINISH, so a freshly initialised soldier in UNKNOWN also
    /// counts as busy. isFree is true only in UNKNOWN.
    /// </summary>
    public bool isbusy
    {
        get { return state != State.FINISH; }
    }

    public bool isFree
    {
        get { return state == State.UNKNOWN; }
    }

    /// <summary>
    /// Only an instance that is active in the hierarchy is destroyed. An inactive one stays in its
    /// slot, and playEffect will spawn a new one over it, because it also tests activeInHierarchy.
    /// </summary>
    public void stopEffect(byte effectID)
    {
        if (effectObjects[effectID] == null || !effectObjects[effectID].activeInHierarchy) return;
        Object.Destroy(effectObjects[effectID]);
        effectObjects[effectID] = null;
    }

    /// <summary>
    /// Untracked grave instance at 0.6 of its prefab scale, turned -28 degrees about Y and
    /// destroyed after playTime seconds. AnimationAtFrames uses this for side 0 and the unrotated
    /// playGraveEffect for the other side.
    /// </summary>
    void playGraveEffectWithRotate(byte effectID, float playTime)
    {
        GameObject effectGo = (GameObject)Object.Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Destroy(effectGo, playTime);
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale * 0.6f, Quaternion.Euler(new Vector3(0, -28, 0)), gameObject);
    }

    void playGraveEffect(byte effectID, float playTime)
    {
        GameObject effectGo = (GameObject)Object.Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Destroy(effectGo, playTime);
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale * 0.6f, Quaternion.identity, gameObject);
    }

    /// <summary>
    /// Plays a tracked effect on this view, the attack target, and schedules the attacker's hit and
    /// camera clips against it. If the effect is already live, the method returns before
    /// scheduling, so a second call while it lasts adds no extra ProcessHit.
    /// </summary>
    public void playEffectAndTriggeringTime(byte effectID, EventParm ep, SoldierView attacker)
    {
        if (effectObjects[effectID] != null && effectObjects[effectID].activeInHierarchy) return;

        if (!Configration.effectDic.ContainsKey(effectID))
        {
            Debug.Log("Error effect ID ==================== " + effectID);
            return;
        }
        AssetBundle url = Configration.effectDic[effectID].assetBundle;
        GameObject effectGo = (GameObject)Object.Instantiate(url.mainAsset);
        effectObjects[effectID] = effectGo;
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale, Quaternion.identity, gameObject);
        // The time events hang on the effect object's TimeDispatcher, so their times count from
        // the moment this instance spawns.
        AddEffectTimeEvent(effectGo, ep, attacker);
    }

    /// <summary>
    /// A damageTriggeringTime of 0, which is what an EventParm gets when the XML has no such
    /// attribute, schedules no hit and leaves damage to clip events. With 0.8, attacker.ProcessHit
    /// runs 0.8 s after the effect appears. Each camera entry gets its own event at its startTime.
    /// </summary>
    void AddEffectTimeEvent(GameObject effectOBJ, EventParm ep, SoldierView attacker)
    {
        if (ep.damageTriggeringTime > 0f)
        {
            TimeDispacherEventArgs timeArgs = new TimeDispacherEventArgs(ep.damageTriggeringTime, attacker, OnTimeEvent_ProcessHit);
            TimeDispatcher.GetTimeDispatcher(effectOBJ).AddTimeEvent(timeArgs);
        }
        if (ep.skillCameraAnimation != null)
        {
            foreach (SkillCameraAnimation ani in ep.skillCameraAnimation)
            {
                TimeDispacherEventArgs timeArgs = new TimeDispacherEventArgs(ani.startTime, ani, OnTimeEvent_CameraAnimation);
                TimeDispatcher.GetTimeDispatcher(effectOBJ).AddTimeEvent(timeArgs);
            }
        }
    }
    /// <summary>
    /// Runs on the target's view but acts on the attacker passed as Param. ProcessHit does not read
    /// its string argument, so null is passed.
    /// </summary>
    void OnTimeEvent_ProcessHit(TimeDispacherEventArgs timeArgs)
    {
        SoldierView attacker = (SoldierView)timeArgs.Param;
        attacker.ProcessHit(null);
    }
    void OnTimeEvent_CameraAnimation(TimeDispacherEventArgs timeArgs)
    {
        SkillCameraAnimation ani = (SkillCameraAnimation)timeArgs.Param;
        PlaySkillCameraAnimation(ani.clipName, ani.islocal);
    }

    /// <summary>
    /// Spawns the prefab under the soldier at the prefab's own local pose and keeps it in
    /// effectObjects until stopEffect or ReplaceBuf removes it. An ID not yet registered by
    /// loadEffect is logged and skipped, and an active instance makes the call a no-op.
    /// </summary>
    public void playEffect(byte effectID)
    {
        if (effectObjects[effectID] != null && effectObjects[effectID].activeInHierarchy) return;

        if (!Configration.effectDic.ContainsKey(effectID))
        {
            Debug.Log("Error effect ID ==================== " + effectID);
            return;
        }

        AssetBundle url = Configration.effectDic[effectID].assetBundle;
        GameObject effectGo = (GameObject)Object.Instantiate(url.mainAsset);
        effectObjects[effectID] = effectGo;
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale, Quaternion.identity, gameObject);
    }

    /// <summary>
    /// Places effect 69 on the life bar in the GUI layer, at a fixed offset and 40x scale, for two
    /// seconds. It needs lifeBar, which only initLifeBar creates.
    /// </summary>
    void playHeadIconEffect()
    {
        GameObject effectGo = (GameObject)Instantiate(Configration.effectDic[69].assetBundle.mainAsset);
        Assets.valdaren.framework.util.Common.setLayer(effectGo, Configration.Layer_GUI);
        Unity_Ex.GameObjectToParent(effectGo, lifeBar.gameObject);
        effectGo.transform.localPosition = new Vector3(-155f, 40f, 0f);
        effectGo.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
        effectGo.transform.localScale = new Vector3(40f, 40f, 40f);
        Destroy(effectGo, 2.0f);
    }


    /// <summary>
    /// Timed overload. The instance is destroyed after playTime seconds and is not stored in
    /// effectObjects, so repeated calls overlap and stopEffect cannot end it early. effectID must
    /// already be in effectDic, since it is looked up without a check.
    /// </summary>
    public void playEffectAndTriggeringTime(byte effectID, float playTime, EventParm ep, SoldierView attacker)
    {
        GameObject effectGo = (GameObject)Object.Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Destroy(effectGo, playTime);
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale, Quaternion.identity, gameObject);
        AddEffectTimeEvent(effectGo, ep, attacker);
    }

    /// <summary>
    /// Same as the timed playEffect, but attaches the instance to any given object, so callers need
    /// no SoldierView.
    /// </summary>
    public static void PlayEffectToGo(GameObject go, byte effectID, float playTime)
    {
        GameObject effectGo = (GameObject)Object.Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Destroy(effectGo, playTime);
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale, Quaternion.identity, go);
    }

    public void playEffect(byte effectID, float playTime)
    {
        GameObject effectGo = (GameObject)Object.Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Destroy(effectGo, playTime);
        Unity_Ex.GameObjectToParent(effectGo, effectGo.transform.localPosition, effectGo.transform.localScale, Quaternion.identity, gameObject);
    }

    public void playEffectWithTime(byte effectID, float playTime)
    {
        playEffect(effectID, playTime);
        return;
    }

    public void playEffectOnTheGround(byte effectID, int x, int y)
    {
    }

    public void playEffectOnTheGroundWithTime(byte effectID, int x, int y, float time)
    {
    }

    /// <summary>
    /// Runs only while the current skill has act_type 9 or more and type 2. Each view in
    /// curDamageTargetList then gets the effect: timed when playTime is positive, tracked
    /// otherwise. CurAttackSkill and CurDamageTargetList are assigned only through their public
    /// properties.
    /// </summary>
    public void PlayEffectToDmageTargetList(byte effectID, float playTime)
    {
        bool isAtkSkill =
            curAttackSkill != null &&
            curAttackSkill.act_type >= 9 &&
            2 == curAttackSkill.type;
        if (!isAtkSkill)
        {
            return;
        }

        if (curDamageTargetList != null)
        {
            foreach (SoldierView soldierView in curDamageTargetList)
            {
                if (playTime > 0)
                {
                    soldierView.playEffect(effectID, playTime);
                }
                else
                {
                    soldierView.playEffect(effectID);
                }
            }
        }
    }

    /// <summary>
    /// Stops tracked instances only. Timed copies from PlayEffectToDmageTargetList end by their own
    /// timers.
    /// </summary>
    public void StopEffectToDmageTargetList(byte effectID)
    {
        if (curDamageTargetList != null)
        {
            foreach (SoldierView soldierView in curDamageTargetList)
            {
                soldierView.stopEffect(effectID);
            }
        }
    }
    /// <summary>
    /// Passes this view as the attacker, so a damageTriggeringTime in ep calls back into this
    /// soldier's ProcessHit. Does nothing without a target.
    /// </summary>
    public void playEffectToTheAttackTarget(byte effectID, EventParm ep)
    {
        if (_target != null)
        {
            _target.playEffectAndTriggeringTime(effectID, ep, this);
        }
    }

    public void playEffectToTheAttackTargetWithTime(byte effectID, float time, EventParm ep)
    {
        if (_target != null)
        {
            _target.playEffectAndTriggeringTime(effectID, time, ep, this);
        }
    }

    /// <summary>
    /// Both stops sit inside the null check, so damage targets are cleared only when _target is
    /// set.
    /// </summary>
    public void stopEffectFromTheAttackTarget(byte effectID)
    {
        if (_target != null)
        {
            _target.stopEffect(effectID);
            StopEffectToDmageTargetList(effectID);
        }
    }

    bool _visible = true;

    /// <summary>
    /// Setting the current value does nothing. Hiding disables every SkinnedMeshRenderer under the
    /// soldier and destroys the shadow; showing re-enables them and spawns a fresh shadow through
    /// playShadowEffect.
    /// </summary>
    public bool Visible
    {
        get { return _visible; }
        set
        {
            if (_visible != value)
            {
                _visible = value;
                SkinnedMeshRenderer[] l = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer go in l)
                {
                    go.enabled = value;
                }
                if (value)
                {
                    playShadowEffect();
                }
                else
                {
                    Destroy(shadowEffect);
                }
            }
        }
    }

    /// <summary>
    /// True as soon as loadEffect has added the ID, whether or not its download has completed.
    /// </summary>
    public bool isEffectExist(byte effectID)
    {
        return Configration.effectDic.ContainsKey(effectID);
    }

    public void playAppearEffect(byte effectID, float playTime)
    {
        playEffectWithTime(effectID, playTime);
    }
    GameObject shadowEffect;
    /// <summary>
    /// Spawns effect 67 under the soldier. shadowEffect keeps only the latest instance, and Visible
    /// destroys that one when hiding.
    /// </summary>
    public void playShadowEffect()
    {
        shadowEffect = (GameObject)Instantiate(Configration.effectDic[67].assetBundle.mainAsset);
        Unity_Ex.GameObjectToParent(shadowEffect, shadowEffect.transform.localPosition, shadowEffect.transform.localScale, Quaternion.identity, gameObject);
    }

    GameObject weaponEffect;
    Transform weaponTransform;
    /// <summary>
    /// Needs weaponTransform, which only attachIncreaseEffect sets. It skips when a weapon effect
    /// is already active or the ID is unknown. The offset, scale and 90-degree Z roll are local to
    /// that bone.
    /// </summary>
    public void playWeaponEffect(byte effectID)
    {
        if (weaponTransform == null) return;
        if (weaponEffect != null && weaponEffect.activeInHierarchy) return;
        if (!isEffectExist(effectID)) return;

        weaponEffect = (GameObject)Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
        Unity_Ex.GameObjectToParent(weaponEffect, new Vector3(-0.27f, 0f, 0.01f), new Vector3(-0.39f, 1.5f, 0.43f), Quaternion.Euler(new Vector3(0, 0, 90)), weaponTransform.gameObject);
    }

    private Configration.SceneType _fromPostion;
    public Configration.SceneType FromPostion
    {
        get { return _fromPostion; }
        set { _fromPostion = value; }
    }


    /// <summary>
    /// Integer playback multiplier. It scales clip speeds, idle timers and run progress;
    /// prepareTime in Update counts down in plain frame time regardless.
    /// </summary>
    int speed = 1;
    /// <summary>
    /// Rescales every clip relative to the previous multiplier, so per-clip speeds from the config
    /// survive. A clip at 1.5 becomes 3.0 when speed goes from 1 to 2, and 1.5 again when it
    /// returns to 1.
    /// </summary>
    public void setSpeed(int speed)
    {
        int oldspeed = this.speed;
        this.speed = speed;
        foreach (AnimationState state in animation)
        {
            state.speed = state.speed / oldspeed * speed;
        }
    }

    /// <summary>
    /// Queues downloads for effects every soldier needs. This registers IDs that other code uses by
    /// number, such as 65 for the grave in AnimationAtFrames and 79 in nextRound, before they are
    /// needed.
    /// </summary>
    void Start()
    {
        loadEffect(64);
        loadEffect(44);
        loadEffect(45);
        loadEffect(46);
        loadEffect(47);
        loadEffect(65);
        loadEffect(79);
    }

    /// <summary>
    /// role_type sets how many sing loops complete a cast in AnimationAtFrames: 5 when it is 0, 2
    /// otherwise. singtime counts those loops and is reset by setState(Sing).
    /// </summary>
    int role_type;
    SoldierAnimationEventConfig animationConfig;
    GameStatusVO gameStatus;
    BattleFieldMediator battleFieldMediator;
    ExploreMediator exploreMediator;
    int singtime = 0;
    /// <summary>
    /// A null path keeps any previously loaded animationConfig. initAnimation, ReplaceBuf and the
    /// enter and exit hooks all read it, so it must be set before init, which does not load it
    /// itself.
    /// </summary>
    public void setConfigFile(int role_type, string configFile)
    {
        this.role_type = role_type;
        if (configFile != null)
        {
            animationConfig = SoldierAnimationEventConfig.loadSoldierAnimationEventConfig(configFile);
        }
    }

    /// <summary>
    /// Display-only setup. With isInBattle false, frame events are ignored and the battle branches
    /// of AnimationAtFrames do nothing. The config path follows the job, and the showtime clip
    /// starts without any position or fight animations being set.
    /// </summary>
    public void initInShop(SoldierData soldierData)
    {
        this.soldierData = soldierData;
        isInBattle = false;
        aniSuffix = "_" + soldierData.job;

        setConfigFile(0, "config/" + soldierData.job + ".xml");
        initAnimation();
        PlayBehavior(BEHAVIOR_SHOWTIME);
    }
    public void initInFormation(SoldierData soldierData)
    {
        this.soldierData = soldierData;
        isInBattle = false;
        aniSuffix = "_" + soldierData.job;

        setConfigFile(0, "config/" + soldierData.job + ".xml");
        initAnimation();
        PlayBehavior(BEHAVIOR_IDLE);
    }

    UIPanel panBattle;
    UIPanel panExplore;
    /// <summary>
    /// Battle setup, where order matters. fbxConfig and soldierData must be set before initPosition
    /// reads them, animationConfig before initAnimation, and gameStatus before initFightAnimation
    /// walks its players. setState(UNKNOWN) comes last, playing idle and clearing round data.
    /// </summary>
    public void init(SoldierData soldierData, GameStatusVO gameStatus, BattleFieldMediator battleMediator, string configString)
    {
        this.soldierData = soldierData;
        battleFieldMediator = battleMediator;
        panBattle = battleMediator.panBattle;

        fbxConfig = configString;
        isInBattle = true;
        _target = null;
        _beTarget = false;
        this.gameStatus = gameStatus;
        behaviorid = BEHAVIOR_IDLE;
        aniSuffix = "_" + soldierData.job;

        initPosition(soldierData.side, soldierData.position);
        initSoldierDirection(soldierData.side);
        initAnimation();
        initFightAnimation();
        setState(State.UNKNOWN);
    }

    /// <summary>
    /// Same sequence as init, but bound to an explore mediator. battleFieldMediator and panBattle
    /// are not set here, and the damage labels, crit icons and life bar rely on them.
    /// </summary>
    public void initNewExplore(SoldierData soldierData, GameStatusVO gameStatus, ExploreMediator exploreMediator, string configString)
    {
        this.soldierData = soldierData;
        this.exploreMediator = exploreMediator;
        panExplore = exploreMediator.explorePanel;

        fbxConfig = configString;

        isInBattle = true;
        _target = null;
        _beTarget = false;
        this.gameStatus = gameStatus;
        behaviorid = BEHAVIOR_IDLE;
        aniSuffix = "_" + soldierData.job;

        initPosition(soldierData.side, soldierData.position);
        initSoldierDirection(soldierData.side);
        initAnimation();
        initFightAnimation();
        setState(State.UNKNOWN);
    }

    void initPosition(byte team, sbyte positionid)
    {
        int flag = team == 1 ? -1 : 1;

        int col = positionid % Configration.horizontalNum;
        int line = positionid / Configration.horizontalNum;
        initPos = new Vector3((Configration.RiverWidth / 2f + line * Configration.verticalDistance + Configration.verticalDistance / 2) * flag, 0f,
            col * Configration.horizontalDistance - Configration.horizontalNum * Configration.horizontalDistance / 2 + Configration.horizontalDistance / 2);

        initPos.z *= 1.1f;

        // breakthrough 0 to 3 scale the model by 2, 2.5, 3 or 3.5, and any other value leaves it
        // alone. Scaling multiplies the current localScale, so running this twice compounds it.
        if (soldierData.breakthrough == 0)
        {
            gameObject.transform.localScale *= 2f;
        }
        else if (soldierData.breakthrough == 1)
        {
            gameObject.transform.localScale *= 2.5f;
        }

        if (soldierData.breakthrough == 2)
        {
            gameObject.transform.localScale *= 3f;
        }
        if (soldierData.breakthrough == 3)
        {
            gameObject.transform.localScale *= 3.5f;
        }
        // A monster config may carry a factor after '|', so "monster_x|1.5" scales the model by a
        // further 1.5. float.Parse throws on a suffix that is not a number.
        if (fbxConfig.StartsWith("monster_"))
        {
            string[] id = fbxConfig.Split(new char[] { '|' });
            if (id.Length > 1)
            {
                gameObject.transform.localScale *= float.Parse(id[1].Trim());
            }
        }
        gameObject.transform.localPosition = initPos;
    }

    /// <summary>
    /// Side 1 faces +X and other sides face -X, so both turn toward the origin. initDirection is
    /// reused to face forward again after runs and resets.
    /// </summary>
    void initSoldierDirection(byte team)
    {
        initDirection = team == 1 ? Vector3.right : Vector3.left;
        gameObject.transform.localRotation = Quaternion.LookRotation(initDirection);
    }
    /// <summary>
    /// Registers a download of the effect bundle once per ID; later calls with the same ID do
    /// nothing. attachIncreaseEffect yields on the stored WWW before instantiating from it.
    /// </summary>
    private void loadEffect(int effectId)
    {
        if (!Configration.effectDic.ContainsKey(effectId))
        {
            WWW www = new WWW(Configration.getUrl(Configration.EffectUrl[effectId] + ".unity3d"));
            Configration.effectDic.Add((byte)effectId, www);
        }
    }

    /// <summary>
    /// Binds every autoLoad clip in the config to its events. A plain event uses eventTime when it
    /// is non-zero, otherwise its frame relative to the clip start at 30 frames per second: frame
    /// 45 with start 30 fires at 15 × 0.0333 = 0.5 s. Clips missing from the model are skipped.
    /// Running this again adds the same events again.
    /// </summary>
    public void initAnimation()
    {
        foreach (SoldierAnimationEventConfig.AnimationConfig ac in animationConfig.animationConfig.Values)
        {
            if (!ac.autoLoad) continue;

            string name = "b_" + ac.id;
            // Behavior clips with negative IDs are per job: ID -2 with aniSuffix "_3" gives
            // "b_-2_3". Skill clips have no suffix.
            if (ac.id < 0)
            {
                name += aniSuffix;
            }
            AnimationClip ani = animation.GetClip(name);
            if (ani == null)
            {
                continue;
            }
            if (ac.speed > 0f)
            {
                animation[name].speed = ac.speed;
            }

            foreach (SoldierAnimationEventConfig.AnimationEvent se in ac.events)
            {
                AnimationEvent aniEvent = new AnimationEvent();
                if (se.eventTime != 0)
                {
                    aniEvent.time = se.eventTime;
                }
                else
                {
                    aniEvent.time = (se.eventFrame - ac.start) * 0.03333333f;
                }
                aniEvent.functionName = se.functionName;
                // The clip name rides along as the string parameter, and AnimationAtFrames parses
                // the behavior ID back out of it.
                aniEvent.stringParameter = name;
                ani.AddEvent(aniEvent);
            }

            XmlNode skillNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + ac.id + "']");
            if (skillNode != null)
            {
                XmlNodeList effsNodes = skillNode.SelectNodes("e[@type='frame']");
                foreach (XmlNode effNode in effsNodes)
                {
                    XmlElement effectElement = (XmlElement)effNode;
                    int frameIndex = int.Parse(effectElement.GetAttribute("frame"));
                    EventParm ep;
                    ep = new EventParm();
                    XmlNodeList parmNodes = effNode.SelectNodes("parm");
                    // The first parm names the effect, which is queued for download now. All parms
                    // are then stored, numeric strings as int and the rest as string, because
                    // onAnimationEvent casts them by position.
                    XmlNode effnodechild = parmNodes[0];
                    XmlElement childEffectElement = (XmlElement)effnodechild;
                    int effectid = animationConfig.getEffectId(childEffectElement.GetAttribute("value"));
                    loadEffect(effectid);
                    ep.parms = new object[parmNodes.Count];
                    int i = 0;
                    int intValue;
                    foreach (XmlNode effParmNode in parmNodes)
                    {
                        XmlElement effParmElement = (XmlElement)effParmNode;
                        if (int.TryParse(effParmElement.GetAttribute("value"), out intValue))
                        {
                            ep.parms[i++] = intValue;
                        }
                        else
                        {
                            ep.parms[i++] = effParmElement.GetAttribute("value");
                        }
                    }
                    ep.functionName = effectElement.GetAttribute("f");
                    addEventParm(ep);

                    // The frame event carries the list index, which is how onAnimationFrameEvent
                    // finds these parameters. EventParm is a struct, so the copy boxed into
                    // eventParms was taken before this assignment.
                    ep.id = eventParms.Count - 1;
                    // The frame event is attached to the same clip that was configured above.
                    ani = animation.GetClip(name);
                    AnimationEvent eve = new AnimationEvent();
                    int start = animationConfig.animationConfig[ac.id].start;
                    // Frame events here use the fixed 1/30 s step, while loadSkillAnimation
                    // divides by the clip's own frame rate.
                    eve.time = (frameIndex - start) * 0.03333333f;
                    eve.functionName = "onAnimationFrameEvent";
                    eve.intParameter = ep.id;
                    ani.AddEvent(eve);
                }
            }
        }

        // Attach effects stay parented at the local origin of either the root or a named bone.
        // "bone:Name" searches every child transform by name and falls back to the root when none
        // matches; "position" or any other prefix keeps the root.
        foreach (SoldierAnimationEventConfig.AttachEffect attachEffect in animationConfig.AttachEffects)
        {
            Debug.LogWarning("AttachEffect :[" + attachEffect.effectId + "] " + attachEffect.pos);
            loadEffect(attachEffect.effectId);

            string posType = attachEffect.pos;
            // A pos with no colon is used whole as the type and posValue stays null, so a bare
            // "bone" matches nothing and the effect goes on the root.
            int colonIndex = posType.IndexOf(':');
            string posValue = null;
            if (colonIndex >= 0)
            {
                posType = posType.Substring(0, posType.IndexOf(':'));
                posValue = attachEffect.pos.Substring(colonIndex + 1);
            }
            Transform parent = transform;
            switch (posType)
            {
                case "bone":
                    bool foundBone = false;
                    Transform[] bones = gameObject.GetComponentsInChildren<Transform>();
                    foreach (Transform bone in bones)
                    {
                        if (bone.name.Equals(posValue))
                        {
                            parent = bone;
                            foundBone = true;
                            break;
                        }
                    }
                    Debug.LogWarning("foundBone:" + foundBone);
                    break;
                case "position":
                    break;
            }
            GameObject attachGo = (GameObject)Instantiate(Configration.effectDic[attachEffect.effectId].assetBundle.mainAsset);
            attachGo.name = "attacheffect_" + attachEffect.effectId;
            attachGo.transform.parent = parent;
            attachGo.layer = parent.gameObject.layer;
            attachGo.transform.localPosition = Vector3.zero;
            attachGo.transform.localRotation = Quaternion.identity;
            attachGo.transform.localScale = Vector3.one;
            Common.setLayer(attachGo, parent.gameObject.layer);
        }
    }

    /// <summary>
    /// Adds a skill clip's events in three steps. First the configured timed events, as in
    /// initAnimation. Then default ProcessHit events, when the skill XML has no
    /// damageTriggeringTime element. Last the frame effects, with their damage timing and camera
    /// clips. Without a config entry for the skill, the first two steps are skipped and only the
    /// frame-effect step runs.
    /// </summary>
    void loadSkillAnimation(SoldierData.Skill skill)
    {
        if (!animationConfig.animationConfig.ContainsKey(skill.id))
        {
            Debug.Log("configName[" + soldierData.name + "_" + soldierData.job + "]:" + animationConfig.SourceFilePath + " has not SkillAnimationConfig " + skill.id);
        }
        else
        {
        SoldierAnimationEventConfig.AnimationConfig ac = animationConfig.animationConfig[skill.id];

        string name = "b_" + ac.id;
        AnimationClip ani = animation.GetClip(name);
        if (ani == null)
        {
            return;
        }

       
        foreach (SoldierAnimationEventConfig.AnimationEvent se in ac.events)
        {
            AnimationEvent aniEvent = new AnimationEvent();
            if (se.eventTime != 0)
            {
                aniEvent.time = se.eventTime;
            }
            else
            {
                aniEvent.time = (se.eventFrame - ac.start) * 0.03333333f;
            }
            aniEvent.functionName = se.functionName;
            aniEvent.stringParameter = name;
            ani.AddEvent(aniEvent);
        }
        XmlNode skillNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + skill.id + "']");

        XmlNode damageTriggeringNode = skillNode != null ? skillNode.SelectSingleNode("e[@damageTriggeringTime]") : null;

        // Without an e element carrying damageTriggeringTime, one ProcessHit fires per act every
        // 0.2 s: actcount 3 gives hits at 0.2, 0.4 and 0.6 s. With such an element, the loop exits
        // at once and hits come from effect time events.
        int actcount = Configration.skillDict[skill.id].actcount;
        for (int times = 1; times <= actcount; times++)
        {
            if (damageTriggeringNode != null) break;

            SetClipEvent("b_" + skill.id, 0.2f * times, "ProcessHit", 0);
        }
        }

        XmlNode effectNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + skill.id + "']");

        if (effectNode != null)
        {
            XmlNodeList effsNodes = effectNode.SelectNodes("e[@type='frame']");

            foreach (XmlNode effNode in effsNodes)
            {
                XmlElement effectElement = (XmlElement)effNode;
                int frameIndex = int.Parse(effectElement.GetAttribute("frame"));
                        EventParm ep;
                        ep = new EventParm();
                        XmlNodeList parmNodes = effNode.SelectNodes("parm");
                        XmlNode effnodechild = parmNodes[0];
                        XmlElement childEffectElement = (XmlElement)effnodechild;
                        int effectid = animationConfig.getEffectId(childEffectElement.GetAttribute("value"));
                        loadEffect(effectid);
                        ep.parms = new object[parmNodes.Count];
                        int i = 0;
                        int intValue;
                        foreach (XmlNode effParmNode in parmNodes)
                        {
                            XmlElement effParmElement = (XmlElement)effParmNode;
                            if (int.TryParse(effParmElement.GetAttribute("value"), out intValue))
                            {
                                ep.parms[i++] = intValue;
                            }
                            else
                            {
                            ep.parms[i++] = effParmElement.GetAttribute("value");
                            }
                        }
                        ep.functionName = effectElement.GetAttribute("f");
                        // A missing attribute leaves damageTriggeringTime at 0, which
                        // AddEffectTimeEvent treats as no scheduled hit.
                        if (effectElement.HasAttribute("damageTriggeringTime"))
                        {
                            ep.damageTriggeringTime = float.Parse(effectElement.GetAttribute("damageTriggeringTime"));
                        }
                        ep.skillCameraAnimation = new List<SkillCameraAnimation>();
                        XmlNodeList skillCameraAnimationNodeList = effectElement.SelectNodes("EffectCameraAnimation");
                        // isLocal is optional. An empty value is logged and read as false, and any
                        // other text must parse as a bool.
                        foreach (XmlElement skillCameraAnimationElement in skillCameraAnimationNodeList)
                        {
                            float time = float.Parse(skillCameraAnimationElement.GetAttribute("time"));
                            string clipName = skillCameraAnimationElement.GetAttribute("clipName");
                            bool islocal = false;
                            if (skillCameraAnimationElement.HasAttribute("isLocal"))
                            {
                                string text = skillCameraAnimationElement.GetAttribute("isLocal");
                                if (!string.IsNullOrEmpty(text))
                                {
                                    islocal = bool.Parse(text);
                                }
                                else
                                {
                                    Debug.LogWarning("IsLocal is Null");
                                }
                            }
                            SkillCameraAnimation ani2 = new SkillCameraAnimation();
                            ani2.startTime = time;
                            ani2.clipName = clipName;
                            ani2.islocal = islocal;
                            ep.skillCameraAnimation.Add(ani2);
                        }
                addEventParm(ep);

                ep.id = eventParms.Count - 1;
                AnimationClip clip = animation.GetClip("b_" + skill.id);
                AnimationEvent eve = new AnimationEvent();
                // Camera frames count from the clip's beginning, other frames from the configured
                // start. At 30 fps, frame 40 with start 10 fires at 1.0 s, while a camera event on
                // frame 40 fires at about 1.33 s.
                if (ep.functionName == "PlayCameraAnimation")
                {
                    eve.time = (float)frameIndex / clip.frameRate;
                }
                else
                {
                    int start = animationConfig.animationConfig[skill.id].start;
                    eve.time = (float)(frameIndex - start) / clip.frameRate;
            }
                eve.functionName = "onAnimationFrameEvent";
                eve.intParameter = ep.id;
                clip.AddEvent(eve);
            }
        }
    }
    /// <summary>
    /// Skips skill ID -1. Then, for every player in gameStatus, it queues the effect of each buff
    /// their skills can apply, so ReplaceBuf can spawn it on this soldier later; bufferEffect must
    /// have an entry for every such buffid.
    /// </summary>
    public void initFightAnimation()
    {
        foreach (SoldierData.Skill skill in soldierData.skills)
        {
            if (skill.id == -1) continue;
            loadSkillAnimation(skill);
        }
		
		foreach(SoldierData s in this.gameStatus.Players){
			foreach(SoldierData.Skill skill in s.skills){
				if(skill.id<0||!Configration.skillBuffDict.ContainsKey(skill.id))continue;
				for(int j=0;j<Configration.skillBuffDict[skill.id].Count;j++){
					SoldierSkillBuff skb=Configration.skillBuffDict[skill.id][j];
					this.loadEffect(animationConfig.bufferEffect[(int)skb.buffid]);
				}
			}
		}
    }


    /// <summary>
    /// Append-only list of EventParm values. Each frame event's intParameter is an index into it,
    /// so entries must not be removed or reordered while clips still hold those events.
    /// </summary>
    ArrayList eventParms = new ArrayList();

    void addEventParm(EventParm ep)
    {
        eventParms.Add(ep);
    }

    /// <summary>
    /// Dispatches one configured effect call by name. Parameter 0 is an effect name resolved
    /// through getEffectId, and a second parameter, where used, is a duration in milliseconds, so
    /// 1500 becomes 1.5 s. The job-select variants read the parameter at index soldierData.job.
    /// Names not listed do nothing.
    /// </summary>
    void onAnimationEvent(EventParm ep)
    {
        switch (ep.functionName)
        {
            case "playSound":
                playSound((string)ep.parms[0]);
                break;
            case "playEffect":
                    playEffect((byte)animationConfig.getEffectId((string)ep.parms[0]));
                break;
            case "stopEffect":
                stopEffect((byte)animationConfig.getEffectId((string)ep.parms[0]));
                break;
            case "playEffectWithTime":
                    playEffect((byte)animationConfig.getEffectId((string)ep.parms[0]), (int)ep.parms[1] * 0.001f);
                break;
            case "playEffectOnTheGround":
                break;
            case "playEffectOnTheGroundWithTime":
                break;
            case "playEffectToTheAttackTarget":
                playEffectToTheAttackTarget((byte)animationConfig.getEffectId((string)ep.parms[0]), ep);
                break;
            case "stopEffectFromTheAttackTarget":
                stopEffectFromTheAttackTarget((byte)animationConfig.getEffectId((string)ep.parms[0]));
                break;
            case "playEffectToTheAttackTargetWithTime":
                playEffectToTheAttackTargetWithTime((byte)animationConfig.getEffectId((string)ep.parms[0]), (int)ep.parms[1] * 0.001f, ep);
                break;
            case "playEffectWithJobSelect":
                playEffect((byte)animationConfig.getEffectId((string)ep.parms[(int)soldierData.job]));
                break;
            case "stopEffectWithJobSelect":
                stopEffect((byte)animationConfig.getEffectId((string)ep.parms[(int)soldierData.job]));
                break;
            case "PlayCameraAnimation":
                {
                    // The camera clip name comes first and an optional isLocal second. Parms hold
                    // ints or strings, so ToString is used before parsing.
                    string clipName = ep.parms[0].ToString();
                    bool isLocal = false;
                    if (ep.parms.Length > 1)
                    {
                        isLocal = bool.Parse(ep.parms[1].ToString());
                    }

                    PlaySkillCameraAnimation(clipName, isLocal);
                    break;
                }
        }
    }

    /// <summary>
    /// A local clip reparents the camera controller under this soldier and queues the clip on its
    /// transition player. Any other clip is cross-faded after whatever the camera's own Animation
    /// is playing. After a local clip the camera stays parented to this soldier.
    /// </summary>
    void PlaySkillCameraAnimation(string clipName, bool isLocal)
    {
        var trans = CameraController.Instance.transform;
        if (isLocal)
        {
            trans.parent = transform;
            CameraController.Instance.cameraTransition.AddItemPlay(clipName);
        }
        else
        {
            CameraController.Instance.Cam.animation.CrossFadeQueued(clipName);
        }
    }

    /// <summary>
    /// Returns quietly when the clip is missing. The clip name becomes the string parameter, which
    /// is what ProcessHit and AnimationAtFrames receive.
    /// </summary>
    void SetClipEvent(string clipName, float time, string FunctionName, int value)
    {
        AnimationEvent aniEvent = new AnimationEvent();
        AnimationClip ani = animation.GetClip(clipName);
        if (ani == null) return;

        aniEvent.time = time;
        aniEvent.functionName = FunctionName;
        aniEvent.stringParameter = clipName;
        ani.AddEvent(aniEvent);
    }

    /// <summary>
    /// Frame events also fire outside battle, but only views with isInBattle set act on them.
    /// </summary>
    void onAnimationFrameEvent(int epid)
    {
        if (!isInBattle) return;
        EventParm ep = (EventParm)eventParms[epid];
        onAnimationEvent(ep);
    }

    /// <summary>
    /// Decides what follows a clip when one of its events calls this with the clip name. The
    /// behavior ID is the second '_' field: "b_-7_3" gives -7 and "b_105" gives 105, so skill clips
    /// fall to the default branch.
    /// </summary>
    void AnimationAtFrames(string clipname)
    {
        short bid = System.Convert.ToInt16(clipname.Split(new char[] { '_' })[1]);
        switch (bid)
        {
            case BEHAVIOR_VICTORY:
                PlayBehavior(BEHAVIOR_IDLE);
                break;
            case BEHAVIOR_SHOWTIME:			
                animation.Stop(); animation.Play(clipname);			
                break;
            // Final death step: ShowLife becomes 0, the model and weapon effect go, grave effect
            // 65 spawns for 1000 s, and the life bar is removed. IDLE_AFTER then leads to FINISH.
            case BEHAVIOR_DEAD:
                if (isInBattle)
                {
                    soldierData.ShowLife = 0;
                    setState(State.IDLE_AFTER);
                    animation.Stop();
                    if (weaponEffect) Destroy(weaponEffect);
                    Common.setVisible(gameObject, false);

                    if (soldierData.side == 0)
                    {
                        playGraveEffectWithRotate(65, 1000);
                    }
                    else
                    {
                        playGraveEffect(65, 1000);
                    }
                    if (lifeBar != null)
                    {
                        Destroy(lifeBar.gameObject);
                        lifeBar = null;
                    }
                }
                break;
            // Dying hands over to the dead clip, whose own event finishes the sequence above.
            case BEHAVIOR_DIE:
                if (isInBattle)
                {
                    PlayBehavior(BEHAVIOR_DEAD);
                }
                break;
            case BEHAVIOR_DODGE: // dodge
            // After a hit reaction the soldier resumes its stored behavior: the PUZZ loop if
            // behaviorid is BEHAVIOR_PUZZ, the sing loop if it is BEHAVIOR_SING, and idle
            // otherwise.
            case BEHAVIOR_DAMAGED:
                if (isInBattle)
                {
                    animation.Stop();
                    switch (behaviorid)
                    {
                        case BEHAVIOR_PUZZ:
                            PlayBehavior(BEHAVIOR_PUZZ);
                            break;
                        case BEHAVIOR_SING:
                            PlayBehavior(BEHAVIOR_SING);
                            break;
                        default:
                            PlayBehavior(BEHAVIOR_IDLE);
                            break;
                    }
                }
                break;
            // A normal attack done in place. End buffs apply, the soldier idles and enters
            // IDLE_AFTER without running back.
            case BEHAVIOR_MAGIC:
                if (isInBattle)
                {
                    ReplaceBuf(behavior.endbuf);
                    animation.Stop();
                    PlayBehavior(BEHAVIOR_IDLE);
                    setState(SoldierView.State.IDLE_AFTER);
                }
                break;
            // A melee hit ends with end buffs and the run home. Outside battle the clip simply
            // returns to idle.
            case BEHAVIOR_HIT:

                if (isInBattle)
                {
                    ReplaceBuf(behavior.endbuf);
                    setState(SoldierView.State.RunBack);
                }
                else
                {
                    PlayBehavior(BEHAVIOR_IDLE);
                }
                break;
            case BEHAVIOR_PUZZ:
                if (isInBattle)
                {
                    animation.Stop();
                    animation.Play(clipname);
                }
                break;
            case BEHAVIOR_RUN:
            case BEHAVIOR_IDLE:
                animation.Stop();
                animation.Play(clipname);
                break;
            // Each finished sing clip raises singtime. Example with role_type 1: the first end
            // replays the clip, the second starts the stored behavior in PerformAbilities. If that
            // behavior is itself SING, the clip replays once more and the soldier finishes.
            case BEHAVIOR_SING:
                if (isInBattle)
                {
                    animation.Stop();
                    if ((++singtime) >= (role_type == 0 ? 5 : 2))
                    {
                        if (behavior.behaviorid != BEHAVIOR_SING)
                        {
                            setState(State.PerformAbilities);
                            PlayBehavior((short)behavior.behaviorid);
                        }
                        else
                        {
                            animation.Play(clipname);
                            setState(State.FINISH);
                        }
                    }
                    else
                    {
                        animation.Play(clipname);
                    }
                }
                break;
            default:
                // Skill clips end here. End buffs apply; a soldier still in RunTarget or RunCenter
                // runs home, while any other goes through IDLE_AFTER to FINISH.
                if (isInBattle)
                {
                    ReplaceBuf(behavior.endbuf);
                    if (state == State.RunTarget || state == State.RunCenter)
                    {
                        setState(State.RunBack);
                    }
                    else
                    {
                        setState(State.IDLE_AFTER);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Coroutine that finds the config entry for this job and level, binds weaponTransform to its
    /// boneName and attaches that effect to the bone. It stops early if the bone is missing or a
    /// weapon effect is already active. The parm attribute must hold nine comma-separated numbers:
    /// local position, scale, then Euler angles. The effect is left inactive.
    /// </summary>
    public IEnumerator attachIncreaseEffect(int job, int increaseLv)
    {
        XmlNode increaseEffectXml = Configration.configXML.SelectSingleNode("IncreaseEffects");
        XmlElement effectConfig = (XmlElement)increaseEffectXml.SelectSingleNode("IncreaseEffect[@job=" + job + "and @increaselv=" + increaseLv + "]");
        if (effectConfig != null)
        {
            byte effectID = byte.Parse(effectConfig.GetAttribute("effect"));
            string boneName = effectConfig.GetAttribute("boneName");
            Transform[] tr = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform t in tr)
            {
                if (t.name == boneName)
                {
                    weaponTransform = t;
                    break;
                }
            }

            if (weaponTransform == null) yield break;
            if (weaponEffect != null && weaponEffect.activeInHierarchy) yield break;

            loadEffect(effectID);
            // Yielding a WWW suspends the coroutine until its download finishes, so assetBundle is
            // ready below.
            yield return Configration.effectDic[effectID];
            weaponEffect = (GameObject)Instantiate(Configration.effectDic[effectID].assetBundle.mainAsset);
            string[] parms = effectConfig.GetAttribute("parm").Split(new char[] { ',' });
            Unity_Ex.GameObjectToParent(weaponEffect, new Vector3(float.Parse(parms[0]), float.Parse(parms[1]), float.Parse(parms[2]))
                , new Vector3(float.Parse(parms[3]), float.Parse(parms[4]), float.Parse(parms[5]))
                , Quaternion.Euler(new Vector3(float.Parse(parms[6]), float.Parse(parms[7]), float.Parse(parms[8]))), weaponTransform.gameObject);
            weaponEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Delivers at most one pending entry per target each call, so multi-hit skills spread over
    /// several ProcessHit events. With entries for targets 2, 5 and 2, the first call hits 2 and 5
    /// and the next call delivers the remaining entry for 2. Sent entries are removed, and an empty
    /// list does nothing.
    /// </summary>
    void ProcessHit(string value)
    {
        if (damagelist.Count == 0) return;
        bool isDup;
        List<sbyte> tmplist = new List<sbyte>();
        List<DamageInfo> tmpdamagelist = new List<DamageInfo>();
        for (int i = 0; i < damagelist.Count; i++)
        {
            isDup = false;
            foreach (byte id in tmplist)
            {
                if (id == damagelist[i].id)
                {
                    isDup = true;
                }
            }
            if (isDup)
            {
                continue;
            }
            // Life steal heals the attacker: the negated value raises ShowLife and shows a green
            // number. The entry then reaches its target through SendMessage on gameStatus.Soldiers
            // at the entry's id.
            if (damagelist[i].steal > 0)
            {
                Debug.Log("ingreatlab1");
                printDamageLabel(1, -damagelist[i].steal);
            }
			(gameStatus.Soldiers[damagelist[i].id] as SoldierView).SendMessage("ProcessDamage", damagelist[i]);
            tmplist.Add(damagelist[i].id);
            tmpdamagelist.Add(damagelist[i]);
        }
        foreach (DamageInfo di in tmpdamagelist)
        {
            damagelist.Remove(di);
        }
    }
    /// <summary>
    /// Called on a target through SendMessage. The label and life bar update first, then buffs are
    /// replaced, and a soldier with its own _target this round plays no reaction clip. Otherwise
    /// the reaction follows soldierData.life, not ShowLife: dodge for type 4, damaged for positive
    /// damage, and the death sequence at life 0 or below.
    /// </summary>
    public void ProcessDamage(DamageInfo d)
    {
        printDamageLabel(d.type, d.damage);
        ReplaceBuf(d.buf);
        if (_target != null)
        {
            return;
        }

        if (soldierData.life > 0)
        {
            if (d.type == 4)
            {
                PlayBehavior(BEHAVIOR_DODGE);
            }
            else if(d.damage>0)
            {
                PlayBehavior(BEHAVIOR_DAMAGED);
            }
        }
        else
        {
            PlayBehavior(BEHAVIOR_DIE);
            ReplaceBuf(null);
            setIconStatus(true);
        }
    }


    /// <summary>
    /// Coroutine that ends a slow-motion phase after time seconds and restores the mediator's
    /// timeScale. WaitForSeconds runs on scaled time, so a low timeScale stretches the wait in real
    /// seconds.
    /// </summary>
    private IEnumerator waitTime(float time)
    {

        yield return new WaitForSeconds(time);
        battleFieldMediator.isSlowTime = false;
        Time.timeScale = battleFieldMediator.timeScale;
    }

    /// <summary>
    /// Makes visible buff effects match buff. bufferEffect maps buff number i, from 1 upward, to an
    /// effect ID, and values of 0 or less mean no effect. Present buffs get their effect, without
    /// duplicates because of playEffect's check, and absent buffs lose an active instance; null
    /// clears them all. The array is stored on soldierData and BUFFER_REPLACED is sent.
    /// </summary>
    public void ReplaceBuf(byte[] buff)
    {
        bool existed;

        for (int i = 1; i < animationConfig.bufferEffect.Length; i++)
        {

            if (animationConfig.bufferEffect[i] <= 0)
            {
                continue;
            }
            existed = false;
            for (int j = 0; buff != null && j < buff.Length; j++)
            {
                if (buff[j] == i)
                {
                    existed = true;
                    switch (i)
                    {
                        // Buff 17 queues the PUZZ behavior. Removing it sends a living soldier
                        // back to idle, but only when its effect instance existed.
                        case 17:
                            behaviorid = SoldierView.BEHAVIOR_PUZZ;
                            break;
                        default:
                            break;
                    }
                    break;
                }
            }
            if (existed)
            {
                playEffect((byte)animationConfig.bufferEffect[i]);
            }
            else if (effectObjects[animationConfig.bufferEffect[i]] != null)
            {
                if (effectObjects[animationConfig.bufferEffect[i]].activeInHierarchy)
                {
                    Destroy(effectObjects[animationConfig.bufferEffect[i]]);
                    effectObjects[animationConfig.bufferEffect[i]] = null;
                }
                switch (i)
                {
                    case 17:
                        if (soldierData.life > 0)
                        {
                            PlayBehavior(BEHAVIOR_IDLE);
                        }
                        break;
                }
            }
        }
        soldierData.buff = buff;
        facade.SendNotification("BUFFER_REPLACED", this);
    }

    /// <summary>
    /// Resets to IDLE_BEFORE and keeps a copy of the behavior with its own buff arrays, so later
    /// edits to beh's arrays do not reach the stored ones.
    /// </summary>
    private void setBehavior(Behavior beh)
    {
        setState(State.IDLE_BEFORE);

        behavior = new Behavior();
        behavior.behaviorid = beh.behaviorid;
        behavior.id = beh.id;
        behavior.targeid = beh.targeid;
        if (beh.startbuf == null)
        {
            behavior.startbuf = null;
        }
        else
        {
            behavior.startbuf = new byte[beh.startbuf.Length];
            for (int i = 0; i < beh.startbuf.Length; i++)
            {
                behavior.startbuf[i] = beh.startbuf[i];
            }
        }
        if (beh.endbuf == null)
        {
            behavior.endbuf = null;
        }
        else
        {
            behavior.endbuf = new byte[beh.endbuf.Length];
            for (int i = 0; i < beh.endbuf.Length; i++)
            {
                behavior.endbuf[i] = beh.endbuf[i];
            }
        }
    }

    /// <summary>
    /// Greys the head icons, name and level for a dead soldier. Otherwise icons turn white, the
    /// name white and the level blue, replacing the star-based name colour set in initLifeBar.
    /// </summary>
    void setIconStatus(bool isDead)
    {
        UISprite[] icons = headStatus.GetComponentsInChildren<UISprite>();
        foreach (UISprite icon in icons)
        {
            if (isDead)
            {
                icon.color = new Color32(90, 90, 90, 255);
            }
            else
            {
                icon.color = new Color32(255, 255, 255, 255);
            }
        }
        if (isDead)
        {
            labName.color = new Color32(90, 90, 90, 255);
            labLevel.color = new Color32(90, 90, 90, 255);
        }
        else
        {
            labName.color = Color.white;
            labLevel.color = new Color32(0, 170, 255, 255);
        }
    }

    /// <summary>
    /// Loads one round's behavior. prepareTime is 1 s when buff damage ticks, or when a non-sing
    /// behavior has no target (targeid -1), and 0.1 s otherwise. Its countdown only starts after
    /// the 0.4 s IDLE_BEFORE wait that setBehavior starts.
    /// </summary>
    public void nextRound(Behavior beh)
    {
        if (beh.bufdamagelist.Count > 0 || (beh.targeid == SoldierView.BEHAVIOR_HIT && beh.behaviorid != SoldierView.BEHAVIOR_SING))
        {
            prepareTime = 1f;
        }
        else
        {
            prepareTime = 0.1f;
        }


        // Buff ticks only show labels and lower ShowLife; death is then judged from
        // soldierData.life.
        foreach (BufDamage bd in beh.bufdamagelist)
        {

            printDamageLabel(1, bd.damage);
            Debug.Log("-----#$%-----" + beh.id + "buf" + bd.id + "//造成" + bd.damage + "//伤害 //剩余血量" + soldierData.life + "------------");
        }

        //dead
        if (soldierData.life <= 0)
        {
            PlayBehavior(BEHAVIOR_DIE);
            ReplaceBuf(null);
            setIconStatus(true);
        }

        //relive
        lock (beh.relivelist)
        {
            // Each relive entry is [soldier index, life], and Update revives that soldier once its
            // dead clip is playing. The list is cleared under the same lock, so each entry applies
            // once.
            foreach (int[] relive in beh.relivelist)
            {
                gameStatus.Soldiers[relive[0]].reLiveLife = relive[1];
            }
            beh.relivelist.Clear();
        }


        setBehavior(beh);

        ReplaceBuf(beh.startbuf);

        // The round's hits replace any left over from the previous round.
        damagelist.Clear();
        tmpdamagelist.Clear();

        foreach (DamageInfo di in beh.damagelist)
        {
            damagelist.Add(di);
            tmpdamagelist.Add(di);
        }

        // Targets are flagged and their head cards shaken, with effect 79 on plain attacks.
        // Skipped fights do none of this and return before _target and behaviorid are set.
        foreach (DamageInfo di in damagelist)
        {
            if (!gameStatus.IsSkipFight)
            {
                gameStatus.Soldiers[di.id]._beTarget = true;
                if (beh.behaviorid == SoldierView.BEHAVIOR_HIT)
                {
                    gameStatus.Soldiers[di.id].playEffect((byte)79, 1f);
                }
                gameStatus.Soldiers[di.id].shakeSoldierHead();
            }
        }

        if (gameStatus.IsSkipFight)
        {
            return;
        }

        // targeid -1 means no target. Update turns that into an immediate finish unless the
        // behavior is SING.
        _target = beh.targeid == -1 ? null : gameStatus.Soldiers[beh.targeid];
        behaviorid = beh.behaviorid;
        if (beh.msg != null)
        {
            printSkillLabel(beh.msg);
        }
    }

    private State state;

    /// <summary>
    /// A round runs IDLE_BEFORE, then Start, then running, singing or performing, then RunBack or
    /// IDLE_AFTER, then FINISH. UNKNOWN is the reset state entered at init.
    /// </summary>
    public enum State
    {
        UNKNOWN,
        IDLE_BEFORE,
        Start,
        RunBack,
        RunTarget,
        RunCenter,
        Sing,
        PerformAbilities,
        IDLE_AFTER,
        FINISH
    }
    public bool isInBattle;
    /// <summary>
    /// Pause left in IDLE_BEFORE or IDLE_AFTER, counted down in Update and scaled by speed.
    /// </summary>
    float idleTime = 1f;

    /// <summary>
    /// Assigns the state first, then runs the entry action for it.
    /// </summary>
    public void setState(State nextstate)
    {
        state = nextstate;
        switch (state)
        {
            // Reset: idle clip, forward facing, no target and no pending hits.
            case State.UNKNOWN:
                animation.Stop();
                PlayBehavior(BEHAVIOR_IDLE);
                transform.localRotation = Quaternion.LookRotation(initDirection);
                if (_target != null)
                {
                    _target = null;
                }
                tmpdamagelist.Clear();
                damagelist.Clear();
                break;
            case State.Start:
                break;
            case State.Sing:
                singtime = 0;
                PlayBehavior(SoldierView.BEHAVIOR_SING);
                break;
            case State.RunBack:
                startRun(initPos, transform.localPosition);
                break;
            // Stops normalHitDistance short along the line of approach. A target 5 units away
            // gives a 4.3-unit run, about 1.43 s at _v 3. Needs _target set.
            case State.RunTarget:
                Vector3 to = _target.transform.localPosition;
                Vector3 from = transform.localPosition;
                to -= (to - from).normalized * normalHitDistance;
                startRun(to, from);
                break;
            case State.RunCenter:
                to = Vector3.zero;
                from = transform.localPosition;
                startRun(to, from);
                break;
            case State.IDLE_BEFORE:
            case State.IDLE_AFTER:
                idleTime = 0.4f;
                break;
        }
    }
    static Dictionary<string, int> hf = null;
    static Dictionary<string, int> hg;
    /// <summary>
    /// Plays a behavior or skill clip unless that clip is already playing, so repeated calls do not
    /// restart it. When the ID differs from the last one and a config is loaded, the old ID's exit
    /// effects run before the new ID's enter effects. Does nothing before soldierData is set, and
    /// skill IDs need an entry in Configration.skillsConfig.
    /// </summary>
    public void PlayBehavior(short id)
    {
        if (soldierData == null)
        {
            return;
        }
        if (id < 0)
        {
            if (animation.IsPlaying("b_" + id + aniSuffix)) return;
            if (animationConfig != null && lastBehaviorId != id)
            {
                onExitBehavior(lastBehaviorId);
                lastBehaviorId = id;
                onEnterBehavior(id);
            }
            animation.Stop();
            animation.Play("b_" + id + aniSuffix);
        }
        else
        {
            if (animation.IsPlaying("b_" + id)) return;
            if (animationConfig != null && lastBehaviorId != id)
            {
                onExitBehavior(lastBehaviorId);
                lastBehaviorId = id;
                onEnterBehavior(id);
            }
            animation.Stop();
            animation.Play("b_" + id);
            printSkillLabel(Configration.skillsConfig[id].name);
        }
    }
	
    private AnimationState GetBehavior(short id)
    {
        return animation["b_" + id];
    }

    void checkDirection()
    {
    }
	
    Vector3 _to;
    Vector3 _from;
    float _timeNeed;
    float _costTime;
	
    /// <summary>
    /// Zero distance finishes at once through RunOverHandler. Otherwise the run lasts distance / _v
    /// seconds, with the soldier facing along the path and the run clip playing.
    /// </summary>
    void startRun(Vector3 t, Vector3 f)
    {
        Vector3 dis = t - f;
        if (dis == Vector3.zero)
        {
            RunOverHandler();
            return;
        }
        _to = t;
        _from = f;
        _timeNeed = Vector3.Distance(_to, _from) / _v;
        _costTime = 0f;
        transform.localRotation = Quaternion.LookRotation(_to - _from);
        checkDirection();
        PlayBehavior(BEHAVIOR_RUN);
    }
	
    /// <summary>
    /// Moves linearly from _from to _to over _timeNeed, advanced by frame time times speed and
    /// clamped at the end; halfway through a 2 s run the soldier sits at the midpoint. _timeNeed 0
    /// means no run is in progress. Update calls this only while _target is set.
    /// </summary>
    void ProcessRun()
    {
        if (_timeNeed == 0f)
        {
            return;
        }
        _costTime += Time.deltaTime * speed;
        if (_costTime > _timeNeed)
        {
            _costTime = _timeNeed;
        }
        transform.localPosition = _from * (1 - _costTime / _timeNeed) + _to * _costTime / _timeNeed;
        if (_costTime == _timeNeed)
        {
            _costTime = _timeNeed = 0f;
            RunOverHandler();
        }
    }
	
    /// <summary>
    /// On arrival home, the soldier faces forward, idles and enters IDLE_AFTER. At the target the
    /// stored behavior plays, and at the centre it faces forward first. The state stays RunTarget
    /// or RunCenter while that clip plays, which AnimationAtFrames uses to send it home.
    /// </summary>
    void RunOverHandler()
    {
        switch (state)
        {
            case State.RunBack:
                PlayBehavior(BEHAVIOR_IDLE);
                transform.localRotation = Quaternion.LookRotation(initDirection);
                
                setState(State.IDLE_AFTER);
                break;
            case State.RunTarget:
                PlayBehavior((short)behaviorid);
                break;
            case State.RunCenter:
                transform.localRotation = Quaternion.LookRotation(initDirection);
                PlayBehavior((short)behaviorid);
                break;
        }
    }
    /// <summary>
    /// -10000 marks that no behavior has played yet, so the first PlayBehavior runs no exit
    /// effects.
    /// </summary>
    short lastBehaviorId = -10000;
    /// <summary>
    /// Runs the Skill node's e elements of type enter at once through onAnimationEvent, with parms
    /// parsed the same way as frame events.
    /// </summary>
    void onEnterBehavior(int behaviorID)
    {
        XmlNode skillNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + behaviorID + "']");
        if (skillNode != null)
        {
            XmlNodeList effsNodes = skillNode.SelectNodes("e[@type='enter']");
            foreach (XmlNode effNode in effsNodes)
            {
                XmlElement effectElement = (XmlElement)effNode;

                EventParm ep;
                ep = new EventParm();
                XmlNodeList parmNodes = effNode.SelectNodes("parm");

                ep.parms = new object[parmNodes.Count];
                int i = 0;
                int intValue;
                foreach (XmlNode effParmNode in parmNodes)
                {
                    XmlElement effParmElement = (XmlElement)effParmNode;
                    if (int.TryParse(effParmElement.GetAttribute("value"), out intValue))
                    {
                        ep.parms[i++] = intValue;
                    }
                    else
                    {
                        ep.parms[i++] = effParmElement.GetAttribute("value");
                    }
                }
                ep.functionName = effectElement.GetAttribute("f");
                onAnimationEvent(ep);
            }

        }
    }

    /// <summary>
    /// Same as onEnterBehavior for exit elements, skipped for the -10000 start marker.
    /// </summary>
    void onExitBehavior(int behaviorID)
    {
        if (behaviorID == -10000) return;

        XmlNode skillNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + behaviorID + "']");
        if (skillNode != null)
        {
            XmlNodeList effsNodes = skillNode.SelectNodes("e[@type='exit']");
            foreach (XmlNode effNode in effsNodes)
            {
                XmlElement effectElement = (XmlElement)effNode;

                EventParm ep;
                ep = new EventParm();
                XmlNodeList parmNodes = effNode.SelectNodes("parm");

                ep.parms = new object[parmNodes.Count];
                int i = 0;
                int intValue;
                foreach (XmlNode effParmNode in parmNodes)
                {
                    XmlElement effParmElement = (XmlElement)effParmNode;
                    if (int.TryParse(effParmElement.GetAttribute("value"), out intValue))
                    {
                        ep.parms[i++] = intValue;
                    }
                    else
                    {
                        ep.parms[i++] = effParmElement.GetAttribute("value");
                    }
                }
                ep.functionName = effectElement.GetAttribute("f");
                onAnimationEvent(ep);
            }

        }
    }

    /// <summary>
    /// A positive value is damage and a negative one is healing. ShowLife and the life bar change
    /// first: ShowLife 300 of maxHp 1200 gives 0.25. A zero value stops there unless type is 4.
    /// Types 0 and 1 show yellow damage or green healing, 3 adds a crit icon and red text, 4 shows
    /// Miss, and others show nothing.
    /// </summary>
    private void printDamageLabel(int type, int value)
    {
        Camera _camera = CameraController.Instance.Cam;

        string damage = string.Empty;

        this.soldierData.ShowLife -= value;
        if (lifeBar != null)
        {
            lifeBar.sliderValue = (float)(this.soldierData.ShowLife / (this.soldierData.maxHp * 1.0f));
        }
        
        if (value == 0 && type != 4) return;
        switch (type)
        {
            case 0:
            case 1:
                if (value < 0)
                {
                    damage = (-value) + Configration.candySymbol;
                    Vector3 pos = _camera.WorldToScreenPoint((transform.position + Vector3.up * 0.3f + Vector3.back * 0.2f));
                    ScoreFlash.Instance.PushScreen(pos, damage, Color.green);
                }
                else
                {
                    damage = "-" + value;
                    Vector3 pos = _camera.WorldToScreenPoint((transform.position + Vector3.up * 0.3f + Vector3.back * 0.2f));
                    ScoreFlash.Instance.PushScreen(pos, damage, Color.yellow);
                }
                break;
            case 3:
                if (value < 0)
                {
                    damage = (-value) + Configration.candySymbol;
                    Vector3 pos = _camera.WorldToScreenPoint((transform.position + Vector3.up * 0.3f + Vector3.back * 0.2f));
                    ScoreFlash.Instance.PushScreen(pos, damage, Color.green);
                }
                else
                {
                    damage = "-" + value;
                    if (soldierData.side == 1)
                    {
                        // The crit icon appears on the panel side given by soldierData.side,
                        // slides 130 units right while doubling in size over 0.6 s, and is
                        // destroyed after 1 s.
                        UISprite crit = AddImage(panBattle.gameObject, "criticon", "monstercardAtlas", "criticon", new Vector3(-450f, 130f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        battleFieldMediator.addPositionAndScaleTween(crit.gameObject, UITweener.Method.EaseInOut, 0.6f, crit.transform.localPosition + Vector3.right * 130, crit.gameObject.transform.localScale * 2);
                        Destroy(crit.gameObject, 1f);
                    }
                    else
                    {
                        UISprite crit = AddImage(panBattle.gameObject, "criticon", "monstercardAtlas", "criticon", new Vector3(450f, 130f, -1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                        battleFieldMediator.addPositionAndScaleTween(crit.gameObject, UITweener.Method.EaseInOut, 0.6f, crit.transform.localPosition + Vector3.right * 130, crit.gameObject.transform.localScale * 2);
                        Destroy(crit.gameObject, 1f);
                    }

                    Vector3 pos = _camera.WorldToScreenPoint((transform.position + Vector3.up * 0.3f + Vector3.back * 0.2f));
                    ScoreFlash.Instance.PushScreen(pos, damage, Color.red);
                }
                break;
            case 4:
                damage = "Miss";
                Vector3 pos2 = _camera.WorldToScreenPoint((transform.position + Vector3.up * 0.3f + Vector3.back * 0.2f));
                ScoreFlash.Instance.PushScreen(pos2, damage, Color.red);
                break;
            default:
                break;
        }
        battleFieldMediator.startTween(true);
    }
    void printSkillLabel(string skillName)
    {
    }
	
    PureMVC.Interfaces.IFacade facade = PureMVC.Patterns.Facade.Instance;

    UILabel labName, labLevel;

    GameObject boneOFLifeBar;
    UISlider lifeBar;
    GameObject headStatus;
    /// <summary>
    /// Builds battle UI on panBattle: a life bar parked at x -1000 until Update moves it over the
    /// "Bip01 HeadNub" bone, and a head card with portrait, six hidden buff slots, name and level.
    /// </summary>
    public void initLifeBar()
    {
        boneOFLifeBar = FinderUtil.FindChild(gameObject, "Bip01 HeadNub");
        
        lifeBar = AddProgressBar(panBattle.gameObject,
            soldierData.name + "_LifeBar",
            "monstercardAtlas",
            "lifeforeg",
            "lifeback",
            new Vector3(-1000, 0f, 0),
            new Vector3(0.4f, 0.4f, 1),
            new Vector3(101, 21, 1),
            new Vector3(113, 33, 1),
            new Vector3(0, 1, 1)
            );

        lifeBar.sliderValue = 1;


        //head icons
        headStatus = new GameObject(soldierData.name + "_head");
        Unity_Ex.GameObjectToParent(headStatus, panBattle.gameObject);

        GameObject GoHead = AddSprite(headStatus, "card_" + soldierData.teamIndex, Vector3.zero, Vector3.one);
        // The portrait depends on gameStatus.FightingType and side. Side 0 mostly uses heroface
        // and the other side the monster card for hero. Type 7 uses one fixed monster card, and
        // type 4 maps four heroface values to fixed portraits and adds none for any other value.
        if (gameStatus.FightingType == 3 || gameStatus.FightingType == 5 || gameStatus.FightingType == 10 || gameStatus.FightingType == 11 || gameStatus.FightingType == 12)
        {
            if (soldierData.side == 0)
            {
                AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + soldierData.heroface, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
            else
            {
                AddImage(GoHead, "card", "monstercardAtlas", "monstercard_" + soldierData.hero, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
        }
        else if (gameStatus.FightingType == 7)
        {
            if (soldierData.side == 0)
            {
                AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + soldierData.heroface, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
            else
            {
                AddImage(GoHead, "card", "monstercardAtlas", "monstercard_13", new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }

        }
        else if (gameStatus.FightingType == 4)
        {
            if (soldierData.side == 0)
            {
                if (soldierData.heroface == 55)
                {
                    AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + 156, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal); 
                }
                else if (soldierData.heroface == 56)
                {
                    AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + 157, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                }
                else if (soldierData.heroface == 57)
                {
                   AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + 155, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
                else if (soldierData.heroface == 50)
                {
                    AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + 158, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
                }
            }
            else
            {
                AddImage(GoHead, "card", "monstercardAtlas", "monstercard_" + soldierData.hero, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
            
        }
        else if (gameStatus.FightingType == 14)
        {           
            if (soldierData.side == 0)
            {
                AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + soldierData.heroface, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
            else
            {
                AddImage(GoHead, "card", "monstercardAtlas", "monstercard_" + soldierData.hero, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            }
        }
        else
        {
            AddImage(GoHead, "card", "monstercardAtlas", "herofight_" + soldierData.heroface, new Vector3(-156f, 40f, -1f), new Vector3(40f, 40f, 1f), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
        }

        for (int i = 0; i < buffersSprite.Length; i++)
        {
            buffersSprite[i] = AddImage(headStatus, "buff_" + i, "buffAtlas", "buff_0", new Vector3(-124 + 12 * i, 32f, -3f), new Vector3(10, 10, 1), UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
            buffersSprite[i].gameObject.SetActive(false);
        }
        // The name colour is indexed by starLV - 1, so starLV must be at least 1 and within
        // Configration.soldierNameColor.
        labName = AddLabel(headStatus, "playername", "MSYH", soldierData.name, Configration.soldierNameColor[soldierData.starLV - 1], new Vector3(-130f, 51f, 0f),
            Vector3.one * 13 , UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
        labLevel = AddLabel(headStatus, "level", "MSYH", "Lv" + soldierData.level, Color.yellow, new Vector3(-155f, 32f, -20f),
             Vector3.one * 13, UILabel.Effect.Outline, UIWidget.Pivot.TopLeft);
        // Cards stack 40 units per teamIndex: side 1 goes down from y 182, so teamIndex 2 sits at
        // (430, 102), and other sides go up from y -258. The resting spot is saved for shakeHead.
        if (soldierData.side == 1)
        {
            headStatus.transform.localPosition = new Vector3(430, 182 - soldierData.teamIndex * 40, 0f);
        }
        else
        {
            headStatus.transform.localPosition = new Vector3(-222, -258 + soldierData.teamIndex * 40, 0f);
        }
        soldierHeadPos = headStatus.transform.localPosition;
    }

    int shakeTimeLapse = 0;
    Vector3 soldierHeadPos;
    /// <summary>
    /// Starts a 2 s jitter: shakeHead runs every 0.1 s, alternating 2 units either side of
    /// soldierHeadPos, and stops after 20 ticks. While a shake is running, shakeTimeLapse is
    /// non-zero and new calls are ignored.
    /// </summary>
    public void shakeSoldierHead()
    {
        if (shakeTimeLapse == 0)
        {
            InvokeRepeating("shakeHead", 0f, 0.1f);
        }
    }
    void shakeHead()
    {
        shakeTimeLapse++;
        headStatus.transform.localPosition = new Vector3(soldierHeadPos.x + (shakeTimeLapse % 2 > 0 ? -2 : 2), soldierHeadPos.y + (shakeTimeLapse % 2 > 0 ? -2 : 2), soldierHeadPos.z);
        if (shakeTimeLapse >= 20)
        {
            CancelInvoke("shakeHead");
            shakeTimeLapse = 0;
            headStatus.transform.localPosition = soldierHeadPos;
        }
    }
	
    /// <summary>
    /// Keeps the life bar over the head each frame, then advances the round state machine.
    /// </summary>
    void Update()
    {
        #region

        if (lifeBar != null && boneOFLifeBar)
        {
            lifeBarPos = CameraController.Instance.Cam.WorldToScreenPoint(boneOFLifeBar.transform.position);
            // Screen coordinates become panel coordinates centred on the screen and scaled to the
            // standard resolution, 80 pixels above the bone. On a 1280-wide screen, x 960 maps to
            // 0.25 × STANDARD_WIDTH.
            lifeBarPos.x = (lifeBarPos.x - Screen.width * 0.5f) / Screen.width * Configration.STANDARD_WIDTH;
            lifeBarPos.y = (lifeBarPos.y + 80 - Screen.height * 0.5f) / Screen.height * Configration.STANDARD_HEIGHT;
            lifeBarPos.z = -10;
            lifeBar.transform.localPosition = lifeBarPos;
        }
        
        
        
     
        #endregion


        switch (state)
        {
            // Singing advances only through sing-clip events in AnimationAtFrames; no timers,
            // revival or movement run here.
            case State.Sing:
                {
                    return;
                }
            case State.IDLE_AFTER:
            case State.IDLE_BEFORE:
                idleTime -= Time.deltaTime * speed;
                if (idleTime <= 0)
                {
                    switch (state)
                    {
                        case State.IDLE_BEFORE:
                            setState(State.Start);
                            break;
                        case State.IDLE_AFTER:
                            setState(State.FINISH);
                            break;
                    }
                }
                break;
            default:
                // A pending revival waits until the dead clip is playing, then restores life and
                // returns to idle. reLiveLife is cleared so it applies once.
                if (reLiveLife > 0 && animation.IsPlaying("b_" + BEHAVIOR_DEAD + aniSuffix))
                {
                    soldierData.life = reLiveLife;
                    PlayBehavior(BEHAVIOR_IDLE);
                    reLiveLife = 0;
                }

                // The prepare countdown runs in every state that reaches this branch, so once
                // IDLE_BEFORE has passed it is followed by the action of the stored behavior.
                if (prepareTime > 0f)
                {
                    prepareTime -= Time.deltaTime;

                    if (prepareTime <= 0)
                    {
                        // With no target and no sing behavior, the round ends at once.
                        if (_target == null && behaviorid != SoldierView.BEHAVIOR_SING)
                        {
                            string ReplaceBufName = string.Empty;
                            if (soldierData.buff != null)
                            {
                                for (int k = 0; k < soldierData.buff.Length; k++)
                                {
                                    if (soldierData.buff[k] == 20)
                                    {
                                        ReplaceBufName = Common.getLocaleString("cs_SoldierView_1334_0");
                                        break;
                                    }
                                    if (soldierData.buff[k] == 17){
                                        ReplaceBufName = Common.getLocaleString("cs_SoldierView_1338_0");
                                        break;
                                    }

                                }
                            }
                            PlayBehavior(BEHAVIOR_IDLE);
                            setState(State.FINISH);
                            return;
                        }
                        else
                        {
                            switch (behaviorid)
                            {
                                // Normal attacks: acttype 1 and 2 face the target and play the
                                // magic clip in place, and every other acttype runs to the target
                                // first.
                                case -1:
                                    switch (soldierData.acttype)
                                    {
                                        case 0:
                                        case 3:
                                        default:
                                            setState(State.RunTarget);
                                            break;
                                        case 1:
                                        case 2:
                                            Vector2 to = (Vector2)_target.transform.localPosition;
                                            Vector2 from = (Vector2)transform.localPosition;
                                            transform.localRotation = Quaternion.LookRotation((to - from));
                                            PlayBehavior(BEHAVIOR_MAGIC);
                                            break;
                                    }
                                    break;
                                case -6:
                                    setState(State.IDLE_AFTER);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Skills follow casting_mode. Mode 0 sings first when the skill has a
                        // delay, otherwise performs on the spot; mode 1 runs to the target and
                        // mode 2 to the centre, with the skill clip played on arrival.
                        if (behaviorid >= 0)
                        {
                            switch (Configration.skillDict[behaviorid].casting_mode)
                            {
                                case 0:
                                    if (Configration.skillDict[behaviorid].delay > 0)
                                    {
                                        setState(State.Sing);
                                        SoldierSkill skill = Configration.skillDict[behaviorid];
                                        // Each SingCameraAnimation of the skill starts as soon as
                                        // singing begins; isLocal is optional and defaults to
                                        // false.
                                        XmlNode skillNode = animationConfig.skillConfig.SelectSingleNode("Skill[@id='" + skill.id + "']");
                                        if (skillNode != null)
                                        {
                                            XmlNodeList skillCameraAnimationNodeList = skillNode.SelectNodes("SingCameraAnimation");
                                            foreach (XmlElement skillCameraAnimationElement in skillCameraAnimationNodeList)
                                            {
                                                string clipName = skillCameraAnimationElement.GetAttribute("clipName");
                                                bool islocal = false;
                                                if (skillCameraAnimationElement.HasAttribute("isLocal"))
                                                {
                                                    string text = skillCameraAnimationElement.GetAttribute("isLocal");
                                                    if (!string.IsNullOrEmpty(text))
                                                    {
                                                        islocal = bool.Parse(text);
                                                    }
                                                }

                                                PlaySkillCameraAnimation(clipName, islocal);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        setState(State.PerformAbilities);
                                        PlayBehavior((short)behaviorid);
                                    }



                                    break;
                                case 1:
                                    setState(State.RunTarget);
                                    break;
                                case 2:
                                    setState(State.RunCenter);
                                    break;
                            }
                        }
                    }
                }
                // Runs in every state that reaches this branch, including RunBack, but only while
                // a target is set.
                if (_target != null)
                {
                    ProcessRun();
                }
                break;
        }
    }
    /// <summary>
    /// Editor aid: a green line from this soldier to its current target.
    /// </summary>
    void OnDrawGizmos()
    {
        if (_target != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(this.transform.position, _target.transform.position);
        }
    }

    #region Animation Frame Event

    /// <summary>
    /// Parameters for one configured effect call. id is assigned after insertion into eventParms,
    /// and parms hold ints or strings by position. damageTriggeringTime and skillCameraAnimation
    /// are filled only by loadSkillAnimation.
    /// </summary>
    public struct EventParm
    {
        public int id;
        public string functionName;
        public object[] parms;
        public float damageTriggeringTime;
        public List<SkillCameraAnimation> skillCameraAnimation;
    }

    #endregion
}
}
