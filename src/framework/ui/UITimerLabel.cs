/*
 * Shows either the current time or a countdown on an NGUI label that it creates in Awake.
 * Assigning Second starts a countdown from now and switches to countdown mode. Update then
 * recomputes the remaining time from the wall clock each frame and fills the pattern's %d, %h, %m
 * and %s placeholders. At zero it shows dashes and sends a one-off PureMVC notification. The
 * appearance properties forward straight to that label, so they cannot be used before Awake.
 */
using UnityEngine;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using Assets.valdaren.Spartacus.impl;
using System.Threading;
namespace Assets.valdaren.framework.ui
{
    public class UITimerLabel : MonoBehaviour
    {
        public enum TimerType { CLOCK, COUNTDOWN }
        private Timer timer;
        private UILabel labTimer;
        private DateTime curTimer = DateTime.Now;
        private string pattern;
        private TimerType type;
        private DateTime begintime;
        private int _second;
        private bool boolCountDay;
        private bool boolNotified;

        public string Pattern
        {
            get { return pattern; }
            set
            {
                pattern = value;
                // %d is filled only when present; without it, whole days are folded into the hour
                // count.
                boolCountDay = pattern.IndexOf("%d") >= 0;
            }
        }
        private void stopTimer()
        {
                if (timer != null)
                {
                    timer.Dispose();
                }
        }

        public void Awake()
        {
            labTimer = NGUITools.AddWidget<UILabel>(gameObject);

        }

        private void startTimer()
        {

            stopTimer();

        }

        public UIFont font
        {
            get { return labTimer.font; }
            set { labTimer.font = value; }
        }

        public UILabel LabTimer
        {
            get { return labTimer; }
        }

        public Color color
        {
            get { return labTimer.color; }
            set { labTimer.color = value; }
        }

        public UIWidget.Pivot pivot
        {
            get { return labTimer.pivot; }
            set { labTimer.pivot = value; }
        }

        public int depth
        {
            get { return labTimer.depth; }
            set { labTimer.depth = value; }
        }

        public UILabel.Effect effectStyle
        {
            get { return labTimer.effectStyle; }
            set { labTimer.effectStyle = value; }
        }

        public TimerType Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Second
        {
            get { return _second; }
            set
            {
                // Resets the one-shot notification and restarts from now, so each assignment
                // starts a fresh countdown.
                boolNotified = false;
                begintime = DateTime.Now;
                _second = value;
                type = TimerType.COUNTDOWN;
                if (pattern == null)
                {
                    // The default pattern includes days, which also turns on day counting through
                    // the Pattern setter.
                    Pattern = "%d天 %h:%m:%s";
                }

            }

        }

        public void ShowClock()
        {
            type = TimerType.CLOCK;
        }

        public void ShowCountDown()
        {
            type = TimerType.COUNTDOWN;
        }

        public void Update()
        {
            curTimer = DateTime.Now;
            switch (type)
            {
                case TimerType.CLOCK:
                    if (pattern != null)
                    {
                        // Only %s is replaced, with the whole long time string; other placeholders
                        // stay as typed.
                        labTimer.text = pattern.Replace("%s", DateTime.Now.ToLongTimeString());
                    }
                    else
                    {
                        labTimer.text = DateTime.Now.ToLongTimeString();
                    }
                    break;
                case TimerType.COUNTDOWN:
                    {
                        string ss = string.Empty;
                        // Remaining seconds come from elapsed wall-clock time rather than frame
                        // counting, floored at 0 and truncated to whole seconds.
                        int time = (int)Math.Max(0, _second - (DateTime.Now - begintime).TotalSeconds);
                        if (time > 0)
                        {
                            // Example with day counting and 90061 seconds left: d=1, leaving 3661;
                            // h=1, leaving 61; m=1; s=1, shown as 1 day 01:01:01. Without %d the
                            // same value gives 25:01:01.
                            int d = boolCountDay ? time / 3600 / 24 : 0;
                            time -= d * 3600 * 24;
                            int h = time / 3600;
                            time -= h * 3600;
                            int m = time / 60;
                            time -= m * 60;
                            int s = time;

                            ss = pattern.Replace("%d", d.ToString());
                            ss = ss.Replace("%h", h.ToString("D2"));
                            ss = ss.Replace("%m", m.ToString("D2"));
                            ss = ss.Replace("%s", s.ToString("D2"));
                        }
                        else
                        {
                            ss = pattern.Replace("%d", "-");
                            ss = ss.Replace("%h", "--");
                            ss = ss.Replace("%m", "--");
                            ss = ss.Replace("%s", "--");
                            // The notification name is this GameObject's name plus "_timeover",
                            // and boolNotified limits it to one per countdown.
                            if (!boolNotified)
                            {
                                Facade.Instance.SendNotification(name+"_timeover");
                                boolNotified = true;
                            }
                        }
                        labTimer.text = ss;
                        
                    }
                    break;
                default:
                    break;
            }

        }

        public void OnDestroy()
        {
            // Disposes the threading timer if one exists.
            stopTimer();
        }
    }


}
