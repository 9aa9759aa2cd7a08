// Stand-in for the iTween plug-in: the calls CameraTransition makes. Hash builds the argument table;
// MoveTo/MoveFrom/RotateTo/RotateFrom add an iTween component to the target that moves or turns it
// linearly over "time" seconds, frame by frame, then sends "oncomplete" (with "oncompleteparams") to
// the target; Stop removes the running tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Tweens still running, so that Stop can find those of an object and its children.
    private static readonly List<iTween> running = new List<iTween>();

    private bool rotation;          // false: moves the position; true: turns the rotation
    private bool isLocal;
    private Vector3 from;           // position, or Euler angles for a rotation
    private Vector3 change;         // to - from (for angles, the shortest turn on each axis)
    private float duration;
    private float elapsed;
    private string onComplete;
    private object onCompleteParams;
    private bool finished;

    /// <summary>Builds a table from alternating keys and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, false);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, false, true);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, false);
    }

    public static void RotateFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, true, true);
    }

    /// <summary>Removes the tweens running on target (and, if asked, on its children) without completing them.</summary>
    public static void Stop(GameObject target, bool includeChildren)
    {
        if (target == null) return;
        foreach (iTween tween in running.ToArray())
        {
            if (tween == null) continue;
            bool match = tween.gameObject == target;
            if (!match && includeChildren)
            {
                for (Transform t = tween.transform.parent; t != null; t = t.parent)
                {
                    if (t == target.transform) { match = true; break; }
                }
            }
            if (match) tween.End();
        }
    }

    private static void Launch(GameObject target, Hashtable args, bool rotation, bool isFrom)
    {
        if (target == null) return;
        bool isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        Vector3 given = (Vector3)args[rotation ? "rotation" : "position"];

        iTween tween = target.AddComponent<iTween>();
        tween.rotation = rotation;
        tween.isLocal = isLocal;
        tween.duration = time;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteParams = args["oncompleteparams"];

        Vector3 current = tween.Read();
        Vector3 start = isFrom ? given : current;
        Vector3 end = isFrom ? current : given;
        tween.from = start;
        tween.change = rotation ? ShortestTurn(start, end) : end - start;
        if (isFrom) tween.Apply(start);
        running.Add(tween);
    }

    void Update()
    {
        if (finished) return;
        elapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
        Apply(from + change * t);
        if (t >= 1f)
        {
            finished = true;
            running.Remove(this);
            if (!string.IsNullOrEmpty(onComplete))
            {
                SendMessage(onComplete, onCompleteParams);
            }
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        running.Remove(this);
    }

    private void End()
    {
        if (finished) return;
        finished = true;
        running.Remove(this);
        Destroy(this);
    }

    private Vector3 Read()
    {
        if (rotation) return isLocal ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
        return isLocal ? transform.localPosition : transform.position;
    }

    private void Apply(Vector3 value)
    {
        if (rotation)
        {
            if (isLocal) transform.localRotation = Quaternion.Euler(value);
            else transform.rotation = Quaternion.Euler(value);
        }
        else
        {
            if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    private static Vector3 ShortestTurn(Vector3 start, Vector3 end)
    {
        return new Vector3(Turn(start.x, end.x), Turn(start.y, end.y), Turn(start.z, end.z));
    }

    private static float Turn(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }
}
