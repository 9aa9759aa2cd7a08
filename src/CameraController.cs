/*
 * Drives a scene camera that stays hidden until asked. It plays a random appear animation or a win
 * animation with user orbit control turned off, and reports the end of each through events. Ending
 * the clips relies on animation events added in Awake, which call PlayCameraAppearEnd and
 * PlayCameraWinEnd by name. While neither this animation nor CameraTransition is running and there
 * is no touch or key input, Update plays an idle stand1 clip on the main camera.
 */
using UnityEngine;
using Assets.valdaren.Spartacus;

public class CameraController : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; OnDestroy clears it only if it still points at that
    /// instance.
    /// </summary>
    private static CameraController instance;
    public static CameraController Instance
    {
        get
        {
            return instance;
        }
    }

    public MouseOrbitEx mouseOrbitEx;
    public CameraTransition cameraTransition;
    public Camera mainCamera;

    public Camera Cam
    {
        get
        {
            return mainCamera;
        }
    }

    private AnimationClip cameraAppearClip;
    private AnimationClip cameraWinClip;

    private string[] appearAniList = new string[]{"appear1", "appear2", "appear3", "appear4", "appear5"};

    void Awake()
    {
        // Only the first instance adds the end events to the clips, so a later instance does not
        // add them again.
        if (instance == null)
        {
            instance = this;
            foreach (string aniName in appearAniList)
            {
                cameraAppearClip = animation[aniName].clip;
                AnimationEvent appearClipEvent = new AnimationEvent();
                appearClipEvent.time = cameraAppearClip.length;
                appearClipEvent.functionName = "PlayCameraAppearEnd";
                appearClipEvent.objectReferenceParameter = cameraAppearClip;
                cameraAppearClip.AddEvent(appearClipEvent);
            }

            cameraWinClip = animation["win"].clip;
            AnimationEvent winClipEvent = new AnimationEvent();
            winClipEvent.time = cameraWinClip.length;
            winClipEvent.functionName = "PlayCameraWinEnd";
            winClipEvent.objectReferenceParameter = cameraWinClip;
            cameraWinClip.AddEvent(winClipEvent);
        }
        // Runs for every instance, so the camera object starts inactive.
        SetCameraActive(false);
    }

    void Start()
    {

    }

    void Update()
    {
        string ani = "stand1";
        if (null != mainCamera.animation[ani])
        {
            bool special = animation.isPlaying
                || cameraTransition.IsPlaying()
                    || Input.touchCount > 0
                        || Input.anyKey;
            if (!special)
            {
                mainCamera.animation[ani].speed = 1;
                mainCamera.animation.CrossFade(ani);
            }
            else
            {
                // Speed 0 holds the idle clip on its current frame while other motion or input is
                // active.
                mainCamera.animation[ani].speed = 0;
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetCameraActive(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetControllable(bool control)
    {
        mouseOrbitEx.enabled = control;
    }

    public void PlayCameraAppear(Transform target)
    {
        SetControllable(false);
        // Random.Range with int arguments excludes the upper bound, so one of the five appear
        // clips is chosen.
        string aniName = appearAniList[Random.Range(0, appearAniList.Length)];
        animation.Play(aniName);
    }

    private void PlayCameraAppearEnd(AnimationClip clip)
    {
        // Hands the final pose of the appear clip to the orbit script before control returns, so
        // orbiting starts from where the animation ended.
        mouseOrbitEx.Look(transform.position, transform.eulerAngles);
        SetControllable(true);
        if (OnPlayCameraAppearEnd != null)
        {
            OnPlayCameraAppearEnd(null, null);
        }
    }

    public void PlayCameraWin(Transform target)
    {
        if (instance != null)
        {
            transform.parent = null;
            gameObject.SetActive(true);
            SetControllable(false);
            animation.Play(cameraWinClip.name);
        }
    }

    public event System.EventHandler OnPlayCameraAppearEnd;
    public event System.EventHandler OnPlayCameraWinEnd;

    private void PlayCameraWinEnd(AnimationClip clip)
    {
        if (OnPlayCameraWinEnd != null)
        {
            OnPlayCameraWinEnd(null, null);
        }
    }

}
