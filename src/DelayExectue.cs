/*
 * Runs an action once after a delay counted in frames or in seconds, with one throwaway GameObject
 * per request. The static entry points create a new object, add this component and call DelayFrame
 * or DelayTime, which store the action and the current frame count or time. Update compares the
 * elapsed frames or time with the delay on every frame. When it is reached, Update marks the
 * request done and invokes the action, and on the next Update the whole GameObject is destroyed. A
 * delay of zero or less fires on the first Update.
 */
using UnityEngine;
using UnityEngine;
using System;

/// <summary>
/// 延时执行
/// </summary>
public class DelayExectue : MonoBehaviour
{
    /// <summary>
    /// 延时类型
    /// </summary>
    /// 
    private DelayType delayType;
    enum DelayType
    {
        Frame,//帧数
        Time,//时间
    }

    //执行事件
    private Action action;
    //是否执行完成
    private bool isDone = false;

    //延时帧数相关
    private int startFrame = 0;
    private int delayFrameNum = 0;
    //延时时间相关
    private float startTime = 0;
    private float delayTimeNum = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Destruction waits one frame after the action runs, and isDone stops the action from
        // being invoked a second time in between.
        if (isDone)
        {
            Destroy(this.gameObject);
            return;
        }
        //根据类型有不同的运行方式
        switch (delayType)
        {
            case DelayType.Frame:
                // Example: started at frame 100 with a delay of 3, the action fires in the first
                // Update where frameCount reaches 103.
                int countFrame = Time.frameCount - startFrame;
                if (countFrame >= delayFrameNum)
                {
                    // isDone is set before the invoke, so an action that throws is still not
                    // retried and the object is destroyed next frame.
                    isDone = true;
                    action.Invoke();
                }
                break;
            case DelayType.Time:
                float countTime = Time.time - startTime;
                if (countTime >= delayTimeNum)
                {
                    isDone = true;
                    action.Invoke();
                }
                break;
            default:
                isDone = true;
                Debug.Log("Not Delay Type In DelayExectue");
                break;
        }

    }

    /// <summary>
    /// 延时执行事件（按帧数）
    /// </summary>
    /// <param name="delayFrame">延时的帧数</param>
    /// <param name="action">需要执行的事件</param>
    public void DelayFrame(int delayFrame, Action action)
    {
        this.action = action;
        this.delayType = DelayType.Frame;
        startFrame = Time.frameCount;
        delayFrameNum = delayFrame;
    }

    /// <summary>
    /// 延时执行事件（时间）
    /// </summary>
    /// <param name="delayTime">延时的时间</param>
    /// <param name="action">需要执行的事件</param>
    public void DelayTime(float delayTime, Action action)
    {
        this.action = action;
        this.delayType = DelayType.Time;
        startTime = Time.time;
        delayTimeNum = delayTime;
    }

    public static void DelayExectueFrame(int delayFrame, System.Action action)
    {
        // The delay value is part of the object name, so pending requests can be told apart in the
        // hierarchy.
        GameObject delayGo = new GameObject("DelayExectue Frame " + delayFrame);
        DelayExectue delayExetcue = delayGo.AddComponent<DelayExectue>();
        delayExetcue.DelayFrame(delayFrame, action);
    }

    public static void DelayExectueTime(float delayTime, System.Action action)
    {
        GameObject delayGo = new GameObject("DelayExectue Time " + delayTime);
        DelayExectue delayExetcue = delayGo.AddComponent<DelayExectue>();
        delayExetcue.DelayTime(delayTime, action);
    }
}
