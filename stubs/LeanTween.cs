// Stand-in for LeanTween: moveLocal moves an object's local position to a target and, with
// setLoopPingPong, back again forever, after setDelay's delay, driven by the frame loop through a
// hidden behaviour, as the library drives its own.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        if (!runner)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = gameObject.transform, from = gameObject.transform.localPosition, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        tweens.RemoveAll(t => !t.target || t.Advance(Time.deltaTime));
    }
}

public class LTDescr
{
    internal Transform target;
    internal Vector3 from, to;
    internal float time, delay, passed;
    bool pingPong;

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    // Moves the target; true once a tween without a loop has ended.
    internal bool Advance(float dt)
    {
        passed += dt;
        float t = time > 0f ? (passed - delay) / time : 1f;
        if (t < 0f)
            return false;
        if (pingPong)
            t = t % 2f > 1f ? 2f - t % 2f : t % 2f;
        target.localPosition = Vector3.Lerp(from, to, t);
        return !pingPong && t >= 1f;
    }
}
