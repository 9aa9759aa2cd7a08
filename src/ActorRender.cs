/*
 * Builds a playable character GameObject and decorates it for display. A caller gets or adds the
 * ActorRender component with GetActorRender, then runs the CreateActor coroutine. That coroutine
 * loads the model either from an asset bundle or from CharacterGenerator, adds breakthrough
 * material effects and equipment effect prefabs, adds a blob shadow, and removes renderers on bone
 * nodes. It finally raises CreateCompleteEvent with the finished object. Downloaded bundles go
 * through ResourceCache, so later actors and effects reuse them, and a static table keyed by an
 * owner object lets callers register renders with AddRef and destroy a whole group with
 * ReleaseRef.
 */
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.util.CharGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using PureMVC.Patterns;

public class ActorRender : MonoBehaviour {

    /// <summary>
    /// Raised once, at the end of CreateActor, with the finished actor object as sender and null
    /// event arguments.
    /// </summary>
    public event EventHandler CreateCompleteEvent;

    /// <summary>
    /// The built character. Once creation is done, ownership passes to whoever received
    /// CreateCompleteEvent, because Destroy only removes it while isDone is false.
    /// </summary>
    public GameObject actorGo;
    /// <summary>
    /// Player info taken from the Proxy_MyInfoProxy proxy when GetActorRender adds this component;
    /// GetEquipmentsConfig looks up equipment in it.
    /// </summary>
    private MyInfoVo myInfo;
    /// <summary>
    /// Guards Destroy so that the chain Destroy, then Unity's OnDestroy, then Destroy again runs
    /// the cleanup only once.
    /// </summary>
    private bool isDestroy;
    private bool isDone;

    /// <summary>
    /// Shared by every instance: maps an owner object to the renders registered for it, and is
    /// created on the first AddRef.
    /// </summary>
    private static Dictionary<object,List<ActorRender>> actorRenderListDic;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    public static ActorRender GetActorRender() {
        return GetActorRender(null);
    }

    /// <summary>
    /// Reuses an ActorRender already on go, and only a newly added component gets myInfo filled in.
    /// When no object is given, a new GameObject named actor hosts the component.
    /// </summary>
    public static ActorRender GetActorRender(GameObject go) {
        if (null == go) {
            go = new GameObject("actor");
        }
        ActorRender render = go.GetComponent<ActorRender>();
        if (null == render) {
            render = go.AddComponent<ActorRender>();
            render.myInfo = Facade.Instance.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        }
        return render;
    }

    /// <summary>
    /// Stops the creation coroutines, removes an unfinished actor, then destroys the host object; a
    /// finished actor is left in place.
    /// </summary>
    public void Destroy() {
        if (!isDestroy) {
            isDestroy = true;
            this.StopAllCoroutines();
            if(!isDone && null!=actorGo){
                GameObject.Destroy(actorGo);
                actorGo = null;
                Debug.Log("ActorRender is Destroy");
            }
            // This resolves to UnityEngine.Object.Destroy, which later calls OnDestroy; because
            // isDestroy is already true, that second call does nothing.
            Destroy(this.gameObject);
        }
    }

    void OnDestroy() {
        Destroy();
    }

    /// <summary>
    /// With soldier data and an empty config, the config string comes from Configration using the
    /// soldier's job, equipment config ids and hero fields. For example, config
    /// Soldier_01|breakthrough_2 gives the bundle path Soldiers/Soldier_01.unity3d and later
    /// breakthrough level 2. A config starting with neither monster_ nor Soldier_ is passed whole
    /// to the character generator.
    /// </summary>
    public IEnumerator CreateActor(SoldierData _sdata, string config) {
        if (_sdata != null) {
            int[] equipmentsConfigs = this.GetEquipmentsConfig(_sdata);
            if (String.IsNullOrEmpty(config)) {
                config = Configration.getConfig(_sdata.job, equipmentsConfigs, _sdata.hero);
            }
        }
        string[] splitconfig = config.Split(new char[] { '|' });
        string assetURL = null;
        if (config.StartsWith("monster_"))
        {
            assetURL = "Monsters/" + splitconfig[0].Trim() + ".unity3d";
        }
        if (config.StartsWith("Soldier_"))
        {
            assetURL = "Soldiers/" + splitconfig[0].Trim() + ".unity3d";
        }
        if (assetURL != null) {
            yield return StartCoroutine(ModelByLoad(assetURL));
        }
        else {
            yield return StartCoroutine(ModelByCharacterGenerator(config));
        }
        // If loading failed or the generator produced nothing, an empty placeholder with an
        // Animation component stands in, so the later steps and the event still get an object.
        if (null == actorGo) {
            actorGo = new GameObject("Null Actor");
            actorGo.AddComponent<Animation>();
        }

        //--渲染好角色的第一帧之前。将角色设置到偏远的地方-默认值
        actorGo.transform.position = Vector3.up * 1000;

        // Breakthrough and equipment effects are applied first from the soldier data and then
        // again from any breakthrough_ or equipment segment in the config, so both sources can add
        // effects.
        if (_sdata != null) {
            this.AddBreakthroughEffect(actorGo, (int)_sdata.breakthrough);
            yield return StartCoroutine(AddEquipmentEffect(actorGo, _sdata));
        }
        this.AddBreakthroughEffect(actorGo, config);
        yield return StartCoroutine(AddEquipmentEffect(actorGo, config));
        this.AddShadow(actorGo);
        this.CullBoneMesh();
        // isDone is set only after every step, so a Destroy during creation still removes the
        // partial actor.
        isDone = true;
        Common.setLayer(actorGo, SpartacusMain.playerLayer);
        if (CreateCompleteEvent != null) {
            CreateCompleteEvent(actorGo, null);
        }
    }

    /// <summary>
    /// Removes the Renderer from every node, active or inactive, whose name starts with Bone. Those
    /// nodes stay in the hierarchy but are not drawn.
    /// </summary>
    private void CullBoneMesh() {
        Transform[] allGameObject = actorGo.GetComponentsInChildren<Transform>(true);
        foreach (Transform goItem in allGameObject) {
            if (goItem.gameObject.name.StartsWith("Bone")) {
                Renderer renderer = goItem.gameObject.renderer;
                if (null != renderer) {
                    Destroy(renderer);
                }
            }
        }
    }

    /// <summary>
    /// Maps each of the soldier's equipment ids to its configId, keeping the same slot order. A
    /// slot whose id is 0 or less, or whose id is not in myInfo.Equipments, stays 0. For ids {12,
    /// 0}, where 12 has configId 7, the result is {7, 0}.
    /// </summary>
    private int[] GetEquipmentsConfig(SoldierData _sdata) {
        int[] configs = new int[_sdata.equipments.Length];
        for(int i=0; i<configs.Length; i++) {
            if (_sdata.equipments[i] > 0 && myInfo.Equipments.ContainsKey(_sdata.equipments[i])) {
                Equipment equipment = myInfo.Equipments[_sdata.equipments[i]];
                configs[i] = equipment.configId;
            }
        }
        return configs;
    }

    /// <summary>
    /// Takes the bundle from ResourceCache, or downloads it and caches it, then instantiates the
    /// bundle's main asset. On a download error it stops without setting actorGo, and CreateActor
    /// then replaces it with a placeholder.
    /// </summary>
    IEnumerator ModelByLoad(string url) {
        WWW www=null;
        if (ResourceCache.Instance.HasResource(url))
        {
            www = ResourceCache.Instance.GetResource(url) as WWW;
        }
        else
        {
            www = new WWW(Configration.getUrl(url));
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) yield break;
            ResourceCache.Instance.AddResource(url, www);
        }
        AssetBundle bundle = www.assetBundle;
        if (null == bundle)
        {
            Debug.Log(">>>>>>>ActorRender.ModelByLoad Bundle is Null");
        }
        else
        {
            actorGo = (GameObject)Instantiate(bundle.mainAsset);
        }
    }

    /// <summary>
    /// Waits frame by frame until the generator is ready, and then until the config is loaded; a
    /// null generator leaves actorGo unset.
    /// </summary>
    IEnumerator ModelByCharacterGenerator(string config) {
        while (!CharacterGenerator.ReadyToUse) {
            yield return null;
        }
        CharacterGenerator _generator = CharacterGenerator.CreateWithConfig(config);
        if (_generator != null) {
            while (!_generator.ConfigReady) {
                yield return null;
            }
            actorGo = _generator.Generate();
        }
    }

    /// <summary>
    /// 根据psd装备特效加装备
    /// </summary>
    public IEnumerator AddEquipmentEffect(GameObject soldierGo, string fbxconfig) {
        // Only the last config segment starting with EquipmentEffect.FbxConfigPrefix is used,
        // because the search runs from the end and stops at the first hit.
        string equipmentEffectListText = null;
        string[] configItems = fbxconfig.Split('|');
        for (int i = configItems.Length - 1; i >= 0; i--) {
            string config = configItems[i];
            if (config.StartsWith(EquipmentEffect.FbxConfigPrefix)) {
                equipmentEffectListText = config.Replace(EquipmentEffect.FbxConfigPrefix, string.Empty);
                break;
            }
        }
        List<EquipmentEffect> equipmentEffectList = new List<EquipmentEffect>();
        if (equipmentEffectListText != null) {
            // Effects are separated by #, and each effect has eight _ separated fields: name,
            // container, three position values and three angle values. They are parsed with the
            // invariant culture, so a dot is the decimal separator. For example,
            // fx1_hand_0_0.5_0_0_90_0 puts fx1 under hand at (0, 0.5, 0), rotated (0, 90, 0).
            string[] effect_list = equipmentEffectListText.Split('#');
            foreach (string effect in effect_list) {
                string[] effectItems = effect.Split('_');
                EquipmentEffect equipmentEffect = new EquipmentEffect();
                equipmentEffect.EffectName = effectItems[0];
                equipmentEffect.ContainerName = effectItems[1];
                equipmentEffect.LocalPosition = new Vector3(float.Parse(effectItems[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(effectItems[3], System.Globalization.CultureInfo.InvariantCulture), float.Parse(effectItems[4], System.Globalization.CultureInfo.InvariantCulture));
                equipmentEffect.LocalAngle = new Vector3(float.Parse(effectItems[5], System.Globalization.CultureInfo.InvariantCulture), float.Parse(effectItems[6], System.Globalization.CultureInfo.InvariantCulture), float.Parse(effectItems[7], System.Globalization.CultureInfo.InvariantCulture));
                equipmentEffectList.Add(equipmentEffect);
            }
            yield return StartCoroutine(AttachEffect(soldierGo, equipmentEffectList));
        }
    }

    /// <summary>
    /// 根据soldierData渲染
    /// </summary>
    public IEnumerator AddEquipmentEffect(GameObject soldierGo, SoldierData soldierData) {
        // Equipment that the player's info assigns to this soldier by sid is preferred. Only when
        // there is none are effects looked up from configuration for each id in
        // soldierData.equipments. Each list is attached in turn, waiting for its downloads.
        List<Equipment> equipmentList = new List<Equipment>();
        MyInfoVo myInfo = Facade.Instance.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
        foreach (Equipment equipment in myInfo.Equipments.Values) {
            if (equipment.soldier_id == soldierData.sid) {
                equipmentList.Add(equipment);
            }
        }
        if (equipmentList.Count > 0) {
            foreach (Equipment equipment in equipmentList) {
                List<EquipmentEffect> equimentEffectList = equipment.equipmentEffectList;
                yield return StartCoroutine(AttachEffect(soldierGo, equimentEffectList));
            }
        }
        else {
            foreach (int equipmentId in soldierData.equipments) {
                List<EquipmentEffect> equimentEffectList = Configration.SelectEquipmentEffect(equipmentId);
                yield return StartCoroutine(AttachEffect(soldierGo, equimentEffectList));
            }
        }
    }

    private IEnumerator AttachEffect(GameObject rootGo, List<EquipmentEffect> equimentEffectList)
    {
        foreach (EquipmentEffect equipmentEffect in equimentEffectList)
        {
            // Effects load one at a time in list order, and a download error ends the whole
            // coroutine, so later effects in the list are not attached.
            String url = "effects/" + equipmentEffect.EffectName + ".unity3d";
            WWW www=null;
            if (ResourceCache.Instance.HasResource(url))
            {
                www = ResourceCache.Instance.GetResource(url) as WWW;
            }else
            {
                www=new WWW(Configration.getUrl(url));
                yield return www;
                if (!string.IsNullOrEmpty(www.error)) yield break;
                ResourceCache.Instance.AddResource(url, www);
            }
            AssetBundle bundle = www.assetBundle;
            GameObject efGo = (GameObject)Instantiate(bundle.mainAsset);
            // The effect is parented under the named child of rootGo and given the listed local
            // pose. It is then put on the root's layer so the same cameras see it.
            GameObject efParentGo = FinderUtil.FindChild(rootGo,equipmentEffect.ContainerName);
            efGo.transform.parent = efParentGo.transform;
            efGo.transform.localPosition = equipmentEffect.LocalPosition;
            efGo.transform.localEulerAngles = equipmentEffect.LocalAngle;
            NGUITools.SetLayer(efGo, rootGo.layer);
        }
    }

    /// <summary>
    /// Finds the first segment starting with breakthrough_ and applies the number after the
    /// underscore, so breakthrough_3 gives level 3. A segment with no number is skipped but still
    /// ends the search.
    /// </summary>
    private void AddBreakthroughEffect(GameObject go, string config) {
        string[] configList = config.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
        foreach (string effect in configList) {
            if (effect.StartsWith("breakthrough_")) {
                string[] effectArray = effect.Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (effectArray.Length > 1) {
                    int breakthroughLevel = int.Parse(effectArray[1]);
                    this.AddBreakthroughEffect(go, breakthroughLevel);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Level 0 or below does nothing, and level n uses BreakthroughEffectList[n - 1]. Every
    /// material except face materials gets a white base color, the breakthrough shader, and the
    /// detail color, texture and scroll speeds. Each renderer also gets a UVDetailAnimation.
    /// </summary>
    private void AddBreakthroughEffect(GameObject go, int breakthroughLevel) {
        if (breakthroughLevel > 0) {
            BreakthroughEffect breakthroughEffect = BreakthroughEffect.BreakthroughEffectList[breakthroughLevel - 1];
            //"_face_" Special treatment
            Regex face = new Regex("_face_", RegexOptions.IgnoreCase);
            Renderer[] allRenderer = go.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in allRenderer) {
                Material[] materialList = renderer.materials;
                foreach (Material material in materialList) {
                    //"_face_" Special treatment
                    if (face.IsMatch(material.name)) {
                        continue;
                    }
                    material.color = Color.white;
                    material.shader = BreakthroughEffect.BreakthroughEffectShader;
                    material.SetColor("_DetailColor", breakthroughEffect.DetailColor);
                    material.SetTexture("_Detail", breakthroughEffect.DetailTexture);
                    material.SetFloat("_DetailAniX", breakthroughEffect.Velocity.x);
                    material.SetFloat("_DetailAniY", breakthroughEffect.Velocity.y);
                }
                // The edited array is assigned back to the renderer so that it uses these
                // materials.
                renderer.materials = materialList;
                UVDetailAnimation uvDetailAnimation = renderer.gameObject.GetComponent<UVDetailAnimation>();
                if (null == uvDetailAnimation) {
                    uvDetailAnimation = renderer.gameObject.AddComponent<UVDetailAnimation>();
                }
                // The component's velocity is set to a fixed 0.5 on both axes, independent of the
                // _DetailAniX and _DetailAniY values set above.
                uvDetailAnimation.velocity = new Vector2(0.5f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Needs a child named Bip01 Spine1, and adds no shadow without it. The orientation node
    /// follows the actor's orientation and the spine bone's position. It holds a blob projector
    /// placed 0.6 units back on its local z axis with a 25 degree field of view. Update is called
    /// once so the projector is placed before the first rendered frame.
    /// </summary>
    private void AddShadow(GameObject actorGo) {
        GameObject bone = FinderUtil.FindChild(actorGo, "Bip01 Spine1");
        if (null == bone) {
            Debug.Log("Not Find Bip01 Spine1");
            return;
        }
        GameObject go = new GameObject("ShadowProjectorOrientation");
        ShadowProjectorOrientation shadowOrientation = go.AddComponent<ShadowProjectorOrientation>();
        shadowOrientation.transform.parent = actorGo.transform;
        shadowOrientation.orientationTran = actorGo.transform;
        shadowOrientation.positionTran = bone.transform;

        GameObject blob_shadow_projector = (GameObject)GameObject.Instantiate(SpartacusMain.instance.blobShadowProjector);
        blob_shadow_projector.transform.parent = shadowOrientation.transform;
        blob_shadow_projector.transform.localEulerAngles = Vector3.zero;
        blob_shadow_projector.transform.localPosition = new Vector3(0, 0, -0.6f);
        blob_shadow_projector.GetComponent<Projector>().fieldOfView = 25;
        shadowOrientation.projector = blob_shadow_projector.GetComponent<Projector>();
        shadowOrientation.Update();
    }

    /// <summary>
    /// Registers actorRender under obj, ignoring a repeat of the same pair, and returns actorRender
    /// so the call can wrap a GetActorRender result.
    /// </summary>
    public static ActorRender AddRef(object obj, ActorRender actorRender)
    {
        if (null == actorRenderListDic)
        {
            actorRenderListDic = new Dictionary<object, List<ActorRender>>();
        }
        if (!actorRenderListDic.ContainsKey(obj))
        {
            actorRenderListDic.Add(obj, new List<ActorRender>());
        }
        List<ActorRender> actorRenderList = actorRenderListDic[obj];
        if (!actorRenderList.Contains(actorRender))
        {
            actorRenderList.Add(actorRender);
        }
        return actorRender;
    }

    /// <summary>
    /// Destroys every render registered under obj and then forgets obj; an unknown obj or a table
    /// that was never created does nothing.
    /// </summary>
    public static void ReleaseRef(object obj)
    {
        if (null == actorRenderListDic)
        {
            return;
        }
        if (actorRenderListDic.ContainsKey(obj))
        {
            List<ActorRender> actorRenderList = actorRenderListDic[obj];
            foreach (ActorRender actorRender in actorRenderList)
            {
                actorRender.Destroy();
            }
            actorRenderListDic.Remove(obj);
        }
    }
}
