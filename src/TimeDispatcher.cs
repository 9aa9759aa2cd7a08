/*
 * Runs one-shot callbacks at times measured from when the dispatcher component started. Events are
 * added to a list and checked each frame. Each one is called once its time is reached and then
 * removed. On destroy every pending callback is called regardless of its time, and
 * GetTimeDispatcher reuses or adds the component on a game object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TimeDispacherEventArgs:EventArgs {
	private float triggeringTime;
	private object param;
	private Action<TimeDispacherEventArgs> onTime;

	public TimeDispacherEventArgs(float triggeringTime, object param, Action<TimeDispacherEventArgs> onTime) {
		this.triggeringTime=triggeringTime;
		this.param=param;
		this.onTime=onTime;
	}

	public float TriggeringTime {
		get {
			return this.triggeringTime;
		}
		set {
			this.triggeringTime=value;
		}
	}

	public object Param {
		get {
			return this.param;
		}
		set {
			this.param=value;
		}
	}
	
	public Action<TimeDispacherEventArgs> OnTime {
		get {
			return this.onTime;
		}
		set {
			this.onTime=value;
		}
	}
}

public class TimeDispatcher : MonoBehaviour {
	
	private float startTime;
    public List<TimeDispacherEventArgs> timeList=new List<TimeDispacherEventArgs>();
	private List<TimeDispacherEventArgs> removeList;

	void Start() {
		this.startTime=Time.time;
		removeList=new List<TimeDispacherEventArgs>();
	}
	
	void Update () {
		this.removeList.Clear();
		// Times are relative to Start: an event with TriggeringTime 2 fires on the first frame at
		// least 2 seconds after the component started.
		float checkPointTime=Time.time-this.startTime;
		foreach(TimeDispacherEventArgs timeEvt in this.timeList) {
			if(checkPointTime>=timeEvt.TriggeringTime) {
                timeEvt.OnTime(timeEvt);
				removeList.Add(timeEvt);
            }
        }	
		// Removal waits until after the loop because a List cannot be changed while foreach walks
		// it.
		foreach(TimeDispacherEventArgs r in this.removeList) {
			this.timeList.Remove(r);
		}
	}
	
	void OnDestroy() {
		// Pending events fire early here, so callbacks must cope with running before their time.
		foreach(TimeDispacherEventArgs a in this.timeList) {
			a.OnTime(a);
		}
		this.timeList.Clear();
		this.timeList=null;
		this.removeList=null;
	}
	
    public void AddTimeEvent(TimeDispacherEventArgs timeArgs)  {
		this.timeList.Add(timeArgs);
    }
	
	public static TimeDispatcher GetTimeDispatcher(GameObject go) {
		TimeDispatcher timeDispatcher=go.GetComponent<TimeDispatcher>();
		if(null==timeDispatcher) {
			timeDispatcher=go.AddComponent<TimeDispatcher>();
		}
		return timeDispatcher;
	}
}
