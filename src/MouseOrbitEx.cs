/*
 * Orbit camera around a target transform. Touch drags, mouse drags, the scroll wheel and EasyTouch
 * pinch gestures change the wanted angles x, y and the wanted distance. Each LateUpdate eases
 * realX, realY and realDistance toward those values, rotates the camera, runs the obstruction
 * handling, then places the camera behind the target plus targetOffset. Pinch handlers are added
 * in OnEnable and Start and removed in OnDisable and OnDestroy. The Look overloads snap straight
 * to a pose by setting the wanted and eased values together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// camera控制类 支持多重collider 轨道模式
/// 不计算避障的额外触屏，比如操作控制器，触屏事件会影响镜头
/// </summary>
public class MouseOrbitEx : MonoBehaviour
{

    #region public serial field

    /// <summary>
    /// 目标点
    /// </summary>
    public Transform target;

    /// <summary>
    /// 水平角度
    /// </summary>
    public float x;

    /// <summary>
    /// 垂直角度
    /// </summary>
    public float y;

    /// <summary>
    /// 预计距离
    /// </summary>
    public float willDistance;

    /// <summary>
    /// 实际距离
    /// </summary>
    public float realDistance;

    /// <summary>
    /// 真实的X的一部分
    /// </summary>
    public float realX;

    /// <summary>
    /// 真正的Y的一部分
    /// </summary>
    public float realY;

    /// <summary>
    /// 编辑状态
    /// </summary>
    public bool edit;

    /// <summary>
    /// 设置状态
    /// </summary>
    public bool setmode;

    /**
     * 摄像机避障的表现风格
     */
    public CameraCollisionStyle collisionStyle;

    /// <summary>
    /// Renderers whose material alpha follows the wanted distance: alpha = clamp(distance -
    /// fadeDistance, 0, 1). For example, distance 2 with fadeDistance 1.5 gives 0.5, and any
    /// distance of 2.5 or more gives full opacity.
    /// </summary>
    public List<Renderer> objectsToFade;

    #endregion
    #region inner variable setting

    ///镜头距中心点距离（可改变）
    public float distance = 10.0f;
    ///最小显示距离
    public float minDistance = 2.0f;
    ///最大显示距离
    public float maxDistance = 10.0f;
    ///计算水平转动量
    public float xSpeed = 25.0f;
    ///垂直转动量
    public float ySpeed = 15.0f;
    ///计算缩放尺寸
    public float zSpeed = 3.0f;
    ///限制垂直移动
    public float yMinLimit = 10f;
    ///垂直移动最大量
    public float yMaxLimit = 50f;
    ///玩家可控制率
    public float smoothX = 3.0f;
    ///玩家可控制垂直率
    public float smoothY = 3.0f;
    ///玩家可控制移动率
    public float smoothDistance = 3.0f;
    ///使用dpi?
    public bool useDPI = true;

    /*
     * 碰撞遮挡检测层，和摄像机风格有关系
     */
    public LayerMask collisionLayers = new LayerMask();
    ///碰撞物体半透明度
    public float collisionAlpha = 0.15f;
    ///碰撞物体透明渐变速度
    public float collisionFadeSpeed = 10f;


    ///碰撞物体是否半透明显示
    public bool fadeObjects = true;
    ///摄像机离碰撞物体距离
    public float fadeDistance = 1.5f;
    ///碰撞物体
    private List<Material> _faded_mats = new List<Material>();
    ///当前碰撞物体
    private List<Material> _current_faded_mats = new List<Material>();
    #endregion


    /// <summary>
    /// x shifts the camera sideways in the rotated orbit frame; y raises the orbit centre in world
    /// space.
    /// </summary>
    public Vector2 targetOffset = new Vector2();

    /// <summary>
    /// Java端获取dpi有BUG,如果遇到dpi不正确可以调整
    /// </summary>
    float dpi;

    /// <summary>
    /// IOS not need!
    /// </summary>
    /// <param name="pixelDelta">Pixel delta.</param>
    public float PhysicalDelta(float pixelDelta)
    {

        // Converts a pixel delta to screen inches so drag speed does not depend on pixel density.
        // For example, 130 px at dpi 260 gives 0.5, which becomes 1.5 on Android.
        if (dpi > 0f)
        {

            pixelDelta /= dpi;

            if (Application.platform == RuntimePlatform.Android)
            {
                pixelDelta *= 3f;
            }

        }
        else
        {

            // Screen.dpi reports 0 when it is unknown, so a fixed 260 is used in that case.
            pixelDelta /= 260f; //android default?

        }

        return pixelDelta;
    }

    void Awake()
    {
        // Read once; PhysicalDelta relies on this cached value on every call.
        dpi = Screen.dpi;
        Debug.Log(">>>>>Screen.dpi=" + dpi);
    }

    // Use this for initialization
    void Start()
    {
        // The orbit sets rotation every frame, so physics is kept from rotating a camera that
        // carries a Rigidbody.
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }


        // OnEnable runs before Start and has already subscribed. Removing the handlers first keeps
        // each pinch from being handled twice.
        UnsubscribeEvent();
        EasyTouch.On_PinchIn += EasyTouch_On_PinchIn;
        EasyTouch.On_PinchOut += EasyTouch_On_PinchOut;

        // The target is only a pivot; its renderer and collider stay visible and active only in
        // edit mode.
        if (null != target)
        {

            if (null != target.renderer)
                target.renderer.enabled = edit;

            if (null != target.collider)
                target.collider.enabled = edit;

        }
    }

    void OnEnable()
    {
        //Add new event
        EasyTouch.On_PinchIn += EasyTouch_On_PinchIn;
        EasyTouch.On_PinchOut += EasyTouch_On_PinchOut;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Unsubscribe to events
    /// </summary>
    void UnsubscribeEvent()
    {
        EasyTouch.On_PinchIn -= EasyTouch_On_PinchIn;
        EasyTouch.On_PinchOut -= EasyTouch_On_PinchOut;
    }

    /// <summary>
    /// touch缩进操作
    /// </summary>
    /// <param name="gesture">Gesture.</param>
    void EasyTouch_On_PinchOut(Gesture gesture)
    {
        // The step scales with the current distance, so zooming is proportional to it. For
        // example, deltaPinch 26 px at dpi 260 gives 0.1, times 10 distance, 0.02 s and zSpeed 3,
        // for 0.06. Pinching out moves the camera closer.
        float zoom = PhysicalDelta(gesture.deltaPinch) * distance * Time.deltaTime * zSpeed;
        distance -= zoom;
        distance = Mathf.Clamp(distance, minDistance, maxDistance);
    }

    /// <summary>
    /// touch伸出操作
    /// </summary>
    /// <param name="gesture">Gesture.</param>
    void EasyTouch_On_PinchIn(Gesture gesture)
    {
        // Same scaling as the pinch-out handler, but it increases the distance. Clamping keeps it
        // within [minDistance, maxDistance].
        float zoom = PhysicalDelta(gesture.deltaPinch) * distance * Time.deltaTime * zSpeed;
        distance += zoom;
        distance = Mathf.Clamp(distance, minDistance, maxDistance);
    }

    void LateUpdate()
    {
        if (target)
        {
            //处理touch屏幕操作 

            if (Input.touchCount == 1)
            {
                // A one-finger drag orbits the camera. The vertical axis is subtracted, so its
                // sign is inverted.
                Touch finger = Input.GetTouch(0);
                x += PhysicalDelta(finger.deltaPosition.x) * xSpeed;
                y -= PhysicalDelta(finger.deltaPosition.y) * ySpeed;
            }


            //缩放PC端视角，目前考虑到PC端操作连贯性的问题鼠标点击只支持editor,PC平台操作以后会考虑到
            if (Application.platform != RuntimePlatform.IPhonePlayer &&
                Application.platform != RuntimePlatform.Android)
            {

                // Mouse axes are already per-frame deltas; the extra factor of 10 raises their
                // effect.
                if (Input.GetMouseButton(0))
                {
                    x += PhysicalDelta(Input.GetAxis("Mouse X")) * xSpeed * 10f;
                    y -= PhysicalDelta(Input.GetAxis("Mouse Y")) * ySpeed * 10f;
                }

                // Scroll zoom is proportional to distance and clamped like the pinch zoom.
                distance -= Input.GetAxis("Mouse ScrollWheel") * distance * Time.deltaTime * 10f;
                distance = Mathf.Clamp(distance, minDistance, maxDistance);

                //center move
                if (Input.GetMouseButton(2))
                {
                    // Middle-button drag pans the pivot itself: world up for vertical motion and
                    // the camera's right for horizontal, scaled by distance.
                    target.position += Vector3.up * PhysicalDelta(Input.GetAxis("Mouse Y")) * distance * Time.deltaTime;
                    target.position += transform.right * PhysicalDelta(Input.GetAxis("Mouse X")) * distance * Time.deltaTime;
                }
            }

            // Only pitch is limited, by default to 10–50°. Yaw x is left unbounded.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            // LerpAngle takes the short way across 360°. With dt 0.02 and smooth 3, each frame
            // closes 6% of the remaining gap.
            realX = Mathf.LerpAngle(realX, x, Time.deltaTime * smoothX);
            realY = Mathf.LerpAngle(realY, y, Time.deltaTime * smoothY);

            // This eased distance can be overridden right after by CameraColisionUpdate.
            realDistance = Mathf.Lerp(realDistance, distance, Time.deltaTime * smoothDistance);



            Quaternion rotation = Quaternion.Euler(realY, realX, 0);
            transform.rotation = rotation;

            // Runs after the rotation is set but before positioning, because it may shorten
            // realDistance used in the next line. The TopDown ray still starts from last frame's
            // camera position.
            CameraColisionUpdate();

            // Puts the camera realDistance back along the rotated forward axis, shifted sideways
            // by targetOffset.x and lifted by targetOffset.y.
            Vector3 position = rotation * new Vector3(targetOffset.x, 0, -realDistance) + target.position + new Vector3(0, targetOffset.y, 0);

            transform.position = position;
        }
    }

    //碰撞遮挡摄像机类表现
    void CameraColisionUpdate()
    {
        //fade out objects that block the camera's view
        foreach (Renderer renderer in objectsToFade)
        {
            if (renderer)
            {
                foreach (Material material in renderer.materials)
                {
                    Color color = material.color;
                    // Applied every frame, so the alpha tracks the wanted distance rather than the
                    // eased one.
                    color.a = Mathf.Clamp(distance - fadeDistance, 0, 1);

                    if (!fadeObjects)
                        color.a = 1f;
                    material.color = color;

                }
            }

        }


        // Restores materials faded earlier but not hit by the latest ray. Each one eases back
        // toward alpha 1 and is dropped from the list once exactly opaque. The loop breaks after a
        // Remove because the list cannot change during foreach, so at most one material leaves per
        // frame.
        if (collisionStyle == CameraCollisionStyle.TopDown)
        {

            foreach (Material m in _faded_mats)
            {
                bool isFound = false;
                // _current_faded_mats still holds the hits from the previous call at this point;
                // it is rebuilt further down.
                foreach (Material mat in _current_faded_mats)
                {
                    if (m == mat)
                    {
                        isFound = true;
                        break;
                    }
                }
                if (!isFound)
                {
                    if (m.color.a == 1f)
                    {
                        _faded_mats.Remove(m);
                        break;
                    }

                    Color temp = m.color;
                    temp.a = 1f;
                    m.color = Color.Lerp(m.color, temp, Time.deltaTime * collisionFadeSpeed);
                }
            }
        }

        // The probe uses the wanted distance, not the eased one, so it checks the full path the
        // camera is heading for, plus a 0.2 margin.
        float d = distance;
        Quaternion rotation = Quaternion.Euler(realY, realX, 0);


        Vector3 targetPosition = rotation * new Vector3(targetOffset.x, 0, -d - 0.2f) + target.position + new Vector3(0, targetOffset.y, 0);
        // Orbit centre with the sideways offset but zero distance; the start of the linecast.
        Vector3 originPosition = rotation * new Vector3(targetOffset.x, 0, 0) + target.position + new Vector3(0, targetOffset.y, 0);

        if (collisionStyle == CameraCollisionStyle.None)
        {

            RaycastHit hitInfo;

            // On a hit, the camera is pulled to 0.2 in front of the obstacle. For example, a hit 6
            // units out gives realDistance 5.8, and the next frame's Lerp continues from there.
            if (Physics.Linecast(originPosition, targetPosition, out hitInfo, (int)collisionLayers))
            {
                realDistance = Vector3.Distance(originPosition, hitInfo.point) - 0.2f;
            }

        }
        else if (collisionStyle == CameraCollisionStyle.TopDown)
        {

            // Casts from the pivot, without offset, toward the camera. It collects every hit on
            // collisionLayers up to maxDistance, so several layered occluders can fade at once.
            Ray ray = new Ray(target.position, transform.position - target.position);
            RaycastHit[] hits = Physics.RaycastAll(ray, maxDistance, (int)collisionLayers);

            // Rebuilt every frame so the restore loop can tell which faded materials are no longer
            // in the way.
            _current_faded_mats = new List<Material>();

            foreach (RaycastHit hit in hits)
            {
                // Falls back to the parent's renderer when the hit collider's own object has none.
                Renderer r = hit.transform.gameObject.renderer;
                if (null == r && null != hit.transform.parent)
                    r = hit.transform.parent.renderer;

                if (null != r)
                {

                    Material[] materials = r.materials;

                    foreach (Material m in materials)
                    {
                        Color color = m.color;
                        color.a = collisionAlpha;
                        _current_faded_mats.Add(m);
                        // Eases alpha toward collisionAlpha rather than setting it, so occluders
                        // fade in over several frames.
                        m.color = Color.Lerp(m.color, color, Time.deltaTime * collisionFadeSpeed);

                        bool add = true;

                        // Comparison is by reference, so each material enters _faded_mats only
                        // once.
                        foreach (Material mat in _faded_mats)
                        {
                            if (mat == m)
                            {
                                add = false;
                                break;
                            }
                        }

                        if (add)
                        {
                            _faded_mats.Add(m);
                        }
                    }
                }

            }
        }


    }
    /// <summary>
    /// 纠正角度 360°
    /// </summary>
    /// <returns>The angle.</returns>
    /// <param name="angle">Angle.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by at most one full turn before clamping into [min, max].
        if (angle < -360)
            angle += 360;

        if (angle > 360)
            angle -= 360;

        //Clamp x , y
        return Mathf.Clamp(angle, min, max);
    }


    void OnGUI()
    {
        // Debug tuning panel, shown only in edit mode; the sliders also require setmode.
        if (!edit) return;

        // Scales all following GUI by 1.2 around the top-left corner.
        GUIUtility.ScaleAroundPivot(new Vector2(1.2f, 1.2f), Vector2.zero);

        GUILayout.Label(string.Format("screen({0},{1})", Screen.width, Screen.height));
        GUILayout.Label("dpi=" + Screen.dpi);
        GUILayout.BeginHorizontal(GUILayout.Width(200f));
        useDPI = GUILayout.Toggle(useDPI, "useDPI");
        GUILayout.Space(200f);
        setmode = GUILayout.Toggle(setmode, "setMode");
        GUILayout.EndHorizontal();

        if (!setmode) return;


        GUILayout.Space(50f);
        float top = 30f;
        GUILayout.BeginHorizontal();
        GUILayout.Label("xSpeed=" + xSpeed.ToString("f2"), GUILayout.Width(200f));
        xSpeed = GUILayout.HorizontalSlider(xSpeed, 0f, 100f, GUILayout.Width(400f));
        GUILayout.EndHorizontal();
        GUILayout.Space(top);
        GUILayout.BeginHorizontal();
        GUILayout.Label("ySpeed=" + ySpeed.ToString("f2"),GUILayout.Width(200f));
        ySpeed = GUILayout.HorizontalSlider(ySpeed, 0f, 100f, GUILayout.Width(400f));
        GUILayout.EndHorizontal();
        GUILayout.Space(top);
        GUILayout.BeginHorizontal();
        GUILayout.Label("zSpeed=" + zSpeed.ToString("f2"),GUILayout.Width(200f));
        zSpeed = GUILayout.HorizontalSlider(zSpeed, 0f, 100f, GUILayout.Width(400f));
        GUILayout.EndHorizontal();
        GUILayout.Space(top);
        GUILayout.BeginHorizontal();
        GUILayout.Label("smoothX=" + smoothX.ToString("f2"),GUILayout.Width(200f));
        smoothX = GUILayout.HorizontalSlider(smoothX, 0f, 10f, GUILayout.Width(400f));
        GUILayout.EndHorizontal();
        GUILayout.Space(top);
        GUILayout.BeginHorizontal();
        GUILayout.Label("smoothY="+smoothY.ToString("f2"),GUILayout.Width(200f));
        smoothY = GUILayout.HorizontalSlider(smoothY, 0f, 10f, GUILayout.Width(400f));
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Sets the wanted and eased values to the same numbers so no smoothing happens, then runs
    /// LateUpdate to place the camera at once. target must be assigned.
    /// </summary>
    public void Look(Vector3 pos, float rotX, float rotY, float distance)
    {
        target.transform.position = pos;
        x = rotX;
        y = rotY;
        realX = rotX;
        realY = rotY;
        this.distance = distance;
        realDistance = distance;
        LateUpdate();
    }

    public void Look(Vector3 srcPos, Vector3 srcRot)
    {
        // Removes the vertical offset so LateUpdate adding targetOffset.y back reproduces the
        // source height.
        srcPos -= new Vector3(0, targetOffset.y, 0);

        Plane _p = new Plane(Vector3.up, Vector3.zero);
        // Intersects the source's forward ray with the ground plane y = 0 to find the new pivot.
        // For example, a camera at height 10 pitched 45° down hits 10 units ahead, giving distance
        // ≈ 14.14.
        Ray _r = new Ray(srcPos, Quaternion.Euler(srcRot) * Vector3.forward);

        float _enter = 0.0f;
        _p.Raycast(_r, out _enter);

        Vector3 _targetPos = _r.GetPoint(_enter);

        float _distance = (srcPos - _targetPos).magnitude;

        // Euler y (yaw) maps to x and Euler x (pitch) maps to y, matching how LateUpdate builds
        // its rotation.
        Look(_targetPos, srcRot.y, srcRot.x, _distance);
    }

}
