/*
 * Plays a queue of camera animation clips with smooth moves into and out of them. Clips are added
 * by name with AddItemPlay. The state first goes to Go, a two second iTween move from the recorded
 * pose to the first clip's first frame. It then goes to Playing, where the clips run queued, and
 * to Return, a two second move back to the recorded world pose, before ending at Stop. The orbit
 * script is disabled from Go until the return move ends, and animation events at each clip's end
 * count the finished clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraTransition : MonoBehaviour {
    private const float transitionTime = 2;
    public MouseOrbitEx mouseOrbitEx;

    private List<string> playList = new List<string>();
    private List<AnimationClip> aniClipList = new List<AnimationClip>();

    private Transform _transform;

    private Vector3 sourcePosition;
    private Quaternion sourceRotation;
    private Vector3 sourcePositionWorld;
    private Quaternion sourceRotationWorld;
    private string lastClipName;
    private PlayState state;
    private int playCount;

    enum PlayState {
        None, Go, Playing, Return, Stop
    }

    // Use this for initialization
    void Start() {
        _transform = transform;
        aniClipList = new List<AnimationClip>();
        foreach (AnimationState anim in _transform.animation) {
            // Each clip plays once rather than looping, and its end event drives the count in
            // CameraTransitionOnAnimationListComplete.
            anim.wrapMode = WrapMode.Once;
            AnimationClip clip = anim.clip;
            AnimationEvent clipEvent = new AnimationEvent();
            clipEvent.functionName = "CameraTransitionOnAnimationListComplete";
            // Event time is the clip's end, for example 3 s into a 3 s clip.
            clipEvent.time = clip.length;
            clipEvent.objectReferenceParameter = clip;
            clip.AddEvent(clipEvent);
            aniClipList.Add(anim.clip);
        }
    }

    private bool HasClipInClipList(string clipName) {
        bool ret = false;
        foreach (AnimationClip clip in aniClipList) {
            if (clip.name == clipName) {
                ret = true;
                break;
            }
        }
        return ret;
    }

    private bool HasClipInPlayList(string clipName) {
        bool ret = false;
        foreach (string playClipName in playList) {
            if (playClipName == clipName) {
                ret = true;
                break;
            }
        }
        return ret;
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Cancels everything at once, including iTweens on child objects, and leaves the state at Stop
    /// so that Play can start again.
    /// </summary>
    public void Stop() {
        animation.Stop();
        iTween.Stop(gameObject, true);
        playList.Clear();
        playCount = 0;
        StopAllCoroutines();
        state = PlayState.Stop;
    }

    /// <summary>
    /// 执行列表
    /// </summary>
    public void Play() {
        // Ignored while a sequence is running. The pose is recorded both locally and in world
        // space: the local values are used for the move in and the world values for the move back.
        if (state != PlayState.Stop && state != PlayState.None) {
            return;
        }
        if (playList.Count > 0) {
            sourcePosition = _transform.localPosition;
            sourceRotation = _transform.localRotation;
            sourcePositionWorld = _transform.position;
            sourceRotationWorld = _transform.rotation;
            GoToAnimationPlay();
        }
    }

    private void GoToAnimationPlay() {
        if (state == PlayState.Go) {
            return;
        }
        state = PlayState.Go;
        mouseOrbitEx.enabled = false;
        // Playing, sampling and stopping the first clip snaps the camera to that clip's first
        // frame. MoveFrom and RotateFrom then carry it from the recorded pose to that frame.
        _transform.animation.Play(playList[0]);
        _transform.animation.Sample();
        _transform.animation.Stop();
        iTween.MoveFrom(_transform.gameObject, iTween.Hash("position", sourcePosition, "islocal", true, "time", transitionTime, "oncomplete", "CameraTransitionTweenOnComplete", "oncompleteparams", "start"));
        iTween.RotateFrom(_transform.gameObject, iTween.Hash("rotation", sourceRotation.eulerAngles, "islocal", true, "time", transitionTime));
    }

    /// <summary>
    /// Unknown clip names are ignored. A clip added while Playing joins the running queue, and one
    /// added during Return starts the move in again, keeping the pose recorded by the first Play.
    /// The closing Play call starts a sequence only from None or Stop.
    /// </summary>
    public void AddItemPlay(string clipName) {
        if (HasClipInClipList(clipName)) {
            playList.Add(clipName);
            if (state == PlayState.Playing) {
                _transform.animation.CrossFadeQueued(clipName);
            }
            if (state == PlayState.Return) {
                GoToAnimationPlay();
            }
        }
        Play();
    }

    public bool IsPlaying() {
        return !(PlayState.None == state || PlayState.Stop == state);
    }

    private void CameraTransitionTweenOnComplete(string phase) {
        if ("start" == phase) {
            foreach (string clipName in playList) {
                _transform.animation.CrossFadeQueued(clipName);
            }
            state = PlayState.Playing;
        }
        if ("end" == phase) {
            mouseOrbitEx.enabled = true;
            state = PlayState.Stop;
        }
        Debug.Log("CameraTransition Phase=" + phase);
    }

    private void CameraTransitionOnAnimationListComplete(AnimationClip clip) {
        if (HasClipInPlayList(clip.name)) {
            playCount++;
        }
        // Each end of a listed clip counts once. With playList a and b, the end of a gives 1 and
        // the end of b gives 2, which equals the list count, so the list is cleared and the move
        // back begins.
        if (playCount > 0 && playCount == playList.Count) {
            playCount = 0;
            playList.Clear();
            state = PlayState.Return;
            iTween.MoveTo(_transform.gameObject, iTween.Hash("position", sourcePositionWorld, "islocal", false, "time", transitionTime, "oncomplete", "CameraTransitionTweenOnComplete", "oncompleteparams", "end"));
            iTween.RotateTo(_transform.gameObject, iTween.Hash("rotation", sourceRotationWorld.eulerAngles, "islocal", false, "time", transitionTime));
        }
    }
}
