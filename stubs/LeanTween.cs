// Stand-in for the LeanTween library, which no package registry serves: scale, move and cancel on a
// GameObject, tweened linearly on the frame loop, with ping-pong and repeat.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear }

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal Action<Vector3> apply;
    internal float time, passed;
    internal bool pingPong;
    internal int legs = 1, leg;

    // Loops there and back until cancelled, or for as many legs as setRepeat gives.
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        legs = -1;
        return this;
    }

    public LTDescr setRepeat(int repeat)
    {
        legs = repeat;
        return this;
    }

    /// <summary>
    /// easeType is ignored in this stub, where every tween runs linearly; LeanTween itself applies
    /// the ease given.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, gameObject.transform.localScale, to, time, v => gameObject.transform.localScale = v);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, gameObject.transform.position, to, time, v => gameObject.transform.position = v);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.target == gameObject);
    }

    static LTDescr Add(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        if (!runner)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = target, from = from, to = to, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            t.passed += Time.deltaTime;
            bool back = t.pingPong && t.leg % 2 == 1;
            t.apply(Vector3.Lerp(back ? t.to : t.from, back ? t.from : t.to, t.passed / t.time));
            if (t.passed < t.time) continue;
            t.passed -= t.time;
            if (++t.leg == t.legs) tweens.Remove(t);
        }
    }
}
