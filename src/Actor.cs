/*
 * Drives a character's movement and animation. Run, Idle and Happy set a direction, a speed and an
 * animation clip. Update then moves the transform along movedir each frame and keeps cross-fading
 * toward the chosen clip. Clip names are built from an action code and the job number, so each
 * action needs a matching clip for each job. GetActor fetches or attaches the component, and
 * FadeDestory starts an alpha tween to 0 and destroys the object after the same time.
 */
using UnityEngine;
using System.Collections;

public class Actor : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 移动speed,
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// 移动方向
    /// </summary>
    public Vector3 movedir;

    /// <summary>
    /// 职业，都只用3xxxA
    /// -2 : 待机
    /// -4 : 跑动
    /// -15 : 攻击闪光
    /// -16 : 攻击
    /// </summary>
    public int job;

    private string playingAnimationClipName;

    // Update is called once per frame
    void Update()
    {
        // Moves in local space by movedir scaled by speed and frame time; a zero speed or
        // direction leaves the object still.
        transform.Translate(movedir * moveSpeed * Time.deltaTime);
        // Null until an action is chosen and while Happy plays, so Update stops cross-fading and
        // the one-shot clip is not overridden.
        if (playingAnimationClipName != null)
            animation.CrossFade(playingAnimationClipName);

    }

    public static Actor GetActor(GameObject go)
    {
        Actor a = go.GetComponent<Actor>();
        if (null == a)
        {
            a = go.AddComponent<Actor>();
        }
        return a;
    }


    /// <summary>
    /// 逐渐变成透明并且销毁
    /// </summary>
    /// <param name="time"></param>
    public void FadeDestory(float time)
    {
        MaterialColorTween.GetTween(gameObject).AlphaTo(0, time);
        Destroy(gameObject, time);
    }

    /// <summary>
    /// For job 3001 and action "-4" this yields "b_-4_3001".
    /// </summary>
    string AniName(string action)
    {
        string ani = "b_" + action + "_" + job;
        return ani;
    }

    private void PlayAction(string action, float speed, WrapMode mode)
    {
        // Cancels a running Happy coroutine so it cannot later switch to Idle over this action.
        StopAllCoroutines();
        string ani = AniName(action);
        // A missing clip leaves the previous clip playing and only logs the name.
        if (null != animation[ani])
        {
            playingAnimationClipName = ani;
            animation[ani].wrapMode = mode;
            animation[ani].speed = speed;
        }
        else
            Debug.Log("Not Find AnimationClip " + ani);
    }

    /// <summary>
    /// 跑动
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="speed"></param>
    public void Run(Vector3 dir, float speed)
    {
        movedir = dir;
        moveSpeed = speed;
        PlayAction("-4", 0.6f, WrapMode.Loop);
    }

    /// <summary>
    /// 待机
    /// </summary>
    public void Idle()
    {
        moveSpeed = 0;
        movedir = Vector3.zero;
        PlayAction("-2", 1, WrapMode.Loop);
    }

    public void Happy(int num)
    {
        StopAllCoroutines();
        StartCoroutine(_Happy(num));
    }

    IEnumerator _Happy(int num)
    {
        moveSpeed = 0;
        movedir = Vector3.zero;
        string aniName = AniName("-12");
        AnimationState aniState = animation[aniName];
        WrapMode mode = aniState.wrapMode;
        aniState.wrapMode = WrapMode.Once;
        playingAnimationClipName = null;
        for (int i = 0; i < num; i++)
        {
            animation.Play(aniState.name);
        }
        yield return new WaitForSeconds(aniState.length);
        aniState.wrapMode = mode;
        if (moveSpeed == 0)
            Idle();
    }


    void AnimationAtFrames(int num)
    {
    }

}
